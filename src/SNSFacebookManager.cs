/*
 * Bridges a Facebook SDK wrapper component to game code by forwarding each SDK event to a matching
 * SNSFacebookEvent slot. Each slot calls a method looked up by name on a chosen MonoBehaviour.
 * Awake makes sure the wrapper exists, OnEnable subscribes every handler, OnDisable removes the
 * same set, and Start initializes the SDK. A slot left null is skipped, so an event with no
 * listener is dropped.
 */
using UnityEngine;
using Rensaren;
using System;

public class SNSFacebookManager : Singleton<SNSFacebookManager>
{
	/// <summary>
	/// Serializable so Unity keeps target and methodName. The cached delegates are plain private
	/// fields and are rebuilt on demand after loading.
	/// </summary>
	[System.Serializable]
	public class SNSFacebookEvent
	{
		public delegate void Callback1();
		public delegate void Callback2(object obj);
		
		[SerializeField] private MonoBehaviour target = null;
		[SerializeField] private string methodName = string.Empty;
		
		/// <summary>
		/// There are two caches because one method name can be bound with either signature.
		/// Execute() needs a parameterless method, and Execute(object) needs one taking a single
		/// object.
		/// </summary>
		private Callback1 cachedCallback1 = null;
		private Callback2 cachedCallback2 = null;
		
		public SNSFacebookEvent(){
			target = null;
			methodName = string.Empty;

		}
		
		public SNSFacebookEvent( MonoBehaviour _target, string _function ){
			Set( _target, _function );
		}
		
		/// <summary>
		/// Clears both caches so the next Execute binds the new target and name instead of reusing
		/// the old delegate.
		/// </summary>
		private void Set( MonoBehaviour _target, string _function ){
			target = _target;
			methodName = _function;
			cachedCallback1 = null;
			cachedCallback2 = null;
		}
		
		/// <summary>
		/// Binds lazily and keeps the result. A missing target or empty name returns null without
		/// caching, so a later Set can still succeed. Delegate.CreateDelegate throws, rather than
		/// returning null, when the method is absent or its signature does not match.
		/// </summary>
		private Callback1 Get1(){
			if( cachedCallback1 == null ){
				if( target != null && !string.IsNullOrEmpty( methodName ) ) {
					cachedCallback1 = System.Delegate.CreateDelegate( typeof(Callback1), target, methodName) as Callback1;
				}else{
					return null;
				}
			}
			return cachedCallback1;
		}
		
		private Callback2 Get2(){
			if( cachedCallback2 == null ){
				if( target != null && !string.IsNullOrEmpty( methodName ) ) {
					cachedCallback2 = System.Delegate.CreateDelegate( typeof(Callback2), target, methodName) as Callback2;
				}else{
					return null;
				}
			}
			return cachedCallback2;
		}
		
		/// <summary>
		/// Returns false when nothing could be bound, so callers can tell whether the listener ran;
		/// the handlers in this class ignore that result.
		/// </summary>
		public bool Execute(){
			Callback1 func = Get1();
			if( func == null ){
				return false;
			}
			func.Invoke();
			return true;
		}
		
		public bool Execute( object obj ){
			Callback2 func = Get2();
			if( func == null ){
				return false;
			}
			func.Invoke(obj);
			return true;
		}
		
	}
	
	/// <summary>
	/// If this is left null, Awake adds a new SNSFB_SDK component to this object.
	/// </summary>
	public SNSFB_SDK facebook;

    [HideInInspector]
	public SNSFacebookEvent dialogComplete = null;
	[HideInInspector]
	public SNSFacebookEvent dialogFailed = null;
	[HideInInspector]
	public SNSFacebookEvent postPictureCompleteEvent = null;
	[HideInInspector]
	public SNSFacebookEvent postPictureErrorEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getMeCompleteEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getTaggableFriendsCompleteEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getTaggableFriendsErrorEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getInvitableFriendsCompleteEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getInvitableFriendsErrorEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getFriendsCompleteEvent = null;
	[HideInInspector]
	public SNSFacebookEvent getFriendsErrorEvent = null;
	[HideInInspector]
	public SNSFacebookEvent graphRequestCompleteEvent = null;
	[HideInInspector]
	public SNSFacebookEvent graphRequestErrorEvent = null;
	/// <summary>
	/// loginSucceeEvent runs right after getMe is requested. getMeCompleteEvent fires later, from
	/// OnGetMeComplete.
	/// </summary>
	[HideInInspector]
	public SNSFacebookEvent loginSucceeEvent = null;
	[HideInInspector]
	public SNSFacebookEvent sessionOpenEvent = null;
	[HideInInspector]
	public SNSFacebookEvent loginFailedEvent = null;
	
	/// <summary>
	/// Reads FB.IsLoggedIn directly rather than going through the facebook component.
	/// </summary>
	public bool isSessionValid
	{
		get
		{
			return FB.IsLoggedIn;

		}
	}
	
	/// <summary>
	/// Unity runs this before OnEnable, so facebook is assigned by the time the subscriptions are
	/// made.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();
		
		if(facebook == null) {
			facebook = gameObject.AddComponent<SNSFB_SDK>();
		}
	}
	
	/// <summary>
	/// Init runs after Awake and OnEnable, so every handler is already attached before the SDK is
	/// initialized.
	/// </summary>
	protected override void Start ()
	{    // Start is called by unity
		base.Start();

		facebook.Init();
	}

	/// <summary>
	/// Each += here has a matching -= in OnDisable. A handler added only here would be attached
	/// again on every re-enable and then fire more than once.
	/// </summary>
	void OnEnable() {
		facebook.LoginFailedEvent += facebook_e_f_loginFailedEvent;
		facebook.SessionOpenedEvent += facebook_e_f_sessionOpenedEvent;
		facebook.PreLoginSucceededEvent += facebook_e_f_preLoginSucceededEvent;
		facebook.GetFriendsError += facebook_e_f_GetFriendsError;
		facebook.GetFriendsComplete += facebook_e_f_GetFriendsComplete;
		facebook.GetInvitableFriendsError += facebook_e_f_GetInvitableFriendsError;
		facebook.GetInvitableFriendsComplete += facebook_e_f_GetInvitableFriendsComplete;
		facebook.GetTaggableFriendsError += facebook_e_f_GetTaggableFriendsError;
		facebook.GetTaggableFriendsComplete += facebook_e_f_GetTaggableFriendsComplete;
		facebook.OnGetMeComplete += facebook_e_f_OnGetMeComplete;
		facebook.PostPictureError += facebook_e_f_PostPictureError;
		facebook.PostPictureComplete += facebook_e_f_PostPictureComplete;
		facebook.InivitableRequestComplete += facebook_e_f_InivitableRequestComplete;
		facebook.InivitableRequestError += facebook_e_f_InivitableRequestError;
	}
	
	/// <summary>
	/// Invite request results go to the dialogComplete and dialogFailed slots rather than to a pair
	/// of their own.
	/// </summary>
	private void facebook_e_f_InivitableRequestComplete( object result )
	{
		if( dialogComplete != null ) {
			dialogComplete.Execute(result);
		}
	}
	
	private void facebook_e_f_InivitableRequestError( string error )
	{
		if( dialogFailed != null ) {
			dialogFailed.Execute(error);
		}
	}
	
	private void facebook_e_f_dialogCompletedWithUrlEvent( string obj )
	{
		if( dialogComplete != null ) {
			dialogComplete.Execute(obj);
		}
	}
	
	private void facebook_e_f_dialogFailedEvent( Prime31.P31Error obj )
	{
		if( dialogFailed != null ) {
			dialogFailed.Execute(obj);
		}
	}
	
	private void facebook_e_f_PostPictureComplete( object result )
	{
		if( postPictureCompleteEvent != null ) {
			postPictureCompleteEvent.Execute(result);
		}
	}
	
	private void facebook_e_f_PostPictureError( string error )
	{
		if( postPictureErrorEvent != null ) {
			postPictureErrorEvent.Execute(error);
		}
	}
	
	private void facebook_e_f_OnGetMeComplete(  )
	{
		// Logs the static user id before notifying, and the listener receives no arguments.
		Debugger.PushLog( "user_id : " + SNSFB_SDK.user.id );
		
		if( getMeCompleteEvent != null ) {
			getMeCompleteEvent.Execute();
		}
	}
	
	/// <summary>
	/// The friend list is not forwarded. The listener is invoked with no arguments, so its method
	/// must take none.
	/// </summary>
	private void facebook_e_f_GetTaggableFriendsComplete(  System.Collections.Generic.List<Facebook.FriendData> data )
	{
		if( getTaggableFriendsCompleteEvent != null ) {
			getTaggableFriendsCompleteEvent.Execute();
		}
	}
	
	private void facebook_e_f_GetTaggableFriendsError( string error )
	{
		if( getTaggableFriendsErrorEvent != null ) {
			getTaggableFriendsErrorEvent.Execute(error);
		}
	}
	
	private void facebook_e_f_GetInvitableFriendsComplete(  System.Collections.Generic.List<Facebook.FriendData> data )
	{
		Debugger.PushLog( "facebook_e_f_GetInvitableFriendsComplete");
		if( getInvitableFriendsCompleteEvent != null ) {
			
			Debugger.PushLog( "facebook_e_f_GetInvitableFriendsComplete::Event");
			getInvitableFriendsCompleteEvent.Execute();
		}
	}
	
	private void facebook_e_f_GetInvitableFriendsError( string error )
	{
		Debugger.PushLog( "facebook_e_f_GetInvitableFriendsError");		
		if( getInvitableFriendsErrorEvent != null ) {
			Debugger.PushLog( "facebook_e_f_GetInvitableFriendsError::Event");
			getInvitableFriendsErrorEvent.Execute(error);
		}
	}
	
	private void facebook_e_f_GetFriendsComplete(  System.Collections.Generic.List<Facebook.FriendData> data )
	{
		if( getFriendsCompleteEvent != null ) {
			getFriendsCompleteEvent.Execute();
		}
	}
	
	private void facebook_e_f_GetFriendsError( string error )
	{
		if( getFriendsErrorEvent != null ) {
			getFriendsErrorEvent.Execute(error);
		}
	}
	
	private void facebook_e_f_graphRequestCompletedEvent( object obj )
	{
		if( graphRequestCompleteEvent != null ) {
			graphRequestCompleteEvent.Execute(obj);
		}
	}
	
	private void facebook_e_f_graphRequestFailedEvent( Prime31.P31Error obj )
	{
		if( graphRequestErrorEvent != null ) {
			graphRequestErrorEvent.Execute(obj);
		}
	}
	
	private void facebook_e_f_preLoginSucceededEvent()
	{
		// getMe is requested first, so that request has already been issued when loginSucceeEvent
		// executes.
		facebook.getMe();
		if( loginSucceeEvent != null ) {
			loginSucceeEvent.Execute();
		}
	}
	
	private void facebook_e_f_sessionOpenedEvent()
	{
		if( sessionOpenEvent != null ) {
			sessionOpenEvent.Execute();
		}
	}
	
	/// <summary>
	/// Passes the FBResult on, so the target method must take one object parameter.
	/// </summary>
	private void facebook_e_f_loginFailedEvent( FBResult obj )
	{
		if( loginFailedEvent != null ) {
			loginFailedEvent.Execute(obj);
		}
	}
	
	private void OnDisable()
	{
		if( facebook != null ) {
			facebook.LoginFailedEvent -= facebook_e_f_loginFailedEvent;
			facebook.SessionOpenedEvent -= facebook_e_f_sessionOpenedEvent;
			facebook.PreLoginSucceededEvent -= facebook_e_f_preLoginSucceededEvent;
			facebook.GetFriendsError -= facebook_e_f_GetFriendsError;
			facebook.GetFriendsComplete -= facebook_e_f_GetFriendsComplete;
			facebook.GetInvitableFriendsError -= facebook_e_f_GetInvitableFriendsError;
			facebook.GetInvitableFriendsComplete -= facebook_e_f_GetInvitableFriendsComplete;
			facebook.GetTaggableFriendsError -= facebook_e_f_GetTaggableFriendsError;
			facebook.GetTaggableFriendsComplete -= facebook_e_f_GetTaggableFriendsComplete;
			facebook.OnGetMeComplete -= facebook_e_f_OnGetMeComplete;
			facebook.PostPictureError -= facebook_e_f_PostPictureError;
			facebook.PostPictureComplete -= facebook_e_f_PostPictureComplete;
			facebook.InivitableRequestComplete -= facebook_e_f_InivitableRequestComplete;
			facebook.InivitableRequestError -= facebook_e_f_InivitableRequestError;
		}
	}
	/// <summary>
	/// Resets every slot except dialogComplete and dialogFailed, which keep their listeners.
	/// </summary>
	public void Clear()
	{
		postPictureCompleteEvent = null;
		postPictureErrorEvent = null;
		getMeCompleteEvent = null;
		getTaggableFriendsCompleteEvent = null;
		getTaggableFriendsErrorEvent = null;
		getInvitableFriendsCompleteEvent = null;
		getInvitableFriendsErrorEvent = null;
		getFriendsCompleteEvent = null;
		getFriendsErrorEvent = null;
		graphRequestCompleteEvent = null;
		graphRequestErrorEvent = null;
		loginSucceeEvent = null;
		sessionOpenEvent = null;
		loginFailedEvent = null;
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
	}
}

/*
 * Shows a row of logo sprites one at a time, moving on after changesLogoTime seconds or at once
 * after a touch, and tints the background from backColors, or black past its end. Once past the
 * last logo, EndViewLogo hides everything, tells either the endEventCallBack delegate or a
 * SendMessage receiver, drops its sprite references and may destroy the component. Init is guarded
 * by isInit, so it runs base.Awake and shows logo 0 only once, and ChangeLogoID calls it first so
 * the view is set up even before Awake has run.
 */
using UnityEngine;
using Rensaren;

namespace Talvitec
{
	/// <summary>
	/// Logoを流す。
	/// </summary>
	public class LogoManager : Rensaren.ZDInputBase
	{
		public UISprite[] logoObject;
		public UISprite logoBackGround;
		public Color[] backColors;
		public GameObject endEventReceiver;
		public string endEventCallBackName = string.Empty;
		public System.Action endEventCallBack;
		public int	 logoID{
			get;
			private set;
		}
		public float changesLogoTime = 3.0f;
		public bool isEndToDestroy;
		
		float nowLogoTimer;
		/// <summary>
		/// ロゴが終了済み。
		/// </summary>
		public bool isEndView
		{
			get;
			private set;
		}
		bool isInput;
		bool isInit;
		
		protected override void Awake ()
		{
			Init();
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
		
		/// <summary>
		/// A touch sets the timer to its full value, so the next logo shows in the same frame;
		/// isInput is cleared only after that step.
		/// </summary>
		void Update ()
		{
			if(isEndView) return;
			if(logoObject == null) return;
			if(isInput)
			{
				nowLogoTimer = changesLogoTime;
			}
			
			nowLogoTimer += Time.deltaTime;
			if(nowLogoTimer >= changesLogoTime)
			{
				// Going past the last logo gives an ID equal to the array length, so ChangeLogoID
				// hides every sprite and the sequence ends: with 3 logos, IDs 0, 1 and 2 are shown
				// and ID 3 ends it.
				ChangeLogoID (logoID + 1);
				
				if(logoID >= logoObject.Length)
				{
					EndViewLogo();
				}
				isInput = false;
			}
		}
		/// <summary>
		/// ロゴｸﾘｱ
		/// </summary>
		public void Init()
		{
			if(isInit)return;
			base.Awake();
			isEndView = false;
			isInit = true;
			ChangeLogoID (0);
		}
		/// <summary>
		/// Changes the logo id.
		/// </summary>
		/// <param name='logoID'>
		/// Logo I.
		/// </param>
		public void ChangeLogoID(int logoID)
		{			
			Init();
			this.logoID = logoID;
			for(int i = 0;i < logoObject.Length;i ++)
			{
				logoObject[i].gameObject.SetActive (i == this.logoID);
			}
			
			if(logoBackGround != null)
			{
				if(this.logoID < backColors.Length)
				{
					logoBackGround.color = backColors[this.logoID];
				}else
				{
					logoBackGround.color = Color.black;
				}
			}
			nowLogoTimer = 0.0f;
		}
		/// <summary>
		/// Ends the view logo.
		/// </summary>
		public void EndViewLogo()
		{
			isEndView = true;
			
			// コールバック呼ぶ
			if( endEventCallBack != null )
			{
				endEventCallBack();
			}
			else if( endEventReceiver != null && endEventCallBackName != string.Empty )
			{
				endEventReceiver.SendMessage(endEventCallBackName);
			}
			
			// After this, logoObject is null and isEndView is true, so Update stops doing
			// anything.
			for(int i = 0;i < logoObject.Length;i ++)
			{
				logoObject[i].gameObject.SetActive (false);
				logoObject[i] = null;
			}
			logoObject = null;
			if(logoBackGround != null)
			{
				logoBackGround.gameObject.SetActive(false);
			}
			logoBackGround = null;
			if(isEndToDestroy)
			{
				// Destroy(this) removes only this component, not its GameObject.
				Destroy (this);
			}
		}
		
		/// <summary>
		/// The touch is only recorded here; Update acts on it in the next frame.
		/// </summary>
		public override void InputTouchStart (Vector2 pos)
		{
			isInput = true;
		}
	}
}

/*
 * Builds a scrolling list of help buttons, one for each consecutive Title key in TableHelp, and
 * opens a ScrollWindow with the matching Title and Detail text when one is tapped. Awake counts
 * the entries and sizes the arrays, Start creates and places the buttons, and Update drives each
 * button's slide from its pop flag every frame. Before a window opens, the buttons are slid out
 * and the code waits until every tween factor is back at 0; closing the window slides them in
 * again. Leaving the scene waits on the same condition before setting root.isSceneOut.
 */
using UnityEngine;
using System.Collections;

public class MenuEtcHelpManager : UISubController {
	#region public
	public GameObject			objBtnListParent;
	#endregion

	#region private
	private GameObject[]		objButton;			// ボタンオブジェクト
	private TweenPosition[]		tweenUIButton;		
	private Transform[]			traUIButton;		// ボタントランスフォーム 
	private bool[]				bUIButtonPop;		// ボタンのポップフラグ

	private UIButtonArgDelivery[] ButtonMessage;

	public GameObject			scrollbar;
	#endregion

	#region 受け渡し変数
	GameObject					scrollWindow;		// スクロールウィンドウ
	private int					MenuNum;			// メニューの総数
	private bool				buttonTapped;
	#endregion

	private void Awake()
	{
		// Builds the help table on first use so the key count below has data.
		TableHelp th			= TableHelp.single;
		if( th == null )
		{
			TableGenerator.single.GenerateTable<TableHelp>();
			th					= TableHelp.single;
		}
		// Counts the consecutive keys Title0, Title1, ... present in the table.
		while( th.getHash.ContainsKey("Title" + MenuNum.ToString()) )
		{
			MenuNum++;
		}
		// Arrays get one spare slot; only indices 0 to MenuNum-1 are filled and used.
		objButton				= new GameObject[MenuNum+1];			// ボタンオブジェクト
		tweenUIButton			= new TweenPosition[MenuNum+1];
		traUIButton				= new Transform[MenuNum+1];				// ボタントランスフォーム 
		ButtonMessage			= new UIButtonArgDelivery[MenuNum+1];
		bUIButtonPop			= new bool[MenuNum+1];					// ボタンのポップフラグ
	}

	// Use this for initialization
	void Start () {

		bool get = false;

		for( int i = 0 ; i < MenuNum ; i++ )
		{
			bUIButtonPop[i] = false;
			objButton[i]					= (GameObject)Instantiate( Resources.Load("Prefab/MenuButton") );
			objButton[i].transform.parent	= objBtnListParent.transform;
			objButton[i].transform.localScale = Vector3.one;
			// Buttons are stacked 82 units apart, so index 3 sits at y = -246. Each one slides
			// from x 480 to x -20, with a delay of 0.02 s per index, so index 5 starts 0.1 s after
			// index 0.
			objButton[i].transform.localPosition = new Vector3( 480,(i*-82),0 );
			objButton[i].name				= i.ToString();
			objButton[i].transform.FindChild("Label").GetComponent<UILabel>().text = TableHelp.single.GetStringValue("Title", i, ref get);
			objButton[i].GetComponent<UIDragScrollView>().scrollView = objBtnListParent.GetComponent<UIScrollView>();
			traUIButton[i]					= objButton[i].transform;
			tweenUIButton[i]				= traUIButton[i].GetComponent<TweenPosition>();

			tweenUIButton[i].from			=new Vector3( 480	,(i*-82),0 );
			tweenUIButton[i].to				=new Vector3( -20	,(i*-82),0 );
			tweenUIButton[i].delay			=0.02f*i;

			ButtonMessage[i]				= objButton[i].GetComponent<UIButtonArgDelivery>();
			ButtonMessage[i].type			= UIButtonArgDelivery.TYPE_LIST.String;
			// The button's index, as a string, comes back as the message that DiscButtonMessage
			// parses.
			ButtonMessage[i].postStr		=  i.ToString();
			ButtonMessage[i].targetObject	= gameObject;
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	private void Init()
	{
		// Clears the tap lock, removes any window left open and rewinds every tween. Setting the
		// pop flags to true lets Update play the slide-in.
		buttonTapped					= false;

		if( scrollWindow != null )
		{
			Destroy( scrollWindow );
			scrollWindow				= null;
		}

		int i							= 0;
		for( i = 0 ; i < MenuNum ; i++ )
		{
			tweenUIButton[i].Toggle();
			tweenUIButton[i].Toggle();
			tweenUIButton[i].ResetToBeginning();
			Vector3 po				= traUIButton[i].localPosition;
			po.Set(480, traUIButton[i].localPosition.y, traUIButton[i].localPosition.z);
			bUIButtonPop[i]			= true;
		}

		scrollbar.SetActive(true);
		
		GameObject obj					= GameObject.Find("Footer");
		if(obj)
		{
			obj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuEtc_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Update()
	{
		// ボタンのポップ処理を先に行う
		for( int i = 0 ; i < MenuNum ; i++ )
		{
			// Each tween is driven by its own flag, which Init and SetScenePopAnm set.
			PopMovement( tweenUIButton[i], bUIButtonPop[i] );
		}
	}

	/// <summary>
	/// ボタンのポップ処理
	/// </summary>
	/// <param name="flg"></param>
	private void SetScenePopAnm( bool flg )
	{
		for( int i = 0 ; i < MenuNum ; i++ )
		{
			if (flg){
				tweenUIButton[i].Toggle();
				tweenUIButton[i].ResetToBeginning();
				Vector3 po				= traUIButton[i].localPosition;
				po.Set(480, traUIButton[i].localPosition.y, traUIButton[i].localPosition.z);
			}
			bUIButtonPop[i]			= flg;
		}
	}
	
	/// <summary>
	/// Coroutines the create scroll window.
	/// </summary>
	/// <returns>The create scroll window.</returns>
	/// <param name="title">Title.</param>
	/// <param name="str">String.</param>
	private IEnumerator CoroutineCreateScrollWindow( string title, string str )
	{
		// Slides the buttons out and polls once per frame until every tween factor reads 0; only
		// then is the window created.
		SetScenePopAnm(false);
		while(true){
			bool isAnm					= false;
			for (int i = 0; i < MenuNum ; i++){
				if (tweenUIButton[i].tweenFactor != 0){
					isAnm				= true;
					break;
				}
			}
			if (isAnm){
				yield return 0;
			}else{
				break;
			}
		}
		CreateScrollWindow( title, str );
	}

	private void CreateScrollWindow( string title, string str )
	{
		scrollWindow					= Instantiate( Resources.Load("Prefab/ScrollWindow") ) as GameObject;
		scrollWindow.transform.parent	= transform.FindChild("AnchorTop");
		scrollWindow.transform.localPosition = new Vector3(480, 0, 0);
		scrollWindow.transform.localScale = Vector3.one;
		scrollWindow.layer				= gameObject.layer;
		ScrollWindow sc					= scrollWindow.GetComponent<ScrollWindow>();
		sc.SetInfoStr( title, str );
		sc.OnShow( gameObject );
	}
	
	private void OnCloseWindow()
	{
		Destroy( scrollWindow );
		scrollWindow					= null;
		SetScenePopAnm(true);
		buttonTapped					= false;
		scrollbar.SetActive(true);
	}
	
	/// <summary>
	/// Any message other than BtnBack is read as a button index. buttonTapped ignores further taps
	/// until OnCloseWindow clears it, so only one window opens at a time. Back closes an open
	/// window first and leaves the menu only when no window is open.
	/// </summary>
	private void DiscButtonMessage(string str)
	{
		bool reset						= false;
		if (str != null) {
			if (str.Equals("BtnBack")){
				if (scrollWindow != null)	// スクロールウィンドウあり
				{
					ScrollWindow sc				= scrollWindow.GetComponent<ScrollWindow>();
					sc.OnClose( null );
				}
				else						// スクロールウィンドウなし
				{
					UIController.Instance.CallMenu("MenuEtc", 0, true, false, true, false);
				}
			}else {
				if (buttonTapped) return;
				buttonTapped				= true;
				for (int i = 0; i < MenuNum ; i++) {
			        if(int.Parse (str) == i){
						scrollbar.SetActive(false);
						StopCoroutine("CoroutineCreateScrollWindow");
						StartCoroutine( CoroutineCreateScrollWindow(TableHelp.single.GetStringValue("Title", i,  ref reset), TableHelp.single.GetStringValue("Detail", i,  ref reset)));
					}	
				}
			}
		}
	}
	
	/// <summary>
	/// Holds the scene exit by setting isSceneOut to false, slides the buttons out, and lets
	/// CheckSceneOut release the exit once they have finished.
	/// </summary>
	private void SceneOutMessage( SceneRoot root )
	{
		root.isSceneOut				= false;

		SetScenePopAnm( false );
		StartCoroutine( CheckSceneOut( root ) );
	}
	
	private IEnumerator CheckSceneOut( SceneRoot root )
	{
		// Waits one frame first so the outgoing tweens have started before their factors are
		// polled.
		yield return 0;

		while(true){
			bool isAnm					= false;
			for (int i = 0; i < MenuNum ; i++){
				if (tweenUIButton[i].tweenFactor != 0){
					isAnm				= true;
					break;
				}
			}
			if (isAnm){
				yield return 0;
			}else{
				break;
			}
		}	

		root.isSceneOut				= true;
	}
}

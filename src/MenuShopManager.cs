/*
 * Runs the shop's top menu, where four buttons found under AnchorTop/BtnList as children 0 to 3
 * each open a shop submenu by index. Every button carries a TweenPosition: Init resets them
 * through SetScenePopAnm(true). On scene exit they play backward, and the scene root is held until
 * each has returned to its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuShopManager : UISubController
{
	/// <summary>
	/// Sizes every array and must match the button children named 0 to MenuNum-1.
	/// </summary>
	private const int MenuNum = 4;
	
	//変数宣言
	GameObject[] objButton;
	
	TweenPosition[] tweenUIButton;
	Transform[]		traUIButton;
	
	bool[]	 bUIButtonPop;
	
	UIButtonArgDelivery[] ButtonMessage;
	
	void Awake()
	{
		objButton		= new GameObject[MenuNum];
		tweenUIButton	= new TweenPosition[MenuNum];
		traUIButton		= new Transform[MenuNum];
		ButtonMessage	= new UIButtonArgDelivery[MenuNum];
		
		bUIButtonPop = new bool[MenuNum];
	}
	
	void Start()
	{
		for( int i=0; i<MenuNum; i++ ) {
			bUIButtonPop[i] = false;
			
			objButton[i] 		= transform.FindChild("AnchorTop/BtnList/" + i).gameObject;
			traUIButton[i] 		= objButton[i].transform;
			tweenUIButton[i] 	= traUIButton[i].GetComponent<TweenPosition>();
			// Disabled so the buttons stay still until SetScenePopAnm drives them.
			tweenUIButton[i].enabled = false;
			ButtonMessage[i] 	= objButton[i].GetComponent<UIButtonArgDelivery>();
			
			ButtonMessage[i].targetObject = gameObject;
		}
	}
	
	private void Init()
	{
		SetScenePopAnm( true );
		
		GameObject footer = GameObject.Find("Footer");
		if(footer) {
			footer.BroadcastMessage("SetHeaderInfoStr",Localization.Localize("MenuShop_HeaderInfo"),SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// シーン移動時ポップアニメ開始･終了
	/// </summary>
	private void SetScenePopAnm(bool flg)
	{
		for( int i=0; i<MenuNum; i++ ) {
			if( flg == true ) {
				tweenUIButton[i].Toggle();
				tweenUIButton[i].Toggle();
				tweenUIButton[i].ResetToBeginning();

				Vector3 pos = traUIButton[i].localPosition;
				pos.Set( 480f, traUIButton[i].localPosition.y, traUIButton[i].localPosition.z );
			} else {
				// Plays backward toward tween factor 0, which CheckSceneOut waits for.
				tweenUIButton[i].Play( false );
			}
			
			bUIButtonPop[i] = flg;
		}
	}
	
	/// <summary>
	/// ボタンイベント登録用
	/// </summary>
	private void DiscButtonMessage(int id)
	{
		// id is the button index, matching its child name under BtnList.
		switch( id ) {
			case 0: // クリスタル購入
				UIController.Instance.CallMenu( "MenuShopBuyCrystal", 0, true, false, true, false );
			break;
			case 1: // スタミナ回復
				UIController.Instance.CallMenu( "MenuShopStaminaRecovery", 0, true, false, true, false );
			break;
			case 2: // モンスターBOX拡張
				UIController.Instance.CallMenu( "MenuShopExtMonsterBox", 0, true, false, true, false );
			break;
			case 3: // フレンドリスト増加
				UIController.Instance.CallMenu( "MenuShopExtFriendList", 0, true, false, true, false );
			break;
		}
	}
	
	/// <summary>
	/// シーン移動確認
	/// </summary>
	private void SceneOutMessage( SceneRoot root )
	{
		root.isSceneOut = false;
		
		SetScenePopAnm( false );
		
		StartCoroutine( CheckSceneOut( root ) );
	}

	private IEnumerator CheckSceneOut( SceneRoot root )
	{
		yield return 0;
		while(true) {
			bool isAnm = false;
			
			// Any button whose tweenFactor is not 0 is still moving, so the coroutine yields a
			// frame and checks again; it exits only once all four are at 0.
			for( int i=0; i<MenuNum; i++ ) {
				if( tweenUIButton[i].tweenFactor != 0f ) {
					isAnm = true;
					break;
				}
			}
			
			if( isAnm ) {
				// アニメ中なので次フレームで判定
				yield return 0;
			} else {
				break;
			}
		}
		
		root.isSceneOut = true;
	}
}

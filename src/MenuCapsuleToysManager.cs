/*
 * Runs the capsule toy menu as a single live instance: extra copies destroy their GameObject on
 * Awake, and OnDestroy clears the static reference only when it is this object. Init prepares the
 * button pop tweens and shows, for friend points and crystals, how many pulls the player can
 * afford. DiscButtonMessage turns a pressed button's string into a gacha type index and opens the
 * play menu unless the monster box is full. SceneOutMessage plays the button tweens backwards and
 * polls them in a coroutine, marking the scene root ready to leave once every tween is back at its
 * start.
 */
using UnityEngine;
using System.Collections;

public class MenuCapsuleToysManager : UISubController {
	private static MenuCapsuleToysManager single = null;
	public static MenuCapsuleToysManager Single{get{return single;}}
	void Awake(){
		// シングルトン
		if(single==null){
			single = this;
		}else{
			Destroy(this.gameObject);
			return;
		}
	}
	void Start () {
	}
	private void Init(){
		// buttonのPopアニメーション準備
		for(int i=0;i<tweenUIButton.Length;i++){
			tweenUIButton[i].Toggle();
			tweenUIButton[i].Toggle();
			tweenUIButton[i].ResetToBeginning();
			Vector3 pos = traUIButton[i].localPosition;
			pos.Set(480f,traUIButton[i].localPosition.y,traUIButton[i].localPosition.z);
			bUIButtonPop[i] = true;
		}
		// Label 0 divides friend points by the cost in GachaTypeList[1], label 1 divides crystals
		// by the cost in GachaTypeList[2], and the int cast truncates, so 250 points at a cost of
		// 200 gives 1.
		for(int i=0;i<amountLabel.Length;i++){
			int getNum = 0;
			if(i == 0){
				getNum = (int)(UserData.FriendPoint / UIController.Instance.GachaTypeList[1].value);
			}else if(i == 1){
				getNum = (int)(UserData.Crystal / UIController.Instance.GachaTypeList[2].value);
			}
			// Zero hides the label, frame and over sprite, which also covers any label index past
			// 1 since getNum stays 0; counts above 99 show "99" with the over sprite enabled.
			if(getNum <= 0){
				amountLabel[i].enabled = false;
				amountFrame[i].enabled = false;
				amountOver[i].enabled = false;
			}else if(getNum <= 99){
				amountLabel[i].enabled = true;
				amountLabel[i].text = getNum.ToString();
				amountFrame[i].enabled = true;
				amountOver[i].enabled = false;
			}else{
				amountLabel[i].enabled = true;
				amountLabel[i].text = "99";
				amountFrame[i].enabled = true;
				amountOver[i].enabled = true;
			}
		}
		
		//タイトルの編集
		GameObject obj = GameObject.Find("Footer");
		if(obj){
			obj.BroadcastMessage("SetHeaderInfoStr",Localization.Localize("MenuCapsuleToys_HeaderInfo"),SendMessageOptions.DontRequireReceiver);
		}
	}
	private void SetScenePopAnm(bool flg){
		for(int i=0;i<tweenUIButton.Length;i++){
			if(flg){
				tweenUIButton[i].Toggle();
				tweenUIButton[i].Toggle();
				tweenUIButton[i].ResetToBeginning();
				Vector3 pos = traUIButton[i].localPosition;
				pos.Set(480f,traUIButton[i].localPosition.y,traUIButton[i].localPosition.z);
			}else{
				tweenUIButton[i].Play(false);
			}
			bUIButtonPop[i] = flg;
		}
	}
	
	
	// ボタンメッセージ
	private void DiscButtonMessage(string str){
		if(str.Equals(string.Empty)){
			return;
		}
		// Every pop flag is cleared before the button is handled, even when the press ends at the
		// full-box menu.
		for(int i = 0; i < bUIButtonPop.Length; i++) bUIButtonPop[i] = false;

		int type = -1;
		// Any other non-empty string leaves type at -1 and still goes through the box check and
		// the play menu call.
		if(str == "normal") type = 1;	// ガチャ処理で扱うインデックスに合わせる
		if(str == "crystal") type = 2;  // 同上

		// モンスターBOXの要チェック
		if(UserData.GetMonsterList().Count >= UserData.MaxMonster)
		{// →いっぱい
			UIController.Instance.CallMenu("MenuMonsterBoxOver");
			return;
		}
		
		// capToyKind is written only after the box check passes, so a full box leaves the previous
		// kind in place.
		UserData.capToyKind = type;
		UIController.Instance.CallMenu("MenuCapsuleToysPlay");
	}
	private void SceneOutMessage(SceneRoot root){
		// The root stays not-ready until CheckSceneOut sees every tween finished.
		root.isSceneOut = false;
		SetScenePopAnm(false);
		StartCoroutine(CheckSceneOut(root));
	}
	IEnumerator CheckSceneOut(SceneRoot root){
		// Waiting one frame first lets the reversed tweens begin before their factors are checked.
		yield return 0;
		while(true){
			bool isAnm = false;
			for(int i=0;i<tweenUIButton.Length;i++){
				// A tweenFactor of 0 means the backwards play has reached the tween's start, so
				// any nonzero factor keeps the loop waiting another frame.
				if(tweenUIButton[i].tweenFactor != 0f){
					isAnm = true;
					break;
				}
			}
			if(isAnm){
				yield return 0;
			}else{
				break;
			}
		}
		root.isSceneOut = true;
	}
	void OnDestroy(){
		if(single == this) single = null;
	}



    public GameObject[] objButton;           // テキスト
    public TweenPosition[] tweenUIButton; // ボタン出現演出用(TypeTextPro)
    public Transform[] traUIButton;           // ボタンの移動した際に、位置調整を行う宣言
    public bool[] bUIButtonPop;                    // ボタン出現演出用
    public UIButtonArgDelivery[] ButtonMessage;
    public UILabel[] amountLabel;
    public UISprite[] amountFrame;
    public UISprite[] amountOver;
	public UILabel noticeLabel;

	// ガチャタイプ
	private int gachaTypeNum;
}

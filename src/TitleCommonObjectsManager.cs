/*
 * Plays a time-driven title intro once TitleManager reaches LOAD_AFTER, and tints the sprites gray
 * or white whenever TitleManager's manager_restoredata flag flips. Start records each sprite's
 * resting local position and parks every sprite except index 0 off screen. After that, Update
 * advances AnimationTime and each helper sets a position, alpha or scale computed only from that
 * time, so every frame snaps to a pose for the current time. The order runs as follows: sprite 1
 * slides in from 0.6 to 0.8 s, sprite 3 from 0.8 to 1.0 s and sprite 2 from 1.0 to 1.2 s. Sprites
 * 4 and 5 fade in from 1.7 to 2.9 s and then start their TweenPosition, the logo fades in from 2.3
 * to 3.5 s, and the buttons grow from 3.5 to 3.7 s.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using Rensaren.ExpandEnumerator;

public class TitleCommonObjectsManager : MonoBehaviour {

	//タイトルマネージャー参照
	public TitleManager titleManager = null;

	//メンテナンスモードからタイトルモードに復帰したときの処理用に
	//１フレーム前のタイトルのメンテフラグ
	private bool		beforeTitleMode;

	//操作用スプライト
	public UISprite[] Sprites;

	//スプライトの本来のポジション
	private Vector3[] SpritesDefaultPos;

	//タイトルの演出用の時間
	private float AnimationTime;

	//演出開始
	private bool StartAnimation;

	//タイトルのボタンを設定したか
	private bool TitleButtonDidSet;

	//ロゴの画像
	public UISprite TitleLogoSprite;

	private void Start () {
		AnimationTime = 0;

		//スプライトポジション取得
		SpritesDefaultPos = new Vector3[Sprites.Length];
		// Null entries are skipped and keep a zero default position. The animation helpers index
		// Sprites 1 to 5 directly, so those slots must be filled.
		for(int i=0;i<Sprites.Length;i++){
			if(Sprites[i] != null){
				SpritesDefaultPos[i] = new Vector3(Sprites[i].transform.localPosition.x,Sprites[i].transform.localPosition.y,Sprites[i].transform.localPosition.z);
				//先頭のスプライト以外は画面外へ
				if(i != 0){
					// Parked far off screen until the sprite's own helper moves it back to its
					// recorded position.
					Sprites[i].transform.localPosition = new Vector3(-1000,-1000,0);
				}
			}
		}
	}

	 void Update () {

		//メンテナンスモードからタイトルモードに復帰したときの処理
		if( titleManager.manager_restoredata != beforeTitleMode ){
			if( titleManager.manager_restoredata ){
				//メンテナンスモードの場合
				for(int i=0;i<Sprites.Length;i++){
					if(Sprites[i] != null){
						Sprites[i].color = new Color(0.5f,0.5f,0.5f);	//メンテナンス時の色
					}
				}
			}else{
				//通常時の場合
				for(int i=0;i<Sprites.Length;i++){
					if(Sprites[i] != null){
						Sprites[i].color = new Color(1,1,1);			//通常時の色
					}
				}
			}

			beforeTitleMode = titleManager.manager_restoredata;	//処理を行ったら、記憶させる
		}

		// This is a latch. Once the intro has started it keeps playing even if the state later
		// moves on from LOAD_AFTER.
		if((!StartAnimation) && (titleManager.GetState() == GameState.LOAD_AFTER)){
			StartAnimation = true;
		}

		if(StartAnimation){
			Animation();
		}
	}

	private void Animation(){
		// From 10 s on, time stops advancing and no helper runs, so the pose from the last frame
		// before 10 s stays. Every element reaches its final pose by 3.7 s.
		if(AnimationTime < 10){
			AnimationTime += Time.deltaTime;
			OwlAnimation();
			LionAnimation();
			DolphinSprite();
			AngelSprite();
			DevilSprite();
			TitleObjectsAnimation();
		}
	}

	private void OwlAnimation(){
		int num = 1;
		if(AnimationTime < 0.6){
			Sprites[num].transform.localPosition = new Vector3(538,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}else if(AnimationTime < 0.8){
			// The ease-out is sin(t·π/2), with t = (time − 0.6) / 0.2. At 0.7 s, t = 0.5 and the
			// sine is about 0.707, so x = 538 − 0.707·(538 − restX). At t = 1, x reaches restX
			// exactly.
			float tmp = Mathf.Sin(90 * ((AnimationTime - 0.6f)/((0.8f-0.6f))) / 180 * Mathf.PI) * ((538 - SpritesDefaultPos[num].x));
			Sprites[num].transform.localPosition = new Vector3(538-tmp,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}else{
			Sprites[num].transform.localPosition = new Vector3(SpritesDefaultPos[num].x,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}
	}

	private void DolphinSprite(){
		int num = 3; 
		if(AnimationTime < 0.8){
			Sprites[num].transform.localPosition = new Vector3(-517,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}else if(AnimationTime < 1.0){
			// Same ease-out, starting from −517. Because tmp = s·(−517 − restX), the result −517 −
			// tmp equals restX when s = 1, whichever side restX is on.
			float tmp = Mathf.Sin(90 * ((AnimationTime - 0.8f)/((1.0f-0.8f))) / 180 * Mathf.PI) * ((-517 - SpritesDefaultPos[num].x));
			Sprites[num].transform.localPosition = new Vector3(-517-tmp,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}else{
			Sprites[num].transform.localPosition = new Vector3(SpritesDefaultPos[num].x,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}
	}

	private void LionAnimation(){
		int num = 2;
		if(AnimationTime < 1.0){
			Sprites[num].transform.localPosition = new Vector3(556,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}else if(AnimationTime < 1.2){
			float tmp = Mathf.Sin(90 * ((AnimationTime - 1.0f)/((1.2f-1.0f))) / 180 * Mathf.PI) * ((556 - SpritesDefaultPos[num].x));
			Sprites[num].transform.localPosition = new Vector3(556-tmp,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}else{
			Sprites[num].transform.localPosition = new Vector3(SpritesDefaultPos[num].x,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}
	}

	private void AngelSprite(){
		int num = 4;
		// The sprite stays parked off screen until 1.7 s and is only moved to its resting spot
		// once its fade begins.
		if(AnimationTime >= 1.7){
			Sprites[num].transform.localPosition = new Vector3(SpritesDefaultPos[num].x,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}

		if(AnimationTime < 1.7){
			Sprites[num].alpha = 0;
		}else if(AnimationTime < 2.9){
			// Alpha eases from 0 to 1 over 1.2 s. At 2.3 s, t = 0.5, so the alpha is about 0.707.
			float tmp = Mathf.Sin(90 * ((AnimationTime - 1.7f)/(2.9f-1.7f)) / 180 * Mathf.PI);
			Sprites[num].alpha = tmp;
		}else{
			Sprites[num].alpha = 1;
		}

		if(AnimationTime >= 2.9){
			TweenPosition tw = Sprites[num].GetComponent<TweenPosition>();
			// The tween is enabled once from 2.9 s onward and then drives the position by itself.
			if(!tw.enabled){
				tw.enabled = true;
			}
		}
	}

	private void DevilSprite(){
		int num = 5;
		if(AnimationTime >= 1.7){
			Sprites[num].transform.localPosition = new Vector3(SpritesDefaultPos[num].x,SpritesDefaultPos[num].y,SpritesDefaultPos[num].z);
		}

		if(AnimationTime < 1.7){
			Sprites[num].alpha = 0;
		}else if(AnimationTime < 2.9){
			float tmp = Mathf.Sin(90 * ((AnimationTime - 1.7f)/(2.9f-1.7f)) / 180 * Mathf.PI);
			Sprites[num].alpha = tmp;
		}else{
			Sprites[num].alpha = 1;
		}

		if(AnimationTime >= 2.9){
			TweenPosition tw = Sprites[num].GetComponent<TweenPosition>();
			if(!tw.enabled){
				tw.enabled = true;
			}
		}
	}

	private void TitleObjectsAnimation(){
		// The logo and buttons only start being driven from 2.3 s, which is also when the button
		// setup first runs.
		if(AnimationTime >= 2.3){
			TitleButtonSetting();
			TitleLogoAnimation();
			TitleButtonAnimation();
			// The Facebook and restore buttons animate only if TitleButtonSetting left them
			// active.
			if(titleManager.objFaceBookLoginBtn.activeSelf){
				FacebookButtonAnimation();
			}
			if(titleManager.objRestore.activeSelf){
				RestoreButtonAnimation();
			}
		}
	}

    private void TitleButtonSetting() {
        // Runs once. With a valid Facebook session, the start label reads "Button_start" and the
        // login and restore buttons are hidden. Otherwise the label reads "Button_login" and both
        // buttons are shown.
        if (!TitleButtonDidSet) {
			if(Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid){//fbのログインセッション確認
				Rensaren.Debugger.PushLog("Facebook login is active");
				Debug.Log("Facebook login is active");
				titleManager.labelStart.text = Localization.Localize("Button_start");
				titleManager.objFaceBookLoginBtn.SetActive(false);
				titleManager.objRestore.SetActive(false);
			}else{
				Rensaren.Debugger.PushLog("Facebook login isn't active");
				Debug.Log("Facebook login isn't active");
				titleManager.labelStart.text = Localization.Localize("Button_login");
				titleManager.objFaceBookLoginBtn.SetActive(true);
				titleManager.objRestore.SetActive(true);
			}

            titleManager.objBtnStart.SetActive(true);

            TitleButtonDidSet = true;
        }
    }

	private void TitleLogoAnimation(){	
		if(AnimationTime < 2.3){
			TitleLogoSprite.alpha = 0;
		}else if(AnimationTime < 3.5){
			float tmp = Mathf.Sin(90 * ((AnimationTime - 2.3f)/(3.5f-2.3f)) / 180 * Mathf.PI);
			TitleLogoSprite.alpha = tmp;
		}else{
			TitleLogoSprite.alpha = 1;
		}
	}

	private void TitleButtonAnimation(){
		if(AnimationTime < 3.5){
			// Zero Y scale and a disabled collider keep the start button untappable until it has
			// fully grown.
			titleManager.objBtnStart.transform.localScale = new Vector3(1,0,1);
			titleManager.objBtnStart.collider.enabled = false;
		}else if(AnimationTime < 3.7f){
			// The button grows linearly. At 3.6 s, tmp = 0.5, so the button is half height.
			float tmp = (AnimationTime - 3.5f)/(3.7f - 3.5f);
			titleManager.objBtnStart.transform.localScale = new Vector3(1,tmp,1);
		}else{
			titleManager.objBtnStart.transform.localScale = new Vector3(1,1,1);
			titleManager.objBtnStart.collider.enabled = true;
		}
	}

	private void FacebookButtonAnimation(){
	if(AnimationTime < 3.5){
			titleManager.objFaceBookLoginBtn.transform.localScale = new Vector3(1,0,1);
			// On this button the clickable collider sits on the child named "BackGround", not on
			// the root.
			titleManager.objFaceBookLoginBtn.transform.FindChild("BackGround").collider.enabled = false;
		}else if(AnimationTime < 3.7f){
			float tmp = (AnimationTime - 3.5f)/(3.7f - 3.5f);
			titleManager.objFaceBookLoginBtn.transform.localScale = new Vector3(1,tmp,1);
		}else{
			titleManager.objFaceBookLoginBtn.transform.localScale = new Vector3(1,1,1);
			titleManager.objFaceBookLoginBtn.transform.FindChild("BackGround").collider.enabled = true;
		}
	}

	private void RestoreButtonAnimation(){
		if(AnimationTime < 3.5){
			titleManager.objRestore.transform.localScale = new Vector3(1,0,1);
			titleManager.objRestore.transform.FindChild("BackGround").collider.enabled = false;
		}else if(AnimationTime < 3.7f){
			float tmp = (AnimationTime - 3.5f)/(3.7f - 3.5f);
			titleManager.objRestore.transform.localScale = new Vector3(1,tmp,1);
		}else{
			titleManager.objRestore.transform.localScale = new Vector3(1,1,1);
			titleManager.objRestore.transform.FindChild("BackGround").collider.enabled = true;
		}
	}
}

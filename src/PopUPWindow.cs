/*
 * Drives a popup window built from a child hierarchy. Awake looks up the background, labels and
 * buttons by fixed child paths. The properties set label texts and the object that button messages
 * go to. ConditionWindow sizes the background from the content and places labels and buttons
 * against its edges. Each SetUPData overload fills the texts, moves the window, lays it out again
 * and replays the alpha and scale tweens from zero. Closing plays the tweens in reverse, sends
 * ClosePopUp to the target and quits the application for type 12. It then either destroys the
 * object or hands it to PopUPManager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PopUPWindow
/// </summary>
public class PopUPWindow : MonoBehaviour {

	public int popupID;

	//背景
	UISprite spBack;
	/// <summary>
	/// Button background sprites. Their sizes feed the layout in ConditionWindow, and
	/// SetUp_PresentButton resizes them.
	/// </summary>
	UISprite spYes;
	UISprite spNo;
	/// <summary>
	/// Found in children at Awake. They are played forward from factor 0 to open the window and in
	/// reverse from factor 1 to close it.
	/// </summary>
	TweenScale scale;
	TweenAlpha alpha;

	//各要素
	UILabel title;
	UILabel text;
	UILabel yesname;
	UILabel noname;

	//メッセージ
	UIButtonArgDelivery yesmsg;
	/// <summary>
	/// Components on the buttons that deliver messages to Target. Any of them may be missing, so
	/// the Target accessors check each one for null.
	/// </summary>
	UIButtonArgDelivery nomsg;

	//ボタン
	Transform yes;
	Transform no;

	//OKをおした後に出てくる,その他の選択肢
	UILabel othername;
	UISprite spOther;
	UIButtonArgDelivery othermsg;
	Transform other;

	//初期座標
	float initX;
	float initY;

	//ウィンドウタイプ
	//０：クエストへいく
	//１：ストーリーへいく
	//２：ゲームを終了する
	// ３：ハントのクエストへ行く 2014-11-20 追加
	// ４：モンスター紹介のハントへ行く 2014-11-13 追加
	// ５：ガチャガイドの開催ガチャへいく 2014-11-20 追加
	// ６：ぽるんちょの部屋で紹介者数が1以上なら選択→紹介者一覧へ
	// ７：ぽるんちょの部屋でアカウント数が1以上なら選択→アカウント一覧へ
	// ８：ぽるんちょの部屋で通常魔法数が1以上なら選択→通常魔法画面へ
	// ９：ぽるんちょの部屋で一枚絵数が1以上なら選択→一枚絵一覧へ
	// 10：予備
	// 11：予備
	// 12：終了したら、アプリケーション終了
	// 13：ぽるんちょの部屋でトロフィー数が1がなら選択→トロフィー一覧へ
	int type;

	
	/// <summary>
	/// The prefab positions of the two buttons, captured in Awake for the yes/no layout.
	/// SetUp_YesNo restores them and SetUp_NoYes swaps them.
	/// </summary>
	Vector3 initPosYes = Vector3.zero;
	Vector3 initPosNo = Vector3.zero;

	//--------------------
	//  プロパティ
	//--------------------
	public string Title
	{
		// Title and Text assume Awake found both labels; unlike the button names, they have no
		// null check.
		set{ title.text = value; }
		get { return title.text; }
	}

	public string Text
	{
		set{ text.text = value; }
		get { return text.text; }
	}

	public string YesName
	{
		set
		{ 
			if(yesname != null)
				yesname.text = value; 
		}
		get
		{
			return yesname != null ? yesname.text : string.Empty;
		}
	}

	public string NoName
	{
		set
		{ 
			if(noname != null)
				noname.text = value; 
		}
		get
		{
			return noname != null ? noname.text : string.Empty;
		}
	}

	public string OtherName
	{
		set
		{ 
			if(othername != null)
				othername.text = value; 
		}
		get
		{
			return othername != null ? othername.text : string.Empty;
		}
	}

	public int BackWidth
	{
		set{ spBack.width = value; }
		get{ return spBack.width; }
	}
	
	public int BackHeight
	{
		set{ spBack.height = value; }
		get{ return spBack.height; }
	}

	public int popTextSize
	{
		set{ text.fontSize = value;}
		get{ return text.fontSize;}
	}
	
	public UIWidget.Pivot popTextAnchor
	{
		set{ text.pivot = value; }
		get{ return text.pivot; }
	}

	public GameObject Target
	{
		set
		{
			if(yesmsg != null) yesmsg.targetObject = value;
			if(nomsg != null) nomsg.targetObject = value;
			if(othermsg != null) othermsg.targetObject = value;
		}
		get
		{
			// Returns the target of the first carrier that exists. The setter gives every carrier
			// the same value.
			if(yesmsg != null) return yesmsg.targetObject;
			if(nomsg != null) return nomsg.targetObject;
			if(othermsg != null) return othermsg.targetObject;
			return null;
		}
	}

	public int popUpType
	{
		set{ type = value; }
		get{ return type; }

	}


	//--------------------
	//  メソッド
	//--------------------

	public void Awake(){
		// Public and guarded by isAwake, so it can be called directly to wire the parts early, and
		// any later call does nothing.
		if( isAwake ) {
			return; //awake call is once.
		}

		spBack = transform.FindChild("Base/BackGround").GetComponent<UISprite>();
		scale = gameObject.GetComponentInChildren<TweenScale>();
		alpha = gameObject.GetComponentInChildren<TweenAlpha>();

		title = transform.FindChild("Base/LabelTitle").GetComponent<UILabel>();
		text = transform.FindChild("Base/LabelText").GetComponent<UILabel>();

		//ボタンの構成を判定
		if(transform.FindChild("Base/ButtonYes") != null)
		{
			//ボタンが存在しているとき
			yes = transform.FindChild("Base/ButtonYes");
			yesmsg = yes.gameObject.GetComponent<UIButtonArgDelivery>();
			no = transform.FindChild("Base/ButtonNo");
			nomsg = no.gameObject.GetComponent<UIButtonArgDelivery>();
			yesname = yes.FindChild("Label").gameObject.GetComponent<UILabel>();
			noname = no.FindChild("Label").gameObject.GetComponent<UILabel>();
			spYes = yes.FindChild("Background").GetComponent<UISprite>();
			spNo = no.FindChild("Background").GetComponent<UISprite>();

			
			initPosYes = yes.localPosition;
			initPosNo = no.localPosition;
		}
		else
		{
			//ボタンが存在していないとき
			yes = transform.FindChild("Base/Button1");
			// Three-button layout: Button1 serves as yes, Button3 as no and Button2 as the extra
			// choice. The initial button positions are not captured here.
			other = transform.FindChild("Base/Button2");
			no = transform.FindChild("Base/Button3");
			yesmsg = yes.gameObject.GetComponent<UIButtonArgDelivery>();
			nomsg = no.gameObject.GetComponent<UIButtonArgDelivery>();
			othermsg = other.gameObject.GetComponent<UIButtonArgDelivery>();
			yesname = yes.FindChild("Label").gameObject.GetComponent<UILabel>();
			noname = no.FindChild("Label").gameObject.GetComponent<UILabel>();
			othername = other.FindChild("Label").gameObject.GetComponent<UILabel>();
			spYes = yes.FindChild("Background").GetComponent<UISprite>();
			spNo = no.FindChild("Background").GetComponent<UISprite>();
			spOther = other.FindChild("Background").GetComponent<UISprite>();
		}

		//各値を初期化しておく
		Title = string.Empty;
		Text = string.Empty;
		YesName = string.Empty;
		NoName = string.Empty;
		Target = null;
		transform.localScale = Vector3.one;

		isAwake = true;
	}

	private bool isAwake;
	
	private bool isStart;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		if( isStart ) {
			return; //start call is once.
		}

		// Lays the window out with whatever texts are set by now. SetUPData runs the layout again
		// after filling them.
		ConditionWindow();

		isStart = true;
	}



	

	/// <summary>
	/// Width is the widest of title, text and the summed yes and no button widths. Height stacks
	/// title, text and the taller button. Each dimension gets the sprite border on both sides plus
	/// 80, and width never drops below the current background width. Example: title 200×40, text
	/// 300×100, two 130×50 buttons and borders of 20 give width max(300, 260) + 40 + 80 = 420 and
	/// height 190 + 40 + 80 = 310.
	/// </summary>
	public void ConditionWindow()
	{
		//ボタンの大きさでbackが大きくなるか、文字列が大きくなるか
		int backW = 0;
		int backH = 0;

		//ボタンのサイズを取得
		if(spYes != null)
		{
			backW = spYes.width;
			backH = spYes.height;
		}
		if(spNo != null)
		{
			backW += spNo.width;
			backH = backH < spNo.height ? spNo.height : backH;
		}


		int colW = 0;//横
		int colH = 0;//縦

		// An empty label adds nothing to the size and is left in place.
		if(title.text != string.Empty)
		{
			colW += title.width;
			colH += title.height;
		}
		if(text.text != string.Empty)
		{
			colW = colW < text.width ? text.width : colW;
			colH += text.height;
		}

		//文字列が大きいか、ボタンが大きいか
		colW = colW < backW ? backW : colW;
		colH += backH;

		//--幅調整----
		//backが大きい時だけsprを調整する(縦)
		colW += (int)(spBack.border.x + spBack.border.z) + 80;
		colH += (int)(spBack.border.y + spBack.border.w) + 80;

		colW = colW < spBack.width ? spBack.width : colW;
		spBack.width = colW;
		spBack.height = colH;
		//------------

		//左右上下の辺
		float top = spBack.height * 0.5f;
		float bottom = spBack.height * -0.5f;
		float left = spBack.width * -0.5f;

		//ボタンの配置
		if(spYes != null)
		{
			// Buttons are moved through their parent transform so that each one sits one button
			// height plus the bottom border above the bottom edge. Their x and z are kept.
			float x = spYes.transform.parent.localPosition.x;
			float y = bottom + spYes.height + spBack.border.w;
			float z = spYes.transform.parent.localPosition.z;
			spYes.transform.parent.localPosition = new Vector3(x, y, z);
		}
		if(spNo != null)
		{
			float x = spNo.transform.parent.localPosition.x;
			float y = bottom + spNo.height + spBack.border.w;
			float z = spNo.transform.parent.localPosition.z;

			spNo.transform.parent.localPosition = new Vector3(x, y, z);
		}
		if(spOther != null)
		{
			float x = spOther.transform.parent.localPosition.x;
			float y = bottom + spOther.height + spBack.border.w;
			float z = spOther.transform.parent.localPosition.z;
			
			spOther.transform.parent.localPosition = new Vector3(x, y, z);
		}


		//配置は上から
		//バックの高さよりボーダーの高さ＋ちょっと下にする
		float initTexPos = top - (spBack.border.y + 20);
		//文字の配置
		if(title.text != string.Empty)
		{
			float x = title.transform.localPosition.x;
			float y = initTexPos;
			float z = title.transform.localPosition.z;
			
			title.transform.localPosition = new Vector3(x, y, z);
			
			// Lowers the running y by the title height so the text starts just below the title.
			initTexPos -= title.height;
		}

		if(text.text != string.Empty)
		{
			//ボーダーのラインと離す　＆　上にはりつけない
			float x = left + spBack.border.x + 40;
			float y = initTexPos;
			float z = text.transform.localPosition.z;
			
			// The body text is centred at x 0; only its y follows the stacked layout.
			text.transform.localPosition = new Vector3(0, y, z);
		}



		    // The background is shrunk after the children were placed, so their positions come
		    // from the larger size. For example, 420×310 becomes 360×190.
		    spBack.width -= 60;
			spBack.height -= 120;

	}

	/// <summary>
	/// ポップアップウィンドウのセットアップ
	/// </summary>
	/// <param name="tgt">ターゲット</param>
	/// <param name="title">たいとる</param>
	/// <param name="text">ほんぶん</param>
	/// <param name="yesName">よいボタンの名前</param>
	/// <param name="noName">どうでもいいボタンの名前</param>
	/// <param name="x">エックス座標</param>
	/// <param name="y">わい座標</param>
	public void SetUPData(GameObject tgt, string title, string text, string yesName, string noName, float x = 0f, float y = 0f)
	{
		// The tweeners on this object are disabled and both tweens reset to 0 before activation.
		// They are enabled and played forward only after the texts and layout are in place.
		DesableTween();
		alpha.tweenFactor = 0;
		scale.tweenFactor = 0;
		// Activating an inactive window also runs OnEnable, which resets and plays the tweens.
		gameObject.SetActive(true);
		Target = tgt;
		Title = title;
		Text = text;
		YesName = yesName;
		NoName = noName;
		initX = x;
		initY = y;
		transform.localPosition = new Vector3(x, y, 0);

		ConditionWindow();
		

		EnableTween();
		alpha.PlayForward();
		scale.PlayForward();
	}

	/// <summary>
	/// ポップアップウィンドウのセットアップ
	/// </summary>
	/// <param name="tgt">ターゲット</param>
	/// <param name="title">たいとる</param>
	/// <param name="text">ほんぶん</param>
	/// <param name="yesName">よいボタンの名前</param>
	/// <param name="noName">どうでもいいボタンの名前</param>
	/// <param name="x">エックス座標</param>
	/// <param name="y">わい座標</param>
	/// <param name="type">ウィンドウタイプ</param>
	public void SetUPData(GameObject tgt, string title, string text, string yesName, string noName, float x, float y, int type)
	{
		DesableTween();
		alpha.tweenFactor = 0;
		scale.tweenFactor = 0;
		gameObject.SetActive(true);
		Target = tgt;
		Title = title;
		Text = text;
		YesName = yesName;
		NoName = noName;
		initX = x;
		initY = y;
		// Only this overload stores the window type that the close coroutines check for 12; the
		// other overloads keep the previous value.
		this.type = type;
		transform.localPosition = new Vector3(x, y, 0);
		
		ConditionWindow();
		
		
		EnableTween();
		alpha.PlayForward();
		scale.PlayForward();
	}

	/// <summary>
	/// ポップアップウィンドウのセットアップ
	/// </summary>
	/// <param name="tgt">ターゲット</param>
	/// <param name="title">たいとる</param>
	/// <param name="text">ほんぶん</param>
	/// <param name="yesName">よいボタンの名前</param>
	/// <param name="otherName">「よし」を押したら出るその他の選択肢の名前</param>
	/// <param name="noName">どうでもいいボタンの名前</param>
	/// <param name="x">エックス座標</param>
	/// <param name="y">わい座標</param>
	public void SetUPData(GameObject tgt, string title, string text, string yesName, string otherName, string noName, float x, float y)
	{
		DesableTween();
		alpha.tweenFactor = 0;
		scale.tweenFactor = 0;
		gameObject.SetActive(true);
		Target = tgt;
		Title = title;
		Text = text;
		YesName = yesName;
		NoName = noName;
		// OtherName only takes effect when the three-button layout was found; otherwise the setter
		// ignores it.
		OtherName = otherName;
		initX = x;
		initY = y;
		transform.localPosition = new Vector3(x, y, 0);

		ConditionWindow();

		EnableTween();
		alpha.PlayForward();
		scale.PlayForward();
	}

	/// <summary>
	/// よいのみのボタンセットアップ
	/// </summary>
	public void SetUp_Yes()
	{
		yes.gameObject.SetActive(true);
		no.gameObject.SetActive(false);
		// The lone button is centred by setting x to 0 and keeping y and z.
		yes.localPosition = new Vector3(0, yes.localPosition.y, yes.localPosition.z);
	}
	
	/// <summary>
	/// どうでもいいのみのボタンセットアップ
	/// </summary>
	public void SetUp_No()
	{
		yes.gameObject.SetActive(false);
		no.gameObject.SetActive(true);
		no.localPosition = new Vector3(0, no.localPosition.y, no.localPosition.z);
	}

	/// <summary>
	/// よいどうでもいいのボタンのセットアップ
	/// </summary>
	public void SetUp_YesNo()
	{
		yes.gameObject.SetActive(true);
		no.gameObject.SetActive(true);
		yes.localPosition = initPosYes;
		no.localPosition = initPosNo;
	}
	
	/// <summary>
	/// どうでもいいよいのボタンのセットアップ
	/// </summary>
	public void SetUp_NoYes()
	{
		yes.gameObject.SetActive(true);
		no.gameObject.SetActive(true);
		// Swaps the two buttons' sides by giving each one the other's captured position.
		yes.localPosition = initPosNo;
		no.localPosition = initPosYes;
	}

	/// <summary>
	/// ボタンなしのセットアップ
	/// </summary>
	public void SetUp_NoneButton()
	{
		yes.gameObject.SetActive(false);
		no.gameObject.SetActive(false);
	}




	/// <summary>
	/// 起動時ツイン起動
	/// </summary>
	private void OnEnable()
	{
		alpha.tweenFactor = 0;
		scale.tweenFactor = 0;

		alpha.PlayForward();
		scale.PlayForward();
	}



	/// <summary>
	/// Desables the tween.
	/// ツインの動作停止
	/// </summary>
	public void DesableTween()
	{
		UITweener[] tweens = gameObject.GetComponents<UITweener>();
		foreach(UITweener tween in tweens)
			tween.enabled = false;
	}
	
	/// <summary>
	/// Enables the tween.
	/// </summary>
	public void EnableTween()
	{
		UITweener[] tweens = gameObject.GetComponents<UITweener>();
		foreach(UITweener tween in tweens)
			tween.enabled = true;
	}

	public void SetUp_PresentButton(int num)
	{
		// Lays out 1, 2 or 3 buttons in a row at fixed sizes and x offsets; any other count
		// changes nothing. Every case uses other, which Awake sets only in the three-button
		// layout. For example, 2 places yes at -90 and no at 90, both 129×54, while 3 narrows all
		// three to 110 wide at -110, 0 and 110.
		int w = 129;
		int h = 54;
		//ボタンを左詰めに
		switch(num)
		{
			case 1:
				yes.localPosition = new Vector3(0, yes.localPosition.y, yes.localPosition.z);
				spYes.width = w;
				spYes.height = h;
				yes.gameObject.SetActive(true);
				other.gameObject.SetActive(false);
				no.gameObject.SetActive(false);
				break;
			case 2:
				yes.localPosition = new Vector3(-90, yes.localPosition.y, yes.localPosition.z);
				no.localPosition = new Vector3(90, no.localPosition.y, no.localPosition.z);
				spYes.spriteName = "button_10";
				spYes.width = w;
				spYes.height = h;
				spNo.width = w;
				spNo.height = h;
				yes.gameObject.SetActive(true);
				other.gameObject.SetActive(false);
				no.gameObject.SetActive(true);
				break;
			case 3:
				yes.localPosition = new Vector3(-110, yes.localPosition.y, yes.localPosition.z);
				other.localPosition = new Vector3(0, other.localPosition.y, other.localPosition.z);
				no.localPosition = new Vector3(110, no.localPosition.y, no.localPosition.z);
				spYes.spriteName = "button_11";
				//ボタンの配置が特殊なので特別にもう一個作らないといけなかてん
				w = 110;
				spYes.width = w;
				spYes.height = h;
				spOther.width = w;
				spOther.height = h;
				spNo.width = w;
				spNo.height = h;
				yes.gameObject.SetActive(true);
				other.gameObject.SetActive(true);
				no.gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// プレゼントのポップアップを収縮して削除
	/// </summary>
	public void DestoryPresentPopup()
	{
		// Started by name, so StopCoroutine with the same string can stop it.
		StartCoroutine("CoroutinePresentPopUPDestroy");
	}
	
	/// <summary>
	/// プレゼントのポップアップ収縮コルーチン
	/// </summary>
	/// <returns>The popU pdestroy.</returns>
	private IEnumerator CoroutinePresentPopUPDestroy()
	{
		//0になったら消したい
		scale.tweenFactor = 1;
		alpha.tweenFactor = 1;

		// Both tweens start fully shown and play back toward 0.
		scale.PlayReverse();
		alpha.PlayReverse();
		
		// Waits one frame per pass and stops as soon as either factor reaches 0.001 or less,
		// without waiting for both.
		while(scale.tweenFactor > 0.001f && alpha.tweenFactor > 0.001f)
		{
			yield return 0;
		}

		if(Target != null)
			Target.SendMessage("ClosePopUp", SendMessageOptions.DontRequireReceiver);

		Debug.Log("msg : " + Target);


		//アプリケーション終了なら終了する
		//type 12 は必須
		bool appQuit = false;
		// Only type 12 sets appQuit.
		switch(type)
		{
			case 12 : appQuit = true; break;
		}

		if(appQuit)
		{
			Application.Quit();
			Debug.Log("Application is Quit");
		} 

		Destroy(gameObject);
	}


	/// <summary>
	/// ポップアップ削除
	/// </summary>
	/// <returns>The pop UP delete.</returns>
	public PopUPWindow DestroyPopUP()
	{
		// Always returns null; the close itself runs afterwards over several frames.
		StartCoroutine("CoroutinePopUPDestroy");
		return null;
	}
	

	/// <summary>
	/// ポップアップ削除.
	/// </summary>
	/// <returns>The pop up destroy.</returns>
	public IEnumerator CoroutinePopUpDestroy()
	{
		// Lets a caller yield until the closing animation, the ClosePopUp message and the manager
		// hand-off are done.
		yield return StartCoroutine("CoroutinePopUPDestroy");
	}

	/// <summary>
	/// コルーチンポップアップ実行
	/// </summary>
	/// <returns>The pop UP destroy.</returns>
	private IEnumerator CoroutinePopUPDestroy()
	{
		//0になったら消したい
		scale.tweenFactor = 1;
		alpha.tweenFactor = 1;

		scale.PlayReverse();
		alpha.PlayReverse();

		while(scale.tweenFactor > 0.001f && alpha.tweenFactor > 0.001f)
		{
			yield return 0;
		}

		if(Target != null)
			Target.SendMessage("ClosePopUp", SendMessageOptions.DontRequireReceiver);

		Debug.Log("msg : " + Target);

		//アプリケーション終了なら終了する
		//type 12 は必須
		bool appQuit = false;
		switch(type)
		{
			case 12 : appQuit = true; break;
		}

		if(appQuit)
		{
			Application.Quit();
			Debug.Log("Application is Quit");
		} 

		// Unlike the present-popup close, this path does not destroy the object. It passes the
		// window to PopUPManager.ClosePopup when a manager exists.
		if(PopUPManager.Single != null) PopUPManager.Single.ClosePopup(this);
	}

	/// <summary>
	/// Pops up tween scale finished.
	/// </summary>
	public void PopUPTweenScaleFinished()
	{
		StartCoroutine("CoroutinePopUPTweenScaleFinished");
	}

	/// <summary>
	/// コルーチンポップアップ実行
	/// </summary>
	/// <returns>The pop UP tween scale finished.</returns>
	private IEnumerator CoroutinePopUPTweenScaleFinished()
	{
		//ツインスケールの値が0.9を超えていなかったらリターンして帰る
		if(scale.tweenFactor > 0.9f)
		{
			// Runs only if the scale tween is already past 0.9. It then waits frame by frame until
			// the alpha tween also passes 0.9 before sending OpenPopUP to the target.
			while(alpha.tweenFactor < 0.9f)
			{	
				yield return 0;
			}
			if(Target != null)
				Target.SendMessage("OpenPopUP", SendMessageOptions.DontRequireReceiver);
		}
	}
}

/*
 * Runs the step-by-step tutorial as a scene-surviving singleton, driven by a table loaded into
 * this DataTable. Each table row is one step, and the row index is its ID. A completion bit per
 * row is kept in Flag32 words and rebuilt from UserData.TutorialNum, a chapter number.
 * TutorialStart shows a step's arrow, popup and scene action. TutorialEnd marks it done and either
 * chains the row's next key or, at a chapter boundary, saves progress to the server first and
 * chains only after ConnectRequest succeeds.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : DataTable {
	// チュートリアルキー
	public struct TutorialAcceptKey { public const string t_SyntheticE = "t_SyntheticE", t_EvolutionReady = "t_EvolutionReady", t_EvolutionA = "t_EvolutionA"; }
	/// <summary>
	/// Column names read from each table row.
	/// </summary>
	private const string T_KEY = "mDataKey";
	private const string T_ARROW = "mArrow";
	private const string T_ANCHOR = "mAnchor";
	private const string T_OFFSET_X = "mOffsetX";
	private const string T_OFFSET_Y = "mOffsetY";
	private const string T_DEGREE = "mDegree";
	private const string T_POPUPTITLE = "mTitleKey";
	private const string T_POPUPTEXT = "mTextKey";
	private const string T_NEXT = "mNext";
	/// <summary>
	/// Chapter values stored in UserData.TutorialNum. LoadData and SaveTutorialToAPI map each one
	/// to the last key of the previous chapter; 7 and 8 have no mapping.
	/// </summary>
	public const int TUTO_START = 0;
    public const int TUTO_BATTLE = 1;
    public const int TUTO_PARTY = 2;
    public const int TUTO_BUILD = 3;
    public const int TUTO_EVO = 4;
    public const int TUTO_GATYA = 5;
    public const int TUTO_FORTUNE = 6;
    public const int TUTO_NAME = 9;
    public const int TUTO_END = 100;
    private const int BIT_RANGE = 32;

    public GameObject arrowMark = null;

    public Vector2 posLabelArrow = Vector2.zero;

    /// <summary>
	///  デバッグ情報を画面に表示するかどうか
	/// </summary>
	public bool isViewLabel = false;

	/// <summary>
	///  チュートリアルをスキップするかどうか
	/// </summary>
	public bool isSkip = false;

	/// <summary>
	/// 現在再生中のチュートリアルキー名
	/// 無い時はstring.Empty
	/// </summary>
	public string currentTutorial{ get; private set;}

    /// <summary>
    /// 現在再生中のチュートリアルID
	/// 無い時は-1
    /// </summary>
    public int currentTutorialID { get; private set; }

	/// <summary>
	/// シングルトンクラス
	/// </summary>
	public static Tutorial instance { get; private set;}


	private UILabel labelDebug = null;
	/// <summary>
	/// Bit i % 32 of word i / 32 records whether row i is finished.
	/// </summary>
	private Flag32[] flag = null;
	public int dataCount { get; private set; }
    /// <summary>
    /// Set once Update has started the chapter tutorial for this MainMenu visit; OnLevelWasLoaded
    /// clears it.
    /// </summary>
    private bool isFirstFlame = false;

	public bool isTutorial{
		get{ return currentTutorialID >= 0 ;}
	}
    private protectWeb.PWWebConnect connect = null;
    public bool isLoadEnd{ get; private set; }

	private string tuto_keydefine = null;

    /// <summary>
    /// Next key held back during a save, started by ConnectRequest only after the server accepts
    /// it.
    /// </summary>
    private string key_next_saved;

	void Awake() {
		// The first instance survives scene loads, and any later copy destroys itself before
		// loading anything.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else {
			GameObject.Destroy(gameObject);
			return ;
		}

		this.hashtable = new System.Collections.Hashtable();

		//テーブルの読みこみ
		if(!JsonTxtDecoder.LoadDecodeBandle("TableTutorial", this)){
			Debug.LogError("TableLoadError!! - Tutorial");
		}

		//置き場
		isLoadEnd = false;
		currentTutorial = string.Empty;
		currentTutorialID = -1;
		//無視する部分をはじいたカウントを出す
		dataCount = GetDataCount(T_KEY);

		if(dataCount > 0){
			// One word more than a plain division needs: 40 rows give 40 / 32 + 1 = 2 words, and
			// exactly 32 rows also give 2.
			int n = (dataCount / BIT_RANGE) + 1;
			flag = new Flag32[n];

			//登録
			for(int i = 0 ; i < n ; ++i ) {
				flag[i] = new Flag32 ();
			}
		}
		//セーブシステム
		connect = gameObject.AddComponent<protectWeb.PWWebConnect>();
		Debug.Log("DataCount : " + dataCount);
	}

	void Start()
	{
		if(isViewLabel){
			//Cameraの正規化　StartでやらなきゃNGOとかおかしくなる。
			Camera[] cs = Object.FindObjectsOfType<Camera>();

			if(cs == null || cs.Length == 0){
				Debug.LogError("Camera does not exist ! - " + gameObject.name + ", Tutorial.Awake()");
				Destroy(this);
				return ;
			}

			//一番深度値が高いカメラを検索
			float cameraDepth = cs[0].depth;
			int index = 0;
			// Keeps the first camera with the strictly highest depth, so on ties the earlier one
			// wins.
			for(int i = 0 ; i < cs.Length ; ++i ){
				if(cameraDepth < cs[i].depth)
				{
					cameraDepth = cs[i].depth;
					index = i;
				}
			}
			Camera findCamera = cs[index];

			GameObject insetLabelDebug = new GameObject("Tutorial Label");
			insetLabelDebug.layer = findCamera.gameObject.layer;
			labelDebug = insetLabelDebug.AddComponent<UILabel>();
			labelDebug.transform.parent = findCamera.transform;
			labelDebug.transform.localPosition = Vector3.zero;
			labelDebug.transform.localScale = Vector3.one ;

			labelDebug.trueTypeFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			labelDebug.fontSize = 16;
			labelDebug.overflowMethod = UILabel.Overflow.ResizeFreely;
			labelDebug.effectStyle = UILabel.Effect.Outline;
			labelDebug.effectDistance = Vector2.one;
			labelDebug.pivot = UIWidget.Pivot.TopLeft;

			float h = labelDebug.root.activeHeight;
			// Top-left corner with a 1% margin. With activeHeight 720 on a 1280x720 screen, left =
			// -640 + 7.2 = -632.8 and top = 360 - 7.2 = 352.8.
			float left = -(h * ((float)Screen.width / (float)Screen.height)) * 0.5f + h * 0.01f;
			float top  = (h * 0.5f) - h * 0.01f;

			labelDebug.transform.localPosition = new Vector3( left, top, 0.0f);
			labelDebug.depth = 99999;
		}

        LoadData();
        HideArrow(true);
	}

	void OnDestroy()
	{
		if(labelDebug != null){
			Destroy(labelDebug.gameObject);
		}
		// Destroys the table data. The instance is cleared only when this object owns it, so a
		// destroyed duplicate leaves the singleton intact.
		DestroyData();

		if(instance == this){
			instance = null;
		}
	}

	void Update()
	{
		// Runs once per MainMenu visit and starts the first tutorial of the saved chapter.
		// TutorialStart ignores the key when that step is already finished or another step is
		// running.
		if (Application.loadedLevelName.Contains("MainMenu") && !isFirstFlame && !isSkip)
		{
            isFirstFlame = true;

			if(!isLoadEnd){
				LoadData();
			}

			long num = UserData.TutorialNum;

			if(num == 0)
			{
				tuto_keydefine = "t_GameStart";
			}

			if(num == 1)
			{
				tuto_keydefine = "t_BattleReady";
			}

			if(num == 2)
			{
				tuto_keydefine = "t_PartyEditA";
			}

			if(num == 3)
			{
				tuto_keydefine = "t_SyntheticReady";
			}

			if(num == 4)
			{
				tuto_keydefine = "t_EvolutionReady";
			}

			if(num == 5)
			{
				tuto_keydefine = "t_GatyaA";
			}

			if(num == 6)
			{
				tuto_keydefine = "t_FortuneA";
			}
            if (num == 9)
            {
                tuto_keydefine = "t_UserSaveReady";
            }



			// tuto_keydefine is a field, so a chapter number with no mapping here reuses the key
			// set on an earlier visit.
			if(!string.IsNullOrEmpty(tuto_keydefine))
			{
				TutorialStart(tuto_keydefine);
			}
		}

		if(isViewLabel && labelDebug != null)
		{
			labelDebug.text = "[ffff00]Tutorial[ffffff] : " + currentTutorial;
		}
	}

	/// <summary>
    /// シーンが変わるたびに呼ばれる
	/// </summary>
    void OnLevelWasLoaded(int level)
    {
		// Clearing isFirstFlame lets Update start the chapter tutorial again on the next frame.
		if (Application.loadedLevelName.Contains("MainMenu"))
		{
			isFirstFlame = false;

			if(arrowMark == null)
            {
                arrowMark = GameObject.Find("_Tutorial_Arrow");
                arrowMark.SetActive(false);
            }
		}
		else
		{
			// The arrow belongs to the menu scene, so the reference is dropped and HideArrow looks
			// it up again later.
			arrowMark = null;

			// Outside the menu, flags are rebuilt from UserData unless everything is done or the
			// battle step is running.
			if(!IsEndTutorialAll() && !IsCurrentTutorial("t_Battle")){
				LoadData();
			}
		}
    }

	/// <summary>
	/// 現在のUserDataのデータから読みだす
	/// </summary>
	public void LoadData()
	{
		//UserData からデータを持ってくる。
		long chapterNum = UserData.TutorialNum;			//ここにあるチュートリアルの番号は終了しているという定義

		//作るところ
		for(int i = 0 ; i < dataCount ; ++i ) {
			int x = i % BIT_RANGE;
			int y = i / BIT_RANGE;

			// Chapter N means every row up to the last key of the chapter before it is done. For
			// TUTO_PARTY, rows 0 through the index of t_Battle are set and the rest cleared.
			// Values that match no case leave the bits unchanged.
			switch (chapterNum) {

			case TUTO_START:
				//まったく進んでいない
				flag[y].SetFalse( x );
				break;
			case TUTO_BATTLE:
				flag[y].SetFlag( x , i <= GetTutorialID("t_PartnerSelect") );
				break;
			case TUTO_PARTY:
				flag[y].SetFlag( x , i <= GetTutorialID("t_Battle") );
				break;
			case TUTO_BUILD:
				flag[y].SetFlag( x , i <= GetTutorialID("t_PartyEditB") );
				break;
			case TUTO_EVO:
				flag[y].SetFlag( x , i <= GetTutorialID("t_SyntheticE") );
				break;
			case TUTO_GATYA:
                flag[y].SetFlag(x, i <= GetTutorialID("t_EvolutionE"));
				break;
            case TUTO_FORTUNE:
                flag[y].SetFlag(x, i <= GetTutorialID("t_GatyaC"));
                break;
            case TUTO_NAME:
                flag[y].SetFlag(x, i <= GetTutorialID("t_FortuneC"));
				break;

			case TUTO_END:
				//すべて完了
				flag[y].SetTrue( x );
				break;
			default:
				break;
			}
		}

		UserData.GetTutorialText();

		isLoadEnd = true;
	}

	public void ResetData()
	{
		for(int i = 0 ; i < flag.Length ; ++i ) {
			flag[i].Reset();
		}
	}
	


	/// <summary>
    /// 指定のチュートリアルが終わっているかどうか
	/// </summary>
    public bool IsTutorialEnd(string tutorialkey)
    {
		if(isSkip){
			return true;
		}

        // The skip option reports every step as finished, which also blocks TutorialStart.
        int index = GetTutorialID(tutorialkey);

		int y = index / BIT_RANGE;
		int x = index % BIT_RANGE;

		return flag[y].GetFlag( x );
    }

	/// <summary>
    /// 指定のチュートリアルが現在実行中のチュートリアルかどうか
	/// </summary>
    public bool IsCurrentTutorial(string tutorialkey)
    {
		if(string.IsNullOrEmpty(currentTutorial) || string.IsNullOrEmpty(tutorialkey)){
			return false;
		}

		return currentTutorial.Equals( tutorialkey );
    }


	private int GetTutorialID(string tutorialkey)
	{
		// Linear scan over the key column until GetStringValue reports no row. Returns the first
		// matching row index, or -1 when the key is missing or null.
		int scanner = 0 ;
		bool isFind = false;
		while(true){
			bool _flg = false;
			string key = GetStringValue(T_KEY , scanner , ref _flg);
			if(!_flg){
				break;
			}

			if(key.Equals(tutorialkey)){
				isFind = true;
				break;
			}

			++scanner;
		}

		if(isFind){
			return scanner;
		}

		return -1;
	}

	/// <summary>
	/// 指定のキーでチュートリアルをスタートさせる
	/// </summary>
	public void TutorialStart(string tutorialkey)
	{
		if(isSkip){
			return ;
		}

		//他のチュートリアルが起動中
		if(isTutorial){
			Debug.Log("tutorialkey[" + tutorialkey + "] is not playing now.");
			return ;
		}

		//テーブルに存在しない
		int index = GetTutorialID(tutorialkey);
		if(index == -1){
			Debug.Log("TutorialError! tutorialkey[" + tutorialkey + "] is none Table.");
			return ;
		}

		//終わっている
		if(IsTutorialEnd(tutorialkey)){
			Debug.Log("tutorialkey[" + tutorialkey + "] is Ended.");
			return ;
		}

		//キーをセット
		currentTutorial = tutorialkey;
		currentTutorialID = index;

		//矢印
		bool _bool = false;
		// The row's arrow column decides whether the pointer is shown; HideArrow then places it
		// from the anchor and offset columns.
		bool boolArrow = GetBoolValue(T_ARROW , index , ref _bool);
		HideArrow( !boolArrow );

        TutorialSceneSeek();
	}

	/// <summary>
	/// 現在のチュートリアルを終了させる、終了後に行う処理がある場合は指定
	/// </summary>
	public void TutorialEnd(System.Action func = null)
	{
		// The arrow is hidden even when no step is running.
		HideArrow( true );

		//チュートリアル中でなければ何もしない
		if(!isTutorial){
			return ;
		}

        int x = currentTutorialID % BIT_RANGE;
        int y = currentTutorialID / BIT_RANGE;

		//終了にする
        flag[y].SetTrue( x );

		//次に行うべきTutorialKey
		bool _bool = false;
		// Read before currentTutorialID is reset to -1 below, because the next key is looked up by
		// that row.
		string nextkey = GetStringValue( T_NEXT , currentTutorialID , ref _bool );

		if(func != null)
		{
			func();
		}

		bool isSavedProtcol = false;

        // These are the closing steps of each chapter. Ending one saves progress, and the next
        // step waits for the server reply.
        if (IsCurrentTutorial("t_PartnerSelect") ||
            IsCurrentTutorial("t_Battle") ||
            IsCurrentTutorial("t_PartyEditB") ||
            IsCurrentTutorial("t_SyntheticE") ||
            IsCurrentTutorial("t_EvolutionE") ||
            IsCurrentTutorial("t_GatyaC") ||
            IsCurrentTutorial("t_FortuneC") ||
            IsCurrentTutorial("t_UserSave"))
        {
			SaveTutorialToAPI( true );
			isSavedProtcol = true;
        }

		Rensaren.Debugger.PushLog("EndTutorial : " + currentTutorial);

		//キーを挿げ替え
		currentTutorial = string.Empty;
		currentTutorialID = -1;

		// Without a save, the next step starts at once, but only if its key exists in the table.
		if(isSavedProtcol){
			key_next_saved = nextkey;
		}else if(GetTutorialID( nextkey ) >= 0){
			TutorialNext( nextkey );
		}
	}

    public void EndVerCheck()
    {
        // Passes false, which skips the version check and uploads directly.
        SaveTutorialToAPI(false);
    }

    /// <summary>
    /// チュートリアル状態のセーブ
    /// </summary>
    void SaveTutorialToAPI(bool isVarsionCheck = true)
    {
        //テーブル値
		long num = UserData.TutorialNum;

		if(IsTutorialEndPartnerSelect() && num < TUTO_BATTLE)
		{
			num = TUTO_BATTLE;
		}

		if(IsTutorialEndBattle() && num < TUTO_PARTY)
		{
			num = TUTO_PARTY;
		}

		if(IsTutorialEndPartyEdit() && num < TUTO_BUILD)
		{
			num = TUTO_BUILD;
		}

		if(IsTutorialEndSynthetic() && num < TUTO_EVO)
		{
			num = TUTO_EVO;
		}

		if(IsTutorialEndEvolution() && num < TUTO_GATYA)
		{
			num = TUTO_GATYA;
		}

		if(IsTutorialEndGatya() && num < TUTO_FORTUNE)
		{
			num = TUTO_FORTUNE;
		}

		if(IsTutorialEndFortune() && num < TUTO_NAME)
		{
			num = TUTO_NAME;
		}

		if(IsEndTutorialAll() && num < TUTO_END)
		{
			num = TUTO_END;
		}

        UserData.TutorialNum = num;

        // With the default true, control goes to VersionCheckManager.VersionCheck and no upload
        // happens here; EndVerCheck calls back with false to upload.
        if (isVarsionCheck)
        {
            VersionCheckManager.VersionCheck(  this );
            return;
        }

        UserData.SetTutorialText();

		//情報をアップロードして、ID を取得する
		connect.Init(Constants.URLs.API.user_registration_update_url, false, true);
        
        // The reply arrives in ConnectRequest, which the delegate finds by method name, so
        // renaming that method breaks the callback.
        connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectRequest"));
		connect.AddForm ("registration_id" , UserData.TutorialID.ToString(), true);
		connect.AddForm ("user_data", GetUserDataJson(), true);

		if(!string.IsNullOrEmpty ( SaveUser.Token )){
			connect.AddForm("token" , SaveUser.Token , true);
		}
		
		
		connect.Connect();
    }

    string GetUserDataJson()
    {
        int app_type = 0;
        string app_ver = VersionCheckManager.now_version.ToString();
		// JSON is built by string concatenation with app_type fixed at 0.
		string data = "{";
		data += "\"app_type\":" + app_type + ",";
        data += "\"app_version\":\"" + app_ver + "\","; 
		data += "\"tutorial_num\":" + UserData.TutorialNum + ","; 
        data += "\"tutorial_text\":\"" + UserData.TutorialText + "\"";

        data += "}";
        Debug.Log(data);
		return data;
    }

    void ConnectRequest(bool result, object notice)
    {
		bool f = false;
        int _err = -1;

        // f marks failure: a failed call, a null or non-WWW reply, a WWW error, or a nonzero
        // error_code. Each one ends in the error popup below.
        if(!result || notice == null)
        {
			f = true;

        } 

        //通信成功判定
		if(!f){
			// Disposes the WWW once the reply has been read.
			using(WWW w = notice as WWW){
				if(w != null){
                    Debug.Log(w.text);
                    if (string.IsNullOrEmpty(w.error))
                    {
                        var jsonData = LitJsonMapper.ToDictionary(w.text);
                        string errorString = jsonData["error_code"].ToString();
                        if (errorString != "0")
                        {
                            f = true;
                            try
                            {
                                _err = int.Parse(errorString);
                                
                                ErrorCodeCheck.instance.DrawPopUp(_err, ref connect, false, false, true);
                            }
                            catch
                            {
                                Debug.Log("Unknown Error Code!");
                            }
                        }
                        else
                        {
                            LitJson.JsonReader reader = new LitJson.JsonReader(w.text);


                            // Walks the reply token by token. When a token equals id, tutorial_num
                            // or tutorial_text, the following token is taken as its value. Numbers
                            // that fail to parse are ignored.
                            while (reader.Read())
                            {
                                string key = reader.Value != null ? reader.Value.ToString() : string.Empty;

                                //userのidが返って来る
                                if (key == "id")
                                {
                                    reader.Read();
                                    string value = reader.Value.ToString();

                                    long _value;
                                    if (long.TryParse(value, out _value))
                                    {
                                        UserData.TutorialID = _value;
                                    }
                                }

                                //チュートリアル番号が返って来る
                                if (key == "tutorial_num")
                                {
                                    reader.Read();
                                    string value = reader.Value.ToString();

                                    long _value;
                                    if (long.TryParse(value, out _value))
                                    {
                                        UserData.TutorialNum = _value;
                                    }
                                }

                                if (key == "tutorial_text")
                                {
                                    reader.Read();
                                    string value = reader.Value.ToString();

                                    UserData.TutorialText = value;
                                }
                            }
                        }
                    }
                    else
                    {
                        f = true;
                    }
				}else{
					f = true;
				}
			}
		}

		// On success the held-back next step starts. A null or unknown key gives -1, so nothing
		// starts.
		if(f){
            ErrorCodeCheck.instance.DrawPopUp(_err, ref connect, true, true, true);
        } else if (GetTutorialID(key_next_saved) >= 0) {
            TutorialNext(key_next_saved);
		}
    }


    void TutorialNext(string tutorialkey)
    {
        TutorialStart(tutorialkey);
    }

	/// <summary>
	/// チュートリアルが再生された後、シーン別の起動を行う
	/// </summary>
	void TutorialSceneSeek()
	{
		bool b = false;
		string popupTitle = GetStringValue(T_POPUPTITLE , currentTutorialID , ref b);
		string popupText = GetStringValue(T_POPUPTEXT , currentTutorialID , ref b);

		if(currentTutorial.Equals("t_GameStart"))
		{
			UIController.Instance.EndMenu(0);
			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, true);
		}
		else if(currentTutorial.Equals("t_PartnerSelect"))
		{
            UIController.Instance.CallMenu("MenuPartnerSelect", 0, true, false, true, false);
			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, true);
		}
		else if(currentTutorial.Equals("t_BattleReady"))
		{
			UIController.Instance.EndMenu(0);
			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);

			FieldAndBattle.AtlasData.Single.AllUnLoad();
		}
		else if(currentTutorial.Equals("t_Battle"))
		{
            UserData.SetStageSelect(-1, UserData.selectPartnerElement);

			// The loading prefab is created and sent to the field-and-battle scene, so this step
			// continues outside MainMenu.
			GameObject prefab = Resources.Load("Prefab/Loading/LoadingRoot") as GameObject;
			GameObject root = Object.Instantiate(prefab) as GameObject;

			root.name = "LoadingRoot";
			Loading ld = root.GetComponent<Loading>();
			ld.SetGoToFieldAndBattle();
		}
		else if(currentTutorial.Equals("t_PartyEditA"))
		{
            UIController.Instance.EndMenu(0);
			if( arrowMark != null )
				arrowMark.SetActive(false);
            TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
		}
		else if(currentTutorial.Equals("t_SyntheticReady"))
		{
			if(!UIController.Instance.CurrentStringID.Equals("MenuMonsterPartyEdit"))
            	UIController.Instance.EndMenu(0);
			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
		}
		else if(currentTutorial.Equals("t_SyntheticC"))
		{
			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
		}
		else if(currentTutorial.Equals("t_EvolutionReady"))
		{
			if(!UIController.Instance.CurrentStringID.Equals("MenuMonsterBuildUp"))
				UIController.Instance.EndMenu(0);

			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
		}
		else if(currentTutorial.Equals("t_EvolutionC"))
		{
			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
		}
		else if(currentTutorial.Equals("t_EvolutionE"))
		{
            TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
		}
        else if (currentTutorial.Equals("t_GatyaA"))
        {
             UIController.Instance.EndMenu(0);
			// Gacha tables are generated on demand, before the gacha step needs them.
			if(TableGacha.single == null)
                TableGenerator.single.GenerateTable<TableGacha>();

			if (TableGachaDetail.single == null)
                TableGenerator.single.GenerateTable<TableGachaDetail>();

			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
        }
		else if(currentTutorial.Equals("t_GatyaC"))
		{
			TutorialPopup.instance.CallPopup( popupTitle, popupText, null, false);
		}
        else if (currentTutorial.Equals("t_FortuneA"))
        {
			if(!UIController.Instance.CurrentStringID.Equals("OtherZodiacPanel"))
	            UIController.Instance.EndMenu(0);

			TutorialPopup.instance.CallPopup(popupTitle, popupText, null, false);
        }
		else if(currentTutorial.Equals("t_FortuneB"))
		{
			TutorialPopup.instance.CallPopup( popupTitle, popupText, null, false);
		}
        else if (currentTutorial.Equals("t_UserSaveReady"))
        {
            UIController.Instance.EndMenu(0);
            TutorialPopup.instance.CallPopup(popupTitle, popupText , null , false);
        }
        else if (currentTutorial.Equals("t_UserSave"))
        {
            UIController.Instance.CallMenu("MenuUserNameSetting", 0, true, false, true, false);
        }
	}

	/// <summary>
	/// 指定のキーの終了処理だけを行う
	/// </summary>
	public void TutorialEnd_Selected(string tutorialkey){

		// The running step gets a full TutorialEnd. Any other known step only has its bit set,
		// with no save and no next step.
		if(IsCurrentTutorial(tutorialkey)){
			TutorialEnd();
			return ;
		}

		int index = GetTutorialID( tutorialkey );
		if( index >= 0 ){
			int x = index % BIT_RANGE;
			int y = index / BIT_RANGE;
			flag[y].SetTrue( x );
		}

	}


	private void HideArrow(bool isHidden)
	{
		if(arrowMark == null)
		{
			arrowMark = GameObject.Find("_Tutorial_Arrow");
			arrowMark.SetActive(false);
		}

		arrowMark.transform.localPosition = Vector3.zero;
		arrowMark.transform.localScale = Vector3.one;
		arrowMark.transform.localEulerAngles = Vector3.zero;

		// Uses the first UILabel under the arrow, inactive ones included, as its message.
		UILabel mesLabel = (arrowMark.GetComponentsInChildren<UILabel>(true))[0];
		
		if(!isHidden)
		{
			bool b = false;
			int type = GetIntValue(T_ANCHOR , currentTutorialID , ref b);
			float posY = 0f;

			// Anchor 1 keeps the row offsets as given. Anchor 2 starts from the bottom edge and
			// any other value from the top, each 360 units from the centre, scaled up when the
			// screen is taller than 1.5 times its width.
			if(type != 1)
			{
				float height = 1.5f;
				float aspect = (float)Screen.height / Screen.width;
				float ratio = 1.0f;

				if(height <= aspect)
				{
					// For a 1080x1920 screen, aspect 1.78 gives ratio 1.19 and a base of about 427
					// instead of 360.
					ratio = aspect / height;
				}

				if(type == 2)
				{
					posY = -(720.0f * ratio * 0.5f);
				}
				else
				{
					posY = 720.0f * ratio * 0.5f;
				}
			}

			float posX = GetFloatValue(T_OFFSET_X , currentTutorialID , ref b);
			
			posY += GetFloatValue(T_OFFSET_Y , currentTutorialID , ref b);
			
			float rotateDeg = GetFloatValue(T_DEGREE , currentTutorialID , ref b);
			
			arrowMark.transform.localPosition = new Vector3(posX, posY, 0);
			arrowMark.transform.localEulerAngles = new Vector3(0, 0, rotateDeg);
            Debug.Log("posY : " + posY);
			
			// Only these two steps show the localized message beside the arrow, at posLabelArrow.
			if(IsCurrentTutorial("t_EvolutionDetail") || IsCurrentTutorial("t_GatyaDetail"))
			{
				mesLabel.text = Localization.Localize("Monster_tutorial_mes");
				mesLabel.transform.localPosition = posLabelArrow;
                mesLabel.enabled = true;
			}
			else
			{
				mesLabel.text = string.Empty;
                mesLabel.enabled = false;
			}
			
		}
		else
		{
			mesLabel.text = string.Empty;
            mesLabel.enabled = false;
		}

		arrowMark.SetActive( !isHidden );
	}

	/// <summary>
	/// フラグ配列情報　デバッグ用
	/// </summary>
	public string DebugPrint()
	{
		string _print = string.Empty;

		// One line of text per Flag32 word.
		for(int i = 0 ; i < flag.Length ; ++i ) {
            _print += flag[i].ToString() + "\n";
		}

		return _print;
	}
	
    /// <summary>
    /// パートナー選択チュートリアル終了
    /// </summary>
    public bool IsTutorialEndPartnerSelect()
    {
		return IsTutorialEnd("t_PartnerSelect");
    }
    /// <summary>
    /// バトルチュートリアル終了
    /// </summary>
    public bool IsTutorialEndBattle()
    {
        return IsTutorialEnd("t_Battle");
    }
    /// <summary>
    /// パーティエディット終了
    /// </summary>
    public bool IsTutorialEndPartyEdit()
    {
        return IsTutorialEnd("t_PartyEditB");
    }

    /// <summary>
    /// 合成チュートリアル終了
    /// </summary>
    public bool IsTutorialEndSynthetic()
    {
        return IsTutorialEnd("t_SyntheticE");
    }

    /// <summary>
    /// 進化チュートリアル終了
    /// </summary>
    public bool IsTutorialEndEvolution()
    {
        return IsTutorialEnd("t_EvolutionE");
    }

    /// <summary>
    /// ガチャチュートリアル終了
    /// </summary>
    public bool IsTutorialEndGatya()
    {
        return IsTutorialEnd("t_GatyaC");
    }

    /// <summary>
    /// 占いチュートリアル終了
    /// </summary>
    public bool IsTutorialEndFortune()
    {
        return IsTutorialEnd("t_FortuneC");
    }

    /// <summary>
    /// 全チュートリアル終了
    /// </summary>
    public bool IsEndTutorialAll()
    {
        // The name-setting step is the final one, so its bit marks the whole tutorial as done, and
        // SaveTutorialToAPI maps it to TUTO_END.
        return IsTutorialEnd("t_UserSave");
    }

}

/*
 * Runs the home menu screen as a single live instance: Awake claims the static slot and allocates
 * arrays, Start caches the labels, star sprites and three menu buttons, and Init rebuilds a ring
 * of party monster icons and starts two web requests for the notice and present counts. The two
 * callbacks parse the JSON replies and set the badge counts on buttons 0 and 1. Every frame,
 * Update spins the ring from drag and arrow-button force, scales and dims each icon by how far it
 * is from the front, shows the front member's stats, and opens a detail window on a still long
 * press. Button strings are routed through DiscButtonMessage, and connect_number records which
 * request ClosePopUp should retry.
 */
using System;
using System.Collections.Generic;
using protectWeb;
using UnityEngine;
using GameEvent;

public class MenuHomeManager : UISubController
{
    private string bgm = "Sound/BGM/BGM03";

    // Sprite名
    private const string ELEMENT_SPRITE_NAME_BASE = "iconzokusei_m_";

	//↓Monster自動回転用
	private const int MenuNum = 3;
	/// <summary>
	/// Assigned in the Inspector; Update hides these while a detail window is open, and
	/// ClosedMonsterDetailInfo and ClosedMonsterDetailInfo_Disable show them again.
	/// </summary>
	[SerializeField]
	GameObject[] detailDisableObjects;

	/// <summary>
	/// Holds only the occupied party slots, in ring order, so an index here is a display index and
	/// not a party slot index.
	/// </summary>
	List<GameObject> objMonsterSprite;          //作ったアイコンのリスト
	List<CharacterParameter> stockMonster;      //モンスターの総数
	PartyUnits party;


    //ボタン関連
	GameObject[] objButton;
	Transform[] traUIButton;
	UIButtonArgDelivery[] ButtonMessage;
		
	GameObject[] objInfoNum;
	UILabel[] labelInfoNum;
	BannerManager bannerManager;

	int infoNum;		//お知らせの数
	int presentNum;		//プレゼントの数

	int loginDay;		//放置時間（日付換算）

	//しぐしぐん自動回転用
	bool isInput;               //入力されているか
	/// <summary>
	/// Ring spin speed in degrees per second, given to RotateAroundLocal; drags and arrow buttons
	/// add to it, and Update lets it decay.
	/// </summary>
	float rotForce;             //進ませる力
	/// <summary>
	/// Set to +1 by "ArrowL" and -1 by "ArrowR"; while it is nonzero, Update adds three times it to
	/// rotForce each frame, and it is reset to 0 once a new member reaches the front.
	/// </summary>
	int objRotY_button;			//押されているか
	GameObject objRotationCenter;		//回転させるオブジェクト

	/// <summary>
	/// Angle between ring slots, a full turn divided by the deck count; for example, 3 members give
	/// 120 and 4 give 90.
	/// </summary>
	float memberAngle;		//partyメンバー間の角度
	
	
	//モンスター情報表示エリア
	enum ST     //ステータス
	{
		NAME = 0,
		HP,
		ATK,
		DEF,
		MAX ,
	}
	public UILabel[] labelStatus;

	
	/// <summary>
	/// Holds star sprites Star0 to Star7; SetStatusInfo shows stars 0 through the monster's rank,
	/// inclusive.
	/// </summary>
	UISprite[] raritySprite;
    /// <summary>
    /// Display index of the icon nearest the front. Update turns it into a party slot through
    /// GetDispMemberIndex, while Start and Init index party.monsters with it directly.
    /// </summary>
    private int infoTargetIdx = 0;

	/// <summary>
	/// Holds one of the CONNECT_ values for the request started last, so ClosePopUp knows which
	/// request to send again.
	/// </summary>
	int connect_number=0;
    /// <summary>
    /// Counts how long a press has lasted with the ring at rest; once it reaches PRESED_LIMIT (0.6
    /// s), the detail window opens.
    /// </summary>
    private float presedTime = 0;
    private const float PRESED_LIMIT = 0.6f;
    
    List<PresentBox> presentList;

    /// <summary>
    /// Two separate connection components, so the notice request and the present request can be in
    /// flight together.
    /// </summary>
    PWWebConnect get_information;
    PWWebConnect get_presentNum;

    /// <summary>
    /// IDs from the latest notice reply; InformationIDCompare checks them against
    /// UserData.InfoIDList to count unread notices, and SaveInformationID stores them.
    /// </summary>
    List<long> information_IDList;//各お知らせのID
    
    /// <summary>
    /// At most one error popup exists at a time; Callpopup_ApiError does nothing while this is set.
    /// </summary>
    PopUPWindow popup_Api_Error;

    
    /// <summary>
    /// Init dims this sprite to 0.7 grey and OnDisable sets it back to white.
    /// </summary>
    UISprite backgroundSprite;

    // Spriteアニメーション
    UISprite elementSprite;

    UILabel labelLevel;

    /// <summary>
    /// Both callbacks write this parsed code; Int32.Parse will throw if the server sends a value
    /// that is not numeric.
    /// </summary>
    private string error_code = String.Empty;
    private string error_text = String.Empty;

	// モンスター図鑑
    MonsterDetailInfo monsterDetailInfo;

    private const int CONNECT_NONE = 0;
    private const int CONNECT_Information = 1;
    private const int CONNECT_PresentNum = 2;

    // Singletonに格上げしました
    private static MenuHomeManager single = null;
    public static MenuHomeManager Single
    {
        get { return single; }
    }

    /// <summary>
    /// The first instance claims the static slot and allocates every array that Start later fills,
    /// so Start depends on Awake having run. Any later instance destroys its own GameObject, and
    /// OnDestroy leaves the slot alone for such a duplicate.
    /// </summary>
    void Awake()
    {
        if (single == null)
        {
            single = this;
            objButton = new GameObject[MenuNum];
            objInfoNum = new GameObject[MenuNum];
            labelInfoNum = new UILabel[MenuNum];
            traUIButton = new Transform[MenuNum];
            ButtonMessage = new UIButtonArgDelivery[MenuNum];
            labelStatus = new UILabel[(int)ST.MAX];
            raritySprite = new UISprite[8];
            objMonsterSprite = new List<GameObject>();
            stockMonster = new List<CharacterParameter>();

            stockMonster = UserData.GetMonsterList();

            get_information = gameObject.AddComponent<PWWebConnect>();
            get_presentNum = gameObject.AddComponent<PWWebConnect>();

            if (information_IDList == null)
            {
                information_IDList = new List<long>();
            }
            else
            {
                information_IDList.Clear();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        party = UserData.myParty;


		//--- Monsterエリアの設定
        objRotationCenter = transform.FindChild("PartyCircle/RotationCenter").gameObject;

        //初期設定
        labelStatus[(int)ST.NAME] = transform.FindChild("AnchorTop/MonsterInfo/LabelName").GetComponent<UILabel>();
        labelStatus[(int)ST.HP] = transform.FindChild("AnchorBottom/MemberInfo/InfoStatus/LabelHpNum").GetComponent<UILabel>();
        labelStatus[(int)ST.ATK] = transform.FindChild("AnchorBottom/MemberInfo/InfoStatus/LabelAtkNum").GetComponent<UILabel>();
        labelLevel = transform.FindChild("AnchorBottom/MemberInfo/Level/Num").GetComponent<UILabel>();
        elementSprite = transform.FindChild("AnchorTop/MonsterInfo/Element").GetComponent<UISprite>();

        // Start hides all eight stars; the SetStatusInfo call at the end of Start shows the right
        // number again.
        for (int i = 0; i < 8; i++)
        {
        raritySprite[i] = transform.FindChild("AnchorTop/MonsterInfo/StarData/Star" + i).GetComponent<UISprite>();
        raritySprite[i].gameObject.SetActive(false);
        }
        

        //ボタン関係
		for( int i = 0 ; i < MenuNum ; ++i )
		{
			// Buttons are looked up from the scene root by their index as name, and each button's
			// badge starts hidden with a count of 0.
			objButton[i] = GameObject.Find("MenuHome/AnchorBottom/BtnList/"+i );
			traUIButton[i] = objButton[i].transform;
			ButtonMessage[i] = objButton[i].GetComponent<UIButtonArgDelivery>();
			ButtonMessage[i].targetObject = this.gameObject;

			objInfoNum[i] = GameObject.Find("MenuHome/AnchorBottom/BtnList/"+i+"/InfoNum");
			labelInfoNum[i] = objInfoNum[i].GetComponentInChildren<UILabel>();

			SetBtnInfoNum(i , 0);
			objInfoNum[i].SetActive(false);
		}

		bannerManager = transform.FindChild("AnchorBottom/CampaignBanner").GetComponent<BannerManager>();


		// infoTargetIdx is still 0 at this point, so the panel first shows party slot 0, the
		// leader.
		SetStatusInfo( party.monsters[infoTargetIdx]);
        backgroundSprite = GameObject.Find("BackGroundMenu").transform.FindChild("_BackGroundRoot/bg/SpBg").GetComponent<UISprite>();
    }

	//--- Monsterエリア初期化関数
	void Init()
	{
        // Steps run in this order: free unused assets, check the version, show the login bonus
        // panel once the tutorial is finished, start both requests, rebuild the ring, then set up
        // the footer, banner and background.
        Resources.UnloadUnusedAssets();

        VersionCheckManager.VersionCheck(null);

        if (Tutorial.instance != null && Tutorial.instance.IsEndTutorialAll())
        {
            if (UIController.Instance.objLoginBonusPanel != null)
                UIController.Instance.objLoginBonusPanel.SetActive(true);
        }

		// The two calls run back to back, and each one overwrites connect_number, so once the
		// tutorial is done it ends as CONNECT_PresentNum.
		GetInformation();
        GetPresentNum();

		transform.localPosition = Vector3.zero ;

		party = UserData.myParty;

        int countNum = 1;
	
		//Monsterデリート
		for(int i = objMonsterSprite.Count-1 ; i >=0 ; --i)
		{
			Destroy (objMonsterSprite[i]);
		}
		objMonsterSprite.Clear();

		int showMonsterNum = 0 ;

		//所持しているモンスターの数
		for(int j = 0 ; j < 4 ; j++)
		{
			GameObject shell = transform.FindChild("PartyCircle/RotationCenter/"+ showMonsterNum ).gameObject;

			if( party.monsters[j].monsterID != -1)
			{
				//アイコン作成					
				var icon = UISubController.SetMonsterIcon(shell.transform.FindChild("Shell").gameObject , party.monsters[j] ,false, false,false);

				objMonsterSprite.Add( icon );
				// With the icon's button and collider disabled, presses go to
				// UICamera.fallThrough, which OnEnable sets to this object, so OnPress and OnDrag
				// drive the ring.
				objMonsterSprite[showMonsterNum].GetComponent<UIMultiEventButton>().enabled = false;
                objMonsterSprite[showMonsterNum].collider.enabled = false;
				MonsterSprite.ChangeBodySprite(ref icon , party.monsters[j] , new Vector2(1.0f,1.0f) );

				//自分のポジションで1とか2とか変わるところがあるので
				UISprite spr = icon.transform.FindChild("Icon/Background").GetComponent<UISprite>();

                // Each shell is turned to 360-(memberAngle*k+memberAngle/2); with 3 members that
                // gives 300, 180 and 60 degrees.
                memberAngle = 360 / party.deckCount();
				shell.transform.localRotation = Quaternion.Euler(0, 360-(memberAngle*showMonsterNum+(memberAngle/2.0f)), 0);
			
				//リーダー
				if( j == 0)
				{
					GameObject leaderMark = (GameObject)Instantiate( Resources.Load("Prefab/MenuMonster/SpLeaderMark") , Vector3.zero , Quaternion.identity );
					leaderMark.transform.parent = objMonsterSprite[j].transform ;
					float sprHeight = spr.height;

					leaderMark.transform.localScale = Vector3.one ;
					leaderMark.transform.localRotation = Quaternion.identity ;
					leaderMark.transform.localPosition = new Vector3( 0 , sprHeight/2.0f ,-2.0f);
	                
				}

				showMonsterNum++;
			}

			SetStatusInfo( party.monsters[infoTargetIdx]);			
		}

		// Turning the centre by half a slot cancels the half-slot offset of shell 0 (60 + 300 =
		// 360), so the first member starts at the front.
		objRotationCenter.transform.localRotation = Quaternion.Euler(0 , memberAngle/2.0f , 0);

        GameObject footer = GameObject.Find("Footer");
        // Uses Unity's object-to-bool check. DontRequireReceiver keeps the broadcast silent when
        // no footer script handles the message.
        if ((bool)footer)
        {
            footer.BroadcastMessage("SetHeaderInfoStr", string.Empty, SendMessageOptions.DontRequireReceiver);
            bool enabled = true;
            footer.BroadcastMessage("SetHeaderHelpBtnEnable", enabled, SendMessageOptions.DontRequireReceiver);

        }

        // Bannerの初期化処理を読んでおく
        bannerManager.Initialize();

        backgroundSprite.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);

	}

    /// <summary>
    /// お知らせ情報の取得
    /// </summary>
    public void GetInformation()
    {
        connect_number = CONNECT_NONE;
        if (Tutorial.instance.IsEndTutorialAll())
        {
            get_information.Clear();
            get_information.ClearCallback();
            get_information.Init(Constants.URLs.API.information_url);
            get_information.AddCallBack(new PWEventDelegate(this, "Information_callback"));
            get_information.AddForm("user_id", UserData.UserID.ToString(), true);
            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                get_information.AddForm("token", SaveUser.Token, true);
            }
            get_information.Check();
            get_information.Connect();


            connect_number = CONNECT_Information;

        }
    }


    /// <summary>
    /// プレゼント個数の取得
    /// </summary>
    public void GetPresentNum()
    {
        connect_number = CONNECT_NONE;
        if (Tutorial.instance.IsEndTutorialAll())
        {
            get_presentNum.Clear();
            get_presentNum.ClearCallback();
            get_presentNum.Init(Constants.URLs.API.present_num_url);
            get_presentNum.AddCallBack(new PWEventDelegate(this, "Present_num_callback"));

            get_presentNum.AddForm("user_id", UserData.UserID.ToString(), true);
            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                get_presentNum.AddForm("token", SaveUser.Token, true);
            }
            get_presentNum.Connect();

            connect_number = CONNECT_PresentNum;

        }
    }

    /// <summary>
    /// プレゼント獲得のCallback
    /// </summary>
    /// <param name="flg"></param>
    /// <param name="obj"></param>
    public void Present_num_callback(bool flg, object obj)
    {
        presentNum = 0;
        if (flg && obj != null)
        {
            // The using block disposes the WWW once its text has been read.
            using (WWW www = obj as WWW)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    Dictionary<string, object> json = LitJsonMapper.ToDictionary(www.text);
                    error_code = json.GetSafeValue("error_code").ToString();
                    error_text = json.GetSafeValue("error_text").ToString();

                    if (System.Int32.Parse(error_code) != 0)
                    {
                        ErrorCodeCheck.instance.DrawPopUp(System.Int32.Parse(error_code), ref get_presentNum);
                        return;
                    }
                    presentNum = System.Int32.Parse(json.GetSafeValue("present_num").ToString());
                }
                else
                {
                    // No response has been parsed on this path, so the generic connect error code
                    // is shown.
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref get_presentNum);
                    return;
                }
            }
            SetBtnInfoNum(1, presentNum);
        }
        else
        {
            ErrorCodeCheck.instance.DrawPopUp(-1, ref get_presentNum);
        }
    }


    /// <summary>
    /// お知らせ獲得のCallback
    /// </summary>
    /// <param name="flg"></param>
    /// <param name="obj"></param>
    void Information_callback(bool flg, System.Object obj)
    {
        if (flg && obj != null)
        {
            information_IDList.Clear();
            UserData.str_Information = string.Empty;
            string msg = string.Empty;
            string date = string.Empty;
            using (WWW www = obj as WWW)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("Information_callback : " + www.text);
                    Dictionary<string, object> json = LitJsonMapper.ToDictionary(www.text);
                    error_code = json.GetSafeValue("error_code").ToString();
                    error_text = json.GetSafeValue("error_text").ToString();

                    if (System.Int32.Parse(error_code) != 0)
                    {                        
                        ErrorCodeCheck.instance.DrawPopUp(System.Int32.Parse(error_code), ref get_information);
                        return;
                    }

                    List<Dictionary<string, object>> jsonInfoList = json.GetSafeValue("info_list") as List<Dictionary<string, object>>;
                    for (int i = 0, max = jsonInfoList.Count; i < max; i++)
                    {
                        Dictionary<string, object> jsonIndexInfo = jsonInfoList[i];
                        long getid = 0;
                        // An ID that fails to parse is left out of the list, but its date and
                        // message are still appended below.
                        bool bSuccess = System.Int64.TryParse(jsonIndexInfo.GetSafeValue("id").ToString(), out getid);
                        if (bSuccess)
                        {
                            information_IDList.Add(getid);
                        }

                        date = jsonIndexInfo.GetSafeValue("start_datetime").ToString();
                        msg = jsonIndexInfo.GetSafeValue("message").ToString();
                        string before_str = UserData.str_Information;
                        // Each entry adds "\n"+date+"\n"+msg+"\n"; for example, two entries give
                        // "\nD1\nM1\n\nD2\nM2\n".
                        UserData.str_Information = before_str + "\n" + date + "\n" + msg + "\n";

                    }

                }
            }

            InformationIDCompare();
        }
        else
        {
            ErrorCodeCheck.instance.DrawPopUp(-1, ref get_information);


        }
    }


    /// <summary>
    /// 接続失敗ポップアップ呼び出し
    /// </summary>
    /// <param name="popupkey"></param>
    private void Callpopup_ApiError(int popupkey)
    {
        if (popup_Api_Error != null)
        {
            return;
        }
        popup_Api_Error =
            PopUPManager.Single.CreateWindow(gameObject, gameObject, popupkey);
    }

    /// <summary>
    /// Universalポップアップ　ウィンドウ破壊
    /// <popup_Api_Error>
    /// </summary>
    /// <param name="str"></param>
    private void PopButtonYes(string str)
    {
        if (popup_Api_Error.popupID == (int)Constants.POPUPKEY.CONNECT_ERROR)
        {
            GetInformation();
            GetPresentNum();

            popup_Api_Error = popup_Api_Error.DestroyPopUP();
        }
    }

    /// <summary>
    /// Counts the server IDs that are not in UserData.InfoIDList as unread and puts that count on
    /// badge 0; for example, server IDs [5,6,7] against a stored [5] give 2. An empty reply leaves
    /// the badge as it was.
    /// </summary>
    public void InformationIDCompare()
    {
        Debug.Log(UserData.InfoIDList.Count);
        Debug.Log(information_IDList.Count);
        for (int i = 0; i < information_IDList.Count; i++)
        {
            Debug.Log("information_idlist " + i + " = " + information_IDList[i]);
        }
        for (int i = 0; i < UserData.InfoIDList.Count; i++)
        {
            Debug.Log("infoIDList " + i + " = " + UserData.InfoIDList[i]);
        }

        if (information_IDList.Count > 0)
        {
            int num = 0;
            for (int jj = 0; jj < information_IDList.Count; jj++)
            {
                if (!UserData.InfoIDList.Contains(information_IDList[jj]))
                {
                    num++;
                }
            }

            SetBtnInfoNum(0, num);
        }
    }

	//--- Monsterエリア処理
    protected void OnEnable()
    {
        UICamera.fallThrough = gameObject;
	    
		if ( monsterDetailInfo != null )
		{
			monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		}
    }

    /// <summary>
    /// Undoes what OnEnable and the detail window changed: clears the fallthrough receiver, shows
    /// the hidden objects again and sets the background back to white.
    /// </summary>
    protected void OnDisable()
    {
        UICamera.fallThrough = null ;

		ClosedMonsterDetailInfo_Disable();

        if (backgroundSprite != null)
            backgroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

	//自動回転
	void OnPress(bool pressed)
	{
		isInput = pressed;
	}

		//押しながら移動
	void OnDrag(Vector2 delta)
	{
			// Every 30 pixels of horizontal drag changes the force by 1, and dragging right makes
			// it more negative.
			float xRot = -delta.x/30.0f;
			
			rotForce += xRot;
	}

    void SetStatusInfo(CharacterParameter param)
    {
	    labelStatus[(int)ST.NAME].text = param.name;
	    labelStatus[(int)ST.HP].text = param.hitpoint.ToString();
	    labelStatus[(int)ST.ATK].text = param.atkpoint.ToString();
        labelLevel.text = param.level.ToString();
        elementSprite.spriteName = ELEMENT_SPRITE_NAME_BASE + param.element;
        // Shows stars 0 through rank; for example, rank 2 shows three stars, rank 7 or higher
        // shows all eight, and a negative rank shows none.
        for (int i = 0; i <= 7; i++)
        {
            if (i <= param.rank)
            {
                raritySprite[i].gameObject.SetActive(true);
            }
            else
            {
                raritySprite[i].gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Each frame the ring is reshaped, the front member is picked, a long press is checked, and
	/// then the ring either spins under its force or eases into a slot.
	/// </summary>
	void Update()
	{
		//アイコン演出用に使うよ-自らを中心に　y回転0～180
		//--- ここから - y回転　0～180 
		float objScale_Ref = -0.3f ;
		float sizeRef = PRESED_LIMIT ;
		int infoSearch = 0;
		int i = 0 ;

		int infoTargetIdxTmp = infoTargetIdx;

		if (objRotY_button != 0)
		{
			rotForce += objRotY_button * 3;

			rotForce = Mathf.Max(-3.0f, rotForce);
			rotForce = Mathf.Min(rotForce, 3.0f);
		}
		int centerRotY = (int)objRotationCenter.transform.localEulerAngles.y;

		foreach(GameObject obj in objMonsterSprite)
		{
			// An icon's parent's parent is the ring slot that Init rotated.
			int prefabRotY = (int)(obj.transform.parent.transform.parent.transform.localEulerAngles.y);

			// Adds the slot angle to the centre angle and folds the sum into a 0 to 180 distance
			// from the front.
			int totalRotY = (centerRotY + prefabRotY + 360) % 360;
			totalRotY = ((totalRotY > 180) ? 360 - totalRotY : totalRotY);
			
			// At 90 degrees from the front, for example, the scale is 0.75, the y position is -75
			// and the colour is 0.6 grey; at the back they are 0.5 and 0.2.
			float objScale = 1.0f - 0.5f * (totalRotY / 180.0f);

			//近すぎるときは選択対象とする
			if (totalRotY < 20) {
				infoTargetIdxTmp = i;
			}

			obj.transform.localScale = new Vector3(objScale , objScale , 1.0f);
			obj.transform.localPosition = new Vector3(0.0f , -(objScale * 100.0f),1.0f);

			UISprite spr = obj.transform.FindChild("Icon/Background").GetComponent<UISprite>();

			//・Color用
			float objColor = 1.0f*((180.0f -totalRotY)/180.0f) + 0.2f*(totalRotY/180.0f);
			spr.color = new Color(objColor , objColor, objColor );

			i++;
		}

		int cnt = 1 ;
		// index ends up equal to j, so ring slots 0 to 4 are visited. Panel depth is scale×10, so
		// the front icon (10) draws over the back ones (5).
		for (int j = 0; j < MenuNum+2; j++){
			int index = 0;
			if (j == 0){
				index = 0;
			}else{
				index = cnt ;
				cnt++;
			}

			GameObject col = transform.FindChild("PartyCircle/RotationCenter/"+ index ).gameObject;
			Transform trans = col.transform.FindChild("Shell/MonsterIcon");

			
			if (trans != null)
			{
				GameObject obj = trans.gameObject;

				UIPanel pnl = col.GetComponent<UIPanel>();
				int tmpDepth = (int)(obj.transform.localScale.x * 10.0f);
				pnl.depth = tmpDepth;
			}

		}

        int dispIndex = -1;
		// When a new icon reaches the front, its display index is turned into a party slot for the
		// panel, and the arrow-button drive stops after that one step.
		if (infoTargetIdx != infoTargetIdxTmp)
        {
            infoTargetIdx = infoTargetIdxTmp;
            dispIndex = GetDispMemberIndex(infoTargetIdx);
            SetStatusInfo( party.monsters[dispIndex]);
			objRotY_button = 0;
		}

        // rotForce only returns to exactly zero in the released branch below, so a long press
        // opens the detail window only if the ring had settled before the press and was not
        // dragged.
        if (isInput && Mathf.Abs(rotForce) <= float.Epsilon)
        {
            presedTime += Time.deltaTime;

            if (presedTime >= PRESED_LIMIT)
            {
                if (dispIndex == -1)
                {
                    dispIndex = GetDispMemberIndex(infoTargetIdx);
                }
                monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(gameObject, gameObject, 0, party.monsters[dispIndex], false);

                for (i = 0; i < detailDisableObjects.Length; i++)
                {
                    detailDisableObjects[i].SetActive(false);
                }

                presedTime = 0;
            }
        }
        else
        {
            presedTime = 0;
        }

		// Above 1 degree per second, the ring turns and loses an eighth of its force each frame;
		// for example, 3 becomes 2.625 and then about 2.30.
		if (Mathf.Abs(rotForce) > 1.0f)
		{
			objRotationCenter.transform.RotateAroundLocal(Vector3.up, rotForce * Time.deltaTime);
			rotForce -= rotForce / 8.0f;
		}
		else if(!isInput)
		{
			rotForce = 0.0f;
			int closestIndex = (int)(objRotationCenter.transform.localEulerAngles.y / memberAngle);
			float memberIndexAngle = closestIndex * memberAngle + memberAngle/2.0f;
			float cutAngle = objRotationCenter.transform.localEulerAngles.y - memberIndexAngle;
			float donotCutAngle = objRotationCenter.transform.localEulerAngles.y - cutAngle/4.0f;
			objRotationCenter.transform.localRotation = Quaternion.Euler(0, donotCutAngle, 0);
		}

	}

    /// <summary>
    /// Shows the hidden objects again and reloads the body sprite and favourite marker for each
    /// filled party slot. dispIndex advances only for slots that have an icon, just as Init packed
    /// them.
    /// </summary>
    public void ClosedMonsterDetailInfo()
    {
        for (int i = 0; i < detailDisableObjects.Length; i++)
        {
            detailDisableObjects[i].SetActive(true);
        }
        
        int dispIndex = 0;
        for (int j = 0; j < 4; j++)
        {
            Transform child = transform.FindChild("PartyCircle/RotationCenter/" + dispIndex + "/Shell/MonsterIcon");
            GameObject obj = child != null ? child.gameObject : null;

            if (obj != null && party.monsters[j].monsterID != -1)
            {
                MonsterSprite.ChangeBodySprite(ref obj, party.monsters[j], new Vector2(1.0f, 1.0f));

                //お気に入り表示
                UISprite favorite = obj.transform.FindChild("Favorite").GetComponent<UISprite>();
                favorite.enabled = party.monsters[j].favorite;

                dispIndex++;
            }
        }
    }

    public void ClosedMonsterDetailInfo_Disable()
    {
        for (int i = 0; i < detailDisableObjects.Length; i++)
        {
            detailDisableObjects[i].SetActive(true);
        }
    }

    /// <summary>
    /// Turns a display index into a party slot by counting filled slots; for example, with slots 0,
    /// 2 and 3 filled, Index 1 returns 2. If no slot matches, it returns 0.
    /// </summary>
    int GetDispMemberIndex(int Index)
    {
        int dispIndex = -1;

        for (int j = 0; j < 4; j++)
        {
            if (party.monsters[j].monsterID != -1)
            {
                dispIndex++;
            }

            if (dispIndex == Index)
            {
                return j;
            }
        }
        
        return  0;
    }

	//ここからボタン処理とか


	void SetBtnInfoNum(int index ,int vol)
	{
		// A count of zero or less hides the badge, and counts above 99 show as "99".
		if( vol <= 0.0f )
		{
			objInfoNum[index].SetActive(false);
		}
		else
		{
			objInfoNum[index].SetActive(true);
			if(  vol > 99 )
			{
				labelInfoNum[index].text = "99";
			}
			else
			{
				labelInfoNum[index].text = vol.ToString();
			}
		}
	}


	void DiscButtonMessage(string str)
	{
		Debug.Log("DiscButtonMessage:" + str);
		if( str == null )
		{
			return;
		}

		// Null or unknown strings do nothing. "0" opens the notice menu and saves the current IDs
		// as read; the arrow keys start a single-member spin that Update resets.
		switch(str)
		{
			case "0":
				UIController.Instance.CallMenu("MenuEtcInfo", 0);
				SaveInformationID();
				break;
			case "1":
				UIController.Instance.CallMenu("MenuHomePresentBox", 0);
				break;
			case "2":
				UIController.Instance.CallMenu("MenuMonsterPartyEdit", 0);
				break;
			case "3":
				SaveUser.IsDivination = true;
                OtherZodiacPanel.Single.calledFromMenuHome = true;
                UIController.Instance.CallMenu("OtherZodiacPanel", 0);
				break;
			case "BtnHelp":
				UIController.Instance.CallMenu("MenuEtc", 0);
				break;
			case "ArrowL":
				objRotY_button = 1;
				break;
			case "ArrowR":
				objRotY_button = -1;
				break;
			case "BtnRight":
				bannerManager.MoveBanner(1);
				break;
			case "BtnLeft":
				bannerManager.MoveBanner(-1);
				break;
			
			case "BtnBanner":
				break;

		}
	}

	//--- お知らせIDを記録する処理
	public void SaveInformationID()
	{
		// Each ID is saved under its list position, so three IDs are stored as InformationID_0 to
		// InformationID_2.
		for( int i = 0 ; i < information_IDList.Count ; ++i )
		{	
			Debug.Log("information_IDList.Count ::: " + information_IDList.Count );
			
			SaveUser.Single.SaveInformationIDtoLocal( information_IDList[i] , ("InformationID_" + i.ToString()) ) ;
		}
	}

    void SceneOutMessage(SceneRoot root)
    {
        root.isSceneOut = false;
        GameObject footer = GameObject.Find("Footer");
        if ((bool)footer)
        {
            bool enabled = false;
            footer.BroadcastMessage("SetHeaderHelpBtnEnable", enabled, SendMessageOptions.DontRequireReceiver);
        }
    }

    //ポップアップから呼び出される
    public override void ClosePopUp()
    {
        // Only the request recorded last is sent again, and after Init that is the present
        // request.
        if (connect_number == CONNECT_Information)
        {
            GetInformation();
        }
        else if (connect_number == CONNECT_PresentNum)
        {
            GetPresentNum();
        }
        base.ClosePopUp();
    }

    List<string> GetEventPageUrls()
    {
        List<string> urlList = new List<string>();
        urlList.Add("http://google.com");
        urlList.Add(String.Empty);
        return urlList;
    }

    void OnDestroy()
    {
        // Clears the static slot only when this is the registered instance, so a duplicate
        // destroyed in Awake does not clear it.
        if (single == this)
        {
            single = null;
        }
    }

}

/*
 * Runs the capsule-toy draw: it draws monster IDs locally, records them in UserData, and for paid
 * kinds posts the result to the server before playing the door animation. Staging is a small state
 * machine. SetUpdateFunction stores one stage method in update and resets timer and isFirstframe,
 * and Update calls that method each frame. Init goes straight to UpdateExistDoor for capToyKind 0;
 * otherwise it waits in UpdateNone until callback succeeds. UpdateExistDoor ends with input open,
 * TouchGate starts updateGateOpen, and that stage opens the result menu. lotteryParam is filled by
 * the draw, refreshed by callback and read when choosing the light.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// カプセルトイ　演出
/// </summary>
public class MenuCapsuleToysEffectManager : UISubController
{
    /// <summary>
    /// シングルトン
    /// </summary>
    private static MenuCapsuleToysEffectManager single = null;
    /// <summary>
    /// Set by the first instance's Awake; OnDestroy clears it only for that same instance.
    /// </summary>
    public static MenuCapsuleToysEffectManager Single
    {
        get { return single; }
    }

    /// <summary>
    /// カプセルトイ演出判定
    /// </summary>
    private static bool _isCapsuleToysEffect = false;
    public static bool isCapsuleToysEffect
    {
        get { return _isCapsuleToysEffect; }
    }

    /// <summary>
    /// UIインスペクター関連
    /// </summary>
    public BoxCollider skipCollider;

    /// <summary>
    /// 処理のMethod名
    /// </summary>
    private Action update;

    //パーティクル
    private ParticleSystem particle;

    //再生済みスプライト名
    private UISprite spImage;
    //魔法陣とリアリティのオブジェクト
    public GameObject objMagicMarker;
    public GameObject objMagicGateParent;
    public GameObject objMagicDoor;
    public GameObject objMagicGateChain;
    public GameObject objRealityLight;
    public GameObject objExistEffectParent;
    public GameObject objGateOpenEffectParent;
    public GameObject objOpenLight;
    public GameObject objGateExistLight;
    /// <summary>
    /// These tween references are cached in Init. UpdateExistDoor uses them without null checks, so
    /// Init must run before that stage.
    /// </summary>
    private TweenAlpha taExistLight;
    private TweenScale tsExistLight;
    public GameObject objMagicGateFilter;
    private TweenAlpha taMagicGateFilter;
    private TweenScale tsMagicGateFilter;
    //タッチで扉開くガイド
    public GameObject objCursor;
    public GameObject objTouchSprite;
    //ローディング画像
    public GameObject objLoading;
    
    //Rot　計算
    private Rot rotFunc;

    //入力受付フラグ
    private bool isInput = false;

    //鎖が壊れる
    public ParticleSystem particle_chainbreak;

    private Vector2 gameSize = Vector2.one;

    /// <summary>
    /// リアリティーの光の回転速度
    /// </summary>
    private float realityLightRot = 360f;
    /// <summary>
    /// 魔法陣の回転速度
    /// </summary>
    private float magicMarkerRot = 20f;


    /// <summary>
    /// Added in Awake. It is reused for the request in Init and again for the resend from either
    /// popup button.
    /// </summary>
    protectWeb.PWWebConnect connect;
    /// <summary>
    /// Non-null while a popup is open; callpopup refuses a second window until a button handler
    /// destroys this one.
    /// </summary>
    PopUPWindow popupWindow;

    //*********************************
    /// <summary>
    /// 演出中に出てくるモンスターのパラメータ
    /// </summary>
    List<CharacterParameter> lotteryParam = new List<CharacterParameter>();
    /// <summary>
    /// 現在所持のキャラクター管理
    /// </summary>
    List<CharacterParameter> temp_UserBoxData = new List<CharacterParameter>();
    // サーバーに送る新規獲得モンスターリスト
    private List<int> lotteryMonsterIDList = new List<int>();
    // サーバーに送る更新後図鑑リスト
    private List<int> lotteryAddAfterIDList  = new List<int>();
    /// <summary>
    /// 抽選モンスターの初期レベル
    /// </summary>
    private int defaultLevel = 1;
    /// <summary>
    /// タイマー
    /// </summary>
    private float timer = 0f;
    private int funcID = 0;
    /// <summary>
    /// チュートリアルフラグ
    /// </summary>
    private int tutorialID = -1;
    /// <summary>
    /// エラーのテキスト格納
    /// </summary>
    private string str_errortext = string.Empty;
    /// <summary>
    /// 初めの１回を格納するフラグ
    /// </summary>
    private bool isFirstframe = true;
    /// <summary>
    /// ドアの状態を表示するフラグ
    /// </summary>
    private bool isExistDoor = false;
    /// <summary>
    /// フェードのフラグ
    /// </summary>
    private bool isFadeFinish = false;
    /// <summary>
    /// 演出終了フラグ
    /// </summary>
    private bool isEffectDone = false;
    /// <summary>
    /// コルーチーンのフラグ
    /// </summary>
    private bool isCoroutine = false;
    /// <summary>
    /// スキップ判定フラグ
    /// </summary>
    private bool isSkip = false;
    /// <summary>
    /// サーバー通信終了フラグ
    /// </summary>
    private bool isFinalDone = false;
    /// <summary>
    /// サーバーフラグの格納の変数
    /// </summary>
    private int errorcode = 0;

    /// <summary>
    /// Only the first instance becomes the singleton and points UIButtonArgDelivery at itself, so
    /// that component must be on the same object. The connection component is added here, so
    /// connect exists before Init uses it.
    /// </summary>
    void Awake()
    {
        if (single == null)
        {
            single = this;
            GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
        }
        if (connect == null)
        {
            this.gameObject.AddComponent<protectWeb.PWWebConnect>();
            connect = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        }
    }

    void Start()
    {
        // Starts parked in UpdateNone, so no stage runs until Init. Update still rotates the
        // marker and cursor.
        SetUpdateFunction(UpdateNone);
    }


    /// <summary>
    /// On a failed transfer (flg false) it shows popup 11 without parsing. Otherwise the reply must
    /// be a JSON object with error_code. A non-zero code shows that code's popup and returns, and
    /// the stage is never advanced.
    /// </summary>
    private void callback(bool flg, System.Object obj)
    {
        if (flg)
        {
            Debug.Log(" callback flg is true");
            Debug.Log(UserData.UserID);
            errorcode = 0;
            // The using block disposes the WWW when parsing ends, including on the early returns.
            using (WWW w = obj as WWW) {
                //エラーかどうか判定
                if (string.IsNullOrEmpty (w.error)) {
                    System.Collections.Generic.Dictionary< string, System.Object > returnJsonDic = LitJsonMapper.ToDictionary (w.text);
                    if (returnJsonDic == null) {
                        //エラーコードで判定
                        ErrorCodeCheck.instance.DrawPopUp (-1, ref connect, false, false, true);
                        Debug.LogError ("not root object");
                        return;
                    }
                    string str_errorcode = returnJsonDic [ "error_code" ].ToString ();
                    // The code is compared as text, so only the exact string "0" counts as
                    // success.
                    if (str_errorcode != "0") {
                        errorcode = int.Parse (str_errorcode);
                        ErrorCodeCheck.instance.DrawPopUp (errorcode, ref connect, false, false, true);
                        return;
                    }
                    Debug.Log ("error code" + errorcode);
                    string str_errtext = returnJsonDic [ "error_code" ].ToString ();
                    if (!string.IsNullOrEmpty (str_errtext)) {
                        str_errortext = str_errtext;
                    }
                    // Only the first element of the user_status list is applied to UserData.
                    System.Collections.Generic.Dictionary< string, System.Object > userstatusData = (returnJsonDic[ "user_status" ] as System.Collections.Generic.List< System.Collections.Generic.Dictionary< string, System.Object > >) [0];
                    Debug.Log ("check Data : " + userstatusData.GetSafeValue ("friend_points").ToString ());
                    UserData.SetUserDataWithDictonary (userstatusData, false); 

                    //獲得した新モンスターが入った
                    List<CharacterParameter> temp_userBoxData = UserData.GetMonsterList ();
                    // Each drawn entry is replaced by the owned monster with the same no, so the
                    // result stage shows the refreshed copy. If several owned monsters match, the
                    // last one wins.
                    for (int ui = 0; ui < lotteryParam.Count; ui++) {
                        for (int uj = 0; uj < temp_userBoxData.Count; uj++) {
                            if (lotteryParam [ ui ] != null && temp_userBoxData [ uj ] != null) {
                                if (lotteryParam [ ui ].no == temp_userBoxData [ uj ].no) {
                                    lotteryParam [ ui ] = temp_userBoxData [ uj ];
                                }
                            }
                        }
                    }
                }
            }
            // The door stage starts only when errorcode is still 0; the null-dictionary path has
            // already returned.
            if (errorcode == 0) {
                // ★はじめの１段階		
                SetUpdateFunction (UpdateExistDoor);
            }
        } else {
            Debug.Log ("error code" + errorcode);
            //エラーコードで判定
            callpopup (11);
        }
    }


    /// <summary>
    /// カプセルガチャ初期化。演出のスタート。
    /// </summary>
    void Init()
    {

        // lotteryAcquiredMonster must run before anything else here. It fills lotteryMonsterIDList
        // and lotteryParam, which the picture book update, the request body and the later light
        // choice all read.
        isInput = true;
        //BGM出力 
        Rensaren.Singleton<SoundManager>.Instance.PlayBGM("Gacha");

        lotteryParam.Clear();
        lotteryAcquiredMonster();

        //無料抽選の場合は図鑑に登録
        if (UserData.capToyKind == 0)
        {
            // Free draws (kind 0) are added to the picture book on the device, since no request is
            // sent for that kind.
            foreach (int monsterID in lotteryMonsterIDList)
            {
                UserData.AddPictureBook(monsterID);
            }
        }

        //クリスタルが抽選の場合、無料の場合　無料抽選の場合はサーバ通信しない
        if (UserData.capToyKind != 0)
        {
            // The delegate receives the method name as a string, "callback", which must keep
            // matching the method above.
            connect.Init(Constants.URLs.API.gacha_result_url, false, false);
            connect.AddCallBack(new protectWeb.PWEventDelegate(this, "callback"));
            //	gacha_type	[非空文字列]	1 : 属性限定 2 クリスタル
            connect.AddForm("gacha_type", UserData.capToyKind.ToString(), false);
            //gacha_data	[非空文字列]	type=1 の場合{"gacha_id":100001, "play_count":2, "use_friend_point":100 }、type=2の場合、{"gacha_id":100002, "play_count":10, "use_crystal":100}
            JsonData json = new JsonData();
            connect.AddForm("user_id", UserData.UserID.ToString(), true);
            //ガチャのIDを取る　 0 の場合は無料なのでこの処理なす
            json["gacha_id"] = TableGacha.single.GetGachaTypeList[UserData.capToyKind].gachaID;
            json["play_count"] = UserData.capToyPlayNum;
            //クリスタルの場合は補正する
            if (UserData.capToyKind == 2)
            {
                int free = (int)UserData.CrystalFree;
                int pay = (int)UserData.CrystalPay;
                // The total cost (table value × play count) and the current free and paid balances
                // are passed by reference. The values left in free and pay are sent as
                // use_crystal_free and use_crystal.
                UserData.calcUseCrystalInfo(TableGacha.single.GetGachaTypeList[UserData.capToyKind].value * UserData.capToyPlayNum, ref free, ref pay);
                json["use_crystal"] = pay;
                json["use_crystal_free"] = free;
                json["use_friend_point"] = 0;
                json["use_ticket"] = 0;
            }
            //フレンドポイントの場合
            else
            {
                json["use_crystal"] = 0;
                json["use_crystal_free"] = 0;
                // Friend-point cost is value × play count; a value of 100 with 2 plays sends 200.
                json["use_friend_point"] = TableGacha.single.GetGachaTypeList[UserData.capToyKind].value * UserData.capToyPlayNum;
                json["use_ticket"] = 0;
            }

            Debug.Log("Monster_id_list" + UserData.CreateCommaSplitString(lotteryMonsterIDList));
            json["monster_id_list"] = UserData.CreateCommaSplitString(lotteryMonsterIDList);

            connect.AddForm("gacha_data", json.ToJson(), true);
            json.Clear();

            //update_user_status
            JsonData json2 = new JsonData();
            //◆　必ず id_list を作成してからの処理開始    
            lotteryAddAfterIDList.Clear();
            //登録済みの図鑑IDを追加
            foreach (int monsterID in UserData.myPictureBookList)
            {
                // lotteryAddAfterIDList holds the existing picture book IDs followed by the new
                // IDs, duplicates included.
                lotteryAddAfterIDList.Add(monsterID);
            }
            //基本はじめから必要なく 新規IDのみ
            foreach (int monsterID in lotteryMonsterIDList)
            {
                lotteryAddAfterIDList.Add(monsterID);
            }

            //図鑑データをサーバーに送れるように図鑑リストを合成
            List<int> myAddLotteryID = new List<int>();
            // The posted picture book list is the owned IDs plus every drawn ID except -1. It
            // loops over lotteryParam.Count, which equals the ID list's length because
            // lotteryParam holds one entry per drawn ID.
            for(int uLotteryID = 0; uLotteryID < UserData.myPictureBookList.Count; uLotteryID++)
            {
                myAddLotteryID.Add(UserData.myPictureBookList[uLotteryID]);
            }
            for(int lotterID = 0; lotterID < lotteryParam.Count; lotterID++)
            {
                if(lotteryMonsterIDList[lotterID] != -1)
                {
                    myAddLotteryID.Add(lotteryMonsterIDList[lotterID]);
                }
            }
            string postLotteryID = UserData.CreateCommaSplitString(myAddLotteryID);

            // 図鑑更新
            json2["monster_list_picture_books"] = postLotteryID;
            //所持モンスター情報送信
            json2["monster_list_have"] = UserData.CreateCharacterListString(UserData.GetPostDBMonsterList());
            connect.AddForm("update_user_status", json2.ToJson(), true);
            //token key
            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                // The token is sent only when one is stored.
                connect.AddForm("token", SaveUser.Token, true);
            }
            // The form is complete at this point; the reply arrives in callback.
            connect.Check();
            connect.Connect();
        }

        UIController.Instance.objHeaderFooter.SetActive(false);
        UIController.Instance.BackGroundSprite.spriteName = "bg_gacha";
        isInput = false;
        if (objMagicGateParent != null)
        {
            objMagicGateParent.SetActive(false);
        }
        if (objMagicGateChain != null)
        {
            objMagicGateChain.SetActive(true);
        }
        // Resetting the tween factors makes the filter and light start from their first keyframe
        // when UpdateExistDoor plays them.
        if (objMagicGateFilter != null)
        {
            taMagicGateFilter = objMagicGateFilter.GetComponent<TweenAlpha>();
            taMagicGateFilter.tweenFactor = 0f;
            tsMagicGateFilter = objMagicGateFilter.GetComponent<TweenScale>();
            tsMagicGateFilter.tweenFactor = 0f;
        }
        if (objGateExistLight != null)
        {
            taExistLight = objGateExistLight.GetComponent<TweenAlpha>();
            taExistLight.tweenFactor = 0f;
            tsExistLight = objGateExistLight.GetComponent<TweenScale>();
            tsExistLight.tweenFactor = 0f;
        }
        if (objMagicDoor != null)
        {
            //フレンドポイント抽選の場合　通常の扉
            if (UserData.capToyKind == 1)
            {
                // Kind 1 uses the plain door and kind 2 the gold door; kind 0 keeps the sprite set
                // in the scene.
                objMagicDoor.GetComponent<UISprite>().spriteName = "door";
            }
            //クリスタル抽選の場合　金色の扉
            else if (UserData.capToyKind == 2)
            {
                objMagicDoor.GetComponent<UISprite>().spriteName = "door_gold";
            }
        }
        if (objCursor != null)
        {
            objCursor.SetActive(false);
        }
        if (objTouchSprite != null)
        {
            objTouchSprite.SetActive(false);
        }
        if (objExistEffectParent != null)
        {
            objExistEffectParent.SetActive(false);
        }
        if (objGateOpenEffectParent != null)
        {
            objGateOpenEffectParent.SetActive(false);
        }

        //無料抽選を引いた場合　サーバー通らなくて済むように処理を移行しておく
        if (UserData.capToyKind == 0)
        {
            // The free path passes its cost to UseCrystal and starts the door right away. Paid
            // kinds stay in UpdateNone until callback.
            UserData.UseCrystal(TableGacha.single.GetGachaTypeList[UserData.capToyKind].value * UserData.capToyPlayNum);
            SetUpdateFunction(UpdateExistDoor);
        }
        else
        {
            SetUpdateFunction(UpdateNone);
        }
    }

    /// <summary>
    /// 処理更新へ
    /// </summary>
    /// <param name="func">処理のMethod名</param>
    void SetUpdateFunction(Action func)
    {
        // Resetting timer and isFirstframe gives each stage its own clock and one-time setup.
        // Passing the current stage again restarts it.
        update = func;
        timer = 0f;
        isFirstframe = true;
    }

    void Update()
    {
        //フレーム動作
        objMagicMarker.transform.Rotate(0f, 0f, magicMarkerRot * Time.deltaTime);
        // The marker turns at magicMarkerRot degrees per second (20) and the cursor at 180 degrees
        // per second about y, in every stage. Both objects must be assigned.
        objCursor.transform.Rotate(0f, 180f * Time.deltaTime, 0f);
        //処理内容によって変化
        if (update != null)
        {
            update();
        }
    }

    /// <summary>
    /// □　何もしない　動作を止めているだけ
    /// </summary>
    void UpdateNone()
    {
    }

    /// <summary>
    /// 扉が出現
    /// </summary>
    void UpdateExistDoor()
    {
        // timer counts seconds since this stage was entered.
        timer += Time.deltaTime;

        // On the first frame it starts the appear effect, sets the sprites to white and plays all
        // four tweens from zero.
        if (isFirstframe)
        {
            //エフェクトの開始
            objExistEffectParent.SetActive(true);
            //色の格納
            objMagicGateFilter.GetComponent<UISprite>().color = Color.white;
            objGateExistLight.GetComponent<UISprite>().color = Color.white;
            //TWEENオブジェクトを初期化
            taMagicGateFilter.tweenFactor = 0f;
            tsMagicGateFilter.tweenFactor = 0f;
            taExistLight.tweenFactor = 0f;
            tsExistLight.tweenFactor = 0f;
            //TWEENオブジェクトを再生
            taMagicGateFilter.PlayForward();
            tsMagicGateFilter.PlayForward();
            taExistLight.PlayForward();
            tsExistLight.PlayForward();
            //フレーム終了
            isFirstframe = false;
        }

        //扉は軋みを上げて、しばらく出現している
        if (timer > objMagicGateFilter.GetComponent<TweenScale>().duration)
        {
            // The gate is shown once timer passes the filter's TweenScale duration. This is
            // checked only while the stage runs, which is until 0.75 s.
            objMagicGateParent.SetActive(true);
        }


        // At 0.75 s the touch guide appears, the stage parks and input opens; TouchGate does
        // nothing before this.
        if (timer > 0.75f)
        {
            if (!objCursor.activeInHierarchy)
            {
                objCursor.SetActive(true);
            }
            if (!objTouchSprite.activeInHierarchy)
            {
                objTouchSprite.SetActive(true);
            }

            //処理を止める
            SetUpdateFunction(UpdateNone);

            //タイマーの初期化
            timer = 0f;
            isInput = true;
        }
    }

    /// <summary>
    /// 扉が開いて中身が見える
    /// </summary>
    void updateGateOpen()
    {
        // timer restarts at 0 on entry, and it drives the light's scale, rotation, fade and exit
        // below.
        timer += Time.deltaTime;

        if (isFirstframe)
        {
            // The first frame hides the chain and guide, plays the chain-break particles and
            // starts the opening light from scale factor 0.
            objMagicGateChain.SetActive(false);
            objCursor.SetActive(false);
            objTouchSprite.SetActive(false);
            objGateOpenEffectParent.SetActive(true);
            //鎖が壊れる
            if (particle_chainbreak != null)
            {
                particle_chainbreak.Play(true);
            }
            //粒子を出す
            if (objOpenLight != null)
            {
                objOpenLight.SetActive(true);
                objOpenLight.GetComponent<UISprite>().color = Color.white;
                objOpenLight.GetComponent<TweenScale>().tweenFactor = 0f;
                objOpenLight.GetComponent<TweenScale>().PlayForward();
            }
            //粒子の色ため
            if (objRealityLight != null)
            {
                objRealityLight.SetActive(true);
                //クリスタル抽選の場合
                if (UserData.capToyKind == 2)
                {
                    // For crystal draws, any rank of 4 or more gives super_rare_light; otherwise
                    // the sprite ends as rare_light. Ranks 2, 4, 3 set rare_light, then
                    // super_rare_light and stop. An empty list, or kind 0, leaves the sprite
                    // unchanged.
                    foreach (CharacterParameter characterParam in lotteryParam)
                    {
                        if (characterParam.rank >= 4)
                        {
                            objRealityLight.GetComponent<UISprite>().spriteName = "super_rare_light";
                            break;
                        }
                        else
                        {
                            objRealityLight.GetComponent<UISprite>().spriteName = "rare_light";
                        }
                    }
                }
                else if (UserData.capToyKind == 1)
                {
                    // For friend-point draws, any rank of 3 or more gives rare_light; otherwise
                    // normal_light.
                    foreach (CharacterParameter characterParam in lotteryParam)
                    {
                        if (characterParam.rank >= 3)
                        {
                            objRealityLight.GetComponent<UISprite>().spriteName = "rare_light";
                            break;
                        }
                        else
                        {
                            objRealityLight.GetComponent<UISprite>().spriteName = "normal_light";
                        }
                    }
                }
            }
            isFirstframe = false;
        }

        //粒子をUP
        objRealityLight.transform.localScale = new Vector3(timer, timer, 1f);
        // Scale equals timer (0.5 at half a second, 1 at one second). The z rotation is 360 × 1.5
        // × timer degrees, which is 540 degrees per second.
        objRealityLight.transform.localEulerAngles = new Vector3(1f, 1f, realityLightRot * (timer * 1.5f));

        if (timer > 1f)
        {
            // After one second StartFade is called on every frame until the exit below.
            UIController.Instance.StartFade(true, 0.5f);
        }

        if (timer > 1.5f)
        {
            // At 1.5 s the lights are hidden, the result menu opens and the stage parks.
            objOpenLight.SetActive(false);
            objRealityLight.SetActive(false);
            //終了
            UIController.Instance.CallMenu("MenuCapsuleToysResult", 0, false, false, true, false);
            //画面移行
            SetUpdateFunction(UpdateNone);
        }
    }

    /// <summary>
    /// 抽選モンスターの決定
    /// </summary>
    void lotteryAcquiredMonster()
    {
        //CSV Table Open // 実行済みなら Open しない
        if (TableCharacterParameter.single == null)
        {
            TableGenerator.single.GenerateTable<TableCharacterParameter>();
        }
        TableCharacterParameter TCP = TableCharacterParameter.single;

        lotteryMonsterIDList.Clear();
        bool result_flg = false;

        //抽選モンスターを出すID リスト(Table GachaType の出すか出さないか)
        List<int> lotteryMonsterList = TableGachaDetail.single.GetGachaDetailDataList(UserData.capToyKind);
        // Counts slots already filled by the guaranteed pick (0 or 1). The loop below starts from
        // it, so the total stays capToyPlayNum.
        int lethalPresenceCount = 0;

        //◆10連ガチャ対応
        if (JudgeFixRarity() == 1)
        {
            //確定レアリティー幅
            int minRarity = 0;
            int maxRarity = 0;
            // GetFixedRarity returns the band 3 to 4.
            GetFixedRarity(ref minRarity, ref maxRarity);

            List<int> rarityMonsterList = new List<int>();
            //指定レアリティ以上かつ特殊条件以下
            for (int i = 0; i < lotteryMonsterList.Count; ++i)
            {
                // The pool is filtered to monsters whose Rarity column lies in the band,
                // inclusive.
                int rarity = TCP.GetIntValue("Rarity", lotteryMonsterList[i], ref result_flg);
                if (minRarity <= rarity && rarity <= maxRarity)
                {
                    rarityMonsterList.Add(lotteryMonsterList[i]);
                }
            }
            //確定レアリティーの抽選
            if (rarityMonsterList.Count > 0)
            {
                // The integer Range excludes its upper bound, so any filtered entry can be picked.
                // If the filtered pool is empty, no slot is guaranteed.
                int index = UnityEngine.Random.Range(0, rarityMonsterList.Count);
                lotteryMonsterIDList.Add(rarityMonsterList[index]);
                lethalPresenceCount = 1;
            }
        }
        //抽選
        for (int count = lethalPresenceCount; count < UserData.capToyPlayNum; count++)
        {
            // Draws are uniform and with replacement, so duplicates can occur. A crystal ten-draw
            // gives 1 guaranteed pick plus 9 random ones.
            int target = UnityEngine.Random.Range(0, lotteryMonsterList.Count);
            lotteryMonsterIDList.Add(lotteryMonsterList[target]);
        }

        //IDリスト順番をSHUFFLE
        for (int i = 0; i < lotteryMonsterIDList.Count; i++)
        {
            int temp = 0;
            // Each position is swapped with one drawn by Range(1, Count - 1). For ten entries that
            // is 1 to 8, so the guaranteed first entry is moved.
            int selectID = UnityEngine.Random.Range(1, lotteryMonsterIDList.Count - 1);
            selectID %= lotteryMonsterIDList.Count;
            temp = lotteryMonsterIDList[i];
            lotteryMonsterIDList[i] = lotteryMonsterIDList[selectID];
            lotteryMonsterIDList[selectID] = temp;
        }

        // Snapshot of owned monsters, taken before the new draws are added.
        temp_UserBoxData = UserData.GetMonsterList();


        //データ作りと逸脱けの確認 List
        lotteryParam.Clear();
        for (int lotterID=0; lotterID < lotteryMonsterIDList.Count; lotterID++) {  
            // Each draw becomes a level-1 CharacterParameter and is added to the user's units, so
            // later checks against the user data include it. The full list then goes to
            // SetTempLotteryList.
            lotteryParam.Add (new CharacterParameter (lotteryMonsterIDList [ lotterID ], defaultLevel));  
            Debug.Log ("name ::: " + lotteryParam [ lotterID ].name 
                + "\n Id ::: " + lotteryParam [ lotterID ].monsterID 
                + "\nRank ::: " + lotteryParam [ lotterID ].rank);
            //モンスターを入れることで UserDB と比較が可能なので このままにしておく
            UserData.AddPossessUnits(lotteryParam[lotterID], 0);
        }
        UserData.SetTempLotteryList (lotteryParam);
    }

    /// <summary>
    /// 計算が必要かどうか判定
    /// 計算必要 = 1,計算不必 = 0
    /// </summary>
    /// <returns>必要かどうか判定</returns>
    int JudgeFixRarity()
    {
        // 10 連CC
        if (UserData.capToyKind == 2 && UserData.capToyPlayNum >= 10)
        {
            // Only crystal draws of ten or more get a guaranteed rarity slot.
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// ■　確定になるレアリティーの値取得
    /// </summary>
    /// <param name="min">set min</param>
    /// <param name="max">set max</param>
    void GetFixedRarity(ref int min, ref int max)
    {
        // 10 連CC
        if (UserData.capToyKind == 2)
        {
            // Both branches give the band 3 to 4, whatever the kind.
            min = 3;
            max = 4;
        }
        //通常抽選、Ⅴポイント抽選
        else
        {
            min = 3;
            max = 4;
        }
        return;
    }

    //◆　PopUp に渡す情報
    /// <summary>
    /// popupに引っかかったかどうか判定するKEY
    /// </summary>
    /// <param name="popupKey">切り分け用のキー</param>
    public void callpopup(int popupKey)
    {
        // At most one popup is shown at a time.
        if (popupWindow != null)
        {
            return;
        }
        popupWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, popupKey, 0);
    }

    /// <summary>
    /// popUPが認証された際の処理
    /// </summary>
    /// <param name="str"></param>
    public void PopButtonYes(string str)
    {
        // Both buttons close the popup and call Connect again with the connection's existing
        // setup, so either one resends the request.
        popupWindow = popupWindow.DestroyPopUP ();
        connect.Connect();
    }

    /// <summary>
    /// popUPがキャンセルされた際の処理
    /// </summary>
    /// <param name="str"></param>
    public void PopButtonNo(string str)
    {
        popupWindow = popupWindow.DestroyPopUP ();
        connect.Connect();
    }

   /// <summary>
    /// カプセルトイの　ゲートにタッチ
    /// </summary>
    public void TouchGate()
    {
        // Input opens only when UpdateExistDoor finishes. Clearing the flag first stops a second
        // touch from restarting the gate stage.
        if (isInput == false)
        {
            return;
        }
        //処理内容の変更
        isInput = false;
        SetUpdateFunction(updateGateOpen);
    }


    /// <summary>
    /// The singleton is cleared only if it points to this instance.
    /// </summary>
    void OnDestroy()
    {
        //シングルトン
        if (single == this) single = null;

    }

}

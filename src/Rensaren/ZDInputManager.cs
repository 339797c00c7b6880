/// <summary>
/// 全端末向け入力機能
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Rensaren
{
    #region 入力機能のクラス
    public class ZDInputManager : MonoBehaviour
    {	
    	
    	#region 定数
    	/// <summary>
    	/// Seconds between polls of the connected joystick names in
    	/// CoroutineControllerConnectChecker.
    	/// </summary>
    	private const float CONNECT_CHECK_TIME = 0.5f;
    	/// <summary>
    	/// Smallest per-frame mouse movement, in pixels, that counts as a drag and sends
    	/// InputTouchMove.
    	/// </summary>
    	private const float DRAG_LENGTH = 0.001f;
    	/// <summary>
    	/// Scroll-axis magnitude that has to be exceeded before the wheel is reported as a pinch.
    	/// </summary>
    	private const float WHEEL_LEVEL = 0.01f;
    	
        /// <summary>
        /// Sizes isTouchFinger and startPos, so only fingerId 0 and 1 are tracked and higher ids
        /// are ignored.
        /// </summary>
        private const int TOUCH_COUNT_LIMIT = 2;//タッチ入力は２回まで
        private const int MAIN_FINGER = 0;//メインで使用する指のID
        #endregion
    	
    	#region インターフェイス
    	
    	/// <summary>
    	/// Receivers of every input event. Each dispatch loop skips null entries, and RegistIn and
    	/// RegistOut purge destroyed ones.
    	/// </summary>
    	private List<ZDInputInterface> listInterface;
        #endregion
        
        #region コントローラーボタン定数
        
        //コントローラーボタン数
        public enum CtrlButton : int
        {
            /// <summary>
            /// The values double as indices into ctrlButtonCode and the three per-button arrays.
            /// CIRCLE to R3 match the twelve key codes in order, UP to RIGHT are driven by the
            /// Horizontal and Vertical axes, and MAX is the count used to size the arrays.
            /// </summary>
            CIRCLE,
            X_MARK,
            SQUARE,
            TRIANGLE,
            START,
            SELECT,
            L1,
            L2,
            L3,
            R1,
            R2,
            R3,
            UP,
            DOWN,
            LEFT,
            RIGHT,
            MAX,
        }
        
        /// <summary>
        /// Entry i is the key code for CtrlButton i. There are twelve entries, so the button loop
        /// in UpdateKeyInput covers only CIRCLE through R3.
        /// </summary>
        private readonly KeyCode[] ctrlButtonCode =
        {
            KeyCode.JoystickButton1,
            KeyCode.JoystickButton2,
            KeyCode.JoystickButton3,
            KeyCode.JoystickButton0,
            KeyCode.JoystickButton9,
            KeyCode.JoystickButton8,
            KeyCode.JoystickButton6,
            KeyCode.JoystickButton4,
            KeyCode.JoystickButton10,
            KeyCode.JoystickButton7,
            KeyCode.JoystickButton5,
            KeyCode.JoystickButton11,
        };
        
        /// <summary>
        /// Seconds between repeated InputCtrlNow events while a button is held. At 0 the event
        /// fires on every held frame.
        /// </summary>
        public float ctrlNowWaitTime;
        #endregion
        
        #region タッチパネル
        /// <summary>
        /// Chooses the touch or mouse path in Update, and the matching tap and flick thresholds in
        /// Update_InputEnd.
        /// </summary>
        private bool isTouchPanel;
        
        /// <summary>
        /// Touch thresholds are in screen pixels and seconds, and they are compared with the
        /// start-to-end distance and the press duration.
        /// </summary>
        public float touchJudgeTapRadius = 40f;//タッチパネル入力　タップ待機半径距離
        public float touchJudgeTapTimeLimit = 0.1f;//タッチパネル入力　タップ待機時間
        public float touchJudgeFrickRange = 50f;//タッチパネル入力　フリック待機範囲距離
        public float touchJudgeFrickTimeLimit = 0.1f;//タッチパネル入力　フリック待機時間

        private bool[] isTouchFinger;//タッチされているか(動いてるか)どうか
        #endregion
        
        #region マウス入力
        
        public float mouseJudgeTapRadius = 2;//マウス入力　タップ半径
        public float mouseJudgeTapTimeLimit = 0.1f;//マウス入力　タップ時間
        public float mouseJudgeFrickRange = 4;//マウス入力　フリック待機範囲距離
        public float mouseJudgeFrickTimeLimit = 0.1f;//マウス入力　フリック待機時間
        
        /// <summary>
        /// Multiplier applied to the scroll axis before it is sent as a pinch amount.
        /// </summary>
        public float mouseWheelLevel = 100;
        
        /// <summary>
        /// Mouse position from the previous held frame. It is the base for the drag delta and is
        /// cleared of meaning once the button is released.
        /// </summary>
        private Vector2 prevPos = Vector2.zero;
        #endregion
        
        
        #region 入力判定
        
        /// <summary>
        /// Press position for each tracked finger, used at release to measure the tap or flick
        /// distance.
        /// </summary>
        private Vector2[] startPos;
        
        /// <summary>
        /// Holds the Time.time of the press. Update_InputEnd subtracts it from the current time to
        /// get the duration.
        /// </summary>
        private float isInputTime;//タッチ開始から現在までの時間
        private bool isConnectController;//コントローラー戦を行っているか
        private bool[] isCtrlButtonPush;//コントローラーボタンが押されているか(引数小さい)引数大きいとき押しっぱなし軸コントローラーのプラス
        /// <summary>
        /// Holds the Time.time at which each button was pressed, not an elapsed time. The release
        /// and repeat handlers subtract it.
        /// </summary>
        private float[] isCtrlButtonTimeAll;//ボタンが押されてからの時間
        /// <summary>
        /// Time accumulated since the last repeat event. It is reset to 0 on press, on each repeat
        /// and on release.
        /// </summary>
        private float[] isCtrlButtonTimeInter;//ボタンが押されてからのスパン間隔時間
        
        //初期化がされたか
        private bool isInit;
        #endregion
    	
    	#region システム
    	//シングルトン
    	public static ZDInputManager instance { get; private set; }

        /// <summary>
        /// A manager placed in a scene claims the singleton here, or removes itself if one already
        /// exists.
        /// </summary>
        private void Awake()
        {
            Init(false);
        }
        
        // Use this for initialization
        void Start () 
        {
        	// Started by name so that OnDestroy can stop it by the same name.
        	StartCoroutine("CoroutineControllerConnectChecker");
        }
        
        // Update is called once per frame
        void Update () 
        {
            //パネル入力なら
            if(isTouchPanel)
            {
                UpdateTouch();
            }
            
            //マウス入力だったら
            else
            {
                UpdateMouse();
            }
            // Controller input is polled every frame on both the touch and the mouse path.
            UpdateKeyInput();
        }
        
        //破棄時
        void OnDestroy()
        {
        	StopCoroutine("CoroutineControllerConnectChecker");
        }
        #endregion
        
        
        #region 外部イベント
        //インスタンスをそなえているか
        public static void CheckInstance()
        {
            // AddComponent runs Awake at once on the new active object. Awake's Init(false)
            // already sets instance and calls DontDestroyOnLoad, so the Init(true) that follows
            // returns early.
            if(instance != null) { return; }
            
            GameObject obj = new GameObject("_ZDInputManager");
            instance = obj.AddComponent<ZDInputManager>();
            instance.Init(true);
        }
        
        
        //インターフェイスへ登録
        public static void RegistIn(ZDInputInterface zdif)
        {
        	// Creates the manager on first registration. The same receiver can be added twice and
        	// would then get every event twice.
        	if(zdif == null) { return; }
        	CheckInstance();
        	
        	instance.listInterface.RemoveAll(inter => inter == null);
        	instance.listInterface.Add(zdif);
        }
        //インターフェイスから削除
        public static void RegistOut(ZDInputInterface zdif)
        {
        	if(zdif == null) { return; }
        	if(instance == null) { return; }
        	
        	instance.listInterface.RemoveAll(inter => inter == null);
        	// Remove drops only the first matching entry.
        	instance.listInterface.Remove(zdif);
        }
        #endregion
        
        #region 初期化
        
        //初期化
        private void Init(bool isSingle)
        {
            // isInit makes the setup run once, even though both Awake and CheckInstance call this
            // method.
            if(isInit) { return; }//既に初期化をしているなら処理を行わない
            
            //シングルトンの実装処理
            if(!isSingle)
            {
                if(instance == null)
                {
	                instance = this;
	                DontDestroyOnLoad(this);
                }
                else
                {
	                // Destroy(this) removes only this component, so its GameObject stays in the
	                // scene.
	                Destroy(this);
	                return;
                }
            }
            
            listInterface = new List<ZDInputInterface>();
            // CtrlButton.MAX is 16, which gives one slot per button and per axis direction.
            isCtrlButtonPush = new bool[(int)CtrlButton.MAX];
            isCtrlButtonTimeAll = new float[(int)CtrlButton.MAX];
            isCtrlButtonTimeInter = new float[(int)CtrlButton.MAX];
            
            isTouchFinger = new bool[TOUCH_COUNT_LIMIT];
            startPos = new Vector2[TOUCH_COUNT_LIMIT];
            
            ResetTouch();
            
            isInit = true;
        }
        #endregion
        
        #region タッチパネル専用処理
        // すべてのタッチ状態をリセットする
        private void ResetTouch()
        {
            for(int i = 0;i<TOUCH_COUNT_LIMIT;i++)
            {
                isTouchFinger[i] = false;
            }
        }
        
        //アップデート処理。タッチパネル専用
        private void UpdateTouch()
        {
            int touchCount = Input.touchCount;
            //全てのタッチが離されていたらバージョン対策のためフラグをリセットする
            if(touchCount == 0)
            {
                // Clearing the flags whenever no finger is down keeps a lost Ended or Canceled
                // phase from leaving a finger marked as pressed.
                ResetTouch();
                
                //モバイル端末でのBackキーが押されたかどうか
                if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
                {
                	for(int i =0;i < listInterface.Count;i++)
                	{
	                    if(listInterface[i] == null) { continue; }
	                	listInterface[i].InputButtonBackMobile();//モバイル端末でのBackキーが押されたというイベント発火
                	}
                }
                
            }
            //一つ以上のタッチがあったら
            else
            {
                //一つ一つので回す
                for(int i = 0;i<touchCount;i++)
                {
                    // The touch count is passed on so that pinch handling can scan all current
                    // touches for fingers 0 and 1.
                    UpdateTouch_OneFinger(Input.GetTouch(i), touchCount);
                }
            }
        }
        
        private void UpdateTouch_OneFinger(Touch touch, int count)
        {
            //最大タッチ数以上は操作を受け付けない
            int fingerID = touch.fingerId;
            if(fingerID >= TOUCH_COUNT_LIMIT) { return; }
            
            //タッチをしたとき
            if (touch.phase == TouchPhase.Began)
            {
                startPos[fingerID] = touch.position;
                isTouchFinger[fingerID] = true;
                
                //最初に押された指での処理
                if(fingerID == MAIN_FINGER)
                {
                    // Only finger 0 sets the press time and raises InputTouchStart. Finger 1 is
                    // recorded only so that pinches can be detected.
                    isInputTime = Time.time;//入力が行われた時間を記録する
                    
                	for(int i =0;i < listInterface.Count;i++)
                	{
	                    if(listInterface[i] == null) { continue; }
	                    listInterface[i].InputTouchStart(startPos[fingerID]);//タッチが行われたというイベント代入
                	}
                }
            }
            //移動
            else if (touch.phase == TouchPhase.Moved)
            {
                //２箇所押されていたら
                if(isTouchFinger[0] && isTouchFinger[1])
                {
                    // This runs for each Moved touch while both fingers are down, so
                    // InputTouchPinch can fire twice in a frame when both fingers move.
                    UpdateTouch_Pinch(count);
                }
                else
                {
                    if(fingerID == MAIN_FINGER && isTouchFinger[MAIN_FINGER])
                    {
                    	for(int i =0;i < listInterface.Count;i++)
                    	{
	                        if(listInterface[i] == null) { continue; }
	                    	//タッチしたとき
	                        listInterface[i].InputTouchMove(touch.position, touch.deltaPosition);
                    	}
                    }
                }
            }
            //移動が終了した
            else if (touch.phase == TouchPhase.Ended)
            {
                isTouchFinger[fingerID] = false;
                
                if(fingerID == MAIN_FINGER)
                {
                    // Only finger 0 leads to the end, tap and flick events. Lifting finger 1 just
                    // clears its flag.
                    Update_InputEnd(touch.position, fingerID);//入力が終了したときの処理
                }
            }
            //キャンセル状態になった
            else if(touch.phase == TouchPhase.Canceled)
            {
                isTouchFinger[fingerID] = false;
                
                if(fingerID == MAIN_FINGER)
                {
                	// A cancelled main touch raises only InputTouchCancel and no tap or flick.
                	for(int i =0;i < listInterface.Count;i++)
                	{
                        if(listInterface[i] == null) { continue; }
                        listInterface[i].InputTouchCancel(touch.position);
                	}
                }
            }
        }
        
        private void UpdateTouch_Pinch(int count)
        {
            Vector2 current_finger0 = Vector2.zero;
            Vector2 current_finger1 = Vector2.zero;
            
            Vector2 delta_finger0 = Vector2.zero;
            Vector2 delta_finger1 = Vector2.zero;

            int pushCount = 0;
            for(int i = 0;i < count;i ++)
            {
                Touch touch = Input.GetTouch(i);
                if(touch.fingerId == 0)
                {
                    current_finger0 = touch.position;
                    delta_finger0 = touch.deltaPosition;
                    
                    pushCount++;
                }
                else if (touch.fingerId == 1)
                {
                    current_finger1 = touch.position;
                    delta_finger1 = touch.deltaPosition;
                    
                    pushCount++; }
            }
            
            // level is the current distance minus the previous one. For example, fingers now at
            // (0,0) and (100,0) with deltas (-10,0) and (10,0) were at (10,0) and (90,0): 100 - 80
            // = 20, so spreading the fingers gives a positive value.
            if(pushCount == 2)
            {
                float prevLen = Vector2.Distance(current_finger0, current_finger1);
                float len = Vector2.Distance(current_finger0 - delta_finger0, current_finger1 - delta_finger1);
                float level = prevLen - len;
                	
            	for(int i =0;i < listInterface.Count;i++)
            	{
                    if(listInterface[i] == null) { continue; }
                    listInterface[i].InputTouchPinch(level);
            	}
            }
        }
        #endregion
        
        #region マウス専用処理
        
        private void UpdateMouse()
        {
            // Backspace acts as the back key only while the mouse button is not held.
            if(!isTouchFinger[MAIN_FINGER] && Input.GetKeyDown(KeyCode.Backspace))
            {
            	for(int i =0;i < listInterface.Count;i++)
            	{
                    if(listInterface[i] == null) { continue; }
                	listInterface[i].InputButtonBackMobile();//「バックを押した」というイベント発行
            	}
            }
            // MAIN_FINGER is 0, so this tracks the left mouse button.
            if(Input.GetMouseButtonDown(MAIN_FINGER) && !isTouchFinger[MAIN_FINGER])
            {
                isTouchFinger[MAIN_FINGER] = true;
                isInputTime = Time.time;

                startPos[MAIN_FINGER] = Input.mousePosition;
                prevPos = startPos[MAIN_FINGER];
                
            	for(int i =0;i < listInterface.Count;i++)
            	{
                    if(listInterface[i] == null) { continue; }
                	//タッチしたとき
                    listInterface[i].InputTouchStart(startPos[MAIN_FINGER]);
            	}
            }
            else if(Input.GetMouseButtonUp(MAIN_FINGER) && isTouchFinger[MAIN_FINGER])
            {
                isTouchFinger[MAIN_FINGER] = false;
                Update_InputEnd(Input.mousePosition, MAIN_FINGER);//入力が終了したときの処理
            }
            else if(isTouchFinger[MAIN_FINGER])
            {
                // mousePosition is a Vector3 and is converted to Vector2 here, so its z component
                // is dropped from the distance.
                float len = Vector2.Distance(prevPos, Input.mousePosition);
                
                if(len >= DRAG_LENGTH)
                {
                    Vector2 delta = Input.mousePosition;
                    delta -= prevPos;
                    
                	for(int i =0;i < listInterface.Count;i++)
                	{
                        if(listInterface[i] == null) { continue; }
                    	//タッチしたとき
                        listInterface[i].InputTouchMove(Input.mousePosition, delta);
                	}
                }

                // prevPos is updated on every held frame, so movements below DRAG_LENGTH are not
                // added up into a later delta.
                prevPos = Input.mousePosition;
            }
            
            if(!isTouchFinger[MAIN_FINGER])
            {
            	//ホイールの量を取得
    	        float wheel = Input.GetAxis ("Mouse ScrollWheel");
    	        
    	        //値以上なら何かする
    	        if(Mathf.Abs(wheel) > WHEEL_LEVEL)
    	        {
    	        	// For example, a scroll of 0.1 is sent as a pinch of 10 with the default
    	        	// multiplier of 100. The wheel is ignored while the button is held.
    	        	wheel *= mouseWheelLevel;
    	        	
                	for(int i =0;i < listInterface.Count;i++)
                	{
                        if(listInterface[i] == null) { continue; }
                        listInterface[i].InputTouchPinch(wheel);
                	}
    	        }
            }
        }
        #endregion

        //入力終了時の処理
        //引数　endPos:入力終了位置　fingerID:入力に使用した指のID(タッチ用)
        private void Update_InputEnd(Vector2 endPos, int fingerID)
        {
            //使用する入力の設定判定
            float tapRadius;
            float tapTimeLimit;
            float frickRange;
            float frickTimeLimit;
            
            //パネル入力なら
            if(isTouchPanel)
            {
            	tapRadius = touchJudgeTapRadius;
            	tapTimeLimit = touchJudgeTapTimeLimit;
            	frickRange = touchJudgeFrickRange;
            	frickTimeLimit = touchJudgeFrickTimeLimit;
            }
            //マウス入力なら
            else
            {
            	tapRadius = mouseJudgeTapRadius;
            	tapTimeLimit = mouseJudgeTapTimeLimit;
            	frickRange = mouseJudgeFrickRange;
            	frickTimeLimit = mouseJudgeFrickTimeLimit;
            }
            
            //何秒タッチしていたか
            float time = Time.time - isInputTime;
            
            
        	// InputTouchEnd fires on every release, before tap or flick are decided.
        	for(int i =0;i < listInterface.Count;i++)
        	{
                if(listInterface[i] == null) { continue; }
            	//タッチ終了したとき
                listInterface[i].InputTouchEnd(endPos, time);
        	}

            //距離判定を行う
            float dis = Vector2.Distance(startPos[fingerID], endPos);

            //短い距離かつ短い時間ならタップ判定(三角と最初の閾値は以上)
            if( dis <= tapRadius&&
                time <= tapTimeLimit)
            {
            	// Tap is checked first. With the touch defaults, 30 px in 0.05 s is a tap, 60 px
            	// in 0.08 s is a flick, and 45 px or any press longer than 0.1 s is neither.
            	for(int i =0;i < listInterface.Count;i++)
            	{
                    if(listInterface[i] == null) { continue; }
                	//タッチしたとき
                    listInterface[i].InputTouchTap(endPos);
            	}
            }
            // そうじゃなければフリック判定(三角と最初の閾値は以下)
            else if(dis >= frickRange &&
                    time <= frickTimeLimit)
            {
                //フリック方向をベクトルで出す
                Vector2 movement = endPos - startPos[fingerID];

            	for(int i =0;i < listInterface.Count;i++)
            	{
                    if(listInterface[i] == null) { continue; }
                    // movement is the press-to-release vector, and dis is its length.
                    listInterface[i].InputTouchFlick(endPos, movement, dis, time);
            	}
            }
        }
    	
    	#region キー入力関連
    	
        void UpdateKeyInput()
        {
            // While no controller is connected nothing is polled, so a button held during a
            // disconnect stays marked as pressed until input resumes.
            if(!isConnectController) { return; }
        	
        	// A press is only taken when the button is not already marked. A release ends it, and
        	// otherwise a marked button repeats with a fixed level of 1.
        	for(int i = 0;i < ctrlButtonCode.Length;i++)
        	{
                //ボタンが押されているかのチェック    押されたら　//押しっぱなしは　//離されたら
                if(Input.GetKeyDown(ctrlButtonCode[i]) && !isCtrlButtonPush[i]) { UpdateKeyInput_Start(i); }
                else if(Input.GetKeyUp(ctrlButtonCode[i])) { UpdateKeyInput_End(i); }
                else if(isCtrlButtonPush[i]) { UpdateKeyInput_Now(i, 1f); }
        	}
            
            //引数判定
            float width = Input.GetAxis("Horizontal");
            float height = Input.GetAxis("Vertical");
            // The sign of each axis picks the direction. UP and RIGHT react to positive values and
            // DOWN and LEFT to negative ones, and each direction keeps its own press state.
            UpdateKeyInput_Closs(CtrlButton.UP,   height,   true);
            UpdateKeyInput_Closs(CtrlButton.DOWN, height,   false);
            UpdateKeyInput_Closs(CtrlButton.LEFT, width,    false);
            UpdateKeyInput_Closs(CtrlButton.RIGHT,width,    true);
        }
        
        private void UpdateKeyInput_Closs(CtrlButton ctrl, float level, bool isPlus)
        {
            int keyID = (int)ctrl;
            
            // float.Epsilon is the smallest positive float, so any non-zero axis value in the
            // chosen direction counts as pressed.
            bool isInput = isPlus? level > float.Epsilon : level < -float.Epsilon;
            
            //キーが押されたか
            if(isInput && !isCtrlButtonPush[keyID])
            {
                UpdateKeyInput_Start(keyID);
            }
            //キーが離されたか
            else if(!isInput && isCtrlButtonPush[keyID])
            {
                UpdateKeyInput_End(keyID);
            }
            //キーが押されていて、一定のスパンで処理を行う
            else if(isInput && isCtrlButtonPush[keyID])
            {
                UpdateKeyInput_Now(keyID, Mathf.Abs(level));
            }
        }
        //キーが押されたとき
        private void UpdateKeyInput_Start(int keyID)
        {
            isCtrlButtonPush[keyID] = true;
            // Resetting the interval to 0 makes the first repeat come a full ctrlNowWaitTime after
            // the press.
            isCtrlButtonTimeAll[keyID] = Time.time;
            isCtrlButtonTimeInter[keyID] = 0;
            
        	for(int i =0;i < listInterface.Count;i++)
        	{
                if(listInterface[i] == null) { continue; }
                
                CtrlButton ctrl = (CtrlButton)keyID;
                listInterface[i].InputCtrlStart(ctrl);
        	}
        }
        //キーが離されたとき
        private void UpdateKeyInput_End(int keyID)
        {
            isCtrlButtonPush[keyID] = false;
            // Elapsed hold time, passed with the release event before both timers are cleared.
            float time = Time.time - isCtrlButtonTimeAll[keyID];
            
        	for(int i =0;i < listInterface.Count;i++)
        	{
                if(listInterface[i] == null) { continue; }

                CtrlButton ctrl = (CtrlButton)keyID;
                listInterface[i].InputCtrlEnd(ctrl, time);
        	}
            
            //時間リセット
            isCtrlButtonTimeAll[keyID] = 0;
            isCtrlButtonTimeInter[keyID] = 0;
        }
        
        //キーが押されているとき(一定間隔で処理を行う)
        private void UpdateKeyInput_Now(int keyID, float level)
        {
            //リピート入力　一定間隔を見る
            isCtrlButtonTimeInter[keyID] += Time.deltaTime;
            // For example, with ctrlNowWaitTime 0.25 and frames of 0.1 s, the repeat fires on the
            // third held frame (0.3). The reset to 0 discards the 0.05 s overshoot.
            if(isCtrlButtonTimeInter[keyID] >= ctrlNowWaitTime)
            {
                float time = Time.time - isCtrlButtonTimeAll[keyID];
									
            	for(int i =0;i < listInterface.Count;i++)
            	{
                    if(listInterface[i] == null) { continue; }
                    
                    CtrlButton ctrl = (CtrlButton)keyID;
                    listInterface[i].InputCtrlNow(ctrl, time, level);
            	}
            	
                //リピート入力用の時間リセット
                isCtrlButtonTimeInter[keyID] = 0;
            }
        }

        //コントローラー接続チェッカー
        private IEnumerator CoroutineControllerConnectChecker()
        {
            // Connection events fire only when the state changes. isConnectController starts
            // false, so a controller present at start raises InputCtrlConnectIn on the first
            // check.
            while(true)
            {
                //接続判定
                bool isConnect = Input.GetJoystickNames().Length > 0;
                
                //接続状態が変更されていたら
                if(isConnect != isConnectController)
                {
                    for(int i = 0;i < listInterface.Count;i ++)
                    {
                        if(isConnect)
                        {
                            if(listInterface[i] == null) { continue; }
                            listInterface[i].InputCtrlConnectIn();
                        }
                        else
                        {
                            if(listInterface[i] == null) { continue; }
                            listInterface[i].InputCtrlConnectOut();
                        }
                    }
                }
                
                //チェック更新状態
                isConnectController = isConnect;
                
                yield return new WaitForSeconds(CONNECT_CHECK_TIME);
            }
        }
        #endregion
    }
    #endregion
}

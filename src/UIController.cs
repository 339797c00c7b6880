/*
 * Singleton that switches menu screens between UISubController panels by name, keeps a
 * back-navigation history, and owns the full-screen fade sprite and UI camera sizing. CallMenu
 * records the panel in history, disables the previous sub-controller, triggers Init, CheckTutorial
 * and Setup on the new one and asks UIPanelManager to show it. CloseMenu pops history and re-calls
 * CallMenu without adding, while EndMenu and ClearMenu reset navigation state. Start picks the
 * first panel from saved user selections and tutorial state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rensaren;
using Debugger = Rensaren.Debugger;

public class UIController : MonoBehaviour
{
    public enum TYPE { MenuEtc, MenuEtcInfo, MenuEtcDataRestore, MenuSerialcode, MenuEtcHelp }
    /// <summary>
    /// Calls the string overload with the enum member's name, so each TYPE name has to match a
    /// panel GameObject name or CallMenu logs it as missing.
    /// </summary>
    public void CallMenu(TYPE type) { CallMenu(type.ToString()); }

    /// <summary>
    /// One history entry: the panel name and the integer id it was opened with.
    /// </summary>
    public class PanelArg
    {
        public string name;
        public int id;

        public PanelArg(string n, int i) { name = n; id = i; }
    }

	//リストとして保管
	public UIPanelManager menuSystem;
    public GameObject objLoginBonusPanel;
    public UISubController firstMenu;
    public UISubController returnBattleMenu;
	public GameObject objHeaderFooter;
    public UISubController[] uiCtrlList;

    public UISprite BackGroundSprite;
    public UISprite FadeOutSprite;

    bool             isPreHelpMark = false;

    PopUPWindow      popupwindow;

    public AudioClip seDecide;
    public AudioClip seCancel;
	
	[SerializeField]
	Camera uiCamera;
    Transform myTransform;

	Dictionary<string, UISubController> mPanelList = new Dictionary<string, UISubController>();

    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, and the kept object survives scene
    /// loads through DontDestroyOnLoad.
    /// </summary>
    public static UIController self = null;

    public static UIController Instance
    {
        get
        {
            return self;
        }
    }

    public UISubController currentSubCtrl { get; private set; }

    /// <summary>
    /// Name given to the last CallMenu, set even when that panel turns out to be missing; empty
    /// after ClearMenu, which IsOpenMenu reports as no menu open.
    /// </summary>
    private string currentPanel = string.Empty;

    private string pastPanel = string.Empty;

    private int currentID = -1;

    // ガチャタイプリストを保持
    private List<TableGacha.GachaType> gachaTypeList = new List<TableGacha.GachaType>();
    public List<TableGacha.GachaType> GachaTypeList
    {
        get
        {
            return gachaTypeList;
        }
    }

    public int CurrentID
    {
        get { return currentID; }
    }

    public string CurrentStringID
    {
        get { return currentPanel; }
    }
   
    public string CurrentStringID_Past
    {
        get { return pastPanel; }
    }

	/// <summary>
	/// Stack of PanelArg entries, oldest first; the last entry is the panel on screen, and
	/// CloseMenu steps back by removing it.
	/// </summary>
	System.Collections.ArrayList history = new System.Collections.ArrayList();

    public Camera UICamera
    {
        get
        {
            return uiCamera;
        }
    }

    public bool IsPastPanel(string panelName)
    {
        if (pastPanel == panelName)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 現在のシーン上のカメラから、UICameraという名前のカメラを取得する
    /// </summary>
    void SetupCamera()
    {

        // Every camera named "UICamera" overwrites the field, so the last match in
        // Camera.allCameras wins; with no match the serialized value is kept.
        foreach (var camera in Camera.allCameras)
        {
            if (camera != null)
            {
                Debug.Log("Camera " + camera.name);
                if (camera.name == "UICamera")
                {
                    uiCamera = camera;                    
                }
            }
        }

    }

    /// <summary>
    /// 初期表示のフェードのタイミングを強制的に同期をとる
    /// </summary>
    IEnumerator CoroutineStart()
    {
        float time = 3f;
        // Starts a fade toward transparent black over three seconds, then waits the same time so
        // the coroutine ends with the fade.
        CameraFade.single.StartFade(new Color(0f, 0f, 0f, 0f), time);
        yield return new WaitForSeconds(time);
    }

    void OnLevelWasLoaded(int level)
    {
        Debug.Log("UIController OnLevelWasLoaded: " + level);

        if (menuSystem == null)
        {
            menuSystem = GameObject.FindObjectOfType<UIPanelManager>();
        }

        if (level == 1)
        {
            SetupCamera();
        }
        if (level == 2)
        {
            EndMenu(0);
        }
        else if (level == 3)
        {
            ClearMenu();
        }

    }

	void Awake() {
        if (self == null)
        {
            self = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        myTransform = transform;

        if (menuSystem != null)
        {
            menuSystem.transform.gameObject.SetActive(true);
        }

        SetupCamera();
        
        if (TableGacha.single == null)
        {
            TableGenerator.single.GenerateTable<TableGacha>();
        }
        gachaTypeList = TableGacha.single.GetGachaTypeList;
    }

	// Use this for initialization
	void Start () {

        Debugger.PushLog("Start UIC");

        // Registers panels by GameObject name; Dictionary.Add throws if two entries share a name.
        foreach (var uiCtrl in uiCtrlList)
        {
            if (uiCtrl != null)
            {
                mPanelList.Add(uiCtrl.name, uiCtrl);
            }

        }
		
		SoundManager.Instance.PlayBGM("Field_Menu");

        Instance.StartCoroutine("CoroutineStart");

        // An area selection other than -1 leads to returnBattleMenu when a stage is also selected;
        // otherwise the tutorial is ended and the first panel is chosen from tutorial and
        // divination state.
        if (UserData.GetAreaSelect() != -1)
        {
            GameObject obj = GameObject.Find("LoadingRoot");
            Debug.Log("UserData.GetStageSelect() : " + UserData.GetStageSelect());
            if (obj != null)
            {
                Loading toLoadscene = obj.GetComponent<Loading>();
                toLoadscene.SetFadeIn(30, true);
            }

            if (UserData.GetStageSelect() != -1)
            {
                CallMenu(returnBattleMenu.name, 0, true, false, true);
                StartFade(false, 0f);
                return;
            }

            Tutorial.instance.TutorialEnd();
            if (Tutorial.instance.IsEndTutorialAll())
            {
                if (firstMenu != null && UserData.IsDivination == 0)
                {
                    CallMenu(firstMenu.name, 0, true, false, true);
                }
                else
                {
                    //まえからゲームパスやハロウィンチケットを持っているユーザーはとりあえずホームへ飛ばす
                    CallMenu("MenuHome", 0, true, false, true);
                }
            }
            else {
                CallMenu(firstMenu.name, 0, true, false, true);
            }


        }
        else {

            Debug.Log("UserData.IsDivination : " + UserData.IsDivination);
            if (firstMenu != null && UserData.IsDivination == 0)
            {
                CallMenu(firstMenu.name, 0, true, false, true);
            }
            else
            {
                //まえからゲームパスやハロウィンチケットを持っているユーザーはとりあえずホームへ飛ばす
                CallMenu("MenuHome", 0, true, false, true);
            }
        }
        // A zero fade time makes the fade sprite fully transparent at once instead of animating.
        StartFade(false, 0f);
	}
	
	// Update is called once per frame
	void Update () {

	}

    void ClearMenu()
    {
		history.Clear();
        // Resets navigation without touching the panels on screen; currentID is kept.
        currentPanel = pastPanel = string.Empty;
        currentSubCtrl = null;
    }

	public void EndMenu(int id)
	{
		// Hides the active panel before End and DeleteLabels are invoked on the sub-controller,
		// then drops all history and shows the header/footer again.
		menuSystem.Dismiss();
        currentID = id;

        if (currentSubCtrl != null)
        {
            currentSubCtrl.Invoke("End", 0f);
            currentSubCtrl.Invoke("DeleteLabels", 0f);
        }
        ClearMenu();
        objHeaderFooter.SetActive(true);
	}

    public bool CloseMenu()
    {
        if (currentSubCtrl != null)
        {
            currentSubCtrl.Invoke("Close", 0f);
            currentSubCtrl.Invoke("DeleteLabels", 0f);
        }

        Debug.Log("CloseMenu");

        menuSystem.Dismiss();

        // Example: history [MenuHome, A, B] drops B and reopens A with its stored id without
        // re-adding it, returning false; with one or no entry the menu is cleared and true tells
        // callers it is fully closed.
        if (history.Count > 1)
        {
			
			history.RemoveAt(history.Count-1);
			
			PanelArg p = (PanelArg)history[history.Count-1];
			string panelName = p.name;
			
			Debug.Log("remove history " + p.name);
			CallMenu(panelName, p.id, false, false, false);

            if (currentPanel == "MenuHome") {
                objHeaderFooter.SetActive(true);      
            }

			return false;
        }
		else
		{
			ClearMenu();
			return true;
		}
		
		
    }

    public void CallMenu(string panel_name, int id = 0, bool isAdd = true, bool isCloseBtn = false, bool isSePlay = true, bool isClear = false) {

		Debug.Log("Call Menu " + panel_name);
        
        // Previous and current names and the id change before the panel is looked up, so they are
        // updated even when the call ends at the missing-panel error.
        pastPanel = currentPanel;
        
        currentPanel = panel_name;
        currentID = id;
		
		if (isAdd)
		{
			PanelArg p = null;
           
            // 履歴を取得し、履歴の中で同じ名前が見つかった場合、履歴から削除  
			for (int i = history.Count-1; i >= 0; i--)
			{
				p = (PanelArg)history[i];
				
				if (p.name == panel_name)
				{
					history.RemoveAt(i);
					break;
				}
			}
			
			p = new PanelArg(panel_name, id);
			
			history.Add(p);
		}
		
		//前のパネルを削除
        if (currentSubCtrl != null)
        {
            currentSubCtrl.Disable();
        }
        currentSubCtrl = null;

        if (mPanelList.ContainsKey(panel_name)) {
            currentSubCtrl = mPanelList[panel_name];
        }

		// A match in uiCtrlList overrides the dictionary lookup; both compare by GameObject name.
		foreach (var panel in uiCtrlList)
		{
            if (panel != null && string.Equals (panel.name, panel_name)) {
				currentSubCtrl = panel;
				break;
			}
		}

        if (currentSubCtrl != null)
        {
            // These go through Invoke by name with zero delay, in the order Init, CheckTutorial,
            // Setup.
            currentSubCtrl.Invoke("Init", 0f);
            currentSubCtrl.Invoke("CheckTutorial", 0f);
            currentSubCtrl.Invoke("Setup", 0f);
        }
        else
        {
			
            // The previous panel is already disabled here and BringIn is skipped, so nothing new
            // is shown.
            Debug.LogError("Missing Panel: " + panel_name);
            return;
        }

		// Clearing after the panel is chosen leaves no history and an empty current name, so
		// IsOpenMenu returns false and the next CloseMenu returns true.
		if (isClear) ClearMenu();

		Footer.Single.ChangeHighLight();
        menuSystem.BringIn(panel_name);
	}

    public void CallPopUp(int popupKey, int popupId = 0) {
        // Only one pop-up at a time: further calls are ignored until a button handler replaces
        // popupwindow with what DestroyPopUP returns.
        if (popupwindow != null)
        {
            return;
        }
        popupwindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, popupKey, popupId);
    }

    /// <summary>
    /// Closes the pop-up, resets NextSceneIndex to 0 and saves user data before loading
    /// DeleteScene.
    /// </summary>
    public void PopButtonYes(string str) {
        UserData.NextSceneIndex = 0;
        popupwindow = popupwindow.DestroyPopUP();
        SaveUser.Single.Save();
        Application.LoadLevel("DeleteScene");
    }

    public void PopButtonNo(string str)
    {
        popupwindow = popupwindow.DestroyPopUP();
    }

    public bool IsOpenMenu()
    {

        if (string.IsNullOrEmpty(currentPanel))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Searches history newest first and returns the id the named panel was last opened with, or -1
    /// if it is not in history.
    /// </summary>
    public int GetPastParam(string panelName)
    {
        for (int i = history.Count - 1; i >= 0; i--)
        {
            PanelArg p = (PanelArg)history[i];
            if (p.name == panelName)
            {
                return p.id;
            }
        }
        return -1;
    }



    //
    //Macros
    //

    #region Macros

    //
    // Public Method
    //

    #region PublicMethod

    public float UpdateOrthographicSizeForUICamera()
    {
        // Returns the size before the change, or 0 without a camera, so a caller can restore it
        // with SetOrthographicSizeForUICamera.
        float ortho = 0f;
        if (uiCamera != null)
        {
            ortho = uiCamera.orthographicSize;

            float deviceRatio = (float)Screen.width / (float)Screen.height;
            float uiRatio = 0.667f;
            // New size is 0.667 divided by width/height: a 640x1136 screen gives about 1.184, a
            // 1136x640 screen about 0.376.
            float nowSize = uiRatio / deviceRatio;
            uiCamera.orthographicSize = nowSize;
        }

        return ortho;
    }
    public void SetOrthographicSizeForUICamera(float size)
    {
        if (uiCamera != null)
        {
            uiCamera.orthographicSize = size;
        }
    }

    #endregion

    #endregion
    private bool isFade = false;
    public bool IsFade
    {
        get
        {
            return isFade;
        }
    }
    public void StartFade(bool isOut, float fadeTime = 1f)
    {
        isFade = true;
        StartCoroutine(Fade(isOut, fadeTime));
    }

    /// <summary>
    /// Lerps the sprite alpha once per frame over fadeTime seconds, 0 to 1 when fading out and 1 to
    /// 0 when fading in; a zero time sets the end alpha directly and skips the loop.
    /// </summary>
    private IEnumerator Fade(bool isOut, float fadeTime = 1f)
    {
        if (FadeOutSprite == null)
        {
            yield break;
        }


        if (!FadeOutSprite.gameObject.activeInHierarchy)
        {
            FadeOutSprite.gameObject.SetActive(true);
        }
        float fadetime = fadeTime;
        float deltaTime = 0;

        if (isOut)
        {
            deltaTime = 0;

            if(fadetime == 0.0f)
            {
                FadeOutSprite.alpha = 1.0f;
            }

            while (deltaTime < fadetime)
            {
                FadeOutSprite.alpha = Mathf.Lerp(0, 1, deltaTime / fadetime);
                deltaTime += Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            deltaTime = 0;
            if (fadetime == 0.0f)
            {
                FadeOutSprite.alpha = 0.0f;
            }
            while (deltaTime < fadetime)
            {
                FadeOutSprite.alpha = Mathf.Lerp(1, 0, deltaTime / fadetime);
                deltaTime += Time.deltaTime;
                yield return null;
            }
        }
        isFade = false;

        yield return null;
    }

}

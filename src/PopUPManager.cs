/*
 * Keeps one instance that loads the pop-up definitions into its table and owns a shared
 * PopUPWindow. The table-driven CreateWindow reads record popUpKey_struct_index's ButtonType,
 * ObjectName, Title, Text, button names and position, while the other overloads take the text
 * directly. Each of them reparents the shared window under the given panel and copies the panel's
 * layer down. Present windows are new instances on each call, and ClosePopup hides the shared
 * window but destroys any other.
 */
using UnityEngine;
using System.Collections;

public class PopUPManager : DataTable {

    // ボタン配置(btnType)
    public struct TYPE { public const int TWO_BUTTON = 0; }


    //シングルトン・インスタンス
    private static PopUPManager single = null;

    public static PopUPManager Single
    {
        get { return single; }
    }
	
	// Use this for initialization
	void Awake () 
    {
        if (single == null)
        {
            single = this;
        }
        else
        { 
            // A later instance removes its whole GameObject and returns before loading, leaving
            // the first one as Single.
            Destroy(this.gameObject);
            return;
        }

        // The table is loaded with record numbers appended to keys, so fields are read back as
        // Title0, Title1 and so on.
        hashtable = new Hashtable();
        
        //文字列を取得
        if(!JsonTxtDecoder.LoadDecode("OutPutFiles/DataTable/TablePopUPWindow",this))
        {
            Debug.LogError("TableLoadError!! - PopUPManager");
        }

        //ウィンドウの作成
        Object objfab = Resources.Load("Prefab/Menu/PopUPWindow");
        GameObject obj = Instantiate(objfab, Vector3.zero, Quaternion.identity) as GameObject;
        pop  = obj.GetComponent<PopUPWindow>();
        pop.transform.parent = this.transform;
        // The window is made ahead of time as an inactive child of the manager and reused by the
        // CreateWindow overloads.
        pop.gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        //データの削除
        DestroyData();
       
        // Only the instance that holds Single resets it and destroys the shared window; a
        // duplicate being removed leaves both alone.
        if (single == this)
        {
            single = null; 
            if (pop != null)
            {
                Destroy(pop.gameObject);
                pop = null;
            }
        }
    }

    //Window作成
    private PopUPWindow pop;
    public PopUPWindow CreateWindow(GameObject panel,GameObject msgTarget, int popUpKey_struct_index = 0, int popupId = 0)
    {
        // Unity reports a destroyed window as null, so a replacement is instantiated here.
        if (pop == null)
        {
            Object objfab = Resources.Load("Prefab/Menu/PopUPWindow");
            GameObject obj = Instantiate(objfab, Vector3.zero, Quaternion.identity) as GameObject;
            pop = obj.GetComponent<PopUPWindow>();
        }

        pop.transform.parent = panel.transform;
        pop.transform.localScale = Vector3.one;

        pop.popupID = popupId;

        //ボタン配置チェック boolは今回はスルー
        bool isData = false;
        // A missing record gives -1, which, like 0 or any value above 4, falls to Yes and No.
        int buttontype = GetIntValue("ButtonType",popUpKey_struct_index,ref isData);
        switch (buttontype)
        {
            case 1:
                pop.SetUp_Yes();
                break;
            case 2:
                pop.SetUp_No();
                break;
            case 3:
                pop.SetUp_NoYes();
                break;
            case 4:
                pop.SetUp_NoneButton();
                break;
            default:
                pop.SetUp_YesNo();
                break;
        }


        // Missing text fields come back empty, and a missing PosX or PosY comes back as -1. Each
        // call overwrites isData, and nothing reads it.
        pop.gameObject.name = GetStringValue("ObjectName", popUpKey_struct_index, ref isData);
        //テーブルからデータを読み込んで文字列を差し替え
        pop.SetUPData(msgTarget,
                      GetStringValue("Title",popUpKey_struct_index,ref isData),
                      GetStringValue("Text",popUpKey_struct_index,ref isData),
                      GetStringValue("ButtonYesName",popUpKey_struct_index,ref isData),
                      GetStringValue("ButtonNoName",popUpKey_struct_index,ref isData),
                      GetIntValue("PosX",popUpKey_struct_index,ref isData),
                      GetIntValue("PosY",popUpKey_struct_index,ref isData),
                      popUpKey_struct_index);

        // Sets the layer on children and grandchildren only; deeper descendants keep their own.
        for (int i = 0; i < pop.transform.childCount; ++i)
        {
            for (int j = 0; j < pop.transform.GetChild(i).childCount; ++j)
            {
                pop.transform.GetChild(i).GetChild(j).gameObject.layer = panel.layer;
            }

            pop.transform.GetChild(i).gameObject.layer = panel.layer;
        }

        pop.gameObject.layer = panel.layer;

		Debug.Log("Open Popup A");
        return pop;
    }

    //Window作成(PopUPType指定: 文字列があればYesボタンのみの文字列ウィンドウ、なければテーブルのキー)
    public PopUPWindow CreateWindow(GameObject panel, GameObject msgTarget, PopUPType type, PopUPTapAct act, string title = null, string text = null, string yes = null)
    {
        // With no text, the PopUPType value is used as the table record index. Otherwise a
        // Yes-only window is built from the given strings at position 0,0, with the type as
        // popupID.
        if (text == null) return CreateWindow(panel, msgTarget, (int)type);
        return CreateWindow(panel, msgTarget, 0, 0, title, text, yes, string.Empty, 1, (int)type);
    }

    //Window作成(delegateデータ組み込み
    public PopUPWindow CreateWindow(GameObject panel,GameObject msgTarget, int posX,int posY,string title,string text,string yes,string no,int btnType,int popupID = 0)
    {
        if (pop == null)
        {
            Object objfab = Resources.Load("Prefab/Menu/PopUPWindow");
            GameObject obj = Instantiate(objfab, Vector3.zero, Quaternion.identity) as GameObject;
            pop = obj.GetComponent<PopUPWindow>();
        }

        pop.transform.parent = panel.transform;
        pop.transform.localScale = Vector3.one;

        pop.gameObject.name = "PopUpWindow";

        //ボタン配置
        switch (btnType)
        {
            case 1:
                pop.SetUp_Yes();
                break;
            case 2:
                pop.SetUp_No();
                break;
            case 3:
                pop.SetUp_NoYes();
                break;
            case 4:
                pop.SetUp_NoneButton();
                break;
            default:
                pop.SetUp_YesNo();
                break;
        }
        
        pop.SetUPData(msgTarget,title,text,yes,no,posX,posY);
        // Here popupID is set after SetUPData, while the table-driven overload sets it before.
        pop.popupID = popupID;

        for (int i = 0; i < pop.transform.childCount; ++i)
        {
            for (int j = 0; j < pop.transform.GetChild(i).childCount; ++j)
            {
                pop.transform.GetChild(i).GetChild(j).gameObject.layer = panel.layer;
            }

            pop.transform.GetChild(i).gameObject.layer = panel.layer;
        }

        pop.gameObject.layer = panel.layer;

		Debug.Log("Open Popup B");
        return pop;
    }

    //Window作成(presentウィンドウ)
    public PopUPWindow CreatePresentWindow(GameObject panel, GameObject msgTarget , string title,string text,string btn1_name,string btn2_name,string btn3_name)
    {
        PopUPWindow Presentpop = null;
        // Presentpop starts null, so this branch always runs, and each call makes a new window
        // that the manager does not keep.
        if (Presentpop == null)
        {
            Object objfab = Resources.Load("Prefab/Menu/PopUPPresentWindow");
            GameObject obj = Instantiate(objfab, Vector3.zero, Quaternion.identity) as GameObject;
            Presentpop = obj.GetComponent<PopUPWindow>();
        }
      
        Presentpop.transform.parent = panel.transform;
        Presentpop.transform.localScale = Vector3.one;

        Presentpop.gameObject.name = "PopUPPresentWindow";
        Debug.LogError("aaa");
        //引数の数でボタン数変える
        if (!string.IsNullOrEmpty(btn3_name))
        {
            // The button count comes from the last non-empty name: btn3 gives 3, else btn2 gives
            // 2, else 1. Only the three-button call passes the names in order; the other two pass
            // btn3 before btn2.
            Presentpop.SetUp_PresentButton(3);
            Presentpop.SetUPData(msgTarget, title, text, btn1_name, btn2_name, btn3_name, 0, 0);
        }
        else if (!string.IsNullOrEmpty(btn2_name))
        {
            Presentpop.SetUp_PresentButton(2);
            //ここは引数ができる型が少ないのでボタンの順番間違ったらここを見直して
            Presentpop.SetUPData(msgTarget, title, text, btn1_name, btn3_name, btn2_name, 0, 0);
        }
        else
        {
            Presentpop.SetUp_PresentButton(1);
            Presentpop.SetUPData(msgTarget, title, text, btn1_name, btn3_name, btn2_name, 0, 0);
        }

        for (int i = 0; i < Presentpop.transform.childCount; ++i)
        {
            for (int j = 0; j < Presentpop.transform.GetChild(i).childCount; ++j)
            {
                Presentpop.transform.GetChild(i).GetChild(j).gameObject.layer = panel.layer;
            }

            Presentpop.transform.GetChild(i).gameObject.layer = panel.layer;
        }

        Presentpop.gameObject.layer = panel.layer;

		Debug.Log("Open Popup C");
        return Presentpop;
    }

    //Window消える
    public void ClosePopup(PopUPWindow popup)
    {
        // The shared window is only hidden for reuse; any other window, such as one from
        // CreatePresentWindow, is destroyed.
        if (pop == popup)
        {
            pop.gameObject.SetActive(false);
        }
        else if (popup != null)
        {
            Destroy(popup.gameObject);
        }
    }
}

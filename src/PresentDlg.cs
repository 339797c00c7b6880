/*
 * A modal confirmation window for a present, currently used only for deletion. CoroutinePresentDlg
 * fills the text and a read-only PresentBoxTab copy, plays the UITweeners forward, and waits for a
 * button message to set dlgInput. It then plays the tweens back and destroys the window. The
 * caller's callback receives the pressed button's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PresentDlg : MonoBehaviour
{
    public enum DLG_TYPE
    {
        DEL,
    }
    
    private UILabel labelDlgTitle;

    private UILabel labelDlgStr;

    private GameObject btnOkObj;
    private GameObject btnCancelObj;
    
    private UITweener[] tweenList;

    private Action<string> cbBtnFunc;

    private bool setComp;

    private int dlgInput;


    private void Awake()
    {
        InitComponent();
    }

    public void InitComponent()
    {
        if (setComp)
        {
            return;
        }
        setComp = true;

        labelDlgTitle = transform.FindChild("LabelTitle").GetComponent<UILabel>();
        labelDlgStr   = transform.FindChild("LabelStr").GetComponent<UILabel>();
        btnOkObj      = transform.FindChild("BtnOk").gameObject;
        btnCancelObj  = transform.FindChild("BtnCancel").gameObject;
        
        tweenList = GetComponents<UITweener>();
    }

    public IEnumerator CoroutinePresentDlg(DLG_TYPE type, PresentBox data, Action<string> cbFunc)
    {
        // コールバックを設定しておく
        this.cbBtnFunc = cbFunc;
        // dlgInput stays 0 until a button handler sets it to 1, which releases the wait loop
        // below.
        dlgInput = 0;

		bool btnOk = false;

        DLG_TYPE tmp = type;
        switch (tmp)
        {
            case DLG_TYPE.DEL:
                labelDlgStr.text = Localization.Localize("MenuHomePB_PresentDelConf");
                break;
        }

        // Two-button layout: OK on the left at x=-95 and Cancel on the right at x=95, both at
        // y=-120. The other layout centres OK and hides Cancel.
        if (btnOk == false)
        {
            btnOkObj.SetActive(true);
            btnOkObj.transform.localPosition = new Vector3(-95.0f, -120.0f, 0);
            btnCancelObj.SetActive(true);
            btnCancelObj.transform.localPosition = new Vector3(95.0f, -120.0f, 0);
        }
        else
        {
			btnOkObj.SetActive(true);
            btnOkObj.transform.localPosition = new Vector3(0.0f, -120.0f, 0);
            btnCancelObj.SetActive(false);
        }
        // The child tab shows the present with its own buttons hidden, so only this dialog's
        // buttons act.
        PresentBoxTab Tab = gameObject.GetComponentInChildren<PresentBoxTab>();
        Tab.SetPresentBoxData(data, true);
		
        Util.TweenPlay(tweenList, true);

        while(Util.TweenIsPlay(tweenList))
        {
            yield return 0;
        }
                
        // Waits frame by frame, checking after the opening tween ends, so input during the tween
        // is only seen once the tween finishes.
        while(dlgInput == 0)
        {
            yield return 0;            
        }
        
        Util.TweenPlay(tweenList, false);

        while (Util.TweenIsPlay(tweenList))
        {
            yield return 0;
        }

        // Detached before Destroy so that the parent no longer lists it during the rest of this
        // frame.
        transform.parent = null;
        Destroy(gameObject);

        yield break;
    }

    private void DlgButtonMessage(string str)
    {
        if (this.cbBtnFunc != null)
        {
            this.cbBtnFunc(str);
        }

        dlgInput = 1;
    }

    /// <summary>
    /// Forwards only "BtnOk" and "BtnCancel" to the callback, but any message closes the dialog.
    /// </summary>
    private void DiscButtonMessage(string str)
    {
        if (str.Equals("BtnOk"))
        {
            if (this.cbBtnFunc != null)
            {
                this.cbBtnFunc(str);          
            }
        }
        else if (str.Equals("BtnCancel"))
        {
            if (this.cbBtnFunc != null)
            {
                this.cbBtnFunc(str);
            }
        }

        dlgInput = 1;
    }
}

/*
 * Runs the user agreement screen: two web views show the terms pages, and the agree button is
 * enabled only while every toggle is checked. isWebView keeps the views from being opened or
 * closed twice, and disabling the object closes them.
 */
using UnityEngine;

public class UserAgreementManager : MonoBehaviour
{

    [SerializeField] private TitleManager titleManager;

    // 同意ボタン
    [SerializeField] private UIButton buttonAgree;

    // 同意トグル
    [SerializeField] private UIToggle[] toggle;

    // WebViewオブジェクト
    [SerializeField]
    private WebViewCommon[] webView;

    private PopUPWindow popUpWindow;

    private bool isWebView = false;

    void Awake()
    {
        // Assigns each web view its terms page, so webView needs at least two entries.
        webView[0].html_URL = "http://203.0.113.10/eto/web/view/terms/Terms_01.html";
        webView[1].html_URL = "http://203.0.113.10/eto/web/view/terms/Terms_02.html";
    }

    void OnDisable()
    {
        CloseWebView();
    }

    /// <summary>
    /// WebView表示処理
    /// </summary>
    private void OpenWebView()
    {
        if (!this.isWebView)
        {
            for (int i = 0; i < webView.Length; i++ )
            {
                webView[i].Open();
            }
            this.isWebView = true;
        }
        Debug.Log("OpenWebView !");
    }

    /// <summary>
    /// WebView非表示処理
    /// </summary>
    private void CloseWebView()
    {
        if (this.isWebView)
        {
            for (int i = 0; i < webView.Length; i++)
            {
                webView[i].Close();
            }
            this.isWebView = false;
        }
        Debug.Log("CloseWebView !");
    }

    /// <summary>
    /// ボタンアクティブ化処理
    /// </summary>
    private void ResetToggle()
    {
        // Unchecks every toggle and then re-evaluates them, which disables the agree button.
        for (int i = 0; i < toggle.Length; i++)
        {
            toggle[i].value = false;
        }
        ToggleEvent();
    }

    /// <summary>
    /// Re-evaluated whenever a toggle changes; an empty toggle array counts as all selected and
    /// enables the button.
    /// </summary>
    public void ToggleEvent()
    {
        bool isAllSelected = true;
        for (int i = 0; i < toggle.Length; i++)
        {
            if (!toggle[i].value)
            {
                isAllSelected = false;
                break;
            }
        }
        buttonAgree.isEnabled =  isAllSelected;
    }
}

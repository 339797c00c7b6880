/*
 * Shows an embedded web view in the screen area framed by two anchor transforms as seen through
 * the UI camera. Open turns the anchors into screen-edge margins, stores them and starts
 * CalcWebViewWindow by name. That coroutine first runs GetPassOrURL to choose a StreamingAssets
 * page or html_URL, then downloads script files, creates the WebViewObject child, loads the page,
 * applies the margins and injects platform script. isOpenLoading is set by Open and cleared when
 * that coroutine ends or Close runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// Web view common. WebViewの表示
/// </summary>
public class WebViewCommon : MonoBehaviour
{
    /// <summary>webviewのメインオブジェクト</summary>
    private WebViewObject webViewObject;
    /// <summary> Uiカメラ </summary>
    public Camera UICamera;

    /// <summary>webviewの余白</summary>
    private int marginLeft;
    private int marginTop;
    private int marginRight;
    private int marginBottom;

    /// <summary>ロード中フラグ</summary>
    public bool isOpenLoading
    {
        get;
        private set;
    }

    /// <summary>webviewの左上のアンカー</summary>
    public Transform anc_TL;
    /// <summary>webviewの右下のアンカー</summary>
    public Transform anc_BR;

    /// <summary>webviewロード判定ストーリー等で使うhtmlファイルの名前</summary>
    public string html_pass = string.Empty;
    /// <summary>webviewロード判定利用規約で使うURL</summary>
    public string html_URL  = string.Empty;
    /// <summary>実際にロードするファイル</summary>
    private string strURL   = string.Empty;

    /// <summary>初期化</summary>
    private void Awake()
    {
        isOpenLoading = false;
    }

	// Use this for initialization
	public void Start ()
    {
	}


    /// <summary>Run WebViwe</summary>
    public void Open()
    {
        // Open does nothing without a camera or while a web view object already exists.
        if (UICamera != null && webViewObject == null)
        {
            isOpenLoading = true;
            Vector3 ConvertDataTL = UICamera.WorldToScreenPoint(anc_TL.position);
            Vector3 ConvertDataBR = UICamera.WorldToScreenPoint(anc_BR.position);

            // Screen y grows upward, so top is measured from the screen height and bottom from
            // zero; e.g. on 1280x720 with TL at (100,650) and BR at (1180,70), the margins are
            // left 100, top 70, right 100, bottom 70.
            int margin_right = Mathf.Abs(Screen.width - (int)ConvertDataBR.x);
            int margin_left = (int)ConvertDataTL.x;
            int margin_top = Mathf.Abs(Screen.height - (int)ConvertDataTL.y);
            int margin_bottom = (int)ConvertDataBR.y;

			SetURLandParam (margin_left,
			               margin_top,
			               margin_right,
			               margin_bottom);
			// Started by name so that Close can stop it with StopCoroutine by the same name.
			StartCoroutine ("CalcWebViewWindow");
		}
	}

	//WebView閉じる
	public void Close()
	{
		// Both coroutines are stopped before destroying so a pending download cannot create a web
		// view after closing.
		StopCoroutine("CalcWebViewWindow");
		StopCoroutine("GetPassOrURL");
		isOpenLoading = false;
		if (webViewObject != null)
		{

			Destroy( webViewObject.gameObject );

			//webView複数発生した場合Screenに直接配置されるので消す。
			GameObject webViewObj = GameObject.Find("WebView");
			if( webViewObj != null )
			{
				Destroy( webViewObj );
			}
		}
	}

	//webview戻るを実行
	public void Back()
	{
		if( webViewObject != null )
		{
			// Navigates back through the page's own history via JavaScript; does nothing when no
			// view exists.
			webViewObject.EvaluateJS("history.back();");
		}
	}

	//webviewのURLとボタン表示位置調整用
	void SetURLandParam(int setLeft   = 30, 
	                    int setTop    = 120,
	                    int setRight  = 30,
	                    int setBottom = 80)
	{
		// Open always passes all four values, so the defaults apply only to calls without
		// arguments.
		marginLeft   = setLeft;
		marginTop    = setTop;
		marginRight  = setRight;
		marginBottom = setBottom;
	}

    //webviewのURL判定
    IEnumerator GetPassOrURL()
    {
        string stream = string.Empty;

        // html_pass takes precedence; when it is empty, html_URL is used directly.
        if (!string.IsNullOrEmpty(html_pass))
        {
            //StreamingAssetsにhtmlファイルがあるかチェック。
            stream = Path.Combine(Application.streamingAssetsPath, html_pass);
        }

        string ret = stream;
        if (!string.IsNullOrEmpty(ret))
        {
            // Requesting the StreamingAssets path tests whether the file can be read; on success
            // the Android asset path is used for every platform.
            WWW www = new WWW(ret);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // ファイルがあった場合
                ret = "file:///android_asset/" + html_pass;
            }
            else
            {
                ret = html_URL;
            }
        }
        else
        {
            ret = html_URL;
        }

        // Stored for CalcWebViewWindow, which reads it only after this coroutine has finished.
        strURL = ret;
    }

	IEnumerator CalcWebViewWindow()
	{
        // urlが変わることがあるので必ずコール
        yield return StartCoroutine("GetPassOrURL");

		int nLeft   = marginLeft;
		int nTop    = marginTop;
		int nRight  = marginRight;
		int nBottom = marginBottom;

        Rensaren.Debugger.PushLog(strURL);

        // Stays null except on the three Apple cases, which are the same cases that later evaluate
        // its text.
        WWW iOSJavascript = null;
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.IPhonePlayer:
                iOSJavascript = new WWW("https://203.0.113.1/eto/view/js/iOSJavascript.js");
                // yield return で通信が終わるまで待つ
                yield return iOSJavascript;
                break;
        }

        // Downloaded on every platform; the web view is not created until this download finishes.
        WWW CommonJavascript = new WWW("https://203.0.113.1/eto/view/js/CommonJavascript.js");
        yield return CommonJavascript;
			    
		//webviewを作成する。
		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		// Parented to this object with its layer, zero local position and unit scale.
		webViewObject.transform.parent     = gameObject.transform;
        webViewObject.gameObject.layer     = gameObject.layer;
		webViewObject.transform.localPosition = new Vector3(0, 0, 0);
		webViewObject.transform.localScale = Vector3.one;

		// ここにwebviewのコールバック、urlの判別を置く
		Debug.Log("WebViewObject.Init");
		// Only messages beginning with "callBrowser" are handled; e.g.
		// "callBrowser?strURL=a%2Fb&strTarget=google_play" gives Url "a/b" and Target
		// "google_play".
		webViewObject.Init((msg) => {
			if( msg.IndexOf("callBrowser") == 0 )
			{
				Debug.Log("callBrowser");
				//広告等からの遷移
				string[] vars = msg.Split('?');
				string Target  = string.Empty;
				string Url = string.Empty;
				if( vars.Length > 1 )
				{
					string[] keyVal = vars[1].Split('&');
					foreach (string elem in keyVal)
					{
						string[] s = elem.Split('=');
						// Pairs without '=' are skipped, and a repeated key keeps its last value.
						if (s.Length < 2) continue;
						if (s[0] == "strURL"){
							//UNityでURL遷移を行わせる
							Url = WWW.UnEscapeURL(s[1]);
						}else if (s[0] == "strTarget"){
							//ターゲット取得
							Target = WWW.UnEscapeURL(s[1]);
						}
					}
				}

				//値のチェック
				if( Url.Length > 1 )
				{
					// Every target value opens Url through Application.OpenURL, and this only
					// happens when Url has at least two characters.
					if( Target == "itunes_store" )
					{
						Application.OpenURL( Url );
					}
					else if( Target == "google_play" )
					{
						Application.OpenURL( Url );
					}
					else
					{
						Application.OpenURL( Url );
					}
				}
			}
		});

		//webviewのロード
		webViewObject.LoadURL(strURL);

		//webviewの余白セット
		webViewObject.SetMargins(nLeft, nTop, nRight, nBottom);
		//表示to非表示切り替えを初期表示
		webViewObject.SetVisibility(true);


		// ロード開始（WebViewを再ロードする際はここから始めること）（削除しない）
		switch (Application.platform)
		{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.IPhonePlayer:
				// Apple platforms get the iOS script first and then the common script.
				webViewObject.EvaluateJS(iOSJavascript.text);
                webViewObject.EvaluateJS(CommonJavascript.text);
                break;
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                // Web player builds get an inline script instead of the downloaded files.
                webViewObject.EvaluateJS("parent.$(function() {\twindow.Unity = {\t\tcall:function(msg) {\t\t\tparent.unityWebView.sendMessage('WebViewObject', msg)\t\t}\t};\tparent.$(window).click(function() {\t\twindow.Unity.call('clicked');\t});});");
                break;
            default:
                webViewObject.EvaluateJS(CommonJavascript.text);
                break;
        }

        //ロード終了
        isOpenLoading = false;
	}
}

// Stand-in for unity-webview's WebViewObject: keeps the URL and visibility, prints what it was asked, and delivers nothing by itself.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url { get; private set; }
	public bool visibility { get; private set; }

	public void Init(Action<string> cb = null)
	{
		Debug.Log("WebViewObject.Init");
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebViewObject.LoadURL(" + url + ")");
	}

	public void EvaluateJS(string js)
	{
		Debug.Log("WebViewObject.EvaluateJS(" + js + ")");
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("WebViewObject.SetMargins(" + left + ", " + top + ", " + right + ", " + bottom + ")");
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
		Debug.Log("WebViewObject.SetVisibility(" + v + ")");
	}
}

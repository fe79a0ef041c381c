// Stand-in for the WebViewObject plugin (a native web view, not available here): keeps and prints what it
// is asked to show.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public int[] Margins { get; private set; }

    public void Init(Action<string> onCallFromJS = null, bool transparent = false, string userAgent = "", Action<string> onError = null, Action<string> onHttpError = null, Action<string> onLoaded = null, bool enableWKWebView = false, Action<string> onStarted = null)
    {
        Debug.Log("[WebView] Init");
    }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("[WebView] LoadURL " + url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Margins = new int[] { left, top, right, bottom };
    }

    public void SetVisibility(bool visible)
    {
        Visible = visible;
        Debug.Log("[WebView] SetVisibility " + visible);
    }
}

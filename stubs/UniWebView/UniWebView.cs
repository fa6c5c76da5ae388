// Stand-in for UniWebView (a native web view; nothing is drawn): loads the page over HTTP, keeps its text and reports loaded and closed.
using System;
using System.Net.Http;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public string url;
    public UniWebViewEdgeInsets insets { get; set; } = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public string text { get; private set; }
    bool shown, toolBarShown;

    /// <summary>
    /// Unlike UniWebView, whose Load returns at once and reports through OnLoadComplete once the
    /// native view finishes, this stub blocks the caller until the HTTP GET completes or fails,
    /// with a ten-second timeout, and then raises OnLoadComplete.
    /// </summary>
    public void Load()
    {
        string error = null;
        try
        {
            using (HttpResponseMessage reply = client.GetAsync(url).GetAwaiter().GetResult())
            {
                text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!reply.IsSuccessStatusCode) error = "HTTP " + (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
        }
        catch (Exception e)
        {
            text = null;
            error = e.GetBaseException().Message;
        }
        OnLoadComplete?.Invoke(this, error == null, error);
    }

    public void Show() { shown = true; }

    public void Hide() { shown = false; }

    public void ShowToolBar(bool animate) { toolBarShown = true; }

    // The device's back button while the page has focus (a test or the host presses it; the game does not).
    public void PressBackButton()
    {
        if (shown && (OnWebViewShouldClose == null || OnWebViewShouldClose(this)))
            Hide();
    }

    internal override string ScreenText()
    {
        return shown ? "web page " + url + (text != null ? " (" + text.Length + " chars)" : "") : null;
    }
}

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public struct UniWebViewMessage
{
}

/*
 * Shares an infinity-mode result to Twitter, Facebook or LINE together with a screenshot. Each
 * share path first hides the panel by setting its alpha to 0. It then builds the share text into
 * sendUrl, stores the matching manager method in callBack and starts CreateScreenshot. That
 * coroutine captures the screen at end of frame, hands the text, the image and FeedComplete to the
 * stored callback, and clears it. FeedComplete waits three seconds, shows a success or failure
 * popup and makes the panel visible again. LINE first checks on Android that the app is present.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIInfinitySNSPanel : UIPanelBase
{
    public UILabel top;
    public UILabel low;
    public GameObject snsTwitterButton;
    public GameObject snsFacebookButton;
    public GameObject snsLineButton;
    public GameObject closeButton;
    private string sendUrl;
    private Texture2D screenShot;

    /// <summary>
    /// Share target set by the last button press; it receives text, screenshot and a completion
    /// callback, and is cleared after one use.
    /// </summary>
    private Action<string, Texture2D, Action<bool>> callBack;
    
    /// <summary>
    /// Empty override: a generic close request does nothing here, and only the close button hides
    /// the panel.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();

        UnitySingleton<DataManager>.instance.SetText(top, 13001541);
        UnitySingleton<DataManager>.instance.SetText(low, 13001542);
        
        UIEventListener.Get(snsTwitterButton).onClick = TwitterButtonClicked;
        UIEventListener.Get(snsFacebookButton).onClick = FacebookButtonClicked;
        UIEventListener.Get(snsLineButton).onClick = LineButtonClicked;
        UIEventListener.Get(closeButton).onClick = CloseButtonClicked;
        
    }

    public override void Init()
    {
        base.Init();
    }

    private void CloseButtonClicked(GameObject go)
    {
        // Deactivates the GameObject directly, without running the base close logic.
        gameObject.SetActive(false);
    }

    private void TwitterButtonClicked(GameObject go)
    {
        // With alpha 0, the panel is not drawn into the screenshot read at end of frame.
        GetComponent<UIPanel>().alpha = 0.0f;
        CreateUrl(false);
        callBack = UnitySingleton<TwitterManager>.instance.TwitterFeedFromInfinity;
        StartCoroutine("CreateScreenshot");
    }

    private void FoundTwitterResult(bool isResult)
    {
        if(isResult) {
            GetComponent<UIPanel>().alpha = 0.0f;
            CreateUrl(false);
            callBack = UnitySingleton<TwitterManager>.instance.TwitterFeedFromInfinity;
            StartCoroutine("CreateScreenshot");
        } else {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, Cancel, 0, 13001441, string.Empty, string.Empty);
        }   
    }

    private void FacebookButtonClicked(GameObject go)
    {
        GetComponent<UIPanel>().alpha = 0.0f;
        CreateUrl(false);
        callBack = UnitySingleton<FacebookManager>.instance.FacebookFeedFromInfinity;
        StartCoroutine("CreateScreenshot");
    }

    private void LineButtonClicked(GameObject go)
    {
        // Sharing continues only from FoundLineResult, once the app search reports back.
        SangokushirushAndroid.instance.FindAndroidApp("LINE", FoundLineResult);
    }

    private void FoundLineResult(bool isResult)
    {
        if(isResult) {
            GetComponent<UIPanel>().alpha = 0.0f;
            CreateUrl(true);
            callBack = UnitySingleton<LineManager>.instance.LineFromInfinityRequest;
            StartCoroutine("CreateScreenshot");
        } else {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, Cancel, 0, 13001440, string.Empty, string.Empty);
        }       
    }

    /// <summary>
    /// Builds the share text from the stored nickname, the user index and the current infinity
    /// score. Difficulty 0 uses one template, and any other difficulty uses another.
    /// </summary>
    private void CreateUrl(bool isLine)
    {
        if(UnitySingleton<DataManager>.instance.GETInfinityDifficulty == 0) {
            // The stored nickname is Base64 and is decoded to UTF-8 text here.
            string nickName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.nick_name)));

            string url1 = string.Format("【{0}】さん（ユーザーID:{1}）が", nickName, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
            string url2 = "三国志RUSH無限戦場に挑戦したよ！\n";
            string url3 = string.Format("スコア：{0}\n", UnitySingleton<InGamePlayManager>.instance.GETInfinityScore);
            string url4 = "http://www.game.example\n";
            string url5 = "君も無限戦場に挑戦だ！\n";
            string url6 = "#三国志RUSH_無限戦場";
            sendUrl = url1 + url2 + url3 + url4 + url5 + url6;
            // For LINE, every line break is removed, both literal backslash-n pairs and real
            // newlines, so the text is one line; other targets only turn literal pairs into real
            // newlines.
            if(isLine) {
                sendUrl = sendUrl.Replace("\\n", string.Empty);
                sendUrl = sendUrl.Replace("\n", string.Empty);
            } else {
                sendUrl = sendUrl.Replace("\\n", "\n");
            }
            
        } else {
            string nickName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.nick_name)));
            string url1 = string.Format("“{0}”さん（招待ID:{1}）が\n", nickName, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
            string url2 = "三国志RUSH真・無限戦場に挑戦したよ！\n";
            string url3 = string.Format("スコア：{0}\n", UnitySingleton<InGamePlayManager>.instance.GETInfinityScore);
            string url4 = "http://www.game.example\n";
            string url5 = "#三国志RUSH__真無限戦場";
            sendUrl = url1 + url2 + url3 + url4 + url5;
            if(isLine) {
                sendUrl = sendUrl.Replace("\\n", string.Empty);
                sendUrl = sendUrl.Replace("\n", string.Empty);
            } else {
                sendUrl = sendUrl.Replace("\\n", "\n");
            }
        }
    }

    private IEnumerator CreateScreenshot()
    {
        // Waiting for end of frame lets rendering finish, including the alpha change, before
        // ReadPixels copies the screen.
        yield return new WaitForEndOfFrame();
        int width = Screen.width; 
        int height = Screen.height;            
        screenShot = null;
        // Full-screen RGB24 texture without mipmaps; Apply uploads the pixels that ReadPixels
        // copied.
        screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();


        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        // Calling the callback and then nulling it means each button press shares at most once.
        if(callBack != null) {
            callBack(sendUrl, screenShot, FeedComplete);
            callBack = null;
        }      
    }

    private void FeedComplete(bool isResult)
    {
        // The string overload of StartCoroutine passes isResult as the coroutine's single
        // argument.
        StartCoroutine("FeedCompleteDelayCall", isResult);
    }

    private IEnumerator FeedCompleteDelayCall(bool isResult)
    {
        // After three seconds the same title text is shown with a success or failure body. Then
        // the panel becomes visible again and the loading panel is hidden.
        yield return new WaitForSeconds(3.0f);
        if(isResult) {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, Cancel, UnitySingleton<DataManager>.instance.GetText(13001543), UnitySingleton<DataManager>.instance.GetText(13001544), string.Empty, string.Empty);
        } else {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, Cancel, UnitySingleton<DataManager>.instance.GetText(13001543), UnitySingleton<DataManager>.instance.GetText(13001545), string.Empty, string.Empty);
        }

        GetComponent<UIPanel>().alpha = 1.0f;
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
    }


    /// <summary>
    /// Empty popup handlers, so pressing the popup buttons runs nothing in this panel.
    /// </summary>
    private void Ok(GameObject go)
    {
    }

    private void Cancel(GameObject go)
    {
    }
}

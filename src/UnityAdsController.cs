/*
 * Runs a countdown that gates free content and shows Unity Ads once it has expired. RunTimer first
 * refreshes coins from the server and RunTimerResurrection skips that step; both reach SetTimer,
 * which takes the remaining seconds for the current content type, splits them into minutes and
 * seconds, writes the remain label and calls AdsCompleteConfirm. That method switches states: at
 * 00:00 it shows the active sprite and colors and stops ticking; otherwise it shows the inactive
 * look and ticks AdsTimer every second, which counts down and calls it again. ShowAdvertising
 * plays an ad only at zero.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : UnitySingleton<UnityAdsController>
{
    private int adsRemainSecond = 0;
    /// <summary>
    /// adsTargetMinute holds total minutes and may exceed 59, while adsTargetSecond stays in 0 to
    /// 59. Both at zero is the ready state that GetAdsWaitComplete reports and that stops the
    /// ticking.
    /// </summary>
    private int adsTargetMinute = 0;
    private int adsTargetSecond = 0;
    private UISprite adsTargetImage = null;
    private UILabel adsTargetNameLabel = null;
    private UILabel adsTargetRemainLabel = null;
    /// <summary>
    /// Content type code, matched against contents_type in the free-contents list and against "1"
    /// to "4" when picking sprites and label colors.
    /// </summary>
    private string adsTargetType = string.Empty;

    /// <summary>
    /// A one-shot callback: SetTimer runs it after the display is updated and then clears it.
    /// </summary>
    private System.Action response = null;
    /// <summary>
    /// Holds the result handler for the current ShowAdvertising request; NoFinishedOk and the ad
    /// result callback both report through it.
    /// </summary>
    private System.Action<AdsCallBackType> ShowAdsCompleteCallBack = null;

    public bool GETIsShowing   { get { return Advertisement.isShowing; } }

    protected override void AwakeInit()
    {
        base.AwakeInit();
        // Initializing here means later AdsInit calls take the already-initialized branch.
        AdsInit();
    }

    private void AdsInit()
    {
        // Initializes only once. Every later call, including those from SetTimer and
        // ShowAdvertising, only logs the already-initialized message at error level. The false
        // argument turns test mode off.
        if (!Advertisement.isInitialized)
        {
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
            }
            else
            {
                Debug.LogError("Platform not supported");
            }
        }
        else
        {
            Debug.LogError("Ads is Initialized");
        }
    }

    public void SetAdsTargetType(string type)
    {
        adsTargetType = type;
    }

    /// <summary>
    /// Zeros the countdown so GetAdsWaitComplete reports true at once. It neither cancels a running
    /// AdsTimer nor refreshes the sprite and labels; StopTimer does both.
    /// </summary>
    public void SetResetTime()
    {
        adsTargetMinute = 0;
        adsTargetSecond = 0;
    }

    /// <summary>
    /// Starts the countdown without the server refresh that RunTimer does and switches both labels
    /// on. It leaves response as it is, so a callback set by an earlier RunTimer still fires here.
    /// </summary>
    public void RunTimerResurrection(string type, UILabel targetNameLabel, UILabel targetRemainLabel, UISprite targetImage)
    {
        adsTargetType = type;

        adsTargetNameLabel = targetNameLabel;
        if (adsTargetNameLabel != null)
        { 
            adsTargetNameLabel.gameObject.SetActive(true);
        }

        adsTargetRemainLabel = targetRemainLabel;
        if (adsTargetRemainLabel != null)
        {
            adsTargetRemainLabel.gameObject.SetActive(true);
        }

        adsTargetImage = targetImage;

        SetTimer();
    }

    /// <summary>
    /// Refreshes the user's coins from the server first, and SetTimer runs only when that reply is
    /// RET_OK. A null callBack keeps any pending response instead of clearing it. Unlike
    /// RunTimerResurrection, this leaves the labels' active state alone.
    /// </summary>
    public void RunTimer(string type, UILabel targetNameLabel, UILabel targetRemainLabel, UISprite targetImage = null, System.Action callBack = null)
    {
        if (callBack != null)
        {
            this.response = callBack;
        }
        adsTargetType = type;

        adsTargetNameLabel      = targetNameLabel;
        adsTargetRemainLabel    = targetRemainLabel;
        adsTargetImage          = targetImage;

        GoodsInfoFlush();
    }

    /// <summary>
    /// Prefers the remain label's text, which may include an hour part. Without a label it builds
    /// mm:ss from the fields, so minute 5 and second 7 give 05:07.
    /// </summary>
    public string GetCurrentTime()
    {
        if (adsTargetRemainLabel != null)
        {
            return adsTargetRemainLabel.text;
        }

        return string.Format((adsTargetMinute >= 10 ? "{0}" : "0{0}") + ":" + (adsTargetSecond >= 10 ? "{1}" : "0{1}"), adsTargetMinute, adsTargetSecond);
    }

    private void GoodsInfoFlush()
    {
        Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
    }

    private void GoodsFlushComplete(string ret_code, string data)
    {
        // Only RET_OK moves on to SetTimer; any failure other than E_NO_USER leaves the countdown
        // and the pending response as they were.
        if (ret_code == "RET_OK")
        {
            SetTimer();
        }
        else if (data == "E_NO_USER")
        {
            // With no user on the server, a single-button popup opens, and its button sends the UI
            // back to the title through NotCharacter.
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotCharacter, null, 0, 13000103, string.Empty, string.Empty);
        }
    }

    private void SetTimer()
    {
        AdsInit();

        // A content type missing from the list, or one whose time fails to parse, yields 0 and so
        // puts the timer in the ready state.
        int remainSecond = GetRemainTime(adsTargetType);

        if (remainSecond == 0)
        {
            adsTargetMinute = 0;
            adsTargetSecond = 0;
        }
        else
        {
            // adsRemainSecond keeps the value the timer was set with; it is not lowered per tick.
            adsRemainSecond = remainSecond;
            adsTargetMinute = Singleton<NGUIHelper>.instance.GetMinuteFromSecond(remainSecond);
            int oneMinuteSecond = Singleton<NGUIHelper>.instance.GetSecondFromMinute(adsTargetMinute);
            // For example 3725 s gives 62 minutes and 5 seconds, and the label block below then
            // shows 1 hour and 02 minutes.
            adsTargetSecond = remainSecond - oneMinuteSecond;
        }

        // The hour field always gets one leading zero, which fits single-digit hours: 3725 s shows
        // as 01:02:05.
        if (adsTargetRemainLabel != null)
        {
            int hour = Singleton<NGUIHelper>.instance.GetHourFromSecond(remainSecond);
            if (hour > 0)
            {
                int labelMinute = adsTargetMinute - (hour * 60);
                adsTargetRemainLabel.text = string.Format("0{0}:" + (labelMinute >= 10 ? "{1}" : "0{1}") + ":" + (adsTargetSecond >= 10 ? "{2}" : "0{2}"), hour, labelMinute, adsTargetSecond);
            }
            else
            {
                adsTargetRemainLabel.text = string.Format((adsTargetMinute >= 10 ? "{0}" : "0{0}") + ":" + (adsTargetSecond >= 10 ? "{1}" : "0{1}"), adsTargetMinute, adsTargetSecond);
            }
        }

        // AdsCompleteConfirm runs before response, so the callback sees the sprite, colors and
        // ticking already matching the new time.
        AdsCompleteConfirm();

        if (response != null)
        {
            response();
            response = null;
        }
    }

    private void NotCharacter(GameObject go)
    {
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);
    }

    /// <summary>
    /// Unlike SetResetTime, this also cancels the per-second tick and switches the sprite and
    /// labels to the active look.
    /// </summary>
    public void StopTimer()
    {
        adsTargetMinute = 0;
        adsTargetSecond = 0;

        CancelInvoke("AdsTimer");
        AdsCompleteConfirm();
    }

    /// <summary>
    /// The type argument is not read; the single shared minute and second pair decides, whichever
    /// type was set last.
    /// </summary>
    public bool GetAdsWaitComplete(string type)
    {
        if (adsTargetMinute == 0 && adsTargetSecond == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first matching entry whose remain_time parses, so "120" gives 120. A match that
    /// fails to parse does not stop the scan, so a later match can still supply the value; if none
    /// does, the result is 0.
    /// </summary>
    private int GetRemainTime(string type)
    {
        int remainSecond = 0;
        NetworkPacketProtocol.CFreeContentsTime[] freeContentsTimes = UnitySingleton<NetworkTableHelper>.instance.GetFreeContentsTimes();

        for (int i = 0; i < freeContentsTimes.Length; i++)
        {
            if (freeContentsTimes[i].contents_type == type)
            {
                try
                {
                    return int.Parse(freeContentsTimes[i].remain_time);
                }
                catch
                {
                    remainSecond = 0;
                }
            }
        }

        return remainSecond;
    }

    /// <summary>
    /// Counts down one second per call, borrowing from the minute: 2:00 becomes 1:59 and 1:00
    /// becomes 0:59. The minute is clamped at 0, so the ticks must stop at 0:00, which the
    /// AdsCompleteConfirm call at the end does.
    /// </summary>
    private void AdsTimer()
    {
        int toSecond = adsTargetSecond - 1;
        if (toSecond >= 0)
        {
            adsTargetSecond = toSecond;
        }
        else
        {
            adsTargetSecond = 59;
            int toMinute = adsTargetMinute - 1;
            if (toMinute >= 0)
            {
                adsTargetMinute = toMinute;
            }
            else
            {
                adsTargetMinute = 0;
            }
        }


        if (adsTargetRemainLabel != null)
        {
            // The hour comes from the remaining minutes, so it counts down with the ticks.
            int hour = adsTargetMinute / 60;
            if (hour > 0)
            {
                int labelMinute = adsTargetMinute - (hour * 60);
                adsTargetRemainLabel.text = string.Format("0{0}:" + (labelMinute >= 10 ? "{1}" : "0{1}") + ":" + (adsTargetSecond >= 10 ? "{2}" : "0{2}"), hour, labelMinute, adsTargetSecond); 
            }
            else
            {
                adsTargetRemainLabel.text = string.Format((adsTargetMinute >= 10 ? "{0}" : "0{0}") + ":" + (adsTargetSecond >= 10 ? "{1}" : "0{1}"), adsTargetMinute, adsTargetSecond);
            }
        }

        AdsCompleteConfirm();
    }

    /// <summary>
    /// Only types 1 and 2 change the sprite. Type 4 maps to an empty name and type 3 or any other
    /// type has no case, and an empty name leaves the current sprite in place.
    /// </summary>
    private void ChangeAdsImage(LANVAREX.AdvertisingActivateType activeType)
    {
        string imageName = string.Empty;
        switch (activeType)
        {
            case LANVAREX.AdvertisingActivateType.Active:

                switch (adsTargetType)
                {
                    case "1":
                        imageName = "material_ad_button_2";
                        break;
                    case "2":
                        imageName = "button_brown_w188";
                        break;
                    case "4":
                        imageName = string.Empty;
                        break;
                }
                break;
            case LANVAREX.AdvertisingActivateType.DeActive:

                switch (adsTargetType)
                {
                    case "1":
                        imageName = "material_ad_button_1";
                        break;
                    case "2":
                        imageName = "button_unable_h188";
                        break;
                    case "4":
                        imageName = string.Empty;
                        break;
                }
                break;
        }
        
        if (adsTargetImage != null && imageName != string.Empty)
        {
            adsTargetImage.spriteName = imageName;
        }
    }

    /// <summary>
    /// Type 1 sets a plain color on the remain label, while types 2 to 4 set the name label's
    /// gradient. Nothing is applied unless the name label exists, even for type 1's remain-label
    /// color.
    /// </summary>
    private void ChangeAdsLabel(LANVAREX.AdvertisingActivateType activeType)
    {
        LANVAREX.AdvertisingLabelColorType labelColorType   = LANVAREX.AdvertisingLabelColorType.None;
        Color labelColorBase = Color.white;
        Color labelColorGradientTop = Color.white;
        Color labelColorGradientBottom = Color.white;

        switch (activeType)
        {
            case LANVAREX.AdvertisingActivateType.Active:

                switch (adsTargetType)
                {
                    case "1":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.BaseColor;
                        labelColorBase = CustomColor.NguiAdsActiveGachaBaseColor;
                        break;
                    case "2":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.GradientColor;
                        labelColorGradientTop = CustomColor.NguiAdsActiveTopColor;
                        labelColorGradientBottom = CustomColor.NguiAdsActiveBottomColor;
                        break;
                    case "3":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.GradientColor;
                        labelColorGradientTop = CustomColor.NguiAdsActiveTopColor;
                        labelColorGradientBottom = CustomColor.NguiAdsActiveBottomColor;
                        break;
                    case "4":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.GradientColor;
                        labelColorGradientTop = CustomColor.NguiAdsActiveTopColor;
                        labelColorGradientBottom = CustomColor.NguiAdsActiveBottomColor;
                        break;
                }
                break;
            case LANVAREX.AdvertisingActivateType.DeActive:

                switch (adsTargetType)
                {
                    case "1":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.BaseColor;
                        labelColorBase = Color.white;
                        break;
                    case "2":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.GradientColor;
                        labelColorGradientTop = CustomColor.NguiAdsDeActiveTopColor;
                        labelColorGradientBottom = CustomColor.NguiAdsDeActiveBottomColor;
                        break;
                    case "3":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.GradientColor;
                        labelColorGradientTop = CustomColor.NguiAdsDeActiveTopColor;
                        labelColorGradientBottom = CustomColor.NguiAdsDeActiveBottomColor;
                        break;
                    case "4":
                        labelColorType = LANVAREX.AdvertisingLabelColorType.GradientColor;
                        labelColorGradientTop = CustomColor.NguiAdsDeActiveTopColor;
                        labelColorGradientBottom = CustomColor.NguiAdsDeActiveBottomColor;
                        break;
                }
                break;
        }

        if (adsTargetNameLabel != null)
        {
            switch (labelColorType)
            {
                case LANVAREX.AdvertisingLabelColorType.BaseColor:
                    if (adsTargetRemainLabel != null)
                    {
                        adsTargetRemainLabel.color = labelColorBase;
                    }
                    break;
                case LANVAREX.AdvertisingLabelColorType.GradientColor:
                    if (adsTargetNameLabel != null)
                    {
                        adsTargetNameLabel.gradientTop = labelColorGradientTop;
                        adsTargetNameLabel.gradientBottom = labelColorGradientBottom;
                    }
                    break;
                case LANVAREX.AdvertisingLabelColorType.BaseGradientColor:
                    if (adsTargetNameLabel != null)
                    {
                        adsTargetNameLabel.color = labelColorBase;
                        adsTargetNameLabel.gradientTop = labelColorGradientTop;
                        adsTargetNameLabel.gradientBottom = labelColorGradientBottom;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The IsInvoking check keeps at most one repeating AdsTimer; a second InvokeRepeating would
    /// make the countdown drop two seconds every second. The first tick comes one second after
    /// starting.
    /// </summary>
    private void AdsCompleteConfirm()
    {
        if (UnitySingleton<UnityAdsController>.instance.GetAdsWaitComplete(adsTargetType))
        {
            ChangeAdsImage(LANVAREX.AdvertisingActivateType.Active);
            ChangeAdsLabel(LANVAREX.AdvertisingActivateType.Active);
            CancelInvoke("AdsTimer");
        }
        else
        {
            ChangeAdsImage(LANVAREX.AdvertisingActivateType.DeActive);
            ChangeAdsLabel(LANVAREX.AdvertisingActivateType.DeActive);
            if (!IsInvoking("AdsTimer"))
            {
                InvokeRepeating("AdsTimer", 1, 1);
            }
        }
    }

    /// <summary>
    /// The previous result handler is dropped first, so only the handler given to this call is
    /// notified. Early outcomes are reported too: READYING when no ad is ready, SHOWING when one is
    /// already playing, and a popup with the remaining time when the countdown has not reached
    /// zero.
    /// </summary>
    public void ShowAdvertising(System.Action<AdsCallBackType> callBack = null)
    {
        AdsInit();

        ShowAdsCompleteCallBack = null;
        if (callBack != null)
        { 
            ShowAdsCompleteCallBack = callBack;
        }

        if (Advertisement.IsReady())
        {
            if (Advertisement.isShowing)
            {
                if (ShowAdsCompleteCallBack != null)
                {
                    ShowAdsCompleteCallBack(AdsCallBackType.SHOWING);
                }

                Debug.LogError("Unity Ads is Showing");
                return;
            }
            else
            {
                if (UnitySingleton<UnityAdsController>.instance.GetAdsWaitComplete(adsTargetType))
                {
                    ShowOptions options = new ShowOptions();
                    // The result is compared by its name, so only Finished counts; Skipped and
                    // Failed both report NOFINISHED.
                    options.resultCallback = result =>
                    {
                        if (ShowAdsCompleteCallBack != null)
                        {
                            if (result.ToString() == "Finished")
                            {
                                ShowAdsCompleteCallBack(AdsCallBackType.FINISHED);
                            }
                            else
                            {
                                ShowAdsCompleteCallBack(AdsCallBackType.NOFINISHED);
                            }
                        }
                    };
                    Advertisement.Show(null, options);
                }
                else
                {
                    // Closing this popup reports NOFINISHED through NoFinishedOk.
                    UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NoFinishedOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13001520), UnitySingleton<UnityAdsController>.instance.GetCurrentTime()), string.Empty, string.Empty);
                }
            }
        }
        else
        {
            if (ShowAdsCompleteCallBack != null)
            {
                ShowAdsCompleteCallBack(AdsCallBackType.READYING);
            }

            Debug.LogError("Unity Ads is Not Ready");
            return;
        }
    }

    private void NoFinishedOk(GameObject go)
    {
        if (ShowAdsCompleteCallBack != null)
        {
            ShowAdsCompleteCallBack(AdsCallBackType.NOFINISHED);
        }
    }

    private void OnApplicationFocus(bool isFocus)
    {
        // Runs only when focus returns after the all-clear key is stored as 1, and only while the
        // cash shop or equip-pick panel is active in the lobby or stage select, or a popup panel
        // is active in the main game. It then refreshes coins and, on success, the countdown.
        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1 && isFocus)
        {
            bool isUpdate = false;
       
            if (UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_LOBBY || UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_STAGESELECT)
            {
                Transform CashShop = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CASH_SHOP_PANEL);
                Transform EquipPick = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.EQUIPPICK_PANEL);

                if (CashShop != null || EquipPick != null)
                {
                    // When a cash shop panel is returned, only its active flag counts; the
                    // equip-pick panel is checked only if no cash shop panel was found.
                    if (CashShop != null)
                    {
                        if (CashShop.gameObject.activeSelf)
                        {
                            isUpdate = true;
                        }
                    }
                    else if (EquipPick != null)
                    {
                        if (EquipPick.gameObject.activeSelf)
                        {
                            isUpdate = true;
                        }
                    }
                }

            }
            else if (UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_MAINGAME)
            {
                Transform tfPopup = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.POPUP_PANEL);
                if (tfPopup != null)
                {
                    if (tfPopup.gameObject.activeSelf)
                    {
                        isUpdate = true;
                    }
                }
            }

            if (isUpdate)
            {
                GoodsInfoFlush();
            }
        }
    }

}

/*
 * Runs the options popup. It shows the account index and game version, restores the two volume
 * scroll bars and saves them back as they move, and sends the other buttons to device change,
 * notice web views and further panels. On each enable it scales the panel in, syncs the push
 * toggle with saved prefs and the push tag, and fetches a switch file from the CDN that decides
 * whether the space-create button appears. The panel stays transparent until that fetch succeeds.
 * Opening the space-create page sets a flag; when the app next regains focus, that flag triggers a
 * message-list refresh used to light the postbox new mark.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 옵션 팝업.
/// </summary>
public class UIOptionPanel : UIPanelBase
{
    // 클로즈 버튼.
    public UIButton		popupCloseBtn;

    // BGS.
    public UIScrollBar	bgSoundScrollBar;

    // SFX.
    public UIScrollBar	sfxVoiceSoundScrollBar;

    /// <summary>
    /// Root that OnEnable scales in; when it is unassigned the panel appears without the scale
    /// tween.
    /// </summary>
    public TweenScale	tweenScaleRoot;

    // 유저 조각모음 인덱스.
    public UILabel		userIdx;

    // 게임 버전.
    public UILabel gameVersion;

    // 휴대폰 교체 서비스 버튼.
    public GameObject phoneChangeButton;

    // QA 버튼.
    public GameObject QAButton;

    // Facebook...
    public GameObject facebookButton;

    // 약관버튼.
    public GameObject manualButton;

    // Lobi...
    public GameObject lobiButton;

	/// <summary>
	/// Toggle object whose child named Checker is shown while push notifications are on; it reads
	/// and writes the PushNotificationSwitch pref.
	/// </summary>
	public GameObject pushNotification;

    /// <summary>
    /// Shown only when the CDN switch file reports On; OnDisable hides it again, so each enable
    /// decides anew.
    /// </summary>
    public GameObject spaceCreateButton;

    // 코드 입력 버튼.
    public GameObject codeInputButton;

    public UILabel phoneChangeLabel;
    public UILabel QALabel;
    public UILabel facebookLabel;
    public UILabel manualLabel;
    public UILabel lobiLabel;
    public UILabel spaceCreateLabel;

    /// <summary>
    /// Set when the space-create page is opened from this panel and cleared on the next focus gain,
    /// so the message list is refreshed once after the user comes back.
    /// </summary>
    private bool isSpaceCreatePageOpen;

    void OnEnable()
    {
        // The panel starts fully transparent and is made visible only after the switch file loads
        // in SpaceCreateSwitchStateConfirm; on a failed load it stays at alpha 0 behind the retry
        // popup.
        GetComponent<UIPanel>().alpha = 0.0f;
        if (tweenScaleRoot != null)
        {
            // Scale grows from half size to 1.05 over 0.2 seconds; z is 0 in both vectors because
            // they are built only from right and up.
            var fromScale = Vector3.right*0.5f + Vector3.up*0.5f;
            var toScale = Vector3.right*1.05f + Vector3.up*1.05f;
            float duration = 0.2f;

            NGUIHelper.SetTweenScale( tweenScaleRoot, fromScale, toScale, duration);
        }

        // Find returns null when there is no child named Checker, and then the push state is
        // neither read nor sent as a tag.
        var pushNotificationChecker = pushNotification.transform.Find("Checker");

		if (pushNotificationChecker)
		{
			// On the first ever open, push defaults to on; the First flag makes later opens follow
			// the saved switch instead.
			if (!CustomPlayerPrefs.GetBoolData("PushNotificationSwitchFirst"))
			{
				GrowthPush.SetTag("PushSwitch", "On");
				CustomPlayerPrefs.SetBool("PushNotificationSwitchFirst", true);
                CustomPlayerPrefs.SetBool("PushNotificationSwitch", true);
				pushNotificationChecker.transform.gameObject.SetActive(true);
			}
			else
			{
				// Later opens re-send the saved state as the PushSwitch tag and mirror it on the
				// checker.
				if (CustomPlayerPrefs.GetBoolData("PushNotificationSwitch"))
				{
					GrowthPush.SetTag("PushSwitch", "On");
					pushNotificationChecker.transform.gameObject.SetActive(true);
				}
				else
				{
					GrowthPush.SetTag("PushSwitch", "Off");
					pushNotificationChecker.transform.gameObject.SetActive(false);
				}
			}
		}

        // Started by name, so RequestOk can restart it the same way.
        StartCoroutine("SpaceCreateSwitchStateConfirm");
    }

    void OnDisable()
    {
        // Hidden and stripped of its click handler on every disable; the next OnEnable fetch turns
        // it back on only if the switch is still On.
        spaceCreateButton.SetActive(false);
        UIEventListener.ReleaseListener(spaceCreateButton);
    }

    IEnumerator SpaceCreateSwitchStateConfirm()
    {
        // A small loading panel covers the request, and both result branches hide it before going
        // on.
        var littleLoadingPaenl = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL) as UILittleLoadingPanel;
        littleLoadingPaenl.SetDeepBlackActive(false);

        // The switch file is read from the CDN base, plus the file path, plus patches/.
        var cdnPath = UnitySingleton<NetworkTableHelper>.instance.GetCDNUrl() +
                      LANVAREX.NetworkCDNUrl.FileUrl + "patches/";

        WWW www = new WWW(cdnPath + "ThumEventSwitch.txt");

        yield return www;

        if (www.isDone)
        {
            if (www.error != null)
            {
                UnitySingleton<UIManager>.instance.LoadingPanelHide();
                // On a load error a two-button popup is shown whose OK runs RequestOk to fetch
                // again; the popup depth is raised to 10001 here and set back to 10000 by
                // RequestOk.
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, RequestOk, null, 0, 13001570);
                UnitySingleton<PopupController>.instance.SetDepth(10001);
            }
            else
            {
                UnitySingleton<UIManager>.instance.LoadingPanelHide();

                // The trimmed response body is parsed as JSON. Only the Collaboration value of its
                // row is used, and any value other than exactly On hides the button.
                var eventSwitch = XJsonHelper.Deserialize<AssetBundleJson.EventSwitchOriginal>(www.text.Trim());

                var spaceCreateSwitchState = eventSwitch.rows.row.Collaboration;

                if (spaceCreateSwitchState == "On")
                {
                    spaceCreateButton.SetActive(true);
                    UIEventListener.Get(spaceCreateButton).onClick = SpaceCreateShowUrl;
                }
                else
                {
                    spaceCreateButton.SetActive(false);
                    UIEventListener.ReleaseListener(spaceCreateButton);
                }

                GetComponent<UIPanel>().alpha = 1.0f;
            }
        }
    }

    void RequestOk(GameObject go)
    {
        UnitySingleton<PopupController>.instance.SetDepth(10000);
        StartCoroutine("SpaceCreateSwitchStateConfirm");
    }

    /// <summary>
    /// Popup close event.
    /// </summary>
    /// <param name="go">Go.</param>
    protected override void PopupClose(GameObject go)
	{
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// Init fills the labels, wires the buttons and loads the saved volumes; these handlers
		// stay attached while the panel lives, unlike the space-create listener.
		userIdx.text = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx);
        gameVersion.text = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion);

		UIEventListener.Get(popupCloseBtn.gameObject).onClick = ClosePopup;

        UIEventListener.Get(phoneChangeButton.gameObject).onClick = PhoneChange;
		UIEventListener.Get(lobiButton.gameObject).onClick = LobiOpen;
		UIEventListener.Get(facebookButton.gameObject).onClick = FaceBookConnect;
		UIEventListener.Get(codeInputButton.gameObject).onClick = CodeInput;
		UIEventListener.Get(QAButton.gameObject).onClick = CustomerCenter;
        UIEventListener.Get(manualButton.gameObject).onClick = PromisePossible;

        // The listener sits on the toggle object itself, so the object passed to the handler is
        // the one whose Checker child is flipped.
        UIEventListener.Get(pushNotification).onClick = PushNotificiationClicked;

		// The scroll bars start from the same pref keys that BGSoundTrigger and
		// SFXVoiceSoundTrigger write.
		bgSoundScrollBar.value = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
		sfxVoiceSoundScrollBar.value = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.SFXVOICE);
	}

	private void ClosePopup(GameObject go)
	{
		AnimationEndSuccess();
	}

    private void PushNotificiationClicked(GameObject go)
    {
		// The new state comes from the checker's own visibility, not from prefs. For example, a
		// visible checker is hidden, the switch is saved as false and the tag is set to Off.
		var pushNotificationChecker = go.transform.Find("Checker");

		if (pushNotificationChecker)
		{
			if (pushNotificationChecker.gameObject.activeSelf)
			{
				CustomPlayerPrefs.SetBool("PushNotificationSwitch", false);

				GrowthPush.SetTag("PushSwitch", "Off");
				pushNotificationChecker.transform.gameObject.SetActive(false);
			}
			else
			{
				CustomPlayerPrefs.SetBool("PushNotificationSwitch", true);
				GrowthPush.SetTag("PushSwitch", "On");
				pushNotificationChecker.transform.gameObject.SetActive(true);
			}
		}
    }

    void PhoneChange(GameObject go)
    {
        // Nothing happens while the device change panel is already active, so repeated taps do not
        // open it twice.
        if (UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.DEVICE_CHANGE_PANEL))
        {
            return;
        }

        // When either saved login flag is set, a single-button notice is shown instead of the
        // device change panel.
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.facebookLoginState) ||
            CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginFacebook)
           )
        {

            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, null, null, 0, 13001434);
        }
        else
        {
            UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.DEVICE_CHANGE_PANEL);
        }
    }

    /// <summary>
    /// Lobis the open.
    /// </summary>
    /// <param name="go">Go.</param>
    private void LobiOpen(GameObject go)
	{
		officialCommunityHandler();
	}

    /// <summary>
    /// Officials the community handler.
    /// </summary>
	public void officialCommunityHandler()
    {
		SangokushirushAndroid.instance.OpenOfficialCommunity_android();
    }


    /// <summary>
    /// Fs the ce book connect.
    /// </summary>
    /// <param name="go">Go.</param>
    private void FaceBookConnect(GameObject go)
    {
        if (UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.FACEBOOK_CONNECT_PANEL))
        {
			return;
        }

		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.FACEBOOK_CONNECT_PANEL);
    }

	/// <summary>
	/// Codes the input.
	/// </summary>
	/// <param name="go">Go.</param>
    private void CodeInput(UnityEngine.GameObject go)
    {
		if (UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CODE_INPUT_PANEL))
		{
			return;
		}

		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CODE_INPUT_PANEL);
    }

	/// <summary>
	/// Customers the center.
	/// </summary>
	/// <param name="go">Go.</param>
	private void CustomerCenter(GameObject go)
	{
        if (UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.NOTICE_PANEL))
        {
            return;
        }

		// The nickname is stored Base64-encoded in prefs and is decoded before it and the user
		// index are added to the customer URL query.
		string userNick = EDCrypt.DecodeBase64Str(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.nick_name));
		string userIdx = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx);

		UIPanelBase windowPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL);

		// The result of ShowPanel is checked for null and for being a UINoticePanel before the web
		// view is opened.
		if (windowPanel)
		{
			UINoticePanel noticeWindow = windowPanel as UINoticePanel;
			if (noticeWindow)
			{
                noticeWindow.ShowWebView(UINoticePanel.NoticeWindowType.CustomerCenter, LANVAREX.NetworkEventUrl.CustomerUrl + "?user_idx=" + userIdx + "&user_nick=" + userNick);
			}
		}
	}

    private void PromisePossible(GameObject go)
    {
        if (UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.NOTICE_PANEL))
        {
            return;
        }

        UIPanelBase windowPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL);

        if (windowPanel)
        {
            UINoticePanel noticeWindow = windowPanel as UINoticePanel;
            if (noticeWindow)
            {
                noticeWindow.ShowWebView(UINoticePanel.NoticeWindowType.Promise, LANVAREX.NetworkEventUrl.PromiseUrl);
            }
        }
    }

	/// <summary>
	/// Bs the gs tigger.
	/// </summary>
	public void BGSoundTrigger()
	{
		if (bgSoundScrollBar != null)
		{
			// The scroll value is saved first and then read back from prefs to set the music
			// volume. When no music object exists, only the save happens.
			CustomPlayerPrefs.SetFloatData(LANVAREX.DataKey.BGM, bgSoundScrollBar.value);

			if (UnitySingleton<AudioManager>.instance.bgmSoundObj != null)
			{
				UnitySingleton<AudioManager>.instance.bgmSoundObj.volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.BGM);
			}
		}
	}

	public void SFXVoiceSoundTrigger()
	{
		if (sfxVoiceSoundScrollBar != null)
		{
			// Every object already in the sound list gets the saved value; sounds added to the
			// list later are not touched here.
			CustomPlayerPrefs.SetFloatData(LANVAREX.DataKey.SFXVOICE, sfxVoiceSoundScrollBar.value);

			if (UnitySingleton<AudioManager>.instance.souundObjectList != null)
			{
				if (UnitySingleton<AudioManager>.instance.souundObjectList.Count > 0)
				{
					for (int i = 0; i < UnitySingleton<AudioManager>.instance.souundObjectList.Count; i++)
					{
						UnitySingleton<AudioManager>.instance.souundObjectList[i].volume = CustomPlayerPrefs.GetFloatData(LANVAREX.DataKey.SFXVOICE);
					}
				}
			}
		}
    }

    private void SpaceCreateShowUrl(GameObject go)
    {
        // Marks that an external page is about to open, so OnApplicationFocus refreshes messages
        // on return.
        isSpaceCreatePageOpen = true;

        var windowPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL);

        if (windowPanel)
        {
            var noticeWindow = windowPanel as UINoticePanel;
            if (noticeWindow)
            {
                noticeWindow.ShowWebView(UINoticePanel.NoticeWindowType.Notice_Lobby, GetUrl());
            }
        }
    }

    private string GetUrl()
    {
        var userKey = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_key);
        var tbToken = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.tb_token);
        var tmpString = "YOUR_SIGNATURE_SALT";

        // The c parameter is the SHA-1 of user key, token and a fixed string joined with no
        // separator; for key abc and token xyz, the hashed input starts with abcxyz. The token is
        // also sent on its own as t, with the user index and session key.
        string shaString = EDCrypt.EncryptedSha1(string.Format("{0}{1}{2}", userKey, tbToken, tmpString));

        string url = LANVAREX.NetworkEventUrl.spaceCreateSupportUrl + "?user_idx=" +
                      CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx) +
                      "&session_key=" +
                      CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key) + 
                      "&t="+
                      CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.tb_token) +
                      "&c=" +
                      shaString;

        return url;
    }

    void OnApplicationFocus(bool isFocus)
    {
        // Acts only on a focus gain after the page was opened; clearing the flag first keeps later
        // focus changes from repeating the request.
        if (isFocus && isSpaceCreatePageOpen)
        {
            isSpaceCreatePageOpen = false;
            Singleton<NetworkTableController>.instance.UserMessageList(UserMessageListCallBack);
        }
    }

    void UserMessageListCallBack(string ret_code, string data)
    {
		if (ret_code == "RET_OK")
		{
            for (int i = 0; i < UnitySingleton<NetworkTableHelper>.instance.GetMessages().Count; i++)
			{
                NetworkPacketProtocol.CMessageList _msg = UnitySingleton<NetworkTableHelper>.instance.GetMessages()[i];

                // A message in state 0 counts as new. One such message is enough to set the saved
                // new flag and show the postbox mark, so the loop stops at the first.
                if (_msg.state == "0")
				{
                    UnitySingleton<NewMarkController>.instance.SetNewMarkKey(LANVAREX.DataKey.MsgNew, true);
					UnitySingleton<NewMarkController>.instance.NewMark(NewMarkController.NewMarkType.POSTBOX, true);
					break;
				}
			}
		}
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

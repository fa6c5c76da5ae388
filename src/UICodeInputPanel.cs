/*
 * Opens web pages where the user enters a coupon code or an invite code. Each button hides the
 * popup's black backdrop and opens the notice panel's web view with a URL carrying the user index,
 * session key, token and a SHA-1 checksum, all read from CustomPlayerPrefs. When the web view
 * closes, the backdrop comes back. When the app regains focus after a page was opened, the message
 * list is refreshed and the postbox new mark is set if an unread message exists.
 */
using System;
using UnityEngine;

public class UICodeInputPanel : UIPanelBase
{
	public UILabel title;

	public UILabel info;

	public GameObject icon;

	public GameObject popupCloseBtn;

	public GameObject recommendCodeInputButton;

	public UILabel recommendCodeInputLabel;

	public GameObject serialCodeInputButton;

	public UILabel serialCodeInputLabel;

	private bool isCodeInputPageOpen;

	public UICodeInputPanel()
	{
	}

	protected override void PopupClose(GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
		UnitySingleton<DataManager>.instance.SetText(this.title, 13001424);
		UnitySingleton<DataManager>.instance.SetText(this.info, 13001389);
		UnitySingleton<DataManager>.instance.SetText(this.recommendCodeInputLabel, 13001390);
		UnitySingleton<DataManager>.instance.SetText(this.serialCodeInputLabel, 13001391);
		UIEventListener.Get(this.popupCloseBtn).onClick = new UIEventListener.VoidDelegate(this.PopupCloseBtnClicked);
		UIEventListener.Get(this.serialCodeInputButton).onClick = new UIEventListener.VoidDelegate(this.CouponInputButtonClicked);
		UIEventListener.Get(this.recommendCodeInputButton).onClick = new UIEventListener.VoidDelegate(this.InviteCodeInputButtonClicked);
	}

	public override void Init()
	{
		base.Init();
	}

	private void PopupCloseBtnClicked(GameObject go)
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// SHA-1 of user_key, tb_token and a constant string joined with no separator.
	/// </summary>
	private string GetCheckSum()
	{
		string stringData = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_key);
		string str = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.tb_token);
		string str1 = EDCrypt.EncryptedSha1(string.Format("{0}{1}{2}", stringData, str, "CHECKSUM_SALT_PLACEHOLDER"));
		return str1;
	}

	private string GetUrl(UICodeInputPanel.UrlType urlType)
	{
		string checkSum = this.GetCheckSum();
		string baseUrl = string.Empty;
        string url = string.Empty;
		// An unmatched type leaves baseUrl empty, so the URL then starts with "?".
		switch (urlType)
		{
			case UICodeInputPanel.UrlType.CouponCodeInput:
			{
                baseUrl = LANVAREX.NetworkEventUrl.CouponInputUrl;
                break;
			}
		    case UICodeInputPanel.UrlType.InviteCodeInput:
		    {
				baseUrl = LANVAREX.NetworkEventUrl.InviteCodeInputUrl;
				break;
			}
			default:
			{
                break;
			}
		}
		string userIdx = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx);
		string sessionKey = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key);
		string token = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.tb_token);
		// The URL is the base URL followed by "?user_idx=…&session_key=…&t=…&c=…", with each value
		// inserted as read.
		url = string.Concat(new string[] { baseUrl, "?user_idx=", userIdx, "&session_key=", sessionKey, "&t=", token, "&c=", checkSum });
		return url;
	}

	private void ShowUrl(UICodeInputPanel.UrlType urlType)
	{
		string url = this.GetUrl(urlType);
		// Set before the web view opens; OnApplicationFocus uses it to refresh only after a code
		// page was shown.
		this.isCodeInputPageOpen = true;
		UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL, false);
		if (panel)
		{
			UINoticePanel noticePanel = panel as UINoticePanel;
			if (noticePanel)
			{
				noticePanel.ShowWebView(UINoticePanel.NoticeWindowType.CodeInput, url, new Action(this.NoticePanelClosed), null);
			}
		}
	}

	private void NoticePanelClosed()
	{
		base.popUpBlackTexture.SetActive(true);
	}

	private void CouponInputButtonClicked(GameObject go)
	{
		base.popUpBlackTexture.SetActive(false);
		this.ShowUrl(UICodeInputPanel.UrlType.CouponCodeInput);
	}

	private void InviteCodeInputButtonClicked(GameObject go)
	{
		base.popUpBlackTexture.SetActive(false);
		this.ShowUrl(UICodeInputPanel.UrlType.InviteCodeInput);
	}

	private void OnApplicationFocus(bool isFocus)
	{
		if (isFocus && this.isCodeInputPageOpen)
		{
			// Cleared first so that one opened page causes only one refresh.
			this.isCodeInputPageOpen = false;
			Singleton<NetworkTableController>.instance.UserMessageList(new Action<string, string>(this.UserMessageListCallBack));
		}
	}

	private void UserMessageListCallBack(string ret_code, string data)
	{
		if (ret_code == "RET_OK")
		{
			for (int i = 0; i < UnitySingleton<NetworkTableHelper>.instance.GetMessages().Count; i++)
			{
				NetworkPacketProtocol.CMessageList item = UnitySingleton<NetworkTableHelper>.instance.GetMessages()[i];
				// State "0" counts as unread. The first match sets both new marks and ends the
				// loop.
				if (item.state == "0")
				{
					UnitySingleton<NewMarkController>.instance.SetNewMarkKey(LANVAREX.DataKey.MsgNew, true);
					UnitySingleton<NewMarkController>.instance.NewMark(NewMarkController.NewMarkType.POSTBOX, true);
					break;
				}
			}
		}
	}

	private void NetworkErrorCancel(GameObject go)
	{
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	private enum UrlType
	{
		CouponCodeInput,
		InviteCodeInput
	}
}

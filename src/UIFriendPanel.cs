/*
 * Runs a friend panel with four tabs: the friend list, recommended users and ID search, social
 * sharing, and received invitations. OnEnable builds a fixed pool of row items under a grid. Each
 * tab's network callback fills the rows from index 0, hides the rest, then decides whether
 * dragging is enabled. The social buttons lead to a shared confirmation popup through
 * socialClickedButtonState, or start the Facebook flow directly. A command class at the end
 * refreshes a goods panel when it is executed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class UIFriendPanel : UIPanelBase
{
	/// <summary>
	/// Names of child objects looked up under each tab button: the selection highlight and the
	/// caption label.
	/// </summary>
	private const string friendSelect = "Friend_Select";
	private const string friendLabel = "Friend_Label";

	/// <summary>
	/// Number of pooled rows, read from stored data on every enable. Rows exist only up to this
	/// count, and the callbacks fill them by index.
	/// </summary>
	private int friendShowMax;

	public GameObject closeButton;

	public GameObject friendList;
	public GameObject friendListAction;
	public UILabel friendListLabel;
	public UILabel friendListNotice;

	public GameObject friendAdd;
	public GameObject friendAddAction;
	public UILabel friendAddLabel;

	public GameObject friendSocial;
	public GameObject friendSocialAction;
	public UILabel friendSocialLabel;
	public UILabel friendSocialInfoNotice;
	public UILabel friendSocialNotice;

	public GameObject socialFacebookButton;
	public GameObject socialTwitterButton;
	public GameObject socialLineButton;

	public GameObject friendAccept;
	public GameObject friendAcceptAction;
	public UILabel friendAcceptLabel;
	public UILabel friendAcceptNotice;

	public UIGrid friendGrid;

	public UIButton friendAddListFlushButton;
	public UILabel friendAddListFlushButtonLabel;
	public UIButton friendIDSearchButton;
	public UILabel friendIDLabel;
	public UILabel friendIDSearchLabel;

	public GameObject socialPopupRoot;
	public GameObject socialPopupOkButton;
	public GameObject socialPopupCancelButton;
	public UILabel socialPopupTitle;
	public UILabel socialPopupPostInfo;

	public GameObject socialEventPopupRoot;
	public GameObject socialCancel;
	public GameObject socialOk;
	public UISprite socialIcon;
	public UILabel socialInfoMessage;
	public UILabel socialInviteInfoMessage;

	public UISprite friendPanelNewMark;

	/// <summary>
	/// Key under which Init registers a FriendItemCloseCommand with CommandManager. OnDestroy
	/// removes it again.
	/// </summary>
	public static string friendItemCloseCommandKey = "friendItemCloseCommandKey";

	/// <summary>
	/// Created once in Init. TwitterRequest reads its TwitterManager component.
	/// </summary>
	private GameObject goTwitter;

	/// <summary>
	/// Social network the confirmation popup will act on. OpenSocialPopupRoot sets it, and
	/// SocialRootPopupOk acts on it and resets it to NONE.
	/// </summary>
	private LANVAREX.SocialClickedButton socialClickedButtonState = LANVAREX.SocialClickedButton.NONE;
	/// <summary>
	/// These three lists are filled by Init in the same tab order (list, add, social, accept), and
	/// FriendSelectorActivate relies on that order. Index i in each refers to the same tab.
	/// </summary>
	List<Transform> friendSelectList = new List<Transform>();
	List<UILabel> friendLabelList = new List<UILabel>();
	List<Transform> friendSelectActionList = new List<Transform>();

	/// <summary>
	/// Pooled rows built in OnEnable and reused by every tab; a row is hidden rather than destroyed
	/// when not needed.
	/// </summary>
	List<UIFriendItemController> friendItemList = new List<UIFriendItemController>();
	/// <summary>
	/// Results for the friend-list and invitation tabs, cleared before each request and appended in
	/// its callback.
	/// </summary>
	List<NetworkPacketProtocol.CFriendInfo> friendActionList = new List<NetworkPacketProtocol.CFriendInfo>();
	/// <summary>
	/// Results for the recommended-users tab and the ID search, cleared before each request and
	/// appended in its callback.
	/// </summary>
	List<NetworkPacketProtocol.CFriend> friendActionListSecond = new List<NetworkPacketProtocol.CFriend>();

	/// <summary>
	/// Active tab. Each tab handler returns early when its tab is already active, so repeated
	/// clicks send no new request.
	/// </summary>
	private LANVAREX.FriendTapType friendTapType = LANVAREX.FriendTapType.NONE;

	protected override void PopupClose(GameObject go)
	{
	}

	/// <summary>
	/// Runs each time the panel is shown: sets texts, rebuilds the row pool, binds the button
	/// handlers, and opens the friend-list tab.
	/// </summary>
	void OnEnable()
	{
		// Reset so that the FriendListClick call below is not skipped by its same-tab check.
		friendTapType = LANVAREX.FriendTapType.NONE;

		UnitySingleton<DataManager>.instance.SetText(friendListLabel, (int)LANVAREX.TEXT.FRIEND_TAP_FRIEND_LIST);
		UnitySingleton<DataManager>.instance.SetText(friendListNotice, (int)LANVAREX.TEXT.FRIEND_LIST_NOTICE);
		UnitySingleton<DataManager>.instance.SetText(friendAddLabel, (int)LANVAREX.TEXT.FRIEND_TAP_FRIEND_ADD);
		UnitySingleton<DataManager>.instance.SetText(friendSocialLabel, (int)LANVAREX.TEXT.FRIEND_TAP_SOCIAL);
		UnitySingleton<DataManager>.instance.SetText(friendSocialNotice, (int)LANVAREX.TEXT.FRIEND_SOCIAL_NOTICE);
		UnitySingleton<DataManager>.instance.SetText(friendAcceptLabel, (int)LANVAREX.TEXT.FRIEND_TAP_FRIEND_INVITE);
		UnitySingleton<DataManager>.instance.SetText(friendAcceptNotice, (int)LANVAREX.TEXT.FRIEND_ACCEPT_NOTICE);

		UnitySingleton<DataManager>.instance.SetText(friendSocialInfoNotice, (int)LANVAREX.TEXT.FRIEND_SOCIAL_INFO_MESSAGE);
		UnitySingleton<DataManager>.instance.SetText(friendIDSearchLabel, (int)LANVAREX.TEXT.FRIEND_ID_SEARCH_LABEL_TEXT);
		UnitySingleton<DataManager>.instance.SetText(socialInfoMessage, (int)LANVAREX.TEXT.SOCIAL_INVITE_SUCCEED);
		// The invite text template receives the stored user index as its first format argument.
		socialInviteInfoMessage.text = string.Format(UnitySingleton<DataManager>.instance.GetText((int)LANVAREX.TEXT.FRIEND_SOCIAL_INVITE_MESSAGE), CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));

		// Unity's Destroy is deferred to the end of the frame, so childCount stays the same while
		// this loop walks every old row by index.
		for (int i = 0; i < friendGrid.transform.childCount; i++)
		{
			Destroy(friendGrid.transform.GetChild(i).gameObject);
		}

		friendShowMax = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.friendMaxSize);

		friendItemList.Clear();
		for (int i = 0; i < friendShowMax; i++)
		{
			// Each prefab is created under the grid and kept in the pool only if it carries a
			// UIFriendItemController. It starts hidden until a callback fills it.
			GameObject instantiateObj = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath + "LobbyFriend_Item", friendGrid.gameObject);

			if (null != instantiateObj)
			{
				UIFriendItemController uiFriendItemController = instantiateObj.GetComponent<UIFriendItemController>();
				if (null != uiFriendItemController)
				{
					friendItemList.Add(uiFriendItemController);
					friendItemList[i].gameObject.SetActive(false);
				}
			}
		}

		friendGrid.repositionNow = true;

		// Releases assets that are no longer referenced, such as those of the rows destroyed
		// above.
		Resources.UnloadUnusedAssets();

		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(friendList.gameObject, FriendListClick, true);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(friendAddListFlushButton.gameObject, FriendListFlushClick);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(friendIDSearchButton.gameObject, FriendIDSearchClick);

		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(friendAdd.gameObject, FriendAddClick);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(friendSocial.gameObject, FriendSocialClick);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(friendAccept.gameObject, FriendAcceptClick);

		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(socialFacebookButton, FacebookSocialOk);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(socialTwitterButton, TwitterSocialOk);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(socialLineButton, LineSocialOk);

		// Puts the flush button back into its normal label and handler. FriendIDSearchCallBack
		// switches it to FriendAddRevertClick, and that change must not survive a reopen.
		UnitySingleton<DataManager>.instance.SetText(friendAddListFlushButtonLabel, (int)LANVAREX.TEXT.UN_CLICK_BUTTON_TEXT);

		Singleton<NGUIHelper>.instance.UIEventListenerChange(friendAddListFlushButton.gameObject, FriendListFlushClick);

		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(socialCancel, SocialRootPopupCancel);
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(socialOk, SocialRootPopupOk);

		// Opens the friend-list tab: it highlights the tab and requests the list.
		FriendListClick(friendList.gameObject);
		friendListAction.SetActive(true);

		socialClickedButtonState = LANVAREX.SocialClickedButton.NONE;
		socialEventPopupRoot.SetActive(false);

		// The new-invite mark reflects the stored flag, which is then cleared so the mark does not
		// reappear on the next open unless the flag is set again.
		if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.friendRequestNew))
		{
			FriendInviteNewMarkFlush(true);
		}
		else
		{
			FriendInviteNewMarkFlush(false);
		}

		CustomPlayerPrefs.SetBool(LANVAREX.DataKey.friendRequestNew, false);
	}

	/// <summary>
	/// Sets the captions of the four tab buttons from fixed text IDs, using the Friend_Label child
	/// of each.
	/// </summary>
	public override void Awake_Init()
	{
		base.Awake_Init();

		UnitySingleton<DataManager>.instance.SetText(friendList.transform.FindChild(friendLabel).GetComponent<UILabel>(), 13000274);
		UnitySingleton<DataManager>.instance.SetText(friendAdd.transform.FindChild(friendLabel).GetComponent<UILabel>(), 13000275);
		UnitySingleton<DataManager>.instance.SetText(friendSocial.transform.FindChild(friendLabel).GetComponent<UILabel>(), 13000276);
		UnitySingleton<DataManager>.instance.SetText(friendAccept.transform.FindChild(friendLabel).GetComponent<UILabel>(), 13001276);
	}

	/// <summary>
	/// Builds the three index-aligned tab lists, hooks up the close button, registers the row-close
	/// command, and creates the Twitter manager object. The lists are cleared first so that a
	/// repeated Init does not append duplicates.
	/// </summary>
	public override void Init()
	{
		base.Init();

		friendSelectList.Clear();
		friendLabelList.Clear();
		friendSelectActionList.Clear();

		friendSelectList.Add(friendList.transform.FindChild(friendSelect));
		friendSelectList.Add(friendAdd.transform.FindChild(friendSelect));
		friendSelectList.Add(friendSocial.transform.FindChild(friendSelect));
		friendSelectList.Add(friendAccept.transform.FindChild(friendSelect));

		friendLabelList.Add(friendList.transform.FindChild(friendLabel).GetComponent<UILabel>());
		friendLabelList.Add(friendAdd.transform.FindChild(friendLabel).GetComponent<UILabel>());
		friendLabelList.Add(friendSocial.transform.FindChild(friendLabel).GetComponent<UILabel>());
		friendLabelList.Add(friendAccept.transform.FindChild(friendLabel).GetComponent<UILabel>());

		friendSelectActionList.Add(friendListAction.transform);
		friendSelectActionList.Add(friendAddAction.transform);
		friendSelectActionList.Add(friendSocialAction.transform);
		friendSelectActionList.Add(friendAcceptAction.transform);

		UIEventListener.Get(closeButton).onClick = this.CloseEvent;
		Singleton<CommandManager>.instance.Add(friendItemCloseCommandKey, new FriendItemCloseCommand(this));

		// Only the first Init creates the object. Later calls keep the existing one.
		if (goTwitter == null)
		{
			goTwitter = new GameObject("TwitterManager");
			goTwitter.AddComponent(typeof(TwitterManager));
		}
	}

	/// <summary>
	/// Facebook skips the confirmation popup: the invite text is refreshed and the request starts
	/// immediately.
	/// </summary>
	private void FacebookSocialOk(GameObject go)
	{
		socialInviteInfoMessage.text = string.Format(UnitySingleton<DataManager>.instance.GetText((int)LANVAREX.TEXT.FRIEND_SOCIAL_INVITE_MESSAGE), CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));

		FacebookRequest();
		socialClickedButtonState = LANVAREX.SocialClickedButton.NONE;
	}

	/// <summary>
	/// Shows the small loading panel, then takes one of three paths. If the SDK is initialised and
	/// logged in, it posts the feed. If it is initialised but not logged in, it logs out and logs
	/// in, and the login callbacks continue. If it is not initialised, it initialises first, and
	/// FacebookInitSuccess repeats the logout-then-login step.
	/// </summary>
	private void FacebookRequest()
	{
		Debug.Log("Facebook Request");

		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

		if (UnitySingleton<FacebookManager>.instance.IsInitilized)
		{
            if (UnitySingleton<FacebookManager>.instance.IsLoginState)
            {
                UnitySingleton<FacebookManager>.instance.FacebookFeedRequest();
            }
            else
            {
                UnitySingleton<FacebookManager>.instance.FacebookLogOut();
                UnitySingleton<FacebookManager>.instance.FaceBookLoginRequest(FacebookLoginSuccess, FacebookLoginFail);
            }
		}
		else
		{
			UnitySingleton<FacebookManager>.instance.FaceBookInit(FacebookInitSuccess, FacebookInitFail);
		}
	}

	/// <summary>
	/// Continues FacebookRequest after a successful initialisation with the same logout-then-login
	/// sequence. The loading panel stays up until a login callback hides it.
	/// </summary>
	void FacebookInitSuccess()
	{
		Debug.Log("FacebookInitSuccess In");
		UnitySingleton<FacebookManager>.instance.FacebookLogOut();
		UnitySingleton<FacebookManager>.instance.FaceBookLoginRequest(FacebookLoginSuccess, FacebookLoginFail);
	}

	/// <summary>
	/// Hides the loading panel and asks FacebookManager to revert its position state.
	/// </summary>
	void FacebookInitFail()
	{
		UnitySingleton<UIManager>.instance.LoadingPanelHide();

		Debug.Log("FacebookInitFail In");
		UnitySingleton<FacebookManager>.instance.RevertOriginalPos();
	}

	/// <summary>
	/// Hides the loading panel and posts the feed now that login has succeeded.
	/// </summary>
	void FacebookLoginSuccess()
	{
		UnitySingleton<UIManager>.instance.LoadingPanelHide();

		Debug.Log("FacebookLoginSuccess In");
		UnitySingleton<FacebookManager>.instance.FacebookFeedRequest();
	}

	/// <summary>
	/// Hides the loading panel and reverts the position state, as on an initialisation failure.
	/// </summary>
	void FacebookLoginFail()
	{
		UnitySingleton<UIManager>.instance.LoadingPanelHide();

		Debug.Log("FacebookLoginFail In");
		UnitySingleton<FacebookManager>.instance.RevertOriginalPos();
	}

	/// <summary>
	/// Twitter opens the confirmation popup directly with the Twitter icon. The post happens in
	/// SocialRootPopupOk.
	/// </summary>
	private void TwitterSocialOk(GameObject go)
	{
		OpenSocialPopupRoot(LANVAREX.SocialClickedButton.TWITTER, "sns_twitter");
	}

	/// <summary>
	/// Opens the Twitter confirmation popup when the result is true. Otherwise it shows a
	/// single-button message popup instead.
	/// </summary>
	private void FoundTwitterResult(bool isResult)
	{
		if (isResult)
		{
			OpenSocialPopupRoot(LANVAREX.SocialClickedButton.TWITTER, "sns_twitter");
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, 0, (int)LANVAREX.TEXT.TWITTER_TEXT,
				                                                               string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Posts if the manager reports authentication and otherwise starts a login. If the object is
	/// missing, it is only loaded, so that click neither posts nor logs in.
	/// </summary>
	private void TwitterRequest()
	{
		if (goTwitter != null)
		{
			if (goTwitter.GetComponent<TwitterManager>().IsAuntifivated)
			{
				goTwitter.GetComponent<TwitterManager>().RequestPost();
			}
			else
			{
				goTwitter.GetComponent<TwitterManager>().RequestLogin();
			}
		}
		else
		{
			goTwitter = UnitySingleton<ResourceManager>.instance.LocalLoad("TwitterManager");
		}
	}

	/// <summary>
	/// Rebinds the popup's OK and Cancel buttons, then asks the Android side whether the LINE app
	/// is present. FoundLineResult receives the answer.
	/// </summary>
	private void LineSocialOk(GameObject go)
	{
		Singleton<NGUIHelper>.instance.UIEventListenerChange(socialCancel, SocialRootPopupCancel);
		Singleton<NGUIHelper>.instance.UIEventListenerChange(socialOk, SocialRootPopupOk);

		SangokushirushAndroid.instance.FindAndroidApp("LINE", FoundLineResult);
	}

	/// <summary>
	/// Opens the confirmation popup with the LINE icon when the app was found. Otherwise it shows a
	/// message popup.
	/// </summary>
	private void FoundLineResult(bool isResult)
	{
		if (isResult)
		{
			OpenSocialPopupRoot(LANVAREX.SocialClickedButton.LINE, "sns_line");
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, 0, (int)LANVAREX.TEXT.FIND_LINE,
				                                                               string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Shows the completion popup only when the return code is exactly "RET_OK". Any other code
	/// gets the failure message, and both popups use the empty RewardGetYes handler.
	/// </summary>
	private void FeedComplete(string ret_code, string data)
	{
		if (ret_code == "RET_OK")
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null,
				                                                               (int)LANVAREX.TEXT.FRIEND_COPMLETE_MESSAGE_TITLE,
				                                                               (int)LANVAREX.TEXT.FRIEND_COPMLETE_MESSAGE, string.Empty, string.Empty);
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 0,
				                                                               (int)LANVAREX.TEXT.SOCIAL_COPMLETE_FAILED, string.Empty, string.Empty);
		}
	}

	private void RewardGetYes(GameObject go)
	{

	}

	/// <summary>
	/// Records which network the popup is for, shows the popup, and swaps its icon. An empty icon
	/// name keeps the current sprite.
	/// </summary>
	private void OpenSocialPopupRoot(LANVAREX.SocialClickedButton socialClickedButton, string socialIconName)
	{
		socialClickedButtonState = socialClickedButton;
		socialEventPopupRoot.SetActive(true);
		if (socialIconName != string.Empty)
		{
			socialIcon.spriteName = socialIconName;
		}
	}

	/// <summary>
	/// Acts on the network chosen when the popup opened. Twitter formats the tweet template with
	/// the user index before posting. The NONE state does nothing, and in every case the state is
	/// reset and the popup hidden.
	/// </summary>
	private void SocialRootPopupOk(GameObject go)
	{
		switch (socialClickedButtonState)
		{
			case LANVAREX.SocialClickedButton.FACEBOOK:
				socialInviteInfoMessage.text = string.Format(UnitySingleton<DataManager>.instance.GetText((int)LANVAREX.TEXT.FRIEND_SOCIAL_INVITE_MESSAGE),
					CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
				FacebookRequest();
				break;
			case LANVAREX.SocialClickedButton.TWITTER:
				socialInviteInfoMessage.text = string.Format(UnitySingleton<DataManager>.instance.GetText((int)LANVAREX.TEXT.TWITTER_TWEET_MESSAGE),
					CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
				TwitterRequest();
				break;
			case LANVAREX.SocialClickedButton.LINE:
				UnitySingleton<LineManager>.instance.LineRequestAndroid();
				break;
		}

		socialClickedButtonState = LANVAREX.SocialClickedButton.NONE;
		socialEventPopupRoot.SetActive(false);
	}

	/// <summary>
	/// Only hides the popup. The stored network is left as is until OpenSocialPopupRoot or
	/// SocialRootPopupOk overwrites it.
	/// </summary>
	private void SocialRootPopupCancel(GameObject go)
	{
		socialEventPopupRoot.SetActive(false);
	}

	/// <summary>
	/// Reloads the recommended-users list.
	/// </summary>
	private void FriendListFlushClick(GameObject go)
	{
		ExternalCallFriendAddList();
	}

	/// <summary>
	/// Bound to the flush button after an ID search. It clears the input, restores the button's
	/// normal label and handler, and reloads the recommended list.
	/// </summary>
	private void FriendAddRevertClick(GameObject go)
	{
		friendIDLabel.text = string.Empty;
		UnitySingleton<DataManager>.instance.SetText(friendAddListFlushButtonLabel, (int)LANVAREX.TEXT.UN_CLICK_BUTTON_TEXT);
		Singleton<NGUIHelper>.instance.UIEventListenerChange(go, FriendListFlushClick);
		ExternalCallFriendAddList();
	}

	/// <summary>
	/// Empty input and input longer than ten characters are rejected with a popup. An 11-character
	/// ID such as "12345678901" is refused, and one of 10 characters or fewer is sent to the
	/// server.
	/// </summary>
	private void FriendIDSearchClick(GameObject go)
	{
		if (UtilManager.StringNullCheck(friendIDLabel.text)) 
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, FriendSearchOK, null, 
                (int)LANVAREX.TEXT.FRIEND_ID_INPUT_VERIFY_TITLE, (int)LANVAREX.TEXT.FRIEND_ID_INPUT_VERIFY_INFO, string.Empty, string.Empty);
		}
		else if(friendIDLabel.text.Length > 10)
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, FriendSearchOK, null, 
                (int)LANVAREX.TEXT.FRIEND_ID_INPUT_VERIFY_TITLE, (int)LANVAREX.TEXT.FRIEND_ID_OVER_INVALID_INFO, string.Empty, string.Empty);
		}
		else
		{
            friendActionListSecond.Clear();
            Singleton<NetworkTableController>.instance.UserFriendSearch(friendIDLabel.text, FriendIDSearchCallBack);
		}
	}

	/// <summary>
	/// Switches the flush button into revert mode and replaces the input text with a completion
	/// message containing the searched ID. It then shows the results in the rows, with no left
	/// action and an invite-send right action.
	/// </summary>
	private void FriendIDSearchCallBack(string ret_code, string data)
	{
		UnitySingleton<DataManager>.instance.SetText(friendAddListFlushButtonLabel, (int)LANVAREX.TEXT.UN_CAN_TOUCH_BUTTON_TEXT);
		Singleton<NGUIHelper>.instance.UIEventListenerChange(friendAddListFlushButton.gameObject, FriendAddRevertClick);

		string myFriendID = friendIDLabel.text;
		friendIDLabel.text = string.Format(string.Format(UnitySingleton<DataManager>.instance.GetText((int)LANVAREX.TEXT.FRIEND_ID_SEARCH_COMPLETE), myFriendID));

		NetworkPacketProtocol.CFriend[] cfriend = UnitySingleton<NetworkTableHelper>.instance.GetSearchFriends();

        if(cfriend != null && cfriend.Length > 0)
        {
	        friendActionListSecond.AddRange(UnitySingleton<NetworkTableHelper>.instance.GetSearchFriends());

	        if(null != friendActionListSecond && friendActionListSecond.Count > 0)
			{
				UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

				// Rows from this index onward are hidden. With 3 results, rows 0 to 2 are shown
				// and row 3 onward is hidden.
				int friendModifyIndex = friendActionListSecond.Count;

				for(int i = 0; i < friendActionListSecond.Count; i++)
				{
					// A row that throws, for example from Convert.ToInt32 on a non-numeric user
					// index or an index past the pool, is skipped and the loop continues.
					try
					{
						SetFriendInfo(i, friendActionListSecond[i].use_char, friendActionListSecond[i].nick_name, friendActionListSecond[i].last_login_date, friendActionListSecond[i].user_idx);
						SetFriendAction(i, LANVAREX.FriendButtonActionType.NONE, LANVAREX.FriendButtonActionType.INVITE_SEND);
					}
					catch
					{

					}
				}

				DisableFriendItem(friendModifyIndex);
				UnitySingleton<UIManager>.instance.LoadingPanelHide();
			}
			else
			{
				DisableFriendItem(0);
			}
        }
        else
        {
			friendActionListSecond.Clear();
            DisableFriendItem(0);
        }

		friendGrid.Reposition();
		// The grid is repositioned immediately, then NGUIHelper repositions the table with an
		// upward offset of 3 units.
		NGUIHelper.SetTableReposition(false, friendGrid.gameObject, Vector3.up * 3f);
	}

	public void FriendSearchOK(GameObject go)
	{

	}

	/// <summary>
	/// Hides every visible row whose stored friend index matches. The rows stay in the pool for
	/// reuse.
	/// </summary>
	public void CloseFriendItem(int index)
	{
		for(int i = 0; i < friendItemList.Count; i++)
		{
			if(friendItemList[i] != null && friendItemList[i].gameObject.activeSelf && friendItemList[i].GETFriendIndex == index)
			{
				friendItemList[i].gameObject.SetActive(false);
			}
		}

		friendGrid.repositionNow = true;
	}

	/// <summary>
	/// Hides rows from the given index to the end of the pool. An index of 0 hides all of them.
	/// </summary>
	private void DisableFriendItem(int index)
	{
		for (int i = index; i < friendItemList.Count; i++)
		{
			friendItemList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The highlight passed here is the tab's first child. FriendSelectorActivate compares it by
	/// reference with the Friend_Select child stored by Init.
	/// </summary>
	public void FriendListClick(GameObject go)
	{
		if (friendTapType == LANVAREX.FriendTapType.FRIEND_LIST)
			return;

		friendTapType = LANVAREX.FriendTapType.FRIEND_LIST;

		FriendSelectorActivate(go.transform.GetChild(0));

		ExternalCallFriendList();
	}

	public void ExternalCallFriendList()
	{
		friendActionList.Clear();

		// The invitation tab sends the same request with "1" and reads a different result list
		// from NetworkTableHelper.
		Singleton<NetworkTableController>.instance.UserFriendList("2", FriendListClickCallBack);
	}

    /// <summary>
    /// Shows a row and fills its icon, name and subtitle. The subtitle slot holds either a login
    /// date or, on the add tab, a level string. The friend index is set only when a non-empty
    /// string is given, so with the default "" the row keeps its previous index.
    /// </summary>
    public void SetFriendInfo(int friendItemListIndex, string friendCharacterID, string friendNickName, string friendLoginTime = "", string friendIndex = "")
    {
		friendItemList[friendItemListIndex].gameObject.SetActive(true);
		if(friendIndex != string.Empty)
			friendItemList[friendItemListIndex].SetFriendIndex (Convert.ToInt32(friendIndex));
		friendItemList[friendItemListIndex].SetFriendIcon(friendCharacterID);
		friendItemList[friendItemListIndex].SetFriendName(friendNickName);
		friendItemList[friendItemListIndex].SetFriendLatestLoginTime(friendLoginTime);
	}

	/// <summary>
	/// Sets both buttons of the row and schedules a grid reposition.
	/// </summary>
	public void SetFriendAction(int friendItemListIndex, LANVAREX.FriendButtonActionType leftButtonAction, LANVAREX.FriendButtonActionType rightButtonAction)
	{
		friendItemList[friendItemListIndex].SetFriendButtonAction(LANVAREX.FriendButtonDirection.LEFT, leftButtonAction);
		friendItemList[friendItemListIndex].SetFriendButtonAction(LANVAREX.FriendButtonDirection.RIGHT, rightButtonAction);
        friendGrid.repositionNow = true;
	}

	/// <summary>
	/// Fills rows with held friends, using MANDOO and DELETE buttons and delete state "2", the same
	/// string that ExternalCallFriendList sends with the request.
	/// </summary>
	private void FriendListClickCallBack(string ret_code, string data)
	{
        friendActionList.AddRange(UnitySingleton<NetworkTableHelper>.instance.GetHoldFriendList());

        if (null != friendActionList && friendActionList.Count > 0)
        {
			int friendModifyIndex = friendActionList.Count;

			for(int i = 0; i < friendActionList.Count; i++)
			{
				SetFriendInfo(i, friendActionList[i].use_char, friendActionList[i].nick_name, friendActionList[i].last_login_date, friendActionList[i].friend_idx);
				SetFriendAction(i, LANVAREX.FriendButtonActionType.MANDOO, LANVAREX.FriendButtonActionType.DELETE);
				friendItemList[i].SetFriendDeleteState("2");
			}

			DisableFriendItem(friendModifyIndex);
        }
        else
        {
            DisableFriendItem(0);
        }

		FriendItemScroll();
	}

	/// <summary>
	/// Dragging is enabled only when the grid's GetChildList reports more than three children. With
	/// two rows, every row's UIDragScrollView is disabled.
	/// </summary>
	private void FriendItemScroll()
	{
		bool IsScrollCheck = false;

		if(friendGrid.GetChildList().Count > 3)
		{
			IsScrollCheck = true;
		}
		else
		{
			IsScrollCheck = false;
		}

		for(int i = 0; i < friendItemList.Count; i++)
		{
			UIDragScrollView uidrag = friendItemList[i].GetComponent<UIDragScrollView>();

			if(uidrag != null)
			{
				uidrag.enabled = IsScrollCheck;
			}
		}

		friendGrid.Reposition();
		NGUIHelper.SetTableReposition(false, friendGrid.gameObject, Vector3.up * 3f);
	}

	/// <summary>
	/// Switches to the recommended-users tab and requests its list.
	/// </summary>
	public void FriendAddClick(GameObject go)
	{
		if (friendTapType == LANVAREX.FriendTapType.FRIEND_ADD)
			return;

		friendTapType = LANVAREX.FriendTapType.FRIEND_ADD;

		FriendSelectorActivate(go.transform.GetChild(0));

		ExternalCallFriendAddList();
	}

	public void ExternalCallFriendAddList()
	{
		friendActionListSecond.Clear();

    	Singleton<NetworkTableController>.instance.UserFriendPushList(FriendAddClickCallBack);
	}

	/// <summary>
	/// Fills rows with recommended users. The subtitle is "Lv. " followed by the character level,
	/// with an invite-send right button. The loading panel is shown and hidden within the same
	/// callback.
	/// </summary>
	private void FriendAddClickCallBack(string ret_code, string data)
	{
		friendActionListSecond.AddRange(UnitySingleton<NetworkTableHelper>.instance.GetPushFriendList());

		if (null != friendActionListSecond && friendActionListSecond.Count > 0)
		{
			UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

			int friendModifyIndex = friendActionListSecond.Count;

			for(int i = 0; i < friendActionListSecond.Count; i++)
			{
				try
				{
					SetFriendInfo(i, friendActionListSecond[i].use_char, friendActionListSecond[i].nick_name, "Lv. " + friendActionListSecond[i].char_level, friendActionListSecond[i].user_idx);
					SetFriendAction(i, LANVAREX.FriendButtonActionType.NONE, LANVAREX.FriendButtonActionType.INVITE_SEND);
				}
				catch
				{

				}
			}

			DisableFriendItem(friendModifyIndex);
			UnitySingleton<UIManager>.instance.LoadingPanelHide();
		}
		else
		{
			DisableFriendItem(0);
		}


		FriendItemScroll();
	}

	/// <summary>
	/// The social tab has no request. It only switches the highlight and hides every row.
	/// </summary>
	public void FriendSocialClick(GameObject go)
	{
		if (friendTapType == LANVAREX.FriendTapType.FRIEND_SOCIAL)
			return;

		friendTapType = LANVAREX.FriendTapType.FRIEND_SOCIAL;

		FriendSelectorActivate(go.transform.GetChild(0));

		DisableFriendItem(0);
	}

	/// <summary>
	/// Hides the new-invite mark, highlights this tab through its Friend_Select child by name, and
	/// requests the invitation list with "1".
	/// </summary>
	public void FriendAcceptClick(GameObject go)
	{
		if (friendTapType == LANVAREX.FriendTapType.FRIEND_INVITE)
			return;

		friendTapType = LANVAREX.FriendTapType.FRIEND_INVITE;

		friendActionList.Clear();

		FriendInviteNewMarkFlush(false);

		FriendSelectorActivate(go.transform.FindChild(friendSelect));

		Singleton<NetworkTableController>.instance.UserFriendList("1", FriendAcceptListClickCallBack);
	}

	/// <summary>
	/// Fills rows with received invitations, using INVITE_ACCEPT and DELETE buttons and delete
	/// state "1".
	/// </summary>
	private void FriendAcceptListClickCallBack(string ret_code, string data)
	{
		friendActionList.AddRange(UnitySingleton<NetworkTableHelper>.instance.GetGainInviteFriendList());

		if (null != friendActionList && friendActionList.Count > 0)
		{
			int friendModifyIndex = friendActionList.Count;

			for(int i = 0; i < friendActionList.Count; i++)
			{
				SetFriendInfo(i, friendActionList[i].use_char, friendActionList[i].nick_name, friendActionList[i].last_login_date, friendActionList[i].friend_idx);
				SetFriendAction(i, LANVAREX.FriendButtonActionType.INVITE_ACCEPT, LANVAREX.FriendButtonActionType.DELETE);
				friendItemList[i].SetFriendDeleteState("1");
			}

			DisableFriendItem(friendModifyIndex);
		}
		else
		{
			DisableFriendItem(0);
		}

		FriendItemScroll();
	}

	private void FriendInviteNewMarkFlush(bool isActivate)
	{
		friendPanelNewMark.gameObject.SetActive(isActivate);
	}

	/// <summary>
	/// Compares Transform references against the lists built in Init. The matching tab gets its
	/// highlight, a white caption and its action area. Every other tab gets light yellow with both
	/// hidden. A transform that matches no tab deselects all of them.
	/// </summary>
	private void FriendSelectorActivate(Transform activeSelector)
	{
		NGUIHelper.SetTableReposition(false, friendGrid.gameObject, Vector3.up * 3f);

		for (int i=0; i < friendSelectList.Count; i++)
		{
			if (friendSelectList[i] == activeSelector)
			{
				friendSelectList[i].gameObject.SetActive(true);
				friendLabelList[i].color = UnityEngine.Color.white;
				friendSelectActionList[i].gameObject.SetActive(true);
			}
			else
			{
				friendSelectList[i].gameObject.SetActive(false);
				friendLabelList[i].color = CustomColor.NguiLightYellow;
				friendSelectActionList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the panel and clears both the new-invite mark and the stored flag, so the mark is off
	/// on the next open.
	/// </summary>
	private void CloseEvent(GameObject go)
	{
		gameObject.SetActive(false);

		FriendInviteNewMarkFlush(false);
		CustomPlayerPrefs.SetBool(LANVAREX.DataKey.friendRequestNew, false);
	}

	/// <summary>
	/// Unregisters the row-close command before the base cleanup runs.
	/// </summary>
	public override void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(friendItemCloseCommandKey);
		base.OnDestroy();
	}
}

/// <summary>
/// Wraps a goods panel. Each Excute overload refreshes the panel when one is set, passing the
/// action through when given. It then returns the base class's result.
/// </summary>
public class UIGoodsPanelFlushCommand : Command
{
	private UIGoodsPanel goodsPanel;

	public UIGoodsPanelFlushCommand(UIGoodsPanel panelGoods)
	{
		goodsPanel = panelGoods;
	}

	public override bool Excute(System.Action action)
	{
		if(goodsPanel!=null)
		{
			goodsPanel.UpdateExternalGoods(action);
		}
		return base.Excute(action);
	}

	public override bool Excute()
	{
		if(goodsPanel!=null)
		{
			goodsPanel.UpdateExternalGoods();
		}
		return base.Excute();
	}
}

/*
 * Drives one row of the friend list. The owner fills the row through the Set methods, including
 * the friend index, and picks up to two action buttons. A button click sends an invite, accept,
 * gift or delete request for that index; delete asks for confirmation first. Each request's
 * callback shows a single-button result popup. After a successful invite, accept or delete, the
 * callback also runs the friend-item close command with the index. Handlers read the index only
 * when they fire, so it must be set before a button can be clicked.
 */
using UnityEngine;
using LANVAREX;

public class UIFriendItemController : MonoBehaviour
{
	public UISprite friendCharacterIcon;
	public UILabel friendNickName;
	public UILabel friendLatestLoginTime;
	public GameObject leftFriendButton;
	public GameObject rightFriendButton;
	public UISprite leftFriendActionIcon;
	public UISprite rightFriendActionIcon;
	private int friendIndex;
	/// <summary>
	/// Sprite names chosen by action type: index 0 for MANDOO, index 1 for DELETE, and index 2 for
	/// both INVITE_SEND and INVITE_ACCEPT.
	/// </summary>
	private string[] friendActionIcons = new string[3]{"button_mandu", "button_minix", "button_hand"};
	/// <summary>
	/// Passed unchanged as the second argument of UserFriendDel. It stays empty unless
	/// SetFriendDeleteState is called before the delete is confirmed.
	/// </summary>
	private string friendDeleState = string.Empty;

	public int GETFriendIndex {
		get { return friendIndex; }
	}

	public string GETFriendDeleteState {
		get { return friendDeleState; }
	}

	public void SetFriendDeleteState (string flag)
	{
		friendDeleState = flag;
	}

	public void SetFriendIndex (int friendIdx)
	{
		friendIndex = friendIdx;
	}

	public void SetFriendIcon (string characterID)
	{
		// The name from SelectIDName is lowercased and wrapped, so a name of "Abc" gives the
		// sprite "icon_abc_on".
		friendCharacterIcon.spriteName = string.Format ("icon_{0}_on", Singleton<PlayerAccountManager>.instance.SelectIDName (characterID).ToLower ());
	}

	public void SetFriendName (string nickName)
	{
		friendNickName.text = nickName;
	}

	public void SetFriendLatestLoginTime (string latestLoginTime)
	{
		// A string holding "Lv. " is shown as is. Any other string must be a whole number of
		// seconds, or Convert.ToInt32 throws a FormatException.
		if (latestLoginTime.Contains ("Lv. ")) {
			friendLatestLoginTime.text = latestLoginTime;
		} else {
			// Elapsed time is the goods table's coin_charge_time minus the login value, both read
			// as integer seconds.
			int latestLoginTimeInt = System.Convert.ToInt32 (latestLoginTime);
			int currentTime = System.Convert.ToInt32 (UnitySingleton<NetworkTableHelper>.instance.GetGoods ().coin_charge_time);
			int elapsedSeconds = currentTime - latestLoginTimeInt;

			int latestLoginTimeFromDay = Singleton<NGUIHelper>.instance.GetDayFromSecond (elapsedSeconds);
			int latestLoginTimeFromHour = Singleton<NGUIHelper>.instance.GetHourFromSecondFriend (elapsedSeconds);
			int latestLoginTimeFromMinute = Singleton<NGUIHelper>.instance.GetMinuteFromSecondFriend (elapsedSeconds);

			// The largest nonzero unit picks the format. If the helpers give 0 days and 3 hours,
			// text 13001305 is filled with hours and minutes. With no days and no hours, only
			// minutes are shown, even when that is 0.
			if (latestLoginTimeFromDay > 0) {
				friendLatestLoginTime.text = 
				string.Format (UnitySingleton<DataManager>.instance.GetText (13001304), latestLoginTimeFromDay, latestLoginTimeFromHour, latestLoginTimeFromMinute);
			} else if (latestLoginTimeFromHour > 0) {
				friendLatestLoginTime.text =
				string.Format (UnitySingleton<DataManager>.instance.GetText (13001305), latestLoginTimeFromHour, latestLoginTimeFromMinute);
			} else {
				friendLatestLoginTime.text =
				string.Format (UnitySingleton<DataManager>.instance.GetText (13001306), latestLoginTimeFromMinute);
			}
		}
	}

	public void SetFriendButtonAction (FriendButtonDirection friendButtonDirection, FriendButtonActionType friendButtonActionType)
	{
		// NONE, or any value not listed, leaves both buttons untouched below.
		FriendButtonDirection tempDirection = FriendButtonDirection.NONE;

		switch (friendButtonDirection) {
		case FriendButtonDirection.LEFT:
			tempDirection = FriendButtonDirection.LEFT;
			break;
		case FriendButtonDirection.RIGHT:
			tempDirection = FriendButtonDirection.RIGHT;
			break;
		case FriendButtonDirection.NONE:
			tempDirection = FriendButtonDirection.NONE;
			break;
		}

		string tempFriendActionIcon = string.Empty;

		switch (friendButtonActionType) {
		case FriendButtonActionType.INVITE_SEND:
			tempFriendActionIcon = friendActionIcons [2];
			break;
		case FriendButtonActionType.INVITE_ACCEPT:
			tempFriendActionIcon = friendActionIcons [2];
			break;
		case FriendButtonActionType.DELETE:
			tempFriendActionIcon = friendActionIcons [1];
			break;
		case FriendButtonActionType.MANDOO:
			tempFriendActionIcon = friendActionIcons [0];
			break;
		case FriendButtonActionType.NONE:
			tempFriendActionIcon = string.Empty;
			break;
		}

		// An empty icon, which comes from NONE or from an action not listed above, hides the
		// chosen button. Otherwise the icon and click handler are set before the button is shown.
		if (tempDirection == FriendButtonDirection.LEFT) {
			if (tempFriendActionIcon == string.Empty) {
				leftFriendButton.SetActive (false);
			} else {
				leftFriendActionIcon.spriteName = tempFriendActionIcon;
				SetButtonAction (leftFriendButton, friendButtonActionType);
				leftFriendButton.SetActive (true);
			}
		} else if (tempDirection == FriendButtonDirection.RIGHT) {
			if (tempFriendActionIcon == string.Empty) {
				rightFriendButton.SetActive (false);
			} else {
				rightFriendActionIcon.spriteName = tempFriendActionIcon;
				SetButtonAction (rightFriendButton, friendButtonActionType);
				rightFriendButton.SetActive (true);
			}
		}
	}

	public void SetButtonAction (GameObject targetButton, FriendButtonActionType buttonActionType)
	{
		// Each action binds the same handler through both NGUIHelper registrations. NONE binds
		// nothing, so a hidden button keeps whatever handler it had before.
		switch (buttonActionType) {
		case FriendButtonActionType.DELETE:
			Singleton<NGUIHelper>.instance.UIEventListenerConfirm (targetButton, FriendDelete);
			Singleton<NGUIHelper>.instance.UIEventListenerChange (targetButton, FriendDelete);
			break;
		case FriendButtonActionType.INVITE_ACCEPT:
			Singleton<NGUIHelper>.instance.UIEventListenerConfirm (targetButton, FriendInviteAccept);
			Singleton<NGUIHelper>.instance.UIEventListenerChange (targetButton, FriendInviteAccept);
			break;
		case FriendButtonActionType.INVITE_SEND:
			Singleton<NGUIHelper>.instance.UIEventListenerConfirm (targetButton, FriendInviteSend);
			Singleton<NGUIHelper>.instance.UIEventListenerChange (targetButton, FriendInviteSend);
			break;
		case FriendButtonActionType.MANDOO:
			Singleton<NGUIHelper>.instance.UIEventListenerConfirm (targetButton, FriendMandooSend);
			Singleton<NGUIHelper>.instance.UIEventListenerChange (targetButton, FriendMandooSend);
			break;
		}
	}

	void FriendInviteSend (GameObject go)
	{
		// The index is sent as its decimal string, for example friend 42 as "42". The reply goes
		// to FriendInviteSendCallBack.
		Singleton<NetworkTableController>.instance.UserFriendSend (GETFriendIndex.ToString (), FriendInviteSendCallBack);
	}

	void FriendInviteSendCallBack (string ret_code, string data)
	{
		// On failure the error codes are matched as substrings of data, in order, and the first
		// match returns. A code not listed shows no popup.
		if (ret_code == "RET_OK") {
			Singleton<CommandManager>.instance.Excute (UIFriendPanel.friendItemCloseCommandKey, GETFriendIndex);
			UnitySingleton<PopupController>.instance.ShowPopup (
						POPUP_BUTTON_TYPE.SINGLE,
						null,
						FriendErrorOk,
						13000283,
						13000288
			);
		} else {
			if (data.Contains ("E_IDX_MATCHING")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000277
				);
				return;
			}

			if (data.Contains ("E_DAY_FULL")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000281
				);
				return;
			}

			if (data.Contains ("E_NO_USER")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000279
				);
				return;
			}

			if (data.Contains ("E_FRIEND_HAVE")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000280
				);
				return;
			}

			// This code shows the same message as E_DAY_FULL.
			if (data.Contains ("E_USER_FRIEND_MAX")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000281
				);
				return;
			}

			if (data.Contains ("E_ACCEPT_FRIEND_MAX")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000282
				);
				return;
			}
		}
	}

	/// <summary>
	/// Empty OK handler for result popups, so pressing OK only closes the popup.
	/// </summary>
	void FriendErrorOk (GameObject go)
	{
	}

	void FriendDelete (GameObject go)
	{
		// Two-button confirmation. Only the confirm side has a handler, FriendDeleteOk, so
		// cancelling sends nothing.
		UnitySingleton<PopupController>.instance.ShowPopup (
					POPUP_BUTTON_TYPE.DOUBLE,
					FriendDeleteOk,
					null,
					13000217,
					13001301
		);
	}

	void FriendDeleteCallBack (string ret_code, string data)
	{
		if (ret_code == "RET_OK") {
			// The index leaves NetworkTableHelper's data before the close command runs, so the
			// friend is already gone from it when the row is closed.
			UnitySingleton<NetworkTableHelper>.instance.RemoveFriendIndex (GETFriendIndex.ToString ());
			Singleton<CommandManager>.instance.Excute (UIFriendPanel.friendItemCloseCommandKey, GETFriendIndex);
			UnitySingleton<PopupController>.instance.ShowPopup (
						POPUP_BUTTON_TYPE.SINGLE,
						null,
						FriendErrorOk,
						13000283,
						13000287
			);
		} else {
			if (data.Contains ("E_IDX_MATCHING")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000277
				);
				return;
			}

			if (data.Contains ("E_NO_FRIEND")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000285
				);
				return;
			}

			if (data.Contains ("E_DAY_FULL")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000286
				);
				return;
			}
		}
	}

	void FriendDeleteOk (GameObject go)
	{
		// Runs only from the delete confirmation and passes friendDeleState along with the index.
		Singleton<NetworkTableController>.instance.UserFriendDel (GETFriendIndex.ToString (), friendDeleState, FriendDeleteCallBack);
	}

	void FriendMandooSend (GameObject go)
	{
		Singleton<NetworkTableController>.instance.UserFriendPrize (GETFriendIndex.ToString (), FriendPrizeCallBack);
	}

	void FriendPrizeCallBack (string ret_code, string data)
	{
		if (ret_code == "RET_OK") {
			UnitySingleton<PopupController>.instance.ShowPopup (
						POPUP_BUTTON_TYPE.SINGLE,
						null,
						FriendErrorOk,
						13000283,
						13000289
			);
			// A successful gift also reports progress 1 for quest 25000007. This row is not
			// closed, so it stays in the list.
			UnitySingleton<TodayQuestController>.instance.QuestStateCheck (25000007, 1);
		} else {
			// Unlike the other callbacks, these checks do not return, so data containing several
			// codes opens one popup per match.
			if (data.Contains ("E_IDX_MATCHING")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000277
				);
			}
			if (data.Contains ("E_NO_FRIEND")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000291
				);
			}
			if (data.Contains ("E_DAY_FULL")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000290
				);
			}
		}
	}

	void FriendInviteAccept (GameObject go)
	{
		Singleton<NetworkTableController>.instance.UserFriendAccept (GETFriendIndex.ToString (), FriendInviteAcceptCallBack);
	}

	void FriendInviteAcceptCallBack (string ret_code, string data)
	{
		if (ret_code == "RET_OK") {
			// The accept result is read from NetworkTableHelper after the reply. "0", "1" and "2"
			// each pick a message, and any other value shows none.
			string FriendAcceptFlag = UnitySingleton<NetworkTableHelper>.instance.GetFriendAcceptFriendFlag ();

			if (FriendAcceptFlag == "0") {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000284
				);
			} else if (FriendAcceptFlag == "1") {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000281
				);
			} else if (FriendAcceptFlag == "2") {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000282
				);
			}

			// Runs for any flag value, so an accepted invite always closes its row.
			Singleton<CommandManager>.instance.Excute (UIFriendPanel.friendItemCloseCommandKey, GETFriendIndex);
		} else {
			if (data.Contains ("E_IDX_MATCHING")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000277
				);
				return;
			}

			if (data.Contains ("E_NO_SEND_FRIEND")) {
				UnitySingleton<PopupController>.instance.ShowPopup (
							POPUP_BUTTON_TYPE.SINGLE,
							null,
							FriendErrorOk,
							13000283,
							13000278
				);
				return;
			}
		}
	}
}

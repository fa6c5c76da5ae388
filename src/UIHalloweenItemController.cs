/*
 * Controls one reward row of the Halloween panel. The panel supplies the icon, the archive number
 * and the reward text, and SetButtonState switches the get button between claimable and claimed. A
 * click sends the archive number as a prize request. On success the row locks itself and asks its
 * parent panel, if SetParent was called, to open the reward box; known error codes show a popup.
 */
using UnityEngine;

public class UIHalloweenItemController : MonoBehaviour {

	public UILabel rewardTitle;
	public UILabel rewardArchive;
	public UILabel rewardAmountInfo;
	public UISprite rewardIcon;
	public GameObject getButton;
	public UILabel getButtonLabel;
	public UISprite getButtonSprite;

	private int rewardNumber;
	private UIHalloweenPanel halloweenPanel;
	private string rewardAmountNoQty = string.Empty;

	private void Awake () {
		UnitySingleton<DataManager>.instance.SetText (rewardTitle, 13001562);
		// This placeholder text is replaced in SetHalloweenItem by the same entry formatted with
		// the archive number.
		UnitySingleton<DataManager>.instance.SetText (rewardArchive, 13001563);
	}
	
	public void SetParent (UIHalloweenPanel parentPanel)
	{
		halloweenPanel = parentPanel;
	}

	public void SetHalloweenItem (string rewardIconName, int archive, string rewardInfo, string rewardNoQty)
	{
		rewardIcon.spriteName = rewardIconName;
		// Kept as the reward number that a click sends to HalloweenEventPumpkinPrize.
		rewardNumber = archive;
		rewardArchive.text = string.Format (UnitySingleton<DataManager>.instance.GetText (13001563), archive);
		rewardAmountNoQty = rewardNoQty;
		UnitySingleton<DataManager>.instance.SetText (rewardAmountInfo, rewardInfo);
	}

	public void SetButtonState (bool isAcquisition)
	{
		// The claimed state greys the button and turns off both its collider and its listener, so
		// it cannot be clicked. The claimable state restores the gradient, white sprite, collider
		// and click handler.
		if (isAcquisition) {
			UnitySingleton<DataManager>.instance.SetText (getButtonLabel, 13001564);
			getButtonLabel.applyGradient = false;
			getButtonLabel.color = CustomColor.NguiDeActive;
			getButtonSprite.color = CustomColor.NguiDeActive;
			getButton.GetComponent<BoxCollider> ().enabled = false;
			UIEventListener.ReleaseListener (getButton);
		} else {
			UnitySingleton<DataManager>.instance.SetText (getButtonLabel, 13001565);
			getButtonLabel.applyGradient = true;
			getButtonLabel.gradientTop = CustomColor.NguiHalloweenGetPossibleTopColor;
			getButtonLabel.gradientBottom = CustomColor.NguiHalloweenGetPossibleBottomColor;
			getButtonSprite.color = Color.white;
			getButton.GetComponent<BoxCollider> ().enabled = true;
			UIEventListener.Get (getButton).onClick = GetButtonClicked;
		}
	}

	private void GetButtonClicked (GameObject go)
	{
		Singleton<NetworkTableController>.instance.HalloweenEventPumpkinPrize (rewardNumber, HalloweenPrizeCallBack);
	}

	private void HalloweenPrizeCallBack (string ret_code, string data)
	{
		if (ret_code == "RET_OK") {
			// Locking comes first, so the reward cannot be requested again while the reward box is
			// open.
			SetButtonState (true);
			if (halloweenPanel != null) {
				halloweenPanel.OpenRewardBox (UnitySingleton<DataManager>.instance.GetText (13001569), rewardIcon.spriteName, rewardAmountNoQty);
			}
		} else {
			// Errors are compared to data by exact equality, so a reply with any extra text, or an
			// unlisted code, shows no popup.
			if (data == "E_NOT_PRIZE") {
				UnitySingleton<PopupController>.instance.ShowPopup (
					POPUP_BUTTON_TYPE.SINGLE,
					null,
					null,
					0,
					13001567
				);
			}
			if (data == "E_GET_PRIZE") {
				UnitySingleton<PopupController>.instance.ShowPopup (
					POPUP_BUTTON_TYPE.SINGLE,
					null,
					null,
					0,
					13001515
				);
			}
			if (data == "E_GAME_POINT") {
				UnitySingleton<PopupController>.instance.ShowPopup (
					POPUP_BUTTON_TYPE.SINGLE,
					null,
					null,
					0,
					13001566
				);
			}
		}
	}
}

/*
 * Pop-up panel that shows one reward's text, icon and amount, then deactivates itself three
 * seconds after each time it is enabled.
 */
using UnityEngine;

public class HalloweenRewardBoxController : UIPanelBase
{
	public UILabel rewardInfoLabel;

	public UILabel rewardAmountLabel;

	public UISprite rewardIcon;

	protected override void PopupClose(GameObject go)
	{
	}

	private void OnEnable()
	{
		// Cancelling a pending close first means that enabling the panel again restarts the full
		// three-second countdown rather than keeping the earlier one.
		if (IsInvoking("AutoClosedRewardPanel"))
		{
			CancelInvoke("AutoClosedRewardPanel");
		}
		Invoke("AutoClosedRewardPanel", 3f);
	}

	public override void Awake_Init()
	{
		// The flag is set before the base call so it is already true while the base initialisation
		// runs.
		isPopUpPanel = true;
		base.Awake_Init();
	}

	public override void Init()
	{
		base.Init();
	}

	public void SetRewardInfo(string rewardInfo, string rewardIconName, string rewardAmount)
	{
		rewardInfoLabel.text = rewardInfo;
		rewardIcon.spriteName = rewardIconName;
		rewardAmountLabel.text = rewardAmount;
	}

	private void AutoClosedRewardPanel()
	{
		base.gameObject.SetActive(false);
	}
}

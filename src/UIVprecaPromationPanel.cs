/*
 * Promotion pop-up that shows localized labels and a serial received from the network. The player
 * can copy the serial to the clipboard or open the promotion's URL. Handlers are wired once in
 * Awake_Init. Closing the panel asks for confirmation through a two-button popup, and only the OK
 * path hides the panel through UIManager.
 */
using UnityEngine;

public class UIVprecaPromationPanel : UIPanelBase
{
	public UILabel vPrecaTitle;

	public UILabel vPrecaInfo;

	public UILabel vPrecaSerial;

	public UILabel vPrecaCopyCompleteLabel;

	public GameObject vPrecaCopyButton;

	public UILabel vPrecaCopyLabel;

	public GameObject vPrecaWebViewButton;

	public UILabel vPrecaWebViewLabel;

	public GameObject vPrecaCloseEvent;

	protected override void PopupClose(GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
		UnitySingleton<DataManager>.instance.SetText(vPrecaTitle, 13001449);
		UnitySingleton<DataManager>.instance.SetText(vPrecaInfo, 13001450);
		UnitySingleton<DataManager>.instance.SetText(vPrecaWebViewLabel, 13001451);
		UnitySingleton<DataManager>.instance.SetText(vPrecaCopyLabel, 13001452);
		UnitySingleton<DataManager>.instance.SetText(vPrecaCopyCompleteLabel, 13001453);
		UIEventListener.Get(vPrecaCopyButton).onClick = vPrecaCopyButtonClicked;
		UIEventListener.Get(vPrecaWebViewButton).onClick = vPrecaWebViewButtonClicked;
		UIEventListener.Get(vPrecaCloseEvent).onClick = vPrecaPanelClosed;
		NetworkPacketProtocol.CVprecaPromotion vPrecaPromotion = UnitySingleton<NetworkTableHelper>.instance.GetVPrecaPromotion();
		// The serial is filled only when the promotion, its vpreca entry, its URL and its serial
		// are all present. Otherwise the label keeps whatever text it already had.
		if (vPrecaPromotion != null && vPrecaPromotion.vpreca != null && !UtilManager.StringNullCheck(vPrecaPromotion.vpreca.url) && !UtilManager.StringNullCheck(vPrecaPromotion.vpreca.serial))
		{
			vPrecaSerial.text = vPrecaPromotion.vpreca.serial;
		}
	}

	public override void Init()
	{
		base.Init();
	}

	private void vPrecaPanelClosed(GameObject go)
	{
		// Tapping the close area does not close the panel directly. vPrecaOk hides it, and
		// vPrecaCancel leaves it open.
		UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, vPrecaOk, vPrecaCancel, 0, 13001454);
	}

	private void vPrecaOk(GameObject go)
	{
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.VPRECA_PROMOTION_PANEL);
	}

	private void vPrecaCancel(GameObject go)
	{
	}

	private void vPrecaCopyButtonClicked(GameObject go)
	{
		// While the "copied" label is visible with alpha above zero, further taps do nothing, so
		// its fade tween is not restarted mid-way.
		if (vPrecaCopyCompleteLabel.gameObject.activeSelf && vPrecaCopyCompleteLabel.color.a > 0f)
		{
			return;
		}
		SangokushirushAndroid.instance.ClipboardSetText(vPrecaSerial.text);
		UITweener component = vPrecaCopyCompleteLabel.GetComponent<UITweener>();
		// The tween is reset before the label is activated, so each copy plays the feedback from
		// its start.
		NGUIHelper.ResetUITween(component);
		vPrecaCopyCompleteLabel.gameObject.SetActive(true);
	}

	private void vPrecaWebViewButtonClicked(GameObject go)
	{
		NetworkPacketProtocol.CVprecaPromotion vPrecaPromotion = UnitySingleton<NetworkTableHelper>.instance.GetVPrecaPromotion();
		// The promotion is fetched again at click time, and the URL opens only if both the URL and
		// the serial are non-empty, the same test as in Awake_Init.
		if (vPrecaPromotion != null && vPrecaPromotion.vpreca != null && !UtilManager.StringNullCheck(vPrecaPromotion.vpreca.url) && !UtilManager.StringNullCheck(vPrecaPromotion.vpreca.serial))
		{
			Application.OpenURL(vPrecaPromotion.vpreca.url);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}

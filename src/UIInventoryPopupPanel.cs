/*
 * Shows the confirmation popup for upgrading one inventory item: the success chance, the stone and
 * coin costs, and an optional ad that adds 10 points to that chance. SetUpGradePopup fills the
 * labels, wires the three buttons and greys out the ad button when the item's stored ad flag is
 * already set. A finished ad sets that flag and adds 10 to both the shown percentage and the
 * stored per-item value. OK reports the flag to the caller's callback, while cancel clears the
 * flag; both take back the 10 points if the ad finished in this popup, then destroy the panel.
 */
using System;
using UnityEngine;

public class UIInventoryPopupPanel : UIPanelBase
{
    [Header("[Button]")]
    public UIButton okButton;
    public UIButton cancelButton;
    public GameObject adsButton;
    public UILabel okButtonLabel;
    public UILabel labelSuccessProbability;
    public UILabel labelUpStone;
    public UILabel labelUpCoin;
    public UILabel labelAds;
    public UILabel labelTitle;
    public UILabel labelInfo;
    public UILabel labelUpgradeButtonName;
    public UILabel labelProbabilityInfo;
    public UISprite upstoneImage;
    public UISprite coinImage;
    public UISprite backGroundBlack;
    public UILabel lorrovioTempMessage;
    /// <summary>
    /// Set by SetUpGradePopup; OkButtonClick passes true when the item's stored ad flag is set and
    /// false otherwise.
    /// </summary>
    Action<bool> ok;

    /// <summary>
    /// Percentage shown to the player, clamped to at most 100 and raised by 10 after a finished ad.
    /// </summary>
    int currentSuccessProb;
    /// <summary>
    /// True only after an ad finished in this popup instance; tells OK and cancel that the 10
    /// points added to the stored value must be taken back.
    /// </summary>
    bool isAdsShowed = false;
    /// <summary>
    /// Formatted into both preference keys, so the ad flag and the stored bonus are kept per item.
    /// </summary>
    string inventoryItemIndex = string.Empty;

    /// <summary>
    /// Left empty; this panel closes in the OK and cancel handlers, which destroy its object.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {

    }

    private void OnEnable()
    {
        // Registers itself with the lobby controller each time it is enabled.
        Singleton<LobbyController>.instance.SetInventoryWeaponPopupPanelCache(this);

        // Texts come from numeric keys and are set again on every enable.
        UnitySingleton<DataManager>.instance.SetText(labelTitle, 13000225);
        UnitySingleton<DataManager>.instance.SetText(labelInfo, 13000224);
        UnitySingleton<DataManager>.instance.SetText(labelUpgradeButtonName, 13000222);
        UnitySingleton<DataManager>.instance.SetText(labelProbabilityInfo, 13000223);

        UnitySingleton<DataManager>.instance.SetText(labelAds, 13001522);

        UnitySingleton<DataManager>.instance.SetText(lorrovioTempMessage, 13001553);
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    public override void Init()
    {
        base.Init();

    }

    /// <summary>
    /// Must be called before the player can click, since it is what wires the button handlers.
    /// </summary>
    public void SetUpGradePopup(string itemIndex, int successProbability, int upStone, int upCoin, Action<bool> okEvent, UIEventListener.VoidDelegate cancelEvent = null)
    {
        inventoryItemIndex = itemIndex;
        currentSuccessProb = successProbability;

        // int.Parse throws FormatException for a non-numeric index, before any label is filled.
        var equipData = int.Parse(itemIndex);
        SetLorrovioTempEventPos(Singleton<LobbyController>.instance.LorrovioEventConfirm(LANVAREX.DataKey.LorrovioThumEventEquipUpgrade, equipData));

        // 최대 100%
        if (currentSuccessProb >= 100)
        {
            // Only the upper bound is clamped: 120 shows as 100%, while a negative value is shown
            // as given.
            currentSuccessProb = 100;
        }

        labelSuccessProbability.text = currentSuccessProb.ToString() + "%";
        labelUpStone.text = upStone.ToString();//업그레이드 돌 갯수
        labelUpCoin.text = upCoin.ToString();//코인 갯수

        ok = okEvent;

        // Assigning onClick replaces any handler from an earlier call, so calling this twice
        // doesn't fire a click twice.
        UIEventListener.Get(okButton.gameObject).onClick = OkButtonClick;
        UIEventListener.Get(cancelButton.gameObject).onClick = CancelButtonClick;
        UIEventListener.Get(adsButton).onClick = AdsButtonClick;

        // The ad controller is prepared here, before the ad button can be pressed.
        UnitySingleton<UnityAdsController>.instance.SetResetTime();
        UnitySingleton<UnityAdsController>.instance.SetAdsTargetType("4");

        // When this item's ad flag is already stored, the button is greyed out and its collider
        // disabled, so no second ad can be watched until cancel clears the flag.
        if (CustomPlayerPrefs.GetBoolData(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, inventoryItemIndex)))
        {
            adsButton.GetComponent<UISprite>().spriteName = "button_unable_h188";
            adsButton.GetComponent<BoxCollider>().enabled = false;
            labelAds.gradientTop = CustomColor.NguiAdsDeActiveTopColor;
            labelAds.gradientBottom = CustomColor.NguiAdsDeActiveBottomColor;
        }
        else
        {
            adsButton.GetComponent<UISprite>().spriteName = "button_brown_w188";
            adsButton.GetComponent<BoxCollider>().enabled = true;
            labelAds.gradientTop = CustomColor.NguiAdsActiveTopColor;
            labelAds.gradientBottom = CustomColor.NguiAdsActiveBottomColor;
        }
    }

    /// <summary>
    /// With the event on, the cost row moves up 20 (stone icon y 2 to 22, labels 0 to 20), the
    /// probability row moves down 10 (-56 to -66), and the black background grows from 130 to 160
    /// to make room for the message.
    /// </summary>
    void SetLorrovioTempEventPos(bool isEventSwitch)
    {
        if (isEventSwitch)
        {
            upstoneImage.transform.localPosition = Vector3.right * -122 + Vector3.up * 22;
            coinImage.transform.localPosition = Vector3.right * 40 + Vector3.up * 22;
            labelUpStone.transform.localPosition = Vector3.right * -52 + Vector3.up * 20;
            labelUpCoin.transform.localPosition = Vector3.right * 112 + Vector3.up * 20;
            labelProbabilityInfo.transform.localPosition = Vector3.right * -45.95f + Vector3.up * -66;
            labelSuccessProbability.transform.localPosition = Vector3.right * 45.95f + Vector3.up * -66;

            backGroundBlack.height = 160;

            lorrovioTempMessage.gameObject.SetActive(true);
        }
        else
        {
            upstoneImage.transform.localPosition = Vector3.right * -122 + Vector3.up * 2;
            coinImage.transform.localPosition = Vector3.right * 40 + Vector3.up * 2;
            labelUpStone.transform.localPosition = Vector3.right * -52 + Vector3.up * 0;
            labelUpCoin.transform.localPosition = Vector3.right * 112 + Vector3.up * 0;
            labelProbabilityInfo.transform.localPosition = Vector3.right * -45.95f + Vector3.up * -56;
            labelSuccessProbability.transform.localPosition = Vector3.right * 45.95f + Vector3.up * -56;

            backGroundBlack.height = 130;

            lorrovioTempMessage.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 업그레이드 진행 여부
    /// </summary>
    /// <param name="go"></param>
    void OkButtonClick(GameObject go)
    {
        // With no callback the flag is not checked, but the upgrade state is still set and the
        // panel destroyed.
        if (ok != null)
        {
            if (CustomPlayerPrefs.GetBoolData(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, inventoryItemIndex)))
            {
                // The stored per-item bonus is reduced by the 10 points added when this popup's ad
                // finished, so the boost is spent on this one upgrade attempt. A flag kept from an
                // earlier, refused attempt had its 10 points taken back already.
                if (isAdsShowed == true)
                {
                    // Example: a stored 30 became 40 after the ad, and this brings it back to 30.
                    var upgradeProbability = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, inventoryItemIndex));
                    upgradeProbability -= 10;
                    CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, inventoryItemIndex), upgradeProbability);

                    isAdsShowed = false;
                }

                // True is passed whenever the flag is stored, whether or not the ad was watched in
                // this popup; unlike cancel, this path leaves the flag stored.
                ok(true);
            }
            else
            {
                ok(false);
            }
        }

        // Set even when the callback is null or the flag is absent.
        Singleton<LobbyController>.instance.GETIsUpgradeState = true;

        // SetActive hides the panel at once, while Unity's Destroy only removes the object at the
        // end of the frame.
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    void CancelButtonClick(GameObject go)
    {
        // Clearing the flag re-enables the ad button the next time this item's popup is set up.
        CustomPlayerPrefs.SetBool(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, inventoryItemIndex), false);
        // Example: stored 20 became 30 after the ad, so cancelling restores 20.
        if (isAdsShowed == true)
        {
            var upgradeProbability = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, inventoryItemIndex));
            upgradeProbability -= 10;
            CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, inventoryItemIndex), upgradeProbability);

            isAdsShowed = false;
        }

        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 광고해서 1회 실패 방어 적용 여부
    /// </summary>
    /// <param name="go"></param>
    void AdsButtonClick(GameObject go)
    {
        // Two-button confirmation; only AdvertisingOk goes on to show the ad.
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, new UIEventListener.VoidDelegate(AdvertisingOk), new UIEventListener.VoidDelegate(AdvertisingCancel), 13001522, 13001523, string.Empty, string.Empty);
    }

    void AdvertisingOk(GameObject go)
    {
        UnitySingleton<UnityAdsController>.instance.ShowAdvertising(AdvertisingComplete);
    }

    /// <summary>
    /// Declining changes nothing, and the ad button stays enabled.
    /// </summary>
    void AdvertisingCancel(GameObject go)
    {
    }

    void AdvertisingComplete(AdsCallBackType isResult)
    {
        // The time scale is set back to 1 for every result, before the result is checked.
        Time.timeScale = 1;

        switch (isResult)
        {
            case AdsCallBackType.FINISHED:
                // Marks that OK or cancel must take the 10 points back from the stored value.
                isAdsShowed = true;
                CustomPlayerPrefs.SetBool(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, inventoryItemIndex), true);

                adsButton.GetComponent<UISprite>().spriteName = "button_unable_h188";
                adsButton.GetComponent<BoxCollider>().enabled = false;
                labelAds.gradientTop = CustomColor.NguiAdsDeActiveTopColor;
                labelAds.gradientBottom = CustomColor.NguiAdsDeActiveBottomColor;

                // The shown value is clamped but the stored one is not: shown 95 becomes 100,
                // while stored 20 becomes 30.
                currentSuccessProb += 10;
                // 최대 100%
                if (currentSuccessProb >= 100)
                {
                    currentSuccessProb = 100;
                }
                labelSuccessProbability.text = currentSuccessProb.ToString() + "%";

                var upgradeProbability = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, inventoryItemIndex));
                upgradeProbability += 10;
                CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, inventoryItemIndex), upgradeProbability);

                // The message text is formatted with the same 10 points.
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsSuccessOk, null, string.Empty,
                    string.Format(UnitySingleton<DataManager>.instance.GetText(13001510), 10), string.Empty, string.Empty);
                break;
            // For these results no state changes, so the ad button stays enabled and the player
            // can try again.
            case AdsCallBackType.NOFINISHED:
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsFailedOk, null, 0, 13001521, string.Empty, string.Empty);
                break;
            case AdsCallBackType.READYING:
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsFailedOk, null, 0, 13001526, string.Empty, string.Empty);
                break;
            case AdsCallBackType.SHOWING:
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsFailedOk, null, 0, 13001527, string.Empty, string.Empty);
                break;
        }
    }

    /// <summary>
    /// Both message callbacks do nothing, so dismissing a message leaves the popup as it is.
    /// </summary>
    private void AdsSuccessOk(GameObject go)
    {

    }

    private void AdsFailedOk(GameObject go)
    {

    }
    /// <summary>
    /// Only forwards to the base class.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

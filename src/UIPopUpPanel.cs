/*
 * Builds and shows a reusable confirmation popup. SetData takes a variable-length argument list
 * and uses it to fill the title, explanation, goods icon and amount. It also chooses which of the
 * OK, Cancel and advertising buttons appear and stores the callback each one will fire.
 * NetworkPopup then sets positions, sizes, fonts and colours, using a compact layout for network
 * popups and a larger one otherwise, and it hides the goods row when no amount is given. Each
 * button click runs its stored callback, if one is set, and then calls AnimationEndSuccess.
 */
using UnityEngine;
using LANVAREX;

public class UIPopUpPanel : UIPanelBase
{
    /// <summary>
    /// Sprite names that callers can pass as the third popupInfo entry; of these, only jewel is
    /// checked in the code here, where it brings up the remaining-jewel label.
    /// </summary>
    public const string money = "image_gold";
    public const string jewel = "image_jewel";
    public const string mandu = "image_mandu";
    public const string upstone = "image_upstone";
    public const string yen = "icon_yen";

    /// <summary>
    /// Chooses the button set: Message shows only OK, None shows OK and Cancel, and
    /// AdvertisingMessage shows all three.
    /// </summary>
    public enum PopUpType
    {
        None,
        Message,
        AdvertisingMessage
    }

    /// <summary>
    /// Of these values, only Network changes behaviour here: it makes NetworkPopup use the compact
    /// layout.
    /// </summary>
    public enum PopupPanelType
    {
        CharacterResurrection,
        CharcterBuy,
        StuffSell,
        EquipmentLevelup,
        EquipmentCreate,
        CashShop,
        GoodsLack,
        Network,
        None,
        Cancel,
        Force
    }

    public UIButton OKButton;
    public UIButton CancelButton;

    public GameObject AdvertisingButton;
    public UILabel advertisingName;
    public UILabel advertisingRemainTime;

    public UILabel TitleLabel;
    public UILabel ExplanationLabel;

    public UISprite backGroundBase;
    public UISprite backGroundBlack;

    public UISprite iconGoods;
    public UILabel goodsValue;

    public UILabel remainderJewel;

    /// <summary>
    /// Callbacks saved by SetData and run by the matching click handlers; they are replaced only
    /// when SetData gets at least one popupInfo entry, so otherwise the previous popup's callbacks
    /// stay in place.
    /// </summary>
    UIEventListener.VoidDelegate mEvent;
    UIEventListener.VoidDelegate mCancelEvent;
    UIEventListener.VoidDelegate mAdvertisingEvent;

    public TweenScaleCompleteAction tweenScaleResponse;

    /// <summary>
    /// Runs on every enable, so the lobby controller's cached popup reference is set again each
    /// time the panel becomes active.
    /// </summary>
    private void OnEnable()
    {
        Singleton<LobbyController>.instance.SetPopupPanelCache(this);
    }

	public override void Awake_Init ()
	{
        base.Awake_Init();
		PopupButtonInit();
	}

    /// <summary>
    /// Overrides the base close handling with an empty body; the click handlers below end the popup
    /// through AnimationEndSuccess instead.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
    }

	/// <summary>
	/// The handlers are assigned to onClick rather than added, so calling this again from SetData
	/// replaces them and never stacks duplicates.
	/// </summary>
	private void PopupButtonInit()
	{
		UIEventListener.Get(OKButton.gameObject).onClick = ClickEvent;
		UIEventListener.Get(CancelButton.gameObject).onClick = CancelClickEvent;
        UIEventListener.Get(AdvertisingButton).onClick = AdvertisingClickEvent;

        UnitySingleton<DataManager>.instance.SetText(advertisingName, 13001524);
	}

	public void SetDepth(int depth)
	{
	}

    /// <summary>
    /// Does nothing when popupInfo is empty. Entries are read by position: one entry sets the
    /// title, two adds the explanation, three adds the icon sprite name and four adds the amount.
    /// Non-string entries become null through the as cast, while the amount may be any object. For
    /// example, ("Buy", "Spend?", jewel, 50) shows the jewel icon, the text "50" and the
    /// remaining-jewel label. Five or more entries match no case and leave the labels as they were.
    /// </summary>
    public void SetData(PopUpType _type, PopupPanelType popupPanelType, UIEventListener.VoidDelegate _event, UIEventListener.VoidDelegate _cancelEvnet, UIEventListener.VoidDelegate _advertisingAction, params object[] popupInfo)
    {
        PopupButtonInit();

        if (popupInfo.Length > 0)
        {
            if (_type == PopUpType.AdvertisingMessage)
            {
                // For advertising popups the ad controller's timer is stopped, then restarted and
                // bound to the advertising name, the remaining-time label and the button sprite.
                UnitySingleton<UnityAdsController>.instance.StopTimer();
                UnitySingleton<UnityAdsController>.instance.RunTimerResurrection("2", advertisingName, advertisingRemainTime, AdvertisingButton.GetComponent<UISprite>());
            }


            switch (popupInfo.Length)
            {
                case 1:
                    TitleLabel.text = popupInfo[0] as string;
                    break;
                case 2:
                    TitleLabel.text = popupInfo[0] as string;
                    ExplanationLabel.text = popupInfo[1] as string;
                    break;
                case 3:
                    TitleLabel.text = popupInfo[0] as string;
                    ExplanationLabel.text = popupInfo[1] as string;
                    iconGoods.spriteName = popupInfo[2] as string;
                    break;
                case 4:
                    TitleLabel.text = popupInfo[0] as string;
                    ExplanationLabel.text = popupInfo[1] as string;
                    iconGoods.spriteName = popupInfo[2] as string;
                    goodsValue.text = string.Format("{0}", popupInfo[3]);
                    break;
            }

            // Sets a fixed explanation box size on every call, whichever layout follows.
            ExplanationLabel.width = 620;
            ExplanationLabel.height = 120;

            // goodsValue.text may still hold the amount from an earlier popup when fewer than four
            // entries are passed, so in that case no amount is passed and the icon and value are hidden.
            NetworkPopup(_type, popupPanelType == PopupPanelType.Network ? true : false, popupInfo.Length < 4 ? string.Empty : goodsValue.text);

            // NetworkPopup ends with the same visibility switch, so the buttons are already in
            // this state; this repeat leaves them unchanged.
            switch (_type)
            {
                case PopUpType.Message:
                    {
                        OKButton.gameObject.SetActive(true);
                        CancelButton.gameObject.SetActive(false);
                        AdvertisingButton.SetActive(false);
                        break;
                    }
                case PopUpType.None:
                    {
                        OKButton.gameObject.SetActive(true);
                        CancelButton.gameObject.SetActive(true);
                        AdvertisingButton.SetActive(false);
                        break;
                    }
                case PopUpType.AdvertisingMessage:
                    {
                        OKButton.gameObject.SetActive(true);
                        CancelButton.gameObject.SetActive(true);
                        AdvertisingButton.SetActive(true);
                        break;
                    }
            }

            // Callbacks are stored last; null delegates are allowed because the click handlers
            // check for null before invoking.
            mEvent = _event;
            mCancelEvent = _cancelEvnet;
            mAdvertisingEvent = _advertisingAction;
        }
    }

    /// <summary>
    /// Sets the layout in two stages: first by isNetwork, then by goods visibility, then by popup
    /// type. The type stage may overwrite button positions set by the first stage.
    /// </summary>
    private void NetworkPopup(PopUpType _type, bool isNetwork, string goodsAmount)
    {
        if (isNetwork)
        {
            // The compact network layout centres OK at (0, -100) and leaves Cancel wherever it was
            // last placed.
            Vector3 okBtnpos = Vector3.right * 0 + Vector3.up * -100;
            OKButton.transform.localPosition = okBtnpos;

            ExplanationLabel.transform.localPosition = Vector3.zero;

            backGroundBase.width = 625;
            // With an amount, the dark strip grows into a 625x125 panel behind the text; without
            // one, it is deactivated instead.
            if (goodsAmount != string.Empty)
            {
                backGroundBlack.transform.localPosition = Vector3.right * 0 + Vector3.up * 5;
                backGroundBlack.width = 625;
                backGroundBlack.height = 125;
            }
            else
            {
                backGroundBlack.gameObject.SetActive(false);
            }
        }
        else
        {
            // The full layout puts OK on the right at (105, -145) and Cancel on the left at (-102,
            // -145), and gives the title and explanation fixed sizes and colours.
            Vector3 okBtnpos = Vector3.right * 105 + Vector3.up * -145;
            OKButton.transform.localPosition = okBtnpos;
            Vector3 cancelBtnpos = Vector3.right * -102 + Vector3.up * -145;
            CancelButton.transform.localPosition = cancelBtnpos;

            TitleLabel.transform.localPosition = Vector3.right * 0 + Vector3.up * 166;
            TitleLabel.fontSize = 30;
            TitleLabel.color = new Color(1f, 0.827451f, 0.5254902f, 1f);

            ExplanationLabel.transform.localPosition = Vector3.right * 0 + Vector3.up * 54;
            ExplanationLabel.fontSize = 24;
            ExplanationLabel.color = new Color(0.80784315f, 0.73333335f, 0.63529414f, 1f);

            iconGoods.transform.localPosition = Vector3.right * -140 + Vector3.up * -58;
            // Reads the sprite name left by SetData. With no third entry this is the name from an
            // earlier popup, or from the prefab.
            if (iconGoods.spriteName == jewel)
            {
                // For jewels, the amount sits nearer the icon (x -46) to make room for the
                // remaining-jewel label on the right.
                goodsValue.transform.localPosition = Vector3.right * -46 + Vector3.up * -58;

                remainderJewel.transform.localPosition = Vector3.right * 161 + Vector3.up * -58;
                remainderJewel.fontSize = 20;
                remainderJewel.color = new Color(0.80784315f, 0.73333335f, 0.63529414f, 1f);
                // The localized text is used as the format string, and the player's current cash
                // fills its {0} placeholder.
                remainderJewel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001350), UnitySingleton<NetworkTableHelper>.instance.GetGoods().cash);
                remainderJewel.gameObject.SetActive(true);
            }
            else
            {
                goodsValue.transform.localPosition = Vector3.right * 103 + Vector3.up * -58;
                remainderJewel.gameObject.SetActive(false);
            }


            backGroundBase.width = 620;
            backGroundBase.height = 407;
            backGroundBlack.transform.localPosition = Vector3.right * 0 + Vector3.up * -58;
            backGroundBlack.width = 460;
            backGroundBlack.height = 55;
        }

        // goodsAmount is empty whenever SetData received fewer than four entries, and that hides
        // both the icon and the amount.
        if (goodsAmount != string.Empty)
        {
            iconGoods.gameObject.SetActive(true);
            goodsValue.gameObject.SetActive(true);
        }
        else
        {
            iconGoods.gameObject.SetActive(false);
            goodsValue.gameObject.SetActive(false);
        }

        switch (_type)
        {
            case PopUpType.Message:
                {
                    OKButton.gameObject.SetActive(true);
                    CancelButton.gameObject.SetActive(false);
                    AdvertisingButton.SetActive(false);

                    break;
                }
            case PopUpType.None:
                {
                    OKButton.gameObject.SetActive(true);
                    CancelButton.gameObject.SetActive(true);
                    AdvertisingButton.SetActive(false);

                    // Mirrors OK to the Cancel button's x position. With Cancel at (-102, -145)
                    // from the full layout, OK moves to (102, -145). In the network layout,
                    // Cancel's earlier position is mirrored instead.
                    Vector3 okBtnpos = Vector3.right * Mathf.Abs(CancelButton.transform.localPosition.x) + Vector3.up * CancelButton.transform.localPosition.y;
                    OKButton.transform.localPosition = okBtnpos;

                    break;
                }
            case PopUpType.AdvertisingMessage:
                {
                    // Spreads the three buttons across the popup: OK at x 198, Cancel at x 0, and
                    // the advertising button at (-198, -145). OK and Cancel keep their current y
                    // values.
                    Vector3 okBtnpos = Vector3.right * 198 + Vector3.up * OKButton.transform.localPosition.y;
                    OKButton.transform.localPosition = okBtnpos;
                    Vector3 cancelBtnpos = Vector3.right * 0 + Vector3.up * CancelButton.transform.localPosition.y;
                    CancelButton.transform.localPosition = cancelBtnpos;
                    AdvertisingButton.transform.localPosition = Vector3.right * -198 + Vector3.up * -145;

                    OKButton.gameObject.SetActive(true);
                    CancelButton.gameObject.SetActive(true);
                    AdvertisingButton.SetActive(true);

                    break;
                }
        }
    }

    /// <summary>
    /// In the non-network layout, NetworkPopup resets this size to 24, so this call only lasts if
    /// it is made after SetData.
    /// </summary>
    public void SetFontSize(int size)
    {
        ExplanationLabel.fontSize = size;
    }

    /// <summary>
    /// Each click handler runs its stored callback first, if one is set, and then always calls
    /// AnimationEndSuccess.
    /// </summary>
    void ClickEvent(GameObject go)
    {
        if (mEvent != null) mEvent(go);

        AnimationEndSuccess();
    }

    void CancelClickEvent(GameObject go)
    {
        if (mCancelEvent != null) mCancelEvent(go);

        AnimationEndSuccess();
    }

    void AdvertisingClickEvent(GameObject go)
    {
        if (mAdvertisingEvent != null) mAdvertisingEvent(go);

        AnimationEndSuccess();
    }
}

/*
 * Shows the result of one gacha pull. After OnEnable wires the buttons, callers fill the panel
 * with SetGachaResultInfo and pick the visible buttons with SetButtonState. The stored gacha type
 * then guides the re-pick and close handlers. Re-pick and remainder dispatch a command and then
 * close. Closing decides whether the card pick result panel is also hidden, advances the tutorial
 * if it is unfinished, unloads the card texture and destroys this object. Tapping the card or the
 * scale button toggles the card tweens and the black overlay together.
 */
using UnityEngine;

public class UIGachaResultPanel : UIPanelBase
{
    public GameObject repickButton;
    public GameObject closeButton;
    public GameObject remainderButton;
    public GameObject scaleButton;
    public UISprite resultItemIcon;
    public UISprite resultItemIconGrade;
    public UISprite resultItemIconStar;
    public UILabel resultItemName;
    public UILabel resultItemSmallPlaceInfoKey1;
    public UILabel resultItemSmallPlaceInfoValue1;
    public UILabel resultItemSmallPlaceInfoKey2;
    public UILabel resultItemSmallPlaceInfoValue2;
    public UILabel resultItemLevel;
    public UILabel remainderLabel;
    public UILabel resultItemSmallStuffInfo;
    public UILabel resultItemAmount;
    public UILabel resultItemBigPlaceInfo;
    public UITexture cardImage;
    public UILabel cardIamageName;
    public GameObject blackImage;
    public float cardMoveTime;
    /// <summary>
    /// Every UITweener on the card image, collected in OnEnable; CardClick drives all of them in
    /// the same direction.
    /// </summary>
    UITweener[] cardImageTweens;
    /// <summary>
    /// Starts false, and each card tap flips it: odd taps play the tweens forward with the overlay
    /// shown, even taps play them back and hide it.
    /// </summary>
    bool cardTweenForward;
    public UILabel labelRetry;
    public UILabel labelClose;

    /// <summary>
    /// Stays NONE until SetGachaResultInfo runs. Re-pick treats NONE as "no result" and shows a
    /// popup instead, and closing uses the type to decide whether the result panel is hidden.
    /// </summary>
    LANVAREX.GachaType finalGachaType = LANVAREX.GachaType.NONE;

    void OnEnable()
    {
        Singleton<LobbyController>.instance.SetCardResultPanelCache(this);
        // Handlers are assigned with =, not +=, so enabling the panel again replaces them rather
        // than stacking duplicate click calls.
        UIEventListener.Get(repickButton).onClick = RePickButtonClick;
        UIEventListener.Get(closeButton).onClick = CloseButtonClick;
        UIEventListener.Get(scaleButton).onClick = CardScaleButtonClick;
        UIEventListener.Get(remainderButton).onClick = RemainderButtonClick;
        UIEventListener.Get(cardImage.gameObject).onClick = CardClick;

        UnitySingleton<DataManager>.instance.SetText(labelRetry, 13000236);
        UnitySingleton<DataManager>.instance.SetText(labelClose, 13000237);

        // Must be filled before the first CardClick, which iterates this array.
        cardImageTweens = cardImage.GetComponents<UITweener>();
    }

    /// <summary>
    /// Empty override without a base call, so the base PopupClose does nothing here and closing
    /// goes through CloseButtonClick.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
    }

    public override void Init()
    {
        base.Init();
    }

    void RePickButtonClick(GameObject go)
    {
        if (finalGachaType == LANVAREX.GachaType.NONE)
        {
            // No gacha type was ever set, so there is nothing to re-pick; the player gets a
            // single-button message popup instead.
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NetworkOk, null, 0, 13000112);
        }
        else
        {
            // The command takes the gacha type as a string argument.
            string type = UtilManager.EnumToString(finalGachaType);
            Singleton<CommandManager>.instance.Excute(UIEquipItemPickPanel.RepickCommand, type);
        }
        // Runs in both branches, so this panel is torn down after the re-pick request or the
        // popup.
        CloseButtonClick(null);
    }

    void RemainderButtonClick(GameObject go)
    {
        // Hands the remaining multiple-pick draws to the multi-result command, then closes this
        // single result.
        Singleton<CommandManager>.instance.Excute(UICardResultPanel.MultipleRepickCommand);
        CloseButtonClick(null);
    }

    void NetworkOk(GameObject go)
    {
    }

    void CardScaleButtonClick(GameObject go)
    {
        // The scale button is just a second tap target for the same card zoom toggle.
        CardClick(null);
    }

    void CardClick(GameObject go)
    {
        cardTweenForward = !cardTweenForward;
        blackImage.SetActive(cardTweenForward);
        int cnt = cardImageTweens.Length;
        for (int i = 0; i < cnt; i++)
        {
            // Each tween is reset toward the new direction with cardMoveTime as its duration.
            NGUIHelper.ResetUITween(cardImageTweens[i], cardTweenForward, false, cardMoveTime);
        }
    }

    void CloseButtonClick(GameObject go)
    {
		// Single-pick types hide the result panel at once. For the two multiple-pick types it is
		// hidden only when the multi panel's count has gone below zero. With a count of 2 it stays
		// open for the next results, and with -1 it is hidden.
		if (finalGachaType != LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK &&
			finalGachaType != LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK)
		{
			UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.CARDPICKRESUTL_PANEL);
		}
		else
		{
			UICardResultPanel multiResultPanel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CARDPICKRESUTL_PANEL).GetComponent<UICardResultPanel>();
			if(multiResultPanel)
			{
                if (multiResultPanel.GETMultiGachaCount < 0)
                {
                    UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.CARDPICKRESUTL_PANEL);
                }
			}
		}
		// A TutorialAllClear value of 0 means the tutorial is still running, so the tutorial
		// finger pointer is advanced to its next step.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
		}

		if(cardImage != null && cardImage.mainTexture != null)
		{
			// Frees the card texture loaded for this result before the panel goes away.
			Resources.UnloadAsset(cardImage.mainTexture);
            cardImage = null;
			Destroy(cardImage);
		}

        // Destroys the whole panel object, so each instance shows one result only.
        Destroy(this.gameObject);
    }

    public void SetPanelDepth(int depth)
    {
        // A higher NGUI panel depth draws this panel above panels with lower depth.
        GetComponent<UIPanel>().depth = depth;
    }

    /// <summary>
    /// REMAINDER_REPICK shows only the remainder button. REPICK shows re-pick and close, with close
    /// at x 72. CLOSE shows only close, centred at x 0. Any other value leaves the buttons
    /// unchanged.
    /// </summary>
    public void SetButtonState(LANVAREX.GachaButtonType gachaButtonType)
    {
        switch (gachaButtonType)
        {
            case (LANVAREX.GachaButtonType.REMAINDER_REPICK):
			repickButton.SetActive(false);
			closeButton.SetActive(false);
			remainderButton.SetActive(true);
                break;
            case (LANVAREX.GachaButtonType.REPICK):
                repickButton.SetActive(true);
                closeButton.SetActive(true);
                remainderButton.SetActive(false);
                // Evaluates to (72, -211), which puts close to the right of the re-pick button.
                closeButton.transform.localPosition = (Vector2.right * 72) + (Vector2.up * -211);
                break;
            case (LANVAREX.GachaButtonType.CLOSE):
                repickButton.SetActive(false);
                closeButton.SetActive(true);
                remainderButton.SetActive(false);
                closeButton.transform.localPosition = (Vector2.right * 0) + (Vector2.up * -211);
                break;
        }
    }

    /// <summary>
    /// Card types show the card art, level and two key/value rows. Stuff types reuse `level` as an
    /// item amount and show `smallInfo1` as their single info line. Any other type skips the switch
    /// but still sets the shared icon, name and info below.
    /// </summary>
    public void SetGachaResultInfo
        (LANVAREX.GachaType type, string itemIconName, string level, string grade, string starGrade,
		string name, string info, string smallInfo1, string smallInfo1Value = "", string smallInfo2 = "", string smallInfo2Value = "", int remainderCount = 0)
    {
        // Stored before anything else so the re-pick and close handlers see the type of this
        // result.
        finalGachaType = type;

        switch (type)
        {
            case LANVAREX.GachaType.CARD_BASE:
            case LANVAREX.GachaType.CARD_SPECIAL:
            case LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK:
            case LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK:
                cardIamageName.text = name;

                scaleButton.SetActive(true);

				// The texture path is the card resource path plus the icon name. If no texture
				// loads, cardImage is neither assigned nor activated and keeps its previous state.
				Texture2D cardTexture = Singleton<LobbyController>.instance.GetCardFromPath(string.Format("{0}{1}", LANVAREX.NGUIResourcesPath.NGUICardPath, itemIconName));
				if (cardTexture)
				{
					cardImage.mainTexture = cardTexture;
					cardImage.gameObject.SetActive(true);
				}
                resultItemAmount.gameObject.SetActive(false);
                resultItemLevel.gameObject.SetActive(true);
                // For example, level "7" is shown as "Lv 7".
                resultItemLevel.text = string.Format("Lv {0}", level);
                resultItemSmallStuffInfo.gameObject.SetActive(false);
                resultItemSmallPlaceInfoKey1.gameObject.SetActive(true);
                resultItemSmallPlaceInfoKey1.text = smallInfo1;
                resultItemSmallPlaceInfoValue1.gameObject.SetActive(true);
                resultItemSmallPlaceInfoValue1.text = smallInfo1Value;
                resultItemSmallPlaceInfoKey2.gameObject.SetActive(true);
                resultItemSmallPlaceInfoKey2.text = smallInfo2;
                resultItemSmallPlaceInfoValue2.gameObject.SetActive(true);
				resultItemSmallPlaceInfoValue2.text = smallInfo2Value;

				//remainder
				if (remainderCount != 0)
				{
					// Only set when remainderCount is non-zero; with 0 the label keeps whatever
					// text it already had.
					remainderLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001506), remainderCount);
				}
                break;
            case LANVAREX.GachaType.STUFF_BASE:
            case LANVAREX.GachaType.STUFF_SPECIAL:
                scaleButton.SetActive(false);
                resultItemLevel.gameObject.SetActive(false);
                resultItemAmount.gameObject.SetActive(true);
                // For stuff results the `level` argument is the quantity, so "15" is shown as
                // "15".
                resultItemAmount.text = string.Format("{0}", level);
                resultItemSmallStuffInfo.gameObject.SetActive(true);
                resultItemSmallPlaceInfoKey1.gameObject.SetActive(false);
                resultItemSmallPlaceInfoValue1.gameObject.SetActive(false);
                resultItemSmallPlaceInfoKey2.gameObject.SetActive(false);
                resultItemSmallPlaceInfoValue2.gameObject.SetActive(false);
                resultItemSmallStuffInfo.text = smallInfo1;
                break;
        }

        // The same icon name also serves as the card texture file name in the card branch.
        resultItemIcon.spriteName = itemIconName;
        // A grade of "3" selects sprite "grade_3", and a star grade of "2" selects "star_2".
        resultItemIconGrade.spriteName = string.Format("grade_{0}", grade);
        resultItemIconStar.spriteName = string.Format("star_{0}", starGrade);
        resultItemName.text = name;
        resultItemBigPlaceInfo.text = info;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

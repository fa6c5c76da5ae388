/*
 * Drives the card upgrade panel, where a source card and a second card are chosen and then sent
 * for upgrade. Three small commands let other code query the panel's source card by string key.
 * One returns its star number, and two test an index or a star grade against it. SetCardIcon fills
 * the source slot, showing the cost looked up from the upgrade table in red when owned stuff is
 * short, or the destination slot, which re-checks the upgrade button. UpgradeButtonClick sends a
 * CardEvol request. Its callback refreshes goods and opens the upgrade result panel, or shows a
 * money-shop or failure popup. The commands are registered in OnEnable and Init and removed in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardUpgradePanelSrcCardStarGradeCommand : Command
{
	private UIInventoryCardUpgradePanel cardUpGradePanel; 

	public CardUpgradePanelSrcCardStarGradeCommand (UIInventoryCardUpgradePanel upgradeCardPanel)
	{
		if (upgradeCardPanel != null)
		{
			this.cardUpGradePanel = upgradeCardPanel;
		}
	}

	/// <summary>
	/// The type parameter T is ignored; the source card's star number is read at call time, so it
	/// reflects the latest SetCardIcon.
	/// </summary>
	public override object Excute<T> ()
	{
		return cardUpGradePanel.invenItemSrc.GETItemGradeStarNumber;
	}
}

public class CardUpgradePanelDesCardCommand : Command
{
	private UIInventoryCardUpgradePanel cardUpGradePanel;
	
	public CardUpgradePanelDesCardCommand (UIInventoryCardUpgradePanel upgradeCardPanel)
	{
		if(upgradeCardPanel != null)
		{
			this.cardUpGradePanel = upgradeCardPanel;
		}
	}

	/// <summary>
	/// Returns true only when the given index equals the source card's inventory index, and false
	/// when no panel was given.
	/// </summary>
	public override bool Excute(object arg)
	{
		if(cardUpGradePanel != null)
		{
			// `arg` must be a boxed int; unboxing any other type throws InvalidCastException.
			int invenIndex = (int)arg;
			if(cardUpGradePanel.invenItemSrc.GETItemIndex == invenIndex)
			{
				return true;
			}
		}
		return false;
	}
}

public class CardUpgradePanelDesCardStarGradeCommand : Command
{
	private UIInventoryCardUpgradePanel cardUpGradePanel;
	
	public CardUpgradePanelDesCardStarGradeCommand (UIInventoryCardUpgradePanel upgradeCardPanel)
	{
		if(upgradeCardPanel != null)
		{
			this.cardUpGradePanel = upgradeCardPanel;
		}
	}

	public override bool Excute(object arg)
	{
		if(cardUpGradePanel != null)
		{
			// Same unboxing rule as above, compared against the source card's star number.
			int starGrade = (int)arg;
			if(cardUpGradePanel.invenItemSrc.GETItemGradeStarNumber == starGrade)
			{
				return true;
			}
		}
		return false;
	}
}

public class UIInventoryCardUpgradePanel : UIPanelBase 
{
	/// <summary>
	/// Keys under which this panel's commands are registered in CommandManager; other code executes
	/// the commands by these strings.
	/// </summary>
	public static string inventoryCardUpgradeDesCardState = "inventoryCardUpgradeDesCardState";
	public static string inventoryCardUpgradeDesCardStarGradeState = "inventoryCardUpgradeDesCardStarGradeState";
	public static string inventoryCardUpgradeSrcCardGradeStar = "inventoryCardUpgradeSrcCardGradeStar";

	public enum CardUpgradeType
	{
		SRC_CARD,
		DES_CARD,
	}

	/// <summary>
	/// The source slot is filled by SetCardIcon(SRC_CARD), and its item id drives every
	/// upgrade-cost lookup.
	/// </summary>
	public InventoryItem invenItemSrc;
	/// <summary>
	/// The destination slot shows the "icon_mini_card" placeholder while empty, and
	/// UpgradeButtonClick rejects that state.
	/// </summary>
	public InventoryItem invenItemDes;
	public UISprite needStuffIcon;
	public UILabel goodsNeedValue;
	public UILabel stuffNeedValue;
	public UIButton cardUpgradeButton;
	public UISprite cardUpgradeButtonBG;
	public UIButton cardUpgradePanelClose;
	public UILabel cardTitleName;
	public UILabel cardInfo;
	public UILabel cardUpgradeButtonName;
	public UILabel desCardTitleName;

    void OnEnable()
    {
        UnitySingleton<DataManager>.instance.SetText(cardTitleName, 13000270);
        UnitySingleton<DataManager>.instance.SetText(cardUpgradeButtonName, 13000271);
        UnitySingleton<DataManager>.instance.SetText(cardInfo,  13000272);
        UnitySingleton<DataManager>.instance.SetText(desCardTitleName,   13000272);

		//init invenItemDes
        if(invenItemDes != null)
        {
            // Resets the destination slot each time the panel opens, so no earlier destination
            // card carries over.
            invenItemDes.SetItem();
        }
		// The button starts disabled until a destination card is placed.
		CardUpgradeButtonState(false);

		// Registered on each enable, unlike the two commands in Init.
		Singleton<CommandManager>.instance.Add(inventoryCardUpgradeSrcCardGradeStar , new CardUpgradePanelSrcCardStarGradeCommand(this));
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

	public override void Init ()
	{
		base.Init ();
		
		UIEventListener.Get(cardUpgradeButton.gameObject).onClick = UpgradeButtonClick;
		UIEventListener.Get(cardUpgradePanelClose.gameObject).onClick = CloseClick;
		
		Singleton<CommandManager>.instance.Add(inventoryCardUpgradeDesCardState, new CardUpgradePanelDesCardCommand(this));
		Singleton<CommandManager>.instance.Add(inventoryCardUpgradeDesCardStarGradeState, new CardUpgradePanelDesCardStarGradeCommand(this));
	}

	void CloseClick(GameObject go)
	{
		// Only dispatches the inventory panel's revert and sort-flush commands; this panel does
		// not hide itself here.
		Singleton<CommandManager>.instance.Excute(UIInventoryPanel.revertCharacterInfoPanel);
		Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventorySortFlush);
	}

	void UpgradeButtonClick(GameObject go)
	{
        // Sends the request only when a real destination card is set and neither cost label is
        // red; SetCardIcon turns the stuff label red when owned stuff is below the requirement.
        if (invenItemDes.GETItemIcon.spriteName != "icon_mini_card" &&
            goodsNeedValue.color != Color.red &&
            stuffNeedValue.color != Color.red)
        {
            // Both cards travel as their inventory indexes in string form.
            Singleton<NetworkTableController>.instance.CardEvol(invenItemSrc.GETItemIndex.ToString(),
                                                                            invenItemDes.GETItemIndex.ToString(),
                                                                            CardUpgradeCallBack);
        }
	}
	
	void CardUpgradeCallBack(string ret_code, string data)
	{
		if(ret_code == "RET_OK")
		{
			// Refreshes goods first; the result panel opens only in the completion callback, after
			// the refresh.
			Singleton<CommandManager>.instance.Excute(UIGoodsPanel.goodsPanelFlush, (Action)GoodsPanelFlushComplete);

		}
		else if(data.Contains("E_MONEY_LACK"))
		{
			// Any other error containing E_MONEY_LACK offers a jump to the money shop.
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCashShopCancel, 13000054, 13000013);
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotUpgradeCardOk, null, 0, 13000273);
		}
	}

	void NotUpgradeCardOk(GameObject go)
	{

	}

	void GoMoneyCashShopOk(GameObject go)
	{
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.MONEY);
	}
	
	void GoCashShopCancel(GameObject go)
	{

	}
	
	void GoodsPanelFlushComplete()
	{
		// Expects invenItemSrc and invenItemDes to still hold the upgraded pair. Names come from
		// each card's level-0 skill card text.
		UICardUpgradePanel cardUpgradePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CARDUPGRADE_PANEL) as UICardUpgradePanel;
		if(cardUpgradePanel)
		{
			cardUpgradePanel.SetCardEvent(invenItemSrc.GETItemId.ToString(),
			                              LANVAREX.NGUIResourcesPath.NGUICardPath + invenItemSrc.GETItemIcon.spriteName,
			                              UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(UnitySingleton<DataManager>.instance.GetSkillCardInfo(invenItemSrc.GETItemId, 0).text1).nameText,
                                          LANVAREX.NGUIResourcesPath.NGUICardPath + invenItemDes.GETItemIcon.spriteName,
			                              UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(UnitySingleton<DataManager>.instance.GetSkillCardInfo(invenItemDes.GETItemId, 0).text1).nameText);
		}
	}

	public void SetCardIcon(CardUpgradeType cardUpgradeType, InventoryItem invenItem)
	{
		// The level is parsed back from the slot label: "Lv 7" becomes "7", then 7. A label in any
		// other form makes Convert.ToInt32 throw FormatException.
		string level = invenItem.GETItemLevel.text.Replace("Lv ", string.Empty);
		switch(cardUpgradeType)
		{
			case CardUpgradeType.SRC_CARD:
			invenItemSrc.SetItem(LANVAREX.InventoryType.CARD, invenItem.GETItemId, invenItem.GETItemIndex, 
			                     Convert.ToInt32(level), invenItem.GETItemGradeStarNumber, invenItem.GETItemIcon.spriteName,invenItem.GETItemIconGrade.spriteName);
				invenItemSrc.SetItemDisable(false);
			// Every cost field comes from the upgrade table entry keyed by the source card id.
			string goodsValue = UnitySingleton<NetworkTableHelper>.instance.GetSkillCardUpgradeInfo(invenItem.GETItemId.ToString()).needMoney;
			string stuffIconName = UnitySingleton<DataManager>.instance.GetStuffInfo(UnitySingleton<NetworkTableHelper>.instance.GetSkillCardUpgradeInfo(invenItem.GETItemId.ToString()).stuffID).iconName;
			string stuffValue = UnitySingleton<NetworkTableHelper>.instance.GetSkillCardUpgradeInfo(invenItem.GETItemId.ToString()).stuffValue;
			int invenSummaryValue = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItemNumber(UnitySingleton<NetworkTableHelper>.instance.GetSkillCardUpgradeInfo(invenItem.GETItemId.ToString()).stuffID);
			Color color = Color.white;
			// Owning 3 stuff against a requirement of "5" shows "3/5" in red; owning 5 or more
			// shows it in white.
			if(invenSummaryValue < Convert.ToInt32(stuffValue))
			{
				color = Color.red;
			}
			else 
			{
				color = Color.white;
			}
			SetCardUpgradeNeedIcons(goodsValue, stuffIconName, string.Format("{0}/{1}", invenSummaryValue, stuffValue), color);
			break;
			
			case CardUpgradeType.DES_CARD:
			invenItemDes.SetItem(LANVAREX.InventoryType.CARD, invenItem.GETItemId, invenItem.GETItemIndex, 
			                     Convert.ToInt32(level), invenItem.GETItemGradeStarNumber, invenItem.GETItemIcon.spriteName, invenItem.GETItemIconGrade.spriteName);
			invenItemDes.SetItemDisable(false);
			// Clicking the filled destination slot runs DesCardClickState, which disables the
			// button and shows the title again.
			invenItemDes.SetDesCardClick(DesCardClickState);
			desCardTitleName.gameObject.SetActive(false);
			// Passing true does not force the button on; it re-checks stuff sufficiency and may
			// still leave the button disabled.
			CardUpgradeButtonState(true);
			break;
		}
	}

	void DesCardClickState()
	{
		CardUpgradeButtonState(false);
		desCardTitleName.gameObject.SetActive(true);
	}

	/// <summary>
	/// True re-evaluates whether owned stuff covers the source card's requirement, while false
	/// always disables. Money is not checked here; the server reports a shortage through
	/// E_MONEY_LACK.
	/// </summary>
	public void CardUpgradeButtonState(bool isActive)
	{
		if(isActive)
		{
			string stuffValue = UnitySingleton<NetworkTableHelper>.instance.GetSkillCardUpgradeInfo(invenItemSrc.GETItemId.ToString()).stuffValue;
			int invenSummaryValue = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItemNumber(UnitySingleton<NetworkTableHelper>.instance.GetSkillCardUpgradeInfo(invenItemSrc.GETItemId.ToString()).stuffID);
			if(invenSummaryValue < Convert.ToInt32(stuffValue))
			{
				cardUpgradeButton.enabled = false;
				UpgradeButtonState(false);
			}
			else
			{
				cardUpgradeButton.enabled = true;
				UpgradeButtonState(true);
			}
		}
		else
		{
			cardUpgradeButton.enabled = false;
			UpgradeButtonState(false);
		}
	}

	/// <summary>
	/// Changes only the look: the background sprite and the label gradient, with 0–255 colour
	/// channels scaled to 0–1.
	/// </summary>
	void UpgradeButtonState(bool isEnabled)
	{
		if(isEnabled)
		{
			cardUpgradeButtonBG.spriteName = "button_58red";
			cardUpgradeButtonName.gradientBottom = new Color(236f/255f, 169f/255f, 55f/255f, 255f/255f);
			cardUpgradeButtonName.gradientTop = new Color(255f/255f, 243f/255f, 253f/255f, 255f/255f);
		}
		else
		{
			cardUpgradeButtonBG.spriteName = "button_unable_h188";
			cardUpgradeButtonName.gradientBottom = new Color(111f/255f, 98f/255f, 59f/255f, 255f/255f);
			cardUpgradeButtonName.gradientTop = new Color(195f/255f, 182f/255f, 141f/255f, 255f/255f);
		}
	}

	public void SetCardUpgradeNeedIcons(string goodsValue, string stuffIconName, string stuffValue, Color color)
	{
		goodsNeedValue.text = goodsValue;
		needStuffIcon.spriteName = stuffIconName;
		stuffNeedValue.text = stuffValue;
		// Only the stuff label takes the colour; the money label keeps its own.
		stuffNeedValue.color = color;
	}


	public override void OnDestroy ()
	{
		// Removes all three keys registered in OnEnable and Init so they no longer point at this
		// destroyed panel.
		Singleton<CommandManager>.instance.Remove(inventoryCardUpgradeDesCardState);
		Singleton<CommandManager>.instance.Remove(inventoryCardUpgradeDesCardStarGradeState);
		Singleton<CommandManager>.instance.Remove(inventoryCardUpgradeSrcCardGradeStar);
		base.OnDestroy ();
	}
}

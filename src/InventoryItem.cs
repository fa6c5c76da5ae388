/*
 * Drives one inventory slot widget: it fills the slot's labels and sprites from item data, builds
 * a string dictionary describing the item, and decides what a tap on the slot does. The full
 * SetItem overload sets the ids, the visible widgets and the dictionary; SetItemDisable adds to
 * that dictionary; SetItemClickAction supplies the callback that later receives it. Start wires
 * taps to ItemClick, which either runs the card-upgrade command chain or clears the new-item mark
 * and hands the dictionary to the callback. SetDesCardClick later swaps the tap handler so the
 * slot resets to a plain card icon and fires a one-shot callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryItem : MonoBehaviour
{
    #region variable

    /// <summary>
    /// Item table id, used for the weapon, armor, card and stuff data lookups and stored under the
    /// itemID key.
    /// </summary>
    private int itemId = 0;
    /// <summary>
    /// Per-slot inventory index; it fills the new-mark preference keys, is sent to the upgrade
    /// commands, and is compared as a string with the equipped card index.
    /// </summary>
    private int itemIdx = 0;
    /// <summary>
    /// Star grade from the last full SetItem call for weapon, armor or card; ItemClick passes it to
    /// the star-grade state command.
    /// </summary>
    private int itemGradeStarNumber = 0;

    public UILabel itemLevel;
    public UILabel itemNumber;

    public UISprite itemEquiping;
    public UILabel itemEquipingLabel;

    public UISprite itemGradeStar;
    public UISprite itemIcon;
    public UISprite itemIconGrade;

    public UISprite itemDisable;

    public UISprite itemNewMark;

    /// <summary>
    /// Type from the last full SetItem call, passed unchanged to the click callback.
    /// </summary>
    LANVAREX.InventoryType inventoryItemType;
    /// <summary>
    /// Description of the item built by SetItem and SetItemDisable and handed to the click
    /// callback; the full SetItem clears it first so each Add meets a key only once.
    /// </summary>
    Dictionary<string, string> inventoryItemInfo = new Dictionary<string, string>();

    /// <summary>
    /// Callback ItemClick invokes with this slot, its type and its info dictionary; while it is
    /// null, taps do nothing.
    /// </summary>
    System.Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> inventoryEquipPanelOpen = null;
    /// <summary>
    /// One-shot callback set by SetDesCardClick, run and cleared by the next tap on the swapped
    /// handler.
    /// </summary>
    System.Action cardUpgradeUnEquipCallBack = null;

    #endregion

    #region getter

    public int GETItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }

    public int GETItemIndex
    {
        get { return itemIdx; }
        set { itemIdx = value; }
    }

    public int GETItemGradeStarNumber
    {
        get { return itemGradeStarNumber; }
        set { itemGradeStarNumber = value; }
    }

    public UILabel GETItemLevel
    {
        get { return itemLevel; }
        set { itemLevel = value; }
    }

    public UILabel GETItemNumber
    {
        get { return itemNumber; }
        set { itemNumber = value; }
    }

    public UISprite GETItemEquiping
    {
        get { return itemEquiping; }
        set { itemEquiping = value; }
    }

    public UILabel GETItemEquipingLabel
    {
        get { return itemEquipingLabel; }
        set { itemEquipingLabel = value; }
    }

    public UISprite GETItemGradeStar
    {
        get { return itemGradeStar; }
        set { itemGradeStar = value; }
    }

    public UISprite GETItemIcon
    {
        get { return itemIcon; }
        set { itemIcon = value; }
    }

    public UISprite GETItemIconGrade
    {
        get { return itemIconGrade; }
        set { itemIconGrade = value; }
    }

    public UISprite GETItemDisable
    {
        get { return itemDisable; }
        set { itemDisable = value; }
    }

    public LANVAREX.InventoryType GETItemInventoryType
    {
        get { return inventoryItemType; }
        set { inventoryItemType = value; }
    }

    public System.Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> GETInventoryEquipPanelOpen
    {
        get { return inventoryEquipPanelOpen; }
        set { inventoryEquipPanelOpen = value; }
    }

    #endregion

    #region lifetimeFunc

    void Start()
    {
        // UIEventListener.Get attaches the listener component if the object lacks one;
        // SetDesCardClick later reads that component with GetComponent and depends on it being
        // there.
        UIEventListener.Get(gameObject).onClick = ItemClick;
    }

    #endregion

    #region flushFunc

    /// <summary>
    /// Writes the given text straight into the level label, with no "Lv" prefix added.
    /// </summary>
    public void ItemLevelUp(string flushLevel)
    {
        itemLevel.text = flushLevel;
    }

    #endregion

    /// <summary>
    /// Runs the same path as a real tap; ItemClick never reads its GameObject argument, so null is
    /// harmless.
    /// </summary>
    public void ExternalItemClick()
    {
        ItemClick(null);
    }

    #region clickFunc

    /// <summary>
    /// Taps on the empty-slot sprite, or before a callback is set, are ignored. If executing the
    /// card-upgrade command with no argument returns true, the upgrade chain runs; otherwise the
    /// new mark is cleared and the callback fires.
    /// </summary>
    void ItemClick(GameObject go)
    {
        if (itemIcon.spriteName != "icon_emptyslot" && inventoryEquipPanelOpen != null)
        {
            // Marks this slot as selected before either branch runs, so the selector moves even
            // when no later step acts.
            Singleton<InventoryController>.instance.SetSelectorActivate(gameObject, true);
            if (Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventoryCardUpgrade))
            {
                // A true result here shows a single-button popup and skips the upgrade; a false
                // result goes on to the star-grade check.
                if(!Singleton<CommandManager>.instance.Excute(UIInventoryCardUpgradePanel.inventoryCardUpgradeDesCardState, GETItemIndex))
                {
                    if (Singleton<CommandManager>.instance.Excute(UIInventoryCardUpgradePanel.inventoryCardUpgradeDesCardStarGradeState, GETItemGradeStarNumber))
                    {
                        // The upgrade command runs with this index only when the star-grade state
                        // command returns true, the table helper allows the upgrade, and the index
                        // differs from the current character's card_idx.
                        if (UnitySingleton<NetworkTableHelper>.instance.IsCardUpgradePossible(GETItemIndex.ToString()))
                        {
                            if (UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().card_idx != GETItemIndex.ToString())
                            { 
                                Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventoryCardUpgrade, GETItemIndex);
                            }
                        }
                    }
                }
                else
                { 
                    UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, null, null, 0, 13001435);
                }
            }
            else
            {
                // The mark is cleared only when all three preferences agree: the item flag is set,
                // the confirm value is 0 and the mark value is 1. Setting confirm to 1 and mark to
                // 0 makes the same check in SetItem fail, so the mark stays hidden when the slot
                // is refilled.
                if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItem, itemIdx)) &&
                   CustomPlayerPrefs.GetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMarkConfirm, itemIdx)) == 0 &&
                   CustomPlayerPrefs.GetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMark, itemIdx)) == 1)
                {
                    CustomPlayerPrefs.SetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMarkConfirm, itemIdx), 1);
                    CustomPlayerPrefs.SetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMark, itemIdx), 0);
                    if (itemNewMark != null) itemNewMark.gameObject.SetActive(false);
                }

                // The callback is invoked after the preferences are updated, so its receiver
                // already sees the mark as confirmed.
                inventoryEquipPanelOpen(gameObject, inventoryItemType, inventoryItemInfo);
            }
        }
    }

    /// <summary>
    /// Handler installed by SetDesCardClick; it turns the slot into a plain card icon and runs the
    /// stored callback once.
    /// </summary>
    void UpgradePanelDesCardItemClick(GameObject go)
    {
        SetItem();

        if (cardUpgradeUnEquipCallBack != null)
        {
            // The field is cleared after the call, so a second tap resets the icon but runs no
            // callback.
            cardUpgradeUnEquipCallBack();
            cardUpgradeUnEquipCallBack = null;
        }
    }

    #endregion

    #region external flush function
    /// <summary>
    /// Replaces the tap handler, so ItemClick no longer runs for this slot. A null callBack keeps
    /// any callback already stored.
    /// </summary>
    public void SetDesCardClick(System.Action callBack)
    {
        gameObject.GetComponent<UIEventListener>().onClick = UpgradePanelDesCardItemClick;
        
        if (callBack != null)
        {
            cardUpgradeUnEquipCallBack = callBack;
        }
    }

    /// <summary>
    /// The label text and color change only when isEquiping is true. An omitted color is the
    /// all-zero default Color, which has zero alpha.
    /// </summary>
    public void SetItemEquiping(bool isEquiping, string equipingLabel = "", Color equipingColor = new Color())
    {
        itemEquiping.gameObject.SetActive(isEquiping);
        if (isEquiping)
        {
            itemEquipingLabel.text = equipingLabel;
            itemEquipingLabel.color = equipingColor;
        }
    }

    /// <summary>
    /// Records the state as "1" or "0" under the itemDisable key, updating an existing entry
    /// because Dictionary.Add throws on a duplicate key. A later full SetItem clears the entry.
    /// </summary>
    public void SetItemDisable(bool isDisable)
    {
        itemDisable.gameObject.SetActive(isDisable);
        if (inventoryItemInfo.ContainsKey(LANVAREX.DataKey.itemDisable))
        {
            if (isDisable)
                inventoryItemInfo[LANVAREX.DataKey.itemDisable] = "1";
            else
                inventoryItemInfo[LANVAREX.DataKey.itemDisable] = "0";
        }
        else
        {
            if (isDisable)
                inventoryItemInfo.Add(LANVAREX.DataKey.itemDisable, "1");
            else
                inventoryItemInfo.Add(LANVAREX.DataKey.itemDisable, "0");
        }
    }

    public void SetItemClickAction(System.Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> callBack)
    {
        if (callBack != null)
        {
            inventoryEquipPanelOpen = callBack;
        }
    }

    /// <summary>
    /// Acts only for NONE: it shows the empty-slot sprite, which ItemClick treats as not clickable,
    /// and hides every overlay. Any other type leaves the slot unchanged.
    /// </summary>
    public void SetItem(LANVAREX.InventoryType invenType)
    {
        if (invenType == LANVAREX.InventoryType.NONE)
        {
            itemIcon.spriteName = "icon_emptyslot";
            itemLevel.gameObject.SetActive(false);
            itemNumber.gameObject.SetActive(false);
            itemEquiping.gameObject.SetActive(false);
            itemGradeStar.gameObject.SetActive(false);
            itemIconGrade.gameObject.SetActive(false);
            itemDisable.gameObject.SetActive(false);

            if (itemNewMark != null)
            {
                itemNewMark.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the mini card sprite and hides level, star and grade. Unlike the NONE reset, it leaves
    /// the count, equip and disable widgets as they were.
    /// </summary>
    public void SetItem()
    {
        itemIcon.spriteName = "icon_mini_card";

        itemLevel.gameObject.SetActive(false);
        itemGradeStar.gameObject.SetActive(false);
        itemIconGrade.gameObject.SetActive(false);

        if (itemNewMark != null)
        {
            itemNewMark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// LevelOrNumber is a level for weapon, armor and card and a count for stuff. Every widget is
    /// switched on first and the switch then hides what the type does not use; a NONE type matches
    /// no case, so every widget stays visible and only the id keys are stored.
    /// </summary>
    public void SetItem(LANVAREX.InventoryType invenType, int id, int index, int LevelOrNumber, int iconGradeStar, string iconName, string iconGrade)
    {
        itemId = id;
        itemIdx = index;

        // Hides the mark first so a reused slot does not keep the previous item's mark; the check
        // below turns it back on only under the same three-preference condition ItemClick clears.
        if (itemNewMark != null)
        {
            itemNewMark.gameObject.SetActive(false);
        }

        if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItem, itemIdx)) &&
                   CustomPlayerPrefs.GetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMarkConfirm, itemIdx)) == 0 &&
                   CustomPlayerPrefs.GetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMark, itemIdx)) == 1)
        {
            if (itemNewMark != null) itemNewMark.gameObject.SetActive(true);
        }

        inventoryItemType = invenType;
        // Clearing is needed because Add throws on keys left from the previous item.
        inventoryItemInfo.Clear();

        if (itemIcon != null)
        {
            itemIcon.gameObject.SetActive(true);
        }
        if (itemLevel != null)
        {
            itemLevel.gameObject.SetActive(true);
        }
        if (itemNumber != null)
        {
            itemNumber.gameObject.SetActive(true);
        }
        if (itemEquiping != null)
        {
            itemEquiping.gameObject.SetActive(true);
        }
        if (itemGradeStar != null)
        {
            itemGradeStar.gameObject.SetActive(true);
        }
        if (itemIconGrade != null)
        {
            itemIconGrade.gameObject.SetActive(true);
        }
        if (itemIcon != null)
        {
            itemIcon.spriteName = iconName;
        }

        inventoryItemInfo.Add(LANVAREX.DataKey.itemID, itemId.ToString());
        inventoryItemInfo.Add(LANVAREX.DataKey.itemIdx, itemIdx.ToString());

        switch (invenType)
        {
            case LANVAREX.InventoryType.WEAPON:
            case LANVAREX.InventoryType.ARMOR:
            case LANVAREX.InventoryType.CARD:
                {
                    // An exception from any lookup or Add is logged and the slot keeps whatever
                    // labels and keys were set before it, so the dictionary may hold only some
                    // keys.
                    try
                    {
                        if (itemLevel != null)
                        {
                            // For example, LevelOrNumber 7 gives "Lv 7"; the same string is stored
                            // under itemLevel.
                            itemLevel.text = string.Format("Lv {0}", LevelOrNumber);
                        }
                        if (itemLevel != null)
                        {
                            itemLevel.gameObject.SetActive(true);
                        }
                        if (itemNumber != null)
                        {
                            itemNumber.gameObject.SetActive(false);
                        }
                        itemGradeStarNumber = iconGradeStar;
                        if (itemGradeStar != null)
                        {
                            // For example, iconGradeStar 3 selects sprite "star_3".
                            itemGradeStar.spriteName = string.Format("star_{0}", iconGradeStar);
                        }
                        if (itemIconGrade != null)
                        {
                            // A value already containing "grade" is used as the sprite name;
                            // otherwise the prefix is added, so "2" becomes "grade_2".
                            if (iconGrade.Contains("grade"))
                            {
                                itemIconGrade.spriteName = iconGrade;
                            }
                            else
                            {
                                itemIconGrade.spriteName = string.Format("grade_{0}", iconGrade);
                            }

                        }
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemIconName, iconName);
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemLevel, string.Format("Lv {0}", LevelOrNumber));
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemGrade, string.Format("grade_{0}", iconGrade));
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemStarGrade, iconGradeStar.ToString());
                        if (invenType == LANVAREX.InventoryType.WEAPON)
                        {
                            var weaponData = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, LevelOrNumber);
                            // An id of 0 means no matching row, and no weapon text keys are added.
                            if (weaponData.id != 0)
                            {
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemName, UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weaponData.text1).nameText);

                                string temp = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weaponData.text1).hanText;
                                // Turns the two-character sequence backslash-n stored in the text
                                // into a real newline before the text is used as a format string.
                                temp = temp.Replace("\\n", "\n");

                                // The template's {0} receives damage1 from a second GetWeaponInfo
                                // call with the same arguments.
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemInfo, string.Format(temp, UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, LevelOrNumber).damage1));

                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo1, UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weaponData.text2).nameText);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo1Value, weaponData.damage1.ToString());
                                // The second small-info pair is stored empty so the receiver
                                // always finds both keys.
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2, string.Empty);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2Value, string.Empty);
                            }
                        }
                        if (invenType == LANVAREX.InventoryType.ARMOR)
                        {
                            var armorData = UnitySingleton<DataManager>.instance.GetArmorInfo(itemId, LevelOrNumber);
                            if (armorData.id != 0)
                            {
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemName, UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armorData.text1).nameText);

                                string temp = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armorData.text1).hanText;
                                temp = temp.Replace("\\n", "\n");

                                // text2 and text3 are stat ids passed as strings; the second value
                                // goes into the template only when text3 is nonzero.
                                string data1 = UnitySingleton<EquipItemManager>.instance.GetArmorStatValue(armorData, armorData.text2.ToString());
                                string data2 = UnitySingleton<EquipItemManager>.instance.GetArmorStatValue(armorData, armorData.text3.ToString());
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemInfo, string.Format(temp, data1, armorData.text3 != 0 ? data2 : string.Empty));
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo1, UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armorData.text2).hanText);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo1Value, UnitySingleton<EquipItemManager>.instance.GetArmorStatValue(armorData, armorData.text2.ToString()));
                                // A text3 of 0 means no second stat, so both second-pair keys are
                                // stored empty.
                                if (armorData.text3 != 0)
                                {
                                    inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2, UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armorData.text3).hanText);
                                    inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2Value, UnitySingleton<EquipItemManager>.instance.GetArmorStatValue(armorData, armorData.text3.ToString()));
                                }
                                else
                                {
                                    inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2, string.Empty);
                                    inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2Value, string.Empty);
                                }
                            }
                        }
                        if (invenType == LANVAREX.InventoryType.CARD)
                        {
                            var cardData = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemId, LevelOrNumber);
                            if (cardData.id != 0)
                            {
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemName, UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(cardData.text1).nameText);
                                // The card's description string is built by InventoryController
                                // rather than from a text template.
                                string info = Singleton<InventoryController>.instance.SetSkillCardStatInfo(cardData);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemInfo, info);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo1, UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(cardData.text2).hanText);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo1Value, cardData.max_Tresure_Value.ToString());
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2, UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(cardData.text3).hanText);
                                inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallInfo2Value, cardData.use_SP.ToString());
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("iconName is Error = " + iconName + " and error is = " + e.Message);
                    }
                }
                break;
            case LANVAREX.InventoryType.STUFF:
                {
                    // The count is shown without a prefix, while the dictionary below stores it as
                    // "Lv N"; UIInventorySutffInfoPanel.SetItemSetting strips that prefix before
                    // parsing.
                    itemNumber.text = string.Format("{0}", LevelOrNumber);
                    itemNumber.gameObject.SetActive(true);
                    itemLevel.gameObject.SetActive(false);
                    itemEquiping.gameObject.SetActive(false);
                    itemGradeStar.gameObject.SetActive(false);
                    itemIconGrade.gameObject.SetActive(false);
                    var stuffInfo = UnitySingleton<DataManager>.instance.GetStuffInfo(itemId);
                    // Name and both place texts are added only when the stuff row exists; the id
                    // keys are always present.
                    if (stuffInfo.id != 0)
                    {
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemIconName, iconName);
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemNumber, string.Format("Lv {0}", LevelOrNumber));
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemName, UnitySingleton<DataManager>.instance.GetStufftxtInfo(stuffInfo.text1).nameText);
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemSmallPlaceInfo, UnitySingleton<DataManager>.instance.GetStufftxtInfo(stuffInfo.text1).hanText);

                        string temp = UnitySingleton<DataManager>.instance.GetStufftxtInfo(stuffInfo.text2).hanText.Replace("\\n", "\n");
                        inventoryItemInfo.Add(LANVAREX.DataKey.itemBigPlaceInfo, temp);
                    }
                }
                break;
        }
    }

    #endregion
}

/*
 * Builds one clickable entry in an equipment-creation list. SetItem stores the item id, count and
 * inventory type and fills the entry's sprites and labels. A click on the entry sends that data
 * through the command manager to the list, info and central material panels. For the name and
 * description, the click handler reads the weapon or armor text tables, chosen by the stored
 * inventory type, so SetItem has to run before the first click.
 */
using UnityEngine;
using System;

public class CreateEquipmentItem : MonoBehaviour
{
    /// <summary>
    /// Item id used as the key for every data-table lookup in ItemClick; SetItem overwrites it.
    /// </summary>
    public int      itemid;
    public int              number;
    public UISprite         itemIcon;
    public UISprite         itemIconGrade;
    public UISprite         itemStarGrade;
    public UISprite         itemActivate;
    public UISprite         itemDeActivate;
    public UILabel          itemLevel;
    public UILabel          itemName;
    public UILabel          itemInfo;
    /// <summary>
    /// Chooses the weapon or armor branch in ItemClick; any other value leaves name and description
    /// empty and takes the send key from the armor table.
    /// </summary>
    private LANVAREX.InventoryType invenType;

    private void Start()
    {
        // The listener sits on this entry's own GameObject, so the object passed on to the list
        // panel is this entry.
        UIEventListener.Get(gameObject).onClick = ItemClick;
    }

    public void ItemClick(GameObject go)
    {

        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.EquipmentItemDetailButton, true);
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentListPanel.createEquipmentListClick, go);
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentListPanel.createEquipmentListFinalSelectedNumber, number);
        string nameText = string.Empty;
        string descText = string.Empty;

        switch(invenType) {
        case LANVAREX.InventoryType.WEAPON:
            // The weapon row is fetched with second argument 0, and its text4 field keys the text
            // row that supplies both the display name and the description.
            nameText = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(UnitySingleton<DataManager>.instance.GetWeaponInfo(this.itemid, 0).text4).nameText;
            descText = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(UnitySingleton<DataManager>.instance.GetWeaponInfo(this.itemid, 0).text4).hanText;
            break;
        case LANVAREX.InventoryType.ARMOR:
            nameText = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(UnitySingleton<DataManager>.instance.GetArmorInfo(this.itemid, 0).text5).nameText;
            descText = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(UnitySingleton<DataManager>.instance.GetArmorInfo(this.itemid, 0).text5).hanText;
            break;
        }

        Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);


        Singleton<CommandManager>.instance.Excute(UICreateEquipmentPanel.setCenterStuffItemList, UtilManager.EnumToString<LANVAREX.InventoryType>(invenType), this.itemid);

        // Table text stores line breaks as the two characters backslash and n; they become real
        // newlines before the info panel receives the text.
        descText = descText.Replace(@"\n", "\n");
        string invenTypeString = UtilManager.EnumToString<LANVAREX.InventoryType>(invenType);
        // Only WEAPON reads the weapon send key; every other type falls through to the armor
        // table.
        int equipmentKey = (invenType == LANVAREX.InventoryType.WEAPON) ?
            UnitySingleton<DataManager>.instance.GetCreateWeaponSendKey(this.itemid) :
            UnitySingleton<DataManager>.instance.GetCreateArmorSendKey(this.itemid);

        // Sprite names and the level text are read back from the widgets that SetItem filled, not
        // from separate fields.
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentItemInfo,
            invenTypeString,
            this.itemid,
            equipmentKey,
            this.itemIcon.spriteName,
            this.itemIconGrade.spriteName,
            this.itemStarGrade.spriteName,
            this.itemLevel.text,
            nameText,
            descText);
    }

    public void SetItem(LANVAREX.InventoryType inventoryType, int itemID, int itemCount, string iconName, string iconGrade, string iconStarGrade, string makeLevel, string level, string name, string info)
    {
        itemid       = itemID;
        number       = itemCount;
        invenType = inventoryType;
        itemIcon.spriteName = iconName;
        itemIconGrade.spriteName = iconGrade;
        itemStarGrade.spriteName = iconStarGrade;
        itemLevel.text = level;
        itemName.text = name;
        itemInfo.text = info;
    }
}

/*
 * Drives one ingredient slot in the equipment-creation list, showing its icon, name and a
 * "(held/required)" counter. The counter is red while held is below required. SetItem fills the
 * slot, the parameterless SetItem turns it into an empty slot, and ItemSort refreshes the held
 * count. A click on a filled slot sends named commands through CommandManager to the info panel:
 * it hides the detail button, stores the selected stuff id, pushes the display fields, and sets
 * the bottom buttons.
 */
using UnityEngine;
using System;

public class CreateEquipmentStuffItem : MonoBehaviour {

    #region 아이템 정보 관련
    public UISprite itemIcon;
    public UILabel itemNumber;
    public UILabel itemName;
    #endregion

    public int itemid;

    private int itemMin;
    private int itemMax;

    public int GETItemMax { get { return itemMax; } }

    #region Unity

    void OnEnable() {
        #region Unregister Event
        // Clears any listener left from an earlier enable before the click handler is attached
        // again.
        UIEventListener.ReleaseListener(gameObject);
        #endregion
        #region Register Event
        UIEventListener.Get(gameObject).onClick = ItemClick;
        #endregion
    }

    void Start() {

    }

    #endregion

    void ItemClick(GameObject go) {
        // Empty slots are recognised only by the sprite name that the parameterless SetItem
        // assigns, so they ignore clicks.
        if(itemIcon.spriteName == "icon_emptyslot") { return; }
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.EquipmentItemDetailButton, false);
        string stuffCommentDescription = UnitySingleton<DataManager>.instance.GetStufftxtInfo(UnitySingleton<DataManager>.instance.GetStuffInfo(itemid).text2).hanText;
        // The text table stores literal backslash-n pairs, and this turns them into real line
        // breaks for the label.
        stuffCommentDescription = stuffCommentDescription.Replace("\\n", "\n");
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentItemInfo, itemid);
        string sendTypeName = UtilManager.EnumToString<LANVAREX.InventoryType>(LANVAREX.InventoryType.STUFF);
        // The two zeros leave the info panel's stored equipment id and index unchanged, because
        // its SetItem ignores zero. The three empty strings hide the grade, star and level
        // widgets.
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentItemInfo, sendTypeName, 0, 0, itemIcon.spriteName, string.Empty, string.Empty, string.Empty, UnitySingleton<DataManager>.instance.GetStufftxtInfo(UnitySingleton<DataManager>.instance.GetStuffInfo(itemid).text2).nameText, stuffCommentDescription);
        // itemMin is the held count and itemMax the required count, so a short slot offers the
        // get-stuff button.
        if(itemMin < itemMax) {
            string itemState = UtilManager.EnumToString<UICreateEquipmentInfoPanel.ItemStateType>(UICreateEquipmentInfoPanel.ItemStateType.GetStuff);
            Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentButtonInfo, itemState);
        }
        else {
            string itemState = UtilManager.EnumToString<UICreateEquipmentInfoPanel.ItemStateType>(UICreateEquipmentInfoPanel.ItemStateType.None);
            Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentButtonInfo, itemState);
        }
    }

    /// <summary>
    /// 아이템 정보 세팅
    /// </summary>
    /// <param name="itemID">아이템ID</param>
    /// <param name="itemIconName">아이템 아이콘 이름</param>
    public void SetItem(int itemID, string itemIconName, string name, int min, int max) {
        itemid = itemID;

        itemIcon.spriteName = itemIconName;
        itemName.text = name;
        // For example, min 2 and max 5 show "(2/5)" in red, while 5 and 5 show "(5/5)" in white.
        itemNumber.text = string.Format("({0}/{1})", min, max);

        itemMin = min;
        itemMax = max;

        if(min < max) {
            itemNumber.color = Color.red;
        }
        else {
            itemNumber.color = Color.white;
        }

        itemName.gameObject.SetActive(true);
        itemNumber.gameObject.SetActive(true);
    }
    /// <summary>
    /// 아이템이 없을경우
    /// </summary>
    public void SetItem() {
        itemIcon.spriteName = "icon_emptyslot";

        itemName.gameObject.SetActive(false);
        itemNumber.gameObject.SetActive(false);
    }

    /// <summary>
    /// Relies on itemMax set by an earlier SetItem; before that itemMax is 0, so any count of 0 or
    /// more selects ItemCreate.
    /// </summary>
    public void ItemSort(int holdItemNumber) {
        itemMin = holdItemNumber;
        if(holdItemNumber >= itemMax) {
            string state = UtilManager.EnumToString<UICreateEquipmentInfoPanel.ItemStateType>(UICreateEquipmentInfoPanel.ItemStateType.ItemCreate);
            Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentButtonInfo, state);
        }
        else {
            string state = UtilManager.EnumToString<UICreateEquipmentInfoPanel.ItemStateType>(UICreateEquipmentInfoPanel.ItemStateType.None);
            Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentButtonInfo, state);
        }

        itemNumber.text = string.Format("({0}/{1})", itemMin, itemMax);
        if(itemMin < itemMax) {
            itemNumber.color = Color.red;
        }
        else {
            itemNumber.color = Color.white;
        }
    }
}

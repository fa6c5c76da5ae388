/*
 * Panel for selling a stuff item. SetItemSetting loads the item's icon, texts and owned count, and
 * the arrow buttons step a sale quantity between 1 and that count, wrapping at both ends. Selling
 * prices the quantity, asks for confirmation, sends the request, and on success either removes the
 * inventory slot or updates its count.
 */
using UnityEngine;

public class UIInventorySutffInfoPanel : UIPanelBase
{
    public UIInventorySutffInfoPanel()
    {
    }

    protected override void PopupClose(GameObject go)
    {
    }

    #region variable

    /// <summary>
    /// Lowest selectable quantity; every reset in this panel sets it to 1.
    /// </summary>
    private int itemMin = 1;

    public UISprite itemIcon;
    public UILabel itemName;
    public UILabel itemBigPlaceInfo;
    public UILabel itemSmallPlaceInfo;

    public UILabel itemNumber;
    public UILabel itemSellButtonName;


    /// <summary>
    /// Quantity chosen for sale; itemMax is the owned count parsed in SetItemSetting.
    /// </summary>
    private int itemCurrent = 0;
    private int itemMax = 0;
    public UIButton ItemSellLeftButton;
    public UIButton ItemSellRightButton;
    public UIButton itemSellButton;

    public UIButton close;

    #endregion

    #region dataPass variable

    /// <summary>
    /// Inventory index of the stuff item, used for the price lookup, the sell request and locating
    /// the slot.
    /// </summary>
    private string stuffItemIdx;

    #endregion

    #region lifeTimeFunc

    void OnEnable()
    {
        // Runs on each enable, so the sell button text is reapplied whenever the panel is shown.
        UnitySingleton<DataManager>.instance.SetText(itemSellButtonName, 13000061);
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    public override void Init()
    {
        base.Init();

        UIEventListener.Get(ItemSellLeftButton.gameObject).onClick = ItemSellMinusLeft;
        UIEventListener.Get(ItemSellRightButton.gameObject).onClick = ItemSellPlusRight;
        UIEventListener.Get(itemSellButton.gameObject).onClick = ItemSell;
        // Init wires every button, so taps do nothing until it has run.
        UIEventListener.Get(close.gameObject).onClick = MoveBack;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void SetItemSetting(string itemIdx ,string itemIconName, string number, string name, string bigPlaceInfo, string smallPlaceInfo)
    {
        stuffItemIdx = itemIdx;
        itemIcon.spriteName = itemIconName;
        // Expects the "Lv N" string InventoryItem stores for stuff; Convert.ToInt32 throws if
        // anything other than digits remains.
        number = number.Replace("Lv ", string.Empty);
        itemMax = System.Convert.ToInt32(number);
        itemName.text = name;
        itemBigPlaceInfo.text = bigPlaceInfo;
        itemSmallPlaceInfo.text = smallPlaceInfo;
        itemNumber.text = "1";
        itemCurrent = 1;
        itemMin = 1;
    }

    #endregion

    #region clickFunc

    /// <summary>
    /// At the minimum it wraps to the maximum; with itemMax 3, pressing left at 1 shows 3.
    /// </summary>
    void ItemSellMinusLeft(GameObject go)
    {
        if (itemCurrent > itemMin)
        {
            itemCurrent--;
            itemNumber.text = itemCurrent.ToString();
        }
        else
        {
            itemCurrent = itemMax;
            itemNumber.text = itemCurrent.ToString();
        }
    }

    /// <summary>
    /// At the maximum it wraps to 1; with itemMax 3, pressing right at 3 shows 1.
    /// </summary>
    void ItemSellPlusRight(GameObject go)
    {
        if (itemCurrent < itemMax)
        {
            itemCurrent++;
            itemNumber.text = itemCurrent.ToString();
        }
        else
        {
            itemCurrent = 1;
            itemNumber.text = itemCurrent.ToString();
        }
    }

    void ItemSell(GameObject go)
    {
        try
        {
            // Price is the item's sell value times the quantity, for example sell 50 and quantity
            // 4 give 200. Any exception is swallowed, so no confirmation popup appears.
            var stuff = UnitySingleton<DataManager>.instance.GetStuffInfo(UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(stuffItemIdx).item_id);
            var sellPrice = System.Convert.ToInt32(stuff.sell);
            var sellTotal = sellPrice * itemCurrent;
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, ItemSellOk, ItemSellCancel, 13000061, 13000075, "image_gold", sellTotal.ToString());
        }
        catch { }
    }

    void ItemSellOk(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserInventoryStuffSell(stuffItemIdx, System.Convert.ToString(itemCurrent), ItemSellCallBack);
    }

    void ItemSellCancel(GameObject go) { }

    #endregion

    #region callBack

    void ItemSellCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000011, 1);
            // For example, owning 5 and selling 2 leaves 3, which becomes the new maximum and the
            // slot's count label.
            int result = itemMax - itemCurrent;
            if (result <= 0)
            {
                itemMax = 0;
                // Selling everything removes the slot from the inventory panel.
                Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventoryItemRemove, stuffItemIdx);
            }
            else
            {
                itemMax = result;

                InventoryItem retInvenItem = Singleton<CommandManager>.instance.Excute<InventoryItem>(UIInventoryPanel.getInventoryItem, stuffItemIdx) as InventoryItem;

                if (retInvenItem != null)
                {
                    retInvenItem.GETItemNumber.text = System.Convert.ToString(result);
                    itemNumber.text = "1";
                    itemCurrent = 1;
                    itemMin = 1;
                }
                Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelFlush);
            }
        }
        else
        {
            // Both checks run, so a response containing both codes opens two popups.
            if (data.Contains("E_NO_ITEM"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NoItemOk, null, 0, 13100040);
            }

            if (data.Contains("E_ITEM_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ItemLackOk, null, 0, 13100040);
            }
        }
    }

    void NoItemOk(GameObject go)
    {
        Singleton<CommandManager>.instance.Excute(UIInventoryPanel.revertCharacterInfoPanel);
    }

    void ItemLackOk(GameObject go) 
    {
        // Only the quantity is reset; itemMax keeps its current value.
        itemNumber.text = "1";
        itemCurrent = 1;
        itemMin = 1;
    }

    void MoveBack(GameObject go)
    {
        Singleton<CommandManager>.instance.Excute(UIInventoryPanel.revertCharacterInfoPanel);
    }

    #endregion
}

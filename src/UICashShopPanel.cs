/*
 * Shows a tabbed cash shop list built from market table rows. ShowCashShop wires the tab and close
 * buttons, stores the requested market type and, on the first open, creates a fixed pool of row
 * prefabs under the grid. The grid's reposition callback then calls SetOpenCashShopType; later
 * opens call it directly. SetOpenCashShopType turns the stored type into a tab click, and each tab
 * click lights its selector and calls SetItemType, which fills the pooled rows in order and hides
 * the rest. OnDisable clears the stored type and runs, once, any callback registered through
 * SetActionFromInGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICashShopPanel : UIPanelBase
{
    /// <summary>
    /// Size of the row pool created on the first open; rows are reused for every tab after that.
    /// </summary>
    private const int maxShopItem = 10;
    public UIScrollView cashScrollView;
    public UIGrid cashGrid;
    /// <summary>
    /// Parallel to cashShopTapSelectorButtons: index i here pairs with index i there, both in
    /// CashShopSelectorActivate and in the in-game filter of ShowCashShop, so both arrays must have
    /// the same length and order.
    /// </summary>
    public GameObject[] cashShopTapButtons;
    public GameObject[] cashShopTapSelectorButtons;
    public GameObject closeButton;
    public GameObject jewelButton;
    public GameObject characterButton;
    public GameObject moneyButton;
    public GameObject manduButton;
    public GameObject upStoneButton;
    private string cashShopItemPath = string.Concat(LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath, "LobbyShop_Item");
    /// <summary>
    /// Pooled rows, filled once in ShowCashShop and reused by every SetItemType call; nothing here
    /// removes or destroys them.
    /// </summary>
    private List<CashShopItem> cashShopItemList = new List<CashShopItem>();
    /// <summary>
    /// Callback run by OnDisable and then dropped, so it fires at most once for each registration.
    /// </summary>
    private Action actionFromInGame;
    public UIScrollBar scrollBar;
    public UISprite jewelSaleSprite;
    /// <summary>
    /// Tab to open. OnDisable resets it to NONE, and SetOpenCashShopType treats NONE as the jewel
    /// tab.
    /// </summary>
    private LANVAREX.MarketItemType openMarketType = LANVAREX.MarketItemType.NONE;
    /// <summary>
    /// Null until the first SetItemType call, then holds the grid's original local x so that
    /// repeated calls set the same position instead of moving it further.
    /// </summary>
    private float? cashGridStartX;

    public UICashShopPanel()
    {
    }

    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    public override void Init()
    {
        base.Init();
    }

    private void OnDisable()
    {
        // Reset so that the next open without an explicit type falls back to the jewel tab.
        this.openMarketType = LANVAREX.MarketItemType.NONE;
        if (this.actionFromInGame != null)
        {
            this.actionFromInGame();
            // Cleared after the call so that a later disable does not run it again.
            this.actionFromInGame = null;
        }
    }

    /// <summary>
    /// A null argument leaves any stored callback in place; it does not clear it.
    /// </summary>
    public void SetActionFromInGame(Action action = null)
    {
        if (action != null)
        {
            this.actionFromInGame = action;
        }
    }

    public void ShowCashShop(LANVAREX.MarketItemType itemType, bool isInGame = false)
    {
        // The discount badge follows the same flag that SetItemType uses to choose the discounted
        // jewel table.
        if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
        {
            this.jewelSaleSprite.gameObject.SetActive(true);
        }
        else
        {
            this.jewelSaleSprite.gameObject.SetActive(false);
        }

        // ShowCashShop drops any earlier callback, so SetActionFromInGame only takes effect when
        // it is called after ShowCashShop.
        this.actionFromInGame = null;
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(this.jewelButton, new UIEventListener.VoidDelegate(this.JewelTapClicked), false);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(this.moneyButton, new UIEventListener.VoidDelegate(this.MoneyTapClicked), false);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(this.manduButton, new UIEventListener.VoidDelegate(this.ManduTapClicked), false);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(this.upStoneButton, new UIEventListener.VoidDelegate(this.UpstoneTapClicked), false);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(this.characterButton, new UIEventListener.VoidDelegate(this.CharacterTapClicked), false);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(this.closeButton, new UIEventListener.VoidDelegate(this.CloseClicked), false);
        // Stored before the pool is built because SetOpenCashShopType reads it, on the first open
        // only after the grid's reposition callback fires.
        this.openMarketType = itemType;
        // First open only: creates maxShopItem rows. SetItemType
        // indexes rows by position and fails if a tab has more visible products than rows.
        if ((this.cashShopItemList == null  || this.cashShopItemList.Count <= 0))
        {
            this.cashShopItemList.Clear();
            for (int i = 0; i < maxShopItem; i++)
            {
                GameObject row = UnitySingleton<ResourceManager>.instance.LoadPrefap(this.cashShopItemPath, this.cashGrid.gameObject, new Vector3(), new Vector3());
                CashShopItem shopItem = row.GetComponent<CashShopItem>();
                // A loaded row without a CashShopItem component is not added, so the pool can end
                // up holding fewer than maxShopItem rows.
                if (shopItem)
                {
                    this.cashShopItemList.Add(shopItem);
                }
            }

            // On the first open, tab content is filled only after the grid has laid out the new
            // rows. SetItemType then sets onReposition to null so the callback does not run again.
            this.cashGrid.onReposition = new UIGrid.OnReposition(this.SortComplete);
            this.cashGrid.repositionNow = true;
        }
        else
        {
            this.SetOpenCashShopType();
        }

        // In game only the tab named "JewelTap" and its selector stay visible. Every other tab and
        // selector is hidden, whatever type was requested.
        if (isInGame)
        {
            for (int j = 0; j < this.cashShopTapButtons.Length; j++)
            {
                if (this.cashShopTapButtons[j].name == "JewelTap")
                {
                    this.cashShopTapButtons[j].SetActive(true);
                    this.cashShopTapSelectorButtons[j].SetActive(true);
                }
                else
                {
                    this.cashShopTapButtons[j].SetActive(false);
                    this.cashShopTapSelectorButtons[j].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clicks the tab for the stored type, so the selector and the rows change together. A type
    /// with no case leaves the current rows as they are and only resets the scroll bar.
    /// </summary>
    private void SetOpenCashShopType()
    {
        switch (this.openMarketType)
        {
            case LANVAREX.MarketItemType.JEWEL:
                {
                    this.JewelTapClicked(this.jewelButton.gameObject);
                    break;
                }
            case LANVAREX.MarketItemType.MONEY:
                {
                    this.MoneyTapClicked(this.moneyButton.gameObject);
                    break;
                }
            case LANVAREX.MarketItemType.MANDU:
                {
                    this.ManduTapClicked(this.manduButton.gameObject);
                    break;
                }
            case LANVAREX.MarketItemType.UPSTONE:
                {
                    this.UpstoneTapClicked(this.upStoneButton.gameObject);
                    break;
                }
            case LANVAREX.MarketItemType.CHARACTER:
                {
                    this.CharacterTapClicked(this.characterButton.gameObject);
                    break;
                }
            case LANVAREX.MarketItemType.NONE:
                {
                    this.JewelTapClicked(this.jewelButton.gameObject);
                    break;
                }
            default:
                {
                    break;
                }
        }
        if (this.scrollBar != null)
        {
            // Moves the scroll bar back to its start so that a newly filled tab opens at its first
            // row.
            this.scrollBar.value = 0f;
        }
    }

    private void SortComplete()
    {
        this.SetOpenCashShopType();
    }

    private void CloseClicked(GameObject go)
    {
        // Hiding the panel triggers OnDisable, which resets the stored type and runs any in-game
        // callback.
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every tab handler follows the same pattern. go must be one of cashShopTapButtons for its
    /// selector to light up, and SetItemType then receives the matching MarketyType.
    /// </summary>
    private void JewelTapClicked(GameObject go)
    {
        this.CashShopSelectorActivate(go.transform);
        this.SetItemType(LANVAREX.MarketyType.Jewel);
    }

    private void MoneyTapClicked(GameObject go)
    {
        this.CashShopSelectorActivate(go.transform);
        this.SetItemType(LANVAREX.MarketyType.Money);
    }

    private void ManduTapClicked(GameObject go)
    {
        this.CashShopSelectorActivate(go.transform);
        this.SetItemType(LANVAREX.MarketyType.Mandu);
    }

    private void UpstoneTapClicked(GameObject go)
    {
        this.CashShopSelectorActivate(go.transform);
        this.SetItemType(LANVAREX.MarketyType.UpStone);
    }

    private void CharacterTapClicked(GameObject go)
    {
        this.CashShopSelectorActivate(go.transform);
        this.SetItemType(LANVAREX.MarketyType.Character);
    }

    private void JewelReadyOk(GameObject go)
    {
    }

    private void JewelReadyCancel(GameObject go)
    {
    }

    /// <summary>
    /// Fills the pool in three passes. The first adds the "stage_coin_005" product, if the table
    /// has it, as an Advertising row at index 0. The second adds every other product in table
    /// order, except the excluded character codes. The third hides the rows that are left. Example:
    /// one advertising product and four others give active rows 0 to 4 and hidden rows 5 to 9.
    /// </summary>
    private void SetItemType(LANVAREX.MarketyType itemType)
    {
        LANVAREX.TableMarket[] marketTablesInfo = null;
        int rowIndex = 0;
        // Only the jewel tab depends on the discount flag; when it is set, true asks for the
        // discounted table.
        if (itemType != LANVAREX.MarketyType.Jewel)
        {
            marketTablesInfo = UnitySingleton<DataManager>.instance.GetMarketTablesInfo(itemType, false);
        }
        else if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
        {
            marketTablesInfo = UnitySingleton<DataManager>.instance.GetMarketTablesInfo(itemType, true);
        }
        else
        {
            marketTablesInfo = UnitySingleton<DataManager>.instance.GetMarketTablesInfo(itemType, false);
        }
        for (int i = 0; i < marketTablesInfo.Length; i++)
        {
            if (marketTablesInfo[i].product_code == "stage_coin_005")
            {
                this.cashShopItemList[rowIndex].gameObject.SetActive(true);
                // The advertising row passes cash as the price directly, without the yen check
                // used for the other rows.
                this.cashShopItemList[rowIndex].SetCashShopItem(LANVAREX.MarketyType.Advertising, marketTablesInfo[i].product_icon, marketTablesInfo[i].product_name, marketTablesInfo[i].amount, marketTablesInfo[i].bonus, marketTablesInfo[i].cash, marketTablesInfo[i].product_code, false);
                rowIndex++;
                // The break stops after the first match, so there is at most one advertising row.
                break;
            }
        }
        for (int j = 0; j < marketTablesInfo.Length; j++)
        {
            // Products with these codes get no row at all, on every tab.
            if (marketTablesInfo[j].product_code != "stage_coin_005" && marketTablesInfo[j].product_code != "character004" && marketTablesInfo[j].product_code != "character005" && marketTablesInfo[j].product_code != "character006")
            {
                // Uses yen when it is positive and cash otherwise. Example: yen 0 and cash 300
                // give 300; yen 120 gives 120.
                int price = (marketTablesInfo[j].yen > 0 ? marketTablesInfo[j].yen : marketTablesInfo[j].cash);
                bool isCharacterBuy = false;
                string productCode = marketTablesInfo[j].product_code;
                // Only these three product codes can be marked as bought, each when the user owns
                // the character ID checked next to it. Every other code keeps isCharacterBuy
                // false.
                if (productCode != null)
                {
                    if (productCode == "character001")
                    {
                        if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3020001"))
                        {
                            isCharacterBuy = true;
                        }
                    }
                    else if (productCode == "character002")
                    {
                        if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3030001"))
                        {
                            isCharacterBuy = true;
                        }
                    }
                    else if (productCode == "character003")
                    {
                        if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3040001"))
                        {
                            isCharacterBuy = true;
                        }
                    }
                }
                this.cashShopItemList[rowIndex].gameObject.SetActive(true);
                // Regular rows receive the tab's own itemType, unlike the Advertising type used in
                // the first pass.
                this.cashShopItemList[rowIndex].SetCashShopItem(itemType, marketTablesInfo[j].product_icon, marketTablesInfo[j].product_name, marketTablesInfo[j].amount, marketTablesInfo[j].bonus, price, marketTablesInfo[j].product_code, isCharacterBuy);
                rowIndex++;
            }
        }
        for (int k = rowIndex; k < this.cashShopItemList.Count; k++)
        {
            this.cashShopItemList[k].gameObject.SetActive(false);
        }
        // Clears the first-open callback before repositioning, so that laying out the grid here
        // does not run SetOpenCashShopType and come back into this method.
        this.cashGrid.onReposition = null;
        this.cashGrid.repositionNow = true;
        if (this.cashGrid != null)
        {
            // Places the grid 60 left of its first x and keeps its y. Example: x 100 becomes 40,
            // and stays 40 on later calls.
            if (this.cashGridStartX == null)
            {
                this.cashGridStartX = this.cashGrid.transform.localPosition.x;
            }
            this.cashGrid.transform.localPosition = ((new Vector3(1f, 0f, 0f)) * (this.cashGridStartX.Value - 60f)) + ((Vector3.up) * this.cashGrid.transform.localPosition.y);
        }
        if (this.scrollBar != null)
        {
            this.scrollBar.value = 0f;
        }
    }

    /// <summary>
    /// Compares transforms. A tab that is not in cashShopTapButtons leaves every selector hidden.
    /// </summary>
    private void CashShopSelectorActivate(Transform activeSelector)
    {
        for (int i = 0; i < this.cashShopTapButtons.Length; i++)
        {
            if (this.cashShopTapButtons[i].transform == activeSelector)
            {
                this.cashShopTapSelectorButtons[i].gameObject.SetActive(true);
            }
            else
            {
                this.cashShopTapSelectorButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

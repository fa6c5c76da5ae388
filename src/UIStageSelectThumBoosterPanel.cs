/*
 * Sets up the booster selection shown before a stage starts, with a layout that depends on game
 * mode. In Infinity mode it shows a tip and hides the boosters and the shop button; otherwise it
 * fills each booster's name and price from the market table and lets the player toggle boosters on
 * and off. Selected boosters are kept as their object names in a list that callers read through
 * GETBoosterItemBuyList, and that list and every selector are reset on each enable.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIStageSelectThumBoosterPanel : UIPanelBase
{
    public UILabel boosterTitle;
    public GameObject[] boosterItems;
    public UISprite titleIcon;
    public UILabel infinityInfoLabel;
    public UILabel gameStartLabel;
    public GameObject itemShop;

    public UILabel itemShopLabel;

    List<string> boosterItemBuyList = new List<string>();
    /// <summary>
    /// Returns the live list itself, so later clicks still change what a caller holds.
    /// </summary>
    public List<string> GETBoosterItemBuyList
    {
        get { return boosterItemBuyList; }
    }

    private string originalManduNumber;
    protected override void PopupClose(GameObject go)
    {

    }
    /// <summary>
    /// Places and sizes the start label; OnEnable calls it with different values for each mode.
    /// </summary>
    public void SetGameStartLabel(Vector3 showLocalPosition, int fontsize, int width, int heght)
    {
        gameStartLabel.transform.localPosition = showLocalPosition;
        gameStartLabel.fontSize = fontsize;
        gameStartLabel.width = width;
        gameStartLabel.height = heght;
    }
    void OnEnable()
    {
        // Clearing here pairs with hiding every selector below, so the list and the on-screen
        // selection start out matching.
        boosterItemBuyList.Clear();
        for (int i = 0; i < boosterItems.Length; i++)
        {
            if (boosterItems[i] != null)
            {
                UIEventListener.Get(boosterItems[i]).onClick = BoosterItemClick;
            }
            else
            {
                Debug.LogError("boosterItems[ " + i + " ]is Null");
            }

        }

        UnitySingleton<DataManager>.instance.SetText(itemShopLabel, 13000216);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(itemShop, CashShopButtonClick);

        // Modes other than Infinity fall through to the Normal layout.
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                UnitySingleton<DataManager>.instance.SetText(gameStartLabel, 13000250);
                gameStartLabel.gameObject.SetActive(true);
                SetGameStartLabel(Vector3.right * 415.85f + Vector3.up * -227.5f, 50, 134, 64);

                itemShop.SetActive(false);
                titleIcon.spriteName = "icon_tip";
                boosterTitle.text = UnitySingleton<DataManager>.instance.GetText(13000200);
                UnitySingleton<DataManager>.instance.SetText(infinityInfoLabel, 13001314);
                infinityInfoLabel.gameObject.SetActive(true);
                for (int i = 0; i < boosterItems.Length; i++)
                {
                    if (boosterItems[i] != null)
                    {
                        boosterItems[i].SetActive(false);
                    }
                }
                break;
            case LANVAREX.GameMode.Normal:
            default:
                UnitySingleton<DataManager>.instance.SetText(gameStartLabel, 13000221);
                gameStartLabel.gameObject.SetActive(true);
                SetGameStartLabel(Vector3.right * 360.0f + Vector3.up * -228, 43, 258, 96);
                itemShop.SetActive(true);
                if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
                {
                    // The "Feel" child of the shop button is shown only while the jewel discount
                    // is on.
                    itemShop.transform.FindChild("Feel").gameObject.SetActive(true);
                }
                else
                {
                    itemShop.transform.FindChild("Feel").gameObject.SetActive(false);
                }
                titleIcon.spriteName = "icon_mini_disposable";
                boosterTitle.text = UnitySingleton<DataManager>.instance.GetText(13000113);
                infinityInfoLabel.gameObject.SetActive(false);

                for (int i = 0; i < boosterItems.Length; i++)
                {
                    if (boosterItems[i] != null)
                    {
                        boosterItems[i].SetActive(true);
                        // The booster object's name must be a MarketProductType member, because it
                        // picks the market table row.
                        LANVAREX.MarketProductType type = UtilManager.StringToEnum<LANVAREX.MarketProductType>(boosterItems[i].name);
                        LANVAREX.TableMarket marketItem = UnitySingleton<DataManager>.instance.GetMarketTableInfo(type);


                        Transform selector = boosterItems[i].transform.FindChild("Selector");

                        if (selector != null)
                        {
                            selector.gameObject.SetActive(false);
                        }

                        Transform itemNameLabel = boosterItems[i].transform.FindChild("ItemName");
                        if (itemNameLabel != null)
                        {
                            itemNameLabel.GetComponent<UILabel>().text = marketItem.product_name;
                        }
                        Transform priceLabel = boosterItems[i].transform.FindChild("Price");

                        if (priceLabel != null)
                        {
                            int yen = marketItem.yen;
                            int cash = marketItem.cash;
                            int money = marketItem.money;
                            // Price uses the first non-zero of yen, cash and money; e.g. yen 0,
                            // cash 30 and money 500 show "30", and all zero shows "0".
                            int temp = (yen != 0) ? yen : (cash != 0) ? cash : (money != 0) ? money : 0;

                            priceLabel.GetComponent<UILabel>().text = temp.ToString();
                        }
                    }
                }
                break;
        }
        titleIcon.MakePixelPerfect();
    }


    /// <summary>
    /// Clicked objects need a "Selector" child, whose visibility marks selection; list entries are
    /// object names.
    /// </summary>
    public void BoosterItemClick(GameObject go)
    {
        Transform selector = go.transform.FindChild("Selector");
        if (selector.gameObject.activeSelf)
        {
            selector.gameObject.SetActive(false);
            if (boosterItemBuyList.Contains(go.name))
            {
                boosterItemBuyList.Remove(go.name);
            }
            else
            {
                // Logged when a selector was showing but its name was not in the list.
                Debug.LogError("Coudn't not be found : Selector of boosterItem");
            }
        }
        else
        {
            selector.gameObject.SetActive(true);
            // Remove then Add keeps a single entry and moves it to the end, so the list follows
            // selection order.
            if (boosterItemBuyList.Contains(go.name))
            {
                boosterItemBuyList.Remove(go.name);
                boosterItemBuyList.Add(go.name);
            }
            else
            {
                boosterItemBuyList.Add(go.name);
            }
        }
    }

    /// <summary>
    /// Opens the cash shop at its jewel items.
    /// </summary>
    void CashShopButtonClick(GameObject go)
    {
        LobbyController.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, false);
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
    }
    public override void Init()
    {
        base.Init();
    }
}

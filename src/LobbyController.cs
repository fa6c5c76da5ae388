/*
 * Acts as a registry for lobby UI panels. Each panel hands itself in through its Set...Cache
 * method, and other controllers read it back through the matching GET property, as
 * NewMarkController does with the lobby and goods panels. The class also writes currency values
 * into the cached goods panel and opens the cash shop, creating that panel on first use and
 * reactivating it afterwards. It keeps three mode flags for callers and reads saved prefs to
 * decide whether the Lorrovio event is on, either in general or for one inventory weapon.
 */
using UnityEngine;
using LANVAREX;

public class LobbyController : Singleton<LobbyController>
{
    /// <summary>
    /// Cached panel references. Each starts null and is filled only through its Set...Cache method,
    /// so its GET property returns null until the panel has registered itself.
    /// </summary>
    private UILobbyPanelNew uiLobbyPanel;
    private UIGoodsPanel uiGoodsPanel;
    private UIStageSelectPanel uiStageSelectPanel;
    private UITutorialPanel uiTutorialPanel;
    private UIGameResultPanel uiGameResultPanel;
    private UIPopUpPanel uiPopupPanel;
    private UIGachaSpecialCardPopupPanel uiGachaSpecialCardPopupPanel;
    private UIGachaSpecialStuffPopupPanel uiGachaSpecialStuffPopupPanel;
    private UICreateEquipmentPopupPanel uiCreateEquipmentPopupPanel;
    private UIInventoryEquipInfoPanel uiInventoryEquipPanel;
    private UIInventoryPopupPanel uiInventoryWeaponPopupPanel;
    private UIEquipItemPickPanel uiEquipItemPickPanel;
    private UIGachaResultPanel uiCardResultPanel;
    /// <summary>
    /// Unlike the other panels, this one has no setter. OpenCashShop creates it through UIManager
    /// the first time it runs and keeps it here.
    /// </summary>
    private UICashShopPanel uiCashPanel;
    private UILorrovioPackagePanel uiLorrovioPackagePanel;

    /// <summary>
    /// Mode flags with plain get/set access. Nothing in this class reads them, so their meaning
    /// rests with the callers that set them.
    /// </summary>
    private bool isUpgradeState = false;
    private bool isCreateEquipState = false;
    private bool isGachaState = false;

    public UILobbyPanelNew GETLobbyPanel
    {
        get
        {
            // Unity's bool conversion is false for a destroyed object as well as for null, so the
            // getter returns a real null instead of a destroyed panel.
            if (uiLobbyPanel)
                return uiLobbyPanel;
            else
                return null;
        }
    }

    public UIGoodsPanel GETGoodsPanel
    {
        get
        {
            if (uiGoodsPanel)
                return uiGoodsPanel;
            else
                return null;
        }
    }

    public UIStageSelectPanel GETStageSelectPanel
    {
        get
        {
            // The remaining getters use the same test through Unity's overloaded != operator,
            // which also treats a destroyed panel as null.
            if (uiStageSelectPanel != null)
                return uiStageSelectPanel;
            else
                return null;
        }
    }

    public UITutorialPanel GETTutorialPanel
    {
        get
        {
            if (uiTutorialPanel != null)
                return uiTutorialPanel;
            else
                return null;
        }
    }

    public UIGameResultPanel GETGameResultPanel
    {
        get
        {
            if (uiGameResultPanel != null)
                return uiGameResultPanel;
            else
                return null;
        }
    }

    public UIPopUpPanel GETPopupPanel
    {
        get
        {
            if (uiPopupPanel != null)
                return uiPopupPanel;
            else
                return null;
        }
    }

    public UIGachaSpecialCardPopupPanel GETGachaSpecialCardPopupPanel
    {
        get
        {
            if (uiGachaSpecialCardPopupPanel != null)
                return uiGachaSpecialCardPopupPanel;
            else
                return null;
        }
    }

    public UIGachaSpecialStuffPopupPanel GETGachaSpecialStuffPopupPanel
    {
        get
        {
            if (uiGachaSpecialStuffPopupPanel != null)
                return uiGachaSpecialStuffPopupPanel;
            else
                return null;
        }
    }

    public UICreateEquipmentPopupPanel GETCreateEquipmentPopupPanel
    {
        get
        {
            if (uiCreateEquipmentPopupPanel != null)
                return uiCreateEquipmentPopupPanel;
            else
                return null;
        }
    }

    public UIInventoryEquipInfoPanel GETInventoryEquipPanel
    {
        get
        {
            if (uiInventoryEquipPanel != null)
                return uiInventoryEquipPanel;
            else
                return null;
        }
    }

    public UIInventoryPopupPanel GETInventoryWeaponPopupPanel
    {
        get
        {
            if (uiInventoryWeaponPopupPanel != null)
                return uiInventoryWeaponPopupPanel;
            else
                return null;
        }
    }

    public UIEquipItemPickPanel GETEquipItemPickPanel
    {
        get
        {
            if (uiEquipItemPickPanel != null)
                return uiEquipItemPickPanel;
            else
                return null;
        }
    }

    public UIGachaResultPanel GETCardResultPanel
    {
        get
        {
            if (uiCardResultPanel != null)
                return uiCardResultPanel;
            else
                return null;
        }
    }

    /// <summary>
    /// Stays null until OpenCashShop has run once.
    /// </summary>
    public UICashShopPanel GETCashPanel
    {
        get
        {
            if (uiCashPanel != null)
                return uiCashPanel;
            else
                return null;
        }
    }

    public UILorrovioPackagePanel GETLorrovioPackagePanel
    {
        get
        {
            if (uiLorrovioPackagePanel != null)
                return uiLorrovioPackagePanel;
            else
                return null;
        }
    }

    /// <summary>
    /// LobbyPanel 캐싱
    /// </summary>
    /// <param name="lobbyPanel"></param>
    public void SetLobbyPanelCache(UILobbyPanelNew lobbyPanel)
    {
        // A null argument leaves the existing reference untouched. The same rule holds for every
        // Set...Cache method below, so they can replace a cached panel but never clear one.
        if (lobbyPanel != null)
            uiLobbyPanel = lobbyPanel;
    }

    /// <summary>
    /// GoodsPanel 캐싱
    /// </summary>
    /// <param name="goodsPanel"></param>
    public void SetGoodsPanelCache(UIGoodsPanel goodsPanel)
    {
        if (goodsPanel != null)
            uiGoodsPanel = goodsPanel;
    }

    /// <summary>
    /// StagePanel 캐싱
    /// </summary>
    /// <param name="stageSelectPanel"></param>
    public void SetStagePanelCache(UIStageSelectPanel stageSelectPanel)
    {
        if (stageSelectPanel != null)
            uiStageSelectPanel = stageSelectPanel;
    }

    public void SetTutorialPanelCache(UITutorialPanel tutorialPanel)
    {
        if (tutorialPanel != null)
            uiTutorialPanel = tutorialPanel;
    }

    /// <summary>
    /// StageClearPanel 캐싱
    /// </summary>
    /// <param name="gameResult"></param>
    public void SetStageClearPanelCache(UIGameResultPanel gameResult)
    {
        if (gameResult != null)
            uiGameResultPanel = gameResult;
    }

    /// <summary>
    /// Popup 캐싱
    /// </summary>
    /// <param name="popupPanel"></param>
    public void SetPopupPanelCache(UIPopUpPanel popupPanel)
    {
        if (popupPanel != null)
            uiPopupPanel = popupPanel;
    }

    /// <summary>
    /// GachaCardPopup 캐싱
    /// </summary>
    /// <param name="gachaCardPopupPanel"></param>
    public void SetGachaCardPopupPanelCache(UIGachaSpecialCardPopupPanel gachaCardPopupPanel)
    {
        if (gachaCardPopupPanel != null)
            uiGachaSpecialCardPopupPanel = gachaCardPopupPanel;
    }

    /// <summary>
    /// GachaStuffPopup 캐싱
    /// </summary>
    /// <param name="gachaStuffPopupPanel"></param>
    public void SetGachaStuffPopupPanelCache(UIGachaSpecialStuffPopupPanel gachaStuffPopupPanel)
    {
        if (gachaStuffPopupPanel != null)
            uiGachaSpecialStuffPopupPanel = gachaStuffPopupPanel;
    }

    /// <summary>
    /// CreateEquipPopup 캐싱
    /// </summary>
    /// <param name="createEquipPopupPanel"></param>
    public void SetCreateEquipPopupPanelCache(UICreateEquipmentPopupPanel createEquipPopupPanel)
    {
        if (createEquipPopupPanel != null)
            uiCreateEquipmentPopupPanel = createEquipPopupPanel;
    }

    /// <summary>
    /// InventoryEquip 캐싱
    /// </summary>
    /// <param name="inventoryEquipPanel"></param>
    public void SetInventoryEquipPanelCache(UIInventoryEquipInfoPanel inventoryEquipPanel)
    {
        if (inventoryEquipPanel != null)
            uiInventoryEquipPanel = inventoryEquipPanel;
    }

    /// <summary>
    /// InventoryWeapon 캐싱
    /// </summary>
    /// <param name="inventoryPopupPanel"></param>
    public void SetInventoryWeaponPopupPanelCache(UIInventoryPopupPanel inventoryPopupPanel)
    {
        if (inventoryPopupPanel != null)
            uiInventoryWeaponPopupPanel = inventoryPopupPanel;
    }

    /// <summary>
    /// EquipItemPick 캐싱
    /// </summary>
    /// <param name="gachaPickPanel"></param>
    public void SetEquipItemPickPanelCache(UIEquipItemPickPanel gachaPickPanel)
    {
        if (gachaPickPanel != null)
            uiEquipItemPickPanel = gachaPickPanel;
    }

    /// <summary>
    /// CardResult 캐싱
    /// </summary>
    /// <param name="cardResultPanel"></param>
    public void SetCardResultPanelCache(UIGachaResultPanel cardResultPanel)
    {
        if (cardResultPanel != null)
            uiCardResultPanel = cardResultPanel;
    }

    /// <summary>
    /// LorrovioPackage 캐싱
    /// </summary>
    /// <param name="lorrovioPackagePanel"></param>
    public void SetLorrovioPackagePanelCache(UILorrovioPackagePanel lorrovioPackagePanel)
    {
        if (lorrovioPackagePanel != null)
            uiLorrovioPackagePanel = lorrovioPackagePanel;
    }

    /// <summary>
    /// 로비에 추가되는 모든 재화를 표시하는 곳
    /// </summary>
    /// <param name="_money"></param>
    /// <param name="_jewel"></param>
    public void SetGoodsFlushInfo(string _money, string _jewel, string _mandu, string _upStone)
    {
        // Does nothing while no goods panel is cached, so values sent before the panel registers
        // are not stored anywhere.
        if (uiGoodsPanel != null)
        {
            // Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric
            // text. These four conversions sit outside the try block, so such an exception reaches
            // the caller after the earlier labels are already set. Example: "1500" becomes 1500
            // and is passed to ReturnNumberAddComma for display.
            uiGoodsPanel.money.text = NGUIHelper.ReturnNumberAddComma(System.Convert.ToInt32(_money));
            uiGoodsPanel.cash.text = NGUIHelper.ReturnNumberAddComma(System.Convert.ToInt32(_jewel));
            uiGoodsPanel.mandoo.text = NGUIHelper.ReturnNumberAddComma(System.Convert.ToInt32(_mandu));
            uiGoodsPanel.upStone.text = NGUIHelper.ReturnNumberAddComma(System.Convert.ToInt32(_upStone));

            try
            {
                // Parses _mandu a second time. A value of 6 or more, such as "6" or "12", stops
                // the goods panel's mandu timer, while "5" leaves it running. A null _mandu was
                // shown as 0 above but makes int.Parse throw here; the empty catch swallows that
                // and leaves the timer untouched.
                int manduCount = int.Parse(_mandu);
                if (manduCount >= 6)
                {
                    uiGoodsPanel.StopManduTimer();
                }
            }
            catch
            { }
        }
    }

    /// <summary>
    /// 빌링창을 임시 하나로 연결시켜놓음
    /// </summary>
    /// <param name="itemType"></param>
    public void OpenCashShop(MarketItemType itemType, bool isInGame = false)
    {
        //  기초 정의
        if (uiCashPanel == null)
        {
            // First call: the panel is created through UIManager and stored in uiCashPanel, so
            // later calls reuse it.
            uiCashPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CASH_SHOP_PANEL, false) as UICashShopPanel;
        }
        else
        {
            // Later calls reactivate the cached panel's GameObject instead of creating a second
            // one.
            uiCashPanel.gameObject.SetActive(true);
        }

        // Runs in both branches, so the shop is set up again for the requested itemType and
        // isInGame on every open.
        uiCashPanel.ShowCashShop(itemType, isInGame);
    }

    public Texture2D GetCardFromPath(string path)
    {
        // The loaded object is cast with as, so anything that is not a Texture2D comes back as
        // null, and callers must check for that.
        Texture2D texture = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<Texture2D>(path, null, default(Vector3), default(Vector3)) as Texture2D;
        return texture;
    }

    public bool GETIsUpgradeState
    {
        get { return isUpgradeState; }
        set { isUpgradeState = value; }
    }

    public bool GETIsCreateEquipState
    {
        get { return isCreateEquipState; }
        set { isCreateEquipState = value; }
    }

    public bool GETIsGachaState
    {
        get { return isGachaState; }
        set { isGachaState = value; }
    }

    /// <summary>
    /// 조선의 신화 이벤트가 진행 중 인지 검사
    /// </summary>
    /// <param name="eventKey"></param>
    /// <returns></returns>
    public bool LorrovioEventConfirm(string eventKey)
    {
        bool isActivate = false;
        // The event counts as running only when both the global LorrovioEvening flag and the
        // per-event flag are true in saved prefs. If either is missing it is treated as false.
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.LorrovioEvening))
        {
            if (CustomPlayerPrefs.GetBoolData(eventKey))
            {
                isActivate = true;
            }
            else
            {
                isActivate = false;
            }
        }
        else
        {
            isActivate = false;
        }

        return isActivate;
    }

    public bool LorrovioEventConfirm(string eventKey, int itemIdx)
    {
        bool isActivate = false;

        if (LorrovioEventConfirm(eventKey))
        {
            // Reached only while the event itself is running. The inventory entry for itemIdx is
            // then looked up, and a missing entry yields false.
            NetworkPacketProtocol.CUserInvenList UserInvenItem = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(itemIdx);
            if (UserInvenItem != null)
            {
                // item_id is held as a string. int.Parse throws if it is not numeric, and nothing
                // here catches that.
                int itemId = int.Parse(UserInvenItem.item_id);
                // Looks up the weapon with a second argument of 0. An id of 0 in the result is
                // treated as no matching weapon and yields false.
                LANVAREX.TableWeapon weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, 0);
                if (weaponInfo.id != 0)
                {
                    // Returns true only when charterType equals 3040001; any other value yields
                    // false. Example: event on, item found, nonzero weapon id and charterType
                    // 3040001 gives true.
                    if (weaponInfo.charterType == 3040001)
                    {
                        isActivate = true;
                    }
                    else
                    {
                        isActivate = false;
                    }
                }
                else
                {
                    isActivate = false;
                }
            }
            else
            {
                isActivate = false;
            }
        }
        else
        {
            isActivate = false;
        }

        return isActivate;
    }
}

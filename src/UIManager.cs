/*
 * Maps each UI_PANEL value to a prefab resource path, instantiates those prefabs under the camera
 * object of a UI root, and tracks the loaded panel scripts per type. ShowPanel is the main entry:
 * it makes sure the root and camera exist (CheckUIRoot), may prune tracking with HideAllPanel,
 * loads companion panels, calls LoadPanel and returns the panel through GetPanel. Hiding calls
 * AnimationEndSuccess on the panel and drops its activePanel entry. Most lookups instead scan the
 * camera's direct children by name, matching the last '/' segment of the registered path.
 * panelTable is filled in AwakeInit, and its indexer throws KeyNotFoundException for any type not
 * registered.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;
public class UIManager : UnitySingleton <UIManager> 
{
    /// <summary>
    /// UI_ROOT is the Resources path of the root prefab that CheckUIRoot instantiates. UI_CAMERA is
    /// the name of the root's child that becomes the parent of every loaded panel.
    /// </summary>
    private const string UI_ROOT   = "UIRoot";
    private const string UI_CAMERA = "UICamera";
    
    /// <summary>
    /// Public so other code can read or assign the root, but hidden in the Inspector. CheckUIRoot
    /// creates it when it is null.
    /// </summary>
    [HideInInspector]
    public GameObject UIRootObject;
    
    [HideInInspector]
    public GameObject UICamera;
    
    /// <summary>
    /// Resource path per panel type. The part after the last '/' is also the name fragment that
    /// PanelActiveSelf, GetActivePanel and GetDisablePanel look for among the camera's children.
    /// </summary>
    private Dictionary<UI_PANEL,string> panelTable   = new Dictionary<UI_PANEL,string>();
    /// <summary>
    /// Panels loaded by LoadPanel, one per type. Reloading a type overwrites its entry. Entries can
    /// outlive their objects, so code reading them uses Unity's null check, which treats destroyed
    /// objects as null.
    /// </summary>
    private Dictionary<UI_PANEL,UIPanelBase> activePanel = new Dictionary<UI_PANEL, UIPanelBase>();
    
    /// <summary>
    /// Lazily builds the root when the root or camera object is missing, then returns the
    /// cachedCamera of the UICamera component. Inside GetComponent&lt;UICamera&gt;, UICamera means
    /// the component type, not the field.
    /// </summary>
    public Camera GETCaemra
    {
        get
        {
            if (UIRootObject == null || UICamera == null)
            {
                CheckUIRoot();
            }
            return UICamera.GetComponent<UICamera>().cachedCamera;
        }
    }

    /// <summary>
    /// Fills the path table before any panel can be looked up. When the stored "BottomSpriteSize"
    /// value is 0, the notice panel is shown, initialized once and hidden again.
    /// </summary>
    protected override void AwakeInit()
    {
        base.AwakeInit();
        
        if (activePanel == null)
        {
            activePanel = new Dictionary<UI_PANEL, UIPanelBase>();
        }
        
         AddPanel();
        
         UIPanelBase panel = null;
         // ShowPanel with true also runs HideAllPanel, so tracking may already be pruned before
         // the notice panel loads.
         if(CustomPlayerPrefs.GetIntData("BottomSpriteSize") == 0)
         {
             panel = ShowPanel(UI_PANEL.NOTICE_PANEL,true);
             // Unity's bool conversion is false both for null and for a destroyed object, so
             // OnlyOnceInitialize runs only on a live panel.
             if(panel)
             panel.GetComponent<UINoticePanel>().OnlyOnceInitialize();
             
             HidePanel(UI_PANEL.NOTICE_PANEL);
         }

        
    }
    
    protected override void Init() 
    {
        base.Init();
    }
    
    void AddPanel()
    {
        // Returns when the table is already populated. Dictionary.Add throws ArgumentException on
        // a duplicate key, so filling the table twice would fail.
        if (panelTable.Count > 0 && panelTable != null)
        {
            return;
        }
        
        /// 최초 출력 패널 (Popup).
        panelTable.Add(UI_PANEL.INTRO_PANEL, "UIIntroPanel");
        // These eight paths have no folder prefix. They are the same eight types that LoadPanel
        // loads straight through Resources.Load.
        panelTable.Add(UI_PANEL.TITLE_PANEL, "UITitlePanel");
        panelTable.Add(UI_PANEL.LITTLE_LOADING_PANEL, "UILittleLoadingPanel");
        panelTable.Add(UI_PANEL.POPUP_PANEL, "UIPopUpPanel");
        panelTable.Add(UI_PANEL.ASSETBUNDLE_PANEL, "UIAssetBundlePanel");
        panelTable.Add(UI_PANEL.NOTICE_PANEL, "UINoticePanel");
        panelTable.Add(UI_PANEL.BLACK_BACKGROUND_PANEL, "UIBlackBackGroundPanel");
        panelTable.Add(UI_PANEL.MINIGAME_PANEL, "UIMiniGamePanel");
        
        /// InGame Panel
        panelTable.Add(UI_PANEL.BOSSAPPEAR_PANEL,		NGUIResourcesPath.NGUIInGamePanelPath + "UIBossAppearPanel");
        // The in-game and lobby entries below are loaded through ResourceManager.LoadPrefap
        // instead.
        panelTable.Add(UI_PANEL.BOSSDIALOG_PANEL,		NGUIResourcesPath.NGUIInGamePanelPath + "UIBossDialogPanel");
        panelTable.Add(UI_PANEL.GAME_ENDING_0510_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIGameEnding0510Panel");
        panelTable.Add(UI_PANEL.GAME_ENDING_1010_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIGameEnding1010Panel");
        panelTable.Add(UI_PANEL.DAMAGED_PANEL,			NGUIResourcesPath.NGUIInGamePanelPath + "UIDamagedDisplayPanel");
        panelTable.Add(UI_PANEL.MAINGAME_PANEL,			NGUIResourcesPath.NGUIInGamePanelPath + "UIMainGamePanel");
        panelTable.Add(UI_PANEL.MAINGAME_PAUSE_PANEL,	NGUIResourcesPath.NGUIInGamePanelPath + "UIMainGamePausePanel");
        panelTable.Add(UI_PANEL.MAPNAMEEND_PANEL,		NGUIResourcesPath.NGUIInGamePanelPath + "UIMapNameEndPanel");
        panelTable.Add(UI_PANEL.MAPNAME_PANEL,			NGUIResourcesPath.NGUIInGamePanelPath + "UIMapNamePanel");
        panelTable.Add(UI_PANEL.SUPERATTACK_PANEL,		NGUIResourcesPath.NGUIInGamePanelPath + "UISCutInPanel");
        panelTable.Add(UI_PANEL.WARNING_PANEL,			NGUIResourcesPath.NGUIInGamePanelPath + "UIWarningPanel");
        panelTable.Add(UI_PANEL.WAVE_PANEL,				NGUIResourcesPath.NGUIInGamePanelPath + "UIWavePanel");
        
        
        /// Lobby Panel
        panelTable.Add(UI_PANEL.RESULT_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIGameResultPanel");
        panelTable.Add(UI_PANEL.INVENTORY_POPUP_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UIInventoryPopupPanel");
        panelTable.Add(UI_PANEL.UPGRADE_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIInventoryUpGradePanel");
        panelTable.Add(UI_PANEL.ATTENDANCE_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIAttendancePanel");
        panelTable.Add(UI_PANEL.LOBBY_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UILobbyPanel_New");
        panelTable.Add(UI_PANEL.EQUIPPICK_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipItemPickPanel");
        panelTable.Add(UI_PANEL.CARDPICKRESUTL_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UICardPickResultPanel");
        panelTable.Add(UI_PANEL.CARDUPGRADE_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UICardUpgradePanel");
        panelTable.Add(UI_PANEL.EQUOPPICKRESULT_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipItemPickResultPanel");
        panelTable.Add(UI_PANEL.CHARACTERSHOP_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UIBuyCharacterPanel");
        panelTable.Add(UI_PANEL.CHARACTERINFO_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UIBuyCharacterInfoPanel");
        panelTable.Add(UI_PANEL.CHARACTERLEVELUP_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UICharacterLevelUpPanel");
        panelTable.Add(UI_PANEL.CARDINFO_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UICardInfoPanel");
        panelTable.Add(UI_PANEL.EQUIPINFO_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipInfoPanel");
        panelTable.Add(UI_PANEL.SKILLINFO_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UISkillInfoPanel");
        panelTable.Add(UI_PANEL.OPTION_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIOptionPanel");
        panelTable.Add(UI_PANEL.QUEST_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIQuestPanel");
        panelTable.Add(UI_PANEL.INVENTORY_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIInventoryPanel");
        panelTable.Add(UI_PANEL.POSTBOX_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIPostBoxPanel");
        panelTable.Add(UI_PANEL.CREATE_EQUIP_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UICreateEquipmentPanel");
        panelTable.Add(UI_PANEL.CREATE_EQUIP_POPUP_PANEL,		NGUIResourcesPath.NGUILobbyPanelPath + "UICreateEquipmentPopupPanel");
        panelTable.Add(UI_PANEL.CREATE_EQUIP_EVENT_PANLL,		NGUIResourcesPath.NGUILobbyPanelPath + "UICreateEquipmentEventPanel");
        panelTable.Add(UI_PANEL.PICK_RESULT_PANEL,            	NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipItemPickInfoPanel");
        panelTable.Add(UI_PANEL.FRIEND_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIFriendPanel");
        panelTable.Add(UI_PANEL.CASH_SHOP_PANEL,                NGUIResourcesPath.NGUILobbyPanelPath + "UICashShopPanel");
        panelTable.Add(UI_PANEL.LORROVIO_PACKAGE_SHOP_PANEL,      NGUIResourcesPath.NGUILobbyPanelPath + "UILorrovioPackagePanel");
        panelTable.Add(UI_PANEL.STAGESELECT_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectPanel");
        panelTable.Add(UI_PANEL.STAGESELECT_BOOSTER_PANEL,		NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectBoosterPanel");
        panelTable.Add(UI_PANEL.STAGESELECT_DISPLAY_PANEL,      NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectDisplayPanel");
        panelTable.Add(UI_PANEL.STAGESELECT_INFINITY_PANEL,     NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectInfinityPanel");
        panelTable.Add(UI_PANEL.STAGESELECT_NORMAL_PANEL,       NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectNormalPanel");
        panelTable.Add(UI_PANEL.STAGESELECT_EVENT_PANEL,        NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectEventPanel");
        panelTable.Add(UI_PANEL.STAGESELECT_BOSS_PANEL,         NGUIResourcesPath.NGUILobbyPanelPath + "UIStageSelectBossPanel");
        panelTable.Add(UI_PANEL.GOODS_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIGoodsPanel");
        panelTable.Add(UI_PANEL.NICK_NAME_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UINickNamePanel");
        panelTable.Add(UI_PANEL.DEVICE_CHANGE_PANEL,            NGUIResourcesPath.NGUILobbyPanelPath + "UIPhoneChangePanel");
        panelTable.Add(UI_PANEL.STAFF_ROLL_PANEL,               NGUIResourcesPath.NGUILobbyPanelPath + "UIStaffRollPanel");
        panelTable.Add(UI_PANEL.FACEBOOK_CONNECT_PANEL,			NGUIResourcesPath.NGUILobbyPanelPath + "UIFacebookPanel");
        panelTable.Add(UI_PANEL.CODE_INPUT_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UICodeInputPanel");
        panelTable.Add(UI_PANEL.TODAY_QUEST_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UITodayQuestPanel");
        // Same path as EQUIPINFO_PANEL, so name lookups for the two types find the same children.
        // "UIEquipInfoPanel" is also a substring of "UIEquipInfoPanel_Ipad", so a Contains match
        // for either can land on the iPad object.
        panelTable.Add(UI_PANEL.EQUIP_INFO_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipInfoPanel");
        panelTable.Add(UI_PANEL.EQUIP_INFO_PANEL_IPAD,			NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipInfoPanel_Ipad");
        panelTable.Add(UI_PANEL.BANNER_PANEL,					NGUIResourcesPath.NGUILobbyPanelPath + "UIBannerPanel");
        panelTable.Add(UI_PANEL.HALLOWEEN_PANEL,				NGUIResourcesPath.NGUILobbyPanelPath + "UIHalloweenPanel");
        
        
        
        /// 공용 Panel
        panelTable.Add(UI_PANEL.ASYNC_LOADING_PANEL,NGUIResourcesPath.NGUIPublicPanelPath + "UIAsyncLoadingPanel");
        // Panels shared by the lobby and in-game screens, all under NGUIPublicPanelPath.
        panelTable.Add(UI_PANEL.CARTOON_PANEL,      NGUIResourcesPath.NGUIPublicPanelPath + "UICartoonPanel");
        panelTable.Add(UI_PANEL.LOADING_PANEL,      NGUIResourcesPath.NGUIPublicPanelPath + "UILoadingPanel");
        panelTable.Add(UI_PANEL.MINIPOPUP_PANEL,    NGUIResourcesPath.NGUIPublicPanelPath + "UIMiniPopUpPanel");
        panelTable.Add(UI_PANEL.TUTORIAL_PANEL,     NGUIResourcesPath.NGUIPublicPanelPath + "UITutorial");
        panelTable.Add(UI_PANEL.TUTORIAL_GAME_PANEL,NGUIResourcesPath.NGUIPublicPanelPath + "UITutorialInGamePanel");
		panelTable.Add(UI_PANEL.POPUP_GACHA_SPECIAL_CARD_PANEL,NGUIResourcesPath.NGUIPublicPanelPath + "UIGachaSpecialCardPopupPanel");
		panelTable.Add(UI_PANEL.POPUP_GACHA_SPECIAL_STUFF_PANEL,NGUIResourcesPath.NGUIPublicPanelPath + "UIGachaSpecialStuffPopupPanel");
        
        
		panelTable.Add(UI_PANEL.VPRECA_PROMOTION_PANEL,     NGUIResourcesPath.NGUIPublicPanelPath + "UIVPrecaPromotionPanel");
    }
    
    /// <summary>
    /// Raw table lookup with no fallback. A type with no entry, such as NONE if it is not
    /// registered, throws.
    /// </summary>
    public string GETPanelName(UI_PANEL panel)
    {
        return panelTable[panel];
    }
    
    #region 어쩔수. 공지를 위함.. 

    /// <summary>
    /// For an unregistered type nothing is loaded or hidden, and the result comes only from
    /// GetPanel's search.
    /// </summary>
    public UIPanelBase ShowPanel(UI_PANEL panel, bool hideAllPanel = true)
    {   
        if (panelTable.ContainsKey(panel))
        {
            CheckUIRoot();

            if (hideAllPanel)
            {
                HideAllPanel();
            }
            
            switch(panel)
            {
                // Loading the main game panel also loads DAMAGED_PANEL, so HidePanel can end both
                // together. Before a small loading panel is shown, LoadingPanelHide clears any
                // that already exist.
                case UI_PANEL.MAINGAME_PANEL:
                     LoadPanel(UI_PANEL.DAMAGED_PANEL);
                    break;
                case UI_PANEL.LITTLE_LOADING_PANEL:
                    LoadingPanelHide();
                    break;
            }
            
            // Each call creates a new instance, even when one of this type is already on screen.
            // The new one replaces the type's activePanel entry.
            LoadPanel(panel);
        }
        // After a successful load this returns the entry LoadPanel just stored. If the prefab has
        // no UIPanelBase, GetPanel falls back to its name search.
        return GetPanel(panel);
    }
    #endregion 
    
    /// <summary>
    /// Loads a panel with none of ShowPanel's steps: no root check, no pruning, no companion
    /// panels. UICamera must already be set, because LoadPanel parents the instance to it.
    /// </summary>
    public void CreatePanel(UI_PANEL panel)
    {
        LoadPanel(panel);
    }
    
    private void LoadPanel(UI_PANEL panelType)
    {
        // Picks the loader by type: Resources.Load plus Instantiate for the eight folder-less
        // paths, ResourceManager for the rest. Either way it then tracks, parents and resets the
        // instance.
        GameObject loadObject = null;
        
        /// 예외 처리..
        if (panelType == UI_PANEL.INTRO_PANEL     || 
            panelType == UI_PANEL.TITLE_PANEL     ||
            panelType == UI_PANEL.LITTLE_LOADING_PANEL || 
            panelType == UI_PANEL.POPUP_PANEL || 
            panelType == UI_PANEL.ASSETBUNDLE_PANEL||
            panelType == UI_PANEL.NOTICE_PANEL ||
            panelType == UI_PANEL.BLACK_BACKGROUND_PANEL ||
            panelType == UI_PANEL.MINIGAME_PANEL)
        {   
            
            GameObject loadFiles = Resources.Load(panelTable[panelType],typeof(GameObject))as GameObject;
            loadObject = Instantiate(loadFiles) as GameObject;
        }
        else
        {
            loadObject = UnitySingleton<ResourceManager>.instance.LoadPrefap(panelTable[panelType],null);
        }
   
        
        
        UtilManager.ObjectCloneDestroy(loadObject);
                
        #region 패널오픈순서 구하기

        if (loadObject != null)
        {
            UIPanelBase uiPanel = loadObject.GetComponent<UIPanelBase>();
            // A prefab without UIPanelBase leaves here. It is not tracked or parented, and the
            // asset unload and GC at the end are skipped.
            if (uiPanel == null)
            {
                return;
            }

            // Overwriting an entry does not destroy the instance it pointed to. That object stays
            // in the scene, untracked.
            if (activePanel.ContainsKey(panelType))
            {
                activePanel[panelType] = uiPanel;
            }
            else
            {
                activePanel.Add(panelType,uiPanel);
            }

            Transform loadTransform = loadObject.transform;

            // Reactivates the camera object in case it was disabled, so the new panel can render.
            if (UICamera != null && UICamera.gameObject != null)
            {
                UICamera.gameObject.SetActive(true);
            }

            #region NGUI 자료 

            // Setting Transform.parent keeps the world position, so the local scale and position
            // are reset below to place the panel at the camera's origin at scale 1.
            loadTransform.parent = UICamera.transform;
            
            loadTransform.localScale = Vector3.one;

            // Every case, listed or default, sets localPosition to zero, so the placement is the
            // same for all types.
            switch (panelType)
            {
                case UI_PANEL.DAMAGED_PANEL:
                case UI_PANEL.MAINGAME_PANEL:
                case UI_PANEL.MAPNAMEEND_PANEL:
                case UI_PANEL.WARNING_PANEL:
                case UI_PANEL.WAVE_PANEL:
                case UI_PANEL.RESULT_PANEL:
                case UI_PANEL.STAGESELECT_PANEL:
                case UI_PANEL.CARTOON_PANEL:
                case UI_PANEL.LOADING_PANEL:
                case UI_PANEL.INTRO_PANEL:
                case UI_PANEL.TITLE_PANEL:
                case UI_PANEL.OPTION_PANEL:
                    
                    loadTransform.localPosition = Vector3.zero;
                    
                    break;
                default:
                    loadTransform.localPosition = Vector3.zero;
                    break;
            }
            #endregion
        }
        #endregion
        
        // Frees assets no longer referenced and forces a managed collection after every successful
        // load, which can stall a frame.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    
    /// <summary>
    /// When the main game panel is hidden, its damage panel is hidden too. That assumes
    /// DAMAGED_PANEL is tracked, because ShowPanel loads it with the main panel; otherwise that
    /// step is skipped.
    /// </summary>
    public void HidePanel(UI_PANEL panel)
    {
        // An untracked type hides nothing. Only the asset unload below runs.
        if (activePanel.ContainsKey(panel))
        {   
            UIPanelBase hidePanel = null;
            // A destroyed or null entry skips the hide calls but is still removed below.
            if (activePanel[panel] != null)
            {
                
                switch(panel)
                {
                    case UI_PANEL.MAINGAME_PANEL:

                        // TryGetValue leaves hidePanel null when DAMAGED_PANEL is not tracked, so
                        // the null check guards that case.
                        activePanel.TryGetValue(UI_PANEL.DAMAGED_PANEL, out hidePanel);
                        
                        /// 예외처리.
                        if (hidePanel != null)
                            hidePanel.AnimationEndSuccess();
                        
                        break;
                    case UI_PANEL.LOBBY_PANEL:
                    case UI_PANEL.STAGESELECT_PANEL:
                        
                        if(UICamera != null)
                        {
                            // Looks up a direct child named exactly "UIGoodsPanel" and ends it
                            // along with the lobby or stage-select panel. The goods panel's own
                            // activePanel entry, if it has one, stays.
                            Transform goods = UICamera.transform.FindChild("UIGoodsPanel");
                            if(goods != null)
                            {
                                UIPanelBase goodsPanel = goods.GetComponent<UIPanelBase>();
                                if(goodsPanel)
                                {
                                    hidePanel = goodsPanel;
                                    if(hidePanel != null)
                                    {
                                        hidePanel.AnimationEndSuccess();
                                    }
                                }
                            }
                        }
                        break;
                }

                // The requested panel is always ended after its companion.
                hidePanel = activePanel[panel];
                hidePanel.AnimationEndSuccess();
            }

            // Removal happens whether or not the entry still pointed to a live object.
            activePanel.Remove(panel);
        }
        
        Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// UIPanelBase 를 상속 받은 패널만 가능합니다.
    /// </summary>
    /// <param name="panel"></param>
    public void HidePanel(UIPanelBase panel)
    {
        // ContainsValue scans every entry. This overload ends the panel but leaves its activePanel
        // entry in place, so GetPanel can still return it.
        if (activePanel.ContainsValue(panel) && panel != null)
        {
           
            panel.AnimationEndSuccess();
        }
        Resources.UnloadUnusedAssets();

    }
    
    public void HideAllPanel()
    {
        // Keeps only entries whose panel has bAllHide false. Entries with bAllHide true, and null
        // or destroyed ones, are dropped from tracking. Nothing is called on the dropped panels,
        // so their objects stay in the scene. The copy is needed because changing activePanel
        // while enumerating its Keys throws InvalidOperationException.
        Dictionary<UI_PANEL, UIPanelBase> dictionaryPanel = new Dictionary<UI_PANEL, UIPanelBase>();
        
        foreach (UI_PANEL activePanelName in activePanel.Keys)
        {
            if (activePanel[activePanelName] == null)
            {
                continue;
            }
            
            // Reads the UIPanelBase on the same GameObject as the stored entry.
            UIPanelBase panel = activePanel[activePanelName].GetComponent<UIPanelBase>();

            /// 모두 숨기지 않는경우 사용..
            if (panel != null && panel.bAllHide == false)
            {
                dictionaryPanel.Add(activePanelName, activePanel[activePanelName]);
            }
        }
        
        activePanel.Clear();
        

        foreach (UI_PANEL panelKey in dictionaryPanel.Keys)
        {
            activePanel.Add(panelKey,dictionaryPanel[panelKey]);
        }

        dictionaryPanel.Clear();
    }

    private UI_PANEL PanelName(string panelName)
    {
        // Reverse lookup from a child name to a type. Every path containing the name matches, and
        // whichever matching key the loop visits last wins. No match, for example a name with an
        // added suffix, gives NONE.
        UI_PANEL panel = UI_PANEL.NONE;
        foreach (UI_PANEL key in panelTable.Keys)
        {
            if (panelTable[key].Contains(panelName))
            {
                panel = key;
            }
        }
        return panel;
    }
    /// <summary>
    /// UIManager 에서 관리하는 패널이 하나 이상 오픈되있는경우 리턴값으로 True 값을 반환합니다.
    /// </summary>
    /// <returns></returns>
    public bool HidePanel()
    {
        // Scans every direct child of UICamera, so UICamera must be set. The result becomes true
        // as soon as one active child qualifies, whatever the switch then does with it.
        bool result = false;
        
        for (int i = 0; i < UICamera.transform.childCount; i++)
        {
            Transform child = UICamera.transform.GetChild(i);
            if (child.name.Contains("UINoticePanel"))
            {
                // Trims a notice panel's name to exactly "UINoticePanel". A longer name would not
                // be contained in its path, so PanelName would return NONE and the child would be
                // skipped.
                child.name = "UINoticePanel";
            }
            UI_PANEL panel = PanelName(child.name);
            // 예외처리 섹션.
            // 파괴되지 않는 패널에 대한 예외처리.
            // 파괴되지만 애니메이션 상태가 소멸되지 않는 패널에 대한 처리.
            if (panel != UI_PANEL.NONE && 
                panel != UI_PANEL.GOODS_PANEL &&
                panel != UI_PANEL.LOBBY_PANEL &&
                panel != UI_PANEL.NICK_NAME_PANEL && 
                panel != UI_PANEL.LITTLE_LOADING_PANEL &&
                panel != UI_PANEL.TODAY_QUEST_PANEL &&
                child.gameObject.activeSelf)
            {
                result = true;
                
                switch(panel)
                {
                    case UI_PANEL.CARDPICKRESUTL_PANEL:
                    case UI_PANEL.EQUOPPICKRESULT_PANEL:
                    case UI_PANEL.POSTBOX_PANEL:
                    case UI_PANEL.CREATE_EQUIP_POPUP_PANEL:
                    case UI_PANEL.NOTICE_PANEL:
                    case UI_PANEL.INVENTORY_POPUP_PANEL: 
                        // These panels are destroyed outright. Their activePanel entries, if any,
                        // remain and then read as null under Unity's check.
                        Destroy(child.gameObject);
                        break;
                    case UI_PANEL.EQUIPPICK_PANEL: /// 인벤토리에서 상점으로 갔다가 백버튼을 하는 경우 이정보로 변경
                    case UI_PANEL.SKILLINFO_PANEL:/// 보유 스킬 갯수 변경( 옵션 패널 열고 닫기 처리)으로 상점으로 갔다가 백버튼을 하는 경우 이정보로 변경
                    case UI_PANEL.OPTION_PANEL:/// 옵션 변경후 상점으로 갔다가 백버튼을 하는 경우 이정보로 변경
                    case UI_PANEL.FRIEND_PANEL: /// 캐릭터 및 초대 변경 후 상점으로 갔다가 백버튼을 하는 경우 이정보로 변경
                    case UI_PANEL.CASH_SHOP_PANEL: /// 캐쉬 샵에서 광고 플레이 후 백버튼을 하는 경우 이정보로 변경
                    case UI_PANEL.ATTENDANCE_PANEL:
                        // These panels are only deactivated, so GetDisablePanel can still find
                        // them and they can be shown again with their state.
                        child.gameObject.SetActive(false);
                        break;
                    default:
                    // Any other qualifying panel stays as it is. Instead, the active goods panel
                    // is asked to revert its lobby button.
                    Transform goods = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.GOODS_PANEL);
                    if(goods)
                    {
                        UIGoodsPanel script = goods.GetComponent<UIGoodsPanel>();
                        if(script != null)
                        {
                            script.ExternalCallRevertLobbyButton();
                        }
                    }
                        break;
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Checks the camera's direct children for an active one whose name contains the last path
    /// segment. For a folder-less path such as "UINoticePanel", Split returns the whole string. The
    /// first active match ends the scan.
    /// </summary>
    public bool PanelActiveSelf(UI_PANEL panel)
    {
        
        bool result = false;
        string panelName = panelTable[panel];
        char charResult = '/';
        
        string[] getName = panelName.Split(charResult);
        
        if (UICamera != null)
        {
            for (int i = 0; i < UICamera.transform.childCount; i++)
            {
                if (UICamera.transform.GetChild(i).name.Contains(getName[getName.Length-1])&& 
                    UICamera.transform.GetChild(i).gameObject.activeSelf)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }
    
    public Transform GetActivePanel<T>()
    {
        // Searches every active MonoBehaviour in the camera's hierarchy, the camera object
        // included, not only direct children. The transform of the last match is returned, which
        // can be a nested object rather than a panel root.
        Transform result = null;
        
        if (UICamera != null)
        {
            MonoBehaviour[] checkObjects = UICamera.transform.GetComponentsInChildren<MonoBehaviour>();
            for (int i = 0; i < checkObjects.Length; i++)
            {
                if (checkObjects[i] is T)
                {
                    result = checkObjects[i].transform;
                }
            }
            
        }
        return result;
    }
    public Transform GetActivePanel(UI_PANEL panel)
    {
        // Same name rule as PanelActiveSelf, over direct children only. Returns the first child
        // that matches and is active.
        Transform result = null;
        
        string panelName = panelTable[panel];
        char charResult = '/';
        
        string[] getName = panelName.Split(charResult);
        

        
        if (UICamera != null)
        {
            for (int i = 0; i < UICamera.transform.childCount; i++)
            {

                if (UICamera.transform.GetChild(i).name.Contains(getName[getName.Length-1])&& 
                    UICamera.transform.GetChild(i).gameObject.activeSelf)
                {
                    result = UICamera.transform.GetChild(i);
                    break;
                }
            }
        }
        return result;
    }
    public Transform GetDisablePanel(UI_PANEL panel)
    {
        // Like GetActivePanel(UI_PANEL) but ignores whether the child is active, so deactivated
        // panels are found too. The first name match wins.
        Transform result = null;
        
        string panelName = panelTable[panel];
        char charResult = '/';
        
        string[] getName = panelName.Split(charResult);

        if (UICamera != null)
        {
            for (int i = 0; i < UICamera.transform.childCount; i++)
            {
                if (UICamera.transform.GetChild(i).name.Contains(getName[getName.Length-1]))
                {
                    result = UICamera.transform.GetChild(i);
                    break;
                }
            }
        }
        return result;
    }
    
    public UIPanelBase GetPanel(UI_PANEL panel)
    {
        // A tracked panel whose parent is not the camera transform is re-attached to the camera
        // object before it is returned. A destroyed entry is returned as is and reads as null.
        UIPanelBase result = null;
        
        if (activePanel.ContainsKey(panel))
        {
            if (activePanel[panel] && activePanel[panel].transform.parent != UICamera.transform)
            {
                NGUITools.NotInstantiateAddChild(UICamera.gameObject,activePanel[panel].gameObject);
            }
            return activePanel[panel];
        }

        // On the fallback path, the enum name is matched against child object names in any letter
        // case and without its underscores, so MAINGAME_PAUSE_PANEL finds UIMainGamePausePanel.
        string panelName = panel.ToString();

        // The suffix is stripped in the first pass. Each pass then scans all children again with
        // the same name, so the last matching child that has a UIPanelBase wins.
        string[] getName = new string[] {"_PANEL","_Panel","_panel"};
        
        for (int k = 0,length = getName.Length; k < length; k++)
        {
            if (panelName.Contains(getName[k]))
            {
                var value = getName[k];
                panelName = panelName.Replace(value,string.Empty);  
            }
       
            for (int i = 0,childlength = UICamera.transform.childCount; i < childlength; ++i)
            {
                Transform child = UICamera.transform.GetChild(i);
            
                if (child != null && child.name.ToUpperInvariant().Contains(panelName.Replace("_", string.Empty)))
                {
                    if (child.gameObject.GetComponent<UIPanelBase>())
                    {
                        result = child.gameObject.GetComponent<UIPanelBase>();
                    }
                }
            }
        }
        
        // When nothing matches, ShowPanel loads the panel, but this call still returns null. The
        // caller has to fetch it again.
        if (result == null)
        {
			ShowPanel(panel);
        }
        return result;
    }
    
    /// <summary>
    /// Loads and instantiates the root once. Then it finds the camera as a direct child of that
    /// root, so the root must be resolved first. If the root is set but UICamera was cleared, only
    /// the camera lookup runs again.
    /// </summary>
    private void CheckUIRoot()
    {
        if (UIRootObject == null)
        {
            GameObject loadObject = Resources.Load(UI_ROOT,typeof(GameObject)) as GameObject;
            UIRootObject = Instantiate(loadObject) as GameObject;
            UtilManager.ObjectCloneDestroy(UIRootObject);
        
        }
        
        if (UICamera == null)
        {
            UICamera = UIRootObject.transform.Find(UI_CAMERA).gameObject;

         UtilManager.ObjectCloneDestroy(UICamera);

        }
    }
    
    /// <summary>
    /// Unlike GETCaemra, this never builds the root. It returns null while UICamera is unset.
    /// </summary>
    public Camera GetUICamera()
    {
        if (UICamera != null)
        {
            return UICamera.GetComponent<Camera>();
        }
        return null;
    }
    
    public void LoadingPanelHide()
    {
        // Does nothing when the camera is not set yet.
        if (UICamera != null)
        {
            // Looks up a direct child named exactly "UILittleLoadingPanel". When it is absent, the
            // tracked small loading panel is hidden through HidePanel instead.
            Transform loadingPanel = UICamera.transform.FindChild("UILittleLoadingPanel");
            if (loadingPanel != null)
            {
                // includeInactive is true, so deactivated loading panels are collected as well.
                // All of them are destroyed while NetworkManager reports IsConnecting; otherwise
                // only the tracked one is ended.
                UILittleLoadingPanel[] loadingPanels = UICamera.transform.GetComponentsInChildren<UILittleLoadingPanel>(true);

                if(loadingPanels != null &&
                   loadingPanels.Length > 0
                   && NetworkManager.instance.IsConnecting)
                {
                    for(int i = 0 ; i < loadingPanels.Length ; i ++)
                    {
                        Destroy(loadingPanels[i].gameObject);
                    }
                }
                else
                {
                    HidePanel(UI_PANEL.LITTLE_LOADING_PANEL);
                }
            }
            else
            {
                HidePanel(UI_PANEL.LITTLE_LOADING_PANEL);
            }
        }
    }
}

/*
 * Drives the lobby screen. It labels and wires the menu buttons, opens one sub-panel per button,
 * and refreshes new-mark badges and event decorations from stored flags and server table data.
 * Init registers the click handlers and the named commands that other code runs through
 * CommandManager, then opens the goods and banner panels and starts the lobby music. OnEnable
 * reapplies the text, nickname, new marks and event state each time the panel is shown. Most
 * sub-panels are created by UIManager on the first click and only reactivated afterwards, and the
 * shown panel is handed to goodsPanel.GoodsRightMove. The start button ignores clicks until Update
 * has counted one second after Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 로비에서 캐릭터 정보.. 캐릭터 선택 정보 할당
/// </summary>
public class UILobbyPanelNew : UIPanelBase
{
	// lobbyLabelChange
	// 	11. 캐릭터
	// 	12. 가방
	// 	13. 장비강화
	// 	14. 가챠
	// 	15. 캐시샵
	// 	16. 스킬
	// 	17. 친구
	// 	18. 출석보상
	// 	19. 퀘스트
	// 	20. 게임스타트
	//11. 캐릭터 버튼
	public UIButton characterButton;
	public UILabel  characterLabel;
	
	//12. 인벤토리
	public UIButton inventoryButton;
	public UILabel inventoryLabel;
	
	//13. 장비강화
	public UIButton smityButton;
	public UILabel smityLabel;
	
	//14. 가챠
	public UIButton gachaButton;
	public UILabel gachaLabel;
	
	//15. 캐시샵
	public UIButton shopButton;
	public UILabel shopLabel;
	
	//16. 스킬 정보
	public UIButton skillButton;
	public UILabel skillLabel;
	
	//17. 친구
	public UIButton friendButton;
	public UILabel friendLabel;
	
	//18. 출석보상
	public UIButton AttendanceButton;
	public UILabel attendanceLabel;
	
	//19. 퀘스트
	public UIButton qeustButton;
	public UILabel questLabel;
	
	//20. 게임시작
	public GameObject gameStartButton;
	public UILabel gameStartLabel;
	
		
	/// <summary>
	/// MenuActivate shows and hides this together with labelsParent and all the menu buttons.
	/// </summary>
	public UISprite bottomLayer;
	public GameObject labelsParent;
	
	/// <summary>
	/// Hidden while the quest panel is open and shown again by QuestPanelCloseCallBack.
	/// </summary>
	public GameObject mapsParent;
	/// <summary>
	/// Init activates this and enables its UICharacterControllPanel component when there is one.
	/// </summary>
	public GameObject characters;
	
	
	/// <summary>
	/// Callback waiting for the inventory list reply. UpdateInventoryItemList sets it, and
	/// UserInventoryListCallBack runs it once and clears it.
	/// </summary>
	private System.Action         externalInvenListCallBack;
	/// <summary>
	/// The sub-panel last opened from a menu button, passed on to goodsPanel.GoodsRightMove.
	/// </summary>
	private UIPanelBase           currentShowPanel;
	/// <summary>
	/// Cached sub-panels. Each stays null until the first click creates it through UIManager, and
	/// later clicks reuse it by reactivating its game object.
	/// </summary>
	[HideInInspector]public UIInventoryPanel      inventoryPanel;
 	[HideInInspector]public UIBuyCharacterPanel   characterPanel;
	[HideInInspector]public UIEquipItemPickPanel  equipPickPanel;
	[HideInInspector]public UIQuestPanel          questPanel;
	[HideInInspector]public UICreateEquipmentPanel equipPanel;
	[HideInInspector]public UISkillInfoPanel      skillPanel;
	[HideInInspector]public UIFriendPanel         friendPanel;
	[HideInInspector]public UIAttendancePanel     attendancePanel;
	[HideInInspector]public UILorrovioPackagePanel lorrovioPackagePanel;
	[HideInInspector]public UIGoodsPanel goodsPanel;
	[HideInInspector]public UINickNamePanel nickNamePanel;
    /// <summary>
    /// Set in Init. QuestButtonClick and its close callback switch its state off and on, and both
    /// skip the call while it is null.
    /// </summary>
    private UIBannerPanel bannerPanel;

    private UIHalloweenPanel halloweenPanel;

	//로비 과사용 객체
	public GameObject cloundFront;
	/// <summary>
	/// The two cloud layers that Update scrolls left and wraps around.
	/// </summary>
	public GameObject cloundBack;
	/// <summary>
	/// Callback run at the end of the goods and inventory refresh chain started by UpdateLobbyInfo.
	/// </summary>
	private System.Action goodsActionCallBack;

    /// <summary>
    /// True from Init until Update sees the delay pass. gameStartCurrentTime holds the time Init
    /// ran.
    /// </summary>
    bool isOnlyOnceStartInit = false;
    /// <summary>
    /// Gate for GameStartButtonClick. Once Update sets it, nothing in this class clears it.
    /// </summary>
    bool isGameStartPossible = false;
    float gameStartCurrentTime;
    /// <summary>
    /// Seconds after Init before the start button responds.
    /// </summary>
    float gameStartDelayTime = 1.0f;

    /// <summary>
    /// Command keys registered in Init so that other code can run these lobby refreshes through
    /// CommandManager by name.
    /// </summary>
    static public string lobbyPanelInventoryListFlush = "lobbyPanelInventoryListFlush";
    static public string lobbyPanelFlush              = "lobbyPanelFlush";
    static public string lobbyNickName              = "lobbyNickName";
    static public string lobbyNewMarkFlush = "lobbyNewMarkFlush";
    static public string lobbyFriendNewMarkFlush = "lobbyFriendNewMarkFlush";
    static public string lobbyInventoryNewMark = "lobbyInventoryNewMark";

    /// <summary>
    /// Buff icons that are turned on only when the in-use character id is 3040001. Each icon
    /// follows its own stored event flag.
    /// </summary>
    public GameObject lorrovioTempBuffImagesRoot;
    public GameObject lorrovioTempBuffUpgrade;
    public GameObject lorrovioTempBuffExp;
    public GameObject lorrovioPackageButton;
    public GameObject halloweenButton;
    public GameObject baseLobbyMap;
    public GameObject halloweenMap;
    public CharacterBoosterController characterBoosterController;

    /// <summary>
    /// Returns lorrovioPackageButton, or null when it is unassigned.
    /// </summary>
    public GameObject GETLorrovioPackageButton
    {
        get
        {
            if (lorrovioPackageButton != null)
            {
                return lorrovioPackageButton;
            }
            return null;
        }
    }

    /// <summary>
    /// Empty override, so a PopupClose call on this panel does nothing.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {

    }

    /// <summary>
    /// Runs on every enable, so the text, the in-use character, the nickname, the new marks and the
    /// event state are refreshed each time the lobby is shown, not only at the first Init.
    /// </summary>
    void OnEnable()
    {
        // Stores 1 under DataKey.InfinityContinueNeedJewel on every lobby entry.
        CustomPlayerPrefs.SetIntData(DataKey.InfinityContinueNeedJewel, 1);

        UIPanel panel = this.GetComponent<UIPanel>();
        if (panel)
        {
            panel.Refresh();//Refresh Uipanel
        }
        // Registers this panel with LobbyController so that other code can reach it.
        Singleton<LobbyController>.instance.SetLobbyPanelCache(this);
        // Fills each menu label from DataManager text by numeric key.
        UnitySingleton<DataManager>.instance.SetText(characterLabel, 13000212);
        UnitySingleton<DataManager>.instance.SetText(inventoryLabel, 13000213);
        UnitySingleton<DataManager>.instance.SetText(smityLabel, 13000214);
        UnitySingleton<DataManager>.instance.SetText(gachaLabel, 13000215);
        UnitySingleton<DataManager>.instance.SetText(shopLabel,  13000216);
        UnitySingleton<DataManager>.instance.SetText(skillLabel, 13000218);
        UnitySingleton<DataManager>.instance.SetText(friendLabel, 13000217);
        UnitySingleton<DataManager>.instance.SetText(attendanceLabel, 13000220);
        UnitySingleton<DataManager>.instance.SetText(questLabel, 13000219);
        UnitySingleton<DataManager>.instance.SetText(gameStartLabel, 13000221);

        // Stores the in-use character's id in PlayerAccountManager. NewMarkFlush below builds its
        // skill keys from that id, so this step has to come first.
        NetworkPacketProtocol.CUserCharList data = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();
        if (data != null)
        {
            Singleton<PlayerAccountManager>.instance.GETCharacterID = data.char_id;
        }

        //닉네임 셋팅
        nickNamePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NICK_NAME_PANEL) as UINickNamePanel;
        nickNamePanel.SetNickNameInfo();

        NewMarkFlush();

        // The start button is wired here rather than in Init, but its clicks still wait for
        // isGameStartPossible.
        UIEventListener.Get(gameStartButton).onClick = GameStartButtonClick;

		RequestEventSwitchState();
        CheckCharacterBoosterEvent();
	}

	public override void Awake_Init ()
	{
		base.Awake_Init();
	}

	public override void Init ()
	{
		base.Init ();

		// Resets LobbyController's create-equip, gacha and upgrade flags so that no sub-mode is
		// marked active when the lobby starts.
		Singleton<LobbyController>.instance.GETIsCreateEquipState = false;
		Singleton<LobbyController>.instance.GETIsGachaState = false;
		Singleton<LobbyController>.instance.GETIsUpgradeState = false;

		UIEventListener.Get(characterButton.gameObject).onClick = CharacterButtonClick;
		UIEventListener.Get(inventoryButton.gameObject).onClick = InventoryButtonClick;
		UIEventListener.Get(smityButton.gameObject).onClick     = SmityButtonClick;
		UIEventListener.Get(gachaButton.gameObject).onClick     = GachaButtonClick;
		UIEventListener.Get(shopButton.gameObject).onClick      = ShopButtonClick;
		UIEventListener.Get(skillButton.gameObject).onClick     = SkillButtonClick;
		UIEventListener.Get(friendButton.gameObject).onClick   = FriendButtonClick;
		UIEventListener.Get(AttendanceButton.gameObject).onClick= AttendanceButtonClick;
		UIEventListener.Get(qeustButton.gameObject).onClick     = QuestButtonClick;

		// Each command object holds this panel. OnDestroy removes registrations by the same keys.
		Singleton<CommandManager>.instance.Add(lobbyPanelInventoryListFlush,new UILobbyPanelInventoryFlushCommand(this));
        Singleton<CommandManager>.instance.Add(lobbyPanelFlush, new UILobbyPanelFlushCommand(this));
        Singleton<CommandManager>.instance.Add(lobbyNickName, new UILobbyPanelNickNameCommand(this));
        Singleton<CommandManager>.instance.Add(lobbyNewMarkFlush, new UILobbyPanelNewMarkFlushCommand(this));
        Singleton<CommandManager>.instance.Add(lobbyFriendNewMarkFlush,new UILobbyPanelFriendNewMarkFlushCommand(this) );
        Singleton<CommandManager>.instance.Add(lobbyInventoryNewMark, new UILobbyPanelInventoryIconNewMarkCommand(this));

		if(characters != null)
		{
			characters.SetActive(true);
			UICharacterControllPanel character = characters.GetComponent<UICharacterControllPanel>();
			if(character != null)character.enabled = true;
		}

		//출석 보상 팝업 노출		
		if(CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 1 &&
			NetworkTableHelper.instance.GetAttendanceRewardConfirm() == "1")
		{
			AttendanceButtonClick(AttendanceButton.gameObject);
		}

        // goodsPanel has to be set before any handler that calls RevertLobbyStateFlush or
        // GoodsRightMove, including the experience-mode CharacterButtonClick below.
        goodsPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.GOODS_PANEL) as UIGoodsPanel;

        // When the goods panel finishes updating, GoodsFlushComplete runs the daily event popups
        // and the one-time character purchase offer.
        goodsPanel.UpdateExternalGoods(()=>{
            GoodsFlushComplete();
        });

		bannerPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.BANNER_PANEL) as UIBannerPanel;

        UnitySingleton<AudioManager>.instance.PlayBGM("Lobby_Intro", "Lobby_Loop", false);
        
        // Starts the one-second start-button delay that Update measures.
        isOnlyOnceStartInit = true;
        gameStartCurrentTime = Time.time;

        // In experience mode the character panel opens at once instead of waiting for a click.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
        {
            CharacterButtonClick(null);
        }
	}
    /// <summary>
    /// Acts only after the tutorial is cleared. The event checks run first. Then, if cash parses to
    /// 30 or more, the in-use character count is not 4 and the offer flag is unset, the flag is
    /// stored before the two-button popup, so the offer appears once. Example: cash "45", 2
    /// characters, no flag: the popup shows and the flag is set, and the next run skips it. Any
    /// exception, such as cash that is not a number, is caught and dropped, and the steps after it
    /// do not run.
    /// </summary>
    void GoodsFlushComplete()
    {
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 1)
        {
            try
            {
                LorrovioTodayPopup();
                CharacterBoosterTodayPopup();
                CashShopEventConfirm();

                if (int.Parse(NetworkTableHelper.instance.GetGoods().cash) >= 30 &&
                    NetworkTableHelper.instance.GetUseCharacterCount() != 4 &&
                    !CustomPlayerPrefs.GetBoolData("CharacterBuyConfirm"))
                {
                    CustomPlayerPrefs.SetBool("CharacterBuyConfirm", true);
                    UnitySingleton<PopupController>.instance.ShowPopup(
                            POPUP_BUTTON_TYPE.DOUBLE,
                            CharacterBuyOk,
                            CharacterBuyCancel,
                            UnitySingleton<DataManager>.instance.GetText(0),
                            UnitySingleton<DataManager>.instance.GetText(13001532),
                            string.Empty,
                            string.Empty);
                }
            }
            catch (Exception e)
            {
            }
        }
    }
    /// <summary>
    /// Shows the character button's Feel child whenever the server booster data names a character.
    /// The booster buff itself is applied only when that character is the one in use.
    /// </summary>
    public void CheckCharacterBoosterEvent()
    {
        NetworkPacketProtocol.CCharacterBooster data = NetworkTableHelper.instance.GetCharacterBooster();
        if(data != null && data.char_id != null)
        {
            characterButton.transform.FindChild("Feel").gameObject.SetActive(true);
            // GetUseCharacter may return null, as OnEnable allows; data.effect must parse
            // as an int or int.Parse throws.
            NetworkPacketProtocol.CUserCharList useCharacter = NetworkTableHelper.instance.GetUseCharacter();
            if (useCharacter != null && useCharacter.char_id == data.char_id)
            {
                characterBoosterController.SetBoosterActivate(true);
                int buff = int.Parse(data.effect);
                characterBoosterController.SetBuff(buff);
            }
            else
            {
                characterBoosterController.SetBoosterActivate(false);
            }           
        }
        else
        {
            characterButton.transform.FindChild("Feel").gameObject.SetActive(false);
            characterBoosterController.SetBoosterActivate(false);            
        }
    }
    /// <summary>
    /// Applies three separate event states from stored flags: the buff icons, the package button
    /// and the Halloween map. Example: LorrovioEvening on, only the upgrade flag on, in-use id
    /// 3040001: the root and upgrade icons show and the exp icon hides. If the evening flag is on
    /// but there is no in-use character, the icons keep their previous state.
    /// </summary>
    public void RequestEventSwitchState()
    {
        if (CustomPlayerPrefs.GetBoolData(DataKey.LorrovioEvening))
        {
            if(CustomPlayerPrefs.GetBoolData(DataKey.LorrovioThumEventEquipUpgrade) 
                || CustomPlayerPrefs.GetBoolData(DataKey.LorrovioThumEventExp))
            {
                NetworkPacketProtocol.CUserCharList data = NetworkTableHelper.instance.GetUseCharacter();
                if(data != null)
                {
                    if (data.char_id == "3040001")
                    {
                        lorrovioTempBuffImagesRoot.SetActive(true);

                        if (CustomPlayerPrefs.GetBoolData(DataKey.LorrovioThumEventEquipUpgrade))
                        {
                            lorrovioTempBuffUpgrade.SetActive(true);
                        }
                        else
                        {
                            lorrovioTempBuffUpgrade.SetActive(false);
                        }
                        if (CustomPlayerPrefs.GetBoolData(DataKey.LorrovioThumEventExp))
                        {
                            lorrovioTempBuffExp.SetActive(true);
                        }
                        else
                        {
                            lorrovioTempBuffExp.SetActive(false);
                        }
                    }
                    else
                    {
                        lorrovioTempBuffImagesRoot.SetActive(false);
                    }
                }
            }
            else
            {
                lorrovioTempBuffImagesRoot.SetActive(false);
            }                
        }
        else
        {
            lorrovioTempBuffImagesRoot.SetActive(false);
            lorrovioTempBuffUpgrade.SetActive(false);
            lorrovioTempBuffExp.SetActive(false);
        }

        // The package button is shown and wired only while buying is on, the purchase is not
        // complete, and the user does not already have character 3040001. Every other case hides
        // it and releases its listener.
        if (CustomPlayerPrefs.GetBoolData(DataKey.LorrovioPackageBuying))
        {
            if(CustomPlayerPrefs.GetBoolData(DataKey.LorrovioPackageBuyComplete))
            {
                lorrovioPackageButton.SetActive(false);
                UIEventListener.ReleaseListener(lorrovioPackageButton);
            }
            else if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3040001"))
            {
                lorrovioPackageButton.SetActive(false);
                UIEventListener.ReleaseListener(lorrovioPackageButton);
            }
            else
            {
                lorrovioPackageButton.SetActive(true);
                UIEventListener.Get(lorrovioPackageButton).onClick = LorrovioPackageButtonClicked;
            }       
        }
        else
        {
            lorrovioPackageButton.SetActive(false);
            UIEventListener.ReleaseListener(lorrovioPackageButton);
        }

        // When the Halloween flag is set, the Halloween map replaces the base map and its button
        // is shown. When the flag is clear, all three are reversed.
        if (CustomPlayerPrefs.GetBoolData(DataKey.HalloweenEventing))
        {
            baseLobbyMap.SetActive(false);
            halloweenMap.SetActive(true);
            halloweenButton.gameObject.SetActive(true);
            UIEventListener.Get(halloweenButton).onClick = HalloweenButtonClick;
        }
        else
        {
            halloweenMap.SetActive(false);
            baseLobbyMap.SetActive(true);
            halloweenButton.gameObject.SetActive(false);
            UIEventListener.ReleaseListener(halloweenButton);
        }
    }

    /// <summary>
    /// Public entry that reruns the daily popups and the shop badge, without the tutorial check or
    /// the purchase offer of GoodsFlushComplete.
    /// </summary>
    public void RequestEventingFlush()
    {

        LorrovioTodayPopup();
        CharacterBoosterTodayPopup();
        CashShopEventConfirm();
    }

    /// <summary>
    /// Shows the event popup at most once per server day. The stored confirm string is compared
    /// with the server time as Year_Month_Day, unpadded, and is overwritten before the popup opens.
    /// Depth is raised to 10002, and EventOk lowers it again.
    /// </summary>
    void LorrovioTodayPopup()
    {
        System.DateTime now = UtilManager.ReturnServerDateTime();
        string confirmToday = CustomPlayerPrefs.GetStringData(DataKey.LorrovioEventTodayConfirm);

        if (CustomPlayerPrefs.GetBoolData(DataKey.LorrovioEvening) && 
            confirmToday != string.Format("{0}_{1}_{2}",now.Year, now.Month, now.Day))
        {
            CustomPlayerPrefs.SetStringData(DataKey.LorrovioEventTodayConfirm,
                string.Format("{0}_{1}_{2}", now.Year, now.Month, now.Day));
            UnitySingleton<PopupController>.instance.SetDepth(10002);
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                EventOk,
                null,
                13001554,
                13001555,
                string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Does nothing when there is no booster data naming a character. Otherwise it builds the popup
    /// body by inserting that character's name into text 13001571.
    /// </summary>
    void CharacterBoosterTodayPopup()
    {
        NetworkPacketProtocol.CCharacterBooster data = NetworkTableHelper.instance.GetCharacterBooster();       

        if (data != null && data.char_id != null )
        {
            System.DateTime now = UtilManager.ReturnServerDateTime();
            string confirmToday = CustomPlayerPrefs.GetStringData(DataKey.CharacterBoosterEventTodayConfirm);

            // Uses its own date key, so this popup and the LorrovioEvening popup each show at most
            // once per server day, apart from each other.
            if (confirmToday != string.Format("{0}_{1}_{2}", now.Year, now.Month, now.Day))
            {
                CustomPlayerPrefs.SetStringData(DataKey.CharacterBoosterEventTodayConfirm,
                    string.Format("{0}_{1}_{2}", now.Year, now.Month, now.Day));
                string characterName = NetworkTableHelper.instance.GetCharacterHanName(data.char_id);
                string part = string.Format(UnitySingleton<DataManager>.instance.GetText(13001571), characterName);

                // 10001 sits below the 10002 used by the LorrovioEvening popup, so when both open
                // together that one is drawn on top.
                UnitySingleton<PopupController>.instance.SetDepth(10001);
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                    EventOk,
                    null,
                    string.Empty,
                    part,
                    string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// The shop button's Feel child mirrors the server's jewel discount state.
    /// </summary>
    void CashShopEventConfirm()
    {
        if (NetworkTableHelper.instance.GetJewelDiscount())
        {
            shopButton.transform.FindChild("Feel").gameObject.SetActive(true);
        }
        else
        {
            shopButton.transform.FindChild("Feel").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Puts the popup depth back to 10000 after either event popup is confirmed.
    /// </summary>
    void EventOk(GameObject go)
    {
        UnitySingleton<PopupController>.instance.SetDepth(10000);
    }

    /// <summary>
    /// Accepting the purchase offer stores the confirm flag and opens the character panel.
    /// Cancelling stores false.
    /// </summary>
    void CharacterBuyOk(GameObject go)
    {
        CustomPlayerPrefs.SetBool("CharacterBuyLorrovioSelectConfirm",true);
        CharacterButtonClick(null);
    }

    void CharacterBuyCancel(GameObject go)
    {
        CustomPlayerPrefs.SetBool("CharacterBuyLorrovioSelectConfirm", false);
    }

	/// <summary>
	/// Lets other code open the attendance panel through the same path as the button.
	/// </summary>
	public void ExternalCallShowAttendancePanel()
	{
		AttendanceButtonClick(AttendanceButton.gameObject);
	}

	/// <summary>
	/// Returns goodsPanel, or null before Init has set it.
	/// </summary>
	public UIGoodsPanel GetGoodsPanel()
	{
		if(goodsPanel != null)
		{
			return goodsPanel;
		}
		return null;
	}

	/// <summary>
	/// Replaces any pending callback with action, so a null action clears it. It then runs the
	/// goods panel flush command, and that command's completion runs the inventory list flush,
	/// which receives goodsActionCallBack.
	/// </summary>
	public void UpdateLobbyInfo(System.Action action = null)
	{
		if(goodsActionCallBack != null)
		{
			goodsActionCallBack = null;
		}
		
		if(action != null)
		{
			goodsActionCallBack = action;
		}
		
		Singleton<CommandManager>.instance.Excute(UIGoodsPanel.goodsPanelFlush,GoodsPanelFlushComplete);
    }
    /// <summary>
    /// Second step of UpdateLobbyInfo. goodsActionCallBack is read only here, so another
    /// UpdateLobbyInfo call made before this point decides which callback runs.
    /// </summary>
    void GoodsPanelFlushComplete()
    {
        Singleton<CommandManager>.instance.Excute(lobbyPanelInventoryListFlush,goodsActionCallBack);
    }

	/// <summary>
	/// Shows or hides every menu button, the start button, the bottom layer and the labels
	/// together.
	/// </summary>
	void MenuActivate(bool isActive)
	{
		characterButton.gameObject.SetActive(isActive);
		inventoryButton.gameObject.SetActive(isActive);
		smityButton.gameObject.SetActive(isActive);
		gachaButton.gameObject.SetActive(isActive);
		shopButton.gameObject.SetActive(isActive);
		skillButton.gameObject.SetActive(isActive);
		friendButton.gameObject.SetActive(isActive);
		AttendanceButton.gameObject.SetActive(isActive);
		qeustButton.gameObject.SetActive(isActive);
		gameStartButton.SetActive(isActive);
		bottomLayer.gameObject.SetActive(isActive);
		labelsParent.SetActive(isActive);
	}

	
	/// <summary>
	/// Each cloud moves left 6 units per second in local space. Once x drops below -1024 it jumps
	/// to x = 1024, keeping y and setting z to 0. One full pass of 2048 units takes about 341
	/// seconds.
	/// </summary>
	void Update()
	{
		if(cloundFront != null)
		{
			cloundFront.transform.localPosition += (Vector3.left*6) * Time.deltaTime;
			if(cloundFront.transform.localPosition.x < -1024)
			{
				cloundFront.transform.localPosition = Vector3.right*1024 + Vector3.up*cloundFront.transform.localPosition.y;
			}
		}	
		
		if(cloundBack != null)
		{
			cloundBack.transform.localPosition += (Vector3.left*6) * Time.deltaTime;
			if(cloundBack.transform.localPosition.x < -1024)
			{
				cloundBack.transform.localPosition = Vector3.right*1024 + Vector3.up*cloundBack.transform.localPosition.y;
			}
		}


        #region 게임시작 가능 체크
        // Example: with Init at time 10.0, the first frame after 11.0 enables the start button.
        // isOnlyOnceStartInit is then cleared, so this runs once per Init.
        if (isOnlyOnceStartInit && Time.time - gameStartCurrentTime > gameStartDelayTime)
        {
            isOnlyOnceStartInit = false;
            isGameStartPossible = true;
        }
        #endregion
	}

    /// <summary>
    /// Turns on the inventory button's New child if that child exists. It never turns the mark off;
    /// NewMarkFlush does that from the stored flag.
    /// </summary>
    public void InventoryIconNewMarkActivate()
    {
        if (inventoryButton != null && inventoryButton.transform != null)
        {
            Transform NewTransform = inventoryButton.transform.FindChild("New");
            if (NewTransform != null)
            {
                inventoryButton.transform.FindChild("New").gameObject.SetActive(true);
            }
            
        }
    }

    /// <summary>
    /// Stores friendRequestNew as false when the GetFriendRequest value contains "0" and as true
    /// otherwise. The friend button's New child is then set from that stored flag.
    /// </summary>
    public void FriendNewMarkFlush()
    {

        if (UnitySingleton<NetworkTableHelper>.instance.GetFriendRequest().Contains("0"))
        {
            CustomPlayerPrefs.SetBool(DataKey.friendRequestNew, false);
        }
        else
        {
            CustomPlayerPrefs.SetBool(DataKey.friendRequestNew, true);
        }

        if (CustomPlayerPrefs.GetBoolData(DataKey.friendRequestNew))
        {
            friendButton.transform.FindChild("New").gameObject.SetActive(true);
        }
        else
        {
            friendButton.transform.FindChild("New").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the skill, quest, inventory and message New marks from stored flags. The skill
    /// loop leaves the mark on if any level has its seal-off key set without its confirm key,
    /// stopping at the first such level; otherwise the last iteration turns it off. With an empty
    /// skill list, the mark keeps its previous state.
    /// </summary>
    public void NewMarkFlush()
    {
        List<SkillInfo> skillInfo = UnitySingleton<DataManager>.instance.GetSkillInfo();
        for (int i = 0; i < skillInfo.Count; i++)
        {
            string characterId = Singleton<PlayerAccountManager>.instance.GETCharacterID;
            int level = skillInfo[i].CharacterLevel;
            if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkController.NewMarkSkillInfo.SkillSealOffKey, characterId, level)))
            {
                string key = string.Format(NewMarkController.NewMarkSkillInfo.SkillSealOffConfirmKey, characterId, level);
                if (!CustomPlayerPrefs.GetBoolData(key))
                {
                    skillButton.transform.FindChild("New").gameObject.SetActive(true);
                    break;
                }
                else
                {
                    skillButton.transform.FindChild("New").gameObject.SetActive(false);
                }
            }
            else
            {
                skillButton.transform.FindChild("New").gameObject.SetActive(false);
            }
        }

        if (CustomPlayerPrefs.GetBoolData(DataKey.QuestNew))
        {
            qeustButton.transform.FindChild("New").gameObject.SetActive(true);
        }
        else
        {
            qeustButton.transform.FindChild("New").gameObject.SetActive(false);
        }

        // Lets NewMarkController update the stored inventory flag before it is read below.
        UnitySingleton<NewMarkController>.instance.OpenInventoryPanelNewMark();
        if (CustomPlayerPrefs.GetBoolData(NewMarkController.NewMarkInventoryInfo.InventoryNew))
        {
            inventoryButton.transform.FindChild("New").gameObject.SetActive(true);
        }
        else
        {
            inventoryButton.transform.FindChild("New").gameObject.SetActive(false);
        }

        // The message mark is skipped while LobbyController has no goods panel.
        if (Singleton<LobbyController>.instance.GETGoodsPanel != null)
        {
            if (CustomPlayerPrefs.GetBoolData(DataKey.MsgNew))
            {
                Singleton<LobbyController>.instance.GETGoodsPanel.messageButton.transform.FindChild("New").gameObject.SetActive(true);
            }
            else
            {
                Singleton<LobbyController>.instance.GETGoodsPanel.messageButton.transform.FindChild("New").gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Same pattern as the menu panels: UIManager builds the panel on the first click, and later
    /// clicks only reactivate it.
    /// </summary>
    void HalloweenButtonClick(GameObject go)
    {
        if (halloweenPanel == null)
        {
            halloweenPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.HALLOWEEN_PANEL) as UIHalloweenPanel;
        }
        else
        {
            halloweenPanel.gameObject.SetActive(true);
        }
    }

    void LorrovioPackageButtonClicked(GameObject go)
    {
        if (lorrovioPackagePanel == null)
        {
            lorrovioPackagePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LORROVIO_PACKAGE_SHOP_PANEL) as UILorrovioPackagePanel;
        }
        else
        {
            lorrovioPackagePanel.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Shows the menu, passes text key 13100055 to the goods panel's revert, then opens or
	/// reactivates the character panel and hands it to GoodsRightMove.
	/// </summary>
	void CharacterButtonClick(GameObject go)
	{
		MenuActivate(true);
		goodsPanel.RevertLobbyStateFlush(13100055);

        if (characterPanel == null)
        {
            characterPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERSHOP_PANEL) as UIBuyCharacterPanel;
        }
        else
        {
            characterPanel.gameObject.SetActive(true);
        }

		currentShowPanel = characterPanel;

		goodsPanel.GoodsRightMove(true,false,currentShowPanel);
	}

	/// <summary>
	/// When the tutorial value is 0, the panel opens directly and the tutorial finger and earlier
	/// event objects are hidden. Otherwise the inventory list flush command runs first, and
	/// InventoryListCompleteEquip opens the panel when it completes.
	/// </summary>
	void InventoryButtonClick(GameObject go)
	{
        NewMarkFlush();
        // 튜토리얼일때, 장착만 가능함
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
        {
            MenuActivate(true);
            goodsPanel.RevertLobbyStateFlush(13100056);

            if (inventoryPanel == null)
            {
                inventoryPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL) as UIInventoryPanel;
            }
            else
            {
                inventoryPanel.gameObject.SetActive(true);
            }

            currentShowPanel = inventoryPanel;

            goodsPanel.GoodsRightMove(true, false, currentShowPanel);

            Singleton<LobbyController>.instance.GETTutorialPanel.FingerActivate(false);
            Singleton<LobbyController>.instance.GETTutorialPanel.HidePreEventObject();
        }
        else
        {
            Singleton<CommandManager>.instance.Excute(lobbyPanelInventoryListFlush,InventoryListCompleteEquip);
        }
	}
    void InventoryListCompleteEquip()
    {
        MenuActivate(true);
        goodsPanel.RevertLobbyStateFlush(13100056);

        if (inventoryPanel == null)
        {
            inventoryPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL) as UIInventoryPanel;
        }
        else
        {
            inventoryPanel.gameObject.SetActive(true);
        }

        currentShowPanel = inventoryPanel;

        goodsPanel.GoodsRightMove(true, false, currentShowPanel);
    }

	/// <summary>
	/// Always refreshes the inventory list before the equipment-creation panel opens.
	/// </summary>
	void SmityButtonClick(GameObject go)
	{
        NewMarkFlush();
        Singleton<CommandManager>.instance.Excute(lobbyPanelInventoryListFlush,InventoryListCompleteCreateEquip);
    }
    void InventoryListCompleteCreateEquip()
    {
        MenuActivate(true);
        goodsPanel.RevertLobbyStateFlush(13100057);
        // Unlike the other panels, this one calls ShowPanel on every open and overwrites
        // equipPanel.
        equipPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CREATE_EQUIP_PANEL) as UICreateEquipmentPanel;
        currentShowPanel = equipPanel;

        goodsPanel.GoodsRightMove(true,true,currentShowPanel);

    }

	void GachaButtonClick(GameObject go)
	{
        if (equipPickPanel == null)
        {
            equipPickPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.EQUIPPICK_PANEL) as UIEquipItemPickPanel;
        }
        else
        {
            equipPickPanel.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Opens the cash shop through LobbyController with MarketItemType.JEWEL.
	/// </summary>
	void ShopButtonClick(GameObject go)
	{
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.JEWEL);
	}

    /// <summary>
    /// Marks as confirmed, under "characterId_level_Confirm", every level whose key
    /// "characterId_level" is set. It then hides the skill New mark and opens the skill panel.
    /// </summary>
    void SkillButtonClick(GameObject go)
    {
        List<SkillInfo> skillInfo = UnitySingleton<DataManager>.instance.GetSkillInfo();
        for (int i = 0; i < skillInfo.Count; i++)
        {
            if (CustomPlayerPrefs.GetBoolData(
                Singleton<PlayerAccountManager>.instance.GETCharacterID + "_" + skillInfo[i].CharacterLevel))
            {
                string key = string.Format("{0}_{1}_Confirm",
                    Singleton<PlayerAccountManager>.instance.GETCharacterID, skillInfo[i].CharacterLevel);

                if (!CustomPlayerPrefs.GetBoolData(key))
                {
                    CustomPlayerPrefs.SetBool(key, true);
                }
            }
        }
        skillButton.transform.FindChild("New").gameObject.SetActive(false);

        if (skillPanel == null)
        {
            skillPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.SKILLINFO_PANEL) as UISkillInfoPanel;
        }
        else
        {
            skillPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the friend New mark before opening the panel. The stored friendRequestNew flag is left
    /// as it is.
    /// </summary>
    void FriendButtonClick(GameObject go)
    {
        friendButton.transform.FindChild("New").gameObject.SetActive(false);

        if (friendPanel == null)
        {
            friendPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.FRIEND_PANEL) as UIFriendPanel;
        }
        else
        {
            friendPanel.gameObject.SetActive(true);
        }
    }

    void AttendanceButtonClick(GameObject go)
    {
        if (attendancePanel == null)
        {
            attendancePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.ATTENDANCE_PANEL) as UIAttendancePanel;
        }
        else
        {
            attendancePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the lobby for the quest panel by hiding the booster, the event icons, the package and
    /// Halloween buttons, the maps, the menu, the nickname, the today-quest panel and the banner.
    /// QuestPanelCloseCallBack is passed to GoodsRightMove so these come back when the panel
    /// closes.
    /// </summary>
    void QuestButtonClick(GameObject go)
    {
        characterBoosterController.gameObject.SetActive(false);

        lorrovioTempBuffImagesRoot.SetActive(false);
        lorrovioTempBuffUpgrade.SetActive(false);
        lorrovioTempBuffExp.SetActive(false);
        lorrovioPackageButton.SetActive(false);
        halloweenButton.SetActive(false);

        // Clearing QuestNew before NewMarkFlush makes the quest mark turn off.
        CustomPlayerPrefs.SetBool(DataKey.QuestNew, false);
        NewMarkFlush();
        // The character-change and exp objects come back from commands, and a null result is
        // skipped.
        GameObject changeCharacter = Singleton<CommandManager>.instance.Excute<GameObject>(UICharacterControllPanel.characterEquipmentChange) as GameObject;
        if (changeCharacter != null)
        {
            changeCharacter.SetActive(false);
        }

        GameObject expController = Singleton<CommandManager>.instance.Excute<GameObject>(UILobbyExpController.expControllerActivate) as GameObject;
        if (expController != null)
        {
            expController.SetActive(false);
        }
        mapsParent.SetActive(false);
		MenuActivate(false);
        if (nickNamePanel != null)
        {
            nickNamePanel.gameObject.SetActive(false);
        }
		
		Singleton<CommandManager>.instance.Excute(UITodayQuestPanel.todayQuestDeActive);
		
		goodsPanel.RevertLobbyStateFlush(13100060);

        if (questPanel == null)
        {
            questPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.QUEST_PANEL) as UIQuestPanel;
        }
        else
        {
            questPanel.gameObject.SetActive(true);
        }

        if (bannerPanel != null)
        {
            bannerPanel.ActivateState(false);
        }

        currentShowPanel = questPanel;

        goodsPanel.GoodsRightMove(true, true, currentShowPanel, QuestPanelCloseCallBack);
    }


    /// <summary>
    /// Restores what QuestButtonClick hid. Each event element is recomputed from the current flags
    /// rather than from the state it had before.
    /// </summary>
    void QuestPanelCloseCallBack()
    {
        CheckCharacterBoosterEvent();

        NetworkPacketProtocol.CUserCharList data = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();
        if (data != null)
        {
            if (data.char_id == "3040001")
            {
                lorrovioTempBuffImagesRoot.SetActive(CustomPlayerPrefs.GetBoolData(DataKey.LorrovioEvening));

                lorrovioTempBuffUpgrade.SetActive(CustomPlayerPrefs.GetBoolData(DataKey.LorrovioThumEventEquipUpgrade));

                lorrovioTempBuffExp.SetActive(CustomPlayerPrefs.GetBoolData(DataKey.LorrovioThumEventExp)); 
            }
            else
            {
                lorrovioTempBuffImagesRoot.SetActive(false);
                lorrovioTempBuffUpgrade.SetActive(false);
                lorrovioTempBuffExp.SetActive(false);
            }
        }
        else
        {
            lorrovioTempBuffImagesRoot.SetActive(false);
            lorrovioTempBuffUpgrade.SetActive(false);
            lorrovioTempBuffExp.SetActive(false);
        }


        // In the remaining cases, the package button stays hidden as QuestButtonClick left it.
        if (CustomPlayerPrefs.GetBoolData(DataKey.LorrovioPackageBuying))
        {
            if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3040001"))
            {
                lorrovioPackageButton.SetActive(false);
            }
            else if (!CustomPlayerPrefs.GetBoolData(DataKey.LorrovioPackageBuyComplete) )
            {
                lorrovioPackageButton.SetActive(true);
            }
        }

        if (CustomPlayerPrefs.GetBoolData(DataKey.HalloweenEventing))
        {
            halloweenButton.SetActive(true);
        }
        else
        {
            halloweenButton.SetActive(false);
        }

		// The maps and the menu return only after the event elements are set.
		mapsParent.SetActive(true);
		MenuActivate(true);

        if (bannerPanel != null)
        {
            bannerPanel.ActivateState(true);
        }

        if (nickNamePanel != null)
        {
            nickNamePanel.gameObject.SetActive(true);
        }
		
		Singleton<CommandManager>.instance.Excute(UITodayQuestPanel.todayQuestActive);
    }

    /// <summary>
    /// Ignored until Update has enabled starting. During the tutorial the finger point is advanced
    /// first, then the music stops and UIStateManager moves to the next state.
    /// </summary>
    void GameStartButtonClick(GameObject go)
    {
        if (!isGameStartPossible)
        {
            return;
        }

        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
        {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }

        UnitySingleton<AudioManager>.instance.StopBGM();
		UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
    }

	/// <summary>
	/// A non-null callback replaces the stored one, while a null argument keeps any callback
	/// already waiting. The server reply ends in UserInventoryListCallBack.
	/// </summary>
	public void UpdateInventoryItemList(System.Action internalCallBack = null)
	{
		if(internalCallBack != null)
		{
			externalInvenListCallBack = internalCallBack;
		}
		
		Singleton<NetworkTableController>.instance.UserInventoryList(UserInventoryListCallBack);
	}
	/// <summary>
	/// Ignores ret_code and data, runs the stored callback once and clears it.
	/// </summary>
	private void UserInventoryListCallBack(string ret_code, string data)
	{
		if(externalInvenListCallBack != null)
		{
			externalInvenListCallBack.Invoke();
			externalInvenListCallBack = null;
		}
	}


    /// <summary>
    /// Sends UIStateManager to the title state.
    /// </summary>
    void Ok(GameObject go)
    {
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);
    }

    /// <summary>
    /// Removes these command registrations from CommandManager before the base teardown.
    /// </summary>
    override public void OnDestroy()
    {
        Singleton<CommandManager>.instance.Remove(lobbyPanelInventoryListFlush);
        Singleton<CommandManager>.instance.Remove(lobbyPanelFlush);
        Singleton<CommandManager>.instance.Remove(lobbyNickName);
        Singleton<CommandManager>.instance.Remove(lobbyNewMarkFlush);
        Singleton<CommandManager>.instance.Remove(lobbyFriendNewMarkFlush);
        base.OnDestroy();
    }
}

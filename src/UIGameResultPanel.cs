/*
 * Drives the end-of-game result screen, from sending the result to the server through the animated
 * reveal to the buttons that leave it. RequestGameResult is the entry point. It applies score and
 * money bonuses, snapshots the starting experience, and either calls GameResultCallBack directly
 * or sends a server end request with it as the callback. On success the callback fills the labels
 * and starts a chain of tween, shake, Invoke and coroutine steps. The chain runs: spike walls,
 * cloud, result title, score count, money count, experience bar, star rows, reward items, then
 * star or event rewards, and ends in ButtonSetting. Fields such as starMissionCheck,
 * clearStageIndex, clearChapter, clearStage, preLevel and the event-state flags carry data between
 * these steps. The main, replay and next buttons only act once isClosePossible is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

using NetworkPacketProtocol;

public class UIGameResultPanel : UIPanelBase
{	
	/// <summary>
	/// One reward row as shown in the item grid. It is filled by GetTutorialRewardClearItems,
	/// GetRewardClearItems and SetRewardItemList, and RewardItemEvent passes it field by field to
	/// UIGameResultItem.SetItem. The level-or-amount and grade fields are strings because they go
	/// straight into labels and sprite names; stuff rewards leave the grade fields empty.
	/// </summary>
	public struct GameResultItemData
	{
		public LANVAREX.InventoryType itemInventoryType;
		public string itemLevelOrAmount;
		public string iconName;
		public string iconGrade;
		public string iconGradeStar;
		public string itemLabelName;
		
		/// <summary>
		/// Note that the parameter order differs from the field order: the icon fields come before
		/// levelOrAmount and the item name comes last.
		/// </summary>
		public GameResultItemData(LANVAREX.InventoryType invenType, string itemIconName, string itemIconGrade, string itemIconGradeStar, string levelOrAmount, string itemName)
		{
			itemInventoryType = invenType;
			iconName = itemIconName;
			iconGrade = itemIconGrade;
			iconGradeStar = itemIconGradeStar;
			itemLevelOrAmount = levelOrAmount;
			itemLabelName = itemName;
		}
	} // GameResultItemData
	
	/// <summary>
	/// Selects which total GetClearNumber returns for the score and money count-up animations.
	/// </summary>
	public enum ClearNumberType
	{
		Money,
		Score,
	}
	
	/// <summary>
	/// Popup that announces a skill newly unlocked by level. Awake_Init hides it, and ExpEvent
	/// shows it at most once per run.
	/// </summary>
	public UISprite				skillSealOffPopup					= null;
	public UILabel				skillSealOffPopupInfo				= null;
	
	public UILabel				keyScore					= null;
	public UILabel				valueScore					= null;
	public UILabel				keyMoney					= null;
	public UILabel				valueMoney					= null;
	public UILabel				keyExp						= null;
	public float				valueExp					= 0f;
	public UILabel				maxKill						= null;
	public UILabel				playTime					= null;
	
	// button star desc text
	public UILabel[]			keyStarQuest				= null;
	
	// exp event root
	public GameObject			expEventRoot				= null;
	public UISprite				expBackGroundLight			= null;
	public UISprite				expBackGroundLevelUpLight	= null;
	public UISprite				expBackGroundLevelup		= null;
	public UIProgressBar		expProgressBar				= null;
	public GameObject			expLevelMax					= null;
	public UILabel				expLevel					= null;

	// star mission result variables
	public UILabel				star1ResultText				= null;
	public UISprite				star1BaseGround				= null;
	public UISprite				star1BackGround				= null;
	public UISprite				star1ForeGround				= null;
	public UISprite				star1New					= null;
	
	public UILabel				star2ResultText				= null;
	public UISprite				star2BaseGround				= null;
	public UISprite				star2BackGround				= null;
	public UISprite				star2ForeGround				= null;
	public UISprite				star2New					= null;
	
	public UILabel				star3ResultText				= null;
	public UISprite				star3BaseGround				= null;
	public UISprite				star3BackGround				= null;
	public UISprite				star3ForeGround				= null;
	public UISprite				star3New					= null;

	
	/// <summary>
	/// Per-mission result of the finished Normal stage, copied from QuestManager.ExactCalculation
	/// in RequestGameResult. Indexes 1 to 3 are the three star missions, and index 4 is set when
	/// each of them is cleared now or was cleared before. StarEvent and StarRewardEvent read it
	/// later, so it is only filled for a Normal victory.
	/// </summary>
	private List<bool>			starMissionCheck			= new List<bool>();
	
	// event dungeon result variables
	public UISprite[]			eventDungeonRewardIcons		= null;
	public UILabel[]			eventDungeonRewardAmounts	= null;
	
	// result name and icon variables
	public UISprite				resultIconType				= null;
	public UILabel				resultName					= null;
	public UILabel				resultInfoText				= null;
	public UISprite				resultSpriteName			= null;
	public UISprite				resultNameMask				= null;
	
	/// <summary>
	/// Base sprite name of the result title, such as "text_victory" or "text_defeat". The mask
	/// sprites append "_w" to it for their white variant.
	/// </summary>
	private string				resultTextName				= string.Empty;
	
	// spike wall root
	public GameObject[]			spikeWalls					= null;	
	
	// cloud event variables
	public UISprite				cloudSprite					= null;
	public TweenAlpha			cloudTweenAlpha				= null;
	
	// result button's and label's
	public GameObject			resultMainMoveButton		= null;
	public UILabel				resultMainMoveButtonLabel	= null;
	public GameObject			resultReplayButton			= null;
	public UILabel				resultReplayButtonLabel		= null;
	public GameObject			resultNextStageButton		= null;
	public UILabel				resultNextStageButtonLabel	= null;
	
	// result display data root
	public GameObject			resultDataRoot				= null;
	// victory or fail root
	public GameObject			resultVictoryRoot			= null;
	public GameObject			resultFailRoot				= null;
	
	// reward item variables
	public UIGrid				itemGrid					= null;
	// star reward variables
	public UILabel				rewardStarInfoLabel			= null;
	public UIGameResultStarRewardPanel				starRewardPanel				= null;
	public UISprite[]			rewardIcons					= null;
	public UISprite[]			rewardChecked				= null;
	public UISprite[]			rewardCheckedAlpha			= null;
	public UISprite[]			rewardStars					= null;
	public UISprite[]			rewardDisable				= null;
	public UILabel[]			rewardAmounts				= null;
	public GameObject[]			starRoots					= null;
	public GameObject			starAllRewardRoot			= null;
	public UISprite				starAllRewardIcon			= null;
	public UILabel				starAllRewardAmount			= null;
	
	// result halloween reward root
	public GameObject			halloweenRewardRoot			= null;
	
	public UILabel				halloweenInfo				= null;
	public UILabel				halloweenPumpkinAmount		= null;
	
	/// <summary>
	/// Rewards to show, rebuilt by StarEvent: it is cleared there, then refilled by the
	/// clear-reward and random-reward collectors before RewardItemEvent walks it in order.
	/// </summary>
	private List<GameResultItemData>	rewardItemList			= new List<GameResultItemData>();
	
	// result clear event prepare variables
	private string				clearStageIndex				= string.Empty;
	
	// event running state
	private bool				isCloudEvent				= false;
	/// <summary>
	/// Character level and bar fraction captured before the server result is applied. ExpEvent
	/// animates from these values up to the new level and experience, and it raises preLevel as
	/// each level-up plays.
	/// </summary>
	private int					preLevel					= 0;
	private float				preTotalExp					= 0f;
	
	// reward item particles
	public GameObject			rewardItemStarParticle		= null;

	// mask event variables
	public UIPanel[]			maskPanels					= null;
	public GameObject			whiteScreen					= null;
	/// <summary>
	/// Per-panel clip-region x values for the mask sweep in Update, filled by
	/// ResultSpriteMaskPanels. Begin is the starting x, End is its absolute value, and AddXPos is
	/// the working x for the current frame.
	/// </summary>
	private List<float>			maskPanelXPosBegin			= new List<float>();
	private List<float>			maskPanelXPosEnd			= new List<float>();
	private List<float>			maskPanelAddXPos			= new List<float>();
	public float				MaskPanelMoveSpeed			= 1f;
	public float				MaskPanelWaitDelay			= 0f;
	private float				maskPanelStartTime			= 0f;
	private bool				isMaskPanelEvent			= false;
	/// <summary>
	/// Wait flags for the mask sweep. There are three slots and Update indexes them by panel, so
	/// maskPanels is expected to hold at most three entries; slot 2 decides when the pause before
	/// the next sweep starts.
	/// </summary>
	private bool[]				isMaskPanelWaitState		= new bool[3];
	
	// button position variables
	private Vector3				buttonBaseDungeonMainPos	= (Vector3.right * -275.0f) + (Vector3.up * -272.0f);
	/// <summary>
	/// Three-button layout (main, replay, next) at x -275, 0 and 272 on the y -272 row.
	/// </summary>
	private Vector3				buttonBaseDungeonReplayPos	= (Vector3.right * 0.0f) + (Vector3.up * -272.0f);
	private Vector3				buttonBaseDungeonNextStagePos	= (Vector3.right * 272.0f) + (Vector3.up * -272.0f);
	/// <summary>
	/// Two-button layout (main, replay) at x -138 and 137, used whenever the next-stage button is
	/// hidden.
	/// </summary>
	private Vector3				buttonEventDungeonMainPos	= (Vector3.right * -138.0f) + (Vector3.up * -272.0f);
	private Vector3				buttonEventDungeonReplayPos	= (Vector3.right * 137.0f) + (Vector3.up * -272.0f);
	
	// exp tween variables
	private TweenScale			levelUpTweenScale			= null;
	/// <summary>
	/// Cached on the first ExpLevelUpEvent run so GetComponent is not repeated for every level
	/// gained.
	/// </summary>
	private TweenAlpha			levelUpTweenAlpha			= null;
	private TweenPosition		levelUpTweenPosition		= null;

	/// <summary>
	/// True while the money or score count-up is running. Update checks them on touch to skip
	/// straight to the final number.
	/// </summary>
	private bool				isMoneyEventState			= false;
	private bool				isScoreEventState			= false;

	/// <summary>
	/// Set once the server has accepted the result. OnApplicationQuit only persists stage progress
	/// when it is true.
	/// </summary>
	private bool				isStageClearConfirm			= false;
	
	/// <summary>
	/// Stage index, chapter and stage of the cleared content. RequestGameResult seeds chapter 0 and
	/// stage 1, and GameResultCallBack overwrites them for a Normal, Guerrilla or Boss victory.
	/// ButtonSetting, StarRewardStart, reward lookups and event-reward keys all read them.
	/// </summary>
	private int					clearStageIdx				= 0;
	private int					clearChapter				= 0;
	private int					clearStage					= 0;
	
	/// <summary>
	/// Play count returned by the server for Guerrilla and Boss dungeons, compared against the
	/// three reward thresholds.
	/// </summary>
	private int					eventDungeonGameCount		= 0;
	
	public UILabel				allRewardGetLabel			= null;
	public UILabel				rewardGetLabel				= null;
	
	/// <summary>
	/// Guards ExpEvent so it only runs once. A second start exits at once and does not start
	/// StarEvent.
	/// </summary>
	private bool				isExpEventOnlyOnceInit		= false;
	
	public UIPanel				quitPanel					= null;

	/// <summary>
	/// Tutorial results only become closable after maxClosePossibleTime seconds, counted from
	/// currentClosePossibleTime in Update. Other results set isClosePossible immediately in
	/// RequestGameResult.
	/// </summary>
	private float				currentClosePossibleTime	= 0.0f;
	private float				maxClosePossibleTime		= 5.0f;
	private bool				isClosePossible				= false;
	
	private bool				isCloseState				= false;
	
	public GameObject			infinityWarSnsPanel			= null;
	
	/// <summary>
	/// Popup that plays the event-dungeon count reward. EventDungeonClearEvent fills and starts it,
	/// and it calls back into the chain when done.
	/// </summary>
	public EventDungeonController	eventDungeonResultEventPanel = null;
	
	protected override void PopupClose(GameObject go)
	{
	}
	
	/// <summary>
	/// Reapplies the localised captions each time the panel is enabled, so they follow the current
	/// language table.
	/// </summary>
	void OnEnable()
	{
		// game result text init
		DataManager.instance.SetText( keyScore, 13001325 );
		DataManager.instance.SetText( keyMoney, 13001326 );
		DataManager.instance.SetText( keyExp, 13001327 );
		
		// bottom button text init
		DataManager.instance.SetText( resultMainMoveButtonLabel, 13001330 );
		DataManager.instance.SetText( resultReplayButtonLabel, 13001328 );
		DataManager.instance.SetText( resultNextStageButtonLabel, 13001329 );
		
		// all reward get, reward get text init
		DataManager.instance.SetText( allRewardGetLabel, 13001340 );
		DataManager.instance.SetText( rewardGetLabel, 13001341 );
	}
	
	/// <summary>
	/// One-time setup: it hides the skill popup with its tween stopped, registers this panel with
	/// LobbyController as the stage-clear panel, and wires the three result buttons. Each button
	/// handler checks isClosePossible before doing anything.
	/// </summary>
	public override void Awake_Init()
	{
		base.Awake_Init();
		
		skillSealOffPopup.gameObject.SetActive( false );
		skillSealOffPopup.GetComponent<TweenScale>().enabled = false;
		
		LobbyController.instance.SetStageClearPanelCache( this );
		
		isStageClearConfirm = false;
		
		UIEventListener.Get( resultMainMoveButton ).onClick = ResultMainButton;
		UIEventListener.Get( resultReplayButton ).onClick = ResultReplayButton;
		UIEventListener.Get( resultNextStageButton ).onClick = ResultNextStageButton;
		
		quitPanel.gameObject.SetActive( false );
	}
	
	public override void Init ()
	{
		base.Init ();
	}

	/// <summary>
	/// Cleanup shared by every exit button. It passes the in-game main panel to Destroy, forces a
	/// garbage collection, unloads unused assets and clears the all-sound-stop flag, so the next
	/// scene starts without the play session's objects.
	/// </summary>
	public void PublicButtonEvent()
	{
		if(InGamePlayManager.instance.GETMainGamePanel != null)
		{
			Destroy(InGamePlayManager.instance.GETMainGamePanel);
		}

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		InGamePlayManager.instance.GETIsAllGameSoundStop = false;
	}

	/// <summary>
	/// Experience mode keeps its game mode when returning to the lobby (MoveMain(true)); every
	/// other mode is reset to Normal inside MoveMain.
	/// </summary>
	public void ResultMainButton( GameObject go )
	{
		if (isClosePossible == false)
		{
			return;
		}
		
		switch(DataManager.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Experience:
			MoveMain(true);
			break;
			
		default:
			MoveMain();
			break;
		}
	}
	
	/// <summary>
	/// Answer to the coin refresh requested at the end of an Experience run and after the jewel
	/// shop closes. On success it offers the tried character for purchase: the popup shows the
	/// jewel icon and the price "30", and it routes to CharacterBuyOk or CharacterBuyCancel. The
	/// only failure handled is E_NO_USER, which sends the player back to the title.
	/// </summary>
	private void GoodsFlushComplete( string ret_code, string data)
	{
		if(ret_code == "RET_OK")
		{
			string useCharId = PlayerAccountManager.instance.SelectCharacterID(PlayerAccountManager.instance.ExperienceSelectChar);
			string hanName = NetworkTableHelper.instance.GetCharacterHanName(useCharId);
			
			string desc = DataManager.instance.GetText(13001537);
			desc = string.Format(desc, hanName);
			
			UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, CharacterBuyOk, CharacterBuyCancel, DataManager.instance.GetText(13001539), desc, "image_jewel", "30");
		}
		else
		{
			if(data == "E_NO_USER")
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotCharacter, null, 0, 13000103);
			}
		}
	}

	private void NotCharacter(GameObject go)
	{
		UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);		
	}
	
	/// <summary>
	/// Checks the local jewel balance against the same 30 shown in the offer. If it is short, the
	/// player is offered the jewel shop; otherwise the purchase request goes to the server with the
	/// product type for the tried character, and CharacterBuyCallBack handles the answer.
	/// </summary>
	private void CharacterBuyOk(GameObject go)
	{
		if(PlayerAccountManager.instance.Jewel < 30)
		{
			UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, CharacterBuyGameJewelShopOk, CharacterBuyCancel, DataManager.instance.GetText(13100100), DataManager.instance.GetText(13005102), string.Empty, string.Empty);
		}
		else
		{
			LANVAREX.MarketProductType characterType = PlayerAccountManager.instance.MarketCharacterType(PlayerAccountManager.instance.ExperienceSelectChar);
			NetworkTableController.instance.UserCharacterBuy( UtilManager.EnumToString < LANVAREX.MarketProductType >(characterType), CharacterBuyCallBack);
		}
	}
	
	/// <summary>
	/// Opens the jewel shop from inside the game and registers JewelPopupCloseAction. When the shop
	/// closes, the coins are refreshed and GoodsFlushComplete repeats the purchase offer with the
	/// new balance.
	/// </summary>
	private void CharacterBuyGameJewelShopOk(GameObject go)
	{
		LobbyController.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, true);
		LobbyController.instance.GETCashPanel.SetActionFromInGame(JewelPopupCloseAction);
	}
	
	private void CharacterBuyGameJewelShopCancel(GameObject go)
	{
		NetworkTableController.instance.UserChargeCoin( GoodsFlushComplete );
	}
	
	private void JewelPopupCloseAction()
	{
		NetworkTableController.instance.UserChargeCoin( GoodsFlushComplete );
	}
	
	/// <summary>
	/// Success shows a confirmation whose button goes to BuyComplete and then to the lobby. On
	/// failure, the error string is matched by substring in a fixed order, and only the first match
	/// shows a popup. The lack-of-currency cases offer the matching shop; the other failures just
	/// inform the player. Unlisted errors show nothing.
	/// </summary>
	private void CharacterBuyCallBack( string ret_code, string data)
	{
		if(ret_code == "RET_OK")
		{
			string useCharId = PlayerAccountManager.instance.SelectCharacterID(PlayerAccountManager.instance.ExperienceSelectChar);
			string hanName = NetworkTableHelper.instance.GetCharacterHanName(useCharId);
			
			string desc = DataManager.instance.GetText(13001538);
			desc = string.Format(desc, hanName);
			
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, BuyComplete, null, DataManager.instance.GetText(13001539), desc, string.Empty, string.Empty);
		}
		else
		{
			if( data.Contains("E_NOT_PRODUCT") )
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13001332);
			}
			else if( data.Contains("E_HAVE_CHARACTER") )
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13001369);
			}
			else if( data.Contains("E_CASH_LACK") )
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk, GoCachShopCancel, 13100100, 13005102);
			}
			else if( data.Contains("E_MONEY_LACK") )
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCachShopCancel, 13000054, 13000013);
			}
			else if( data.Contains("E_UP_STONE_LACK") )
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoUpStoneCashShopOk, GoCachShopCancel, 13005100, 13005102);
			}
			else if( data.Contains("E_MAX_INVEN") )
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13000108);
			}
		}
	}
	
	private void BuyComplete(GameObject go)
	{
		MoveMain(true);
	}
	
	private void Ok(GameObject go)
	{
	}
	
	private void GoJewelCashShopOk(GameObject go)
	{
		LobbyController.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, false);
	}
	
	private void GoMoneyCashShopOk(GameObject go)
	{
		LobbyController.instance.OpenCashShop(LANVAREX.MarketItemType.MONEY, false);
	}
	
	private void GoUpStoneCashShopOk(GameObject go)
	{
		LobbyController.instance.OpenCashShop(LANVAREX.MarketItemType.UPSTONE, false);
	}
	
	private void GoCachShopCancel(GameObject go)
	{
	}
	
	private void CharacterBuyCancel(GameObject go) {}

	
		
	/// <summary>
	/// Leaves the result screen for the lobby. Cleanup runs first, and the quit panel is shown
	/// while the scene change waits 0.2 s. Cancelling any pending LobbyPanelMove first means
	/// repeated presses schedule it only once.
	/// </summary>
	private void MoveMain( bool isExperience = false )
	{
		DataManager.instance.resultButtonState = DataManager.SelectResultButtonState.None;
		
		PublicButtonEvent();
		
		if( isExperience == false )
			DataManager.instance.GETGameMode = LANVAREX.GameMode.Normal;
		
		quitPanel.gameObject.SetActive( true );
		
		if( IsInvoking( "LobbyPanelMove" ) == true )
			CancelInvoke( "LobbyPanelMove" );
		Invoke( "LobbyPanelMove", 0.20f );
	}
	
	/// <summary>
	/// For Guerrilla and Boss, the replayed stage's zero-based position (stage minus 1) is saved
	/// under a per-mode key before leaving. For example, Boss stage 3 stores 2 under the key built
	/// from the Boss mode name. The Replay state then tells the next screen what to do.
	/// </summary>
	public void ResultReplayButton( GameObject go )
	{
		if (isClosePossible == false)
		{
			return;
		}
		
		switch( DataManager.instance.GETGameMode )
		{
		case LANVAREX.GameMode.Guerrilla:
			CustomPlayerPrefs.SetIntData( string.Format(LANVAREX.DataKey.EventStageClearSelectPos, UtilManager.EnumToString(DataManager.instance.GETGameMode)), DataManager.instance.GETGuerillaDungeonStage - 1 );
			break;
			
		case LANVAREX.GameMode.Boss:
			CustomPlayerPrefs.SetIntData( string.Format(LANVAREX.DataKey.EventStageClearSelectPos, UtilManager.EnumToString(DataManager.instance.GETGameMode)), DataManager.instance.GETBossDungeonStage - 1 );
			break;
		}
	
		DataManager.instance.resultButtonState = DataManager.SelectResultButtonState.Replay;
		
		PublicButtonEvent();
		
		quitPanel.gameObject.SetActive( true );
		
		if( IsInvoking( "StageSelectPanelMove" ) == true )
			CancelInvoke( "StageSelectPanelMove" );
		Invoke( "StageSelectPanelMove", 0.20f );
	}
	
	/// <summary>
	/// In Infinity mode the next button opens the SNS panel instead of leaving; every other mode
	/// leaves with the NextPlay state after the same cleanup and 0.2 s delay as replay.
	/// </summary>
	public void ResultNextStageButton( GameObject go )
	{
		if (isClosePossible == false)
		{
			return;
		}
		
		if(DataManager.instance.GETGameMode == LANVAREX.GameMode.Infinity)
		{
			infinityWarSnsPanel.SetActive(true);
		}
		else
		{
			PublicButtonEvent();
			
			DataManager.instance.resultButtonState = DataManager.SelectResultButtonState.NextPlay;
			
			quitPanel.gameObject.SetActive( true );
			
			if( IsInvoking( "StageSelectPanelMove" ) == true )
				CancelInvoke( "StageSelectPanelMove" );
			Invoke( "StageSelectPanelMove", 0.20f );
		}
	}
	
	/// <summary>
	/// Runs from the delayed Invoke. Experience returns to the lobby, and the other modes advance
	/// the UI state; in-game sound is switched back on either way.
	/// </summary>
	private void StageSelectPanelMove()
	{
		CancelInvoke( "StageSelectPanelMove" );
		
		switch(DataManager.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Experience:	UnitySingleton<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY );	break;
		default:										UnitySingleton<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT );			break;
		}

		
		UnitySingleton<AudioManager>.instance.InGameSoundOn();
	}
	
	/// <summary>
	/// While the tutorial is not fully cleared, the tutorial finger prompt is advanced and its
	/// panel hidden before moving to the lobby.
	/// </summary>
	private void LobbyPanelMove()
	{
		CancelInvoke( "LobbyPanelMove" );
		
		if(CustomPlayerPrefs.GetIntData( LANVAREX.TutorialKey.TutorialAllClear ) == 0)
		{
			LobbyController.instance.GETTutorialPanel.ClickedFingerPoint();
			LobbyController.instance.GETTutorialPanel.gameObject.SetActive( false );
		}

		UnitySingleton<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY );
		UnitySingleton<AudioManager>.instance.InGameSoundOn();
	}
	
	/// <summary>
	/// Entry point of the result flow. It mutes in-game sound, disables the pause button, and sets
	/// up the experience bar from the values before this run. For a tutorial it hands a fake
	/// success straight to GameResultCallBack; otherwise it applies bonuses, updates quests and
	/// reports the result to the server. GameResultCallBack receives the answer.
	/// </summary>
	public void RequestGameResult()
	{
		UnitySingleton<AudioManager>.instance.InGameSoundOff();	
		
		if( InGamePlayManager.instance.GETMainGamePanel != null && InGamePlayManager.instance.GETMainGamePanel.GETPausePanel != null )
			InGamePlayManager.instance.GETMainGamePanel.GETPausePanel.SetPauseButtonDisable();
		
		LANVAREX.GameResult result = InGamePlayManager.instance.GETGameResult;
		
		if( DataManager.instance.GETGameMode != LANVAREX.GameMode.Experience )
		{
			// At or above the level cap the bar is shown full with the max marker. Below it, the
			// bar shows progress within the current level.
			preLevel = PlayerAccountManager.instance.CharacterLevel;
			
			if( PlayerAccountManager.instance.CharacterLevel >= Convert.ToInt32(LANVAREX.Common.MaxLevel) )
			{
				expProgressBar.value = 1.0f;
				expLevel.gameObject.SetActive( false );
				expLevelMax.SetActive( true );
			}
			else
			{
				expLevel.gameObject.SetActive( true );
				expLevel.text = string.Format( "Lv. {0}", preLevel );
				
				// Progress within the level is nextMax - (cumulative - exp), divided by nextMax.
				// For example, with cumulative 1000, a level span of 400 and current exp 800, 200
				// remain, 200 are already earned, and the bar starts at 0.5.
				float nextCumulativeExp = DataManager.instance.GETPCCumulativeExp(NetworkTableHelper.instance.GetUseCharacter().char_id, preLevel);
				float nextMaxExp = DataManager.instance.GETPCNextExp(NetworkTableHelper.instance.GetUseCharacter().char_id, preLevel);
				
				float remainderExp = nextCumulativeExp - PlayerAccountManager.instance.GETCharacterExp;
				float totalRemainderExp = nextMaxExp - remainderExp;
				
				preTotalExp = totalRemainderExp / nextMaxExp;
				expProgressBar.value = preTotalExp;
			}
		}
		else
		{
			// Experience mode shows a fixed full bar at "Lv. 15" and never reads the account's
			// level.
			expProgressBar.value = 1.0f;
			expLevel.text = "Lv. 15";
			expLevel.gameObject.SetActive( true );
			expLevelMax.SetActive( false );
		}
		
		if( result != LANVAREX.GameResult.EventDungeon )
		{
			LANVAREX.GameMode nowGameMode = DataManager.instance.GETGameMode;
			if(nowGameMode == LANVAREX.GameMode.Normal)
			{
				// For Normal mode the stage index is stored as a string and parsed back where an
				// int is needed. The chapter and stage values are placeholders until a victory
				// callback recomputes them from this index.
				clearStageIndex = DataManager.instance.GetChangedStageIndex(DataManager.instance.Chapter, DataManager.instance.Stage).ToString();
				
				clearChapter = 0;
				clearStage = 1;
			}
		}

		if(result == LANVAREX.GameResult.Tutorial)
		{
			// Tutorials start a timer instead of allowing an immediate close; Update sets
			// isClosePossible once maxClosePossibleTime has passed since this moment.
			isCloseState = true;
			currentClosePossibleTime = Time.time;
			
			int keyIndex = 0;
			for( int i = 0; i < keyStarQuest.Length; i++ )
			{
				keyIndex = 13000051 + i;
				keyStarQuest[i].text = DataManager.instance.GetText( keyIndex );
			}
			
			// The tutorial result has kill experience and rush count zeroed, and it skips the
			// server call.
			InGamePlayManager.instance.GETKillExp = 0;
			InGamePlayManager.instance.RushCount = 0;
			
			GameResultCallBack("RET_OK", string.Empty);
		}
		else
		{
			isCloseState = false;
			isClosePossible = true;
			
			InGamePlayManager inGamePlayManager = InGamePlayManager.instance;
			EquipItemManager equipItemManager = EquipItemManager.instance;
			
			// Equipment bonuses are applied as multipliers and truncated by the int cast. For
			// example, a score of 1001 with a 1.15 multiplier becomes 1151. The adjusted score is
			// also copied to the infinity score.
			inGamePlayManager.SetScore( (int)((float)inGamePlayManager.Score * equipItemManager.MoreGetSocrePercent) );
			inGamePlayManager.SetMoney( (int)((float)inGamePlayManager.Money * equipItemManager.MoreGetMoneyPercent) );
			
			inGamePlayManager.GETInfinityScore = inGamePlayManager.GetScore();
			
			QuestManager.instance.QuestClearConfirm();
			
			switch (result)
			{
			case LANVAREX.GameResult.Victory:
			case LANVAREX.GameResult.EventDungeon:
				// Daily quests are advanced for a finished play, the final score and the money
				// earned, for every mode except Experience.
				if(DataManager.instance.GETGameMode != LANVAREX.GameMode.Experience)
				{
					TodayQuestController.instance.QuestStateCheck(25000002, 1);
					TodayQuestController.instance.QuestStateCheck(25000005, inGamePlayManager.GetScore());
					TodayQuestController.instance.QuestStateCheck(25000006, inGamePlayManager.GetMoney());
				}	
				break;
			default:
				break;
			}

			if(result == LANVAREX.GameResult.Victory)
			{
				switch (DataManager.instance.GETGameMode)
				{
				case LANVAREX.GameMode.Normal:
					
					// The star mission captions use consecutive text ids starting at 13000051, one
					// per entry of keyStarQuest.
					DataManager.instance.SetText( resultNextStageButtonLabel, 13001329 );
					
					int star_keyIndex = 0;
					for( int i = 0; i < keyStarQuest.Length; i++ )
					{
						star_keyIndex = 13000051 + i;
						keyStarQuest[i].text = DataManager.instance.GetText( star_keyIndex );
					}
					
					// Adds this run as a friend-ranking entry for the cleared stage, using the
					// nickname stored Base64-encoded in preferences and decoded as UTF-8.
					CStageFriendRankingInfo stageRanking = new CStageFriendRankingInfo();
					
					string nickname = Encoding.UTF8.GetString( Convert.FromBase64String( CustomPlayerPrefs.GetStringData ( LANVAREX.NetworkDataKey.nick_name ) ) );
					
					stageRanking.nick_name = nickname;
					stageRanking.score = InGamePlayManager.instance.GetScore().ToString();
					stageRanking.use_char = NetworkTableHelper.instance.GetUseCharacter().char_id;
					stageRanking.user_idx = NetworkTableHelper.instance.GetUseCharacter().user_idx;
					
					DataManager.instance.AddFriendranking( Convert.ToInt32(clearStageIndex), stageRanking);
					
					if( DataManager.instance.GETGameMode != LANVAREX.GameMode.Infinity )
					{
						QuestManager.instance.QuestSuccessCheck(LANVAREX.Quest_Type.RemainderHP, inGamePlayManager.GetPlayerInfo.GetHealth);
					}

					// Both arrays use the layout of starMissionCheck. ExactCalculation gives this
					// run's missions, and GetStageStarClearState gives what was already recorded
					// for the stage; the "new" marks compare the two per mission.
					bool[] isStarMissionResult = QuestManager.instance.ExactCalculation();
					bool[] isQuestHistorySwitch = DataManager.instance.GetStageStarClearState( clearStageIndex );
					
					NewStateCheck( ref star1New, isQuestHistorySwitch[1], isStarMissionResult[1] );
					NewStateCheck( ref star2New, isQuestHistorySwitch[2], isStarMissionResult[2] );
					NewStateCheck( ref star3New, isQuestHistorySwitch[3], isStarMissionResult[3] );
					
					bool isMissionComplete1 = GameClearConfirm( isStarMissionResult[1], isQuestHistorySwitch[1] );
					bool isMissionComplete2 = GameClearConfirm( isStarMissionResult[2], isQuestHistorySwitch[2] );
					bool isMissionComplete3 = GameClearConfirm( isStarMissionResult[3], isQuestHistorySwitch[3] );
					
				    // Index 4 becomes true when every mission is done either now or earlier. For
				    // example, history (1:yes, 2:no, 3:no) with this run (1:no, 2:yes, 3:yes)
				    // completes all three.
				    if( isMissionComplete1 && isMissionComplete2 && isMissionComplete3 )
						isStarMissionResult[4] = true;
					
					starMissionCheck.Clear();
					starMissionCheck.AddRange(isStarMissionResult);	
				
					// Reports the Normal victory with missions 1 to 4, the money, the score and
					// the kill experience.
					NetworkTableController.instance.StageEnd(NetworkTableHelper.instance.GetStartStage().index, starMissionCheck[1], starMissionCheck[2], starMissionCheck[3], starMissionCheck[4],
						inGamePlayManager.GetMoney(), inGamePlayManager.GetScore(), InGamePlayManager.instance.GETKillExp, result, GameResultCallBack);

					break;

				case LANVAREX.GameMode.Guerrilla:
				case LANVAREX.GameMode.Boss:
					// Guerrilla and Boss report with result code "1" for a victory; the failure
					// branch below sends "2".
					NetworkTableController.instance.EventDungeonEnd( NetworkTableHelper.instance.GetEventDungeonStartStage().index, inGamePlayManager.GetMoney().ToString(), inGamePlayManager.GetScore().ToString(), InGamePlayManager.instance.GETKillExp.ToString(), "1", GameResultCallBack );
					break;

				case LANVAREX.GameMode.Experience:
					// Experience has no server record, so the success path starts locally.
					GameResultCallBack("RET_OK", string.Empty);
					break;
				} // switch
			} // if
			else if(result == LANVAREX.GameResult.Fail)
			{
				switch (DataManager.instance.GETGameMode)
				{
				case LANVAREX.GameMode.Normal:
					// A Normal failure reports no missions and zero kill experience, but it still
					// sends the money and score.
					NetworkTableController.instance.StageEnd(NetworkTableHelper.instance.GetStartStage().index, false, false, false, false,
						inGamePlayManager.GetMoney(), inGamePlayManager.GetScore(), 0, result, GameResultCallBack);
					break;
				case LANVAREX.GameMode.Guerrilla:
				case LANVAREX.GameMode.Boss:
					NetworkTableController.instance.EventDungeonEnd( NetworkTableHelper.instance.GetEventDungeonStartStage().index, inGamePlayManager.GetMoney().ToString(), inGamePlayManager.GetScore().ToString(), InGamePlayManager.instance.GETKillExp.ToString(), "2", GameResultCallBack );
					break;
				}
			} // else if
			else if(result == LANVAREX.GameResult.EventDungeon)
			{
				// The EventDungeon result relabels the next button and reports through the
				// infinity stage end, including the rush count.
				DataManager.instance.SetText( resultNextStageButtonLabel, 13001540 );
				NetworkTableController.instance.InfinityStageEnd(NetworkTableHelper.instance.GetInfinityStartStage().index, 
					inGamePlayManager.GetMoney(), inGamePlayManager.GetScore(), InGamePlayManager.instance.GETKillExp, InGamePlayManager.instance.RushCount, GameResultCallBack);
			}
			
			
		} // else
	}
	
	/// <summary>
	/// Returns true if the mission is cleared in this run or was cleared earlier. Only both false
	/// gives false.
	/// </summary>
	private bool GameClearConfirm( bool isNowClearStar, bool isPreClearStar )
	{
		bool isResult = false;
		
		if( isNowClearStar )
			isResult = true;
		else
		{
			if( isPreClearStar )
				isResult = true;
		}
		
		return isResult;
	}
	
	/// <summary>
	/// Shows the "new" mark only for a mission cleared in this run that was not in the stage
	/// history; a previously cleared mission never gets the mark.
	/// </summary>
	public void NewStateCheck( ref UISprite newIcon, bool isPreNewHistory, bool isMissionClear )
	{
		if( isPreNewHistory )
		{
			newIcon.gameObject.SetActive( false );
		}
		else
		{
			if( isMissionClear )
			{
				newIcon.gameObject.SetActive( true );
			}
			else
			{
				newIcon.gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Starts the result-title reveal. Its scale tween reports to ResultSpriteTweenScaleComplete
	/// through the NGUI eventReceiver and callWhenFinished fields.
	/// </summary>
	public void ResultSpriteEventStart()
	{
		resultSpriteName.gameObject.SetActive( true );
		

		TweenAlpha tweenAlpha = resultSpriteName.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = true;
		
		TweenScale tweenScale = resultSpriteName.GetComponent<TweenScale>();
		tweenScale.eventReceiver = this.gameObject;
		tweenScale.callWhenFinished = "ResultSpriteTweenScaleComplete";
		tweenScale.enabled = true;
	}
	
	/// <summary>
	/// Successful results flash a white screen and start the mask sweep run by Update. A failure
	/// resets the in-game score and money. Both then shake the title, and the chain continues in
	/// SpriteNameShakeEnd.
	/// </summary>
	public void ResultSpriteTweenScaleComplete()
	{
		LANVAREX.GameResult gameResult = InGamePlayManager.instance.GETGameResult;
		switch(gameResult)
		{
		case LANVAREX.GameResult.Victory:
		case LANVAREX.GameResult.EventDungeon:
		case LANVAREX.GameResult.Tutorial:
			whiteScreen.gameObject.SetActive(true);
			whiteScreen.GetComponent<TweenAlpha>().enabled = true;
			
			ResultSpriteMaskPanels();
			break;
			
		case LANVAREX.GameResult.Fail:
			InGamePlayManager.instance.ScoreMoneyReset();
			break;
		}
		
		
		resultSpriteName.GetComponent<TweenScale>().enabled = false;
		Singleton<NGUIHelper>.instance.Shake( LANVAREX.CameraShakeType.Roll, resultSpriteName.transform, SpriteNameShakeEnd );
	}
	
	/// <summary>
	/// Shows the result data block with a scale tween that first runs to its configured target and
	/// then settles back to one, through the two handlers below.
	/// </summary>
	private void SpriteNameShakeEnd()
	{
		ResultSpriteScaleEventComplete();
		resultDataRoot.gameObject.SetActive( true );
		
		TweenScale tweenScale = resultDataRoot.GetComponent<TweenScale>();
		tweenScale.eventReceiver = this.gameObject;
		tweenScale.callWhenFinished = "ResultDataTweenScaleForwardComplete";
		tweenScale.enabled = true;
	}
	
	/// <summary>
	/// Reuses the same tween, from its current 'to' value back to Vector3.one over the same
	/// duration, and points the finish callback to the next step.
	/// </summary>
	public void ResultDataTweenScaleForwardComplete()
	{
		TweenScale tweenScale = resultDataRoot.GetComponent<TweenScale>();
		tweenScale.eventReceiver = this.gameObject;
		tweenScale.callWhenFinished = "ResultDataTweenScaleReverseComplete";
		
		NGUIHelper.SetTweenScale( tweenScale, tweenScale.to, Vector3.one, tweenScale.duration );
	}
	
	/// <summary>
	/// Starts the score count-up from "0". A zero total skips the animation and goes straight to
	/// the money step, so the chain never waits on an animation that has nothing to count.
	/// </summary>
	public void ResultDataTweenScaleReverseComplete()
	{
		isScoreEventState = true;
		
		keyScore.gameObject.SetActive( true );
		valueScore.gameObject.SetActive( true );
		valueScore.text = "0";
		
		int scorePoint = GetClearNumber( ClearNumberType.Score, InGamePlayManager.instance.GETGameResult );
		if( scorePoint > 0 )
		{
			Singleton<NGUIHelper>.instance.NumberPlusEventStart( valueScore.transform, scorePoint, ScoreNumberEventComplete );
		}
		else
		{
			ScoreNumberEventComplete();
		}
	}
	
	/// <summary>
	/// Moves the state from the score step to the money step so that a touch in Update skips the
	/// money count; zero money goes straight on to the experience step.
	/// </summary>
	private void ScoreNumberEventComplete()
	{
		isScoreEventState = false;
		isMoneyEventState = true;
		
		keyMoney.gameObject.SetActive( true );
		valueMoney.gameObject.SetActive( true );
		valueMoney.text = "0";
		
		int money = GetClearNumber( ClearNumberType.Money, InGamePlayManager.instance.GETGameResult );
		if( money > 0 )
		{
			Singleton<NGUIHelper>.instance.NumberPlusEventStart( valueMoney.transform, money, MoneyNumberEventComplete );
		}
		else
		{
			MoneyNumberEventComplete();
		}
	}
	
	/// <summary>
	/// Overlays a mask copy of the title: a white "_w" sprite for wins, or the plain sprite tinted
	/// black for a defeat. For example, a win uses "text_victory_w".
	/// </summary>
	public void ResultSpriteScaleEventComplete()
	{
		switch (InGamePlayManager.instance.GETGameResult)
		{
		case LANVAREX.GameResult.Victory:
		case LANVAREX.GameResult.EventDungeon:
		case LANVAREX.GameResult.Tutorial:
			resultNameMask.spriteName = string.Format("{0}_w", resultTextName);
			resultNameMask.color = Color.white;
			break;
			
		case LANVAREX.GameResult.Fail:
			resultNameMask.spriteName = string.Format("{0}", resultTextName);
			resultNameMask.color = Color.black;
			break;
		}
		
		resultNameMask.gameObject.SetActive( true );
		
		TweenAlpha tweenAlpha = resultNameMask.GetComponent<TweenAlpha>();
		tweenAlpha.eventReceiver = this.gameObject;
		tweenAlpha.callWhenFinished = "ResultSpriteMaskAlphaForwardComplete";
		tweenAlpha.enabled = true;
	}
	
	/// <summary>
	/// When the first alpha pass ends, the same tween is restarted through NGUIHelper.ResetUITween
	/// with a new finish callback that hides the mask.
	/// </summary>
	public void ResultSpriteMaskAlphaForwardComplete()
	{
		TweenAlpha tweenAlpha = resultNameMask.GetComponent<TweenAlpha>();
		if( tweenAlpha )
		{
			tweenAlpha.eventReceiver = this.gameObject;
			tweenAlpha.callWhenFinished = "ResultSpriteMaskAlphaReverseComplete";
			
			NGUIHelper.ResetUITween( tweenAlpha );
		}
	}
	
	public void ResultSpriteMaskAlphaReverseComplete()
	{
		resultNameMask.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Only Victory, EventDungeon and Tutorial results report the in-game money or score; Fail and
	/// any other result give 0, so the count-up shows 0 for them.
	/// </summary>
	private int GetClearNumber( ClearNumberType clearNumberType, LANVAREX.GameResult gameResult )
	{
		int getCleatNumber = 0;
		
		switch( clearNumberType )
		{
		case ClearNumberType.Money:
			if( gameResult == LANVAREX.GameResult.Victory || gameResult == LANVAREX.GameResult.EventDungeon || gameResult == LANVAREX.GameResult.Tutorial )
				getCleatNumber = InGamePlayManager.instance.GetMoney();
			else
				getCleatNumber = 0;
			break;
			
		case ClearNumberType.Score:
			if( gameResult == LANVAREX.GameResult.Victory || gameResult == LANVAREX.GameResult.EventDungeon || gameResult == LANVAREX.GameResult.Tutorial )
				getCleatNumber = InGamePlayManager.instance.GetScore();
			else
				getCleatNumber = 0;
			break;
		}
		
		return getCleatNumber;
	}
	
	/// <summary>
	/// Reveals the experience section. Below the cap the bar always animates. At the cap it
	/// animates only if the run crossed into the cap level; otherwise the bar is filled and the
	/// star step starts directly.
	/// </summary>
	private void MoneyNumberEventComplete()
	{
		isMoneyEventState = false;
		
		keyExp.gameObject.SetActive( true );
		
		expEventRoot.SetActive( true );
		
		if (NetworkTableHelper.instance.GetUseCharacter().level != LANVAREX.Common.MaxLevel)
		{
			StartCoroutine( "ExpEvent" );
		}
		else
		{
			int nextLevel = PlayerAccountManager.instance.CharacterLevel;
			if( preLevel < nextLevel )
			{
				StartCoroutine( "ExpEvent" );
			}
			else
			{
				expProgressBar.value = 1.0f;
				StartCoroutine( "StarEvent" );
			}
		}
	}
	
	/// <summary>
	/// Animates the bar by 0.01 per frame (100 frames for a full bar) from the pre-run state to the
	/// new level and experience. It plays ExpLevelUpEvent for level-ups and may show the skill
	/// unlock popup, then always starts StarEvent except on the guarded second run.
	/// </summary>
	IEnumerator ExpEvent()
	{
		if (isExpEventOnlyOnceInit == true)
		{
			yield break;
		}
		
		isExpEventOnlyOnceInit = true;
		
		if(DataManager.instance.GETGameMode == LANVAREX.GameMode.Experience)
		{
			expLevel.text = "Lv. 15";
		}
		else
		{
			float nextExp = PlayerAccountManager.instance.GETCharacterExp;
			int nextLevel = PlayerAccountManager.instance.CharacterLevel;
			int convertMaxLevel = Convert.ToInt32(LANVAREX.Common.MaxLevel);
			
			// When the run reaches the cap, a single level-up animation plays if the level rose,
			// even if several levels were gained. The bar is then filled and the max marker
			// replaces the level label.
			if( nextLevel >= convertMaxLevel )
			{
				// max reach level up
				if( preLevel < nextLevel )
				{
					while( expProgressBar.value < 1.0f )
					{
						expProgressBar.value += 0.01f; 
						yield return null;
					}
					
					preLevel++;
					expLevel.text = string.Format( "Lv. {0}", preLevel );
					
					yield return StartCoroutine( "ExpLevelUpEvent" );
					
					expProgressBar.value = 0.0f;
				}
				
				// exp bar fill task
				while( expProgressBar.value < 1.0f )
				{
					expProgressBar.value += 0.01f;
					yield return null;
				}
				
				expProgressBar.value = 1.0f;
				
				expLevelMax.SetActive( true );
				expLevel.gameObject.SetActive( false );
			}
			else
			{
				expLevelMax.SetActive( false );
				expLevel.gameObject.SetActive( true );
				
				// The same progress formula as RequestGameResult, applied to the new level and
				// experience.
				float cumulativeExp = DataManager.instance.GETPCCumulativeExp( PlayerAccountManager.instance.selectChar, nextLevel );
				float nextMax = DataManager.instance.GETPCNextExp(NetworkTableHelper.instance.GetUseCharacter().char_id, nextLevel);
				float remainderExp = cumulativeExp - nextExp;
				float totalRemainderExp = nextMax - remainderExp;
				
				float currentExp = 0.0f;

				// For each level gained, the bar fills to 1, the level-up effect plays, the label
				// shows the next level and the bar restarts at 0. The bar then grows by the new
				// fraction. For example, going from level 4 to 6 with fraction 0.3 gives two full
				// fills, then 0.3.
				if( nextLevel > preLevel )
				{
					int upgradeLevel = nextLevel - preLevel;
					int levelCount = 0;
					
					while(levelCount < upgradeLevel)
					{
						while( expProgressBar.value < 1.0f )
						{
							expProgressBar.value += 0.01f; 
							yield return null;
						}
						yield return StartCoroutine( "ExpLevelUpEvent" );
						
						preLevel++;
						expLevel.text = string.Format( "Lv. {0}", preLevel );
						expProgressBar.value = 0.0f;
						
						levelCount++;
					}
					
					preTotalExp = totalRemainderExp / nextMax;
					while( currentExp < preTotalExp )
					{
						expProgressBar.value += 0.01f;
						currentExp += 0.01f;
						yield return null;
					}
				}
				else
				{
					// Without a level-up, the bar only grows by the difference from the starting
					// fraction. For example, 0.5 before and 0.72 after adds about 0.22, in 0.01
					// steps until the counter reaches it.
					float totalExp = totalRemainderExp / nextMax;
					float resultExp = totalExp - preTotalExp;
					while( currentExp < resultExp )
					{
						expProgressBar.value += 0.01f;
						currentExp += 0.01f;
						yield return null;
					}
				}
			}

			// Finds the first skill whose unlock level is at or below the new level and whose
			// per-character flag is not yet set. It sets the flag and shows the popup once. The
			// popup's confirm listener is attached after 2 s and the popup closes itself after 3.5
			// s; the break limits this to one popup per run.
			List<LANVAREX.SkillInfo> skillInfo = DataManager.instance.GetSkillInfo();
			for(int i = 0; i < skillInfo.Count; i++)
			{
				if(nextLevel >= skillInfo[i].CharacterLevel)
				{
					string sumSkillSealOffKey = string.Format(NewMarkController.NewMarkSkillInfo.SkillSealOffKey, PlayerAccountManager.instance.GETCharacterID, skillInfo[i].CharacterLevel);
					
					if( CustomPlayerPrefs.GetBoolData(sumSkillSealOffKey) == false )
					{
						CustomPlayerPrefs.SetBool( sumSkillSealOffKey, true);
						
						skillSealOffPopupInfo.text = DataManager.instance.GetText(13000050);
						
						skillSealOffPopup.gameObject.SetActive(true);
						NGUIHelper.ResetUITween( skillSealOffPopup.GetComponent<TweenScale>(), true );
						
						if( IsInvoking( "SkillSealOffDelay" ) == true )
							CancelInvoke( "SkillSealOffDelay" );
						
						Invoke( "SkillSealOffDelay", 2.0f );
						
						if( IsInvoking( "SkillSealOffClose" ) == true )
							CancelInvoke( "SkillSealOffClose" );
						
						Invoke( "SkillSealOffClose", 3.5f );
						
						break;
					}
				}
			}
		}

		StartCoroutine( "StarEvent" );
	}
	
	private void SkillSealOffDelay()
	{
		Singleton<NGUIHelper>.instance.UIEventListenerConfirm( skillSealOffPopup.gameObject, SkillSealOffPopupButtonClicked );
	}
	
	private void SkillSealOffPopupButtonClicked( GameObject go )
	{
		skillSealOffPopup.gameObject.SetActive(false);
	}
	
	private void SkillSealOffClose()
	{
		skillSealOffPopup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// One level-up effect of about 2 s. It fades the level label out over 0.5 s, drops the
	/// level-up sprite in from triple scale while fading it in, waits 1 s, fades it out while
	/// moving it up from y 17.5 to 45, and fades the label back in. At the end it disables the
	/// tweens and hides the sprites so the next level can replay them.
	/// </summary>
	IEnumerator ExpLevelUpEvent()
	{
		if( levelUpTweenScale == null )
			levelUpTweenScale = expBackGroundLevelup.GetComponent<TweenScale>();
		
		if( levelUpTweenAlpha == null )
			levelUpTweenAlpha = expBackGroundLevelup.GetComponent<TweenAlpha>();
		
		if( levelUpTweenPosition == null )
			levelUpTweenPosition = expBackGroundLevelup.GetComponent<TweenPosition>();
		
		// exp level text reset
		TweenAlpha expLevelTweenAlpha = expLevel.GetComponent<TweenAlpha>();
		if( expLevelTweenAlpha )
		{
			expLevelTweenAlpha.from = 1.0f;
			expLevelTweenAlpha.to = 0.0f;
			expLevelTweenAlpha.duration = 0.5f;
			expLevelTweenAlpha.enabled = true;
			
			NGUIHelper.SetTweenAlpha( expLevelTweenAlpha, expLevelTweenAlpha.from, expLevelTweenAlpha.to, expLevelTweenAlpha.duration );
		}
		
		expBackGroundLevelup.transform.localPosition = (Vector3.right * -124) + (Vector3.up * 17);
		expBackGroundLevelUpLight.gameObject.SetActive( true );
		expBackGroundLevelup.gameObject.SetActive( true );
		
		levelUpTweenScale.from = (Vector3.one * 3.0f);
		levelUpTweenScale.to = (Vector3.one * 1.0f);
		levelUpTweenScale.enabled = true;
		
		// The scale tween uses the alpha tween's duration so scaling and fading end together.
		NGUIHelper.SetTweenScale( levelUpTweenScale, levelUpTweenScale.from, levelUpTweenScale.to, levelUpTweenAlpha.duration );
		
		levelUpTweenAlpha.from = 0.0f;
		levelUpTweenAlpha.to = 1.0f;
		levelUpTweenAlpha.enabled = true;
		
		NGUIHelper.SetTweenAlpha( levelUpTweenAlpha, levelUpTweenAlpha.from, levelUpTweenAlpha.to, levelUpTweenAlpha.duration );
		
		yield return new WaitForSeconds(1.0f);
		
		NGUIHelper.SetTweenAlpha( levelUpTweenAlpha, 1.0f, 0.0f, levelUpTweenAlpha.duration );
		
		levelUpTweenPosition.from = (Vector3.right * -124) + (Vector3.up * 17.5f);
		levelUpTweenPosition.to = (Vector3.right * -124) + (Vector3.up * 45.0f);
		levelUpTweenPosition.enabled = true;
		
		NGUIHelper.SetTweenPosition( levelUpTweenPosition, levelUpTweenPosition.from, levelUpTweenPosition.to, levelUpTweenPosition.duration );
		
		yield return new WaitForSeconds(0.5f);
		
		if( expLevelTweenAlpha )
		{
			expLevelTweenAlpha.from = 0.0f;
			expLevelTweenAlpha.to = 1.0f;
			expLevelTweenAlpha.duration = 0.5f;
			expLevelTweenAlpha.enabled = true;
			
			NGUIHelper.SetTweenAlpha( expLevelTweenAlpha, expLevelTweenAlpha.from, expLevelTweenAlpha.to, expLevelTweenAlpha.duration );
		}
		
		yield return new WaitForSeconds(0.5f);
		
		levelUpTweenAlpha.enabled = false;
		levelUpTweenScale.enabled = false;
		levelUpTweenPosition.enabled = false;
		
		expBackGroundLevelup.gameObject.SetActive( false );
		expBackGroundLevelUpLight.gameObject.SetActive( false );
		
		yield break;
	}
	
	/// <summary>
	/// Reveals the star or mission rows for successful results, collects the rewards and starts
	/// RewardItemEvent. Failures and Experience instead show the rows with stars hidden (Experience
	/// hides them), clear the "new" marks and go straight to ButtonSetting. Experience also
	/// refreshes coins, which leads to the character offer.
	/// </summary>
	IEnumerator StarEvent()
	{
		LANVAREX.GameResult gameResult = InGamePlayManager.instance.GETGameResult;
		
		if( gameResult == LANVAREX.GameResult.Victory || gameResult == LANVAREX.GameResult.EventDungeon || gameResult == LANVAREX.GameResult.Tutorial )
		{
			if(DataManager.instance.GETGameMode != LANVAREX.GameMode.Experience)
			{
				int starRootIndex = 0;
				
				// An EventDungeon result starts at row 1, which skips the first row; the other
				// successful results start at row 0.
				if(InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Victory)  starRootIndex = 0;
				else if(InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.EventDungeon) starRootIndex = 1;
				else if(InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Tutorial) starRootIndex = 0;
				
				
				if( DataManager.instance.GETGameMode == LANVAREX.GameMode.Normal
					|| DataManager.instance.GETGameMode == LANVAREX.GameMode.Guerrilla || DataManager.instance.GETGameMode == LANVAREX.GameMode.Infinity || DataManager.instance.GETGameMode == LANVAREX.GameMode.Boss)
				{
					// Rows appear one at a time, 0.3 s apart.
					while( starRootIndex < starRoots.Length )
					{
						starRoots[starRootIndex].gameObject.SetActive(true);

						if(InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Victory)
						{
							switch (DataManager.instance.GETGameMode)
							{
							case LANVAREX.GameMode.Normal:
								// In a Normal victory, chapter 0 never shows a star; otherwise row
								// n shows its star when mission n+1 succeeded in starMissionCheck.
								if( DataManager.instance.Chapter == 0 )
								{
									starRoots[starRootIndex].transform.FindChild("Star").gameObject.SetActive(false);
								}
								else
								{
									if( starMissionCheck[starRootIndex+1] == true )
										starRoots[starRootIndex].transform.FindChild("Star").gameObject.SetActive(true);
								}
								break;

							case LANVAREX.GameMode.Guerrilla:
							case LANVAREX.GameMode.Boss:
								// In Guerrilla and Boss, rows swap the star graphics for the
								// EventDungeon child. A row's check animation plays when the play
								// count has reached that row's threshold, and the
								// EventDungeonController is added to the check sprite on first
								// use.
								bool[] isResult = EventDungeonEndGameDataClearCountReturn();
								starRoots[starRootIndex].transform.FindChild("Star").gameObject.SetActive(false);
								starRoots[starRootIndex].transform.FindChild(string.Format( "Sprite_Star{0}_BackGround", starRootIndex + 1 )).gameObject.SetActive(false);
								
								Transform eventDungeonRoot = starRoots[starRootIndex].transform.FindChild("EventDungeon");
								if( eventDungeonRoot )
								{
									eventDungeonRoot.gameObject.SetActive(true);
									
									if( isResult[starRootIndex] == true )
									{
										Transform checkSprite = eventDungeonRoot.FindChild( string.Format( "Sprite_Reward{0}_Check", starRootIndex + 1 ) );
										if( checkSprite )
										{
											if( checkSprite.GetComponent<EventDungeonController>() == null )
											{
												checkSprite.gameObject.AddComponent<EventDungeonController>().StartCheckEvent( checkSprite.GetComponent<UISprite>() );
											}
											else
											{
												checkSprite.GetComponent<EventDungeonController>().StartCheckEvent( checkSprite.GetComponent<UISprite>() );
											}
										}
									}
								}
								break;
							}
						}
						else if(InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.EventDungeon)
						{
							// For an EventDungeon result, rows above index 1 show the max-kill
							// label and row 1 shows the play time.
							if( starRootIndex > 1 )
							{
								maxKill.gameObject.SetActive( true );
							}
							else
							{
								playTime.gameObject.SetActive( true );
							}
						}
						
						
						yield return new WaitForSeconds(0.3f);
						starRootIndex++;
					}
				}
				
				rewardItemList.Clear();
				
				switch (DataManager.instance.GETGameMode)
				{
				case LANVAREX.GameMode.Normal:
				case LANVAREX.GameMode.Infinity:
					
					// Normal clears add the fixed clear reward; chapter 0 uses the hard-coded
					// tutorial rewards instead. Infinity adds no clear reward here and relies on
					// the server prizes below.
					if(DataManager.instance.GETGameMode != LANVAREX.GameMode.Infinity)
					{
						if( DataManager.instance.Chapter == 0 )
						{
							GetTutorialRewardClearItems();
						}
						else
						{
							GetRewardClearItems();
						}
					}
					break;
					
				case LANVAREX.GameMode.Guerrilla:
					GetRewardClearItems(DataManager.instance.GETGuerillaDungeonChapter, DataManager.instance.GETGuerillaDungeonStage);
					break;
					
				case LANVAREX.GameMode.Boss:
					GetRewardClearItems(DataManager.instance.GETBossDungeonChapter, DataManager.instance.GETBossDungeonStage);
					break;
				}
				
				// Server-granted prizes are appended after the clear reward, so the clear reward
				// is always shown first.
				GetRewardRandItems(DataManager.instance.GETGameMode);

				StartCoroutine( "RewardItemEvent" );
				yield break;
			}
		}

		if(DataManager.instance.GETGameMode == LANVAREX.GameMode.Experience)
		{
			for( int i = 0; i < starRoots.Length; i++ )
			{
				starRoots[i].gameObject.SetActive(false);
				starRoots[i].transform.FindChild("Star").gameObject.SetActive(false);
			}
		}
		else
		{
			for( int i = 0; i < starRoots.Length; i++ )
			{
				starRoots[i].gameObject.SetActive(true);
				starRoots[i].transform.FindChild("Star").gameObject.SetActive(false);
			}
		}
		
		star1New.gameObject.SetActive( false );
		star2New.gameObject.SetActive( false );
		star3New.gameObject.SetActive( false );
		

		if(DataManager.instance.GETGameMode == LANVAREX.GameMode.Experience)
		{
			NetworkTableController.instance.UserChargeCoin( GoodsFlushComplete );
		}
		
		ButtonSetting();
	}
	
	/// <summary>
	/// Returns one flag per reward threshold, set when the play count has reached it. With
	/// thresholds of, say, 5, 10 and 15, a count of 12 gives true, true, false.
	/// </summary>
	private bool[] EventDungeonEndGameDataClearCountReturn()
	{
		bool[] resultBool = new bool[3];
		
		if( eventDungeonGameCount >= LANVAREX.EventDungeonClearRewardGameCount.reward1Count )
			resultBool[0] = true;
		if( eventDungeonGameCount >= LANVAREX.EventDungeonClearRewardGameCount.reward2Count )
			resultBool[1] = true;
		if( eventDungeonGameCount >= LANVAREX.EventDungeonClearRewardGameCount.rewardLastCount )
			resultBool[2] = true;
		
		return resultBool;
	}
	
	/// <summary>
	/// Spawns one grid item per reward, 0.4 s apart, at x 222 with y stepping down 116 from 49 (49,
	/// -67, -183, ...). From the fourth item on, the grid is repositioned 116 further each time and
	/// the pause grows to 0.6 s. Afterwards it enables touch and drag on the items, resets the
	/// grid, shows the event pumpkin count when it applies, and picks the next step per mode.
	/// </summary>
	IEnumerator RewardItemEvent()
	{
		List<GameObject> tempRewardItemList = new List<GameObject>();
		tempRewardItemList.Clear();
		
		int rewardItemIdx = 0;
		float resultItemShowPosX = 49.0f;
		float resultItemScrollPosY = 168.0f;
		
		while(rewardItemIdx < rewardItemList.Count)
		{
			GameObject resultItem = UnitySingleton<ResourceManager>.instance.LoadPrefap( LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath + "Result_RewardItem", itemGrid.gameObject, Vector3.zero, Vector3.zero );
			GameObject starParticle = UnitySingleton<ResourceManager>.instance.LoadPrefap( rewardItemStarParticle, resultItem, Vector3.zero, Vector3.zero );
			
			starParticle.transform.localPosition = Vector3.zero;
			resultItem.transform.localPosition = (Vector3.right * 222.0f) + (Vector3.up * resultItemShowPosX);
			resultItemShowPosX -= 116.0f;
			
			// A reward that SetItem cannot display is skipped. Its object stays in the grid but is
			// not added to the list, so its collider and drag script are not enabled below.
			try
			{
				resultItem.GetComponent<UIGameResultItem>().SetItem(rewardItemList[rewardItemIdx].itemInventoryType,
				                                                    rewardItemList[rewardItemIdx].iconName,
				                                                    rewardItemList[rewardItemIdx].iconGrade,
				                                                    rewardItemList[rewardItemIdx].iconGradeStar,
				                                                    rewardItemList[rewardItemIdx].itemLevelOrAmount,
				                                                    rewardItemList[rewardItemIdx].itemLabelName);
				
				tempRewardItemList.Add(resultItem);	
			}
			catch{}
			
			if(rewardItemIdx >= 3)
			{
				NGUIHelper.SetTableReposition( itemGrid.gameObject, Vector3.up * resultItemScrollPosY, 20.0f, null );
				resultItemScrollPosY += 116.0f;
				
				yield return new WaitForSeconds(0.6f);
			}
			else
			{
				yield return new WaitForSeconds(0.4f);
			}
			
			rewardItemIdx++;
		}
		
		rewardItemIdx = 0;
		while( rewardItemIdx < tempRewardItemList.Count )
		{
			if( tempRewardItemList[rewardItemIdx] != null )
			{
				BoxCollider boxCollider = tempRewardItemList[rewardItemIdx].GetComponent<BoxCollider>();
				if( boxCollider )
				{
					boxCollider.enabled = true;
				}
			}
			
			if( tempRewardItemList[rewardItemIdx] != null )
			{
				UIDragScrollView dragScrollView = tempRewardItemList[rewardItemIdx].GetComponent<UIDragScrollView>();
				if( dragScrollView )
				{
					dragScrollView.enabled = true;
				}
			}	
			
			rewardItemIdx++;
			yield return null;
		}
		
		ResetGridPosition();
		
		yield return new WaitForSeconds(1.0f);
		
		if( InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Victory || InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.EventDungeon )
		{
			// The pumpkin panel needs the tutorial fully cleared, the event flag set in
			// preferences, a mode other than Experience and at least one pumpkin collected.
			if( CustomPlayerPrefs.GetIntData( LANVAREX.TutorialKey.TutorialAllClear ) == 1 && CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.HalloweenEventing) == true
				&& DataManager.instance.GETGameMode != LANVAREX.GameMode.Experience && InGamePlayManager.instance.GETPumpkinCount > 0)
			{
				
				string acquisitionPumpkingCount = InGamePlayManager.instance.GETPumpkinCount.ToString();
				
				halloweenInfo.text = string.Format( DataManager.instance.GetText(13001568), acquisitionPumpkingCount );
				halloweenPumpkinAmount.text = acquisitionPumpkingCount;
				
				halloweenRewardRoot.SetActive(true);
			}
		}
		
		switch (DataManager.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Experience:
			ButtonSetting();
			break;
			
		case LANVAREX.GameMode.Normal:
			if( DataManager.instance.Chapter == 0 )
			{
				ButtonSetting();
			}
			else
			{
				// A Normal stage whose all-star flag (index 4) is already recorded goes straight
				// to the buttons; otherwise the star reward sequence runs.
				bool[] isQuestHistorySwitch = DataManager.instance.GetStageStarClearState(clearStageIndex);
				if( isQuestHistorySwitch[4] == true )
					ButtonSetting();
				else
					StarRewardStart();
			}
			break;
			
		case LANVAREX.GameMode.Infinity:
			
			ButtonSetting();
			break;
			
		case LANVAREX.GameMode.Guerrilla:
		case LANVAREX.GameMode.Boss:
			// An event reward plays only when the play count lands exactly on a threshold. For the
			// last threshold, a preference key built from the mode, stage identifiers and count
			// limits it to one showing; later hits at that count go straight to the buttons.
			if( eventDungeonGameCount == LANVAREX.EventDungeonClearRewardGameCount.reward1Count ||
			    eventDungeonGameCount == LANVAREX.EventDungeonClearRewardGameCount.reward2Count ||
			    eventDungeonGameCount == LANVAREX.EventDungeonClearRewardGameCount.rewardLastCount )
			{
				if( eventDungeonGameCount == LANVAREX.EventDungeonClearRewardGameCount.rewardLastCount )
				{
					string registerKey = string.Format( LANVAREX.DataKey.EventStageRewardConfirm, UtilManager.EnumToString( DataManager.instance.GETGameMode ), clearStageIdx, clearChapter, clearStage, eventDungeonGameCount );
					
					if( CustomPlayerPrefs.GetBoolData( registerKey ) == false )
					{
						CustomPlayerPrefs.SetBool( registerKey, true );
						EventDungeonClearEvent( EventDungeonEventComplete );
					}
					else
					{
						ButtonSetting();
					}
				}
				else
				{
					EventDungeonClearEvent( EventDungeonEventComplete );
				}
			}
			else
			{
				ButtonSetting();
			}
			break;
		}
	}
	
	/// <summary>
	/// Looks up the reward rows for the cleared stage and uses the first row whose GameCount equals
	/// the play count. Types 1 to 10 use a goods icon chosen by type; any other type uses the item
	/// icon of its prize. If no row matches, the panel is not shown and the callback is not handed
	/// on.
	/// </summary>
	private void EventDungeonClearEvent( Action callBack )
	{
		LANVAREX.EventDungeonStageReward[] eds = DataManager.instance.GetEventDungeonStageRewardInfo( clearStage );
		for( int i = 0; i < eds.Length; i++ )
		{
			if( eds[i].GameCount == eventDungeonGameCount )
			{
				int iType = eds[i].invenType;
				int iPrize = eds[i].prize;
				int iAmount = eds[i].amount;
				
				switch( iType )
				{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					eventDungeonResultEventPanel.SetItem( Singleton<NGUIHelper>.instance.GetGoodsItemIconName( iType ), iAmount.ToString(), callBack );
					break;
					
				default:
					eventDungeonResultEventPanel.SetItem( Singleton<NGUIHelper>.instance.GetItemIconName( iPrize ), iAmount.ToString(), callBack );
					break;
				}
				
				eventDungeonResultEventPanel.gameObject.SetActive( true );
				eventDungeonResultEventPanel.StartItemEvent();
				break;
			} // if( eds[i].GameCount == eventDungeonGameCount )
		}
	}
	
	private void EventDungeonEventComplete()
	{
		ButtonSetting();
	}
	
	/// <summary>
	/// Fills the three star reward slots from the table and marks those already earned with star,
	/// check and disabled overlays. The reward sequence only runs if this run's missions differ
	/// from the history; otherwise, or if any lookup throws, the buttons are shown.
	/// </summary>
	private void StarRewardStart()
	{
		try
		{
			for( int i = 0; i < rewardIcons.Length; i++ )
			{
				LANVAREX.TableStuff starStuff = DataManager.instance.GetStarRewardInfo( clearChapter, clearStage, i );
				rewardIcons[i].spriteName = starStuff.iconName;
				rewardAmounts[i].text = starStuff.value;
			}
			
			bool[] isQuestHistorySwitch = DataManager.instance.GetStageStarClearState(clearStageIndex);
			
			for( int i = 0; i < rewardIcons.Length; i++ )
			{
				int starIndex = i + 1;
				
				if( isQuestHistorySwitch[starIndex] == true )
				{
					rewardStars[i].gameObject.SetActive( true );
					rewardChecked[i].gameObject.SetActive( true );
					rewardDisable[i].gameObject.SetActive( true );
				}
				else
				{
					rewardStars[i].gameObject.SetActive( false );
					rewardChecked[i].gameObject.SetActive( false );
					rewardDisable[i].gameObject.SetActive( false );
				}
			}

			bool[] isStarResult = QuestManager.instance.ExactCalculation();
			
			if( isStarResult[1] != isQuestHistorySwitch[1] || isStarResult[2] != isQuestHistorySwitch[2] || isStarResult[3] != isQuestHistorySwitch[3] )
			{
				starRewardPanel.gameObject.SetActive(true);
				GetRewardStarItems();
			}
			else
			{
				ButtonSetting();
			}
		}
		catch
		{
			ButtonSetting();
		}
	}
	
	/// <summary>
	/// Chapter 0 has no star rewards, so the panel is hidden and nothing further starts from here.
	/// A stage with the all-star flag already recorded goes to the buttons.
	/// </summary>
	public void GetRewardStarItems()
	{
		if( DataManager.instance.Chapter == 0 )
		{
			starRewardPanel.gameObject.SetActive(false);
			return;
		}
		
			
		rewardStarInfoLabel.text = DataManager.instance.GetText(13100084);
		
		bool[] isQuestHistorySwitch = DataManager.instance.GetStageStarClearState(clearStageIndex);
		if( isQuestHistorySwitch[4] )
		{
			ButtonSetting();
		}
		else
		{
			StartCoroutine( "StarRewardEvent" );
		}
	}
	
	/// <summary>
	/// Walks the three slots. A mission cleared for the first time animates its check sprite's fill
	/// by 0.1 per frame, flashes it and plays a sound. Missions cleared before are shown as earned
	/// and disabled, and missions never cleared stay hidden. It then grants the all-star reward if
	/// it applies and shows the buttons.
	/// </summary>
	IEnumerator StarRewardEvent()
	{
		DataManager dataManager = DataManager.instance;
		
		bool[] isQuestHistorySwitch = dataManager.GetStageStarClearState(clearStageIndex);
		bool[] isStarResult = QuestManager.instance.ExactCalculation();
		
		for( int i = 0; i < rewardIcons.Length; i++ )
		{
			int rewardIndex = i + 1;
			
			if( isStarResult[rewardIndex] == true )
			{
				if( isQuestHistorySwitch[rewardIndex] == true )
				{
					rewardChecked[i].gameObject.SetActive( true );
					rewardStars[i].gameObject.SetActive( true );
					rewardDisable[i].gameObject.SetActive( true );
				}
				else
				{
					rewardChecked[i].gameObject.SetActive( true );
					rewardStars[i].gameObject.SetActive( true );
					
					while( rewardChecked[i].fillAmount < 1.0f )
					{
						rewardChecked[i].fillAmount += 0.1f; 
						yield return null;
					}
					
					rewardCheckedAlpha[i].gameObject.SetActive( true );
					rewardCheckedAlpha[i].GetComponent<TweenAlpha>().enabled = true;
					
					UnitySingleton<AudioManager>.instance.PlaySound( "No09", false, 0.0f );
					
					yield return new WaitForSeconds(0.5f);
				}
			}
			else
			{
				if( isQuestHistorySwitch[rewardIndex] == false )
				{
					rewardChecked[i].gameObject.SetActive( false );
					rewardStars[i].gameObject.SetActive( false );
				}
				else
				{
					if( isQuestHistorySwitch[rewardIndex] == true )
					{
						rewardChecked[i].gameObject.SetActive( true );
						rewardStars[i].gameObject.SetActive( true );
						rewardDisable[i].gameObject.SetActive( true );
					}
				}
			}
		}

		// The all-star reward needs entries 0 to 3 of this run's result true and the stored
		// all-star flag still false. It records index 4 under the stage's GetStarStage key and
		// shows the stage's all-star reward icon and amount.
		if( starMissionCheck[0] && starMissionCheck[1] && starMissionCheck[2] && starMissionCheck[3] && ( isQuestHistorySwitch[4] == false ) )
		{
			string dataKey = string.Format( LANVAREX.DataKey.GetStarStage, clearStageIndex, 4 );
			CustomPlayerPrefs.SetBool( dataKey, true );
			
			starAllRewardRoot.SetActive(true);
			
			starAllRewardIcon.spriteName = dataManager.GetStuffInfo( InGamePlayManager.instance.GETCurrentStageInfo.AllStarReward ).iconName;
			starAllRewardAmount.text = dataManager.GetStuffInfo( InGamePlayManager.instance.GETCurrentStageInfo.AllStarReward ).value;
		}
		
		ButtonSetting();
		
		yield break;
	}
	
	/// <summary>
	/// First step of the reveal chain started by GameResultCallBack: each spike wall plays its
	/// position tween forward.
	/// </summary>
	public void SpikeWallEventStart()
	{
		int arrayLenght = spikeWalls.Length;
		
		for( int i = 0; i < arrayLenght; i++ )
		{
			spikeWalls[i].GetComponent<TweenPosition>().PlayForward();
		}
	}
	
	/// <summary>
	/// Shakes the walls' common parent and then schedules the cloud 0.5 s later; a pending cloud
	/// Invoke is cancelled first so it only runs once.
	/// </summary>
	public void SpikeWallEventComplete()
	{
		Singleton<NGUIHelper>.instance.Shake( LANVAREX.CameraShakeType.Vertical, spikeWalls[0].transform.parent, CloudShowEventDelay );
	}
	
	private void CloudShowEventDelay()
	{
		if( IsInvoking("CloudShowEvent") )
			CancelInvoke("CloudShowEvent");
		
		Invoke( "CloudShowEvent", 0.50f );
	}
	
	/// <summary>
	/// While isCloudEvent is set, Update copies the cloud tween's alpha value into the cloud's fill
	/// amount, so the cloud fills as it fades.
	/// </summary>
	private void CloudShowEvent()
	{
		cloudSprite.gameObject.SetActive( true );
		cloudTweenAlpha.enabled = true;
		
		isCloudEvent = true;
	}
	
	/// <summary>
	/// Leaves the cloud fully filled, stops the per-frame sync and starts the title reveal.
	/// </summary>
	public void CloudAlphaEventComplete()
	{
		cloudSprite.fillAmount = 1.0f;
		
		isCloudEvent = false;
		
		ResultSpriteEventStart();
	}
	
	/// <summary>
	/// Runs the tutorial close timer, the cloud fill sync and the mask sweep each frame, then lets
	/// a touch skip an active count-up.
	/// </summary>
	void Update()
	{
		// For example, with maxClosePossibleTime 5 and the timer started at t = 12, the buttons
		// start working on the first frame at t >= 17.
		if (isCloseState == true && (Time.time - currentClosePossibleTime) >= maxClosePossibleTime)
		{
			isCloseState = false;
			isClosePossible = true;
		}
		
		// The cloud's fill follows the alpha tween frame by frame until CloudAlphaEventComplete
		// ends the sync.
		if( isCloudEvent == true )
		{
			cloudSprite.fillAmount = cloudTweenAlpha.value;
		}
		
		// mask effect run time
		if( isMaskPanelEvent == true )
		{
			// The mask sweep is skipped on devices whose model name contains "iPad" or "iPod"; the
			// masks then stay where they were placed.
			if( !SystemInfo.deviceModel.Contains("iPad") && !SystemInfo.deviceModel.Contains("iPod") )
			{
				for( int i = 0; i < maskPanels.Length; i++ )
				{
					if( isMaskPanelWaitState[i] == false )
					{
						// Each panel's clip x moves right by MaskPanelMoveSpeed per second until
						// it passes the mirror of its start, then snaps back and waits. For
						// example, a start of -300 gives an end of 300, and a speed of 600 sweeps
						// across in one second.
						if( maskPanels[i].baseClipRegion.x > maskPanelXPosEnd[i] )
						{
							maskPanelAddXPos[i] = maskPanelXPosBegin[i];
							
							maskPanels[i].baseClipRegion = new Vector4( maskPanelAddXPos[i], 0.0f, maskPanels[i].baseClipRegion.z, maskPanels[i].baseClipRegion.w );
							isMaskPanelWaitState[i] = true;
							
							// The pause timer starts when panel 2 reaches its end, so the other
							// panels wait for it.
							if( isMaskPanelWaitState[2] == true )
								maskPanelStartTime = Time.time;
						}
						else
						{
							// The working x is read from the current clip region and advanced by
							// frame time; it is applied below only while the panel is not waiting.
							maskPanelAddXPos[i] = maskPanels[i].baseClipRegion.x;
							maskPanelAddXPos[i] += MaskPanelMoveSpeed * Time.deltaTime;
						}
					} // if( isMaskPanelWaitState[i] == false )
					
					if( isMaskPanelWaitState[i] == false )
					{
						maskPanels[i].baseClipRegion = new Vector4( maskPanelAddXPos[i], 0.0f, maskPanels[i].baseClipRegion.z, maskPanels[i].baseClipRegion.w );
					}
				} // for
				
				
				// After MaskPanelWaitDelay seconds from panel 2's arrival, all panels restart
				// together from their start positions.
				if( isMaskPanelWaitState[2] == true && (Time.time - maskPanelStartTime) > MaskPanelWaitDelay )
				{
					for( int i = 0; i < isMaskPanelWaitState.Length; i++ )
					{
						isMaskPanelWaitState[i] = false;
					}
				}
			}
		} // if( isMaskPanelEvent = true )
		
		
		// Everything below only runs on frames with at least one touch.
		int touchCount = Input.touchCount;

		if( touchCount == 0 )
			return;
		

		
		// count event
		if( isScoreEventState == true )
		{
			// A touch stops the score animation and writes the final value. The "#,###" format
			// prints 12345 as "12,345" but prints nothing for 0, so zero is written as "0"
			// explicitly. The money step then starts, and a touch still held on the next frame
			// skips the money count in the same way.
			Singleton<NGUIHelper>.instance.NumberPlusEventStop( valueScore.transform );
			
			int scorePoint = GetClearNumber( ClearNumberType.Score, InGamePlayManager.instance.GETGameResult );
			if( scorePoint > 0 )
			{
				valueScore.text = String.Format( "{0:#,###}", scorePoint );
				
				ScoreNumberEventComplete();
			}
			else
			{
				valueScore.text = "0";
				
				ScoreNumberEventComplete();
			}
		}
		else if( isMoneyEventState == true )
		{
			// The same skip for money. It goes on to the experience step, and since
			// isMoneyEventState is then false, further touches change nothing.
			Singleton<NGUIHelper>.instance.NumberPlusEventStop( valueMoney.transform );
			
			int money = GetClearNumber( ClearNumberType.Money, InGamePlayManager.instance.GETGameResult );
			if( money > 0 )
			{
				valueMoney.text = String.Format( "{0:#,###}", money );
				
				MoneyNumberEventComplete();
			}
			else
			{
				valueMoney.text = "0";
				
				MoneyNumberEventComplete();
			}
		}
	}
	
	/// <summary>
	/// Prepares the mask sweep. Each panel's mask sprite gets the "_w" title sprite, white for wins
	/// or black for a defeat, and its current clip x is stored as the start with the absolute value
	/// as the end. Setting isMaskPanelEvent then hands the motion to Update.
	/// </summary>
	private void ResultSpriteMaskPanels()
	{
		maskPanelXPosBegin.Clear();
		maskPanelXPosEnd.Clear();
		maskPanelAddXPos.Clear();
		
		for( int i = 0; i < maskPanels.Length; i++ )
		{
			maskPanelAddXPos.Add(0.0f);
		
			maskPanels[i].transform.FindChild("ResultTextMask").GetComponent<UISprite>().spriteName = string.Format("{0}_w", resultTextName);
			
			switch (InGamePlayManager.instance.GETGameResult)
			{
			case LANVAREX.GameResult.Victory:
			case LANVAREX.GameResult.EventDungeon:
			case LANVAREX.GameResult.Tutorial:
				maskPanels[i].transform.FindChild("ResultTextMask").GetComponent<UISprite>().color = Color.white;		
				break;
				
			case LANVAREX.GameResult.Fail:
				maskPanels[i].transform.FindChild("ResultTextMask").GetComponent<UISprite>().color = Color.black;
				break;
			}
			
			
			maskPanelXPosBegin.Add(maskPanels[i].baseClipRegion.x);
			maskPanelXPosEnd.Add(Mathf.Abs(maskPanels[i].baseClipRegion.x));
		}
		
		isMaskPanelEvent = true;
	}
	
	/// <summary>
	/// Puts the reward grid back at its origin after the scrolling that RewardItemEvent did while
	/// adding items.
	/// </summary>
	private void ResetGridPosition()
	{
		NGUIHelper.SetTableReposition(false, itemGrid.gameObject, Vector2.zero);
	}
	
	/// <summary>
	/// Final step of every path. It lays out the exit buttons by result and mode and persists stage
	/// progress for Victory and Tutorial. It then closes the star reward panel and resets the
	/// in-game score and money, so it runs after the last use of GetClearNumber.
	/// </summary>
	public void ButtonSetting()
	{
		if (InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.EventDungeon)
		{
			resultMainMoveButton.gameObject.SetActive( true );
			resultMainMoveButton.transform.localPosition = buttonBaseDungeonMainPos;
			
			resultReplayButton.gameObject.SetActive( true );
			resultReplayButton.transform.localPosition = buttonBaseDungeonReplayPos;
			
			resultNextStageButton.gameObject.SetActive( true );
			resultNextStageButton.transform.localPosition = buttonBaseDungeonNextStagePos;
			resultNextStageButtonLabel.gameObject.SetActive( true );
		}
		else if( InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Victory || InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Tutorial )
		{
			switch (DataManager.instance.GETGameMode)
			{
			case LANVAREX.GameMode.Experience:
				resultMainMoveButton.gameObject.SetActive( true );
				resultMainMoveButton.transform.localPosition = buttonEventDungeonMainPos;
				
				resultReplayButton.gameObject.SetActive( true );
				resultReplayButton.transform.localPosition = buttonEventDungeonReplayPos;
				
				resultNextStageButton.gameObject.SetActive( false );
				break;
				
			case LANVAREX.GameMode.Normal:
				// At the last stage of the last chapter there is no next stage, so the two-button
				// layout is used.
				if( clearChapter == LANVAREX.Common.MaxChapter && clearStage == LANVAREX.Common.MaxStage )
				{
					resultMainMoveButton.gameObject.SetActive( true );
					resultMainMoveButton.transform.localPosition = buttonEventDungeonMainPos;
					
					resultReplayButton.gameObject.SetActive( true );
					resultReplayButton.transform.localPosition = buttonEventDungeonReplayPos;
					
					resultNextStageButton.gameObject.SetActive( false );
				}
				else
				{
					resultMainMoveButton.gameObject.SetActive( true );
					resultMainMoveButton.transform.localPosition = buttonBaseDungeonMainPos;
					
					resultReplayButton.gameObject.SetActive( true );
					resultReplayButton.transform.localPosition = buttonBaseDungeonReplayPos;
					
					resultNextStageButton.gameObject.SetActive( true );
					resultNextStageButton.transform.localPosition = buttonBaseDungeonNextStagePos;
				}
				
				// A tutorial result while the tutorial is not fully cleared brings the tutorial
				// panel back to guide the player.
				if( InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Tutorial )
				{
					// show the tutorial panel
					if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
					{
						LobbyController.instance.GETTutorialPanel.gameObject.SetActive(true);
						LobbyController.instance.GETTutorialPanel.ExternalCall();
					}
				}
				
				break;
				
			case LANVAREX.GameMode.Guerrilla:
			case LANVAREX.GameMode.Boss:
				resultMainMoveButton.gameObject.SetActive( true );
				resultMainMoveButton.transform.localPosition = buttonEventDungeonMainPos;
				
				resultReplayButton.gameObject.SetActive( true );
				resultReplayButton.transform.localPosition = buttonEventDungeonReplayPos;
				
				resultNextStageButton.gameObject.SetActive( false );
				break;
			}
			
			// Progress is written here, at the end of the animation, and not when the server
			// answers; OnApplicationQuit repeats the write if the app quits before reaching this
			// point.
			StageStarInfoFlush();
		}
		else if( InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Fail )
		{
			resultMainMoveButton.gameObject.SetActive( true );
			resultMainMoveButton.transform.localPosition = buttonEventDungeonMainPos;
			
			resultReplayButton.gameObject.SetActive( true );
			resultReplayButton.transform.localPosition = buttonEventDungeonReplayPos;
			
			resultNextStageButton.gameObject.SetActive( false );
		}

		starRewardPanel.SetClose(true);
		
		InGamePlayManager.instance.ScoreMoneyReset();
	}
	
	
	/// <summary>
	/// Server answer for the end request, and also called directly for Tutorial and Experience. On
	/// success it marks the result confirmed, plays the victory or defeat music, and sets the
	/// title, icons, labels and clear data for the result type. It then starts the reveal chain
	/// with the spike walls. A failure only shows a popup for E_NOT_START, and then the chain does
	/// not start.
	/// </summary>
	private void GameResultCallBack( string ret_code, string data)
	{
		if( ret_code.Contains("RET_OK"))
		{
			isStageClearConfirm = true;

			InGamePlayManager inGamePlayManager = InGamePlayManager.instance;
			
			if( inGamePlayManager.GETGameResult == LANVAREX.GameResult.EventDungeon || inGamePlayManager.GETGameResult == LANVAREX.GameResult.Victory || inGamePlayManager.GETGameResult == LANVAREX.GameResult.Tutorial )
				UnitySingleton<AudioManager>.instance.PlayBGM( "ResultVictory" );
			else
				UnitySingleton<AudioManager>.instance.PlayBGM( "ResultFair" );
			
			// game result compent data display
			if( InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.Tutorial )
			{
				resultSpriteName.spriteName = "text_victory";
				resultTextName = resultSpriteName.spriteName;
				
				resultIconType.spriteName = "icon_mini_box";
				resultName.text = DataManager.instance.GetText( 13100073 );
				
				resultVictoryRoot.SetActive( true );
			}
			else
			{
				// If the current global quest was not completed in this run, its stored progress
				// is reset to 0.
				if( QuestManager.instance.GETGlobalQuestBase != null && QuestManager.instance.GETGlobalQuestBase.GETCurrentQuestComplete == false )
				{
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent, 0);
				}
				
			
				
				bool isSuccess = false;
				
				switch (InGamePlayManager.instance.GETGameResult)
				{
				case LANVAREX.GameResult.Victory:
					// victory logo image setting
					isSuccess = true;
					
					switch (DataManager.instance.GETGameMode)
					{
					case LANVAREX.GameMode.Normal:
						
						// Derives the cleared chapter and stage from the stage index; a stage of 0
						// is treated as stage 1.
						clearStageIdx = Convert.ToInt32( clearStageIndex );
						clearChapter = DataManager.instance.GetChangedChapter(clearStageIdx);
						clearStage = DataManager.instance.GetChangedStage(clearStageIdx);
						
						if(clearStage == 0)
						{
							clearStage = 1;
						}
						
						// After the last stage of a chapter, if the next stage is not yet marked
						// open (flag 0) and the chapter is not the last, the stage select panel
						// gets the next chapter's text id. Chapters up to 5 use 13000036 plus the
						// chapter, so clearing chapter 2 gives 13000039; later chapters offset
						// 13001344 by ChapterConverter.
						if( clearStage == LANVAREX.Common.MaxStage && DataManager.instance.GetStageStarClearState( clearStageIdx + 1 )[0] == false && clearChapter != LANVAREX.Common.MaxChapter )
						{
							int chapterText = 0;
							int nextChpater = clearChapter + 1;
							
							if( nextChpater > 5 )
							{
								chapterText = 13001344 + UtilManager.ChapterConverter( nextChpater );
							}
							else
							{
								chapterText = 13000036 + nextChpater;
							}
							
							UIStageSelectPanel.PopUpStringID = chapterText;
						}
						
						break;
						
					case LANVAREX.GameMode.Guerrilla:
					case LANVAREX.GameMode.Boss:
						
						if(DataManager.instance.GETGameMode == LANVAREX.GameMode.Guerrilla)
						{
							clearStageIdx = DataManager.instance.GETGuerillaDungeonStageIndex;
							clearChapter = DataManager.instance.GETGuerillaDungeonChapter;
							clearStage = DataManager.instance.GETGuerillaDungeonStage;
						}
						else if(DataManager.instance.GETGameMode == LANVAREX.GameMode.Boss)
						{
							clearStageIdx = DataManager.instance.GETBossDungeonStageIndex;
							clearChapter = DataManager.instance.GETBossDungeonChapter;
							clearStage = DataManager.instance.GETBossDungeonStage;
						}
						
						// The play count comes from the server's event end data as a string and is
						// parsed here. int.Parse throws if it is not a number.
						eventDungeonGameCount = int.Parse( NetworkTableHelper.instance.GetEventDungeonEndStage().game_count );
						
						LANVAREX.EventDungeonStageReward[] eds = DataManager.instance.GetEventDungeonStageRewardInfo( clearStage );
						
						// Mission captions read 5, 10 and 15 for the three entries. The reward
						// rows are indexed in step with keyStarQuest, so the stage must have at
						// least as many reward rows as there are captions.
						int missionTargetValue = 5;
						for( int i = 0; i < keyStarQuest.Length; i++ )
						{
							keyStarQuest[i].text = string.Format( DataManager.instance.GetText( 13001548 ), missionTargetValue );
							missionTargetValue += 5;
							
							eventDungeonRewardAmounts[i].text = eds[i].amount.ToString();
							int itemType = eds[i].invenType;
							int prize = eds[i].prize;
							
							// Types 1 to 10 take a goods icon by type; any other type takes the
							// icon of its prize item. EventDungeonClearEvent uses the same rule.
							switch( itemType )
							{
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							case 6:
							case 7:
							case 8:
							case 9:
							case 10:
								eventDungeonRewardIcons[i].spriteName = Singleton<NGUIHelper>.instance.GetGoodsItemIconName( itemType );
								break;
								
							default:
								eventDungeonRewardIcons[i].spriteName = Singleton<NGUIHelper>.instance.GetItemIconName( prize );
								break;
							}
						}
						break;
					}
					
					resultSpriteName.spriteName = "text_victory";
					resultTextName = resultSpriteName.spriteName;
					
					resultIconType.spriteName = "icon_mini_box";
					resultName.text = DataManager.instance.GetText( 13100073 );
					
					resultVictoryRoot.SetActive( true );
					break;
					
				case LANVAREX.GameResult.Fail:
					// fail logo image setting
					
					if( DataManager.instance.GETGameMode == LANVAREX.GameMode.Normal )
						CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, Convert.ToInt32( clearStageIndex ));
					
					// star data result display none.
					star1ResultText.gameObject.SetActive( false );
					star1BaseGround.gameObject.SetActive( false );
					star1ForeGround.gameObject.SetActive( false );
					star1BackGround.gameObject.SetActive( false );
					
					star2ResultText.gameObject.SetActive( false );
					star2BaseGround.gameObject.SetActive( false );
					star2ForeGround.gameObject.SetActive( false );
					star2BackGround.gameObject.SetActive( false );
					
					star3ResultText.gameObject.SetActive( false );
					star3BaseGround.gameObject.SetActive( false );
					star3ForeGround.gameObject.SetActive( false );
					star3BackGround.gameObject.SetActive( false );

					// On defeat, the per-mission rows and their backgrounds are hidden so only the
					// title and tip remain.
					for( int i = 0; i < starRoots.Length; i++ )
					{
						Transform backGround = starRoots[i].transform.FindChild( "Sprite_BackGround" );
						if( backGround != null )
						{
							backGround.gameObject.SetActive( false );
						}
						
						starRoots[i].SetActive( false );
					}
					
					resultSpriteName.spriteName = "text_defeat";
					resultTextName = resultSpriteName.spriteName;
					
					resultIconType.spriteName = "icon_tip";
					resultName.text = DataManager.instance.GetText( 13100074 );
					
					
					string getText = DataManager.instance.GetText( 13000202 );
					// The text table stores line breaks as the two characters backslash and n;
					// they are turned into real newlines before display.
					getText = getText.Replace( "\\n", "\n" );
					
					resultInfoText.gameObject.SetActive( true );
					resultInfoText.text = getText;
					
					resultFailRoot.SetActive( true );
					break;
					
				case LANVAREX.GameResult.EventDungeon:
					isSuccess = true;
					
					resultSpriteName.spriteName = "text_result";
					resultTextName = resultSpriteName.spriteName;
					
					resultIconType.spriteName = "icon_mini_box";
					resultName.text = DataManager.instance.GetText( 13100073 );
					
					// eventDungeon star dataroot active hide
					star1ResultText.gameObject.SetActive( false );
					star1BaseGround.gameObject.SetActive( false );
					star1ForeGround.gameObject.SetActive( false );
					star1BackGround.gameObject.SetActive( false );
					
					star2ResultText.text = DataManager.instance.GetText( 13100078 );
					star2ForeGround.gameObject.SetActive( false );
					star2BackGround.gameObject.SetActive( false );
					
					star3ResultText.text = DataManager.instance.GetText( 13100079 );
					star3ForeGround.gameObject.SetActive( false );
					star3BackGround.gameObject.SetActive( false );
					
					maxKill.gameObject.SetActive( false );
					maxKill.text = InGamePlayManager.instance.RushCount.ToString();
					playTime.gameObject.SetActive( false );
					
					// Play time is shown as minutes and seconds: sec is what is left after
					// subtracting SecondFromMinute(min), and it is zero-padded below 10, so 2
					// minutes and 5 seconds prints "2 : 05".
					int min = InfinityManager.instance.GETPlayTime / 60;
					int sec = Mathf.Abs( (InfinityManager.instance.GETPlayTime - (Singleton<NGUIHelper>.instance.SecondFromMinute( min )) ));
					
					if( sec < 10 )
						playTime.text = string.Format( "{0} : 0{1}", min, sec );
					else
						playTime.text = string.Format( "{0} : {1}", min, sec );
					break;
				}

				// Pumpkins are reported to the server only for successful results, with the
				// tutorial fully cleared, the event flag on and a mode other than Experience; no
				// callback is used.
				if( isSuccess == true && CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1 && CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.HalloweenEventing) == true && DataManager.instance.GETGameMode != LANVAREX.GameMode.Experience )
				{
					NetworkTableController.instance.HalloweenEventPumpkinAcquisition( DataManager.instance.GETGameMode, InGamePlayManager.instance.GETPumpkinCount, null );
				}
			}
			
			SpikeWallEventStart();
		}
		else
		{
			if(data.Contains("E_NOT_START"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotStartErrorOK, null, 13100022, 13100020);
			}
		}
	}
	
	/// <summary>
	/// Error popup handler: returns to the intro state.
	/// </summary>
	public void NotStartErrorOK( GameObject go )
	{
		UnitySingleton<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT_INTRO );
	}
	
	/// <summary>
	/// Builds the fixed reward list for chapter 0 stages while the tutorial is not fully cleared,
	/// and records the matching tutorial save point by stage number. An unlisted stage index adds
	/// no items. Stage indexes 17000004 and 17000005 also store preset tutorial currency values,
	/// which OnApplicationQuit repeats.
	/// </summary>
	public void GetTutorialRewardClearItems()
	{
		if( CustomPlayerPrefs.GetIntData( LANVAREX.TutorialKey.TutorialAllClear ) == 0 )
		{
			int[] itemValue = new int[3];
			int[] itemPrize = new int[3];
			
			int useItemCount = 0;

			int targetStageCount = Convert.ToInt32(clearStageIndex);
			
			switch( targetStageCount )
			{
			case 17000001:
				{
					itemPrize[0] = 7400001; itemValue[0] = 1;
					itemPrize[1] = 7400002; itemValue[1] = 1;
					itemPrize[2] = 7400003; itemValue[2] = 1;
					useItemCount = 3;
				}
				break;
				
			case 17000002:
			case 17000003:
				{
					itemPrize[0] = 7400001; itemValue[0] = 1;
					itemPrize[1] = 7400002; itemValue[1] = 1;
					itemPrize[2] = 7400003; itemValue[2] = 1;
					useItemCount = 3;
				}
				break;
				
			case 17000004:
				{
					itemPrize[0] = 7400015; itemValue[0] = 1;
					useItemCount = 1;

					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMandu, "6" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMoney, "0" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialJewel, "0" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialUpstone, "1" );
				}
				break;
				
			case 17000005:
				{
					itemPrize[0] = 7100010; itemValue[0] = 1;
					itemPrize[1] = 7400015; itemValue[1] = 1;
					itemPrize[2] = 7200005; itemValue[2] = 1;
					useItemCount = 3;
					
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMandu, "6" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMoney, "1000" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialJewel, "5" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialUpstone, "1" );
				}
				break;
			}

			// Each amount is the table value times the per-slot multiplier, which is 1 for every
			// slot here. An item whose text key is "0" has no name.
			for( int i = 0; i < useItemCount; i++ )
			{
				LANVAREX.TableStuff itemData = DataManager.instance.GetStuffInfo( itemPrize[i] );
				
				string name = string.Empty;
				if( itemData.text1 != "0" )
				{
					name = DataManager.instance.GetStufftxtInfo( itemData.text1 ).nameText;
				}
				
				int itemAmount = Convert.ToInt32(itemData.value) * itemValue[i];
				
				GameResultItemData itemInfo = new GameResultItemData( LANVAREX.InventoryType.STUFF, itemData.iconName, string.Empty, string.Empty, itemAmount.ToString(), name );
				rewardItemList.Add( itemInfo );
			}

			// The save point follows DataManager.Stage (1 to 5), not the stage index used above.
			switch( DataManager.instance.Stage )
			{
			case 1:
				TutorialSavePointController.instance.SetSavePoint( LANVAREX.TutorialKey.Act01_TutorialGameComplete, true );
				break;
				
			case 2:
				TutorialSavePointController.instance.SetSavePoint( LANVAREX.TutorialKey.Act02_TutorialGameComplete, true );
				break;
				
			case 3:
				TutorialSavePointController.instance.SetSavePoint( LANVAREX.TutorialKey.Act03_TutorialGameComplete, true );
				break;
			
			case 4:
				TutorialSavePointController.instance.SetSavePoint( LANVAREX.TutorialKey.Act04_TutorialGameComplete, true );
				break;
				
			case 5:
				TutorialSavePointController.instance.SetSavePoint( LANVAREX.TutorialKey.Act05_TutorialGameComplete, true );
				break;
			}
		}
	}
	
	/// <summary>
	/// Adds one clear reward: the given chapter and stage when both are non-zero, or the default
	/// lookup otherwise. Any exception leaves the list unchanged.
	/// </summary>
	public void GetRewardClearItems(int chapter = 0, int stage = 0)
	{
		try
		{
			LANVAREX.TableStuff tableStuff = new LANVAREX.TableStuff();
			
			if( chapter != 0 && stage != 0 )
			{
				tableStuff = DataManager.instance.GetClearRewardInfo( chapter, stage );
			}
			else
			{
				tableStuff = DataManager.instance.GetClearRewardInfo();
			}
			
			string name = string.Empty;
			if( tableStuff.text1 != "0" )
			{
				name = DataManager.instance.GetStufftxtInfo( tableStuff.text1 ).nameText;
			}
			
			GameResultItemData clearRewardItemInfo = new GameResultItemData( LANVAREX.InventoryType.STUFF, tableStuff.iconName, string.Empty, string.Empty, tableStuff.value, name );
			rewardItemList.Add( clearRewardItemInfo );
		}
		catch
		{
		}
	}
	
	/// <summary>
	/// Adds the prizes the server returned for the mode. A missing end record adds nothing, and any
	/// exception is swallowed, so the reward display continues with what was already collected.
	/// </summary>
	public void GetRewardRandItems(LANVAREX.GameMode gameMode)
	{
		try
		{
			switch(gameMode)
			{
			case LANVAREX.GameMode.Infinity:
				
				CInfinityStageEnd infinityStageEnd = NetworkTableHelper.instance.GetInfinityStageEndData();

				if( infinityStageEnd != null )
				{
					CStagePrize[] prizes = infinityStageEnd.stage_prize;
					SetRewardItemList( prizes );
				}
				break;
			case LANVAREX.GameMode.Normal:

				// After the tutorial is cleared, chapter 0 replays replace the stored stage end
				// data with a newly constructed CStageEnd before it is read back.
				if( CustomPlayerPrefs.GetIntData( LANVAREX.TutorialKey.TutorialAllClear ) == 1 && DataManager.instance.Chapter == 0 )
				{
					NetworkTableHelper.instance.SetStageEndData( new CStageEnd() );
				}		
				
				CStageEnd stageEnd = NetworkTableHelper.instance.GetStageEndData();

				if(stageEnd != null)
				{
					CStagePrize[] prizes = stageEnd.stage_prize;
					SetRewardItemList( prizes );
				}
				break;
				
			case LANVAREX.GameMode.Guerrilla:
			case LANVAREX.GameMode.Boss:
				
				NetworkPacketProtocol.CEventDungeonEnd eventDungeonEnd = NetworkTableHelper.instance.GetEventDungeonEndStage();
				
				if( eventDungeonEnd != null )
				{
					CStagePrize[] prizes = eventDungeonEnd.stage_prize;
					SetRewardItemList( prizes );
				}
				break;
			}
		}
		catch
		{
		}
	}
	
	/// <summary>
	/// Turns each server prize into a display row by its inventory type. Currencies get fixed icons
	/// and names with the amount from the stuff table. Equipment and cards get icon, grade and
	/// "star_" grade sprite, always with amount "1", and set the inventory "new" mark. Null prizes
	/// are skipped, but an unlisted type still adds a row with empty fields.
	/// </summary>
	private void SetRewardItemList( CStagePrize[] recvPrizes )
	{
		if( recvPrizes != null && recvPrizes.Length > 0 )
		{
			for (int i = 0; i < recvPrizes.Length; i++)
			{
				CStagePrize prizeData = recvPrizes[i];
				
				if(prizeData != null)
				{
					string iconName = string.Empty;
					string iconGrade = string.Empty;
					string iconGradeStar = string.Empty;
					string itemAmount = string.Empty;
					string itemName = string.Empty;
					
					// The type arrives as a value convertible to int and is cast to the inventory
					// enum without checking that it is defined.
					int iInvenType = Convert.ToInt32(prizeData.inven_type);
					
					LANVAREX.InventoryType inventoryType = (LANVAREX.InventoryType)iInvenType;
					
					switch(inventoryType)
					{
					case LANVAREX.InventoryType.MONEY:	// money
						iconName = "Money";
						iconGrade = string.Empty;
						iconGradeStar = string.Empty;
						itemName = DataManager.instance.GetText( 13100080 );
						itemAmount = DataManager.instance.GetStuffInfo(recvPrizes[i].reward).value;
						break;
						
					case LANVAREX.InventoryType.CASH:	// jewel
						iconName = "Jewel";
						iconGrade = string.Empty;
						iconGradeStar = string.Empty;
						itemName = DataManager.instance.GetText( 13100081 );
						itemAmount = DataManager.instance.GetStuffInfo(recvPrizes[i].reward).value;
						break;
						
					case LANVAREX.InventoryType.MANDOO:	// mandu
						iconName = "Mandoo";
						iconGrade = string.Empty;
						iconGradeStar = string.Empty;
						itemName = DataManager.instance.GetText( 13100082 );
						itemAmount = DataManager.instance.GetStuffInfo(recvPrizes[i].reward).value;
						break;
						
					case LANVAREX.InventoryType.UP_STONE:
						iconName = "icon_upgradestone";
						iconGrade = string.Empty;
						iconGradeStar = string.Empty;
						itemName = DataManager.instance.GetText( 13100083 );
						itemAmount = DataManager.instance.GetStuffInfo(recvPrizes[i].reward).value;
						break;
						
					case LANVAREX.InventoryType.WEAPON:
						NewMarkController.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);
						
						// itemAmount is still empty when these lookups run; the name lookup passes
						// "0" instead.
						iconName = DataManager.instance.GetWeaponInfo(prizeData.reward, itemAmount).iconName;
						iconGrade = DataManager.instance.GetWeaponInfo(prizeData.reward, itemAmount).grade;
						iconGradeStar = "star_" + DataManager.instance.GetWeaponInfo(prizeData.reward, itemAmount).gradeStar;
						
						itemName = DataManager.instance.GetWeapontxtInfo(DataManager.instance.GetWeaponInfo(prizeData.reward, "0").text4).nameText;
						itemAmount = "1";
						
						break;
						
					case LANVAREX.InventoryType.ARMOR:
						NewMarkController.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);
						
						iconName = DataManager.instance.GetArmorInfo(prizeData.reward, itemAmount).iconName;
						iconGrade = DataManager.instance.GetArmorInfo(prizeData.reward, itemAmount).grade;
						iconGradeStar = "star_" + DataManager.instance.GetArmorInfo(prizeData.reward, itemAmount).gradeStar;
						
						itemName = DataManager.instance.GetArmorTxtInfo(DataManager.instance.GetArmorInfo(prizeData.reward, "0").text5).nameText;
						itemAmount = "1";
						
						break;
						
					case LANVAREX.InventoryType.CARD:
						NewMarkController.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);
						
						iconName = DataManager.instance.GetSkillCardInfo(prizeData.reward, itemAmount).iconName;
						iconGrade = DataManager.instance.GetSkillCardInfo(prizeData.reward, itemAmount).grade;
						iconGradeStar = "star_" + DataManager.instance.GetSkillCardInfo(prizeData.reward, itemAmount).gradeStar;
						
						itemName = DataManager.instance.GetSkillCardTxtInfo(DataManager.instance.GetSkillCardInfo(prizeData.reward, "0").text1).nameText;
						itemAmount = "1";
						
						break;
						
					case LANVAREX.InventoryType.STUFF:
						NewMarkController.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);
						
						iconName = DataManager.instance.GetStuffInfo(prizeData.reward).iconName;
						iconGrade = string.Empty;
						iconGradeStar = string.Empty;
						itemName = DataManager.instance.GetStufftxtInfo(DataManager.instance.GetStuffInfo(prizeData.reward).text1).nameText;
						
						// A stuff prize takes its amount from whichever of the three random reward
						// slots has the same id: the infinity tables in Infinity mode, the cleared
						// stage's entry otherwise. If no slot matches, the amount stays empty.
						int rewardIndex = Convert.ToInt32(prizeData.reward);
						
						if( DataManager.instance.GETGameMode == LANVAREX.GameMode.Infinity )
						{
							if( rewardIndex == DataManager.instance.GetInfinityRandRewardInfo( LANVAREX.InfinityRewardType.Rand1_Reward, rewardIndex ).item1 )
							{
								LANVAREX.InfinityRewardInfo infinityRewardInfo = DataManager.instance.GetInfinityRandRewardInfo( LANVAREX.InfinityRewardType.Rand1_Reward, rewardIndex );
								itemAmount = infinityRewardInfo.rewardAmount1.ToString();
							}
							else if( rewardIndex == DataManager.instance.GetInfinityRandRewardInfo( LANVAREX.InfinityRewardType.Rand2_Reward, rewardIndex ).item2 )
							{
								LANVAREX.InfinityRewardInfo infinityRewardInfo = DataManager.instance.GetInfinityRandRewardInfo( LANVAREX.InfinityRewardType.Rand2_Reward, rewardIndex );
								itemAmount = infinityRewardInfo.rewardAmount2.ToString();
							}
							else if( rewardIndex == DataManager.instance.GetInfinityRandRewardInfo( LANVAREX.InfinityRewardType.Rand3_Reward, rewardIndex ).item3 )
							{
								LANVAREX.InfinityRewardInfo infinityRewardInfo = DataManager.instance.GetInfinityRandRewardInfo( LANVAREX.InfinityRewardType.Rand3_Reward, rewardIndex );
								itemAmount = infinityRewardInfo.rewardAmount3.ToString();
							}
						}
						else
						{
							if( rewardIndex == DataManager.instance.GetStageInfo( clearChapter, clearStage ).Value.randReward1 )
							{
								itemAmount = DataManager.instance.GetStageInfo( clearChapter, clearStage ).Value.randReward1Amount.ToString();
							}
							else if( rewardIndex == DataManager.instance.GetStageInfo( clearChapter, clearStage ).Value.randReward2 )
							{
								itemAmount = DataManager.instance.GetStageInfo( clearChapter, clearStage ).Value.randReward2Amount.ToString();
							}
							else if( rewardIndex == DataManager.instance.GetStageInfo( clearChapter, clearStage ).Value.randReward3 )
							{
								itemAmount = DataManager.instance.GetStageInfo( clearChapter, clearStage ).Value.randReward3Amount.ToString();
							}
						}
						break;

						
					case LANVAREX.InventoryType.B_STUFF_TICKET:
					case LANVAREX.InventoryType.S_STUFF_TICKET:
					case LANVAREX.InventoryType.B_CARD_TICKET:
					case LANVAREX.InventoryType.S_CARD_TICKET:
						{
							LANVAREX.TableStuff stuffInfo = DataManager.instance.GetStuffInfo( recvPrizes[i].reward );
							iconName = stuffInfo.iconName;
							iconGrade = string.Empty;
							iconGradeStar = string.Empty;
							itemName = DataManager.instance.GetStufftxtInfo( stuffInfo.text1 ).nameText;
							itemAmount = stuffInfo.value;
						}
						break;
					}
					
					GameResultItemData itemInfo = new GameResultItemData(inventoryType, iconName, iconGrade, iconGradeStar, itemAmount, itemName);
					rewardItemList.Add(itemInfo);
				}
			}
		}
	}
	
	/// <summary>
	/// Persists stage progress after a Normal or Tutorial result. Chapter stages record the final
	/// clear stage, the star results and the next stage's open flag (index 0) when it is not the
	/// last stage. Chapter 0 instead moves the final clear stage forward, and stage 17000005 jumps
	/// it to 18000001. EventDungeon results and the Experience, Guerrilla and Boss modes write
	/// nothing.
	/// </summary>
	private void StageStarInfoFlush()
	{
		if( InGamePlayManager.instance.GETGameResult == LANVAREX.GameResult.EventDungeon || DataManager.instance.GETGameMode == LANVAREX.GameMode.Experience
			|| DataManager.instance.GETGameMode == LANVAREX.GameMode.Guerrilla || DataManager.instance.GETGameMode == LANVAREX.GameMode.Boss)
			return;
		
		if( DataManager.instance.Chapter > 0 )
		{
			CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, Convert.ToInt32(clearStageIndex));
			
			// The HP mission is checked again before reading the final star results.
			QuestManager.instance.QuestSuccessCheck(LANVAREX.Quest_Type.RemainderHP, InGamePlayManager.instance.GetPlayerInfo.GetHealth);
			
			bool[] isStarResult = QuestManager.instance.ExactCalculation();
			DataManager.instance.StageClearStarAdd( clearStageIndex, isStarResult );
			
			// The next stage is opened by writing its result array with only index 0 set; stars 1
			// to 4 start unset.
			if( Convert.ToInt32(clearStageIndex) < DataManager.instance.GETFinalStageIndex )
			{
				bool[] nextStageStarResult = new bool[]{ true, false, false, false, false };
				int nextPrevIndex = Convert.ToInt32(clearStageIndex) + 1;
				
				DataManager.instance.StageClearStarAdd( nextPrevIndex.ToString(), nextStageStarResult );
			}
		}
		else
		{
			// While the tutorial is not cleared, each chapter 0 stage moves the final clear stage
			// to the next index, and 17000005 also opens 18000001. Once the tutorial is cleared,
			// only 17000005 changes anything.
			if( CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0 )
			{
				if( clearStageIndex == "17000005" )
				{
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, System.Convert.ToInt32("18000001"));
					
					bool[] nextStageStarResult = new bool[]{ true, false, false, false, false };
					DataManager.instance.StageClearStarAdd( "18000001", nextStageStarResult );
				}
				else
				{
					int stage = Convert.ToInt32(clearStageIndex) + 1;
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, stage);
				}
				
			}
			else
			{
				if( clearStageIndex == "17000005" )
				{	
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, System.Convert.ToInt32("18000001"));
				}
			}
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();	
	}
	/// <summary>
	/// If the app quits after the server accepted the result, the progress that ButtonSetting and
	/// the tutorial reward code would write is written here. A cleared tutorial uses
	/// StageStarInfoFlush. Otherwise the latest recorded tutorial save point picks the values: acts
	/// 1 to 3 advance the stage index, act 4 also stores the preset currencies, and act 5 stores
	/// its currencies and opens 18000001.
	/// </summary>
	private void OnApplicationQuit( )
	{
		if( isStageClearConfirm == true )
		{
			if( CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1 )
			{
				StageStarInfoFlush();
			}
			else
			{
				if( TutorialSavePointController.instance.GetSavePointBool( LANVAREX.TutorialKey.Act01_TutorialGameComplete )
					|| TutorialSavePointController.instance.GetSavePointBool( LANVAREX.TutorialKey.Act02_TutorialGameComplete )
					|| TutorialSavePointController.instance.GetSavePointBool( LANVAREX.TutorialKey.Act03_TutorialGameComplete ) )
				{
					int stage = System.Convert.ToInt32(clearStageIndex) + 1;
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, stage);
				}
				else if( TutorialSavePointController.instance.GetSavePointBool( LANVAREX.TutorialKey.Act04_TutorialGameComplete ) )
				{
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMandu, "6" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMoney, "0" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialJewel, "0" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialUpstone, "1" );
					
					int stage = System.Convert.ToInt32(clearStageIndex) + 1;
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, stage);
				}
				else if( TutorialSavePointController.instance.GetSavePointBool( LANVAREX.TutorialKey.Act05_TutorialGameComplete ) )
				{
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMandu, "6" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialMoney, "1000" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialJewel, "5" );
					CustomPlayerPrefs.SetStringData( LANVAREX.TutorialKey.tutorialUpstone, "1" );
					
					CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, System.Convert.ToInt32("18000001"));
					
					bool[] nextStageStarResult = new bool[]{ true, false, false, false, false };
					DataManager.instance.StageClearStarAdd( "18000001", nextStageStarResult );
				}
			}
		}
	}
}

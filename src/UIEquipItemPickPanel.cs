/*
 * Runs a lobby panel for buying equipment and card boosters. Three tabs swap a banner texture and
 * choose which purchase buttons are shown. Each purchase button records a gacha type and a booster
 * code, confirms the price in a popup, and then asks the network layer to buy. The fields
 * currentGachaType and repickButtonName carry that choice from the click handler, through the
 * confirm callback, to GachaCallBack, which opens the matching result panel or an error popup. A
 * rewarded-ad path grants a free stuff booster through its own callbacks. Awake_Init must fill the
 * texture table before TapClicked runs, and closing the panel waits for an inventory refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipItemPickPanel : UIPanelBase
{
	/// <summary>
	/// The first three values double as 0-based indices into the texture name list in Awake_Init,
	/// so their order must match that list. NONE gets no texture entry.
	/// </summary>
	public enum TapType
	{
		TAP_CARD_SPECIAL,
		TAP_CARD_NORMAL,
		TAP_STUFF,
		NONE
	}

	#region Instance GameObject
	public GameObject buttonClose;

	public GameObject button04Parent;

	public GameObject buttonStuffBase;
	public GameObject buttonStuffSpecial;
	public GameObject buttonStuffAdvertising;
	public UILabel stuffAdvertisingLabel;

	public GameObject buttonCardBase;
	public GameObject buttonCardSpecial;

	public GameObject buttonCardMultipleBase;
	public GameObject buttonCardMultipleSpecial;

	public GameObject tapCardSpecial;
	public GameObject tapCardNormal;
	public GameObject tapStuff;

	public UITexture equipPickMainTexture;
	#endregion

	#region Private Property
	/// <summary>
	/// Each pick handler sets this, and GachaCallBack reads it to decide which quest to count and
	/// which result panel to open. It stays NONE until a pick button is pressed.
	/// </summary>
	private LANVAREX.GachaType currentGachaType = LANVAREX.GachaType.NONE;
	/// <summary>
	/// Booster code sent to the server, one of booster_01 to booster_06. Pick handlers set it
	/// before the confirm popup so that GachaOk and MultipleGachaOk can reuse it.
	/// </summary>
	private string repickButtonName = string.Empty;

	/// <summary>
	/// Banner texture for each tab, loaded once in Awake_Init and cleared in OnDestroy.
	/// </summary>
	private Dictionary<TapType, Texture2D> pickUpTextureTable = new Dictionary<TapType, Texture2D>();
	#endregion

	/// <summary>
	/// Key under which Init registers a repick command for this panel with CommandManager.
	/// OnDestroy removes the command by the same key.
	/// </summary>
	public static readonly string RepickCommand = "UIEquipItemPickPanelRepickCommand";

	#region Init
	void OnEnable()
	{
		// Hands this instance to LobbyController on every enable.
		Singleton<LobbyController>.instance.SetEquipItemPickPanelCache(this);

		// The ad cooldown timer runs only after the tutorial is fully cleared. It is restarted
		// with key "1", the same key that StuffAdvertisingClick checks, and it is given the ad
		// button's label and sprite.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
		{
			UnitySingleton<UnityAdsController>.instance.StopTimer();
			UnitySingleton<UnityAdsController>.instance.RunTimer("1", null, stuffAdvertisingLabel, buttonStuffAdvertising.GetComponent<UISprite>(), null);
		}
	}

	void OnDisable()
	{
		// Stops the timer started in OnEnable, under the same tutorial condition.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
		{
			UnitySingleton<UnityAdsController>.instance.StopTimer();
		}
	}

	public override void Awake_Init()
	{
		base.Awake_Init();

		if (pickUpTextureTable == null)
		{
			pickUpTextureTable = new Dictionary<TapType, Texture2D>();
			pickUpTextureTable.Clear();
		}

		// The table is filled only while it is empty, so a second Awake_Init adds no duplicate
		// keys. Dictionary.Add would throw an ArgumentException on a duplicate.
		if (pickUpTextureTable.Count <= 0)
		{
			string[] textureNameArr = { "EquipPick_CardSpecial", "EquipPick_CardNormal", "EquipPick_Stuff" };

			for (int count = 0; count < textureNameArr.Length; ++count)
			{
				Texture2D pickTexture = Singleton<LobbyController>.instance.GetCardFromPath(string.Format("{0}{1}", LANVAREX.NGUIResourcesPath.NGUIEquipPickPath, textureNameArr[count]));
				// The loop index becomes the key: 0 maps EquipPick_CardSpecial to
				// TAP_CARD_SPECIAL, 1 maps EquipPick_CardNormal to TAP_CARD_NORMAL, and 2 maps
				// EquipPick_Stuff to TAP_STUFF.
				TapType type = (TapType)count;

				pickUpTextureTable.Add(type, pickTexture);
			}

		}

		// Resets the purchase state and sets the background alpha back to 1, after
		// UserInventoryListCallBack lowered it to 0.6 on close. The panel then opens on the
		// special card tab.
		currentGachaType = LANVAREX.GachaType.NONE;
		baseBgAlpha = 1.0f;
		TapClicked(TapType.TAP_CARD_SPECIAL);
	}

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(buttonClose).onClick = CloseEvent;
		UIEventListener.Get(buttonStuffBase).onClick = StuffBasePick;
		UIEventListener.Get(buttonStuffSpecial).onClick = StuffSpecialPick;
		UIEventListener.Get(buttonCardBase).onClick = CardBasePick;
		UIEventListener.Get(buttonCardSpecial).onClick = CardSpecialPick;
		UIEventListener.Get(buttonCardMultipleBase).onClick = CardMultipleNormalPick;
		UIEventListener.Get(buttonCardMultipleSpecial).onClick = CardMultipleSpecialPick;
		UIEventListener.Get(buttonStuffAdvertising).onClick = StuffAdvertisingClick;
		UIEventListener.Get(tapCardSpecial).onClick = ClickedSpecialCard;
		UIEventListener.Get(tapCardNormal).onClick = ClickedNormalCard;
		UIEventListener.Get(tapStuff).onClick = ClickedStuff;

		// Exposes this panel to other code through RepickCommand.
		Singleton<CommandManager>.instance.Add(RepickCommand, new UIEquipItemPickPanelRepickCommand(this));

		// While the tutorial is unfinished, advances the tutorial finger pointer.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
		}
	}
	#endregion

	#region Event Handler
	private void ClickedSpecialCard(GameObject go)
	{
		TapClicked(TapType.TAP_CARD_SPECIAL);
	}

	private void ClickedNormalCard(GameObject go)
	{
		TapClicked(TapType.TAP_CARD_NORMAL);
	}

	private void ClickedStuff(GameObject go)
	{
		TapClicked(TapType.TAP_STUFF);
	}

	/// <summary>
	/// tapType must be one of the three tabs, because NONE has no texture entry and the indexer
	/// below would throw KeyNotFoundException. The chosen tab's own tap button is hidden while the
	/// other two stay visible, which marks the selection.
	/// </summary>
	public void TapClicked(TapType tapType)
	{
		// Each pass assigns a texture and hides the object, so after the loop the object is hidden
		// whatever the table holds. The selected texture is set right after.
		foreach (var key in pickUpTextureTable.Keys)
		{
			equipPickMainTexture.mainTexture = pickUpTextureTable[key];
			equipPickMainTexture.gameObject.SetActive(false);
		}

		equipPickMainTexture.mainTexture = pickUpTextureTable[tapType];
		equipPickMainTexture.gameObject.SetActive(true);

		switch (tapType)
		{
			// The special card tab shows only the single and multiple special card buttons.
			case TapType.TAP_CARD_SPECIAL:
				tapCardSpecial.SetActive(false);
				tapCardNormal.SetActive(true);
				tapStuff.SetActive(true);

				buttonCardSpecial.SetActive(true);
				buttonCardBase.SetActive(false);
				buttonStuffSpecial.SetActive(false);
				buttonStuffBase.SetActive(false);
				buttonStuffAdvertising.SetActive(false);
				stuffAdvertisingLabel.gameObject.SetActive(false);
				buttonCardMultipleBase.SetActive(false);
				buttonCardMultipleSpecial.SetActive(true);

				break;
			// The normal card tab shows only the single and multiple base card buttons.
			case TapType.TAP_CARD_NORMAL:
				tapCardSpecial.SetActive(true);
				tapCardNormal.SetActive(false);
				tapStuff.SetActive(true);


				buttonCardSpecial.SetActive(false);
				buttonCardBase.SetActive(true);
				buttonStuffSpecial.SetActive(false);
				buttonStuffBase.SetActive(false);
				buttonStuffAdvertising.SetActive(false);
				stuffAdvertisingLabel.gameObject.SetActive(false);
				buttonCardMultipleBase.SetActive(true);
				buttonCardMultipleSpecial.SetActive(false);

				break;
			// The stuff tab shows both stuff buttons plus the ad button and its countdown label,
			// and hides all card buttons.
			case TapType.TAP_STUFF:
				tapCardSpecial.SetActive(true);
				tapCardNormal.SetActive(true);
				tapStuff.SetActive(false);

				buttonCardSpecial.SetActive(false);
				buttonCardBase.SetActive(false);
				buttonStuffSpecial.SetActive(true);
				buttonStuffBase.SetActive(true);
				buttonStuffAdvertising.SetActive(true);
				stuffAdvertisingLabel.gameObject.SetActive(true);
				buttonCardMultipleBase.SetActive(false);
				buttonCardMultipleSpecial.SetActive(false);

				break;
		}
	}

	/// <summary>
	/// The body is empty and does not call the base method, so the base close behaviour never runs
	/// here. Closing goes through CloseEvent instead.
	/// </summary>
	protected override void PopupClose(GameObject go)
	{
	}

	/// <summary>
	/// Maps the gacha type to its booster code and buys again without a confirm popup. Only the two
	/// multiple types use UserMultipleGacha. currentGachaType is not changed here, so GachaCallBack
	/// handles the result by the type last set from a pick button. A type not in the switch keeps
	/// the previous booster code.
	/// </summary>
	public void Repick(LANVAREX.GachaType type)
	{
		switch (type)
		{
			case LANVAREX.GachaType.STUFF_BASE:
				repickButtonName = "booster_01";
				break;
			case LANVAREX.GachaType.STUFF_SPECIAL:
				repickButtonName = "booster_02";
				break;
			case LANVAREX.GachaType.CARD_BASE:
				repickButtonName = "booster_03";
				break;
			case LANVAREX.GachaType.CARD_SPECIAL:
				repickButtonName = "booster_04";
				break;
			case LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK:
				repickButtonName = "booster_05";
				break;
			case LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK:
				repickButtonName = "booster_06";
				break;
		}

		if (type == LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK || type == LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK)
		{
			Singleton<NetworkTableController>.instance.UserMultipleGacha(repickButtonName, GachaCallBack);
		}
		else
		{
			Singleton<NetworkTableController>.instance.UserGacha(repickButtonName, GachaCallBack);
		}
	}

	/// <summary>
	/// Confirms a base stuff purchase with a two-button popup priced in gold. The purchase starts
	/// only through GachaOk.
	/// </summary>
	private void StuffBasePick(GameObject go)
	{
		currentGachaType = LANVAREX.GachaType.STUFF_BASE;
		repickButtonName = "booster_01";

		LANVAREX.TableGacha gachaRow = UnitySingleton<DataManager>.instance.GetGachaTableInfo(repickButtonName);
		// A price of 0 falls back to money. For example, price 0 with money 500 shows 500, while
		// price 30 shows 30 whatever money holds.
		int price = gachaRow.price == 0 ? gachaRow.money : gachaRow.price;

		UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GachaOk, null, 13100058, 13000204, "image_gold", price.ToString());
	}

	private void StuffSpecialPick(GameObject go)
	{
		currentGachaType = LANVAREX.GachaType.STUFF_SPECIAL;

		repickButtonName = "booster_02";

		// Special stuff uses its own popup panel with three description lines. If the panel is not
		// shown or is of another type, nothing more happens, though currentGachaType and
		// repickButtonName are already set.
		var resultPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_GACHA_SPECIAL_STUFF_PANEL, false) as UIPanelBase;
		if (resultPanel)
		{
			var pickPanel = (resultPanel as UIGachaSpecialStuffPopupPanel);
			if (pickPanel)
			{
				string[] desc = {
										UnitySingleton<DataManager>.instance.GetText(13000205),
										UnitySingleton<DataManager>.instance.GetText(13001438),
										UnitySingleton<DataManager>.instance.GetText(13001439)
							   };

				LANVAREX.TableGacha gachaRow = UnitySingleton<DataManager>.instance.GetGachaTableInfo(repickButtonName);
				// Same price fallback as in StuffBasePick.
				int price = gachaRow.price == 0 ? gachaRow.money : gachaRow.price;

				pickPanel.SetData(UnitySingleton<DataManager>.instance.GetText(13100058), desc, "image_gold", price.ToString(), GachaOk, GachaCancel);
			}
		}
	}

	private void StuffAdvertisingClick(GameObject go)
	{
		// The player gets the ad offer only when the wait for key "1" is complete. Otherwise a
		// single-button popup formats the remaining time from GetCurrentTime into its text.
		if (UnitySingleton<UnityAdsController>.instance.GetAdsWaitComplete("1"))
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, AdvertisingOk, AdvertisingCancel, 13001517, 13001518, string.Empty, string.Empty);
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13001520), UnitySingleton<UnityAdsController>.instance.GetCurrentTime()), string.Empty, string.Empty);
		}
	}

	private void AdvertisingOk(GameObject go)
	{
		UnitySingleton<UnityAdsController>.instance.ShowAdvertising(AdvertisingComplete);
	}

	private void AdvertisingCancel(GameObject go)
	{

	}

	/// <summary>
	/// Time scale is restored to 1 before the result is handled. FINISHED claims the free booster
	/// from the server, and each other listed outcome shows the same single-button popup.
	/// </summary>
	private void AdvertisingComplete(AdsCallBackType isResult)
	{
		Time.timeScale = 1.0f;

		switch (isResult)
		{
			case AdsCallBackType.FINISHED:
				Singleton<NetworkTableController>.instance.AdsFreeBuyBooster(AdvertisingCallBack);
				break;
			case AdsCallBackType.NOFINISHED:
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001521, string.Empty, string.Empty);
				break;
			case AdsCallBackType.READYING:
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001521, string.Empty, string.Empty);
				break;
			case AdsCallBackType.SHOWING:
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001521, string.Empty, string.Empty);
				break;
		}
	}

	private void AdvertisingCallBack(string ret_code, string data)
	{
		// On success the ad cooldown restarts, a quest count advances, and the equipment result
		// panel opens with SetExternalCall(true). The paid path in GachaCallBack passes false
		// instead.
		if (ret_code == "RET_OK")
		{
			UnitySingleton<UnityAdsController>.instance.StopTimer();
			UnitySingleton<UnityAdsController>.instance.RunTimer("1", null, stuffAdvertisingLabel, buttonStuffAdvertising.GetComponent<UISprite>(), null);

			UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000021, 1);

			var resultPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.EQUOPPICKRESULT_PANEL, false) as UIEquipItemPickResultPanel;
			if (resultPanel)
			{
				// The free ad booster is treated as STUFF_BASE and overwrites whatever pick was
				// last chosen.
				currentGachaType=LANVAREX.GachaType.STUFF_BASE;
				resultPanel.SetQuality(currentGachaType);
				resultPanel.SetGachaType(currentGachaType);
				resultPanel.SetExternalCall(true);
			}
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13001520), UnitySingleton<UnityAdsController>.instance.GetCurrentTime()), string.Empty, string.Empty);
		}
	}

	private void AdsOk(GameObject go)
	{

	}

	/// <summary>
	/// Base card purchase: a jewel-priced confirm popup, then GachaOk.
	/// </summary>
	private void CardBasePick(GameObject go)
	{
		currentGachaType = LANVAREX.GachaType.CARD_BASE;
		repickButtonName = "booster_03";

		LANVAREX.TableGacha gachaRow = UnitySingleton<DataManager>.instance.GetGachaTableInfo(repickButtonName);
		int price = gachaRow.price == 0 ? gachaRow.money : gachaRow.price;

		UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GachaOk, null, 13100058, 13000206, "image_jewel", price.ToString());
	}

	private void CardSpecialPick(GameObject go)
	{
		currentGachaType = LANVAREX.GachaType.CARD_SPECIAL;

		repickButtonName = "booster_04";

		// Same flow as StuffSpecialPick but with the special card popup. Afterwards the tutorial
		// pointer advances whether or not the popup was shown.
		var resultPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_GACHA_SPECIAL_CARD_PANEL, false) as UIPanelBase;
		if (resultPanel)
		{
			var pickPanel = (resultPanel as UIGachaSpecialCardPopupPanel);

			if (pickPanel)
			{
				string[] desc = {
										UnitySingleton<DataManager>.instance.GetText(13000207),
										UnitySingleton<DataManager>.instance.GetText(13001436),
										UnitySingleton<DataManager>.instance.GetText(13001437)
				};

				LANVAREX.TableGacha gachaRow = UnitySingleton<DataManager>.instance.GetGachaTableInfo(repickButtonName);
				int price = gachaRow.price == 0 ? gachaRow.money : gachaRow.price;

				pickPanel.SetData(UnitySingleton<DataManager>.instance.GetText(13100058), desc, "image_jewel", price.ToString(), GachaOk, GachaCancel);
			}
		}

		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
		}
	}

	private void GachaOk(GameObject go)
	{
		// Marks the lobby as in a gacha before the request is sent. GachaCallBack clears the flag
		// only on failure. During the tutorial the tutorial panel is hidden first. This handler
		// always sends the single-pick request.
		Singleton<LobbyController>.instance.GETIsGachaState = true;

		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			Singleton<LobbyController>.instance.GETTutorialPanel.gameObject.SetActive(false);
		}

		Singleton<NetworkTableController>.instance.UserGacha(repickButtonName, GachaCallBack);
	}

	private void CardMultipleNormalPick(GameObject go)
	{
		// Like CardBasePick, but the confirm popup leads to MultipleGachaOk.
		currentGachaType = LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK;
		repickButtonName = "booster_05";

		LANVAREX.TableGacha gachaRow = UnitySingleton<DataManager>.instance.GetGachaTableInfo(repickButtonName);
		int price = gachaRow.price == 0 ? gachaRow.money : gachaRow.price;

		UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, MultipleGachaOk, null, 13100058, 13000206, "image_jewel", price.ToString());
	}

	private void CardMultipleSpecialPick(GameObject go)
	{
		// Reuses the special card popup and description texts of CardSpecialPick. Only the booster
		// code and the OK handler differ.
		currentGachaType = LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK;

		repickButtonName = "booster_06";

		var resultPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_GACHA_SPECIAL_CARD_PANEL, false) as UIPanelBase;

		if (resultPanel)
		{
			var pickPanel = (resultPanel as UIGachaSpecialCardPopupPanel);

			if (pickPanel)
			{
				string[] desc = {
										UnitySingleton<DataManager>.instance.GetText(13000207),
										UnitySingleton<DataManager>.instance.GetText(13001436),
										UnitySingleton<DataManager>.instance.GetText(13001437)
				};

				LANVAREX.TableGacha gachaRow = UnitySingleton<DataManager>.instance.GetGachaTableInfo(repickButtonName);
				int price = gachaRow.price == 0 ? gachaRow.money : gachaRow.price;

				pickPanel.SetData(UnitySingleton<DataManager>.instance.GetText(13100058), desc, "image_jewel", price.ToString(), MultipleGachaOk, GachaCancel);
			}
		}

	}

	private void MultipleGachaOk(GameObject go)
	{
		// Multiple-pick counterpart of GachaOk, without the tutorial step.
		Singleton<LobbyController>.instance.GETIsGachaState = true;

		Singleton<NetworkTableController>.instance.UserMultipleGacha(repickButtonName, GachaCallBack);
	}

	private void GachaCancel(GameObject go)
	{

	}

	/// <summary>
	/// Shared result handler for every paid pick and for Repick. On success it branches on
	/// currentGachaType, not on the booster code that was sent.
	/// </summary>
	private void GachaCallBack(string ret_code, string data)
	{
		if (ret_code == "RET_OK")
		{
			// During the tutorial, a successful pick saves the card gacha tutorial point and
			// writes fixed goods values.
			if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.Act06_TutorialCardGachaComplete, true);

				if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
				{
					CustomPlayerPrefs.SetStringData(LANVAREX.TutorialKey.tutorialUpstone, "0");
					Singleton<LobbyController>.instance.SetGoodsFlushInfo("0", "0", "6", "1");
				}
			}

			switch (currentGachaType)
			{
				case LANVAREX.GachaType.STUFF_BASE:
				case LANVAREX.GachaType.STUFF_SPECIAL:

					if (currentGachaType == LANVAREX.GachaType.STUFF_BASE)
					{
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000021, 1);
					}
					else if (currentGachaType == LANVAREX.GachaType.STUFF_SPECIAL)
					{
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000020, 1);
					}

					// Stuff picks open the equipment result panel with SetExternalCall(false).
					var resultPopupPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.EQUOPPICKRESULT_PANEL, false) as UIEquipItemPickResultPanel;
					if (resultPopupPanel)
					{
						resultPopupPanel.SetQuality(currentGachaType);
						resultPopupPanel.SetGachaType(currentGachaType);
						resultPopupPanel.SetExternalCall(false);
					}

					break;
				case LANVAREX.GachaType.CARD_BASE:
				case LANVAREX.GachaType.CARD_SPECIAL:

					
					if (currentGachaType == LANVAREX.GachaType.CARD_BASE)
					{
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000022, 1);
					}
					else if (currentGachaType == LANVAREX.GachaType.CARD_SPECIAL)
					{
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000023, 1);
					}

					// Single card picks open the card result panel in REPICK mode and reset it.
					var result = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CARDPICKRESUTL_PANEL, false) as UICardResultPanel;
					if (result)
					{
						result.SetGachaType(currentGachaType);

						result.SetExternalCall(LANVAREX.GachaButtonType.REPICK);
						result.Reset();
					}
					break;
				case LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK:
				case LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK:
					if (currentGachaType == LANVAREX.GachaType.CARD_BASE_MULTIPLEPICK)
					{
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000022, 1);
					}
					else if (currentGachaType == LANVAREX.GachaType.CARD_SPECIAL_MULTIPLEPICK)
					{
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000023, 1);
					}

					UICardResultPanel multiCardResult = null;

					// Multiple picks reuse the card result panel when it is already active, and
					// call ShowPanel only when it is not.
					var isPanelActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CARDPICKRESUTL_PANEL);

					if (isPanelActive)
					{
						multiCardResult = isPanelActive.GetComponent<UICardResultPanel>();
					}
					else
					{
						multiCardResult = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CARDPICKRESUTL_PANEL, false) as UICardResultPanel;
					}

					// The count passed is one less than the booster log length, so a log of 10
					// entries gives 9.
					multiCardResult.SetMultipleGachaCount(UnitySingleton<NetworkTableHelper>.instance.GetMultiBoosterLog().booster_log.Length - 1);
					multiCardResult.SetGachaType(currentGachaType);
					multiCardResult.SetExternalCall(LANVAREX.GachaButtonType.REMAINDER_REPICK);
					multiCardResult.Reset();

					break;
			}
		}
		else
		{
			// On failure the gacha flag is cleared and the error text is matched by substring, in
			// order. The first match shows its popup and returns. An error that matches none of
			// the four checks shows nothing.
			Singleton<LobbyController>.instance.GETIsGachaState = false;

			if (data.Contains("E_NOT_BOOSTER_CODE"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13000106, string.Empty, string.Empty);
				return;
			}

			if (data.Contains("E_CASH_LACK"))
			{
				// A cash shortage offers the jewel shop, and a money shortage offers the money
				// shop.
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk, GoCashShopCancel, 13100100, 13005102, string.Empty, string.Empty);
				return;
			}

			if (data.Contains("E_MONEY_LACK"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCashShopCancel, 13000054, 13000013, string.Empty, string.Empty);
				return;
			}

			if (data.Contains("E_MAX_INVEN"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13000108, string.Empty, string.Empty);
				return;
			}
		}
	}

	private void Ok(GameObject go)
	{

	}

	private void GoMoneyCashShopOk(GameObject go)
	{
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.MONEY, false);
	}

	private void GoJewelCashShopOk(GameObject go)
	{
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, false);
	}

	private void GoCashShopCancel(GameObject go)
	{

	}
	#endregion

	#region Destroy Process
	public override void OnDestroy()
	{
		// Removes the command registered in Init and drops the texture references before base
		// cleanup.
		Singleton<CommandManager>.instance.Remove(RepickCommand);

		if (pickUpTextureTable != null && pickUpTextureTable.Count > 0)
		{
			pickUpTextureTable.Clear();
		}

		base.OnDestroy();
	}
	#endregion

	private void CloseEvent(GameObject go)
	{
		// Closing first refreshes the inventory. The panel hides only when that request succeeds,
		// so on failure it stays open.
		Singleton<NetworkTableController>.instance.UserInventoryList(UserInventoryListCallBack);
	}

	private void UserInventoryListCallBack(string ret_code, string data)
	{
		if (ret_code == "RET_OK")
		{
			// Lowers the background alpha that Awake_Init sets back to 1. It then flags the
			// inventory as new and has the lobby refresh its new marks through a command.
			baseBgAlpha = 0.6f;
			gameObject.SetActive(false);

			UnitySingleton<NewMarkController>.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);
			Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);

			if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
			}
		}
	}
}

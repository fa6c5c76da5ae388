/*
 * Runs the character purchase and selection panel. OnEnable hides the panel, fills its captions,
 * loads the stat booster and starts ThumLorrovioSwitch, which downloads an XML switch file. When
 * that file arrives, LorrovioSwitchCallBack reveals the panel, builds and lays out the character
 * buttons, and preselects a character. Button clicks go through CharacterButtonClickEvent into
 * UpdateCharcterInfo, which stores the choice in SelectCharacterType and
 * selectedButtonCharacterID. Those two fields drive the buy flow, the info panel, experience play
 * and the server character change that runs when the panel closes. Init must run first so that the
 * click handlers and the change command are registered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LANVAREX;
using NetworkPacketProtocol;
using System.Xml;

/// <summary>
/// Buying, experience play, the info panel and the close-time character change all read
/// SelectCharacterType and selectedButtonCharacterID. UpdateCharcterInfo(string) sets both, so a
/// selection has to happen before those flows can act on the intended character.
/// </summary>
public class UIBuyCharacterPanel : UIPanelBase
{
    #region "UI인터페이스 관련 변수 선언"
    public UILabel characterInfo;
    public UILabel characterName;
    public UILabel characterLevel;
    /// <summary>
    /// UpdateCharcterInfo writes indices 0 to 2, one label per status value, so the array needs at
    /// least three entries.
    /// </summary>
    public UILabel[] stateLabels;
    public UISprite charIllustration;
    public UIButton BuyButton;
    public UIButton MoreButton;
    public GameObject characterExperienceButton;
    /// <summary>
    /// Each button's GameObject name is a character ID string that is looked up in the network
    /// tables. CharacterBuyCallBack also reaches buttons by fixed index, and LorrovioSwitchCallBack
    /// treats the last entry as the switchable one.
    /// </summary>
    public GameObject[] characterButtons;
	#endregion
	
    #region "비헤이비어 관련 변수 선언"
	/// <summary>
	/// Stays PlayerCharacterType.None until the first selection. ExperienceOk copies it into the
	/// experience choice only when it is not None.
	/// </summary>
	PlayerCharacterType SelectCharacterType;
    string selectedButtonCharacterID;
    UIPanelBase characterInfoPanel;
    /// <summary>
    /// Replaced only when UserCharacterChange gets a non-null action, and invoked after every
    /// successful change. It is never cleared, so a later change made without an action runs the
    /// stored one again.
    /// </summary>
    Action characterChangedAction;
    /// <summary>
    /// Key under which Init registers the change-character command with the CommandManager.
    /// </summary>
    public static string characterChange = "characterChange";
    public GameObject closeButton;
    #endregion

    public UILabel labelAttack;
    public UILabel labelHealth;
    public UILabel labelSp;
    public UILabel characterBuyButtonName;
    public UILabel characterInfoButtonName;

    /// <summary>
    /// Set by ExperienceOk so that OnDisable and CloseButtonClick leave the game mode at
    /// Experience. Otherwise those two handlers reset it to Normal.
    /// </summary>
    bool isClosedFromExperience = false;
    
    private ThumLorrovioSwitch     thumLorrovioSwitch;
    /// <summary>
    /// Holds "On" or "Off" after LorrovioSwitchCallBack, taken from the lobby's evening event
    /// check. CharacterButtonClickEvent shows the temporary buff images for 3040001 only when it is
    /// "On".
    /// </summary>
    private string               lorrovioTempSwitchState = string.Empty;
    public GameObject            lorrovioTempBuffImagesRoot;
    public GameObject            lorrovioTempBuffUpgrade;
    public GameObject            lorrovioTempBuffExp;

    public UILabel               characterBoosterLabel;
    /// <summary>
    /// Fetched on every OnEnable. When its char_id is set, the matching button gets a mark, the
    /// booster label names that character, and one of its stats gets an arrow.
    /// </summary>
    private CCharacterBooster    characterBooster;
    
    static Dictionary<string, int> pl;

    void OnEnable()
    {
        // The captions are refilled from the text table each time the panel is enabled.
        UnitySingleton<DataManager>.instance.SetText(labelAttack, 13000231);
        UnitySingleton<DataManager>.instance.SetText(labelHealth, 13000232);
        UnitySingleton<DataManager>.instance.SetText(labelSp, 13000233);
        UnitySingleton<DataManager>.instance.SetText(characterBuyButtonName, 13000234);
        UnitySingleton<DataManager>.instance.SetText(characterInfoButtonName, 13001321);
        
        #region "초이스 캐릭터 염두해둔 이벤트 관련 코드"
        // Reuses the switch helper already on this object or adds one, so repeated enables do not
        // stack components.
        thumLorrovioSwitch = GetComponent<ThumLorrovioSwitch>();
        
        if (thumLorrovioSwitch == null)
        {
            thumLorrovioSwitch = gameObject.AddComponent<ThumLorrovioSwitch>();
        }

        // The panel stays invisible until the switch file has been fetched and
        // LorrovioSwitchCallBack has run. On a download error it stays hidden until the retry
        // succeeds.
        GetComponent<UIPanel>().alpha = 0f;
        // The coroutine yields on the download before calling back, so characterBooster, assigned
        // below in this same call, is already set when LorrovioSwitchCallBack reads it.
        thumLorrovioSwitch.RequestLorrovioSwitchState(this);
        #endregion
        
        #region "캐릭터 스탯 추가 패치 관련 코드"
        characterBooster = UnitySingleton<NetworkTableHelper>.instance.GetCharacterBooster();
        #endregion
    }

    #region "초이스캐릭터 관련 스위치 상태에 따른 캐릭터 버튼에 대한 처리"
    /// <summary>
    /// switchState is the SwitchState text from the downloaded XML, or empty when no row was found.
    /// This call rebuilds the whole character row on every enable.
    /// </summary>
    public void LorrovioSwitchCallBack(string switchState)
    {
        var _firstCharID = string.Empty;
        for (int i = 0; i < characterButtons.Length; i++)
        {
            UICharacterBtn btn = characterButtons[i].GetComponent<UICharacterBtn>();
            // A button is initialized as owned when the user's table has an entry for its name,
            // otherwise as not owned. Both cases use CharacterButtonClickEvent as the click
            // handler.
            CUserCharList chardata = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(characterButtons[i].name);

            if (chardata != null)
            {
                btn.Init(chardata.char_id, CharacterButtonClickEvent, true);
                // use_chk "1" marks the character currently in use. That button is auto-selected
                // and its ID kept for the booster label. If several entries had "1", the last one
                // in button order wins.
                if (chardata.use_chk == "1")
                {
                    _firstCharID = characterButtons[i].name;
                    // FirstSelect is started through Invoke with zero delay instead of being
                    // called directly.
                    btn.GetComponent<UICharacterBtn>().Invoke("FirstSelect", 0);
                }
            }
            else
            {
                btn.Init(characterButtons[i].name, CharacterButtonClickEvent, false);
            }
            
            // Without a booster char_id, the mark is cleared on every button.
            if (characterBooster != null && characterBooster.char_id != null)
            {
                if (characterButtons[i].name == characterBooster.char_id)
                {
                    btn.SetFeelMark(true);
                }
                else
                {
                    btn.SetFeelMark(false);
                }
            }
            else
            {
                btn.SetFeelMark(false);
            }
        }

        // The booster label follows the in-use character. When there is no booster at all, the
        // label keeps whatever state it had.
        if (characterBooster != null && characterBooster.char_id != null)
        {
            if (_firstCharID == characterBooster.char_id)
            {
                characterBoosterLabel.gameObject.SetActive(true);
                characterBoosterLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001572), UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(_firstCharID));
            }
            else
            {
                characterBoosterLabel.gameObject.SetActive(false);
            }
        }
        
        try
        {
            // Only the exact string "On" shows the last button. Any other value, including an
            // empty state, hides it.
            if (switchState == "On")
            {
                characterButtons[characterButtons.Length - 1].gameObject.SetActive(true);
            }
            else
            {
                characterButtons[characterButtons.Length - 1].gameObject.SetActive(false);
            }

            // The lobby's event checks decide both the buff images and the state string that later
            // clicks read. Any exception in this block is caught and ignored, so the layout below
            // still runs.
            if (Singleton<LobbyController>.instance.LorrovioEventConfirm(DataKey.LorrovioEvening))
            {
                lorrovioTempSwitchState = "On";
                lorrovioTempBuffImagesRoot.SetActive(true);

                if (Singleton<LobbyController>.instance.LorrovioEventConfirm(DataKey.LorrovioThumEventEquipUpgrade))
                {
                    lorrovioTempBuffUpgrade.SetActive(true);
                }
                else
                {
                    lorrovioTempBuffUpgrade.SetActive(false);
                }

                if (Singleton<LobbyController>.instance.LorrovioEventConfirm(DataKey.LorrovioThumEventExp))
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
                lorrovioTempSwitchState = "Off";
                lorrovioTempBuffImagesRoot.SetActive(false);
            }
        }
        catch
        {
        }

        // Counts the visible buttons so the row can be centred on how many are actually shown.
        int n = 0;
        for (int i = 0; i < characterButtons.Length; i++)
        {
            if (characterButtons[i].activeSelf)
                ++n;
        }

        // Centres the first n buttons with 82-unit spacing at height -205. For example, with n =
        // 4, characterMarginX = 328 and addPosition = -164 + 41 = -123, giving x = -123, -41, 41,
        // 123. Only indices 0 to n-1 are moved, so a hidden last button keeps its old position.
        int characterMarginX = 82 * n;

        int addPosition = -(characterMarginX / 2);
        addPosition += 41;
        for (int i = 0; i < n; i++)
        {
            float offset = addPosition + (82 * i);
            characterButtons[i].transform.localPosition = Vector3.right * offset + Vector3.up * -205f;
        }

        // In experience mode the character stored for experience play is reselected instead of the
        // one in use.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
        {
            string characterID = Singleton<PlayerAccountManager>.instance.SelectCharacterID(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar);
            UICharacterBtn btn = null;
            
            for (int i = 0; i < characterButtons.Length; i++)
            {
                if (characterButtons[i].name == characterID)
                {
                    btn = characterButtons[i].GetComponent<UICharacterBtn>();
                    break;
                }
            }
            
            if (btn != null)
            {
                btn.GetComponent<UICharacterBtn>().Invoke("FirstSelect", 0);
            }

            if (UnitySingleton<DataManager>.instance.resultButtonState == DataManager.SelectResultButtonState.GoCharShop)
            {
                // The flag is reset before ExperienceOk runs, so a later enable does not repeat
                // the transition.
                UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.None;
                ExperienceOk(null);
            }
        }
        else
        {
            // Outside experience mode, a saved preference flag selects 3040001, but only while the
            // user does not own that character. The flag is cleared first so this happens once.
            string characterID = "3040001";
            if (CustomPlayerPrefs.GetBoolData("CharacterBuyLorrovioSelectConfirm") 
                && !UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck(characterID))
            {
                CustomPlayerPrefs.SetBool("CharacterBuyLorrovioSelectConfirm", false);
                UICharacterBtn btn = null;
                
                for (int i = 0; i < characterButtons.Length; i++)
                {
                    if (characterButtons[i].name == characterID)
                    {
                        btn = characterButtons[i].GetComponent<UICharacterBtn>();
                        break;
                    }
                }

                if (btn != null)
                {
                    btn.GetComponent<UICharacterBtn>().Invoke("FirstSelect", 0);
                }
            }
        }
    }
    #endregion
    
    /// <summary>
    /// In experience mode, closing without having started an experience reverts the mode to Normal.
    /// In any other mode, disabling calls CloseEvent, which asks the server to switch the user's
    /// character to the current selection.
    /// </summary>
    void OnDisable()
    {
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
        {
            if (isClosedFromExperience == false)
            {
                UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Normal;
            }
        }
        else
        {
            CloseEvent();
        }
    }

    /// <summary>
    /// The override has an empty body and does not call the base, so no close handling runs for
    /// this panel here.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
    }

	#region "초기화"
    /// <summary>
    /// Registers the change command and wires the click handlers. Each button reference is optional
    /// and skipped when unassigned.
    /// </summary>
    public override void Init()
    {
        base.Init();

        Singleton<CommandManager>.instance.Add(characterChange, new UIBuyCharacterChangeCharacter(this));
        
        if (BuyButton != null)
        {
            UIEventListener.SetOnClickEvent(BuyButton.gameObject, BuyEvent);
        }

        if (MoreButton != null)
        {
            UIEventListener.SetOnClickEvent(MoreButton.gameObject, CharacterInfo);
        }

        if (closeButton != null)
        {
            UIEventListener.SetOnClickEvent(closeButton, CloseButtonClick);
        }

        if (characterExperienceButton != null)
        {
            UIEventListener.SetOnClickEvent(characterExperienceButton, ExperienceButtonClicked);
        }
    }
    #endregion // 초기화

    #region VoidDelegates
    /// <summary>
    /// Shows a two-button confirmation naming the selected character. Only the confirm button runs
    /// ExperienceOk, and cancel does nothing.
    /// </summary>
    void ExperienceButtonClicked(GameObject go)
    {
        string characterID = Singleton<PlayerAccountManager>.instance.SelectCharacterID(SelectCharacterType);
        string characterHanName = UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(characterID);
        
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE,
                                                        this.ExperienceOk,
                                                        null,
                                                        UnitySingleton<DataManager>.instance.GetText(13001536),
                                                        string.Format(UnitySingleton<DataManager>.instance.GetText(13001535), characterHanName));
    }

    void ExperienceOk(GameObject go)
    {
        // Set first so that OnDisable and CloseButtonClick keep the mode at Experience when the
        // panel goes away.
        this.isClosedFromExperience = true;
        UnitySingleton<AudioManager>.instance.StopBGM();
        UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Experience;
        
        // When reached from LorrovioSwitchCallBack before any selection, the type is None, so the
        // previously stored experience character is kept.
        if (SelectCharacterType != PlayerCharacterType.None)
        {
            Singleton<PlayerAccountManager>.instance.ExperienceSelectChar = SelectCharacterType;
        }
        
        // Experience play is always started at chapter 1, stage 5.
        UnitySingleton<DataManager>.instance.Chapter = 1;
        UnitySingleton<DataManager>.instance.Stage = 5;
        
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_EXPERIENCE);
    }

    void CharacterButtonClickEvent(GameObject go)
    {
        // The experience button is hidden for 3010001 and for any owned character, so only unowned
        // characters other than 3010001 can be tried.
        if (go.name == "3010001" || UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck(go.name))
        {
            characterExperienceButton.gameObject.SetActive(false);
        }
        else
        {
            characterExperienceButton.gameObject.SetActive(true);
        }
        
        // Only 3040001 can show the temporary buff images, and only while lorrovioTempSwitchState
        // is "On". The other three listed IDs hide them, and an unlisted ID leaves them unchanged.
        switch (go.name)
        {
            case "3010001":
                lorrovioTempBuffImagesRoot.SetActive(false);
                break;

            case "3020001":
                lorrovioTempBuffImagesRoot.SetActive(false);
                break;

            case "3030001":
                lorrovioTempBuffImagesRoot.SetActive(false);
                break;

            case "3040001":
                if (lorrovioTempSwitchState == "On")
                {
                    lorrovioTempBuffImagesRoot.SetActive(true);
                }
                else
                {
                    lorrovioTempBuffImagesRoot.SetActive(false);
                }
                break;
        }

        // Same booster-label rule as in LorrovioSwitchCallBack, applied to the clicked button
        // instead of the in-use character.
        if (characterBooster != null && characterBooster.char_id != null)
        {
            if (go != null && go.name == characterBooster.char_id)
            {
                characterBoosterLabel.gameObject.SetActive(true);
                characterBoosterLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001572), UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(go.name));
            }
            else
            {
                characterBoosterLabel.gameObject.SetActive(false);
            }
        }
        
        this.UpdateCharcterInfo(go.name);
    }

    /// <summary>
    /// Converts the ID to a character type through its English name, stores the selection and the
    /// account's character ID, then refreshes the display.
    /// </summary>
    void UpdateCharcterInfo(string selectedCharacterID)
    {
        PlayerCharacterType characterType = UtilManager.StringToEnum<PlayerCharacterType>(UnitySingleton<NetworkTableHelper>.instance.GetCharacterEnglishName(selectedCharacterID));

        // Returns without a refresh when the same type is clicked again while the user does not
        // own the currently selected character. Repeated clicks on an owned character still
        // refresh.
        if (SelectCharacterType == characterType 
            && !UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck(
                Singleton<PlayerAccountManager>.instance.SelectCharacterID(SelectCharacterType)))
        {   
            return;
        }

        SelectCharacterType = characterType;
        selectedButtonCharacterID = selectedCharacterID;
        Singleton<PlayerAccountManager>.instance.GETCharacterID = selectedButtonCharacterID;
        
        UpdateCharcterInfo();
    }

    /// <summary>
    /// Owned characters show their stored level, the info button and the account's status values.
    /// Unowned characters show level 1, the buy button and table stats.
    /// </summary>
    void UpdateCharcterInfo()
    {
        bool userCharCheck = UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck(selectedButtonCharacterID);

        int level = 0;

        if (userCharCheck)
        {
            // Relies on the user table entry existing whenever GetUserCharacterCheck is true.
            // Convert.ToInt32 turns its level field into a number.
            level = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(selectedButtonCharacterID).level);
        }
        else
        {
            level = 1;
        }
        
        characterName.text = UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(selectedButtonCharacterID);
        
        float nameX = 0.0f;
        if (userCharCheck)
        {
            characterLevel.gameObject.SetActive(true);
            characterLevel.text = string.Format("Lv {0}", level);
            // The name moves to x = 110 to leave room for the level label, or to x = 32 when there
            // is none. Its y position is kept.
            nameX = 110.0f;
            MoreButton.gameObject.SetActive(true);
            BuyButton.gameObject.SetActive(false);
        }
        else
        {
            characterLevel.gameObject.SetActive(false);
            nameX = 32.0f;
            MoreButton.gameObject.SetActive(false);
            BuyButton.gameObject.SetActive(true);
        }

        characterName.transform.localPosition = Vector3.right * nameX + Vector3.up * characterName.transform.localPosition.y;
        
        // 캐릭터 스탯 업데이트
            string[] buffSignature = new string[3] {"[FFFF00]", "[FF0000]", "[0000FF]"};
            // Base stats for the selected type at this level. They are read only for characters
            // the user does not own.
            var _characterStat = UnitySingleton<DataManager>.instance.GETPCInfo(SelectCharacterType, level);
            for (int j = 0; j < 3; j++)
            {
                if (userCharCheck)
                {
                    if (characterBooster != null && characterBooster.char_id != null && characterBooster.char_id == selectedButtonCharacterID)
                    {
                        // 캐릭터 부스팅 효과는 string값으로 됨.
                        // 캐릭터 스탯 "공, 생, 기" ->캐릭터 부스팅 효과 상태 값 1, 2, 3 각각 스탯의 배열값(인덱싱) 이다.
                        int chracterEffectValue = int.Parse(characterBooster.effect);
                        // For example, with effect "2" only j = 1 matches, and that label gets
                        // buffSignature[1] followed by ▲. The colour tag comes after the number,
                        // so only the arrow is tinted.
                        if ((j+1) == chracterEffectValue)
                        {
                            stateLabels[j].text = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.GetValue(j) + buffSignature[j] + "▲";
                        }
                        else
                        {
                            stateLabels[j].text = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.GetValue(j) + "";
                        }
                    }
                    else
                    {
                        stateLabels[j].text = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.GetValue(j) + "";
                    }
                }
                else
                {
                    stateLabels[j].text = _characterStat.GetValue(j) + "";
                }
            }
        // The sprite name is built from the ID, for example illust_3020001.
        charIllustration.spriteName = string.Format("illust_{0}", selectedButtonCharacterID);
        
        // The description text ID comes from the enum's integer value: a value of 2 gives
        // "13020001", which is converted to a number.
        UnitySingleton<DataManager>.instance.SetText(characterInfo, Convert.ToInt32(string.Format("130{0}0001", (int)SelectCharacterType)));
    }
	#endregion

    #region Buttons 
    /// <summary>
    /// Looks up the market entry for the selected type and shows the purchase popup with its cash
    /// price. Confirming calls AcceptBuy. Nothing is shown if ShowPanel returns no panel.
    /// </summary>
    void BuyEvent(GameObject go)
    {
        MarketProductType marketProductType = Singleton<PlayerAccountManager>.instance.MarketCharacterType(SelectCharacterType);     
        TableMarket market = UnitySingleton<DataManager>.instance.GetMarketTableInfo(marketProductType);

        UIPanelBase popUpPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);
        DataManager _dataManagerInstance = UnitySingleton<DataManager>.instance;
        if (popUpPanel)
        {
            (popUpPanel as UIPopUpPanel).SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.CharcterBuy, AcceptBuy, null, null,
                _dataManagerInstance.GetText(13000076),//캐릭터 구입
                string.Format(_dataManagerInstance.GetText(13000077), UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(selectedButtonCharacterID)),//##의 캐릭터를 구입하시겠습니까?
                "image_jewel", market.cash
                );
        }
    }

    /// <summary>
    /// Sends the product type as a string. The result arrives in CharacterBuyCallBack.
    /// </summary>
    void AcceptBuy(GameObject go)
    {
        MarketProductType marketProductType = Singleton<PlayerAccountManager>.instance.MarketCharacterType(SelectCharacterType);
        Singleton<NetworkTableController>.instance.UserCharacterBuy(UtilManager.EnumToString<MarketProductType>(marketProductType), CharacterBuyCallBack);
    }

    void CharacterBuyCallBack(string ret_code, string data)
    {
        // On success, the bought character's button is found by fixed index from its type. A type
        // not listed here keeps index 0.
        if (ret_code == "RET_OK")
        {
            characterExperienceButton.gameObject.SetActive(false);
            int buyCharacterButtonIndex = 0;
            switch (SelectCharacterType)
            {
                case PlayerCharacterType.kuwan:
                    buyCharacterButtonIndex = 1;
                    break;

                case PlayerCharacterType.jangbi:
                    buyCharacterButtonIndex = 2;
                    break;

                case PlayerCharacterType.lorrovio:
                    buyCharacterButtonIndex = 3;
                    // Buying lorrovio also records the package as bought and hides the lobby's
                    // package button if it exists.
                    CustomPlayerPrefs.SetBool(DataKey.LorrovioPackageBuyComplete, true);
                    if (Singleton<LobbyController>.instance.GETLobbyPanel.GETLorrovioPackageButton)
                    {
                        Singleton<LobbyController>.instance.GETLobbyPanel.GETLorrovioPackageButton.SetActive(false);
                    }
                    break;   
            }

            UICharacterBtn buyCharacterButton = characterButtons[buyCharacterButtonIndex].GetComponent<UICharacterBtn>();
            if (buyCharacterButton)
            {
                characterButtons[buyCharacterButtonIndex].GetComponent<UICharacterBtn>().Init(Singleton<PlayerAccountManager>.instance.SelectCharacterID(SelectCharacterType), CharacterButtonClickEvent, true, true);
            }

            // Refreshes the display for the bought character's ID, taken from the current
            // selection type.
            UpdateCharcterInfo(Singleton<PlayerAccountManager>.instance.SelectCharacterID(SelectCharacterType));
        }
        else
        {
            // Failures are matched by substring of data in this order, and an unlisted error shows
            // no popup. The three shortage cases offer to open the matching cash shop tab: jewel,
            // money or upgrade stone.
            if (data.Contains("E_NOT_PRODUCT"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13001332);
            }
            else if (data.Contains("E_HAVE_CHARACTER"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13001369);
            }
            else if (data.Contains("E_CASH_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk, GoCachShopCancel, 13100100, 13005102);
            }
            else if (data.Contains("E_MONEY_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCachShopCancel, 13000054, 13000013);
            }
            else if (data.Contains("E_UP_STONE_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoUpStoneCashShopOk, GoCachShopCancel, 13005100, 13005102);
            }
            else if (data.Contains("E_MAX_INVEN"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13000108);
            }
        }
    }
    
    void Ok(GameObject go)
    {
    }
        

    void GoJewelCashShopOk(GameObject go)
    {
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.JEWEL, false);
    }

    void GoMoneyCashShopOk(GameObject go)
    {
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.MONEY, false);
    }

    void GoUpStoneCashShopOk(GameObject go)
    {
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.UPSTONE, false);
    }

    void GoCachShopCancel(GameObject go)
    {
    }

    /// <summary>
    /// Does nothing if the info panel is already open, or if the selected ID's user entry has an
    /// empty or "0" char_id.
    /// </summary>
    void CharacterInfo(GameObject go)
    {
        bool _bIsActivePanel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CHARACTERINFO_PANEL);
        if (_bIsActivePanel)
        {
            return;
        }

        if (UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(selectedButtonCharacterID).char_id == string.Empty || UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(selectedButtonCharacterID).char_id == "0")
        {
            return;
        }

        // The selection is passed to the account manager before the panel opens. The returned
        // panel is kept so UserCharacterChangeCallBack can end its animation.
        Singleton<PlayerAccountManager>.instance.GETCharacterID = selectedButtonCharacterID;
        Singleton<PlayerAccountManager>.instance.selectChar = SelectCharacterType;
        characterInfoPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERINFO_PANEL, false);
    }

    /// <summary>
    /// The optional action runs only after the server confirms the change.
    /// </summary>
    public void ChangeCharacter(Action action = null)
    {
        UserCharacterChange(action);
    }

    void CloseButtonClick(GameObject go)
    {
        // Same mode reset as in OnDisable, so the mode is already Normal before any further
        // handling.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
        {
            if (isClosedFromExperience == false)
            {
                UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Normal;    
            }
        }

        // When the lobby goods panel exists, it handles the return and CloseEvent is not called
        // here. Otherwise the character change is requested directly.
        if (Singleton<LobbyController>.instance.GETGoodsPanel != null)
        {
            Singleton<LobbyController>.instance.GETGoodsPanel.ExternalCallRevertLobbyButton();
        }
        else
        {
            CloseEvent();    
        }
    }
    #endregion

    #region "스크립트에서만 관여 하는것들"

    /// <summary>
    /// Closing the panel always requests a change to the current selection, with no new callback
    /// action.
    /// </summary>
    void CloseEvent()
    {
        ChangeCharacter();
    }

    void UserCharacterChange(Action action = null)
    {
        if (action != null)
        {
            characterChangedAction = action;
        }

        int changeCharacterCode = 0;
        
        // Maps the selected type to its character ID. A type outside these four cases leaves the
        // code at 0.
        switch(SelectCharacterType)
        {
            case PlayerCharacterType.joun:
                changeCharacterCode = 3010001;
                break;

            case PlayerCharacterType.kuwan:
                changeCharacterCode = 3020001;
                break;

            case PlayerCharacterType.jangbi:
                changeCharacterCode = 3030001;
                break;

            case PlayerCharacterType.lorrovio:
                changeCharacterCode = 3040001;
                break;
        }

        // For an owned selection, a change is requested unless that character is already in use.
        // For an unowned selection, the display falls back to the user's current character and
        // nothing is sent to the server.
        if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("" + changeCharacterCode))
        {
            PlayerCharacterType characterType = UtilManager.StringToEnum<PlayerCharacterType>(UnitySingleton<NetworkTableHelper>.instance.GetCharacterEnglishName(changeCharacterCode));

            // The in-use check applies only when the ID maps back to the same type and the
            // selection is owned.
            if (SelectCharacterType == characterType && UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck(Singleton<PlayerAccountManager>.instance.SelectCharacterID(SelectCharacterType)))
            {   // UseChk가 Y 이면 방어로직.
                if (UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(changeCharacterCode).use_chk == "1")//Y 라면 리턴
                {
                    return;    
                }
            }

            Singleton<NetworkTableController>.instance.UserCharacterChange(changeCharacterCode.ToString(), UserCharacterChangeCallBack);
        }
        else
        {
            UpdateCharcterInfo(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id);
        }
    }
    #endregion

    #region "네트워크 콜백"
    /// <summary>
    /// The stored action runs before this panel is hidden. The nickname, new-mark, event-switch and
    /// booster refreshes run after the lobby flush.
    /// </summary>
    void UserCharacterChangeCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            if (characterInfoPanel != null)
            {
                characterInfoPanel.AnimationEndSuccess();
            }

            Singleton<PlayerAccountManager>.instance.selectChar = SelectCharacterType;
            
            // Lets assets that the previous character's resources no longer reference be released
            // before the lobby is rebuilt.
            Resources.UnloadUnusedAssets();
            Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelFlush);
            
            if (characterChangedAction != null)
            {
                characterChangedAction();
            }

            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            
            Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNickName);
            Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);
            
            Singleton<LobbyController>.instance.GETLobbyPanel.RequestEventSwitchState();
            Singleton<LobbyController>.instance.GETLobbyPanel.CheckCharacterBoosterEvent();
        }
        else
        {
            // Only E_NOT_CHARACTER shows a popup. Any other failure leaves the panel as it is,
            // with no message.
            if (data.Contains("E_NOT_CHARACTER"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotCharacterOk, null, 0, 13100061);
            }
        }
    }
    
    void NotCharacterOk(GameObject go)
    {
    }
    #endregion
}

#region "thumLorrovioSwitch 클래스"
/// <summary>
/// Downloads the switch file from the CDN patches folder and passes its state to the panel. A
/// failed download offers a retry popup.
/// </summary>
public class ThumLorrovioSwitch : MonoBehaviour
{
    private UIBuyCharacterPanel     buyCharacterPanel;

    public void RequestLorrovioSwitchState(UIBuyCharacterPanel panel)
    {
        buyCharacterPanel = panel;
        // Started by name, so the coroutine can also be stopped by that name.
        StartCoroutine("LorrovioSwitchStateConfirm");
    }

    IEnumerator LorrovioSwitchStateConfirm()
    {
        // A small loading panel covers the wait and is hidden after either outcome.
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        string cdnPath = UnitySingleton<NetworkTableHelper>.instance.GetCDNUrl() + NetworkCDNUrl.FileUrl + "patches/";

        WWW www = new WWW(cdnPath + "ThumLorrovioSwitch.xml");
        yield return www;

        if (www.isDone)
        {
            // On error the panel is neither revealed nor called back. RequestOk retries with the
            // same panel, and cancel leaves it hidden.
            if (www.error != null)
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE,
                                                                RequestOk,
                                                                RequestCancel,
                                                                0,
                                                                0);
            }
            else
            {
                var serverDoc = new XmlDocument();
                serverDoc.LoadXml(www.text.Trim());

                string _switchState = string.Empty;

                // If several rows exist, the last row's SwitchState wins. With no rows the state
                // stays empty, which the panel treats as off.
                foreach (XmlNode node in serverDoc.SelectNodes("rows/row"))
                {
                    _switchState = node.SelectSingleNode("SwitchState").InnerText;
                }

                if (buyCharacterPanel != null)
                {
                    // Restores the alpha that OnEnable set to zero, before the callback builds the
                    // buttons.
                    buyCharacterPanel.GetComponent<UIPanel>().alpha = 1f;
                    buyCharacterPanel.LorrovioSwitchCallBack(_switchState);
                }
            }

            UnitySingleton<UIManager>.instance.LoadingPanelHide();
        }
    }

    void RequestOk(GameObject go)
    {
        // Retries with the panel stored by the first request.
        RequestLorrovioSwitchState(buyCharacterPanel);
    }

    void RequestCancel(GameObject go)
    {
    }
}
#endregion

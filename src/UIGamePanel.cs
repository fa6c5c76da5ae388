/*
 * Drives the in-game HUD panel: it wires the attack, jump, skill and super buttons to the player
 * character, counts the score and money labels up toward the values held by InGamePlayManager, and
 * shows the combo ("rush") counter with its reward effects. Init must run first: it caches the
 * player, the skill button components and the rush number sprites, fills the quest area for the
 * current game mode, and registers the command objects that let other code raise or reset the
 * combo and the mana maximum by name. Each IncreaseRushCount call bumps the combo, looks up a
 * reward keyed by the combo value, applies it and replays the number tweens. OnDestroy removes the
 * same command names from CommandManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main game scene game panel.
/// </summary>

public class UIGamePanel : UIPanelBase
{
    #region CommandString
    /// <summary>
    /// Command keys registered with CommandManager in Init and removed in OnDestroy; they are
    /// looked up by these exact strings.
    /// </summary>
    public static readonly string GamePanelIncreaseRushCommand = "UIGamePanel_IncreaseRush";
    /// <summary>
    /// Registered only in Infinity mode, where it is bound to an IncreaseRushCommand, so kills
    /// advance the same counter that combos advance in other modes.
    /// </summary>
    public static readonly string GamePanelIncreaseKillCommand = "UIGamePanel_IncreaseKill";
    public static readonly string GamePanelResetRushCommand = "UIGamePanel_ResetRush";
    public static readonly string GamePanelResetManaCommand = "UIGamePanel_ResetMana";
    #endregion

    /// <summary>
    /// Message names passed to the player's SendMessage; DontRequireReceiver is used with them, so
    /// a missing receiver method fails silently.
    /// </summary>
    private const string BUTTON_JUMP_CLICK = "PlayJump";
    private const string BUTTON_ATTACK_DOWN_CLICK = "PadAttackDown";
    private const string BUTTON_ATTACK_UP_CLICK = "PadAttackUP";
    /// <summary>
    /// Distance in local units that the "+time" bonus sprite rises once its light animation
    /// finishes.
    /// </summary>
    private const float infinityBonusTimeYForce = 30f;
    /// <summary>
    /// The rise takes 0.3 seconds and the fade 0.25 seconds, so the sprite is fully transparent
    /// just before the rise ends.
    /// </summary>
    private const float infinityBonusPosDuration = 0.3f;
    private const float infinityBonusAlphaDuration = 0.25f;
    /// <summary>
    /// Prefix for the combo digit sprite names; the effect digits add "wh_" after it.
    /// </summary>
    private const string rushNumberString = "numbers_combo_";

    private UIGamePausePanel gamePausePanel;
    /// <summary>
    /// UIGameScene panel의 Pause Panel를 관리합니다.
    /// </summary>
    public UIGamePausePanel GETPausePanel { get { if (gamePausePanel != null) { return gamePausePanel; } else { return null; } } }

    
    /// <summary>
    /// 게임 오버시 전체 MP 표시.
    /// </summary>
    public UILabel maxManaLabel;
    /// <summary>
    /// Quest widgets; questMain is null-checked before use, while the others are used directly
    /// whenever a quest is shown.
    /// </summary>
    public UISprite questMain = null;
    public UISprite questCompleteEventSprite = null;
    public UILabel questTextInfo = null;
    public UILabel questPer = null;
    public UILabel questAchieveCurrent = null;
    public UILabel questAchieveMax = null;
    public UILabel needSpLabelSuperAttack = null;
    public UISprite CharacterIcon;
    public GameObject bossHPRoot;

    private PCBehavior pcCharacter;

    /// <summary>
    /// The skill buttons.
    /// <para>스킬 버튼</para>
    /// </summary>
    /// 

    public UIButton[] skillButtons;
    /// <summary>
    /// Matched to skillButtons by index, so it must be at least as long as skillButtons.
    /// </summary>
    public UILabel[] skillNeedSpLabel;

    public GameObject attackButton;
    public GameObject jumpButton;
    public GameObject superButton;

    /// <summary>
    /// Parallel to skillButtons; an entry stays null when that button has no UISkillAttackButton,
    /// and SkillButtonClick skips such entries.
    /// </summary>
    private UISkillAttackButton[] skillButtonsAttackComponents;

    public Transform ScoreParent;
    public UILabel score;
    /// <summary>
    /// Score value currently shown, which lags behind InGamePlayManager.Score while NumberPlusEvent
    /// counts it up.
    /// </summary>
    private int displayScoreValue;
    public Transform infinityScoreParent;
    public UILabel infinityMaxScore;
    public UILabel infinityCurrentScore;
    public Transform MoneyParent;
    public UISprite m_CoinSprite;
    public UILabel money;
    /// <summary>
    /// Money value currently shown, counted up the same way as displayScoreValue.
    /// </summary>
    private int displayMoneyValue;
    public GameObject RushParent;
    public UISprite m_RushBonusLight;
    public UISprite m_RushBonusText;
    public TweenScale RushNumberParent;
    public TweenScale RushTextEvent;
    public Transform RushAlphaEvent;

    public GameObject infinityTimeRoot;
    public UISprite infinityTimeText_1;
    public UISprite infinityTimeText_2;
    public UISprite infinityTimeBonusLight;
    public UISprite infinityBonusTimeAdd;

    /// <summary>
    /// Seconds the enlarged coin icon stays before BaseCoinSprite restores it.
    /// </summary>
    public float m_CoinLightTime = 0.5f;
    /// <summary>
    /// m_fBonusFrameTime is the delay between light frames in both bonus animations;
    /// m_fBounsLastTime is how long the last frame is held.
    /// </summary>
    public float m_fBonusFrameTime = 0.3f;
    public float m_fBounsLastTime = 1f;
    /// <summary>
    /// Filled in Init from the children of the "Base" and "Effect" objects under RushNumberParent;
    /// they hold the digit sprites for the combo number.
    /// </summary>
    private List<UISprite> RushNumberList = new List<UISprite>();
    private List<UISprite> RushEffectNumberList = new List<UISprite>();

    /// <summary>
    /// Tween target scales: countingScale is used while a new combo value pops, defaltScale once
    /// SetDefaltScale runs after the tween.
    /// </summary>
    private float defaltScale = 1.1f;
    private float countingScale = 1.5f;

    /// <summary>
    /// Combo value used as the reward lookup key. Outside Infinity it equals RushCount; in Infinity
    /// it wraps inside the 60 to 159 range after the first 160.
    /// </summary>
    private int infinityRushCount = 0;
    /// <summary>
    /// Becomes true once RushCount first reaches 160 in Infinity mode; from then on
    /// infinityRushCount advances on its own.
    /// </summary>
    private bool isInfinityRushCountState = false;


    /// <summary>
    /// Lazily filled from infinityBonusTimeAdd by the GET properties below.
    /// </summary>
    TweenPosition infinityBonusTweenPos;
    TweenAlpha infinityBonusTweenAlpha;
    TweenScale infinityTimerTextTween;



    /// <summary>
    /// Gets the infinity time bonus tween position.
    /// <para>무한모드 시간보너스 프레임 연출용 트윈 포지션을 프로퍼티화 했습니다.</para>
    /// </summary>
    /// <value>The infinity bonus tween position.</value>
    public TweenPosition GETInfinityBonusTweenPos
    {
        get
        {
            // Looked up once on first access; the cached component is reused by later calls.
            if (infinityBonusTweenPos == null)
            {
                infinityBonusTweenPos = infinityBonusTimeAdd.GetComponent<TweenPosition>();
            }
            return infinityBonusTweenPos;
        }
    }
    /// <summary>
    /// Gets the infinity time bonus tween alpha.
    /// <para>무한모드 시간보너스 프레임 연출용 트윈 알파를 프로퍼티화 했습니다.</para>
    /// </summary>
    /// <value>The infinity bonus tween alpha.</value>
    public TweenAlpha GETInfinityBonusTweenAlpha
    {
        get
        {
            if (infinityBonusTweenAlpha == null)
            {
                infinityBonusTweenAlpha = infinityBonusTimeAdd.GetComponent<TweenAlpha>();
            }
            return infinityBonusTweenAlpha;
        }
    }

    /// <summary>
    /// Resting local position of the bonus time sprite, captured in Init for Infinity mode and
    /// restored before each bonus animation.
    /// </summary>
    private Vector3 timeBonusTextBasePos;

    #region Initialize
    public override void Init()
    {
        base.Init();

        // Clears the combo before the mode switch below calls ResetRush, which sets the starting
        // value.
        RushCount = 0;
        // The pause panel is created hidden only once; later Init calls reuse it.
        if (gamePausePanel == null)
        gamePausePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MAINGAME_PAUSE_PANEL, false) as UIGamePausePanel;
        // Hands behaviorButton to the pause panel so it can switch the HUD buttons' colliders on
        // or off.
        gamePausePanel.SetGameAction(behaviorButton);

        // Builds the cache of skill attack components; a button that is null or has no such
        // component leaves a null slot.
        skillButtonsAttackComponents = new UISkillAttackButton[skillButtons.Length];
        for (int i = 0; i < skillButtons.Length; ++i)
        {
            if (skillButtons[i] != null)
            {
                UISkillAttackButton comp = skillButtons[i].GetComponent<UISkillAttackButton>();
                if (comp)
                {
                    skillButtonsAttackComponents[i] = comp;
                }
            }
        }

        // The character icon name is "icon_" plus the lower-cased sprite name of the selected
        // character.
        CharacterIcon.spriteName = string.Format("icon_{0}", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName.ToLower());

        InGamePlayManager inGameManager = UnitySingleton<InGamePlayManager>.instance;
        // The player is cached here; the button handlers below use it without a null check, so
        // Init must run after InGamePlayManager has a player.
        this.pcCharacter = inGameManager.GetPlayer;
        
        // NGUI onPress fires with true on press and false on release, so each handler sees both
        // edges.
        UIEventListener.Get(this.attackButton).onPress = PressAttackButton;
        UIEventListener.Get(this.jumpButton).onPress = PressJumpButton;

        List<LANVAREX.SkillInfo> skillList = new List<LANVAREX.SkillInfo>();
        // Temp Skill Data
        if(UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
        { 
            // Experience mode reads the skills of ExperienceSelectChar and enables every skill
            // button regardless of character level.
            skillList = UnitySingleton<DataManager>.instance.GetSkillInfoList(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar);

            for (int i = 0; i < this.skillButtons.Length; ++i)
            {
                // skillList is read by button index, so it needs at least as many entries as there
                // are buttons.
                this.skillNeedSpLabel[i].text = skillList[i].UseSP.ToString();
        
                this.skillNeedSpLabel[i].gameObject.SetActive(true);
                // Resets the "InActive" overlay to a full fill and hides the "Disable" overlay so
                // the button starts in its usable state.
                this.skillButtons[i].transform.FindChild("InActive").GetComponent<UISprite>().fillAmount = 1;
                this.skillButtons[i].transform.FindChild("InActive").gameObject.SetActive(true);
                this.skillButtons[i].transform.FindChild("Disable").gameObject.SetActive(false);    
                this.superButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);

                UIEventListener.Get(this.skillButtons[i].gameObject).onPress = SkillButtonClick;

            }
        }
        else
        {
            skillList = UnitySingleton<DataManager>.instance.GetSkillInfoList(Singleton<PlayerAccountManager>.instance.selectChar);

            for(int i = 0; i < skillButtons.Length; ++i)
            {
                // 캐릭터 레벨에 따른 스킬 셋팅.

                if(Singleton<PlayerAccountManager>.instance.CharacterLevel >= skillList[i].CharacterLevel)
                {
                    this.skillNeedSpLabel[i].text = skillList[i].UseSP.ToString();
        
                    this.skillNeedSpLabel[i].gameObject.SetActive(true);
                    this.skillButtons[i].transform.FindChild("InActive").GetComponent<UISprite>().fillAmount = 1;
                    this.skillButtons[i].transform.FindChild("InActive").gameObject.SetActive(true);
                    this.skillButtons[i].transform.FindChild("Disable").gameObject.SetActive(false);    
                    this.superButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);

                    UIEventListener.Get(this.skillButtons[i].gameObject).onPress = SkillButtonClick;
                }
                else
                {
                    // A locked skill hides its SP label and overlay, shows the "Disable" overlay,
                    // and turns off its collider so presses never reach SkillButtonClick.
                    this.skillNeedSpLabel[i].gameObject.SetActive(false);
                    this.skillButtons[i].transform.FindChild("InActive").gameObject.SetActive(false);  
                    this.skillButtons[i].transform.FindChild("Disable").gameObject.SetActive(true);
                    this.skillButtons[i].GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                    this.skillButtons[i].GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        // Gathers the UISprite children of "Base" and "Effect" into the lists that SpriteToNumber
        // writes the combo digits into.
        NGUIHelper.TransToTypeList<UISprite>(RushNumberParent.transform.FindChild("Base"), RushNumberList);
        NGUIHelper.TransToTypeList<UISprite>(RushNumberParent.transform.FindChild("Effect"), RushEffectNumberList);

        
        // The labels start at "0"; Update later counts them up toward the manager values.
        money.text = "0";
        score.text = "0";

        ScoreParent.gameObject.SetActive(true);
        infinityScoreParent.gameObject.SetActive(false);

        // Reward table keyed by combo value, read by IncreaseRushCount.
        rewardDictionary = UnitySingleton<DataManager>.instance.GetCompensationDictionary();
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                // Shows the player's best Infinity ranking score with thousands separators.
                infinityMaxScore.text = string.Format("{0:#,###}", UnitySingleton<NetworkTableHelper>.instance.GetInfinityMyRankingScoreInfo().score);
                infinityCurrentScore.text = "0";

                infinityTimeRoot.SetActive(true);
                // Saves where the bonus time sprite rests so InfinityBonusTimeTextEventBegin can
                // move it back there before each replay.
                this.timeBonusTextBasePos = infinityBonusTimeAdd.transform.localPosition;

                GlobalQuestInfoOnOff(false);

                // Only the kill command is registered in Infinity mode; no reset command is added,
                // so the counter is reset only through direct ResetRush calls.
                Singleton<CommandManager>.instance.Add(GamePanelIncreaseKillCommand, new IncreaseRushCommand(this));

                UISprite uiSprite = RushTextEvent.GetComponent<UISprite>();
                if (uiSprite)
                {
                    // Swaps the combo caption sprite for the kill caption in this mode.
                    uiSprite.spriteName = "kill_font";
                }

                // Passing true starts the count at zero and clears the Infinity wrap state.
                ResetRush(true);

                break;

            case LANVAREX.GameMode.Normal:
                
                infinityTimeRoot.SetActive(false);
                
                // The quest area is shown only when Chapter is above zero.
                if (UnitySingleton<DataManager>.instance.Chapter > 0)
                {                    
                    GlobalQuestInfoOnOff(true);
                    // A stored quest id of zero means no current quest; the else branch then shows
                    // a fixed text entry instead.
                    int questId = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentID);

                    if (questId != 0)
                    {
                        questTextInfo.text = UnitySingleton<DataManager>.instance.QuestText(questId);
                        // When QuestLabelShowCondition returns true, the progress labels are
                        // hidden and the quest text is moved to the centre of its parent.
                        if (!UnitySingleton<DataManager>.instance.QuestLabelShowCondition())
                        {
                            questAchieveCurrent.text = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent).ToString();
                            questAchieveMax.text = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentAchieveMax).ToString();
                        }
                        else
                        {
                            questAchieveCurrent.gameObject.SetActive(false);
                            questAchieveMax.gameObject.SetActive(false);
                            questPer.gameObject.SetActive(false);

                            questTextInfo.transform.localPosition = Vector3.zero;
                        }
                    }
                    else
                    {
                        questAchieveCurrent.gameObject.SetActive(false);
                        questAchieveMax.gameObject.SetActive(false);
                        questPer.gameObject.SetActive(false);

                        questTextInfo.transform.localPosition = Vector3.zero;
                        questTextInfo.text = UnitySingleton<DataManager>.instance.GetText(13100016);
                        // 퀘스트가 없을 때.
                    }
                }
                else
                    GlobalQuestInfoOnOff(false);

                // Normal, Experience, Guerrilla and Boss modes all register the increase and reset
                // commands with this panel.
                Singleton<CommandManager>.instance.Add(GamePanelIncreaseRushCommand, new IncreaseRushCommand(this));
                Singleton<CommandManager>.instance.Add(GamePanelResetRushCommand, new ResetRushCommand(this));

                // Without an argument the combo starts at EquipItemManager.StartRushCount rather
                // than zero.
                ResetRush();
                break;

            case LANVAREX.GameMode.Experience:
                infinityTimeRoot.SetActive(false);
                GlobalQuestInfoOnOff(false);
                Singleton<CommandManager>.instance.Add(GamePanelIncreaseRushCommand, new IncreaseRushCommand(this));
                Singleton<CommandManager>.instance.Add(GamePanelResetRushCommand, new ResetRushCommand(this));

                ResetRush();
                break;

            // Guerrilla and Boss share one branch; unlike Normal it always shows the quest area,
            // with no chapter check.
            case LANVAREX.GameMode.Guerrilla:
            case LANVAREX.GameMode.Boss:
                infinityTimeRoot.SetActive(false);

                GlobalQuestInfoOnOff(true);
                int BossquestId = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentID);

                if (BossquestId != 0)
                {
                    questTextInfo.text = UnitySingleton<DataManager>.instance.QuestText(BossquestId);
                    if (!UnitySingleton<DataManager>.instance.QuestLabelShowCondition())
                    {
                        questAchieveCurrent.text = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent).ToString();
                        questAchieveMax.text = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentAchieveMax).ToString();
                    }
                    else
                    {
                        questAchieveCurrent.gameObject.SetActive(false);
                        questAchieveMax.gameObject.SetActive(false);
                        questPer.gameObject.SetActive(false);

                        questTextInfo.transform.localPosition = Vector3.zero;
                    }
                }
                else
                {
                    questAchieveCurrent.gameObject.SetActive(false);
                    questAchieveMax.gameObject.SetActive(false);
                    questPer.gameObject.SetActive(false);

                    questTextInfo.transform.localPosition = Vector3.zero;
                    questTextInfo.text = UnitySingleton<DataManager>.instance.GetText(13100016);
                    // 퀘스트가 없을 때.
                }

                Singleton<CommandManager>.instance.Add(GamePanelIncreaseRushCommand, new IncreaseRushCommand(this));
                Singleton<CommandManager>.instance.Add(GamePanelResetRushCommand, new ResetRushCommand(this));

                ResetRush();
                break;
        }

        // The super button is usable only when an equipped skill card has a non-zero id; its SP
        // cost comes from that card.
        if (UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().id != 0)
        {
            this.needSpLabelSuperAttack.gameObject.SetActive(true);
            this.needSpLabelSuperAttack.text = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().use_SP.ToString();
            this.superButton.transform.FindChild("InActive").GetComponent<UISprite>().fillAmount = 1;
            this.superButton.transform.FindChild("InActive").gameObject.SetActive(true);
            this.superButton.transform.FindChild("Disable").gameObject.SetActive(false);           
            this.superButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
            
            UIEventListener.Get(this.superButton).onPress = SuperButtonClick;
        }
        else
        {
            this.needSpLabelSuperAttack.gameObject.SetActive(false);
            this.superButton.transform.FindChild("InActive").gameObject.SetActive(false);                       
            this.superButton.transform.FindChild("Disable").gameObject.SetActive(true);           
            this.superButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            // With the collider off, SuperButtonClick is never called for a disabled super button.
            this.superButton.GetComponent<BoxCollider>().enabled = false;
        }


        // Registered in every mode so other code can update the mana maximum label by command.
        Singleton<CommandManager>.instance.Add(GamePanelResetManaCommand, new ResetManaMaxCommand(this));

        List<string> boostItemList = new List<string>();
        boostItemList.Clear();
        // Each active booster enum value is turned into its name string, which is both the icon's
        // sprite name and its object name.
        for (int i = 0; i < UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList.Count; ++i)
        {
            boostItemList.Add(UtilManager.EnumToString<LANVAREX.ThumBoosterType>(UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList[i]));
        }

        // BoosterItemDeActive later finds an icon by that same name.
        SetBoosterItemIcon(boostItemList.ToArray(), boostItemList.Count);
    }


    /// <summary>
    /// Shows or hides the Infinity score block; when showing, it first copies the current score
    /// label text into it.
    /// </summary>
    public void SetActiveInfinityScore(bool isActive)
    {
        if(isActive)
            infinityCurrentScore.text = string.Format("{0:#,###}", score.text);

        infinityScoreParent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Globals the quest info on off.
    /// </summary>
    /// <param name="isSwitch">If set to <c>true</c> is switch.</param>
    /// 
    void GlobalQuestInfoOnOff(bool isSwitch)
    {
        // questMain is optional, so a panel without it skips this toggle.
        if (questMain  != null)
        {
            questMain.gameObject.SetActive(isSwitch);
        }
    }
    /// <summary>
    /// Shows the quest-complete sprite; nothing in this class hides it again.
    /// </summary>
    void GlobalQuestComplete()
    {
        questCompleteEventSprite.gameObject.SetActive(true);
    }
    void GlobalQuestAchieveFlush(int flushValue)
    {
        questAchieveCurrent.text = flushValue.ToString();
    }

    public GameObject[] xMarks = null;

    #region BOSS_ACTIVE

    /// <summary>
    /// Toggles every X mark and the "Disable" overlay of all skill buttons and the super button
    /// together; colliders are left unchanged.
    /// </summary>
    public void SetXMark(bool isActive)
    {
        // Every entry of xMarks is used, so the array must be set and free of nulls.
        for (int i = 0; i < xMarks.Length; ++i)
        {
            xMarks[i].SetActive(isActive);
        }

        for (int i = 0; i < skillButtons.Length; ++i)
        {
            skillButtons[i].transform.FindChild("Disable").gameObject.SetActive(isActive);
        }
        superButton.transform.FindChild("Disable").gameObject.SetActive(isActive);
    }

    #endregion
    #region MP

    /// <summary>
    /// Resets the MP max.
    /// <para>MP최대치를 리셋합니다.</para>
    /// </summary>
    /// <param name="manaValue">Mana value.</param>
    public void ResetManaMax(int manaValue)
    {
        // Writes the maximum as a suffix, e.g. 150 gives "/ 150".
        this.maxManaLabel.text = string.Format("/ {0}", manaValue);
    }
    #endregion
    #region Item
    /// <summary>
    /// The booster item root.
    /// <para>아이템 효과 루트입니다.</para>
    /// </summary>
    public GameObject boosterItemRoot;
    /// <summary>
    /// Sets the booster item icon.
    /// <para>아이템 효과 목록을 띄웁니다.</para>
    /// </summary>
    /// <param name="boosterItemsName">Booster items name.</param>
    /// <param name="boosterItemCount">Booster item count.</param>
    private void SetBoosterItemIcon(string[] boosterItemsName, int boosterItemCount)
    {
        // Icons start at (-434, 218) and each later one sits 46 units to the right; e.g. the third
        // icon is at x = -342.
        float startX = -434f;
        float startY = 218f;

        for (int i = 0; i < boosterItemCount; ++i)
        {
            // Each icon is a new instance of the booster prefab placed under boosterItemRoot.
            GameObject itemSpriteObj = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.NGUIResourcesPath.NGUIMainGameItemPath+"MainGameBoosterItem", this.boosterItemRoot);
            itemSpriteObj.name = boosterItemsName[i];
            itemSpriteObj.GetComponent<UISprite>().spriteName = boosterItemsName[i];
            if (i > 0)
            {
                startX += 46f;
            }

            Vector3 setPosition = Vector3.right * startX + Vector3.up * startY;
            itemSpriteObj.transform.localPosition = setPosition;
        }
    }
    /// <summary>
    /// Boosters the item de active.
    /// <para>아이템 효과가 만료되었을때 연출을 정리해줍니다.</para>
    /// </summary>
    /// <param name="boosterItemName">Booster item name.</param>
    public void BoosterItemDeActive(string boosterItemName)
    {
        // Looks up the first child with the given name; when none matches, nothing is destroyed or
        // moved.
        bool isDestroy = false;
        Transform sourceTransform = boosterItemRoot.transform;

        int index = 0;
        // 추출할 오브젝트의 인덱스 추출
        for(int i = 0 ; i < sourceTransform.childCount; ++i)
        {
            if(sourceTransform.GetChild(i).name == boosterItemName)
            {                
                index = i;

                // Destroy is deferred to the end of the frame, so the child still counts in
                // childCount and the loop below can still step past its index.
                Destroy(sourceTransform.GetChild(i).gameObject);
                isDestroy = true;
                break;
            }
        }

        if (isDestroy)
        {
            // Every icon after the removed one moves left by 46, closing the gap; e.g. icons at
            // -434, -388, -342 become -434 and -388 once the first is removed.
            for (int i = index + 1; i < sourceTransform.childCount; ++i)
            {
                Transform popUpIconTransform = sourceTransform.GetChild(i);
                if (!popUpIconTransform)
                {
                    continue;
                }
                popUpIconTransform.localPosition = Vector3.right * (popUpIconTransform.localPosition.x - 46f) + Vector3.up * popUpIconTransform.localPosition.y;
            }
        }
    }

    #endregion
    #region button

    /// <summary>
    /// Turns the colliders of all HUD buttons on or off, so NGUI stops or resumes delivering
    /// presses; the pause panel calls it.
    /// </summary>
    private void behaviorButton(bool isEnable)
    {
        for (int i = 0; i < skillButtons.Length; ++i )
            skillButtons[i].collider.enabled = isEnable;

        superButton.collider.enabled = isEnable;

        attackButton.collider.enabled = isEnable;
        jumpButton.collider.enabled = isEnable;
    }

    private void SkillButtonClick(GameObject go, bool isPress)
    {
        // The press scale feedback runs even when actions are not allowed, so the button still
        // reacts visually.
        SetButtonScale(go, isPress);

        if (UnitySingleton<InGamePlayManager>.instance.GETActionPossible)
        {
            for (int i=0; i<skillButtons.Length; ++i) {
                if (go == skillButtons[i].gameObject) {
                    // SelectSkill is one-based: the first button sets 1. It is written on both
                    // press and release.
                    Singleton<PlayerAccountManager>.instance.SelectSkill = i + 1;
                    break;
                }
            }

            // The skill attack starts only on the press edge and only when that button has a
            // cached UISkillAttackButton.
            if (isPress)
            {
                for (int i = 0; i < skillButtons.Length; ++i)
                {
                    if (go == skillButtons[i].gameObject && skillButtonsAttackComponents[i] != null)
                    {
                        pcCharacter.PlaySkillAttack(skillButtonsAttackComponents[i]);
                        break;
                    }
                }
            }
        }
    }

    private void SuperButtonClick(GameObject go, bool isPress)
    {
        // Like the skill buttons, the super attack fires only on press while GETActionPossible is
        // true.
        SetButtonScale(go, isPress);

        if (UnitySingleton<InGamePlayManager>.instance.GETActionPossible)
        {
            if (isPress)
            {
                pcCharacter.PlaySuperAttack();
            }
        }
    }

    public GameObject[] holdEventFingers;

    /// <summary>
    /// The first finger object stands for the whole set, so the array must be non-empty and all
    /// entries must be kept in the same state.
    /// </summary>
    void HoldEventBegin()
    {
        if (holdEventFingers[0].activeSelf)
        {
            return;
        }
        else
        {
            for (int i = 0; i < holdEventFingers.Length; ++i)
            {
                holdEventFingers[i].SetActive(true);
            }
        }
    }
    void HoldEventEnd()
    {
        if (!holdEventFingers[0].activeSelf)
        {
            return;
        }
        else
        {
            for (int i = 0; i < holdEventFingers.Length; ++i)
            {
                holdEventFingers[i].SetActive(false);
            }
        }
    }
    private void PressJumpButton(GameObject go, bool isPress)
    {
        SetButtonScale(go, isPress);
        // Jump reacts to the press edge only; the release is ignored.
        if (UnitySingleton<InGamePlayManager>.instance.GETActionPossible && isPress)
        {
            pcCharacter.SendMessage(BUTTON_JUMP_CLICK, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void PressAttackButton(GameObject go, bool isPress)
    {
        SetButtonScale(go, isPress);
        if (UnitySingleton<InGamePlayManager>.instance.GETActionPossible)
        {
            // Attack sends one message on press and another on release, so the player can tell a
            // held attack from a released one; a release while actions are blocked is not sent.
            pcCharacter.SendMessage(isPress ? BUTTON_ATTACK_DOWN_CLICK : BUTTON_ATTACK_UP_CLICK, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SetButtonScale(GameObject go, bool isPress)
    {
        // Pressed buttons grow to 1.2 times their size and return to 1 on release.
        go.transform.localScale = Vector3.one * (isPress ? 1.2f : 1f);
    }
    #endregion

    #endregion
    #region Event
    /// <summary>
    /// Each frame moves the shown money and then the shown score one step toward their targets.
    /// </summary>
    private void Update()
    {
        NumberPlusEvent(true, UnitySingleton<InGamePlayManager>.instance);
        NumberPlusEvent(false, UnitySingleton<InGamePlayManager>.instance);
    }

    private void bossBarRootOn()
    {
        
        // Plays the boss sound once (the false argument) and shows the boss HP bar.
        UnitySingleton<AudioManager>.instance.PlaySound("BossEnergy", false);
        bossHPRoot.SetActive(true);
    }
    /// <summary>
    /// number plus event.
    /// <para>프레임 단위 결과를 표시합니다.</para>
    /// </summary>
    /// <param name="isMoney">If set to <c>true</c> is money.</param>
    private void NumberPlusEvent(bool isMoney, InGamePlayManager manager)
    {
        // Copies the current and target values for the chosen counter so one path serves both
        // money and score.
        int viewValue = 0;
        int maxViewValue = 0;

        if (isMoney)
        {
            maxViewValue = manager.Money;
            viewValue = displayMoneyValue;
        }
        else
        {
            maxViewValue = manager.Score;
            viewValue = displayScoreValue;
        }

        // The display only counts upward; if the target is below the shown value nothing changes
        // until ResetScoreMoney sets the shown value to zero.
        if (viewValue < maxViewValue)
        {
            // Adds 500 per frame and clamps to the target; e.g. shown 1200 with target 1800 gives
            // 1700, then 1800 on the next frame.
            int plusValue = 500;
            viewValue += plusValue;
            viewValue = viewValue > maxViewValue ? maxViewValue : viewValue;
            SetNumber(isMoney, viewValue);
        }
    }
    /// <summary>
    /// Sets the number.
    /// <para>점수/돈 텍스트를 참조합니다.</para>
    /// </summary>
    /// <param name="isMoney">If set to <c>true</c> is money.</param>
    /// <param name="viewValue">View value.</param>
    private void SetNumber(bool isMoney, int viewValue)
    {
        if (isMoney)
        {
            money.text = string.Format("{0:#,###}", viewValue);
            displayMoneyValue = viewValue;
            // Each money step shows the large coin icon; SetCoinSpriteName restarts the timer that
            // brings back the normal icon.
            SetCoinSpriteName("icon_coin_big", true);
        }
        else
        {
            score.text = string.Format("{0:#,###}", viewValue);
            displayScoreValue = viewValue;
        }
    }

    private void SetCoinSpriteName(string spriteName, bool isLight = false)
    {
        m_CoinSprite.spriteName = spriteName;
        if (isLight)
        {
            // Cancelling first means that while money keeps counting, the big icon stays up until
            // m_CoinLightTime after the last step.
            CancelInvoke("BaseCoinSprite");
            Invoke("BaseCoinSprite", m_CoinLightTime);
        }
    }

    /// <summary>
    /// Zeroes both labels and the shown values, so the next Update counts up again from zero.
    /// </summary>
    public void ResetScoreMoney()
    {
        score.text = "0";
        money.text = "0";
        displayMoneyValue = 0;
        displayScoreValue = 0;
    }


    private void BaseCoinSprite()
    {
        SetCoinSpriteName("icon_coin");
    }
    
    public override void OnDestroy()
    {
        // Removes every command name this panel may have registered; names that were never added
        // in the current mode are removed as well.
        Singleton<CommandManager>.instance.Remove(GamePanelIncreaseRushCommand);
        Singleton<CommandManager>.instance.Remove(GamePanelResetRushCommand);
        Singleton<CommandManager>.instance.Remove(GamePanelIncreaseKillCommand);
        Singleton<CommandManager>.instance.Remove(GamePanelResetManaCommand);
        base.OnDestroy();
    }
    #endregion

    #region RushEvent

    /// <summary>
    /// Current combo count; it is also copied to InGamePlayManager.RushCount on every increase.
    /// </summary>
    private int RushCount;

    /// <summary>
    /// Resets the rush.
    /// <para>Rush 를 리셋합니다.</para>
    /// </summary>
    public void ResetRush(bool isInfinity = false)
    {
        // Infinity starts at zero, other modes at the equipped StartRushCount; e.g. a
        // StartRushCount of 10 makes the next combo show 11 without a booster.
        RushCount = isInfinity ? 0 : UnitySingleton<EquipItemManager>.instance.StartRushCount;
        if (isInfinity)
        {
            // 무한모드 콘보 카운트를 리셋합니다.
            infinityRushCount = 0;
            isInfinityRushCountState = false;
        }
        // The combo display stays hidden until the next increase turns it back on with a fresh
        // tween.
        RushParent.SetActive(false);

        NGUIHelper.SpriteToNumber(RushNumberList, RushCount, rushNumberString);
    }

    public void InfinityTimeTextEvent(bool isEnabled)
    {
        if (!isEnabled)
        {
            // Putting the scale back to one before stopping the tween keeps the text from freezing
            // at a mid-pulse size.
            infinityTimeText_1.transform.localScale = Vector3.one;
        }
        infinityTimeText_1.GetComponent<TweenScale>().enabled = isEnabled;
    }

    /// <summary>
    /// Empty until Init loads the compensation table; lookups before that find no reward.
    /// </summary>
    Dictionary<int, LANVAREX.CompensationAct> rewardDictionary = new Dictionary<int, LANVAREX.CompensationAct>();

    public void InfinityBonusTimeTextEventBegin(int timeSec)
    {
        // The animation is started by name below, so it can be stopped by name here; a new bonus
        // restarts it instead of running two at once.
        StopCoroutine("InfinityTimeBonusAnimation");
        GETInfinityBonusTweenAlpha.enabled = false;
        GETInfinityBonusTweenPos.enabled = false;

        // Moves the sprite back to its saved position and full opacity, undoing a rise and fade
        // that an earlier run may have finished.
        infinityBonusTimeAdd.transform.localPosition = timeBonusTextBasePos;
        infinityBonusTimeAdd.alpha = 1f;
        StartCoroutine("InfinityTimeBonusAnimation", timeSec);
    }

    /// <summary>
    /// Hides the bonus time sprite; no code in this class calls it.
    /// </summary>
    public void InfinityBonusTweenComplete()
    {
        infinityBonusTimeAdd.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Increases the rush.
    /// <para>Rush 를 증가시킵니다.</para>
    /// </summary>
    public void IncreaseRushCount()
    {
        // RushCount 에 BOOSTER 적용. rushCount X2
        RushCount += 1;
        // Each call adds one plus the booster term from InGamePlayManager, so with that term at 1
        // the combo goes up by 2.
        RushCount += UnitySingleton<InGamePlayManager>.instance.GETThumBoosterRushCountX2;

        if (UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity)
        {
            if (isInfinityRushCountState)
            {
                // After the first 160, the key runs 60, 61, ... 159 and then returns to 60, so
                // rewards for keys 60 to 159 repeat in Infinity mode.
                if(infinityRushCount - 160 == 0)
                {
                    infinityRushCount = 60;
                }
                else 
                { 
                    infinityRushCount += 1;   
                    if(infinityRushCount - 160 == 0)
                    {
                        infinityRushCount = 60;
                    }
                }
            }
            else
            {
                // Until RushCount is exactly 160 the key follows RushCount; at 160 the key jumps
                // to 60 and the wrap mode switches on.
                if(RushCount - 160 == 0)
                {
                    isInfinityRushCountState = true;
                    infinityRushCount = 60;
                }
                else
                {
                    infinityRushCount = RushCount;
                }
            }
        }
        else
        {
            infinityRushCount = RushCount;
        }

        // Quest checks fire on every increase once the combo is at 30 and at 60 or more, not only
        // when those values are crossed.
        if (RushCount >= 30) Singleton<QuestManager>.instance.GlobalQueckCheck(24000009, 30);
        if (RushCount >= 60) Singleton<QuestManager>.instance.GlobalQueckCheck(24000022, 60);

        UnitySingleton<InGamePlayManager>.instance.RushCount = RushCount;

        // Shows the combo display when it was hidden, resetting its tween so the appear animation
        // plays from the start.
        if (!RushParent.activeSelf)
        {
            NGUIHelper.ResetUITween(RushParent.GetComponent<UITweener>());
            RushParent.SetActive(true);
        }

        // A reward is applied only when the key is present in the table; with keys like 60 in
        // Infinity mode, the wrap means the same reward fires again each cycle.
        if (rewardDictionary.ContainsKey(infinityRushCount))
        {
            ItemManager itemManager = UnitySingleton<ItemManager>.instance;

            LANVAREX.CompensationAct currentData = rewardDictionary[infinityRushCount];

            if(UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity)
            {
                // In Infinity mode a non-zero time reward adds that many seconds and plays the
                // "+time" animation for it.
                int timeSec = currentData.timeReward;
                if(timeSec != 0)
                {
                    InfinityBonusTimeTextEventBegin(timeSec);
                    UnitySingleton<InfinityManager>.instance.TimePlus(true, timeSec);
                }
            }

            // The bonus caption is taken from the first reward type only, even when the entry has
            // several.
            m_RushBonusText.spriteName = string.Format("combo_bonustext_{0}", currentData.typeList[0].ToString().ToLower());
            int count = currentData.typeList.Count;
            int value = currentData.value;


            for (int i = 0; i < count; ++i )
            {
                switch (currentData.typeList[i])
                {
                    case LANVAREX.CompensationType.ATK:
                        // For ATK the entry value is passed on to ItemManager.AttackX2.
                        UnitySingleton<ItemManager>.instance.AttackX2(false, value);
                        break;
                    case LANVAREX.CompensationType.Coin:
                        // Coin and Gold set a flag on InGamePlayManager and clear it after the
                        // entry value in seconds; a repeat cancels the pending end, so the effect
                        // lasts value seconds from the latest bonus.
                        UnitySingleton<InGamePlayManager>.instance.GETRushComboCoinX2Event = true;
                        if (IsInvoking("EndCoin"))
                        {
                            CancelInvoke("EndCoin");
                        }
                        Invoke("EndCoin", value);
                        break;
                    case LANVAREX.CompensationType.Gold:
                        UnitySingleton<InGamePlayManager>.instance.GETRushComboGoldEvent = true;
                        if (IsInvoking("EndGold"))
                        {
                            CancelInvoke("EndGold");
                        }
                        Invoke("EndGold", value);
                        break;
                    case LANVAREX.CompensationType.HP:
                        // In Infinity mode the value is a percent of max health, e.g. 10 with a
                        // maximum of 2000 gives 200; value is reassigned, so any later type in the
                        // same entry reads the converted amount.
                        value = UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity ? (pcCharacter.GETStatInfo.GetMaxHealth * value /100) : value;
                        itemManager.AcquisitionItem(LANVAREX.InGameItemType.RecoveryHP, value);
                        break;
                    case LANVAREX.CompensationType.SP:
                        // Same percent rule for mana in Infinity mode; other modes use the value
                        // as a flat amount.
                        value = UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity ? (pcCharacter.GETStatInfo.GetMaxMana * value / 100) : value;
                        itemManager.AcquisitionItem(LANVAREX.InGameItemType.RecoverySP, value);
                        break;
                }
            }
            // Plays the bonus light frames; this coroutine is started directly, not by name.
            StartCoroutine(BonusAnimation());
        }

        if (UnitySingleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity)
        {
            // The max-combo quest is checked only outside Infinity mode.
            Singleton<QuestManager>.instance.QuestSuccessCheck(LANVAREX.Quest_Type.MAXCombo, RushCount);
        }

        // Writes the digits of RushCount into both sprite lists, with the effect digits using the
        // "wh_" variant.
        NGUIHelper.SpriteToNumber(RushNumberList, RushCount, rushNumberString);
        NGUIHelper.SpriteToNumber(RushEffectNumberList, RushCount, string.Format("{0}wh_", rushNumberString));
        
        // Sets the pop target scale before the tweens are reset so this replay grows to
        // countingScale.
        RushNumberParent.to = Vector3.one * countingScale;
        RushTextEvent.to = Vector3.one * countingScale;

        NGUIHelper.ResetUITween(RushTextEvent);

        // Replays every alpha fade under RushAlphaEvent; the null and child-count checks let a
        // panel run without them.
        if (RushAlphaEvent != null && RushAlphaEvent.childCount > 0)
        {
            for (int i = 0; i < RushAlphaEvent.childCount; ++i)
            {
                NGUIHelper.ResetUITween(RushAlphaEvent.GetChild(i).GetComponent<TweenAlpha>());
            }
        }
        UITweener[] tweeningFactor = RushNumberParent.GetComponents<UITweener>();
        for (int i = 0; i < tweeningFactor.Length; ++i)
        {
            NGUIHelper.ResetUITween(tweeningFactor[i]);
        }
        // After one scale tween duration, SetDefaltScale lowers the target so the next replay
        // settles at defaltScale.
        Invoke("SetDefaltScale", RushNumberParent.duration);
    }


    #endregion
    public void SetActivate(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
    #region TweenEvent
    public void SetDefaltScale()
    {
        // Lowers both tween targets and resets every base digit to opaque white, clearing any tint
        // or fade the tweens left.
        RushNumberParent.to = Vector3.one * defaltScale;
        RushTextEvent.to = Vector3.one * defaltScale;

        int count = RushNumberList.Count;
        Color curColor = Color.white;
        curColor.a = 1f;

        for (int i=0; i<count; i++)
            RushNumberList[i].color = curColor;

        
    }
    #endregion

    private IEnumerator BonusAnimation()
    {
        // Frame names run from 1 to 4 through this pattern.
        string lightSpriteName = "combo_bonus_light0{0}";
        int count = 1;

        m_RushBonusLight.spriteName = string.Format(lightSpriteName, count);
        m_RushBonusLight.gameObject.SetActive(true);

        float waitTIme = 0;
        // Uses real time since startup, so the animation keeps its pace when Time.timeScale
        // changes.
        float preTIme = Time.realtimeSinceStartup;

        while (count < 4)
        {
            yield return null;
            waitTIme += Time.realtimeSinceStartup - preTIme;
            preTIme = Time.realtimeSinceStartup;

            // Every m_fBonusFrameTime of elapsed time advances one frame; with 0.3 seconds, frames
            // 2, 3 and 4 appear at about 0.3, 0.6 and 0.9 seconds.
            if (waitTIme < m_fBonusFrameTime)
            {
                continue;
            }
            else
            {
                // Subtracting keeps the leftover time instead of zeroing it, so a slow frame does
                // not delay the following steps.
                waitTIme -= m_fBonusFrameTime;
                m_RushBonusLight.spriteName = string.Format(lightSpriteName, ++count);
            }
        }
        // Holds the last frame until m_fBounsLastTime has built up, counting the leftover from the
        // loop above.
        while (true)
        {
            yield return null;
            waitTIme += Time.realtimeSinceStartup - preTIme;
            preTIme = Time.realtimeSinceStartup;

            if (waitTIme < m_fBounsLastTime)
            {
                continue;
            }
            else
            {               
                break;
            }
        }

        m_RushBonusLight.gameObject.SetActive(false);
    }

    private IEnumerator InfinityTimeBonusAnimation(int timeSec)
    {
        string lightSpriteName = "bonus_light0{0}";
        int count = 1;

        infinityTimeBonusLight.spriteName = string.Format(lightSpriteName, count);
        infinityTimeBonusLight.gameObject.SetActive(true);

        // The "+time" sprite name is "bonus_" plus the seconds added, so a sprite must exist for
        // each time reward value.
        infinityBonusTimeAdd.spriteName = string.Format("bonus_{0}", timeSec);
        infinityBonusTimeAdd.gameObject.SetActive(true);

        float waitTIme = 0;
        float preTIme = Time.realtimeSinceStartup;

        while (count < 4)
        {
            yield return null;
            waitTIme += Time.realtimeSinceStartup - preTIme;
            preTIme = Time.realtimeSinceStartup;

            if (waitTIme < m_fBonusFrameTime)
            {
                continue;
            }
            else
            {
                waitTIme -= m_fBonusFrameTime;
                infinityTimeBonusLight.spriteName = string.Format(lightSpriteName, ++count);
            }
        }
        // Holds the last light frame for m_fBounsLastTime before the text starts to rise.
        while (true)
        {
            yield return null;
            waitTIme += Time.realtimeSinceStartup - preTIme;
            preTIme = Time.realtimeSinceStartup;

            if (waitTIme < m_fBounsLastTime)
            {
                continue;
            }
            else
            {
                break;
            }
        }

        Vector3 posCurrent = GETInfinityBonusTweenPos.transform.localPosition;
        // The end point keeps x and adds infinityBonusTimeYForce to y, e.g. from (0, 40) to (0,
        // 70).
        Vector3 posEnd = Vector3.right * posCurrent.x + Vector3.up * (posCurrent.y + infinityBonusTimeYForce);
        NGUIHelper.SetTweenPosition(GETInfinityBonusTweenPos, posCurrent, posEnd, infinityBonusPosDuration);
        // The fade and the rise start together; InfinityBonusTimeTextEventBegin disables both
        // tweens before any replay.
        NGUIHelper.SetTweenAlpha(GETInfinityBonusTweenAlpha, 1f, 0f, infinityBonusAlphaDuration);
    }

    /// <summary>
    /// Called by Invoke after a Coin reward's duration to clear the flag set in IncreaseRushCount.
    /// </summary>
    private void EndCoin()
    {
        UnitySingleton<InGamePlayManager>.instance.GETRushComboCoinX2Event = false;
    }

    /// <summary>
    /// Called by Invoke after a Gold reward's duration to clear the flag set in IncreaseRushCount.
    /// </summary>
    private void EndGold()
    {
        UnitySingleton<InGamePlayManager>.instance.GETRushComboGoldEvent = false;
    }
}

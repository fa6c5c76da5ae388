/*
 * Shows the stage title at the start of a run and starts the run when the title animation ends.
 * Awake_Init fills the two labels for the current game mode, reading chapter and stage from the
 * data manager. PlayEndEvent fades the title children and, 0.4 seconds later, the blood overlay.
 * AnimationEndSuccess sets the global run flag and finds the player. It then starts background
 * flow, the run animation and music for the mode, or shows a tutorial panel. Finally it applies
 * the stored boosters and calls MomoryReset and the base end step.
 */
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class UIMapNamePanel : UIPanelBase
{
    /// <summary>
    /// Blood overlay fade, replayed by PlayBloodHideEvent.
    /// </summary>
    public TweenAlpha m_AlphaBlood;

    /// <summary>
    /// Stageのテキストを表示するRoot
    /// </summary>
    public GameObject m_AlphaStageNameRoot;

    /// <summary>
    /// MapNameのTween
    /// </summary>
    public TweenPosition m_posSwift;
    public UILabel stageText;
    public UILabel stageInfoText;
    /// <summary>
    /// Starts at 1 and is overwritten from the data manager in the Guerrilla, Boss and Normal
    /// branches. Chapter is filled the same way and is reused in AnimationEndSuccess to pick music.
    /// </summary>
    private int stage = 1;

    public float DisappearTime = .5f;
    int chapter;

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Empty override, so a close request does not run the base close for this panel.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();

        // Infinity and Experience show a single centred label. Guerrilla, Boss and Normal show the
        // stage title plus the info label placed about 40 units lower.
        switch(UnitySingleton<DataManager>.instance.GETGameMode) {
        case GameMode.Infinity:
            stageText.gameObject.SetActive(false);
            stageInfoText.fontSize = 126;
            stageInfoText.transform.localPosition = Vector3.zero;
            // Difficulty 0 and every other difficulty use different text entries.
            if(UnitySingleton<DataManager>.instance.GETInfinityDifficulty == 0) {
                stageInfoText.text = UnitySingleton<DataManager>.instance.GetText(13001458);    
            } else {
                stageInfoText.text = UnitySingleton<DataManager>.instance.GetText(13001459);    
            }
            break;

        case GameMode.Guerrilla:  
            chapter = UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter;
            stage = UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage;
            // GetStageInfo returns a nullable value, and .Value throws if the chapter and stage
            // pair has no entry.
            stageText.text = string.Format("{0}", UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value.stageText);
            stageText.gameObject.SetActive(true);
            stageInfoText.fontSize = 126;
            stageInfoText.transform.localPosition = Vector3.right * 0.0f + Vector3.up * -39.98f;
            // Literal backslash-n pairs in the table text become real line breaks.
            stageInfoText.text = string.Format("{0}", UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value.stageInfoText.Replace(@"\n", "\n"));
            break;

        case GameMode.Boss:
            chapter = UnitySingleton<DataManager>.instance.GETBossDungeonChapter;
            stage = UnitySingleton<DataManager>.instance.GETBossDungeonStage;
            stageText.text = string.Format("{0}", UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value.stageText);
            stageText.gameObject.SetActive(true);
            stageInfoText.fontSize = 126;
            stageInfoText.transform.localPosition = Vector3.right * 0.0f + Vector3.up * -39.98f;
            stageInfoText.text = string.Format("{0}", UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value.stageInfoText.Replace(@"\n", "\n"));
            break;

        case GameMode.Normal:
            chapter = UnitySingleton<DataManager>.instance.Chapter;
            stage = UnitySingleton<DataManager>.instance.Stage;
            stageText.text = string.Format("{0}", UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value.stageText);
            stageText.gameObject.SetActive(true);
            stageInfoText.fontSize = 126;
            stageInfoText.transform.localPosition = Vector3.right * 0.0f + Vector3.up * -39.98f;
            stageInfoText.text = string.Format("{0}", UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value.stageInfoText.Replace(@"\n", "\n"));
            break;

        case GameMode.Experience:
            stageText.gameObject.SetActive(false);
            stageInfoText.transform.localPosition = Vector3.zero;
            stageInfoText.fontSize = 186;
            // Experience mode uses a larger 186 font on a label 1136 units wide.
            stageInfoText.width = 1136;
            stageInfoText.text = UnitySingleton<DataManager>.instance.GetText(13001536);
            break;
        }
        // The info label is activated in every mode; a mode with no case here keeps whatever text
        // the label already had.
        stageInfoText.gameObject.SetActive(true);
    }

    public void PlayEndEvent()
    {
        if (m_AlphaStageNameRoot != null)
        {
            // The TweenAlpha on each direct child of the root is restarted forward.
            if (m_AlphaStageNameRoot.transform.childCount > 0)
            {
                for (int j = 0; j < m_AlphaStageNameRoot.transform.childCount; j++)
                {
                    TweenAlpha stageAlpha = m_AlphaStageNameRoot.transform.GetChild(j).GetComponent<TweenAlpha>();
                    NGUIHelper.ResetUITween(stageAlpha, true, false , 0.0f, true);
                }
            }
        }

        // Cancelling a pending call first means repeated PlayEndEvent calls produce one blood
        // fade, 0.4 seconds after the latest call.
        if (IsInvoking("PlayBloodHideEvent") == true)
        {
            CancelInvoke("PlayBloodHideEvent");
        }

        Invoke("PlayBloodHideEvent", .4f);
    }

    private void PlayBloodHideEvent()
    {
        NGUIHelper.ResetUITween(m_AlphaBlood, true, false, 0.0f, true);
    }

    public override void AnimationEndSuccess()
    {
        // Turns the global run flag on before the mode-specific start work.
        UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = true;

        PCBehavior player = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
        // When the play manager has no player, every loaded PCBehavior is searched, inactive ones
        // included, and the last entry in the result becomes the player.
        if (player == null)
        {
            UnityEngine.Object [] ob = Resources.FindObjectsOfTypeAll(typeof(PCBehavior));
            if (ob != null && ob.Length > 0)
            {
                for (int i = 0; i < ob.Length; i++)
                {
                    PCBehavior find = ob[i] as PCBehavior;
                    if (find != null)
                    {
                        player = find;
                    }
                    else
                    {
                        player = Singleton<Groups>.instance.GETPCGroup.transform.GetChild(0).GetComponent<PCBehavior>();
                    }
                }
            }
           
        }

        // Tutorial play only plays the tutorial music and shows the tutorial panel; it skips
        // background flow, the run animation and music for the mode.
        if (UnitySingleton<InGamePlayManager>.instance.GETIsTutorial) {
            // 튜토리얼 브금 출력ロ
            UnitySingleton<AudioManager>.instance.PlayBGM("Tutorial_Intro","Tutorial_Loop",false);
            UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false);
        } else {
            switch(UnitySingleton<DataManager>.instance.GETGameMode) {
            case GameMode.Infinity:
                UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1.0f);
                
                UnitySingleton<InfinityManager>.instance.StartTimeWatch();
                UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.WAVE_PANEL, false);
                player.PlayRunAnimation();
                UnitySingleton<AudioManager>.instance.PlayBGM("Infinity", null, true);
                break;

            case GameMode.Guerrilla:
                UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1.0f);
                player.PlayRunAnimation();

                // Chapters 1000 and 1002 use music 1 plus the TakeFire sound, and 1001 uses music
                // 4. Any other chapter keeps the value read in Awake_Init.
                switch(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter) {
                case 1000:
                case 1002:
                    chapter = 1;
                    UnitySingleton<AudioManager>.instance.PlaySound("TakeFire", true, 0.0f);
                    break;
                case 1001:
                    chapter = 4;
                    break;
                }
                // Example: chapter 1001 gives the music name Stage04; the zero is fixed, so
                // chapter 12 would give Stage012.
                UnitySingleton<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", chapter), null, true);
                break;

            case GameMode.Boss:
                UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1.0f);
                player.PlayRunAnimation();
                switch(UnitySingleton<DataManager>.instance.GETBossDungeonChapter) {
                // Boss chapter 10000 uses music 1; other chapters keep the value read in
                // Awake_Init.
                case 10000:
                    chapter = 1;
                    break;
                }
                UnitySingleton<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", chapter), null, true);
                break;   
                
            case GameMode.Experience:
                UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1.0f);
                player.PlayRunAnimation();
                
                // Experience mode always plays Stage01.
                UnitySingleton<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", 1), null, true);
                break;  

            case GameMode.Normal:
            default:
                // Chapter 0 plays tutorial music and shows the in-game tutorial panel instead of
                // starting background flow and the run animation.
                if (UnitySingleton<DataManager>.instance.Chapter == 0)
                {
                    // 튜토리얼 브금 출력ロ
                    UnitySingleton<AudioManager>.instance.PlayBGM("Tutorial_Intro","Tutorial_Loop",false);
                    UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_GAME_PANEL, false);
                    if (panel)
                    {
                        UITutorialInGamePanel tutorialInGamePanel = panel as UITutorialInGamePanel;
                        if (tutorialInGamePanel)
                        {
                            int index = 0;
                            // Stages 1 to 5 map to fixed tutorial texture indexes, so stage 3
                            // gives 35; any other stage uses index 0.
                            switch (UnitySingleton<DataManager>.instance.Stage)
                            {
                            case 1:
                                index = 12;                            
                                break;
                            case 2:
                                index = 23;                            
                                break;
                            case 3:
                                index = 35;                            
                                break;
                            case 4:
                                index = 62;                            
                                break;
                            case 5:
                                index = 86;                            
                                break;
                            }

                            TutorialActionController tutorialActionController = UnitySingleton<TutorialActionController>.instance;
                            tutorialInGamePanel.GetTutorialTextureEvent(tutorialActionController.GetTutorialInGameTexture(index), tutorialActionController.GetTutorialInGameTextureInfos(index));
                        }
                    }
                }
                else
                {
                    UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1.0f);
                    player.PlayRunAnimation();
                    // Normal-mode music comes from ChapterConverter, not from the raw chapter
                    // number.
                    chapter = UtilManager.ChapterConverter();

                    UnitySingleton<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", chapter), null, true);

                    DataManager dataManager = UnitySingleton<DataManager>.instance;
                    // Chapters 1, 5, 6 and 10 add the TakeFire sound from stage 6 onward.
                    if (dataManager.Chapter == 1 || dataManager.Chapter == 5 || dataManager.Chapter == 6 || dataManager.Chapter == 10)
                    {
                        if(dataManager.Stage >= 6)
                        {
                            UnitySingleton<AudioManager>.instance.PlaySound("TakeFire", true, 0.0f);
                        }
                    }
                }
                break;
            }
        }

        // NOTE : 미스터리 박스를 통해서 장착된 부스터 부여 
        List<ThumBoosterType> thumBoosterList = UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList;
        // Boosters are applied in list order and each sets its own flag on the play manager. For
        // StageItem002, the presence of StageItem001 anywhere in the list decides the outcome. If
        // StageItem001 is present, only the double-attack effect is shown; otherwise AttackX2 is
        // called with 15.
        if(thumBoosterList != null && thumBoosterList.Count > 0) {
            for(int i = 0; i < thumBoosterList.Count; i++) {
                switch(thumBoosterList[i]) {
                case ThumBoosterType.StageItem001:
                    UnitySingleton<InGamePlayManager>.instance.GETThumBoosterHorseEvent = true;
                    // With DontRequireReceiver, the message is silently dropped when no component
                    // on the player handles it.
                    player.SendMessage("BeginHorseEvent", SendMessageOptions.DontRequireReceiver);
                    break;
                case ThumBoosterType.StageItem002:
                    UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = true;
                    UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 = false;
                    if(thumBoosterList.Contains(ThumBoosterType.StageItem001)) {        
                        UnitySingleton<ItemManager>.instance.SetAttackX2OnlyEffectShow();
                    } else {
                        UnitySingleton<ItemManager>.instance.AttackX2(false, 15.0f);
                    }
                    break;
                case ThumBoosterType.StageItem003:
                    UnitySingleton<InGamePlayManager>.instance.GETThumBoosterRushCountX2 = 1;
                    break;
                case ThumBoosterType.StageItem004:
                    UnitySingleton<InGamePlayManager>.instance.GETIsThumBoosterMagnet = true;
                    player.SendMessage("ExternalMagnetEventStart", SendMessageOptions.DontRequireReceiver);
                    break;
                case ThumBoosterType.StageItem005:
                    UnitySingleton<InGamePlayManager>.instance.GETTIshumBoosterResurrection = true;
                    break;
                }                
            }
        }

        // MomoryReset runs after all boosters are applied and before the base end step.
        MomoryReset();
        base.AnimationEndSuccess();
    }

    /// <summary>
    /// Cancels its own pending Invoke and starts the bonus stage. It then runs only the base end
    /// step, without this class's run-start logic.
    /// </summary>
    private void BitBallDelayClosePanel()
    {
        CancelInvoke("BitBallDelayClosePanel");

        //장동탁  스테이지입니다.
        UnitySingleton<MapManager>.instance.DongTakBonusStage();

        base.AnimationEndSuccess();
    }
}

/*
 * Tracks two kinds of quests for a stage run. LocalQuestBase objects are per-stage star conditions
 * kept in QuestManager's dictionary, each seeded from the stage's saved star state and cleared
 * once a reported value reaches its threshold; ExactCalculation folds them into a star array.
 * GlobalQuestBase follows one persistent quest whose progress and completion are saved through
 * CustomPlayerPrefs keys. Initialization has to run before the checks, since it fills the
 * dictionary and creates the global quest; QuestClearConfirm then settles the global quest from
 * the game result.
 */
using System;
using System.Collections.Generic;
using LANVAREX;
using IXRIVIA;

/// <summary>
/// A star condition for the current stage; QuestClear starts true when that star was already
/// earned, and then Check returns true without counting.
/// </summary>
public class LocalQuestBase
{
    public string QuestName;
    public bool QuestClear;
    /// <summary>
    /// Set once in the constructor and never changed by Check, while QuestClear can turn true
    /// during play.
    /// </summary>
    public bool isOldClear;
    protected int count;
    protected int SuccessCount;

    Quest_Type m_QuestType;

    public LocalQuestBase(string name, Quest_Type _Type, int successCount)
    {
        m_QuestType = _Type;
        QuestName = name;
        SuccessCount = successCount;
        DataManager _manager = UnitySingleton<DataManager>.instance;
        // The star array is indexed by the quest type's integer value, so each Quest_Type used
        // must be a valid index into it.
        bool[] starArray = _manager.GetStageStarClearState(_manager.GetChangedStageIndex(_manager.Chapter, _manager.Stage));
        isOldClear = QuestClear = starArray[(int)_Type];
    }
    // 성공여부를 체크한다.
    public virtual bool Check(int iValue)
    {
        if (QuestClear)
            return true;

        // MonsterKill adds one per call and ignores iValue; every other type replaces the count
        // with iValue, so a MAXCombo report of 30 against a threshold of 30 clears it.
        switch (m_QuestType)
        {
            case Quest_Type.MonsterKill:
                count++; break;
            default:
                count = iValue; break;
        }

        bool IsClear = false;
        // Clearing sticks, because the early return answers true for all later calls. A threshold
        // of 0, as used for None and AllClear, clears on the first call with a non-negative value.
        if (count < SuccessCount)
        {
            IsClear = false;
        }
        else
        {
            QuestClear = true;
            IsClear = true;
        }

        return IsClear;
    }

    public bool Check()
    {
        return QuestClear;
    }
}

/// <summary>
/// Progress of the single global quest in play, built from saved progress; achieve amounts are
/// accumulated across Check calls.
/// </summary>
public class GlobalQuestBase
{
    public int currentQuestID;
    private int questAchieveCurrent;
    private int questAchieveMax;
    private bool isCurrentQuestComplete;
    private bool isCurrentQuestConfim;

    public GlobalQuestBase(int Id, int achieveCurrent, int achieveMax, TableStuff rewardInfo)
    {
        currentQuestID = Id;
        questAchieveCurrent = achieveCurrent;
        questAchieveMax = achieveMax;
    }

    public bool GETCurrentQuestComplete
    {
        get { return isCurrentQuestComplete; }
    }

    public virtual bool Check(int achieveCurrentValue)
    {
        if (isCurrentQuestComplete)
            return true;

        // Adds the delta, pushes the new total to the main game panel, then compares it with the
        // maximum; for example 7 saved plus 3 against a maximum of 10 reaches 10 and completes.
        questAchieveCurrent += achieveCurrentValue;
        UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.gameObject, "GlobalQuestAchieveFlush", questAchieveCurrent);

        if (questAchieveCurrent >= questAchieveMax)
        {
            isCurrentQuestComplete = true;
            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.gameObject, "GlobalQuestComplete");    // quest success event
            return true;
        }
        else
        {
            // Progress is saved only while incomplete; completion itself is recorded later by
            // QuestClearConfirm.
            CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentAchieveCurrent, questAchieveCurrent);
        }

        return false;
    }

    public void QuestClearConfirm()
    {
        // The confirm flag makes this run once per instance; what it does depends on the game
        // result.
        if (isCurrentQuestConfim)
            return;

        isCurrentQuestConfim = true;
        switch (UnitySingleton<InGamePlayManager>.instance.GETGameResult)
        {
            case GameResult.Victory:
            case GameResult.EventDungeon:
                if (isCurrentQuestComplete)
                {
                    // For a completed quest the current ID key is removed, completion records are
                    // written with both achieved and max set to the table maximum, and the
                    // new-quest flag is set.
                    CustomPlayerPrefs.DeleteRegistKey(DataKey.QuestCurrentID);
                    CustomPlayerPrefs.SetIntData(string.Format(DataKey.QuestCompleteObtainedItem, currentQuestID), currentQuestID);
                    CustomPlayerPrefs.SetBool(DataKey.QuestNew, true);
                    CustomPlayerPrefs.SetIntData(string.Format(DataKey.QuestCompleteAchieveCurrent, currentQuestID), UnitySingleton<DataManager>.instance.GETQuestTable[currentQuestID].questAchieveMax);
                    CustomPlayerPrefs.SetIntData(string.Format(DataKey.QuestCompleteAchieveMax, currentQuestID), UnitySingleton<DataManager>.instance.GETQuestTable[currentQuestID].questAchieveMax);

                    // Searches forward for a waiting quest: with current ID 100 it tries 101, 102
                    // and so on, for as many steps as the table has entries, and promotes the
                    // first whose wait key holds its own ID, starting it at progress 0 with the
                    // table maximum.
                    for (int i = 0; i < UnitySingleton<DataManager>.instance.GETQuestTable.Count; i++)
                    {
                        int checkNextQuestID = currentQuestID + i + 1;

                        if (CustomPlayerPrefs.GetIntData(string.Format(DataKey.QuestWaitID, checkNextQuestID)) == checkNextQuestID)
                        {
                            CustomPlayerPrefs.DeleteRegistKey(string.Format(DataKey.QuestWaitID, checkNextQuestID));
                            CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentID, checkNextQuestID);
                            CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentAchieveCurrent, 0);
                            CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentAchieveMax, UnitySingleton<DataManager>.instance.GETQuestTable[checkNextQuestID].questAchieveMax);
                            break;
                        }
                    }
                }
                break;

            // 실패하거나 튜토리얼에서 들어왔을 경우
            case GameResult.Fail:
            case GameResult.Tutorial:
                // Progress resets to 0; results not listed in this switch change nothing.
                CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentAchieveCurrent, 0);
                break;
        }
    }


}

public class QuestManager : Singleton<QuestManager>
{
    // Quest table ids of the barricade quests. Each quest comes as a pair 13 ids apart (ACM, then
    // PMM), like the ids the other GlobalQueckCheck callers pass.
    public struct QuestKey
    {
        public const int item_BarricadeCrush_ACM = 24000010;
        public const int item_BarricadeCrush__PMM = 24000023;
        public const int item_BarricadeBoom_ACM = 24000011;
        public const int item_BarricadeBoom__PMM = 24000024;
    }

    // Quest 해금 조건
    private Dictionary<Quest_Type, LocalQuestBase> m_QuestDictionary;

    /// <summary>
    /// Created on first access so it can be used before Initialization, which clears and refills
    /// it.
    /// </summary>
    public Dictionary<Quest_Type, LocalQuestBase> QuestDictionary
    {
        get
        {
            if (m_QuestDictionary == null)
            {
                m_QuestDictionary = new Dictionary<Quest_Type, LocalQuestBase>();
            }

            return m_QuestDictionary;
        }
    }

    //global
    GlobalQuestBase globalQuestBase;
    GlobalCurrentQuestInfo currentQuestInfo;

    public GlobalQuestBase GETGlobalQuestBase
    {
        get { return globalQuestBase; }
    }

    public void Initialization()
    {
        DataManager _manager = UnitySingleton<DataManager>.instance;
        // Local quests are built before the global quest; both read the same DataManager.
        LocalStartQuestInit(_manager);
        GlobalQuestInit(_manager);
    }

    private void LocalStartQuestInit(DataManager manager)
    {
        // Cleared first so repeated initialization starts empty; in Infinity mode it stays empty.
        QuestDictionary.Clear();

        switch (UnitySingleton<DataManager>.instance.GETGameMode)     //infinity mode one-man dun nothing
        {
            case GameMode.Infinity:
                break;

            default:
                {
                    // 퀘스트 여러개 추가 가능(인덱스 몇번부터 시작인지 지정함)
                    int i = 13000051;
                    // Five entries are added in total; None and AllClear get a threshold of 0.
                    QuestDictionary.Add(Quest_Type.None, new LocalQuestBase("None", Quest_Type.None, 0));
                    int MAXCOMBO = 30;
                    // Text IDs are used in order from the index in i, one for each quest that
                    // takes its name from table text.
                    string MAXSTR = manager.GetText(i++);

                    // The text is changed so its number matches MAXCOMBO, which is 30 rather than
                    // 50.
                    if (MAXSTR.Contains("50"))
                        MAXSTR = MAXSTR.Replace("50", "30");

                    QuestDictionary.Add(Quest_Type.MAXCombo, new LocalQuestBase(MAXSTR, Quest_Type.MAXCombo, MAXCOMBO));
                    // Thresholds scale with the stage: 90% of the monster position pool,
                    // truncated, so 25 positions need 22 kills; and 80% of player health, so 100
                    // health needs 80.
                    QuestDictionary.Add(Quest_Type.MonsterKill, new LocalQuestBase(manager.GetText(i++), Quest_Type.MonsterKill, (int)(UnitySingleton<MonsterMananger>.instance.PosPoolCount * 0.9f)));
                    QuestDictionary.Add(Quest_Type.RemainderHP, new LocalQuestBase(manager.GetText(i++), Quest_Type.RemainderHP, (int)(UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo.GetHealth * 0.8f)));
                    QuestDictionary.Add(Quest_Type.AllClear, new LocalQuestBase("AllClear", Quest_Type.AllClear, 0));
                }
                break;
        }
    }

    private void GlobalQuestInit(DataManager manager)
    {
        // Builds the global quest only outside Infinity mode and when DataManager reports a quest
        // in play; otherwise globalQuestBase keeps its previous value, which is null before the
        // first successful build.
        if (manager.GETGameMode != GameMode.Infinity && manager.QuestCurrentPlaying())
        {
            int questID = CustomPlayerPrefs.GetIntData(DataKey.QuestCurrentID);
            currentQuestInfo.questTextInfo = manager.QuestText(questID);
            currentQuestInfo.questRewardInfo = manager.GetStuffInfo(manager.QuestReward(questID));
            currentQuestInfo.questAchieveCurrent = CustomPlayerPrefs.GetIntData(DataKey.QuestCurrentAchieveCurrent);
            currentQuestInfo.questAchieveMax = CustomPlayerPrefs.GetIntData(DataKey.QuestCurrentAchieveMax);

            globalQuestBase = new GlobalQuestBase(questID, currentQuestInfo.questAchieveCurrent, currentQuestInfo.questAchieveMax, currentQuestInfo.questRewardInfo);
        }
    }

    public void GlobalQueckCheck(int confirmQuestID, int achieveCurrent)
    {
        // Progress reports are ignored in Infinity and Experience modes, tutorial runs and chapter
        // 0.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity ||
            UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience ||
            UnitySingleton<InGamePlayManager>.instance.GETIsTutorial ||
            UnitySingleton<DataManager>.instance.Chapter == 0)
        {
            return;
        }

        // Only reports for the quest in play count; a different confirmQuestID is dropped.
        if (globalQuestBase != null &&
            globalQuestBase.currentQuestID == confirmQuestID)
            globalQuestBase.Check(achieveCurrent);
    }

    public bool QuestSuccessCheck(Quest_Type type, int iValue = 0)
    {
        if (QuestDictionary.ContainsKey(type))
            return QuestDictionary[type].Check(iValue);

        return false;
    }

    public bool StarQuestSuccessCheck(Quest_Type type)
    {
        // There is no ContainsKey guard, so the type must already be in the dictionary; a missing
        // type, such as any type in Infinity mode, throws KeyNotFoundException.
        return QuestDictionary[type].Check();
    }

    /// <summary>
    /// 최종정산
    /// </summary>
    public bool[] ExactCalculation()
    {
        // Slot 0 starts true and the rest false; each cleared quest sets the slot at its type's
        // integer value, so those values must stay below 5.
        bool[] IsClear = new bool[5] { true, false, false, false, false };

        foreach (Quest_Type Type in QuestDictionary.Keys)
        {
            if (QuestDictionary[Type].QuestClear)
            {
                IsClear[(int)Type] = QuestDictionary[Type].QuestClear;
            }
        }

        return IsClear;
    }

    public void QuestClearConfirm()
    {
        if (globalQuestBase != null)
            globalQuestBase.QuestClearConfirm();
    }

    void OnApplicationQuit()
    {
        // An unfinished global quest has its saved progress reset to 0 on quit, so partial
        // progress saved by Check is not carried into the next session.
        if (globalQuestBase != null)
        {
            if (!globalQuestBase.GETCurrentQuestComplete)
            {
                CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentAchieveCurrent, 0);
            }
        }
    }

    /// <summary>
    /// Values loaded for the current global quest; only the achieve values and reward go into the
    /// GlobalQuestBase constructor.
    /// </summary>
    struct GlobalCurrentQuestInfo
    {
        public string questTextInfo;
        public TableStuff questRewardInfo;
        public int questAchieveCurrent;
        public int questAchieveMax;
    }
}

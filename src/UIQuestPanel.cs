/*
 * Builds the quest board list. Awake_Init collects every quest ID from DataManager's quest table,
 * sorts them, and makes four passes over the list: current, completed awaiting reward, waiting and
 * completed. Each pass creates a bar prefab under the grid for each quest whose CustomPlayerPrefs
 * value matches its ID. Bars are named and keyed by a creation index that keeps counting across
 * the passes. Init registers a QuestTableResetCommand so other code can call ExternalTableReset to
 * rename an object past the last bar and reposition the grid. Update scrolls a two-tile background
 * without end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// Wraps the panel so CommandManager can run ExternalTableReset by key; the panel is stored only
/// when it is not null.
/// </summary>
public class QuestTableResetCommand : Command
{
    UIQuestPanel panelQuest;

    public QuestTableResetCommand(UIQuestPanel questPanel)
    {
        if (questPanel != null)
        {
            panelQuest = questPanel;
        }
    }
    
    /// <summary>
    /// arg must be a GameObject, because the cast throws an InvalidCastException for any other
    /// type.
    /// </summary>
    public override bool Excute(object arg)
    {
        panelQuest.ExternalTableReset((GameObject)arg);
        return base.Excute(arg);
    }
}


public class UIQuestPanel : UIPanelBase {

    /// <summary>
    /// Key under which Init registers the reset command in CommandManager.
    /// </summary>
    public static string questTableResetPosition = "questTableResetPosition";

    public Transform questBgParent;
    public Transform[] questBgChilds;
    public UIGrid table;

    public float questBgChildsSpeed = 0.5f;
    /// <summary>
    /// Number of background tile wraps Update has performed so far.
    /// </summary>
    private int questBgChildCurrentCount = 1;
    private int lastQuestIndex = 1;
    /// <summary>
    /// Each read increments and returns the counter, so successive reads give 2, 3, 4 and so on.
    /// Once the counter passes 100000 it drops back to 10000 before incrementing, so that read
    /// returns 10001.
    /// </summary>
    private int GETQuestLastIndex
    {
        get
        {
            if (lastQuestIndex > 100000) lastQuestIndex = 10000;
            lastQuestIndex++;
            return lastQuestIndex;
        }
    }

    private Dictionary<int, UIQuestBar> questBarTable = new Dictionary<int, UIQuestBar>();
    private List<int> allQuestIDList = new List<int>();

    /// <summary>
    /// Keys run from 0 to Count-1, so this looks up the last-created bar and parses its numeric
    /// name. For example, with five bars (the last named "4") and the counter returning 2, go is
    /// renamed "6".
    /// </summary>
    public void ExternalTableReset(GameObject go)
    {
        int lastIndex = Convert.ToInt32(questBarTable[questBarTable.Count - 1].name) + GETQuestLastIndex;
        go.name = lastIndex.ToString();
        table.repositionNow = true;
    }

    private void OnEnable()
    {
        // Asks the helper to reposition the grid every time the panel is enabled.
        NGUIHelper.SetTableReposition(table.gameObject, Vector3.zero, 8f, null);
    }

    /// <summary>
    ///  QuestState 상태에 맞게 퀘스트바를 관리.
    /// </summary>
    public override void Awake_Init()
    {
        base.Awake_Init();

        // 서버 통신 갱신에 의해 퀘스트 리셋이 필요하기에 여기서 초기화
        allQuestIDList.Clear();
        questBarTable.Clear();

        // 검출할 모든 퀘스트 데이터를 검색
        foreach (int key in UnitySingleton<DataManager>.instance.GETQuestTable.Keys)
        {
            allQuestIDList.Add(key);
        }

        // Sorting makes each pass create its bars in ascending quest ID order.
        allQuestIDList.Sort();
        
        int count = allQuestIDList.Count;
        // One index is shared by all four passes, so the bar keys and names run from 0 to n-1 in
        // category order.
        int createIndex = 0;

        // 현재 진행중인 퀘스트를 최상단부터 배치
        for (int i = 0; i < count; i++)
        {

            int questID = allQuestIDList[i];
            // Only the first matching quest gets a current bar, because the loop breaks after it.
            if (CustomPlayerPrefs.GetIntData(DataKey.QuestCurrentID) == questID)
            {
                CreateQuestBar(questID, "UIQuestItem_Current", createIndex);
                string questName = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_CURRENT).questHanType;
                questName = questName.Replace("\\n", "\n");
                questBarTable[createIndex].GETQuestName.text = questName;
                questBarTable[createIndex].GETQuestRewardState.text = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_CURRENT).questButtonInfo;
                createIndex++;
                break;
            }
        }

        //  퀘스트 보상을 받지 않은 퀘스트를 배치
        for (int i = 0; i < count; i++)
        {
            int questID = allQuestIDList[i];
            // A quest belongs to a category when the value stored under its per-quest key equals
            // its own ID. A quest that matches several keys gets a bar in each of those passes.
            if (CustomPlayerPrefs.GetIntData(string.Format(DataKey.QuestCompleteObtainedItem, questID)) == questID)
            {
                CreateQuestBar(questID, "UIQuestItem_CompleteWait", createIndex);
                string questName = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_COMPLETE_OBTAINED).questHanType;
                questName = questName.Replace("\\n", "\n");
                questBarTable[createIndex].GETQuestName.text = questName;
                questBarTable[createIndex].GETQuestRewardState.text = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_COMPLETE_OBTAINED).questButtonInfo;
                // Only bars awaiting reward get their reward item filled in here.
                questBarTable[createIndex].SetQuestCompleteRewardItem(questID);
                createIndex++;
            }
        }
		
		// 다음 퀘스트를 배치
		for (int i = 0; i < count; i++)
        {
            int questID = allQuestIDList[i];
            if (CustomPlayerPrefs.GetIntData(string.Format(DataKey.QuestWaitID, questID)) == questID)
            {
				CreateQuestBar(questID, "UIQuestItem_Wait", createIndex);
				string questName = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_WAIT).questHanType;
                questName = questName.Replace("\\n", "\n");
                questBarTable[createIndex].GETQuestName.text = questName;
                questBarTable[createIndex].GETQuestRewardState.text = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_WAIT).questButtonInfo;
                createIndex++;
            }
        }


        // 완료 퀘스트를 배치
        for (int i = 0; i < count; i++)
        {
            int questID = allQuestIDList[i];
            if (CustomPlayerPrefs.GetIntData(string.Format(DataKey.QuestCompleteID, questID)) == questID)
            {
                CreateQuestBar(questID, "UIQuestItem_Complete", createIndex);
                string questName = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_COMPLETE).questHanType;
                questName = questName.Replace("\\n", "\n");
                questBarTable[createIndex].GETQuestName.text = questName;
                questBarTable[createIndex].GETQuestRewardState.text = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_COMPLETE).questButtonInfo;
                createIndex++;
            }
        }

        // Releases assets that are no longer referenced after the prefabs have been loaded.
        Resources.UnloadUnusedAssets();
        table.repositionNow = true;
    }

    public override void Init()
    {
        base.Init();
		//테이블을 퀘스트 칠판으로 들어왔을때 리셋시켜주기 위해 커멘드 추가
        Singleton<CommandManager>.instance.Add(questTableResetPosition, new QuestTableResetCommand(this));
    }

    /// <summary>
    /// Creates nothing for quest ID 0. Otherwise it loads the named prefab under the grid, makes
    /// sure it has a UIQuestBar, names it by the index and registers it. Dictionary.Add throws on a
    /// repeated index, which is why Awake_Init clears the table first.
    /// </summary>
    private void CreateQuestBar(int questID, string barName, int barCreateIndex)
    {
        if (questID != 0)
        {
            ResourceManager sourceManager = UnitySingleton<ResourceManager>.instance;
            GameObject questPrefap = sourceManager.LoadPrefap(NGUIResourcesPath.NGUILobbyPanelPath + barName, table.gameObject, Vector3.zero, Vector3.zero);
            if (!questPrefap.GetComponent<UIQuestBar>()) questPrefap.AddComponent<UIQuestBar>();
            questPrefap.name = barCreateIndex.ToString();
            // The indexer assignment that follows stores the same component Add just stored.
            questBarTable.Add(barCreateIndex, questPrefap.GetComponent<UIQuestBar>());
            questBarTable[barCreateIndex] = questPrefap.GetComponent<UIQuestBar>();
            questBarTable[barCreateIndex].GETQuestRewardTextInfo.text = UnitySingleton<DataManager>.instance.GETQuestTable[questID].questText;
            UIQuestBar rewardQuestPrefap = questBarTable[barCreateIndex].GetComponent<UIQuestBar>();
            if (rewardQuestPrefap)
            {
                UISprite rewardSprite = rewardQuestPrefap.GETQuestRewardSprite;
                UILabel rewardValue = rewardQuestPrefap.GETQuestRewardValue;

                // The reward sprite and label are passed by ref so the helper can fill them from
                // the quest's reward data.
                NGUIHelper.GetRewardItemIcon(UnitySingleton<DataManager>.instance.QuestReward(questID), questID, ref rewardSprite, ref rewardValue);
            }
        }
    }

    private void Update()
    {
        if (questBgParent != null)
        {
            // Moves the parent left in world space at questBgChildsSpeed units per second.
            questBgParent.position += Vector3.left * Time.deltaTime * questBgChildsSpeed;

            Vector3 localPos = questBgParent.localPosition;

            // Tiles are 1136 units wide. Each time the local x passes -1136 times the count, the
            // count goes up and the tile at count % 2 jumps right by 2272. For example, with count
            // 1 and x at -1137, the ratio is about 1.0009, so count becomes 2 and tile 0 moves
            // ahead.
            if (localPos.x / -1136f > questBgChildCurrentCount)
            {
                questBgChilds[++questBgChildCurrentCount % 2].localPosition += Vector3.right * 1136 * 2;
            }
        }
    }

    /// <summary>
    /// Clears the bar table, then destroys every grid child and the UIGrid component. Destroy is
    /// deferred to the end of the frame, so childCount does not shrink during the loop.
    /// </summary>
    public override void OnDestroy()
    {
        if (questBarTable != null && questBarTable.Count > 0)
        {
            List<int> removeIndexList = new List<int>();
            removeIndexList.Clear();
            foreach (int key in questBarTable.Keys)
            {
                removeIndexList.Add(key);
            }

            for (int i = 0; i < removeIndexList.Count; i++)
            {
                if (questBarTable.ContainsKey(removeIndexList[i]))
                {
                    questBarTable.Remove(removeIndexList[i]);
                }
            }

            questBarTable.Clear();
        }

        if (table != null)
        {
            for (int i = 0; i < table.transform.childCount; i++)
            {
                Destroy(table.transform.GetChild(i).gameObject);
            }

            Destroy(table);
        }

        base.OnDestroy();
    }
}

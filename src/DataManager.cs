/*
 * Loads the game's XML data tables into dictionaries and answers lookups on them. It also holds
 * session state, such as game mode, chapter, stage and infinity difficulty, that the in-game
 * lookups read. TableLoadFromIntro and TableLoadFromTitle fill the tables in bulk. Many tables
 * also load through a getter when found empty, but others are read straight from their fields and
 * stay empty until the bulk load has run. Stage clear stars are stored in CustomPlayerPrefs and
 * mirrored in clearStageTable, and chapter/stage pairs map to stage indices through a map that
 * StageIndexConverter builds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Gets its singleton behaviour from UnitySingleton. Several methods below read Chapter, Stage or
/// difficulty back through DataManager.instance or UnitySingleton&lt;DataManager&gt;.instance
/// rather than through this.
/// </summary>
public class DataManager : UnitySingleton<DataManager>
{
    /// <summary>
    /// Explicit values pin each choice to an integer. None (4) is the field default below, so the
    /// state reads None until a caller sets it.
    /// </summary>
    public enum SelectResultButtonState
    {
        Replay = 0,
        NextPlay = 1,
        StuffGetPlay = 2,
        BossStagePlay = 3,
        None = 4,
        GoCharShop = 5,
    }

    public SelectResultButtonState resultButtonState = SelectResultButtonState.None;

    /// <summary>
    /// Sets isUseDontDestroyOption before calling base.AwakeInit, so the flag is already true while
    /// the base initialisation runs. Moving the assignment after the call would leave it false
    /// during that run.
    /// </summary>
    protected override void AwakeInit()
    {
        isUseDontDestroyOption = true;
        base.AwakeInit();
    }

    public int GETSelectProb { get; set; }

    #region MyRegion
    /// <summary>
    /// Per-stage friend ranking arrays keyed by stage index. Entries are added or replaced but
    /// never removed, so once a key is set it stays registered for the object's lifetime.
    /// </summary>
    Dictionary<int, NetworkPacketProtocol.CStageFriendRankingInfo[]> friendRankingTable = new Dictionary<int, NetworkPacketProtocol.CStageFriendRankingInfo[]>();

    /// <summary>
    /// Exposes the live dictionary itself, so callers can change it directly. The methods below
    /// also go through this getter rather than the field.
    /// </summary>
    public Dictionary<int, NetworkPacketProtocol.CStageFriendRankingInfo[]> GETFriendRankingTable
    {
        get { return friendRankingTable; }
    }

    /// <summary>
    /// Registers a stage's list only the first time. Later calls for the same stage index are
    /// ignored, even if they bring newer data. A null array is stored as given, and
    /// AddFriendranking later treats it like an empty one.
    /// </summary>
    public void SetFriendRanking(int stageIndex, NetworkPacketProtocol.CStageFriendRankingInfo[] friendRankingList)
    {
        if(!GETFriendRankingTable.ContainsKey(stageIndex))
        {
            GETFriendRankingTable.Add(stageIndex, friendRankingList);
        }
    }

    /// <summary>
    /// Merges one ranking record into the stage's cached array. The record is taken to belong to
    /// the in-use character. If that character's user_idx is already in the array, only its score
    /// is raised, and only when the new score is higher; otherwise the record is appended. New
    /// arrays or entries are created only for a score above zero. Example: cached 120 and incoming
    /// 150 stores 150, while incoming 90 leaves 120.
    /// </summary>
    public void AddFriendranking(int stageIndex, NetworkPacketProtocol.CStageFriendRankingInfo friendRankingInfo)
    {
        // Parsed once up front for the zero checks below. The loop parses the same value again
        // into myScore.
        int score = Convert.ToInt32(friendRankingInfo.score);

        if(GETFriendRankingTable.ContainsKey(stageIndex))
        {
            // A null or empty array is handled by the else branch, which replaces it with a
            // one-element array.
            if(GETFriendRankingTable[stageIndex] != null && GETFriendRankingTable[stageIndex].Length > 0)
            {
                bool searchResult = false;
                // 데이터는 있지만 로그인 한 캐릭터가 없을 경우 추가 해주면 된다.
                for(int i = 0; i < GETFriendRankingTable[stageIndex].Length; i++)
                {
                    // Null slots are skipped. The comparison uses the in-use character from
                    // NetworkTableHelper, not friendRankingInfo.user_idx, so every match found
                    // here is that character's row.
                    if(GETFriendRankingTable[stageIndex][i] != null &&
                        GETFriendRankingTable[stageIndex][i].user_idx == UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().user_idx)
                    {
                        searchResult = true;
                        int myScore = Convert.ToInt32(friendRankingInfo.score);

                        int useCharKillCount = Convert.ToInt32(GETFriendRankingTable[stageIndex][i].score);

                        // Only a strictly higher score replaces the stored one; an equal score
                        // leaves the row alone.
                        if(myScore > useCharKillCount)
                        {
                            GETFriendRankingTable[stageIndex][i].score = friendRankingInfo.score;
                        }
                    }
                }

                // Append path. Arrays have fixed length, so the old entries are copied into a
                // list, the new record is added at the end, and the result is stored as a new
                // array. A zero or negative score is never appended.
                if(!searchResult && score > 0)
                {
                    List<NetworkPacketProtocol.CStageFriendRankingInfo> tempList = new List<NetworkPacketProtocol.CStageFriendRankingInfo>();

                    tempList.Clear();

                    NetworkPacketProtocol.CStageFriendRankingInfo[] templateInfoList = GETFriendRankingTable[stageIndex];
                    tempList.AddRange(templateInfoList);
                    tempList.Add(friendRankingInfo);

                    GETFriendRankingTable[stageIndex] = tempList.ToArray();
                }
            }
            else
            {
                // The entry exists but holds no records. It becomes a one-element array when the
                // score is positive and stays as it was otherwise.
                if(score > 0)
                {
                    GETFriendRankingTable[stageIndex] = new NetworkPacketProtocol.CStageFriendRankingInfo[] { friendRankingInfo };
                }
            }
        }
        else
        {
            // 데이터가 아예 없을 경우 추가 해줘야 한다.
            if(score > 0)
            {
                // No entry at all. The stage key is created only for a positive score, so
                // IsFriendRankRegist stays false after a zero-score call.
                GETFriendRankingTable.Add(stageIndex, new NetworkPacketProtocol.CStageFriendRankingInfo[] { friendRankingInfo });
            }
        }
    }

    /// <summary>
    /// Returns a new list, so adding to it or removing from it leaves the cached array's length and
    /// order unchanged. Returns null when the stage has no entry.
    /// </summary>
    public List<NetworkPacketProtocol.CStageFriendRankingInfo> GetFriendRanking(int stageIndex)
    {
        if(GETFriendRankingTable.ContainsKey(stageIndex))
        {
            List<NetworkPacketProtocol.CStageFriendRankingInfo> templateList = new List<NetworkPacketProtocol.CStageFriendRankingInfo>();
            templateList.Clear();
            templateList.AddRange(GETFriendRankingTable[stageIndex]);
            return templateList;
        }
        return null;
    }

    /// <summary>
    /// True whenever the stage key exists, even if its array is null or empty.
    /// </summary>
    public bool IsFriendRankRegist(int stageIndex)
    {
        if(GETFriendRankingTable.ContainsKey(stageIndex))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region DataKey
    /// <summary>
    /// 게임모드
    /// </summary>
    public LANVAREX.GameMode GETGameMode { get; set; }

    /// <summary>
    /// Other code in this class treats 0 as Normal. GetInfinityBarricadeDamage and the infinity NPC
    /// lookups treat any other value as Hard, while GetInfinityRandRewardInfo acts only on the
    /// values 0 and 1.
    /// </summary>
    private int infinityDifficulty;
    public int GETInfinityDifficulty
    {
        get
        {
            return infinityDifficulty;
        }
        set
        {
            infinityDifficulty = value;
        }
    }

    /// <summary>
    /// 현재 스테이지
    /// </summary>
    private int mStage;
    /// <summary>
    /// Current stage number within Chapter. GetBarricadeDamage, ReturnStat, the boss lookups and
    /// CurrentStageInfo read this pair from the singleton, so it must be set before an in-game
    /// lookup.
    /// </summary>
    public int Stage
    {
        get { return mStage; }
        set { mStage = value; }
    }

    /// <summary>
    /// From GuerillaDungeon Chapter and Stage
    /// </summary>
    public int Chapter;

    public int GETGuerillaDungeonChapter { get; set; }

    public int GETGuerillaDungeonStage { get; set; }

    public int GETGuerillaDungeonStageIndex { get; set; }

    /// <summary>
    /// From BossDungeon Chantper and Stage
    /// </summary>
    public int GETBossDungeonChapter { get; set; }

    public int GETBossDungeonStage { get; set; }

    public int GETBossDungeonStageIndex { get; set; }

    /// <summary>
    /// 스테이지 인덱스 변환 용
    /// Key = chapter Key = stage, Value = changedIndex
    /// </summary>
    Dictionary<int, Dictionary<int, int>> stageIndexConverter = new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// Rebuilds the chapter/stage to stage index map from scratch. Chapter 0 gets five preset
    /// entries. Chapters 1..MaxChapter get stages 1..MaxStage, numbered consecutively from 18000001
    /// in chapter-major order, so index = 18000001 + (chapter − 1) × MaxStage + (stage − 1).
    /// Example: chapter 1 stage 1 gives 18000001, chapter 1 stage 2 gives 18000002, and chapter 2
    /// stage 1 gives 18000001 + MaxStage.
    /// </summary>
    public void StageIndexConverter()
    {
        // Clearing first makes a repeated call rebuild the map rather than collide with the Add
        // calls below, which throw on an existing key.
        stageIndexConverter.Clear();

        stageIndexConverter.Add(0, new Dictionary<int, int>());
        stageIndexConverter[0].Add(1, 17000001);
        stageIndexConverter[0].Add(2, 17000002);
        stageIndexConverter[0].Add(3, 17000003);
        stageIndexConverter[0].Add(4, 17000004);
        stageIndexConverter[0].Add(5, 17000005);

        // Counts every chapter/stage pair visited, so the numbering advances even for a pair that
        // was already present.
        int changedIndex = 0;
        for(int i = 0; i < LANVAREX.Common.MaxChapter; i++)
        {
            for(int j = 0; j < LANVAREX.Common.MaxStage; j++)
            {
                int tempChapter = i + 1;
                int tempStage = j + 1;

                if(!stageIndexConverter.ContainsKey(tempChapter))
                {
                    stageIndexConverter.Add(tempChapter, new Dictionary<int, int>());
                }

                if(!stageIndexConverter[tempChapter].ContainsKey(tempStage))
                {
                    stageIndexConverter[tempChapter].Add(tempStage, 18000001 + changedIndex);
                }
                changedIndex += 1;
            }
        }
    }

    /// <summary>
    /// Looks up the stage index for a chapter/stage pair. Returns 0 when the chapter is absent,
    /// which is why StageStarInfoFlush tests for a value above 18000000. The map must already be
    /// built by StageIndexConverter. A known chapter with an unknown stage throws
    /// KeyNotFoundException from the inner indexer.
    /// </summary>
    public int GetChangedStageIndex(int chapter, int stage)
    {
        if(stageIndexConverter != null)
        {
            if(stageIndexConverter.Count < 0)
            {
                StageIndexConverter();
            }
        }

        int stageIndex = 0;

        if(stageIndexConverter.ContainsKey(chapter) && stageIndexConverter.ContainsValue(stageIndexConverter[chapter]))
        {
            stageIndex = stageIndexConverter[chapter][stage];
        }

        return stageIndex;
    }

    /// <summary>
    /// Reverse lookup by a linear scan of every chapter and stage; returns the chapter whose entry
    /// equals stageIndex. Returns 0 when nothing matches. The five 17000001..17000005 indices also
    /// sit under chapter 0, so a result of 0 alone does not tell the two cases apart.
    /// </summary>
    public int GetChangedChapter(int stageIndex)
    {
        int resultChapter = 0;

        if(stageIndexConverter != null)
        {
            if(stageIndexConverter.Count < 0)
            {
                StageIndexConverter();
            }
        }

        // The cost grows with the total number of stages, since no index-to-chapter map is kept.
        foreach(int key in stageIndexConverter.Keys)
        {
            Dictionary<int, int> value = stageIndexConverter[key];
            foreach(int innerKey in value.Keys)
            {

                if(value[innerKey] == stageIndex)
                {
                    return key;
                }
            }
        }

        return resultChapter;
    }

    /// <summary>
    /// Same scan as GetChangedChapter but returns the stage key. Example with the map built above:
    /// 18000002 gives stage 2. No match returns 0.
    /// </summary>
    public int GetChangedStage(int stageIndex)
    {
        int resultStage = 0;

        if(stageIndexConverter != null)
        {
            if(stageIndexConverter.Count < 0)
            {
                StageIndexConverter();
            }
        }

        foreach(Dictionary<int, int> value2 in stageIndexConverter.Values)
        {
            foreach(int innerKey in value2.Keys)
            {
                if(value2[innerKey] == stageIndex)
                {
                    resultStage = innerKey;
                    return resultStage;
                }
            }
        }

        return resultStage;
    }


    /// <summary>
    /// 스테이지 클리어 플레이어프리스 정보 : 18000001 ~ 18000100
    /// </summary>
    Dictionary<string, bool[]> clearStageTable = new Dictionary<string, bool[]>();

    /// <summary>
    /// Rebuilds clearStageTable from CustomPlayerPrefs. For each chapter/stage pair whose converted
    /// index is above 18000000, it reads the five star flags and keeps the stage only if flag 0 is
    /// set. The table is keyed by the index's decimal string. This needs the index map from
    /// StageIndexConverter; with the map empty, every index is 0 and the table ends up empty.
    /// </summary>
    public void StageStarInfoFlush()
    {
        // Starting from empty means a stage whose flag 0 has been cleared in prefs drops out of
        // the table.
        clearStageTable.Clear();

        for(int i = 0; i < LANVAREX.Common.MaxChapter; i++)
        {
            for(int j = 0; j < LANVAREX.Common.MaxStage; j++)
            {
                int tempChapter = i + 1;
                int tempStage = j + 1;

                int stageIndex = GetChangedStageIndex(tempChapter, tempStage);

                if(stageIndex > 18000000)
                {
                    bool[] clearInfo = GetStageStarClearState(stageIndex);

                    // Flag 0 marks the stage as cleared. Stages without it are left out even when
                    // later flags are set.
                    if(clearInfo[0])
                    {
                        clearStageTable.Add(stageIndex.ToString(), clearInfo);
                    }
                }
            }
        }
        #region 스테이지 4개 이상 Dirty Fix Code 16.12.23
        //키를 key.id + key.buffers[0]+ ... 의 방식으로 키의 순서대로 정렬한 것으로 보임.
        //키값을 forloop 등으로 불러올 때 순서가 바뀌지 않도록 조치
        StageStarRunTimeFlush();
        #endregion
    }
    #region 스테이지 4개 이상 Dirty Fix Code 16.12.23
    ///<summary>
    /// 클리어 별 5개 한계를 없애기 위한 함수
    /// <br>stageId의 자릿수를 올리게 되면 별 5개 정보를 적는 플레이어프리스의 표기 키 이름이 변경 되어야 한다.</br>
    /// <br>이에 따라 clearStageTable.Keys를 통해 루프를 돌며 stageId와 별의 갯수로 이루어진 키를 만들게 된다.</br>
    /// </summary>
    public void StageStarRunTimeFlush()
    {
        // Writes each true star flag of every kept stage back to prefs, under the GetStarStage key
        // format. Only true flags are written, so a flag already stored as true in prefs is never
        // set back to false here.
        foreach(var stageId in clearStageTable.Keys)
        {
            // Keys are decimal strings. Convert.ToInt32 throws FormatException if a non-numeric
            // key was added through StageClearStarAdd.
            int numStageId = Convert.ToInt32(stageId);
            if(numStageId > 18000000)
            {
                for(int i = 0; i < clearStageTable[stageId].Length; i++)
                {
                    //if body of this "if statement" is not not necessary because that version control will be conducted at titleLoadingPanelHandler OnLoadTable
                    //, so all intact clear stage values will be  changed into new keys at title loading process.
                    if(clearStageTable[stageId][0])
                    {
                        // The check does not depend on i, so when flag 0 is false the else branch
                        // skips every flag of that stage.
                        if(clearStageTable[stageId][i])
                        {
                            // The format receives the string key and the star position 0..4, the
                            // same arguments GetStageStarClearState uses, so reads and writes meet
                            // on one key.
                            string getStarStageKey = string.Format(LANVAREX.DataKey.GetStarStage, stageId, i);
                            CustomPlayerPrefs.SetBool(getStarStageKey, clearStageTable[stageId][i]);
                        }
                    }
                    else
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Records a stage's star flags both in the table and in prefs. Only true flags are written to
    /// prefs. The table ends up holding the caller's array itself, so later edits to that array by
    /// the caller show in clearStageTable.
    /// </summary>
    public void StageClearStarAdd(string clearStageId, bool[] clearStars)
    {
        if(!clearStageTable.ContainsKey(clearStageId))
        {
            clearStageTable.Add(clearStageId, clearStars);
        }

        for(int i = 0; i < clearStars.Length; i++)
        {
            if(clearStars[i])
            {
                string strRegisterKey = string.Format(LANVAREX.DataKey.GetStarStage, clearStageId, i);

                CustomPlayerPrefs.SetBool(strRegisterKey, clearStars[i]);
            }
        }

        // For an existing key this replaces the earlier array. For a new key it stores again the
        // array just added.
        clearStageTable[clearStageId] = clearStars;
    }

    #endregion
    /// <summary>
    /// 스테이지 클리어 정보를 외부에서 읽어가기 위해 변수를 선언 함
    /// </summary>
    private int stageClearIndex;
    /// <summary>
    /// Each get reloads the value from prefs into the backing field, so a value assigned through
    /// set is replaced on the next get.
    /// </summary>
    public int GETStageClearIndex
    {
        get
        {
            stageClearIndex = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.FinalClearStage);
            return stageClearIndex;
        }
        set { stageClearIndex = value; }
    }

    /// <summary>
    /// 방치형 모드, 레벨업 버튼 프리스를 체인지 시킴
    /// </summary>
    private int stuffStageIndex;
    /// <summary>
    /// Reads from prefs on every get, like GETStageClearIndex. Set only changes the field until the
    /// next get.
    /// </summary>
    public int GETStuffStageIndex
    {
        get
        {
            stuffStageIndex = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.GetStuffStage);
            return stuffStageIndex;
        }
        set { stuffStageIndex = value; }
    }

    /// <summary>
    /// 스테이지 클리어 정보 를 외부에서 읽어가기 위한 인터페이스 함수 선언 함
    /// </summary>
    /// <returns></returns>
    public int GetFinalClearStageInfo()
    {
        // Returns the key of the last entry whose flag 0 is set, in the dictionary's enumeration
        // order; this is not necessarily the largest index. After StageStarInfoFlush the entries
        // were added in chapter/stage order. Example: if 18000001 and then 18000003 were added,
        // both cleared, the result is 18000003. Returns 0 for an empty table.
        int resultStageIndex = 0;

        foreach(var item in clearStageTable.Keys)
        {
            var value = clearStageTable[item];
            if(value[0])
            {
                resultStageIndex = Convert.ToInt32(item);
            }
        }

        return resultStageIndex;
    }

    /// <summary>
    /// 스테이지 클리어 별 정보 함수 가져옴
    /// </summary>
    /// <param name="clearStageId"></param>
    /// <returns></returns>
    public bool[] GetStageStarClearState(int clearStageId)
    {
        // Five slots, for star positions 0..4. A slot stays false unless the prefs value for its
        // key reads true.
        bool[] returnClearState = new bool[5];

        for(int star = 0; star < returnClearState.Length; star++)
        {
            string cachingKey = string.Format(LANVAREX.DataKey.GetStarStage, clearStageId, star);

            bool getInfo = CustomPlayerPrefs.GetBoolData(cachingKey);

            if(getInfo)
            {
                returnClearState[star] = true;
            }
        }

        return returnClearState;
    }

    /// <summary>
    /// Same as the int overload. The key matches only when the string is the index's plain decimal
    /// form, such as "18000001", since the format inserts the string as given.
    /// </summary>
    public bool[] GetStageStarClearState(string clearStageId)
    {
        bool[] returnClearState = new bool[5];

        for(int star = 0; star < returnClearState.Length; star++)
        {
            string cachingKey = string.Format(LANVAREX.DataKey.GetStarStage, clearStageId, star);

            bool getInfo = CustomPlayerPrefs.GetBoolData(cachingKey);

            if(getInfo)
            {
                returnClearState[star] = true;
            }
        }

        return returnClearState;
    }
    #endregion

    #region MonsterBarricadeProbabilisticDropConfiguration    
    /// <summary>
    /// 현재 선택한 확률 (일반 바리게이트 기준)
    /// </summary>
    private int currentSelectProb;
    public int GETInfinitySelectProb
    {
        get
        {
            return currentSelectProb;
        }
        set
        {
            currentSelectProb = value;
        }
    }


    /// <summary>
    /// 현재 모드에 대한 바리케이트 데미지 정보
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<string, int>>> mBarricadeInfoDictionary = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
    /// <summary>
    /// Chapter → stage → item name → damage. The getter runs the loader whenever the dictionary is
    /// empty, so the first read triggers the XML load.
    /// </summary>
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> BarricadeInfoDictionary
    {
        get
        {
            if(mBarricadeInfoDictionary == null)
            {
                mBarricadeInfoDictionary = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
            }

            if(mBarricadeInfoDictionary.Count <= 0)
            {
                SetBarricadeInfoTableLoad();
            }

            return mBarricadeInfoDictionary;
        }
    }
    /// <summary>
    /// Merges three XML files (normal, guerrilla, boss) into one chapter/stage tree. For each row,
    /// the four item values are read from child elements named after the items. When files share a
    /// chapter/stage pair, the first file's value for each item name is kept, because later rows
    /// only add names that are missing.
    /// </summary>
    private void SetBarricadeInfoTableLoad()
    {
        if(mBarricadeInfoDictionary == null)
        {
            mBarricadeInfoDictionary = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
        }

        if(mBarricadeInfoDictionary.Count <= 0)
        {
            mBarricadeInfoDictionary.Clear();

            string[] Fileitems =
            {
                LANVAREX.TablePath.Table + "Table_Barricade",
                LANVAREX.TablePath.Table + "Table_BarricadeGuerrilla",
                LANVAREX.TablePath.Table + "Table_BarricadeBoss",
            };

            for(int hiddenItem = 0; hiddenItem < Fileitems.Length; hiddenItem++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(Fileitems[hiddenItem], "rows/row");
                int nodeCount = nodeList.Count;
                string[] items = { "Barricade", "BarricadeBarrel", "BarricadeBomb", "Trap" };
                int itemCount = items.Length;

                for(int i = 0; i < nodeCount; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    // Convert.ToInt32 throws on a non-numeric cell, which aborts the whole load
                    // and leaves the dictionary partly filled.
                    int chapter = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chapter"));
                    int stage = Convert.ToInt32(XMLReader.InnerText(detailNode, "Stage"));

                    if(!mBarricadeInfoDictionary.ContainsKey(chapter))
                    {
                        mBarricadeInfoDictionary.Add(chapter, new Dictionary<int, Dictionary<string, int>>());
                    }

                    if(!mBarricadeInfoDictionary[chapter].ContainsKey(stage))
                    {
                        mBarricadeInfoDictionary[chapter].Add(stage, new Dictionary<string, int>());
                    }

                    for(int j = 0; j < itemCount; j++)
                    {
                        if(!mBarricadeInfoDictionary[chapter][stage].ContainsKey(items[j]))
                        {
                            mBarricadeInfoDictionary[chapter][stage].Add(items[j], Convert.ToInt32(XMLReader.InnerText(detailNode, items[j])));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 몬스터를 죽였을 때 바리게이트(각종 함정 및 전류, 가라테오줌)의 데미지 정보를 리턴해준다.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetBarricadeDamage(string key)
    {
        // Reads Chapter and Stage through the singleton instance and returns the damage for key.
        // Any missing chapter, stage or key throws inside the try, and the catch turns it into 0.
        // An unknown name therefore cannot be told apart from a zero-damage entry.
        try
        {
            DataManager dm = UnitySingleton<DataManager>.instance;

            int currentChapter = dm.Chapter;
            int currentStage = dm.Stage;
            Dictionary<string, int> stageBarricadeDamage = BarricadeInfoDictionary[currentChapter][currentStage];

            return stageBarricadeDamage[key];
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Like GetBarricadeDamage but with an explicit chapter and stage instead of the current pair;
    /// a miss at any level returns 0.
    /// </summary>
    public int GetEventDungeonBarricadeDamage(int chapter, int stage, string key)
    {
        try
        {
            return BarricadeInfoDictionary[chapter][stage][key];
        } 
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 무한 모드 전용
    /// 몬스터를 죽였을 때 바리게이트(각종 함정 및 전류, 가라테오줌)의 데미지 정보를 리턴해준다.
    /// </summary>
    private Dictionary<LANVAREX.InfinityWarDifficulty, List<LANVAREX.InfinityWarBarricadeInfo>> barricadeInfinityInfoTable = new Dictionary<LANVAREX.InfinityWarDifficulty, List<LANVAREX.InfinityWarBarricadeInfo>>();
    /// <summary>
    /// Difficulty → rows in file order. Loads on first read when empty; GetInfinityBarricadeDamage
    /// reads the field directly and so skips this load.
    /// </summary>
    public Dictionary<LANVAREX.InfinityWarDifficulty, List<LANVAREX.InfinityWarBarricadeInfo>> GETBarricadeInfinityInfoTable
    {
        get
        {
            if(barricadeInfinityInfoTable == null)
            {
                barricadeInfinityInfoTable = new Dictionary<LANVAREX.InfinityWarDifficulty, List<LANVAREX.InfinityWarBarricadeInfo>>();
            }

            if(barricadeInfinityInfoTable.Count <= 0)
            {
                SetBarricadeInfinityWarInfoTableLoad();
            }

            return barricadeInfinityInfoTable;
        }
    }

    /// <summary>
    /// Clears and reloads from XML, picking up changed table files. Does nothing when the field is
    /// null.
    /// </summary>
    public void BarricadeInfinityTableReset()
    {
        if(barricadeInfinityInfoTable != null)
        {
            barricadeInfinityInfoTable.Clear();
            SetBarricadeInfinityWarInfoTableLoad();
        }
    }

    /// <summary>
    /// Scratch record shared by every row; its fields are overwritten before each Add.
    /// </summary>
    LANVAREX.InfinityWarBarricadeInfo barricadeInfinityWarInfo;

    /// <summary>
    /// Loads one list per difficulty from two files, pairing file and difficulty by array position,
    /// so the two arrays must stay aligned index by index. Add throws if a difficulty key already
    /// exists; the Count check means this only runs on an empty table.
    /// </summary>
    private void SetBarricadeInfinityWarInfoTableLoad()
    {
        if(barricadeInfinityInfoTable == null)
        {
            barricadeInfinityInfoTable = new Dictionary<LANVAREX.InfinityWarDifficulty, List<LANVAREX.InfinityWarBarricadeInfo>>();
        }

        if(barricadeInfinityInfoTable.Count <= 0)
        {
            barricadeInfinityInfoTable.Clear();

            string[] Fileitems =
            {
                "Table_BarricadeInfinityNormal",
                "Table_BarricadeInfinityHard",
            };

            LANVAREX.InfinityWarDifficulty[] myDifficult =
            {
                LANVAREX.InfinityWarDifficulty.Normal,
                LANVAREX.InfinityWarDifficulty.Hard,
            };

            List<LANVAREX.InfinityWarBarricadeInfo> rankingList = new List<LANVAREX.InfinityWarBarricadeInfo>();
            rankingList.Clear();

            for(int hiddenItem = 0; hiddenItem < Fileitems.Length; hiddenItem++)
            {
                // A new list per file keeps Normal and Hard rows apart. The list made before the
                // loop is replaced and never stored.
                rankingList = new List<LANVAREX.InfinityWarBarricadeInfo>();

                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + Fileitems[hiddenItem], "rows/row");
                int nodeCount = nodeList.Count;

                for(int i = 0; i < nodeCount; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    barricadeInfinityWarInfo.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));
                    barricadeInfinityWarInfo.wave = Convert.ToInt32(XMLReader.InnerText(detailNode, "Wave"));
                    barricadeInfinityWarInfo.barricade = Convert.ToInt32(XMLReader.InnerText(detailNode, "Barricade"));
                    barricadeInfinityWarInfo.barricadeBarrel = Convert.ToInt32(XMLReader.InnerText(detailNode, "BarricadeBarrel"));
                    barricadeInfinityWarInfo.barricadeBomb = Convert.ToInt32(XMLReader.InnerText(detailNode, "BarricadeBomb"));
                    barricadeInfinityWarInfo.trap = Convert.ToInt32(XMLReader.InnerText(detailNode, "Trap"));

                    rankingList.Add(barricadeInfinityWarInfo);
                }

                barricadeInfinityInfoTable.Add(myDifficult[hiddenItem], rankingList);
            }
        }
    }

    /// <summary>
    /// Returns the damage for one barricade kind at a given wave. Difficulty 0 reads the Normal
    /// rows and any other value reads Hard. The first row with a matching wave is used; with no
    /// match, the default record stays and the result is 0. Example: wave −3 is raised to 0, so the
    /// wave-0 row answers. Keys other than the four listed also give 0.
    /// </summary>
    public int GetInfinityBarricadeDamage(int wave, string key)
    {
        if(wave <= -1)
        {
            wave = 0;
        }

        LANVAREX.InfinityWarDifficulty myDifficult = LANVAREX.InfinityWarDifficulty.Normal;

        if(GETInfinityDifficulty == 0)
        {
            myDifficult = LANVAREX.InfinityWarDifficulty.Normal;
        }
        else
        {
            myDifficult = LANVAREX.InfinityWarDifficulty.Hard;
        }

        LANVAREX.InfinityWarBarricadeInfo resultInfo = new LANVAREX.InfinityWarBarricadeInfo();

        // Read from the field rather than the loading getter, so the table must already be loaded.
        // A missing difficulty key throws KeyNotFoundException.
        var info = barricadeInfinityInfoTable[myDifficult];

        for(int i = 0; i < info.Count; i++)
        {
            if(info[i].wave == wave)
            {
                resultInfo = info[i];
                break;
            }
        }

        int result = 0;

        switch(key)
        {
            case "Barricade":
                result = resultInfo.barricade;
                break;
            case "BarricadeBarrel":
                result = resultInfo.barricadeBarrel;
                break;
            case "BarricadeBomb":
                result = resultInfo.barricadeBomb;
                break;
            case "Trap":
                result = resultInfo.trap;
                break;
        }

        return result;
    }
    #endregion

    #region BarricadeItemProbabilisticDrop    
    /// <summary>
    /// Item drop records keyed by their ID column. The private getter loads the table on first read
    /// when it is empty.
    /// </summary>
    private Dictionary<int, LANVAREX.InGameItemGetProbability> mItemProbability = new Dictionary<int, LANVAREX.InGameItemGetProbability>();
    private Dictionary<int, LANVAREX.InGameItemGetProbability> ItemProbability
    {
        get
        {
            if(mItemProbability == null)
            {
                mItemProbability = new Dictionary<int, LANVAREX.InGameItemGetProbability>();
            }

            if(mItemProbability.Count <= 0)
            {
                ItemProbabilityTableLoad();
            }

            return mItemProbability;
        }
    }

    /// <summary>
    /// Each row fills miValue in column order: index 0 is ID, 1 is ItemIndex and 2 is Count. The ID
    /// becomes the key. A repeated ID makes Add throw, which ends the load early.
    /// </summary>
    private void ItemProbabilityTableLoad()
    {
        if(mItemProbability == null)
        {
            mItemProbability = new Dictionary<int, LANVAREX.InGameItemGetProbability>();
        }

        if(mItemProbability.Count <= 0)
        {
            mItemProbability.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_ItemCount", "rows/row");
            int nodeCount = nodeList.Count;
            string[] items = { "ID", "ItemIndex", "Count" };
            int itemCount = items.Length;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.InGameItemGetProbability itemGetProbability = new LANVAREX.InGameItemGetProbability();
                itemGetProbability.mName = XMLReader.InnerText(detailNode, "Name");

                for(int j = 0; j < itemCount; j++)
                {
                    itemGetProbability.miValue[j] = Convert.ToInt32(XMLReader.InnerText(detailNode, items[j]));
                }

                mItemProbability.Add(itemGetProbability.miValue[0], itemGetProbability);
            }
        }
    }


    /// <summary>
    /// Barricade name → (drop probability → candidate item IDs). The probabilities are percentages
    /// that GetItemByDestroyBarricade sums in order.
    /// </summary>
    private Dictionary<string, Dictionary<float, List<int>>> mProbabilityBarricade = new Dictionary<string, Dictionary<float, List<int>>>();
    public Dictionary<string, Dictionary<float, List<int>>> ProbabilityBarricade
    {
        get
        {
            if(mProbabilityBarricade == null)
            {
                mProbabilityBarricade = new Dictionary<string, Dictionary<float, List<int>>>();
            }

            if(mProbabilityBarricade.Count <= 0)
            {
                BarricadeProbabilityTableLoad();
            }

            return mProbabilityBarricade;
        }
    }

    /// <summary>
    /// Parses each row's Item_Index list into ints with UtilManager.GetSplitToInt. Two rows with
    /// the same name and the same probability make Add throw, because the probability is the inner
    /// key.
    /// </summary>
    private void BarricadeProbabilityTableLoad()
    {
        if(mProbabilityBarricade == null)
        {
            mProbabilityBarricade = new Dictionary<string, Dictionary<float, List<int>>>();
        }

        if(mProbabilityBarricade.Count <= 0)
        {
            mProbabilityBarricade.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_BarricadeProbability", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                string name = XMLReader.InnerText(detailNode, "Name");
                float probability = Convert.ToSingle(XMLReader.InnerText(detailNode, "Probability"));
                string itemIndexString = XMLReader.InnerText(detailNode, "Item_Index");

                List<int> list = new List<int>();
                UtilManager.GetSplitToInt(itemIndexString, list);

                if(!mProbabilityBarricade.ContainsKey(name))
                {
                    mProbabilityBarricade[name] = new Dictionary<float, List<int>>();
                }

                mProbabilityBarricade[name].Add(probability, list);
            }
        }
    }

    /// <summary>
    /// Draws a drop for a destroyed barricade. A roll in 0..100 is compared with running sums of
    /// the probabilities in enumeration order. The first sum at or above the roll picks that
    /// bucket, and one ID is drawn from its list. Example: with buckets 30 and 50, a roll of 42
    /// meets sums 30 then 80 and picks the second bucket, while a roll of 90 finds no bucket and
    /// returns null. An empty or unknown name also returns null.
    /// </summary>
    public LANVAREX.InGameItemGetProbability GetItemByDestroyBarricade(string BarricadeName)
    {
        if(UtilManager.StringNullCheck(BarricadeName) || ProbabilityBarricade.Count == 0 || !ProbabilityBarricade.ContainsKey(BarricadeName))
        {
            return null;
        }

        Dictionary<float, List<int>> dictionary = ProbabilityBarricade[BarricadeName];

        // Random.value lies in 0..1 inclusive, so the roll can be exactly 0 or exactly 100.
        float percentage = UnityEngine.Random.value * 100.0f;

        float cumulativePercentage = 0;

        foreach(var probability in dictionary.Keys)
        {
            cumulativePercentage += probability;

            if(percentage <= cumulativePercentage)
            {
                List<int> returnItem = dictionary[probability];

                int picked = NGUIHelper.RandomListObject(returnItem);

                // Indexes through the private getter, so an ID missing from Table_ItemCount throws
                // KeyNotFoundException rather than returning null.
                return ItemProbability[picked];
            }
        }

        return null;
    }
    #endregion

    #region ItemConversion    
    /// <summary>
    /// Item name → item ID, filled together with mItemData by ItemInfoLoad.
    /// </summary>
    private Dictionary<string, int> mItemConversionKey = new Dictionary<string, int>();
    public Dictionary<string, int> ItemConversionKey
    {
        get
        {
            if(mItemConversionKey == null)
            {
                mItemConversionKey = new Dictionary<string, int>();
            }

            if(mItemConversionKey.Count <= 0)
            {
                ItemInfoLoad();
            }

            return mItemConversionKey;
        }
    }

    private Dictionary<int, LANVAREX.ItemInfo> mItemData = new Dictionary<int, LANVAREX.ItemInfo>();
    /// <summary>
    /// Both getters call the same loader, which reloads both maps when either one is empty.
    /// </summary>
    public Dictionary<int, LANVAREX.ItemInfo> ItemData
    {
        get
        {
            if(mItemData == null)
            {
                mItemData = new Dictionary<int, LANVAREX.ItemInfo>();
            }

            if(mItemData.Count <= 0)
            {
                ItemInfoLoad();
            }

            return mItemData;
        }
    }

    /// <summary>
    /// Fills the name map and the ID map from one file in one pass. The ID and value columns go to
    /// miValue[0] and miValue[1]. A repeated name or ID makes Add throw, and the rows read before
    /// it stay loaded.
    /// </summary>
    private void ItemInfoLoad()
    {
        // If either map is null, both are recreated, discarding the other map's contents so the
        // two stay in step.
        if(mItemData == null || mItemConversionKey == null)
        {
            mItemData = new Dictionary<int, LANVAREX.ItemInfo>();
            mItemConversionKey = new Dictionary<string, int>();
        }

        if(mItemData.Count <= 0 || mItemConversionKey.Count <= 0)
        {
            mItemData.Clear();
            mItemConversionKey.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_Item", "rows/row");
            int nodeCount = nodeList.Count;
            string[] items = { "ID", "value" };
            int itemCount = items.Length;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.ItemInfo itemInfo = new LANVAREX.ItemInfo();
                itemInfo.mName = XMLReader.InnerText(detailNode, "Name");

                for(int j = 0; j < itemCount; j++)
                {
                    itemInfo.miValue[j] = Convert.ToInt32(XMLReader.InnerText(detailNode, items[j]));
                }

                int itemId = itemInfo.miValue[0];

                mItemConversionKey.Add(itemInfo.mName, itemId);
                mItemData.Add(itemId, itemInfo);
            }
        }
    }

    /// <summary>
    /// Resolves an item name to its ID and then to its record. Returns null for a null or empty
    /// name and for an unknown name.
    /// </summary>
    public LANVAREX.ItemInfo GetItemInfo(string key)
    {
        if(UtilManager.StringNullCheck(key) || ItemConversionKey.Count == 0 || !ItemConversionKey.ContainsKey(key))
        {
            return null;
        }

        return GetItemInfo(ItemConversionKey[key]);
    }

    public LANVAREX.ItemInfo GetItemInfo(int key)
    {
        if(ItemData.Count == 0 || !ItemData.ContainsKey(key))
        {
            return null;
        }

        return ItemData[key];
    }
    #endregion

    #region Market    
    /// <summary>
    /// marketTable, jewelMarketTable 두 개를 marketTable로 통합
    /// </summary>    
    private Dictionary<string, LANVAREX.TableMarket> marketTable = new Dictionary<string, LANVAREX.TableMarket>();
    /// <summary>
    /// Scratch record shared across rows. Every column is read for each row, so no value carries
    /// over from the previous row.
    /// </summary>
    private LANVAREX.TableMarket tableMarket;

    /// <summary>
    /// Loads market products keyed by product_code. A code's slot is first created with an empty
    /// record and then overwritten with the filled one, so a repeated code keeps the last row. A
    /// missing file logs an error and leaves the table empty.
    /// </summary>
    private void MarketTableLoad()
    {
        if(marketTable == null)
        {
            marketTable = new Dictionary<string, LANVAREX.TableMarket>();
        }

        if(marketTable.Count <= 0)
        {
            marketTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}Table_Market", LANVAREX.TablePath.Table), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                tableMarket.product_code = XMLReader.InnerText(detailNode, "product_code");

                if(!marketTable.ContainsKey(tableMarket.product_code))
                {
                    marketTable.Add(tableMarket.product_code, new LANVAREX.TableMarket());
                }

                tableMarket.product_type = Convert.ToInt32(XMLReader.InnerText(detailNode, "product_type"));
                tableMarket.product_name = XMLReader.InnerText(detailNode, "product_name");
                tableMarket.product_icon = XMLReader.InnerText(detailNode, "product_icon");

                tableMarket.yen = Convert.ToInt32(XMLReader.InnerText(detailNode, "yen"));

                tableMarket.noSaleYen = Convert.ToInt32(XMLReader.InnerText(detailNode, "NoSale_yen"));

                tableMarket.cash = Convert.ToInt32(XMLReader.InnerText(detailNode, "cash"));
                tableMarket.money = Convert.ToInt32(XMLReader.InnerText(detailNode, "money"));

                // 강화석 추가
                tableMarket.up_stone = Convert.ToInt32(XMLReader.InnerText(detailNode, "up_stone"));

                tableMarket.amount = Convert.ToInt32(XMLReader.InnerText(detailNode, "amount"));

                tableMarket.bonus = XMLReader.InnerText(detailNode, "Bonus");

                marketTable[tableMarket.product_code] = tableMarket;
            }
        }
    }

    /// <summary>
    /// Converts the enum name to a string and indexes the table directly. A name not in the table
    /// throws KeyNotFoundException, while a null or empty name returns a default record.
    /// MarketTableLoad must have run first, since nothing here loads the table.
    /// </summary>
    public LANVAREX.TableMarket GetMarketTableInfo(LANVAREX.MarketProductType productName)
    {
        string prod_Name = UtilManager.EnumToString<LANVAREX.MarketProductType>(productName);

        if(!UtilManager.StringNullCheck(prod_Name))
        {
            return marketTable[prod_Name];
        }

        return new LANVAREX.TableMarket();
    }

    /// <summary>
    /// 선입선출의 마켓데이터 테이블은 이제 원하는 애들만 가져갈 수 있다...
    /// </summary>
    /// <param name="marketType"></param>
    /// <param name="jewelDiscount"></param>
    /// <returns></returns>
    public LANVAREX.TableMarket[] GetMarketTablesInfo(LANVAREX.MarketyType marketType, bool jewelDiscount = false)
    {
        // Filters by product_type equal to the enum's integer. For the Jewel type only listed
        // product codes pass: product_001..006 normally, or product_001 and 007..011 with
        // jewelDiscount, so product_001 appears in both sets. Results follow the dictionary's
        // enumeration order.
        int productType = (int)marketType;

        List<LANVAREX.TableMarket> tempList = new List<LANVAREX.TableMarket>();

        foreach(var key in marketTable.Keys)
        {
            if(marketTable[key].product_type == productType)
            {
                if(marketType == LANVAREX.MarketyType.Jewel)
                {
                    if(!jewelDiscount)
                    {
                        if(key == "product_001" ||
                            key == "product_002" ||
                            key == "product_003" ||
                            key == "product_004" ||
                            key == "product_005" ||
                            key == "product_006")
                        {
                            tempList.Add(marketTable[key]);
                        }
                    }
                    else
                    {
                        if(key == "product_001" ||
                            key == "product_007" ||
                            key == "product_008" ||
                            key == "product_009" ||
                            key == "product_010" ||
                            key == "product_011")
                        {
                            tempList.Add(marketTable[key]);
                        }
                    }
                }
                else
                {
                    tempList.Add(marketTable[key]);
                }
            }
        }

        return tempList.ToArray();
    }
    #endregion

    #region GachaTable    
    /// <summary>
    /// Gacha entries keyed by booster_code, filled only through TableLoadFromTitle.
    /// </summary>
    private Dictionary<string, LANVAREX.TableGacha> gachaTable = new Dictionary<string, LANVAREX.TableGacha>();
    private LANVAREX.TableGacha tableGacha;

    /// <summary>
    /// Same pattern as MarketTableLoad: a placeholder entry is created and then overwritten, so a
    /// repeated booster code keeps its last row. A missing file logs an error and returns.
    /// </summary>
    private void GachaTableLoad()
    {
        if(gachaTable == null)
        {
            gachaTable = new Dictionary<string, LANVAREX.TableGacha>();
        }

        if(gachaTable.Count <= 0)
        {
            gachaTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}Table_Gacha", LANVAREX.TablePath.Table), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                tableGacha.boosterCode = XMLReader.InnerText(detailNode, "booster_code");

                if(!gachaTable.ContainsKey(tableGacha.boosterCode))
                {
                    gachaTable.Add(tableGacha.boosterCode, new LANVAREX.TableGacha());
                }

                tableGacha.boosterType = Convert.ToInt32(XMLReader.InnerText(detailNode, "booster_type"));
                tableGacha.price = Convert.ToInt32(XMLReader.InnerText(detailNode, "price"));
                tableGacha.money = Convert.ToInt32(XMLReader.InnerText(detailNode, "money"));

                tableGacha.startDate = XMLReader.InnerText(detailNode, "start_dt");
                tableGacha.endDate = XMLReader.InnerText(detailNode, "end_dt");

                gachaTable[tableGacha.boosterCode] = tableGacha;
            }
        }
    }

    /// <summary>
    /// Returns a default record for an unknown code. The start and end dates are stored as raw
    /// strings and are not checked here.
    /// </summary>
    public LANVAREX.TableGacha GetGachaTableInfo(string boosterCode)
    {
        if(gachaTable.ContainsKey(boosterCode))
        {
            return gachaTable[boosterCode];
        }

        return new LANVAREX.TableGacha();
    }

    /// <summary>
    /// 복합 오버로딩
    /// 젬뽑기 재정비로 인한 패킷 타입 변경
    /// </summary>
    /// <param name="boosterCode"></param>
    /// <returns></returns>
    public LANVAREX.TableGacha GetGachaTableInfo(int boosterCode)
    {
        // The int code is turned into its decimal string, so it matches only codes stored without
        // leading zeros. For example, 7 finds "7" but not "007".
        if(gachaTable.ContainsKey(boosterCode.ToString()))
        {
            return gachaTable[boosterCode.ToString()];
        }

        return new LANVAREX.TableGacha();
    }
    #endregion

    //################################################################################################################################//
    //################################################언어 테이블####################################################################//
    //################################################################################################################################//
    #region Language            
    /// <summary>
    /// Title Text
    /// </summary>
    private Dictionary<int, string> mTextDictionary = new Dictionary<int, string>();
    /// <summary>
    /// Merges the System and Tutorial language files into mTextDictionary. When the ID column gives
    /// 0, the Id column is read instead. A repeated ID makes Add throw; the catch logs the pair and
    /// keeps the first text, so later duplicates are dropped.
    /// </summary>
    private void TextTableLoad()
    {
        if(mTextDictionary == null)
        {
            mTextDictionary = new Dictionary<int, string>();
        }

        if(mTextDictionary.Count <= 0)
        {
            mTextDictionary.Clear();

            string[] items = { "System", "Tutorial" };
            int itemCount = items.Length;

            for(int j = 0; j < itemCount; j++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}Table_{1}Language", LANVAREX.TablePath.Table, items[j]), "rows/row");
                int nodeCount = nodeList.Count;

                for(int i = 0; i < nodeCount; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    int intTemp = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                    if(intTemp == 0)
                    {
                        intTemp = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));
                    }

                    string strTemp = XMLReader.InnerText(detailNode, "HanText");
                    try
                    {
                        mTextDictionary.Add(intTemp, strTemp);
                    }
                    catch
                    {
                        Debug.LogWarning(string.Format("{0} : {1}", intTemp, strTemp));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Title Text
    /// </summary>
    Dictionary<int, string> mTitleTextTable;
    /// <summary>
    /// Loads the local Title_Text file on first read when the table is empty.
    /// </summary>
    public Dictionary<int, string> GetTitleTextTable
    {
        get
        {
            if(mTitleTextTable == null)
            {
                mTitleTextTable = new Dictionary<int, string>();
            }

            if(mTitleTextTable.Count <= 0)
            {
                TitlePanelTextTableLoad();
            }

            return mTitleTextTable;
        }
    }

    /// <summary>
    /// Reads through the local XML loader rather than the table path the other tables use. It
    /// follows the same ID/Id fallback and first-wins rule for duplicates as TextTableLoad.
    /// </summary>
    private void TitlePanelTextTableLoad()
    {
        if(mTitleTextTable == null)
        {
            mTitleTextTable = new Dictionary<int, string>();
        }

        if(mTitleTextTable.Count <= 0)
        {
            mTitleTextTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LocalLoadXMLSelectNode("Title_Text", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                int intTemp = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                if(intTemp == 0)
                {
                    intTemp = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));
                }

                string strTemp = XMLReader.InnerText(detailNode, "HanText");
                try
                {
                    mTitleTextTable.Add(intTemp, strTemp);
                }
                catch
                {
                    Debug.LogWarning(string.Format("{0} : {1}", intTemp, strTemp));
                }
            }
        }
    }


    /// <summary>
    /// Parses the key with Convert.ToInt32. A null string gives 0 and so an empty result, while a
    /// non-numeric string throws FormatException.
    /// </summary>
    public string GetText(string key)
    {
        return GetText(Convert.ToInt32(key));
    }

    /// <summary>
    /// Looks up display text; before TextTableLoad has run, every key returns empty. Key 0 always
    /// returns empty. Literal backslash-n pairs in the table become real line breaks, so "A\\nB"
    /// comes out as two lines.
    /// </summary>
    public string GetText(int key)
    {
        if(mTextDictionary.Count == 0 || !mTextDictionary.ContainsKey(key))
        {
            return string.Empty;
        }

        string result = string.Empty;

        if(key == 0)
        {
            result = string.Empty;
        }
        else
        {
            result = mTextDictionary[key];
        }

        if(UtilManager.StringNullCheck(result))
        {
            return string.Empty;
        }

        return result.Replace("\\n", "\n");
    }

    public string GetTitleText(string key)
    {
        return GetTitleText(Convert.ToInt32(key));
    }

    /// <summary>
    /// Unlike GetText, a missing key triggers one load attempt first. The loader only fills an
    /// empty table, so a key absent from a filled table still returns empty.
    /// </summary>
    public string GetTitleText(int key)
    {
        if(mTitleTextTable == null || mTitleTextTable.Count == 0 || !mTitleTextTable.ContainsKey(key))
        {
            TitlePanelTextTableLoad();
        }

        if(mTitleTextTable == null || mTitleTextTable.Count == 0 || !mTitleTextTable.ContainsKey(key))
        {
            return string.Empty;
        }

        string result = string.Empty;

        if(key == 0)
        {
            result = string.Empty;
        }
        else
        {
            result = GetTitleTextTable[key];
        }

        if(UtilManager.StringNullCheck(result))
        {
            return string.Empty;
        }

        return result.Replace("\\n", "\n");
    }

    /// <summary>
    /// This and the other label setters below ignore a null label rather than throwing.
    /// </summary>
    public void SetText(UILabel label, int key)
    {
        if(label != null)
        {
            label.text = GetText(key);
        }
    }

    public void SetText(UILabel label, string text)
    {
        if(label != null)
        {
            label.text = text;
        }
    }

    public void SetTitleText(UILabel label, int key)
    {
        if(label != null)
        {
            label.text = GetTitleText(key);
        }
    }

    public void SetTitleText(UILabel label, string text)
    {
        if(label != null)
        {
            label.text = text;
        }
    }
    #endregion

    //################################################################################################################################//
    //################################################스킬 테이블###################################################################//
    //################################################################################################################################//
    #region SkillTable    
    /// <summary>
    /// 메소드 결과 데이터가 모두 들어가 있기 때문에 key가 두개가 들어갈 필요가 없음...따라서 캐릭터 타입이 Key, SkillInfo들은 value
    /// 그리고 skill 이라는 클래스가 대다수의 변수명을 잠식하고 있어 클래식에 표기가 안되는 상태라 위치바꿈
    /// </summary>
    private Dictionary<LANVAREX.PlayerCharacterType, List<LANVAREX.SkillInfo>> skillTable = new Dictionary<LANVAREX.PlayerCharacterType, List<LANVAREX.SkillInfo>>();
    /// <summary>
    /// Character type → that character's skills in file order. Loads on first read when empty.
    /// </summary>
    public Dictionary<LANVAREX.PlayerCharacterType, List<LANVAREX.SkillInfo>> SkillDictionary
    {
        get
        {
            if(skillTable == null)
            {
                skillTable = new Dictionary<LANVAREX.PlayerCharacterType, List<LANVAREX.SkillInfo>>();
            }

            if(skillTable.Count <= 0)
            {
                SkillTableLoad();
            }

            return skillTable;
        }
    }

    /// <summary>
    /// Casts the Character column straight to PlayerCharacterType, so the numbers in the file must
    /// match the enum values. Boolean columns go through Convert.ToBoolean, which accepts "True" or
    /// "False" in any letter case and throws FormatException on other text such as "1".
    /// </summary>
    private void SkillTableLoad()
    {
        if(skillTable == null)
        {
            skillTable = new Dictionary<LANVAREX.PlayerCharacterType, List<LANVAREX.SkillInfo>>();
        }

        if(skillTable.Count <= 0)
        {
            skillTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_Skill", "rows/row");

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.PlayerCharacterType charType = (LANVAREX.PlayerCharacterType)Convert.ToInt32(XMLReader.InnerText(detailNode, "Character"));

                LANVAREX.SkillInfo skill = new LANVAREX.SkillInfo();
                skill.Name = XMLReader.InnerText(detailNode, "SkillName");

                skill.DamageMultiply = Convert.ToSingle(XMLReader.InnerText(detailNode, "Damage"));
                skill.CameraShake = Convert.ToBoolean(XMLReader.InnerText(detailNode, "CameraShake"));
                skill.UseSP = Convert.ToInt32(XMLReader.InnerText(detailNode, "UseSP"));
                skill.CoolTime = Convert.ToSingle(XMLReader.InnerText(detailNode, "CoolTime"));

                skill.DamageEffect = XMLReader.InnerText(detailNode, "DamageEffect");

                skill.CharacterLevel = Convert.ToInt32(XMLReader.InnerText(detailNode, "CharacterLevel"));
                skill.SkillName = XMLReader.InnerText(detailNode, "SkillNameText");
                skill.InfoText = XMLReader.InnerText(detailNode, "SkillTextInfo");
                skill.SpriteName = XMLReader.InnerText(detailNode, "Image");
                skill.isEffectAttack = Convert.ToBoolean(XMLReader.InnerText(detailNode, "AttactEffect"));

                if(!skillTable.ContainsKey(charType))
                {
                    skillTable.Add(charType, new List<LANVAREX.SkillInfo>());
                }

                // Skips a skill equal to one already listed, judged by the SkillInfo type's own
                // equality.
                if(!skillTable[charType].Contains(skill))
                {
                    skillTable[charType].Add(skill);
                }
            }
        }
    }
    /// <summary>
    /// key가 캐릭터 타입 value에 skillinfo들이 들어가있기 때문에 캐릭터타입기반으로 돌림
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<LANVAREX.SkillInfo> GetSkillInfoList(LANVAREX.PlayerCharacterType type = LANVAREX.PlayerCharacterType.None)
    {
        // None stands for the character currently selected in PlayerAccountManager.
        if(type == LANVAREX.PlayerCharacterType.None)
        {
            type = Singleton<PlayerAccountManager>.instance.selectChar;
        }

        // Returns null both for an unknown type and for a type whose list is empty.
        if(SkillDictionary == null || !SkillDictionary.ContainsKey(type) || SkillDictionary[type].Count == 0)
        {
            return null;
        }

        return SkillDictionary[type];
    }

    /// <summary>
    /// Always uses the selected character, through the None default of GetSkillInfoList.
    /// </summary>
    public List<LANVAREX.SkillInfo> GetSkillInfo()
    {
        List<LANVAREX.SkillInfo> skillInfoList = GetSkillInfoList();

        if(skillInfoList == null)
        {
            return null;
        }

        return skillInfoList;
    }
    #endregion

    //################################################################################################################################//
    //################################################스테이지 테이블################################################################//
    //################################################################################################################################//
    #region StageTable    
    private int firstStageIndex = 17000001;
    public int GETFirstStageIndex { get { return firstStageIndex; } }
    private int finalStageIndex = 18000100;
    public int GETFinalStageIndex { get { return finalStageIndex; } }

    /// <summary>
    /// 스테이지 정보 테이블 로드 
    /// </summary>
    private Dictionary<int, Dictionary<int, LANVAREX.StageInfo>> stageTable = new Dictionary<int, Dictionary<int, LANVAREX.StageInfo>>();
    /// <summary>
    /// Chapter → stage → StageInfo built from three files. Loads on first read when empty.
    /// </summary>
    public Dictionary<int, Dictionary<int, LANVAREX.StageInfo>> GETStageTable
    {
        get
        {
            if(stageTable == null)
            {
                stageTable = new Dictionary<int, Dictionary<int, LANVAREX.StageInfo>>();
            }

            if(stageTable.Count <= 0)
            {
                StageTableLoad();
            }
            return stageTable;
        }
    }
    /// <summary>
    /// The normal, guerrilla and boss stage files share one chapter/stage tree. When two files use
    /// the same pair, the earlier file's row is kept and the later one dropped. Each row's three
    /// star rewards are read from StarReward1..3 into StarRewards[0..2].
    /// </summary>
    private void StageTableLoad()
    {
        if(stageTable == null)
        {
            stageTable = new Dictionary<int, Dictionary<int, LANVAREX.StageInfo>>();
        }

        if(stageTable.Count <= 0)
        {
            stageTable.Clear();

            string[] Fileitems =
            {
                LANVAREX.TablePath.Table + "Table_NormalStage",
                LANVAREX.TablePath.Table + "Table_GuerrillaStage",
                LANVAREX.TablePath.Table + "Table_BossStage",
            };

            for(int hiddenItem = 0; hiddenItem < Fileitems.Length; hiddenItem++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(Fileitems[hiddenItem], "rows/row");
                int nodeCount = nodeList.Count;
                int starRewardCount = 3;

                for(int i = 0; i < nodeCount; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    int chapter = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chapter"));

                    int stage = Convert.ToInt32(XMLReader.InnerText(detailNode, "Stage"));

                    LANVAREX.StageInfo stageInfo = new LANVAREX.StageInfo();

                    stageInfo.StageID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                    stageInfo.StarRewards = new int[starRewardCount];

                    stageInfo.randReward1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward1"));

                    stageInfo.randReward1Amount = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward1_Amount"));

                    stageInfo.randReward1Prob = Convert.ToInt32(XMLReader.InnerText(detailNode, "Probability1"));
                    stageInfo.randReward2 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward2"));

                    stageInfo.randReward2Amount = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward2_Amount"));

                    stageInfo.randReward2Prob = Convert.ToInt32(XMLReader.InnerText(detailNode, "Probability2"));
                    stageInfo.randReward3 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward3"));

                    stageInfo.randReward3Amount = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward3_Amount"));

                    stageInfo.randReward3Prob = Convert.ToInt32(XMLReader.InnerText(detailNode, "Probability3"));

                    for(int j = 0; j < starRewardCount; j++)
                    {
                        stageInfo.StarRewards[j] = Convert.ToInt32(XMLReader.InnerText(detailNode, string.Format("StarReward{0}", j + 1)));
                    }

                    stageInfo.AllStarReward = Convert.ToInt32(XMLReader.InnerText(detailNode, "AllStarReward"));
                    stageInfo.ClearExp = Convert.ToInt32(XMLReader.InnerText(detailNode, "ClearExp"));
                    stageInfo.FailExp = Convert.ToInt32(XMLReader.InnerText(detailNode, "FailExp"));
                    stageInfo.Mandu = Convert.ToInt32(XMLReader.InnerText(detailNode, "Mandu"));
                    stageInfo.OpenLevel = Convert.ToInt32(XMLReader.InnerText(detailNode, "OpenLevel"));

                    stageInfo.stageText = XMLReader.InnerText(detailNode, "StageText");

                    stageInfo.stageInfoText = XMLReader.InnerText(detailNode, "StageInfoText");

                    // The MapType text is turned into StageSelectType by UtilManager.StringToEnum.
                    stageInfo.MapType = UtilManager.StringToEnum<LANVAREX.StageSelectType>(XMLReader.InnerText(detailNode, "MapType"));

                    stageInfo.ClearRewardID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ClearReward"));

                    stageInfo.PlayLevel = Convert.ToInt32(XMLReader.InnerText(detailNode, "PlayLevel"));

                    stageInfo.boss = XMLReader.InnerText(detailNode, "Boss");

                    stageInfo.buttonText = XMLReader.InnerText(detailNode, "ButtonText");

                    stageInfo.dungeonImageName = XMLReader.InnerText(detailNode, "DisplayImageName");

                    stageInfo.stageType = XMLReader.InnerText(detailNode, "StageType");

                    if(!stageTable.ContainsKey(chapter))
                    {
                        stageTable.Add(chapter, new Dictionary<int, LANVAREX.StageInfo>());
                    }

                    if(!stageTable[chapter].ContainsKey(stage))
                    {
                        stageTable[chapter].Add(stage, stageInfo);
                    }
                }
            }
        }
    }
    #endregion

    #region EventTable    
    /// <summary>
    /// Event dungeon rewards keyed by their ID column. Loads on first read when empty.
    /// </summary>
    private Dictionary<int, LANVAREX.EventDungeonStageReward> eventDungeonStageRewardTable = new Dictionary<int, LANVAREX.EventDungeonStageReward>();
    public Dictionary<int, LANVAREX.EventDungeonStageReward> GETEventDungeonStageRewardTable
    {
        get
        {
            if(eventDungeonStageRewardTable == null)
            {
                eventDungeonStageRewardTable = new Dictionary<int, LANVAREX.EventDungeonStageReward>();
            }

            if(eventDungeonStageRewardTable.Count <= 0)
            {
                EventDungeonStageTableLoad();
            }
            return eventDungeonStageRewardTable;
        }
    }

    /// <summary>
    /// A repeated ID makes Add throw, which stops the load and keeps the earlier rows.
    /// </summary>
    private void EventDungeonStageTableLoad()
    {
        if(eventDungeonStageRewardTable == null)
        {
            eventDungeonStageRewardTable = new Dictionary<int, LANVAREX.EventDungeonStageReward>();
        }

        if(eventDungeonStageRewardTable.Count <= 0)
        {
            eventDungeonStageRewardTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_EventDungeonReward", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.EventDungeonStageReward info = new LANVAREX.EventDungeonStageReward();

                info.StageID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));
                info.Stage = Convert.ToInt32(XMLReader.InnerText(detailNode, "stage"));
                info.GameCount = Convert.ToInt32(XMLReader.InnerText(detailNode, "game_count"));
                info.invenType = Convert.ToInt32(XMLReader.InnerText(detailNode, "inven_type"));
                info.amount = Convert.ToInt32(XMLReader.InnerText(detailNode, "amount"));
                info.prize = Convert.ToInt32(XMLReader.InnerText(detailNode, "prize"));
                eventDungeonStageRewardTable.Add(info.StageID, info);
            }
        }
    }

    /// <summary>
    /// Collects every reward whose Stage column equals stage, in enumeration order. Returns an
    /// empty array when none match.
    /// </summary>
    public LANVAREX.EventDungeonStageReward[] GetEventDungeonStageRewardInfo(int stage)
    {
        List<LANVAREX.EventDungeonStageReward> list = new List<LANVAREX.EventDungeonStageReward>();
        list.Clear();

        foreach(int key in GETEventDungeonStageRewardTable.Keys)
        {
            if(eventDungeonStageRewardTable[key].Stage == stage)
            {
                list.Add(GETEventDungeonStageRewardTable[key]);
            }
        }
        return list.ToArray();
    }
    #endregion

    /// <summary>
    /// 데이터 매니저에서 Chapter Stage를 읽어 StageInfo 구조체를 구성해서 리턴해준다.
    /// </summary>
    /// <returns></returns>
    public LANVAREX.StageInfo? CurrentStageInfo()
    {
        // Uses the Chapter and Stage fields. Returns null when that pair is not in the stage
        // table.
        return GetStageInfo(Chapter, Stage);
    }

    /// <summary>
    /// 원하는 챕터 스테이지를 입력하면 StageInfo 구조체를 구성해서 리턴해준다.
    /// 호출 위치가 Title, Result 에서의 호출이라, 외부 챕터/스테이지를 입력 받도록 함
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public LANVAREX.StageInfo? GetStageInfo(int chapter, int stage)
    {
        // Going through GETStageTable loads the table on first use, so this also works before
        // TableLoadFromTitle.
        if(GETStageTable == null || !GETStageTable.ContainsKey(chapter) || !GETStageTable[chapter].ContainsKey(stage))
        {
            return null;
        }

        return GETStageTable[chapter][stage];
    }

    /// <summary>
    /// 클리어 보상 정보를 가져온다. (현재 스테이지)
    /// </summary>
    /// <returns></returns>
    public LANVAREX.TableStuff GetClearRewardInfo()
    {
        // Takes the ClearRewardID of InGamePlayManager's current stage info rather than looking up
        // this class's Chapter and Stage.
        return GetStuffInfo(InGamePlayManager.instance.GETCurrentStageInfo.ClearRewardID);
    }

    /// <summary>
    /// 클리어 보상 정보를 가져온다. (클리어한 스테이지)
    /// </summary>
    /// <returns></returns>
    public LANVAREX.TableStuff GetClearRewardInfo(int chapter, int stage)
    {
        // An unknown pair gives a null StageInfo, and reading .Value on it throws
        // InvalidOperationException.
        LANVAREX.StageInfo? clearChapterInfo = GetStageInfo(chapter, stage);

        return GetStuffInfo(clearChapterInfo.Value.ClearRewardID);
    }

    /// <summary>
    /// 스타 획득 보상을 가져온다. (클리어한 스테이지)
    /// </summary>
    /// <returns></returns>
    public LANVAREX.TableStuff GetStarRewardInfo(int clearChapter, int clearStage, int questIndex)
    {
        LANVAREX.StageInfo? clearChapterInfo = GetStageInfo(clearChapter, clearStage);

        // questIndex selects one of the three star rewards, so it must be 0, 1 or 2; other values
        // throw IndexOutOfRangeException. An unknown stage throws as in GetClearRewardInfo.
        return GetStuffInfo(clearChapterInfo.Value.StarRewards[questIndex]);
    }

    #region Combo    
    /// <summary>
    /// Game mode → condition value → reward action. Loads on first read when empty.
    /// </summary>
    private Dictionary<LANVAREX.GameMode, Dictionary<int, LANVAREX.CompensationAct>> m_CompensationActDictionary = new Dictionary<LANVAREX.GameMode, Dictionary<int, LANVAREX.CompensationAct>>();
    public Dictionary<LANVAREX.GameMode, Dictionary<int, LANVAREX.CompensationAct>> CompensationActDictionary
    {
        get
        {
            if(m_CompensationActDictionary == null)
            {
                m_CompensationActDictionary = new Dictionary<LANVAREX.GameMode, Dictionary<int, LANVAREX.CompensationAct>>();
            }

            if(m_CompensationActDictionary.Count <= 0)
            {
                ComboAndKillCountTableLoad();
            }

            return m_CompensationActDictionary;
        }
    }

    /// <summary>
    /// Loads five files and casts each file's position to GameMode, so Table_Combo is mode 0,
    /// Table_InfinityKill is mode 1, and so on. Reordering either the array or the enum changes
    /// which mode gets which table. Within a mode, the first row for each Condition value wins.
    /// </summary>
    private void ComboAndKillCountTableLoad()
    {
        if(m_CompensationActDictionary == null)
        {
            m_CompensationActDictionary = new Dictionary<LANVAREX.GameMode, Dictionary<int, LANVAREX.CompensationAct>>();
        }

        if(m_CompensationActDictionary.Count <= 0)
        {
            m_CompensationActDictionary.Clear();

            string[] Fileitems =
            {
                "Table_Combo",
                "Table_InfinityKill",
                "Table_GuerrillaCombo",
                "Table_BossCombo",
                "Table_ExperienceCombo",
            };

            for(int hiddenItem = 0; hiddenItem < Fileitems.Length; hiddenItem++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + Fileitems[hiddenItem], "rows/row");

                LANVAREX.GameMode gameMode = (LANVAREX.GameMode)hiddenItem;

                if(!m_CompensationActDictionary.ContainsKey(gameMode))
                {
                    m_CompensationActDictionary.Add(gameMode, new Dictionary<int, LANVAREX.CompensationAct>());
                }

                for(int i = 0, count = nodeList.Count; i < count; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    int conpensationValue = Convert.ToInt32(XMLReader.InnerText(detailNode, "Condition"));
                    int timeReward = Convert.ToInt32(XMLReader.InnerText(detailNode, "TimeReward"));

                    LANVAREX.CompensationAct actInfo = new LANVAREX.CompensationAct();
                    actInfo.typeList = new List<LANVAREX.CompensationType>();

                    string strType = XMLReader.InnerText(detailNode, "Type");

                    // The Type column may list several compensation types, which
                    // UtilManager.GetSplitToEnum parses into typeList.
                    UtilManager.GetSplitToEnum(strType, actInfo.typeList);

                    actInfo.CompensationValue = conpensationValue;

                    actInfo.timeReward = timeReward;

                    actInfo.value = Convert.ToInt32(XMLReader.InnerText(detailNode, "Value"));

                    if(!m_CompensationActDictionary[gameMode].ContainsKey(conpensationValue))
                    {
                        m_CompensationActDictionary[gameMode].Add(conpensationValue, actInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the inner map for the current GETGameMode, or null when that mode has none.
    /// </summary>
    public Dictionary<int, LANVAREX.CompensationAct> GetCompensationDictionary()
    {
        LANVAREX.GameMode gameMode = DataManager.instance.GETGameMode;

        if(CompensationActDictionary == null || CompensationActDictionary.Count == 0 || !CompensationActDictionary.ContainsKey(gameMode))
        {
            return null;
        }

        return m_CompensationActDictionary[gameMode];
    }
    #endregion

    #region InfinityPoolString    
    /// <summary>
    /// Stage number → monster names and effect. Loads on first read when empty.
    /// </summary>
    private Dictionary<int, LANVAREX.InfinityPoolInfo> m_InfinityPoolInfoDictionary = new Dictionary<int, LANVAREX.InfinityPoolInfo>();
    public Dictionary<int, LANVAREX.InfinityPoolInfo> InfinityPoolInfoDictionary
    {
        get
        {
            if(m_InfinityPoolInfoDictionary == null)
            {
                m_InfinityPoolInfoDictionary = new Dictionary<int, LANVAREX.InfinityPoolInfo>();
            }

            if(m_InfinityPoolInfoDictionary.Count <= 0)
            {
                InfinityPoolInfoTableLoad();
            }

            return m_InfinityPoolInfoDictionary;
        }
    }

    /// <summary>
    /// MonsterName holds several names, split by UtilManager.GetSplitToString. The first row for
    /// each stage wins.
    /// </summary>
    private void InfinityPoolInfoTableLoad()
    {
        if(m_InfinityPoolInfoDictionary == null)
        {
            m_InfinityPoolInfoDictionary = new Dictionary<int, LANVAREX.InfinityPoolInfo>();
        }

        if(m_InfinityPoolInfoDictionary.Count <= 0)
        {
            m_InfinityPoolInfoDictionary.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_InfinityPool", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.InfinityPoolInfo poolInfo = new LANVAREX.InfinityPoolInfo();

                int stage = Convert.ToInt32(XMLReader.InnerText(detailNode, "Stage"));

                poolInfo.MonsterNameList = new List<string>();
                string monsterName = XMLReader.InnerText(detailNode, "MonsterName");

                UtilManager.GetSplitToString(monsterName, poolInfo.MonsterNameList);

                poolInfo.EffectName = XMLReader.InnerText(detailNode, "EffectName");

                if(!m_InfinityPoolInfoDictionary.ContainsKey(stage))
                {
                    m_InfinityPoolInfoDictionary.Add(stage, poolInfo);
                }
            }
        }
    }
    #endregion

    #region InfinityRaanking    
    /// <summary>
    /// Ranking kind → reward rows. Filled only by InfinityRankingRewardTableLoad, which
    /// GetRankingRewardInfo also calls when the table is empty.
    /// </summary>
    private Dictionary<LANVAREX.RankingDifficulty, LANVAREX.InfinityRankingReward[]> infinityRankingRewardTable = new Dictionary<LANVAREX.RankingDifficulty, LANVAREX.InfinityRankingReward[]>();

    /// <summary>
    /// Loads four files and casts each file's position to RankingDifficulty (0..3), so the enum
    /// order must match the array order.
    /// </summary>
    private void InfinityRankingRewardTableLoad()
    {
        if(infinityRankingRewardTable == null)
        {
            infinityRankingRewardTable = new Dictionary<LANVAREX.RankingDifficulty, LANVAREX.InfinityRankingReward[]>();
        }

        if(infinityRankingRewardTable.Count <= 0)
        {
            infinityRankingRewardTable.Clear();

            List<LANVAREX.InfinityRankingReward> rankingList = new List<LANVAREX.InfinityRankingReward>();

            string[] xmlTableName = { "Table_InfinityRankingRewardNormal", "Table_InfinityRankingRewardHard", "Table_InfinityFriendRankingRewardNormal", "Table_InfinityFriendRankingRewardHard" };

            for(int xmlListnum = 0; xmlListnum < xmlTableName.Length; xmlListnum++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + xmlTableName[xmlListnum], "rows/row");

                LANVAREX.RankingDifficulty RankingDifficulty = (LANVAREX.RankingDifficulty)xmlListnum;

                rankingList.Clear();

                for(int i = 0, count = nodeList.Count; i < count; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    LANVAREX.InfinityRankingReward infinityRanking = new LANVAREX.InfinityRankingReward();

                    infinityRanking.Ranking = Convert.ToInt32(XMLReader.InnerText(detailNode, "Ranking"));
                    infinityRanking.RewardAmount = XMLReader.InnerText(detailNode, "RewardAmount");
                    infinityRanking.RewardName = XMLReader.InnerText(detailNode, "RewardName");
                    infinityRanking.RewardType = Convert.ToInt32(XMLReader.InnerText(detailNode, "RewardType"));

                    rankingList.Add(infinityRanking);
                }

                // ToArray copies the rows into a new array, so clearing the shared list for the
                // next file leaves the stored array intact.
                LANVAREX.InfinityRankingReward[] rankingArray = rankingList.ToArray();

                if(!infinityRankingRewardTable.ContainsKey(RankingDifficulty))
                {
                    infinityRankingRewardTable.Add(RankingDifficulty, rankingArray);
                }
                else
                {
                    infinityRankingRewardTable[RankingDifficulty] = rankingArray;
                }
            }
        }
    }

    /// <summary>
    /// Returns the whole reward array for the kind, loading first if the table is empty. Returns
    /// null for a kind that is not present.
    /// </summary>
    public LANVAREX.InfinityRankingReward[] GetRankingRewardInfo(LANVAREX.RankingDifficulty rankingType, int ranking)
    {
        if(infinityRankingRewardTable == null || infinityRankingRewardTable.Count <= 0)
        {
            InfinityRankingRewardTableLoad();
        }

        if(infinityRankingRewardTable.ContainsKey(rankingType))
        {
            return infinityRankingRewardTable[rankingType];
        }

        return null;
    }
    #endregion

    #region InfinityPlus    
    private Dictionary<int, int> infinityBonusTimeTable = new Dictionary<int, int>();

    /// <summary>
    /// Chapter → bonus time. Loads on first read when empty.
    /// </summary>
    public Dictionary<int, int> GETInfinityBonusTimeTable
    {
        get
        {
            if(infinityBonusTimeTable == null)
            {
                infinityBonusTimeTable = new Dictionary<int, int>();
            }

            if(infinityBonusTimeTable.Count <= 0)
            {
                InfinityBonusTimeTableLoad();
            }

            return infinityBonusTimeTable;
        }

    }

    /// <summary>
    /// Keeps only Chapter and Time, and the first row for each chapter wins.
    /// </summary>
    private void InfinityBonusTimeTableLoad()
    {
        if(infinityBonusTimeTable == null)
        {
            infinityBonusTimeTable = new Dictionary<int, int>();
        }

        if(infinityBonusTimeTable.Count <= 0)
        {
            infinityBonusTimeTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_InfinityBonusTime", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.InfinityBunusTime infinityBonusTime = new LANVAREX.InfinityBunusTime();

                infinityBonusTime.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));
                infinityBonusTime.chapter = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chapter"));
                infinityBonusTime.time = Convert.ToInt32(XMLReader.InnerText(detailNode, "Time"));

                if(!infinityBonusTimeTable.ContainsKey(infinityBonusTime.chapter))
                {
                    infinityBonusTimeTable.Add(infinityBonusTime.chapter, infinityBonusTime.time);
                }
            }
        }
    }
    #endregion

    //################################################################################################################################//
    //################################################인피니티 테이블################################################################//
    //################################################################################################################################//
    #region InfinityGame    
    LANVAREX.InfinityRewardInfo infinityRewardInfo;
    /// <summary>
    /// Reward rows from the Normal and Hard result files together, keyed by ID.
    /// GetInfinityRandRewardInfo relies on their enumeration order.
    /// </summary>
    private Dictionary<int, LANVAREX.InfinityRewardInfo> infinityClearRewardTable = new Dictionary<int, LANVAREX.InfinityRewardInfo>();

    /// <summary>
    /// Loads the Normal file and then the Hard file into one table keyed by ID. A missing file logs
    /// an error and is skipped, so the other file still loads. A repeated ID keeps the later row's
    /// values.
    /// </summary>
    private void InfinityRewardTableLoad()
    {
        if(infinityClearRewardTable == null)
        {
            infinityClearRewardTable = new Dictionary<int, LANVAREX.InfinityRewardInfo>();
        }

        if(infinityClearRewardTable.Count <= 0)
        {
            infinityClearRewardTable.Clear();

            string[] bimilList =
            {
                "Table_InfinityResultNormal",
                "Table_InfinityResultHard"
            };

            for(int bimil = 0; bimil < bimilList.Length; bimil++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, bimilList[bimil]), "rows/row");

                if(nodeList == null)
                {
                    Debug.LogError("Couldn't not be find from your table path");

                    continue;
                }

                int nodeCount = nodeList.Count;

                for(int i = 0; i < nodeCount; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    infinityRewardInfo.rewardID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                    if(!infinityClearRewardTable.ContainsKey(infinityRewardInfo.rewardID))
                    {
                        infinityClearRewardTable.Add(infinityRewardInfo.rewardID, new LANVAREX.InfinityRewardInfo());
                    }

                    infinityRewardInfo.star_kill = Convert.ToInt32(XMLReader.InnerText(detailNode, "Start_Kill"));
                    infinityRewardInfo.end_kill = Convert.ToInt32(XMLReader.InnerText(detailNode, "End_Kill"));
                    infinityRewardInfo.item1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Item1"));
                    infinityRewardInfo.rewardAmount1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "amount1"));
                    infinityRewardInfo.item2 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Item2"));
                    infinityRewardInfo.rewardAmount2 = Convert.ToInt32(XMLReader.InnerText(detailNode, "amount2"));
                    infinityRewardInfo.item3 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Item3"));
                    infinityRewardInfo.rewardAmount3 = Convert.ToInt32(XMLReader.InnerText(detailNode, "amount3"));

                    infinityClearRewardTable[infinityRewardInfo.rewardID] = infinityRewardInfo;
                }
            }
        }
    }

    /// <summary>
    /// Finds the reward row for the current difficulty whose item column, chosen by rewardType,
    /// equals rewardID. Rows with rewardID 0 are left out first. Difficulty values other than 0 and
    /// 1 leave both halves in the list. With no match, or an unknown rewardType, a default record
    /// is returned.
    /// </summary>
    public LANVAREX.InfinityRewardInfo GetInfinityRandRewardInfo(LANVAREX.InfinityRewardType rewardType, int rewardID)
    {
        LANVAREX.InfinityRewardInfo returnReward = new LANVAREX.InfinityRewardInfo();

        List<LANVAREX.InfinityRewardInfo> getRankingRewards = new List<LANVAREX.InfinityRewardInfo>();
        getRankingRewards.Clear();

        foreach(int key in infinityClearRewardTable.Keys)
        {
            if(infinityClearRewardTable[key].rewardID != 0)
            {
                getRankingRewards.Add(infinityClearRewardTable[key]);
            }
        }

        // The list order is taken as 20 Normal rows followed by Hard rows. Normal drops the 20
        // entries starting at index 20, and Hard drops the first 20. Any other row count throws
        // ArgumentException here.
        switch(DataManager.instance.GETInfinityDifficulty)
        {
            case 0:
                getRankingRewards.RemoveRange(20, 20); // 하드 보상 제거
                break;

            case 1:
                getRankingRewards.RemoveRange(0, 20); // 노말 보상 제거
                break;
        }

        switch(rewardType)
        {
            case LANVAREX.InfinityRewardType.Rand1_Reward:
                // The first row in list order with a matching item wins; later rows with the same
                // item are never reached.
                for(int i = 0; i < getRankingRewards.Count; i++)
                {
                    if(getRankingRewards[i].item1 == rewardID)
                    {
                        returnReward = getRankingRewards[i];
                        break;
                    }
                }
                break;

            case LANVAREX.InfinityRewardType.Rand2_Reward:
                for(int i = 0; i < getRankingRewards.Count; i++)
                {
                    if(getRankingRewards[i].item2 == rewardID)
                    {
                        returnReward = getRankingRewards[i];
                        break;
                    }
                }
                break;

            case LANVAREX.InfinityRewardType.Rand3_Reward:
                for(int i = 0; i < getRankingRewards.Count; i++)
                {
                    if(getRankingRewards[i].item3 == rewardID)
                    {
                        returnReward = getRankingRewards[i];
                        break;
                    }
                }
                break;
        }

        return returnReward;
    }
    #endregion

    //################################################################################################################################//
    //################################################일일임무 테이블################################################################//
    //################################################################################################################################//
    #region DailyQuest    
    private Dictionary<int, LANVAREX.QuestInfo> questTable = new Dictionary<int, LANVAREX.QuestInfo>();
    /// <summary>
    /// Quest ID → quest info. Loads on first read when empty.
    /// </summary>
    public Dictionary<int, LANVAREX.QuestInfo> GETQuestTable
    {
        get
        {
            if(questTable == null)
            {
                questTable = new Dictionary<int, LANVAREX.QuestInfo>();
            }

            if(questTable.Count <= 0)
            {
                QuestTableLoad();
            }
            return questTable;
        }
    }

    /// <summary>
    /// A repeated ID makes Add throw, leaving only the rows read before it.
    /// </summary>
    private void QuestTableLoad()
    {
        if(questTable == null)
        {
            questTable = new Dictionary<int, LANVAREX.QuestInfo>();
        }

        if(questTable.Count <= 0)
        {
            questTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_Quest", "rows/row");

            for(int i = 0; i < nodeList.Count; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.QuestInfo questInfo = new LANVAREX.QuestInfo();

                questInfo.questID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                questInfo.questText = XMLReader.InnerText(detailNode, "QuestTextKor");

                questInfo.questReward = Convert.ToInt32(XMLReader.InnerText(detailNode, "Reward"));

                questInfo.questAmount = Convert.ToInt32(XMLReader.InnerText(detailNode, "amount"));

                questInfo.questAchieveMax = Convert.ToInt32(XMLReader.InnerText(detailNode, "MaxValue"));

                questInfo.questLabelHideCondition = XMLReader.InnerText(detailNode, "HideLabel");

                questTable.Add(questInfo.questID, questInfo);
            }
        }
    }

    private Dictionary<int, LANVAREX.QuestTxtInfo> questTxtTable = new Dictionary<int, LANVAREX.QuestTxtInfo>();
    /// <summary>
    /// Keys rows by their position in the file rather than by ID, because GetQuestTextInfo indexes
    /// with the QUEST_TEXT_TYPE value. The n-th row must therefore match enum value n.
    /// </summary>
    private void QuestTextTableLoad()
    {
        if(questTxtTable == null)
        {
            questTxtTable = new Dictionary<int, LANVAREX.QuestTxtInfo>();
        }

        if(questTxtTable.Count <= 0)
        {
            questTxtTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_QuestTxt", "rows/row");

            for(int i = 0; i < nodeList.Count; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.QuestTxtInfo questTxtInfo = new LANVAREX.QuestTxtInfo();

                questTxtInfo.questID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                questTxtInfo.questHanType = XMLReader.InnerText(detailNode, "QuestHanType");
                questTxtInfo.questJpType = XMLReader.InnerText(detailNode, "QuestJpType");

                questTxtInfo.questButtonInfo = XMLReader.InnerText(detailNode, "QuestButtonInfo");
                questTxtInfo.questState = Convert.ToInt32(XMLReader.InnerText(detailNode, "QuestState"));

                questTxtTable.Add(i, questTxtInfo);
            }
        }
    }

    /// <summary>
    /// QuestReward and QuestText both throw KeyNotFoundException for an unknown ID.
    /// </summary>
    public int QuestReward(int questID)
    {
        return GETQuestTable[questID].questReward;
    }

    public string QuestText(int questID)
    {
        return GETQuestTable[questID].questText;
    }

    /// <summary>
    /// True when the saved current quest ID is a key of the quest table. The saved value is read
    /// inside the loop, once per key.
    /// </summary>
    public bool QuestCurrentPlaying()
    {
        foreach(int key in GETQuestTable.Keys)
        {
            int currentQuest = CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentID);

            if(currentQuest == key)
            {
                return true;
            }
        }

        return false;
    }

    public bool QuestCompleteObtainedItem(int questID)
    {
        // Any nonzero saved value counts as obtained.
        bool returnObtain = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.DataKey.QuestCompleteObtainedItem, questID)) != 0 ? true : false;
        return returnObtain;
    }

    public bool QuestLabelShowCondition()
    {
        // Indexes by the saved current quest ID, so an ID missing from the table throws
        // KeyNotFoundException. Returns true only when the HideLabel column is exactly "Hide"; a
        // record with questID 0 gives false.
        LANVAREX.QuestInfo questCustomInfo = GETQuestTable[CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.QuestCurrentID)];

        if(questCustomInfo.questID != 0)
        {
            return questCustomInfo.questLabelHideCondition == "Hide" ? true : false;
        }

        return false;
    }

    public LANVAREX.QuestTxtInfo GetQuestTextInfo(LANVAREX.QUEST_TEXT_TYPE questType)
    {
        int questNum = (int)questType;

        // NONE returns a default record. Any other value indexes by its integer, which throws when
        // the text table has fewer rows or has not been loaded.
        if(questType != LANVAREX.QUEST_TEXT_TYPE.NONE)
        {
            return questTxtTable[questNum];
        }

        return new LANVAREX.QuestTxtInfo();
    }
    #endregion

    //################################################################################################################################//
    //################################################오늘의 임무 테이블#############################################################//
    //################################################################################################################################//
    #region TodayQuest    
    Dictionary<int, LANVAREX.TodayQuestInfo> todayQuestTable = new Dictionary<int, LANVAREX.TodayQuestInfo>();
    /// <summary>
    /// Scratch record shared by every row.
    /// </summary>
    LANVAREX.TodayQuestInfo todayQuestInfo;

    /// <summary>
    /// Keyed by ID; a repeated ID makes Add throw.
    /// </summary>
    private void TodayQuestTableLoad()
    {
        if(todayQuestTable == null)
        {
            todayQuestTable = new Dictionary<int, LANVAREX.TodayQuestInfo>();
        }

        if(todayQuestTable.Count <= 0)
        {
            todayQuestTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_TodayQuest", "rows/row");

            for(int i = 0; i < nodeList.Count; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];
                todayQuestInfo.questID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));
                todayQuestInfo.questText = XMLReader.InnerText(detailNode, "QuestTextJapan");
                todayQuestInfo.questReward = XMLReader.InnerText(detailNode, "Reward");
                todayQuestInfo.questRewardType = Convert.ToInt32(XMLReader.InnerText(detailNode, "RewardType"));
                todayQuestInfo.questRewardAmount = Convert.ToInt32(XMLReader.InnerText(detailNode, "Amount"));
                todayQuestInfo.questMaxArchive = Convert.ToInt32(XMLReader.InnerText(detailNode, "MaxArchive"));
                todayQuestInfo.questUnit = XMLReader.InnerText(detailNode, "Unit");

                todayQuestTable.Add(todayQuestInfo.questID, todayQuestInfo);
            }
        }
    }

    /// <summary>
    /// Deletes the saved entries of every quest that currently has a nonzero saved ID, then starts
    /// a coroutine that picks three new quests and saves them. The callback runs when the coroutine
    /// finishes, not when this method returns. The table must already be loaded by
    /// TableLoadFromTitle, since it is read directly.
    /// </summary>
    public void CreateTodayQuest(Action callBack = null)
    {
        if(todayQuestTable == null)
        {
            TodayQuestTableLoad();
        }

        foreach(int key in todayQuestTable.Keys)
        {
            if(CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestID, key)) != 0)
            {
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestID, key));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestText, key));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestReward, key));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestRewardType, key));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestRewardAmount, key));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestCurrentArchive, key));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.TodayQuestKey.todayQuestMaxArchive, key));
            }
        }

        int[] allTodayQuestIDArray = GetAllTodayQuestID();

        // Passes Length − 1 as the upper bound for the random index draw.
        StartCoroutine(RepeatCreateRandomNumber(allTodayQuestIDArray, allTodayQuestIDArray.Length - 1, callBack));
    }

    // repeat at once
    IEnumerator RepeatCreateRandomNumber(int[] todayQuestIDList, int maxProbCount, Action callBack = null)
    {
        // Draws three indices until all three differ, one attempt per frame. The array starts as
        // all zeros, so the loop always runs at least once. The draw range must hold at least
        // three values; otherwise three distinct indices cannot occur and the loop keeps going.
        int[] todayQuestRandNumbers = new int[3];

        while(todayQuestRandNumbers[0] == todayQuestRandNumbers[1] ||
                todayQuestRandNumbers[0] == todayQuestRandNumbers[2] ||
                todayQuestRandNumbers[1] == todayQuestRandNumbers[0] ||
                todayQuestRandNumbers[1] == todayQuestRandNumbers[2] ||
                todayQuestRandNumbers[2] == todayQuestRandNumbers[0] ||
                todayQuestRandNumbers[2] == todayQuestRandNumbers[1])
        {
            for(int i = 0; i < 3; i++)
            {
                todayQuestRandNumbers[i] = MathHelper.GetProbability(0, maxProbCount);

            }
            // Yielding between attempts spreads retries over frames instead of blocking a single
            // frame.
            yield return null;
        }

        for(int i = 0; i < 3; i++)
        {
            // The drawn index selects an ID from the array, and that ID is the table key. Saved
            // keys are built from the quest ID, which GetTodayQuests later scans for.
            int probResult = todayQuestIDList[todayQuestRandNumbers[i]];
            int pickedTodayQuestID = todayQuestTable[probResult].questID;
            string pickedTodayQuestText = todayQuestTable[probResult].questText;
            string pickedTodayQuestReward = todayQuestTable[probResult].questReward;
            int pickedTodayQuestRewardType = todayQuestTable[probResult].questRewardType;
            int pickedTodayQuestRewardAmount = todayQuestTable[probResult].questRewardAmount;
            int pickedTodayQuestMaxArchive = todayQuestTable[probResult].questMaxArchive;
            CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestID, pickedTodayQuestID), pickedTodayQuestID);
            CustomPlayerPrefs.SetStringData(string.Format(LANVAREX.TodayQuestKey.todayQuestText, pickedTodayQuestID), pickedTodayQuestText);
            CustomPlayerPrefs.SetStringData(string.Format(LANVAREX.TodayQuestKey.todayQuestReward, pickedTodayQuestID), pickedTodayQuestReward);
            CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestRewardType, pickedTodayQuestID), pickedTodayQuestRewardType);
            CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestRewardAmount, pickedTodayQuestID), pickedTodayQuestRewardAmount);
            // Progress starts at zero for each newly picked quest.
            CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestCurrentArchive, pickedTodayQuestID), 0);
            CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestMaxArchive, pickedTodayQuestID), pickedTodayQuestMaxArchive);
        }

        if(callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    /// <summary>
    /// IDs in the table's enumeration order. The coroutine draws positions in this array.
    /// </summary>
    public int[] GetAllTodayQuestID()
    {
        List<int> allIDList = new List<int>();

        allIDList.Clear();

        foreach(int key in todayQuestTable.Keys)
        {
            allIDList.Add(key);
        }

        return allIDList.ToArray();
    }

    /// <summary>
    /// Scans every table ID for a nonzero saved ID and fills up to three slots in scan order.
    /// Unfilled slots keep default records, and a fourth saved ID throws IndexOutOfRangeException.
    /// </summary>
    public LANVAREX.TodayQuestInfo[] GetTodayQuests()
    {
        int insertIndex = 0;
        LANVAREX.TodayQuestInfo[] resultInfo = new LANVAREX.TodayQuestInfo[3];

        foreach(int key in todayQuestTable.Keys)
        {
            int selectedId = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestID, key));

            if(selectedId != 0)
            {
                // selectedId is the saved value, which equals key as the coroutine writes it.
                resultInfo[insertIndex] = todayQuestTable[selectedId];
                insertIndex += 1;
            }
        }

        return resultInfo;
    }
    #endregion

    #region Common_ResourcePath    
    /// <summary>
    /// Null until first use; both the getter and ResourceTableLoad create it.
    /// </summary>
    private Dictionary<string, LANVAREX.ResourcePath> pathTable;
    public Dictionary<string, LANVAREX.ResourcePath> GetPathTable
    {
        get
        {
            if(pathTable == null)
            {
                pathTable = new Dictionary<string, LANVAREX.ResourcePath>();
            }

            if(pathTable.Count <= 0)
            {
                ResourceTableLoad();
            }

            return pathTable;
        }
    }

    /// <summary>
    /// Reads the local ResourcePath file, keyed by the Name column. A repeated name logs an error
    /// and keeps the first row. It is public so TableLoadFromIntro can load it early.
    /// </summary>
    public void ResourceTableLoad()
    {
        if(pathTable == null)
        {
            pathTable = new Dictionary<string, LANVAREX.ResourcePath>();
        }

        if(pathTable.Count <= 0)
        {
            pathTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LocalLoadXMLSelectNode("ResourcePath", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.ResourcePath resourcePath = new LANVAREX.ResourcePath();

                resourcePath.path = XMLReader.InnerText(detailNode, "Name");
                resourcePath.resourceName = XMLReader.InnerText(detailNode, "ResourceName");
                resourcePath.bundleID = XMLReader.InnerText(detailNode, "BundleID");

                if(!pathTable.ContainsKey(resourcePath.path))
                {
                    pathTable.Add(resourcePath.path, resourcePath);
                }
                else
                {
                    Debug.LogError("resourcePath.path is = " + resourcePath.path + " resourcePath.bundleID is = " + resourcePath.bundleID);
                }
            }
        }
    }

    /// <summary>
    /// Exact-name lookup. An unknown name logs an error and returns an empty string;
    /// GetResourcePathFromName below does the same for the resource name.
    /// </summary>
    public string GetBundleIDFromResources(string path)
    {
        string result = string.Empty;

        if(GetPathTable.ContainsKey(path))
        {
            result = GetPathTable[path].bundleID;
        }
        else
        {
            Debug.LogError("Is Not Found Bundle Path Key and path is = " + path);
        }

        return result;
    }

    public string GetResourcePathFromName(string path)
    {
        string resourcePath = string.Empty;

        if(GetPathTable.ContainsKey(path))
        {
            resourcePath = GetPathTable[path].resourceName;
        }
        else
        {
            Debug.LogError("Is Not Found Bundle Path Key and path is = " + path);
        }

        return resourcePath;
    }

    /// <summary>
    /// Substring match over every key; when several keys contain path, the last one in enumeration
    /// order wins. An empty path is contained in every key, so it returns the last entry's bundle
    /// ID.
    /// </summary>
    public string GetBundleIDFromResourcesPath(string path)
    {
        string result = string.Empty;

        foreach(var key in GetPathTable.Keys)
        {
            if(key.Contains(path))
            {
                result = GetPathTable[key].bundleID;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the resource names of all keys containing path, in enumeration order. An empty path
    /// returns all of them.
    /// </summary>
    public string[] GetResourcePathFromNames(string path)
    {
        List<string> resultPathList = new List<string>();

        resultPathList.Clear();

        foreach(var key in GetPathTable.Keys)
        {
            if(key.Contains(path))
            {
                resultPathList.Add(GetPathTable[key].resourceName);
            }
        }

        return resultPathList.ToArray();
    }
    #endregion

    #region Common_Analytics    
    private Dictionary<string, LANVAREX.AnalyticsInfo> analyticsTable;
    public Dictionary<string, LANVAREX.AnalyticsInfo> GetAnalyticsTable
    {
        get
        {
            if(analyticsTable == null)
            {
                analyticsTable = new Dictionary<string, LANVAREX.AnalyticsInfo>();
            }

            if(analyticsTable.Count <= 0)
            {
                AnalyticsTableLoad();
            }

            return analyticsTable;
        }
    }

    /// <summary>
    /// Reads the local AnalyticsTokens file keyed by ID. A repeated ID logs an error and keeps the
    /// first row.
    /// </summary>
    public void AnalyticsTableLoad()
    {
        if(analyticsTable == null)
        {
            analyticsTable = new Dictionary<string, LANVAREX.AnalyticsInfo>();
        }

        if(analyticsTable.Count <= 0)
        {
            analyticsTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LocalLoadXMLSelectNode("AnalyticsTokens", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                LANVAREX.AnalyticsInfo analyticsInfo = new LANVAREX.AnalyticsInfo();

                analyticsInfo.ID = XMLReader.InnerText(detailNode, "ID");
                analyticsInfo.Token = XMLReader.InnerText(detailNode, "Token");

                if(!analyticsTable.ContainsKey(analyticsInfo.ID))
                {
                    analyticsTable.Add(analyticsInfo.ID, analyticsInfo);
                }
                else
                {
                    Debug.LogError("having item id is = " + analyticsInfo.ID);
                }
            }
        }
    }

    /// <summary>
    /// Logs the ID and then indexes directly, so an unknown ID throws KeyNotFoundException.
    /// </summary>
    public string AnalyticsFindToken(string id)
    {
        Debug.Log("id is = " + id);
        return GetAnalyticsTable[id].Token;
    }
    #endregion

    #region Tutorial    
    private Dictionary<int, LANVAREX.TableTutorial> tutorialTable = new Dictionary<int, LANVAREX.TableTutorial>();
    /// <summary>
    /// Scratch record shared by every row. Its lists are replaced with new ones for each row, so
    /// entries do not carry between rows.
    /// </summary>
    LANVAREX.TableTutorial tutorial;

    /// <summary>
    /// Builds tutorial steps keyed by the Id column; a repeated Id keeps the last row. Label IDs
    /// are turned into display text with GetText while loading, so TextTableLoad must run first, as
    /// TableLoadFromTitle arranges.
    /// </summary>
    private void TutorialTableLoad()
    {
        if(tutorialTable == null)
        {
            tutorialTable = new Dictionary<int, LANVAREX.TableTutorial>();
        }

        if(tutorialTable.Count <= 0)
        {
            tutorialTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_Tutorial"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                tutorial.ID = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                tutorial.inGameTextureName = new List<string>();

                tutorial.inGameTextureLabelInfo = new List<string>();

                if(!tutorialTable.ContainsKey(tutorial.ID))
                {
                    tutorialTable.Add(tutorial.ID, new LANVAREX.TableTutorial());
                }

                tutorial.TutorialTextID = XMLReader.InnerText(detailNode, "Text");
                tutorial.TutorialActionNumber = Convert.ToInt32(XMLReader.InnerText(detailNode, "Action"));
                tutorial.isTutorialPanelActivate = Convert.ToBoolean(XMLReader.InnerText(detailNode, "PanelActivate"));
                tutorial.isTutorialBlackTexture = Convert.ToBoolean(XMLReader.InnerText(detailNode, "ShowBlackTexture"));
                tutorial.savePoint = XMLReader.InnerText(detailNode, "SavePoint");

                string myInGameTutorialTextureName = XMLReader.InnerText(detailNode, "ShowInGameTexture");

                // A comma list keeps every part as written. A single value is dropped when it
                // contains "blank" or the digit 0 anywhere, so a name such as "tex10" is dropped
                // too.
                if(myInGameTutorialTextureName.Contains(","))
                {
                    string[] texture = StringSplitAddRange(myInGameTutorialTextureName);
                    CreateTutorialTexture(ref tutorial.inGameTextureName, texture);
                }
                else
                {
                    if(!myInGameTutorialTextureName.Contains("blank") && !myInGameTutorialTextureName.Contains("0"))
                    {
                        tutorial.inGameTextureName.Add(myInGameTutorialTextureName);
                    }
                }

                // 인게임 튜토리얼 텍스트 유아이
                string myInTutorialLabelCount = XMLReader.InnerText(detailNode, "ShowInGameTextureNumber");

                // Label IDs follow the same rule. Each kept ID is resolved to text, and an ID
                // missing from the text table gives an empty string.
                if(myInTutorialLabelCount.Contains(","))
                {
                    string[] labelInfo = StringSplitAddRange(myInTutorialLabelCount);

                    if(labelInfo != null && labelInfo.Length > 0)
                    {
                        for(int l = 0; l < labelInfo.Length; l++)
                        {
                            string _TutorialDialogText = UnitySingleton<DataManager>.instance.GetText(labelInfo[l]);
                            tutorial.inGameTextureLabelInfo.Add(_TutorialDialogText);
                        }
                    }
                }
                else
                {
                    if(!myInTutorialLabelCount.Contains("blank") && !myInTutorialLabelCount.Contains("0"))
                    {
                        string _TutorialDialogText = UnitySingleton<DataManager>.instance.GetText(myInTutorialLabelCount);
                        tutorial.inGameTextureLabelInfo.Add(_TutorialDialogText);
                    }
                }

                tutorialTable[tutorial.ID] = tutorial;
            }
        }
    }

    /// <summary>
    /// string.Split never returns null or an empty array, so the array is always returned. "a,,b"
    /// gives three parts, the middle one empty.
    /// </summary>
    string[] StringSplitAddRange(string splitTarget)
    {
        string[] splitTemplate = splitTarget.Split(',');

        if(splitTemplate != null && splitTemplate.Length > 0)
        {
            return splitTemplate;
        }

        return null;
    }

    /// <summary>
    /// Appends the textures to the list in their given order.
    /// </summary>
    void CreateTutorialTexture(ref List<string> textureList, string[] textures)
    {
        for(int i = 0; i < textures.Length; i++)
        {
            textureList.Add(textures[i]);
        }
    }

    /// <summary>
    /// The getters below each return a fallback for an unknown ID: empty text here, action 0, true
    /// for the two flags, and null for the arrays and the save point.
    /// </summary>
    public string GetTutorialText(int id)
    {
        string resultString = string.Empty;

        if(tutorialTable.ContainsKey(id))
        {
            resultString = tutorialTable[id].TutorialTextID;
        }

        return resultString;
    }

    public int GetTutorialActionNumber(int id)
    {
        int resultType = 0;

        if(tutorialTable.ContainsKey(id))
        {
            resultType = tutorialTable[id].TutorialActionNumber;
        }

        return resultType;
    }

    public bool GetTutorialPanelClose(int id)
    {
        bool resultType = true;

        if(tutorialTable.ContainsKey(id))
        {
            resultType = tutorialTable[id].isTutorialPanelActivate;
        }

        return resultType;
    }

    public bool GetTutorialBlackTextureClose(int id)
    {
        bool resultType = true;

        if(tutorialTable.ContainsKey(id))
        {
            resultType = tutorialTable[id].isTutorialBlackTexture;
        }

        return resultType;
    }

    /// <summary>
    /// ToArray gives a new array, so callers cannot change the stored list through it.
    /// </summary>
    public string[] GetTutorialInGameTextures(int id)
    {
        if(tutorialTable.ContainsKey(id))
        {
            return tutorialTable[id].inGameTextureName.ToArray();
        }

        return null;
    }

    public string[] GetTutorialInfoText(int id)
    {
        if(tutorialTable.ContainsKey(id))
        {
            return tutorialTable[id].inGameTextureLabelInfo.ToArray();
        }

        return null;
    }

    public string GetTutorialSavePoint(int id)
    {
        if(tutorialTable.ContainsKey(id))
        {
            return tutorialTable[id].savePoint;
        }

        return null;
    }
    #endregion

    #region ClearEndingText    
    private Dictionary<int, LANVAREX.TableEndingSceneInfo> endingSceneTable = new Dictionary<int, LANVAREX.TableEndingSceneInfo>();
    /// <summary>
    /// Scratch record shared by every row; its four lists are recreated for each row.
    /// </summary>
    LANVAREX.TableEndingSceneInfo endingSceneInfo;

    /// <summary>
    /// Loads ending scene steps keyed by ID; a repeated ID keeps the last row. Multi-value columns
    /// are split on commas, and image positions on '|'.
    /// </summary>
    private void EndingTableLoad()
    {
        if(endingSceneTable == null)
        {
            endingSceneTable = new Dictionary<int, LANVAREX.TableEndingSceneInfo>();
        }

        if(endingSceneTable.Count <= 0)
        {
            endingSceneTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_GameEnding"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                endingSceneInfo.endingType = XMLReader.InnerText(detailNode, "EndingType");

                endingSceneInfo.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                endingSceneInfo.imagePosList = new List<Vector3>();
                endingSceneInfo.imageNameList = new List<string>();
                endingSceneInfo.effectTargetList = new List<string>();
                endingSceneInfo.effectList = new List<string>();

                if(!endingSceneTable.ContainsKey(endingSceneInfo.id))
                {
                    endingSceneTable.Add(endingSceneInfo.id, new LANVAREX.TableEndingSceneInfo());
                }

                string tempJpText = XMLReader.InnerText(detailNode, "JapanText");

                // Text containing the character 0 anywhere is stored as empty. Otherwise, literal
                // backslash-n becomes a line break.
                if(tempJpText.Contains("0"))
                {
                    endingSceneInfo.jpText = string.Empty;
                }
                else
                {
                    endingSceneInfo.jpText = tempJpText.Replace("\\n", "\n");
                }

                string tempKrText = XMLReader.InnerText(detailNode, "HanText");

                if(tempKrText.Contains("0"))
                {
                    endingSceneInfo.krText = string.Empty;
                }
                else
                {
                    endingSceneInfo.krText = tempKrText.Replace("\\n", "\n");
                }

                string tempImgPos = XMLReader.InnerText(detailNode, "ImagePos");

                // Each position is written as (x,y,z). Splitting "(1,2,3)" on '(', ')' and ','
                // gives "", "1", "2", "3", "", so parts 1..3 are the coordinates. Several
                // positions are joined with '|'.
                if(tempImgPos.Contains("|"))
                {
                    string[] temp1 = tempImgPos.Split('|');

                    for(int number = 0; number < temp1.Length; number++)
                    {
                        string[] splitTemplates = temp1[number].Split('(', ')', ',');
                        // Convert.ToSingle uses the current culture, so the decimal separators in
                        // the file must match it.
                        float vecX = Convert.ToSingle(splitTemplates[1]);
                        float vecY = Convert.ToSingle(splitTemplates[2]);
                        float vecZ = Convert.ToSingle(splitTemplates[3]);

                        endingSceneInfo.imagePosList.Add(new Vector3(vecX, vecY, vecZ));
                    }
                }
                else
                {
                    string[] splitTemplates = tempImgPos.Split('(', ')', ',');
                    float vecX = Convert.ToSingle(splitTemplates[1]);
                    float vecY = Convert.ToSingle(splitTemplates[2]);
                    float vecZ = Convert.ToSingle(splitTemplates[3]);

                    endingSceneInfo.imagePosList.Add(new Vector3(vecX, vecY, vecZ));
                }

                string tempImgName = XMLReader.InnerText(detailNode, "ImageName");

                if(tempImgName.Contains(","))
                {
                    string[] tempNames = tempImgName.Split(',');

                    for(int n = 0; n < tempNames.Length; n++)
                    {
                        // Spaces are stripped from names only in the comma-list case; a single
                        // name is kept as written.
                        endingSceneInfo.imageNameList.Add(tempNames[n].Replace(" ", string.Empty));
                    }
                }
                else
                {
                    endingSceneInfo.imageNameList.Add(tempImgName);
                }

                string tempEffTarget = XMLReader.InnerText(detailNode, "EffectTarget");

                if(tempEffTarget.Contains(","))
                {
                    string[] tempTargets = tempEffTarget.Split(',');

                    for(int n = 0; n < tempTargets.Length; n++)
                    {
                        endingSceneInfo.effectTargetList.Add(tempTargets[n]);
                    }
                }
                else
                {
                    endingSceneInfo.effectTargetList.Add(tempEffTarget);
                }

                string tempEffect = XMLReader.InnerText(detailNode, "Effect");

                if(tempEffect.Contains(","))
                {
                    string[] tempEffs = tempEffect.Split(',');

                    for(int e = 0; e < tempEffs.Length; e++)
                    {
                        endingSceneInfo.effectList.Add(tempEffs[e]);
                    }
                }
                else
                {
                    endingSceneInfo.effectList.Add(tempEffect);
                }

                endingSceneInfo.waitTimePreNextAction = Convert.ToSingle(XMLReader.InnerText(detailNode, "WaitTimePreNextAction"));

                endingSceneTable[endingSceneInfo.id] = endingSceneInfo;
            }
        }
    }

    /// <summary>
    /// Matches rows whose EndingType text equals the enum member's name, in enumeration order.
    /// </summary>
    public LANVAREX.TableEndingSceneInfo[] GetEndingSceneInfoList(LANVAREX.GameEndingType endingType)
    {
        List<LANVAREX.TableEndingSceneInfo> list = new List<LANVAREX.TableEndingSceneInfo>();
        var scriptName = UtilManager.EnumToString<LANVAREX.GameEndingType>(endingType);
        foreach(int key in endingSceneTable.Keys)
        {
            if(endingSceneTable[key].endingType == scriptName)
            {
                list.Add(endingSceneTable[key]);
            }
        }

        return list.ToArray();
    }
    #endregion

    //################################################################################################################################//
    //################################################아이템 테이블##################################################################//
    //################################################################################################################################//
    #region Weapon    
    /// <summary>
    /// 무기 재료
    /// </summary>
    Dictionary<int, List<LANVAREX.TableWeapon>> weaponTable = new Dictionary<int, List<LANVAREX.TableWeapon>>();
    /// <summary>
    /// Weapon key → material rows. GetCreateWeaponStuffList reaches it through the Id found in
    /// weaponProbabilityTable.
    /// </summary>
    Dictionary<int, List<LANVAREX.TableWeaponMaterial>> weaponMaterialTable = new Dictionary<int, List<LANVAREX.TableWeaponMaterial>>();
    /// <summary>
    /// Weapon → probability rows. The getters below use only the first row for each weapon.
    /// </summary>
    Dictionary<int, List<LANVAREX.TableEquipProbability>> weaponProbabilityTable = new Dictionary<int, List<LANVAREX.TableEquipProbability>>();
    Dictionary<int, LANVAREX.TableWeaponTxt> weaponTextTable = new Dictionary<int, LANVAREX.TableWeaponTxt>();
    /// <summary>
    /// Scratch records shared across rows by the weapon loaders.
    /// </summary>
    LANVAREX.TableWeapon weapon;
    LANVAREX.TableWeaponMaterial weaponMat;
    LANVAREX.TableEquipProbability weaponProb;
    LANVAREX.TableWeaponTxt weaponTxt;

    /// <summary>
    /// Level of the last row of the last-read weapon ID. WeaponTableLoad sets it, and GetWeaponInfo
    /// uses it as the clamp limit.
    /// </summary>
    public int weaponMaxLevel;

    /// <summary>
    /// Groups weapon rows by Id into per-ID lists in file order, one row per level. maxLevel tracks
    /// the ID of the last row read, and after the loop weaponMaxLevel is set from the Level column
    /// of that ID's last row. Example: if the file ends with id 5 at levels 1..20, weaponMaxLevel
    /// becomes 20.
    /// </summary>
    private void WeaponTableLoad()
    {
        if(weaponTable == null)
        {
            weaponTable = new Dictionary<int, List<LANVAREX.TableWeapon>>();
        }

        if(weaponTable.Count <= 0)
        {
            weaponTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_Weapon"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;
            int maxLevel = 0;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                weapon.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                maxLevel = weapon.id;

                if(!weaponTable.ContainsKey(weapon.id))
                {
                    weaponTable.Add(weapon.id, new List<LANVAREX.TableWeapon>());
                }

                weapon.name = XMLReader.InnerText(detailNode, "Name");

                weapon.health = Convert.ToInt32(XMLReader.InnerText(detailNode, "Health"));
                weapon.mana = Convert.ToInt32(XMLReader.InnerText(detailNode, "Mana"));

                weapon.chritical = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chritical"));
                weapon.damage1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Damage1"));
                weapon.special_Damage1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Special_Damage1"));

                weapon.makeLevel = Convert.ToInt32(XMLReader.InnerText(detailNode, "MakeLevel"));
                weapon.makeCoin = Convert.ToInt32(XMLReader.InnerText(detailNode, "MakeCoin"));

                weapon.sell = Convert.ToInt32(XMLReader.InnerText(detailNode, "Sell"));
                weapon.manaStone = Convert.ToInt32(XMLReader.InnerText(detailNode, "ManaStone"));
                weapon.levelUpCoin = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpCoin"));
                weapon.levelUpProbability = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpProbability"));

                weapon.level = Convert.ToInt32(XMLReader.InnerText(detailNode, "Level"));
                weapon.inGameName = XMLReader.InnerText(detailNode, "inGameName");

                weapon.text1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text1"));
                weapon.ReferenceText1 = XMLReader.InnerText(detailNode, "ReferenceText1");
                weapon.text2 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text2"));
                weapon.text3 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text3"));
                weapon.ReferenceText3 = XMLReader.InnerText(detailNode, "ReferenceText3");
                weapon.text4 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text4"));
                weapon.text5 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text5"));

                weapon.type = Convert.ToInt32(XMLReader.InnerText(detailNode, "Type"));

                weapon.iconName = XMLReader.InnerText(detailNode, "IconName");

                weapon.grade = XMLReader.InnerText(detailNode, "Grade");
                weapon.charterType = Convert.ToInt32(XMLReader.InnerText(detailNode, "CharacterType"));
                weapon.gradeStar = Convert.ToInt32(XMLReader.InnerText(detailNode, "GradeStar"));

                weaponTable[weapon.id].Add(weapon);
            }

            // Reads the last list entry of the last-read ID. An empty file leaves maxLevel at 0,
            // and this lookup then throws KeyNotFoundException.
            weaponMaxLevel = Convert.ToInt32(weaponTable[maxLevel][weaponTable[maxLevel].Count - 1].level);
        }
    }

    /// <summary>
    /// Groups material rows by WeaponKey, keeping file order.
    /// </summary>
    private void WeaponMaterialLoad()
    {
        if(weaponMaterialTable == null)
        {
            weaponMaterialTable = new Dictionary<int, List<LANVAREX.TableWeaponMaterial>>();
        }

        if(weaponMaterialTable.Count <= 0)
        {
            weaponMaterialTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_WeaponMaterial"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                weaponMat.weaponKey = Convert.ToInt32(XMLReader.InnerText(detailNode, "WeaponKey"));

                if(!weaponMaterialTable.ContainsKey(weaponMat.weaponKey))
                {
                    weaponMaterialTable.Add(weaponMat.weaponKey, new List<LANVAREX.TableWeaponMaterial>());
                }

                weaponMat.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                weaponMat.meterial = Convert.ToInt32(XMLReader.InnerText(detailNode, "Material"));

                weaponMat.materialValue = Convert.ToInt32(XMLReader.InnerText(detailNode, "MaterialValue"));

                weaponMaterialTable[weaponMat.weaponKey].Add(weaponMat);
            }
        }
    }

    /// <summary>
    /// Groups probability rows by the Weapon column, keeping file order.
    /// </summary>
    private void WeaponProbabilityLoad()
    {
        if(weaponProbabilityTable == null)
        {
            weaponProbabilityTable = new Dictionary<int, List<LANVAREX.TableEquipProbability>>();
        }

        if(weaponProbabilityTable.Count <= 0)
        {
            weaponProbabilityTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_WeaponProbability"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                weaponProb.weapon = Convert.ToInt32(XMLReader.InnerText(detailNode, "Weapon"));

                weaponProb.makingProbability = Convert.ToInt32(XMLReader.InnerText(detailNode, "MakingProbability"));

                if(!weaponProbabilityTable.ContainsKey(weaponProb.weapon))
                {
                    weaponProbabilityTable.Add(weaponProb.weapon, new List<LANVAREX.TableEquipProbability>());
                }

                weaponProb.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                weaponProbabilityTable[weaponProb.weapon].Add(weaponProb);
            }
        }
    }

    /// <summary>
    /// Keyed by Id; a repeated Id keeps the last row.
    /// </summary>
    private void WeaponTextTableLoad()
    {
        if(weaponTextTable == null)
        {
            weaponTextTable = new Dictionary<int, LANVAREX.TableWeaponTxt>();
        }

        if(weaponTextTable.Count <= 0)
        {
            weaponTextTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_WeaponTxt"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                weaponTxt.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                if(!weaponTextTable.ContainsKey(weaponTxt.id))
                {
                    weaponTextTable.Add(weaponTxt.id, new LANVAREX.TableWeaponTxt());
                }

                weaponTxt.nameText = XMLReader.InnerText(detailNode, "NameText");

                weaponTxt.hanText = XMLReader.InnerText(detailNode, "HanText");

                weaponTextTable[weaponTxt.id] = weaponTxt;
            }
        }
    }
    /// <summary>
    /// Two-step lookup: itemId → first probability row's Id → material list. The list is copied
    /// before entries with Id 0 are removed, so the stored table is left untouched. An unknown key
    /// at either step throws KeyNotFoundException.
    /// </summary>
    public List<LANVAREX.TableWeaponMaterial> GetCreateWeaponStuffList(int itemId)
    {
        List<LANVAREX.TableWeaponMaterial> originList = new List<LANVAREX.TableWeaponMaterial>(weaponMaterialTable[GetCreateWeaponSendKey(itemId)]);

        // Walking backwards keeps the remaining indices valid while removing.
        for(int i = originList.Count - 1; i >= 0; i--)
        {
            if(originList[i].id == 0)
            {
                originList.RemoveAt(i);
            }
        }

        return originList;
    }

    public int GetCreateWeaponSendKey(int itemId)
    {
        return weaponProbabilityTable[itemId][0].id;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown ID.
    /// </summary>
    public LANVAREX.TableWeaponTxt GetWeapontxtInfo(int id)
    {
        LANVAREX.TableWeaponTxt weaponInfo = weaponTextTable[id];
        return weaponInfo;
    }

    /// <summary>
    /// level is 1-based: index = level − 1, raised to 0 when at or below 0 and lowered to
    /// weaponMaxLevel when at or above it. Example: level 5 gives index 4, and level 0 or 1 gives
    /// index 0. Any failed lookup, including an index past the list end, is caught and returns a
    /// default record.
    /// </summary>
    public LANVAREX.TableWeapon GetWeaponInfo(int id, int level = 0)
    {
        try
        {
            int lev = level - 1;

            if(lev <= 0)
            {
                lev = 0;
            }
            else if(lev >= weaponMaxLevel)
            {
                lev = weaponMaxLevel;
            }

            LANVAREX.TableWeapon weaponInfo = weaponTable[id][lev];

            return weaponInfo;
        }
        catch
        {
            return new LANVAREX.TableWeapon();
        }
    }

    /// <summary>
    /// One record per weapon ID: its first row, which is the earliest level entry in file order.
    /// </summary>
    public LANVAREX.TableWeapon[] GetAllWeaponInfo()
    {
        List<LANVAREX.TableWeapon> returnWeaponList = new List<LANVAREX.TableWeapon>();
        returnWeaponList.Clear();

        foreach(var id in weaponTable.Keys)
        {
            returnWeaponList.Add(weaponTable[id][0]);
        }

        return returnWeaponList.ToArray();
    }

    /// <summary>
    /// 무기 테이블 정보를 가져 오는 메서드를 모두 교체한다.(14개)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public LANVAREX.TableWeapon GetWeaponInfo(string id, string level = "0")
    {
        // Parses both strings and then applies the same clamp as the int overload. A non-numeric
        // string is caught and returns a default record.
        try
        {
            int weaponId = Convert.ToInt32(id);
            int currentLevel = Convert.ToInt32(level);

            int lev = currentLevel - 1;

            if(lev <= 0)
            {
                lev = 0;
            }
            else if(lev >= weaponMaxLevel)
            {
                lev = weaponMaxLevel;
            }

            LANVAREX.TableWeapon weaponInfo = weaponTable[weaponId][lev];

            return weaponInfo;
        }
        catch
        {
            return new LANVAREX.TableWeapon();
        }
    }

    /// <summary>
    /// Returns the live dictionary, so callers can change it.
    /// </summary>
    public Dictionary<int, List<LANVAREX.TableWeapon>> GetWeaponTable()
    {
        return weaponTable;
    }

    public int GetWeaponMaxLevel()
    {
        return weaponMaxLevel;
    }

    /// <summary>
    /// Returns the first row of every weapon ID whose first-row name equals that of weaponID,
    /// including weaponID itself. Returns null for an unknown ID.
    /// </summary>
    public LANVAREX.TableWeapon[] GetTargetWeaponList(int weaponID)
    {
        string itemName = string.Empty;

        if(weaponTable.ContainsKey(weaponID))
        {
            itemName = weaponTable[weaponID][0].name;
            List<LANVAREX.TableWeapon> targetWeaponList = new List<LANVAREX.TableWeapon>();

            targetWeaponList.Clear();

            foreach(int id in weaponTable.Keys)
            {
                if(weaponTable[id][0].name == itemName)
                {
                    targetWeaponList.Add(weaponTable[id][0]);
                }
            }

            return targetWeaponList.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown weapon.
    /// </summary>
    public LANVAREX.TableEquipProbability GetWeaponProbability(int weaponID)
    {
        return weaponProbabilityTable[weaponID][0];
    }
    #endregion

    #region Card
    Dictionary<int, List<LANVAREX.TableSkillCard>> skillCardTable = new Dictionary<int, List<LANVAREX.TableSkillCard>>();
    Dictionary<int, LANVAREX.TableSkillCardTxt> skillCardTxtTable = new Dictionary<int, LANVAREX.TableSkillCardTxt>();
    Dictionary<string, LANVAREX.TableSkillCardUpgrade> skillCardUpgradeTable = new Dictionary<string, LANVAREX.TableSkillCardUpgrade>();
    LANVAREX.TableSkillCard skillCard;
    LANVAREX.TableSkillCardTxt skillCardTxt;
    LANVAREX.TableSkillCardUpgrade skillCardUpgrade;

    /// <summary>
    /// Level of the last row of the last-read card ID, used as the clamp limit in GetSkillCardInfo.
    /// </summary>
    public int skillCardMaxLevel;

    /// <summary>
    /// Groups card rows the same way WeaponTableLoad does: by Id in file order, one row per level.
    /// skillCardMaxLevel then comes from the last ID's last row.
    /// </summary>
    private void SkillCardTableLoad()
    {
        if(skillCardTable == null)
        {
            skillCardTable = new Dictionary<int, List<LANVAREX.TableSkillCard>>();
        }

        if(skillCardTable.Count <= 0)
        {
            skillCardTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_Card"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;
            int maxLevel = 0;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                skillCard.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                maxLevel = skillCard.id;

                if(!skillCardTable.ContainsKey(skillCard.id))
                {
                    skillCardTable.Add(skillCard.id, new List<LANVAREX.TableSkillCard>());
                }

                skillCard.name = XMLReader.InnerText(detailNode, "Name");

                skillCard.health = Convert.ToInt32(XMLReader.InnerText(detailNode, "Health"));
                skillCard.mana = Convert.ToInt32(XMLReader.InnerText(detailNode, "Mana"));
                skillCard.damage1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Damage1"));
                skillCard.critical = Convert.ToInt32(XMLReader.InnerText(detailNode, "Critical"));
                skillCard.tresure_Value1 = Convert.ToSingle(XMLReader.InnerText(detailNode, "Tresure_Value1"));
                skillCard.tresure_Value2 = Convert.ToSingle(XMLReader.InnerText(detailNode, "Tresure_Value2"));
                skillCard.max_Tresure_Value = Convert.ToSingle(XMLReader.InnerText(detailNode, "Max_Tresure_Value"));

                skillCard.use_SP = Convert.ToInt32(XMLReader.InnerText(detailNode, "Use_SP"));
                skillCard.coolTime = Convert.ToSingle(XMLReader.InnerText(detailNode, "CoolTime"));

                skillCard.sell = Convert.ToInt32(XMLReader.InnerText(detailNode, "Sell"));
                skillCard.manaStone = Convert.ToInt32(XMLReader.InnerText(detailNode, "ManaStone"));
                skillCard.levelUpCoin = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpCoin"));
                skillCard.levelUpProbability = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpProbability"));

                skillCard.level = Convert.ToInt32(XMLReader.InnerText(detailNode, "Level"));
                skillCard.inGameName = XMLReader.InnerText(detailNode, "inGameName");

                skillCard.text1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text1"));
                skillCard.referenceText1 = XMLReader.InnerText(detailNode, "ReferenceText1");
                skillCard.text2 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text2"));
                skillCard.referenceText2 = XMLReader.InnerText(detailNode, "ReferenceText2");
                skillCard.text3 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text3"));
                skillCard.referenceText3 = XMLReader.InnerText(detailNode, "ReferenceText3");

                skillCard.type = Convert.ToInt32(XMLReader.InnerText(detailNode, "Type"));
                skillCard.status_Type = Convert.ToInt32(XMLReader.InnerText(detailNode, "Status_Type"));

                skillCard.iconName = XMLReader.InnerText(detailNode, "IconName");

                skillCard.grade = XMLReader.InnerText(detailNode, "Grade");
                skillCard.gradeStar = Convert.ToInt32(XMLReader.InnerText(detailNode, "GradeStar"));

                // Cutin and GamePlaying go through Convert.ToBoolean, so those cells must read
                // True or False.
                skillCard.cutin = Convert.ToBoolean(XMLReader.InnerText(detailNode, "Cutin"));
                skillCard.gamePlaying = Convert.ToBoolean(XMLReader.InnerText(detailNode, "GamePlaying"));
                skillCard.effectName = XMLReader.InnerText(detailNode, "EffectName");

                skillCard.ItemGrade = XMLReader.InnerText(detailNode, "ItemGrade");

                skillCard.replaceName = XMLReader.InnerText(detailNode, "ReplaceName");

                skillCardTable[skillCard.id].Add(skillCard);
            }

            skillCardMaxLevel = skillCardTable[maxLevel][skillCardTable[maxLevel].Count - 1].level;
        }
    }

    private void SkillCardTxtTableLoad()
    {
        if(skillCardTxtTable == null)
        {
            skillCardTxtTable = new Dictionary<int, LANVAREX.TableSkillCardTxt>();
        }

        if(skillCardTxtTable.Count <= 0)
        {
            skillCardTxtTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_CardTxt"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                skillCardTxt.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                if(!skillCardTxtTable.ContainsKey(skillCardTxt.id))
                {
                    skillCardTxtTable.Add(skillCardTxt.id, new LANVAREX.TableSkillCardTxt());
                }

                skillCardTxt.nameText = XMLReader.InnerText(detailNode, "NameText");

                skillCardTxt.hanText = XMLReader.InnerText(detailNode, "HanText");

                skillCardTxtTable[skillCardTxt.id] = skillCardTxt;
            }
        }
    }

    /// <summary>
    /// Keyed by the Before column as text. Every column is stored as a string, and a repeated
    /// Before value keeps the last row.
    /// </summary>
    private void SkillCardUpGradeTableLoad()
    {
        if(skillCardUpgradeTable == null)
        {
            skillCardUpgradeTable = new Dictionary<string, LANVAREX.TableSkillCardUpgrade>();
        }

        if(skillCardUpgradeTable.Count <= 0)
        {
            skillCardUpgradeTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_CardUpgrade"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                skillCardUpgrade.beforeID = XMLReader.InnerText(detailNode, "Before");

                if(!skillCardUpgradeTable.ContainsKey(skillCardUpgrade.beforeID))
                {
                    skillCardUpgradeTable.Add(skillCardUpgrade.beforeID, new LANVAREX.TableSkillCardUpgrade());
                }

                skillCardUpgrade.afterID = XMLReader.InnerText(detailNode, "After");

                skillCardUpgrade.needMoney = XMLReader.InnerText(detailNode, "ReMoney");

                skillCardUpgrade.stuffID = XMLReader.InnerText(detailNode, "ReMaterial");

                skillCardUpgrade.stuffValue = XMLReader.InnerText(detailNode, "MaterialValue");

                skillCardUpgrade.preUpgradeCardName = XMLReader.InnerText(detailNode, "PreUpgrade");

                skillCardUpgrade.afterUpgradeCardName = XMLReader.InnerText(detailNode, "AfterUpgrade");

                skillCardUpgradeTable[skillCardUpgrade.beforeID] = skillCardUpgrade;
            }
        }
    }

    /// <summary>
    /// Returns a default record for an unknown ID.
    /// </summary>
    public LANVAREX.TableSkillCardUpgrade GetSkillCardUpgradeInfo(string id)
    {
        if(skillCardUpgradeTable.ContainsKey(id))
        {
            var skillUpgradeInfo = skillCardUpgradeTable[id];
            return skillUpgradeInfo;
        }

        return new LANVAREX.TableSkillCardUpgrade();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown ID.
    /// </summary>
    public LANVAREX.TableSkillCardTxt GetSkillCardTxtInfo(int id)
    {
        var skillInfo = skillCardTxtTable[id];
        return skillInfo;
    }

    /// <summary>
    /// Uses the same 1-based clamp as GetWeaponInfo, with skillCardMaxLevel as the limit. Failures
    /// return a default record.
    /// </summary>
    public LANVAREX.TableSkillCard GetSkillCardInfo(int id, int level = 0)
    {
        try
        {
            int lev = level - 1;

            if(lev <= 0)
            {
                lev = 0;
            }
            else if(lev >= skillCardMaxLevel)
            {
                lev = skillCardMaxLevel;
            }

            LANVAREX.TableSkillCard skillCardInfo = skillCardTable[id][lev];

            return skillCardInfo;
        }
        catch
        {
            return new LANVAREX.TableSkillCard();
        }
    }

    /// <summary>
    /// 무기 테이블 정보를 가져 오는 메서드를 모두 교체한다.(1개)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public LANVAREX.TableSkillCard GetSkillCardInfo(string id, string level = "0")
    {
        // Parses both strings and then applies the int overload's clamp. Parse failures return a
        // default record.
        try
        {
            int weaponId = Convert.ToInt32(id);
            int currentLevel = Convert.ToInt32(level);

            int lev = currentLevel - 1;

            if(lev <= 0)
            {
                lev = 0;
            }
            else if(lev >= skillCardMaxLevel)
            {
                lev = skillCardMaxLevel;
            }

            LANVAREX.TableSkillCard skillCardInfo = skillCardTable[weaponId][lev];

            return skillCardInfo;
        }
        catch
        {
            return new LANVAREX.TableSkillCard();
        }
    }

    public Dictionary<int, List<LANVAREX.TableSkillCard>> GetSkillCardTable()
    {
        return skillCardTable;
    }

    public int GetSkillCardMaxLevel()
    {
        return skillCardMaxLevel;
    }
    #endregion

    #region Armor
    Dictionary<int, List<LANVAREX.TableArmor>> armorTable = new Dictionary<int, List<LANVAREX.TableArmor>>();
    Dictionary<int, LANVAREX.TableArmorTxt> armorTextTable = new Dictionary<int, LANVAREX.TableArmorTxt>();
    Dictionary<int, List<LANVAREX.TableArmorMaterial>> armorMaterialTable = new Dictionary<int, List<LANVAREX.TableArmorMaterial>>();
    Dictionary<int, List<LANVAREX.TableEquipProbability>> armorProbabilityTable = new Dictionary<int, List<LANVAREX.TableEquipProbability>>();

    LANVAREX.TableArmor armor;
    LANVAREX.TableArmorTxt armorTxt;
    LANVAREX.TableArmorMaterial armorMat;
    LANVAREX.TableEquipProbability armorProb;

    /// <summary>
    /// Clamp limit for GetArmorInfo, set by ArmorTableLoad from the last ID's last row.
    /// </summary>
    public int armorMaxLevel;

    /// <summary>
    /// Groups rows the same way WeaponTableLoad does. Armour_Value is parsed as a float, and
    /// Status_Type stays text.
    /// </summary>
    private void ArmorTableLoad()
    {
        if(armorTable == null)
        {
            armorTable = new Dictionary<int, List<LANVAREX.TableArmor>>();
        }

        if(armorTable.Count <= 0)
        {
            armorTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_Armor"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;
            int maxLevel = 0;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                armor.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                maxLevel = armor.id;

                if(!armorTable.ContainsKey(armor.id))
                {
                    armorTable.Add(armor.id, new List<LANVAREX.TableArmor>());
                }

                armor.name = XMLReader.InnerText(detailNode, "Name");

                armor.health = Convert.ToInt32(XMLReader.InnerText(detailNode, "Health"));
                armor.mana = Convert.ToInt32(XMLReader.InnerText(detailNode, "Mana"));
                armor.damage1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Damage1"));

                armor.armour_Value = Convert.ToSingle(XMLReader.InnerText(detailNode, "Armour_Value"));

                armor.makeLevel = Convert.ToInt32(XMLReader.InnerText(detailNode, "MakeLevel"));
                armor.makeCoin = Convert.ToInt32(XMLReader.InnerText(detailNode, "MakeCoin"));

                armor.sell = Convert.ToInt32(XMLReader.InnerText(detailNode, "Sell"));
                armor.manaStone = Convert.ToInt32(XMLReader.InnerText(detailNode, "ManaStone"));
                armor.levelUpCoin = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpCoin"));
                armor.levelUpProbability = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpProbability"));

                armor.level = Convert.ToInt32(XMLReader.InnerText(detailNode, "Level"));
                armor.inGameName = XMLReader.InnerText(detailNode, "inGameName");

                armor.text1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text1"));
                armor.referenceText1_1 = XMLReader.InnerText(detailNode, "ReferenceText1_1");
                armor.referenceText1_2 = XMLReader.InnerText(detailNode, "ReferenceText1_2");

                armor.text2 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text2"));
                armor.referenceText2 = XMLReader.InnerText(detailNode, "ReferenceText2");

                armor.text3 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text3"));
                armor.referenceText3 = XMLReader.InnerText(detailNode, "ReferenceText3");

                armor.text4 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text4"));
                armor.referenceText4 = XMLReader.InnerText(detailNode, "ReferenceText4");

                armor.text5 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text5"));

                armor.text6 = Convert.ToInt32(XMLReader.InnerText(detailNode, "text6"));
                armor.referenceText6_1 = XMLReader.InnerText(detailNode, "ReferenceText6_1");
                armor.referenceText6_2 = XMLReader.InnerText(detailNode, "ReferenceText6_2");

                armor.type = Convert.ToInt32(XMLReader.InnerText(detailNode, "Type"));
                armor.status_Type = XMLReader.InnerText(detailNode, "Status_Type");

                armor.iconName = XMLReader.InnerText(detailNode, "IconName");

                armor.grade = XMLReader.InnerText(detailNode, "Grade");
                armor.gradeStar = Convert.ToInt32(XMLReader.InnerText(detailNode, "GradeStar"));

                armorTable[armor.id].Add(armor);
            }

            armorMaxLevel = armorTable[maxLevel][armorTable[maxLevel].Count - 1].level;
        }
    }

    /// <summary>
    /// Keyed by Id; a repeated Id keeps the last row.
    /// </summary>
    private void ArmorTxtTableLoad()
    {
        if(armorTextTable == null)
        {
            armorTextTable = new Dictionary<int, LANVAREX.TableArmorTxt>();
        }

        if(armorTextTable.Count <= 0)
        {
            armorTextTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_ArmorTxt"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                armorTxt.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                if(!armorTextTable.ContainsKey(armorTxt.id))
                {
                    armorTextTable.Add(armorTxt.id, new LANVAREX.TableArmorTxt());
                }

                armorTxt.nameText = XMLReader.InnerText(detailNode, "NameText");

                armorTxt.hanText = XMLReader.InnerText(detailNode, "HanText");

                armorTextTable[armorTxt.id] = armorTxt;
            }
        }
    }

    /// <summary>
    /// Grouped by the WeaponKey column, like the weapon materials.
    /// </summary>
    private void ArmorMaterialLoad()
    {
        if(armorMaterialTable == null)
        {
            armorMaterialTable = new Dictionary<int, List<LANVAREX.TableArmorMaterial>>();
        }

        if(armorMaterialTable.Count <= 0)
        {
            armorMaterialTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_ArmorMaterial"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                armorMat.weaponKey = Convert.ToInt32(XMLReader.InnerText(detailNode, "WeaponKey"));

                if(!armorMaterialTable.ContainsKey(armorMat.weaponKey))
                {
                    armorMaterialTable.Add(armorMat.weaponKey, new List<LANVAREX.TableArmorMaterial>());
                }

                armorMat.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                armorMat.meterial = Convert.ToInt32(XMLReader.InnerText(detailNode, "Material"));

                armorMat.materialValue = Convert.ToInt32(XMLReader.InnerText(detailNode, "MaterialValue"));

                armorMaterialTable[armorMat.weaponKey].Add(armorMat);
            }
        }
    }

    private void ArmorProbabilityLoad()
    {
        if(armorProbabilityTable == null)
        {
            armorProbabilityTable = new Dictionary<int, List<LANVAREX.TableEquipProbability>>();
        }

        if(armorProbabilityTable.Count <= 0)
        {
            armorProbabilityTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_ArmorProbability"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                armorProb.weapon = Convert.ToInt32(XMLReader.InnerText(detailNode, "Weapon"));

                armorProb.makingProbability = Convert.ToInt32(XMLReader.InnerText(detailNode, "MakingProbability"));

                if(!armorProbabilityTable.ContainsKey(armorProb.weapon))
                {
                    armorProbabilityTable.Add(armorProb.weapon, new List<LANVAREX.TableEquipProbability>());
                }

                armorProb.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                armorProbabilityTable[armorProb.weapon].Add(armorProb);
            }
        }
    }

    /// <summary>
    /// Same name-sharing search as GetTargetWeaponList, over armor.
    /// </summary>
    public LANVAREX.TableArmor[] GetTargetArmorList(int armorID)
    {
        string itemName = string.Empty;

        if(armorTable.ContainsKey(armorID))
        {
            itemName = armorTable[armorID][0].name;
            List<LANVAREX.TableArmor> targetArmorList = new List<LANVAREX.TableArmor>();

            targetArmorList.Clear();

            foreach(int id in armorTable.Keys)
            {
                if(armorTable[id][0].name == itemName)
                {
                    targetArmorList.Add(armorTable[id][0]);
                }
            }

            return targetArmorList.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Follows itemId → first armor probability row's Id → copied material list, without the Id 0
    /// rows. Unknown keys throw KeyNotFoundException.
    /// </summary>
    public List<LANVAREX.TableArmorMaterial> GetCreateArmorStuffList(int itemId)
    {
        List<LANVAREX.TableArmorMaterial> originList = new List<LANVAREX.TableArmorMaterial>(armorMaterialTable[GetCreateArmorSendKey(itemId)]);

        for(int i = originList.Count - 1; i >= 0; i--)
        {
            if(originList[i].id == 0)
            {
                originList.RemoveAt(i);
            }
        }

        return originList;
    }

    public int GetCreateArmorSendKey(int itemId)
    {
        return armorProbabilityTable[itemId][0].id;
    }

    public LANVAREX.TableArmorTxt GetArmorTxtInfo(int id)
    {
        LANVAREX.TableArmorTxt armorInfo = armorTextTable[id];

        return armorInfo;
    }

    /// <summary>
    /// Uses the same clamp with armorMaxLevel as the limit. Failures return a default record.
    /// </summary>
    public LANVAREX.TableArmor GetArmorInfo(int id, int level = 0)
    {
        try
        {
            int lev = level - 1;

            if(lev <= 0)
            {
                lev = 0;
            }
            else if(lev >= armorMaxLevel)
            {
                lev = armorMaxLevel;
            }

            LANVAREX.TableArmor armorInfo = armorTable[id][lev];

            return armorInfo;
        }
        catch
        {
            return new LANVAREX.TableArmor();
        }
    }

    /// <summary>
    /// 무기 테이블 정보를 가져 오는 메서드를 모두 교체한다.(4개)
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public LANVAREX.TableArmor GetArmorInfo(string id,string level = "0")
    {
        // String form of GetArmorInfo; parse failures return a default record.
        try
        {
            int weaponId = Convert.ToInt32(id);
            int currentLevel = Convert.ToInt32(level);

            int lev = currentLevel - 1;

            if(lev <= 0)
            {
                lev = 0;
            }
            else if(lev >= armorMaxLevel)
            {
                lev = armorMaxLevel;
            }

            LANVAREX.TableArmor armorInfo = armorTable[weaponId][lev];

            return armorInfo;
        }
        catch
        {
            return new LANVAREX.TableArmor();
        }
    }

    public LANVAREX.TableArmor[] GetAllArmorInfo()
    {
        List<LANVAREX.TableArmor> returnArmorList = new List<LANVAREX.TableArmor>();
        returnArmorList.Clear();

        foreach(var id in armorTable.Keys)
        {
            returnArmorList.Add(armorTable[id][0]);
        }

        return returnArmorList.ToArray();
    }

    public Dictionary<int, List<LANVAREX.TableArmor>> GetArmorTable()
    {
        return armorTable;
    }

    public int GetArmorMaxLevel()
    {
        return armorMaxLevel;
    }

    public LANVAREX.TableEquipProbability GetArmorProbability(int armorID)
    {
        return armorProbabilityTable[armorID][0];
    }
    #endregion

    #region Stuff
    Dictionary<int, LANVAREX.TableStuff> stuffTable = new Dictionary<int, LANVAREX.TableStuff>();
    Dictionary<int, LANVAREX.TableStuffTxt> stuffTxtTable = new Dictionary<int, LANVAREX.TableStuffTxt>();

    LANVAREX.TableStuff stuff;
    LANVAREX.TableStuffTxt stuffTxt;

    /// <summary>
    /// Keyed by Id; a repeated Id keeps the last row. Most columns are kept as strings, and only
    /// Grade is parsed.
    /// </summary>
    private void StuffTableLoad()
    {
        if(stuffTable == null)
        {
            stuffTable = new Dictionary<int, LANVAREX.TableStuff>();
        }

        if(stuffTable.Count <= 0)
        {
            stuffTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_Stuff"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                stuff.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                if(!stuffTable.ContainsKey(stuff.id))
                {
                    stuffTable.Add(stuff.id, new LANVAREX.TableStuff());
                }

                stuff.type = XMLReader.InnerText(detailNode, "Type");

                stuff.typeName = XMLReader.InnerText(detailNode, "TypeName");

                stuff.value = XMLReader.InnerText(detailNode, "Value");
                stuff.iconName = XMLReader.InnerText(detailNode, "Icon");

                stuff.text1 = XMLReader.InnerText(detailNode, "Text1");
                stuff.text2 = XMLReader.InnerText(detailNode, "Text2");

                stuff.grade = Convert.ToInt32(XMLReader.InnerText(detailNode, "Grade"));

                stuff.sell = XMLReader.InnerText(detailNode, "Sell");

                stuff.itemGrade = XMLReader.InnerText(detailNode, "ItemGrade");
                
                stuffTable[stuff.id] = stuff;
            }
        }
    }

    private void StuffTxtTableLoad()
    {
        if(stuffTxtTable == null)
        {
            stuffTxtTable = new Dictionary<int, LANVAREX.TableStuffTxt>();
        }

        if(stuffTxtTable.Count <= 0)
        {
            stuffTxtTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_StuffTxt"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                stuffTxt.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));

                if(!stuffTxtTable.ContainsKey(stuffTxt.id))
                {
                    stuffTxtTable.Add(stuffTxt.id, new LANVAREX.TableStuffTxt());
                }

                stuffTxt.nameText = XMLReader.InnerText(detailNode, "NameText");

                stuffTxt.hanText = XMLReader.InnerText(detailNode, "HanText");

                stuffTxtTable[stuffTxt.id] = stuffTxt;
            }
        }
    }

    /// <summary>
    /// Unknown IDs return a default record through the catch instead of throwing.
    /// </summary>
    public LANVAREX.TableStuffTxt GetStufftxtInfo(int id)
    {
        try
        {
            LANVAREX.TableStuffTxt stuffInfo = stuffTxtTable[id];

            return stuffInfo;
        }
        catch
        {
            return new LANVAREX.TableStuffTxt();
        }
    }

    public LANVAREX.TableStuffTxt GetStufftxtInfo(string id)
    {
        try
        {
            int effectId = Convert.ToInt32(id);

            LANVAREX.TableStuffTxt stuffInfo = stuffTxtTable[effectId];

            return stuffInfo;
        }
        catch
        {
            return new LANVAREX.TableStuffTxt();
        }
    }

    /// <summary>
    /// GetClearRewardInfo and GetStarRewardInfo go through this, so an unknown reward ID gives them
    /// a default record.
    /// </summary>
    public LANVAREX.TableStuff GetStuffInfo(int id)
    {
        try
        {
            LANVAREX.TableStuff stuffInfo = stuffTable[id];

            return stuffInfo;
        }
        catch
        {
            return new LANVAREX.TableStuff();
        }
    }

    public LANVAREX.TableStuff GetStuffInfo(string id)
    {
        try
        {
            int value = Convert.ToInt32(id);

            LANVAREX.TableStuff stuffInfo = stuffTable[value];

            return stuffInfo;
        }
        catch
        {
            return new LANVAREX.TableStuff();
        }
    }
    #endregion

    #region BossDialog   
    private Dictionary<int, LANVAREX.TableBossDialog> bossDialogTable = new Dictionary<int, LANVAREX.TableBossDialog>();
    private LANVAREX.TableBossDialog bossDialog;

    /// <summary>
    /// Keyed by ID. The PlayingState text becomes BossDialogPlayingState through
    /// UtilManager.StringToEnum.
    /// </summary>
    private void BossDialogTableLoad()
    {
        if(bossDialogTable == null)
        {
            bossDialogTable = new Dictionary<int, LANVAREX.TableBossDialog>();
        }

        if(bossDialogTable.Count <= 0)
        {
            bossDialogTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_BossDialog"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                bossDialog.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                if(!bossDialogTable.ContainsKey(bossDialog.id))
                {
                    bossDialogTable.Add(bossDialog.id, new LANVAREX.TableBossDialog());
                }

                bossDialog.player = Convert.ToInt32(XMLReader.InnerText(detailNode, "Player"));

                bossDialog.playing = Convert.ToInt32(XMLReader.InnerText(detailNode, "Playing"));

                bossDialog.japanText = XMLReader.InnerText(detailNode, "JapanText");

                bossDialog.hanText = XMLReader.InnerText(detailNode, "HanText");

                bossDialog.playingState = UtilManager.StringToEnum<LANVAREX.BossDialogPlayingState>(XMLReader.InnerText(detailNode, "PlayingState"));

                bossDialog.stage = XMLReader.InnerText(detailNode, "Stage");

                bossDialog.imageName = XMLReader.InnerText(detailNode, "ImageName");

                bossDialogTable[bossDialog.id] = bossDialog;
            }
        }
    }

    /// <summary>
    /// Returns every dialog line whose player, state and stage text all match, in enumeration
    /// order. The Japanese text column is used, with literal backslash-n turned into line breaks.
    /// </summary>
    public LANVAREX.BossDialogInfo[] GetBossDialogInfo(int player, LANVAREX.BossDialogPlayingState state, string stage)
    {
        List<LANVAREX.BossDialogInfo> list = new List<LANVAREX.BossDialogInfo>();
        list.Clear();

        foreach(int key in bossDialogTable.Keys)
        {
            if(bossDialogTable[key].player == player)
            {
                if(bossDialogTable[key].playingState == state)
                {
                    if(bossDialogTable[key].stage == stage)
                    {
                        LANVAREX.BossDialogInfo temp = new LANVAREX.BossDialogInfo();

                        temp.playing = bossDialogTable[key].playing;
                        temp.textInfo = bossDialogTable[key].japanText.Replace("\\n", "\n"); // 개행이 삼성 ce139 핸드폰에서 안 먹혀서 수정함        

                        temp.imageName = bossDialogTable[key].imageName;

                        list.Add(temp);
                    }
                }
            }
        }

        return list.ToArray();
    }

    #endregion

    #region Halloween    
    Dictionary<int, LANVAREX.HalloweenInfo> halloweenTable = new Dictionary<int, LANVAREX.HalloweenInfo>();
    LANVAREX.HalloweenInfo halloweenInfo;

    /// <summary>
    /// Keyed by ID. Amounts stay as text, and a repeated ID keeps the last row.
    /// </summary>
    private void HalloweenTableLoad()
    {
        if(halloweenTable == null)
        {
            halloweenTable = new Dictionary<int, LANVAREX.HalloweenInfo>();
        }

        if(halloweenTable.Count <= 0)
        {
            halloweenTable.Clear();

            var nodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.Table, "Table_HalloweenReward"), "rows/row");

            if(nodeList == null)
            {
                Debug.LogError("Couldn't not be find from your table path");

                return;
            }

            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                halloweenInfo.ID = Convert.ToInt32(XMLReader.InnerText(detailNode, "ID"));

                if(!halloweenTable.ContainsKey(halloweenInfo.ID))
                {
                    halloweenTable.Add(halloweenInfo.ID, new LANVAREX.HalloweenInfo());
                }

                halloweenInfo.archive = Convert.ToInt32(XMLReader.InnerText(detailNode, "Archive"));

                halloweenInfo.rewardJp = XMLReader.InnerText(detailNode, "RewardJp");
                halloweenInfo.rewardHan = XMLReader.InnerText(detailNode, "RewardHan");

                halloweenInfo.rewardAmount = XMLReader.InnerText(detailNode, "Amount");

                halloweenInfo.rewardAmountNoQTY = XMLReader.InnerText(detailNode, "AmountNoQTY");

                halloweenInfo.rewardType = Convert.ToInt32(XMLReader.InnerText(detailNode, "RewardType"));

                halloweenTable[halloweenInfo.ID] = halloweenInfo;
            }
        }
    }

    public LANVAREX.HalloweenInfo[] GetHalloweenInfos()
    {
        List<LANVAREX.HalloweenInfo> list = new List<LANVAREX.HalloweenInfo>();

        foreach(int key in halloweenTable.Keys)
        {
            list.Add(halloweenTable[key]);
        }

        return list.ToArray();
    }
    #endregion

    //################################################################################################################################//
    //################################################캐릭터 테이블##################################################################//
    //################################################################################################################################//
    #region PlayerTable    
    /// <summary>
    /// 플레이어 테이블
    /// PCStatList
    /// Key =Character Name
    /// </summary>
    private Dictionary<string, Dictionary<int, LANVAREX.PCStat>> mPcStatTable;
    /// <summary>
    /// Character name → level → stats. Loads on first read when empty.
    /// </summary>
    private Dictionary<string, Dictionary<int, LANVAREX.PCStat>> GETPCTable
    {
        get
        {
            if(mPcStatTable == null)
            {
                mPcStatTable = new Dictionary<string, Dictionary<int, LANVAREX.PCStat>>();
            }

            if(mPcStatTable.Count <= 0)
            {
                SetPCTable();
            }

            return mPcStatTable;
        }
    }

    /// <summary>
    /// 보스의 체력, 피해, 점수 정보 입니다.
    /// 기본 key값은 chapter stage 이며, 레지오를 통해 접근합니다.
    /// <br>SetBOSSTable 호출위치가 BOSS Dungeon 접속 시 Chapter, Stage 정보를 읽어 들입니다.</br>
    /// </summary>        
    private Dictionary<int, Dictionary<int, LANVAREX.NPCStat>> mBossStatList;
    /// <summary>
    /// Chapter → stage → boss stats. Loads on first read when empty.
    /// </summary>
    private Dictionary<int, Dictionary<int, LANVAREX.NPCStat>> GETBossTable
    {
        get
        {
            if(mBossStatList == null)
            {
                mBossStatList = new Dictionary<int, Dictionary<int, LANVAREX.NPCStat>>();
            }

            if(mBossStatList.Count <= 0)
            {
                SetBOSSTable();
            }

            return mBossStatList;
        }
    }

    /// <summary>
    /// Chapter → stage → NPC stats in file order.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<LANVAREX.NPCStat>>> mNpcStatList;
    private Dictionary<int, Dictionary<int, List<LANVAREX.NPCStat>>> GETNpcTable
    {
        get
        {
            if(mNpcStatList == null)
            {
                mNpcStatList = new Dictionary<int, Dictionary<int, List<LANVAREX.NPCStat>>>();
            }

            if(mNpcStatList.Count <= 0)
            {
                SetNPCTable();
            }

            return mNpcStatList;
        }
    }

    // 무한 모드용 Stage Dictionary
    private Dictionary<int, List<LANVAREX.NPCStat>> mInfinityNpcStatNormalDictionary;
    /// <summary>
    /// Infinity Normal stats by chapter. Loads on first read when empty; the Hard table below works
    /// the same way.
    /// </summary>
    private Dictionary<int, List<LANVAREX.NPCStat>> InfinityNpcStatNormalDictionary
    {
        get
        {
            if(mInfinityNpcStatNormalDictionary == null)
            {
                mInfinityNpcStatNormalDictionary = new Dictionary<int, List<LANVAREX.NPCStat>>();
            }

            if(mInfinityNpcStatNormalDictionary.Count <= 0)
            {
                SetInfinityNpcStatTable(LANVAREX.InfinityWarDifficulty.Normal, mInfinityNpcStatNormalDictionary);
            }
            return mInfinityNpcStatNormalDictionary;
        }
    }

    private Dictionary<int, List<LANVAREX.NPCStat>> mInfinityNpcStatHardDictionary;
    private Dictionary<int, List<LANVAREX.NPCStat>> InfinityNpcStatHardDictionary
    {
        get
        {
            if(mInfinityNpcStatHardDictionary == null)
            {
                mInfinityNpcStatHardDictionary = new Dictionary<int, List<LANVAREX.NPCStat>>();
            }

            if(mInfinityNpcStatHardDictionary.Count <= 0)
            {
                SetInfinityNpcStatTable(LANVAREX.InfinityWarDifficulty.Hard, mInfinityNpcStatHardDictionary);
            }
            return mInfinityNpcStatHardDictionary;
        }
    }

    /// <summary>
    /// Clears and refills each infinity table that exists. A table that is still null has never
    /// been read and is left for its getter to load.
    /// </summary>
    public void InfinityStageStatTableReset()
    {
        if(mInfinityNpcStatNormalDictionary != null)
        {
            mInfinityNpcStatNormalDictionary.Clear();
            SetInfinityNpcStatTable(LANVAREX.InfinityWarDifficulty.Normal, mInfinityNpcStatNormalDictionary);
        }

        if(mInfinityNpcStatHardDictionary != null)
        {
            mInfinityNpcStatHardDictionary.Clear();
            SetInfinityNpcStatTable(LANVAREX.InfinityWarDifficulty.Hard, mInfinityNpcStatHardDictionary);
        }
    }

    /// <summary>
    /// Appends rows to the given dictionary without clearing it, so callers clear it first, as
    /// InfinityStageStatTableReset does. Rows are grouped by Chapter in file order.
    /// </summary>
    private void SetInfinityNpcStatTable(LANVAREX.InfinityWarDifficulty gameDifficulty, Dictionary<int, List<LANVAREX.NPCStat>> infinityNpcStatTable)
    {
        string tableFilePath = string.Empty;

        // Any difficulty other than Normal or Hard leaves the path empty.
        switch(gameDifficulty)
        {
            case LANVAREX.InfinityWarDifficulty.Normal:
                tableFilePath = LANVAREX.TablePath.Table + "Table_InfinityNPCStatNormal";
                break;

            case LANVAREX.InfinityWarDifficulty.Hard:
                tableFilePath = LANVAREX.TablePath.Table + "Table_InfinityNPCStatHard";
                break;
        }

        System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(tableFilePath, "rows/row");
        int nodeCount = nodeList.Count;
        int damageCount = 2;

        for(int i = 0; i < nodeCount; i++)
        {
            System.Xml.XmlNode detailNode = nodeList[i];

            int chapter = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chapter"));

            LANVAREX.NPCStat npcStat = new LANVAREX.NPCStat();

            npcStat.name = XMLReader.InnerText(detailNode, "Name");
            npcStat.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));
            npcStat.health = Convert.ToInt32(XMLReader.InnerText(detailNode, "Health"));
            npcStat.damage = new int[damageCount];

            for(int j = 0; j < damageCount; j++)
            {
                // Damage1 and Damage2 are read with SelectSingleNode directly. A missing element
                // gives null, and reading InnerText on it throws NullReferenceException.
                npcStat.damage[j] = Convert.ToInt32(detailNode.SelectSingleNode(string.Format("Damage{0}", j + 1)).InnerText);
            }

            npcStat.score = Convert.ToInt32(XMLReader.InnerText(detailNode, "Score"));
            npcStat.sCoinL = Convert.ToInt32(XMLReader.InnerText(detailNode, "SCoin_L"));
            npcStat.sCoinH = Convert.ToInt32(XMLReader.InnerText(detailNode, "SCoin_H"));
            npcStat.gCoinL = Convert.ToInt32(XMLReader.InnerText(detailNode, "GCoin_L"));
            npcStat.gCoinH = Convert.ToInt32(XMLReader.InnerText(detailNode, "GCoin_H"));
            npcStat.time = Convert.ToInt32(XMLReader.InnerText(detailNode, "Time"));
            npcStat.exp = Convert.ToInt32(detailNode.SelectSingleNode("Exp").InnerText);

            if(!infinityNpcStatTable.ContainsKey(chapter))
            {
                infinityNpcStatTable.Add(chapter, new List<LANVAREX.NPCStat>());
            }

            infinityNpcStatTable[chapter].Add(npcStat);
        }
    }

    /// <summary>
    /// Loads Table_BOSSStat into a chapter → stage map, keeping the first row for each pair. Six
    /// damage columns, Damage1..Damage6, fill damage[0..5]. ClearCoin and ClearGold are stored in
    /// gCoinL and gCoinH.
    /// </summary>
    private void SetBOSSTable()
    {
        if(mBossStatList == null)
        {
            mBossStatList = new Dictionary<int, Dictionary<int, LANVAREX.NPCStat>>();
        }

        if(mBossStatList.Count <= 0)
        {
            mBossStatList.Clear();

            LANVAREX.NPCStat npcStat = new LANVAREX.NPCStat();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_BOSSStat", "rows/row");
            int nodeCount = nodeList.Count;
            int damageCount = 6;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                int chapter = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chapter"));
                int stage = Convert.ToInt32(XMLReader.InnerText(detailNode, "Stage"));

                npcStat.name = XMLReader.InnerText(detailNode, "Name");
                npcStat.id = Convert.ToInt32(detailNode.SelectSingleNode("Id").InnerText);
                npcStat.health = Convert.ToInt32(detailNode.SelectSingleNode("Health").InnerText);

                npcStat.damage = new int[damageCount];

                for(int j = 0; j < damageCount; j++)
                {
                    npcStat.damage[j] = Convert.ToInt32(detailNode.SelectSingleNode(string.Format("Damage{0}", j + 1)).InnerText);
                }

                npcStat.score = Convert.ToInt32(detailNode.SelectSingleNode("Score").InnerText);
                npcStat.gCoinL = Convert.ToInt32(detailNode.SelectSingleNode("ClearCoin").InnerText);
                npcStat.gCoinH = Convert.ToInt32(detailNode.SelectSingleNode("ClearGold").InnerText);
                npcStat.exp = Convert.ToInt32(detailNode.SelectSingleNode("Exp").InnerText);

                if(!mBossStatList.ContainsKey(chapter))
                {
                    mBossStatList.Add(chapter, new Dictionary<int, LANVAREX.NPCStat>());
                }

                if(!mBossStatList[chapter].ContainsKey(stage))
                {
                    mBossStatList[chapter].Add(stage, npcStat);
                }
            }
        }
    }

    /// <summary>
    /// Merges three NPC stat files. Rows with the same chapter and stage from different files join
    /// one list, in file order.
    /// </summary>
    private void SetNPCTable()
    {
        if(mNpcStatList == null)
        {
            mNpcStatList = new Dictionary<int, Dictionary<int, List<LANVAREX.NPCStat>>>();
        }

        if(mNpcStatList.Count <= 0)
        {
            mNpcStatList.Clear();

            LANVAREX.NPCStat npcStat = new LANVAREX.NPCStat();

            string[] Fileitems =
            {
                LANVAREX.TablePath.Table + "Table_NPCStat",
                LANVAREX.TablePath.Table + "Table_GuerrillaNPCStat",
                LANVAREX.TablePath.Table + "Table_BossNPCStat",
            };

            for(int hiddenItem = 0; hiddenItem < Fileitems.Length; hiddenItem++)
            {
                System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(Fileitems[hiddenItem], "rows/row");
                int nodeCount = nodeList.Count;
                int damageCount = 2;

                for(int i = 0; i < nodeCount; i++)
                {
                    System.Xml.XmlNode detailNode = nodeList[i];

                    int chapter = Convert.ToInt32(XMLReader.InnerText(detailNode, "Chapter"));
                    int stage = Convert.ToInt32(XMLReader.InnerText(detailNode, "Stage"));

                    npcStat.name = XMLReader.InnerText(detailNode, "Name");
                    npcStat.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));
                    npcStat.health = Convert.ToInt32(XMLReader.InnerText(detailNode, "Health"));
                    npcStat.damage = new int[damageCount];

                    for(int j = 0; j < damageCount; j++)
                    {
                        npcStat.damage[j] = Convert.ToInt32(detailNode.SelectSingleNode(string.Format("Damage{0}", j + 1)).InnerText);
                    }

                    npcStat.score = Convert.ToInt32(XMLReader.InnerText(detailNode, "Score"));
                    npcStat.sCoinL = Convert.ToInt32(XMLReader.InnerText(detailNode, "SCoin_L"));
                    npcStat.sCoinH = Convert.ToInt32(XMLReader.InnerText(detailNode, "SCoin_H"));
                    npcStat.gCoinL = Convert.ToInt32(XMLReader.InnerText(detailNode, "GCoin_L"));
                    npcStat.gCoinH = Convert.ToInt32(XMLReader.InnerText(detailNode, "GCoin_H"));
                    npcStat.exp = Convert.ToInt32(detailNode.SelectSingleNode("Exp").InnerText);

                    if(!mNpcStatList.ContainsKey(chapter))
                    {
                        mNpcStatList.Add(chapter, new Dictionary<int, List<LANVAREX.NPCStat>>());
                    }

                    if(!mNpcStatList[chapter].ContainsKey(stage))
                    {
                        mNpcStatList[chapter].Add(stage, new List<LANVAREX.NPCStat>());
                    }

                    mNpcStatList[chapter][stage].Add(npcStat);
                }
            }
        }
    }

    /// <summary>
    /// Keyed by the Name column and then by Level; the first row for each name and level wins.
    /// </summary>
    private void SetPCTable()
    {
        if(mPcStatTable == null)
        {
            mPcStatTable = new Dictionary<string, Dictionary<int, LANVAREX.PCStat>>();
        }

        if(mPcStatTable.Count <= 0)
        {
            mPcStatTable.Clear();

            System.Xml.XmlNodeList nodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.Table + "Table_PCStat", "rows/row");
            int nodeCount = nodeList.Count;

            for(int i = 0; i < nodeCount; i++)
            {
                System.Xml.XmlNode detailNode = nodeList[i];

                string name = XMLReader.InnerText(detailNode, "Name");

                if(!mPcStatTable.ContainsKey(name))
                {
                    mPcStatTable.Add(name, new Dictionary<int, LANVAREX.PCStat>());
                }

                LANVAREX.PCStat playerInfo = new LANVAREX.PCStat();

                int level = Convert.ToInt32(XMLReader.InnerText(detailNode, "Level"));
                playerInfo.level = level;
                playerInfo.id = Convert.ToInt32(XMLReader.InnerText(detailNode, "Id"));
                playerInfo.health = Convert.ToInt32(XMLReader.InnerText(detailNode, "Health"));
                playerInfo.damage1 = Convert.ToInt32(XMLReader.InnerText(detailNode, "Damage1"));
                playerInfo.specialDamage = Convert.ToInt32(XMLReader.InnerText(detailNode, "Special_Damage1"));
                playerInfo.mana = Convert.ToInt32(XMLReader.InnerText(detailNode, "Mana"));
                playerInfo.BuyJewel = Convert.ToInt32(XMLReader.InnerText(detailNode, "BuyJewel"));
                playerInfo.LevelUpCoin = Convert.ToInt32(XMLReader.InnerText(detailNode, "LevelUpCoin"));
                playerInfo.AttackEffect = XMLReader.InnerText(detailNode, "AttackEffect");
                playerInfo.ChargeAttackEffect = XMLReader.InnerText(detailNode, "Charge");

                playerInfo.exp = Convert.ToInt32(XMLReader.InnerText(detailNode, "Exp"));
                playerInfo.nextExp = Convert.ToInt32(XMLReader.InnerText(detailNode, "NextExp"));

                if(!mPcStatTable[name].ContainsKey(level))
                {
                    mPcStatTable[name].Add(level, playerInfo);
                }
            }
        }
    }

    /// <summary>
    /// 인게임 플레이시에 스테이지 정보 호출
    /// 외부 쿼리 막기 위해 NPCStatList를 private화 시킴
    /// 챕터 스테이지를 DataManager에서 직접 참조 하도록 처리
    /// </summary>
    /// <param name="npcName"></param>
    /// <returns></returns>
    public LANVAREX.NPCStat GETNPCForStage(string npcName)
    {
        // Uses the current Chapter and Stage from the singleton.
        return ReturnStat(npcName, GETNpcTable);
    }

    /// <summary>
    /// 인게임 이외에서 스테이지 정보 호출
    /// 외부 쿼리 막기 위해 NPCStatList를 private화 시킴
    /// </summary>
    /// <param name="npcName"></param>
    /// <param name="chapter"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public LANVAREX.NPCStat GETNPCForStage(string npcName, int chapter, int stage)
    {
        return ReturnStat(npcName, chapter, stage, GETNpcTable);
    }

    /// <summary>
    /// ReturnStat은 GETNPCForStage공통 부분을 따로 함수화 하여 별도로 분리        
    /// </summary>
    /// <param name="npcName"></param>
    /// <param name="dic"></param>
    /// <returns></returns>
    private LANVAREX.NPCStat ReturnStat(string npcName, Dictionary<int, Dictionary<int, List<LANVAREX.NPCStat>>> dic)
    {
        // Returns the first NPC of the current chapter and stage whose name contains npcName. A
        // short name can therefore match a longer one listed earlier; for example, "Orc" matches
        // "OrcChief" if that row comes first. A default record means no match.
        LANVAREX.NPCStat result = new LANVAREX.NPCStat();
        int chapter = DataManager.instance.Chapter;
        int stage = DataManager.instance.Stage;

        if(dic == null || dic.Count == 0 || !dic.ContainsKey(chapter) || !dic[chapter].ContainsKey(stage))
        {
            return result;
        }

        List<LANVAREX.NPCStat> resultDictionary = dic[chapter][stage];

        for(int i = 0, count = resultDictionary.Count; i < count; i++)
        {
            if(resultDictionary[i].name.Contains(npcName))
            {
                return resultDictionary[i];
            }
        }

        return result;
    }

    /// <summary>
    /// Same search as the other overload, with an explicit chapter and stage.
    /// </summary>
    private LANVAREX.NPCStat ReturnStat(string npcName, int chapter, int stage, Dictionary<int, Dictionary<int, List<LANVAREX.NPCStat>>> dic)
    {
        LANVAREX.NPCStat result = new LANVAREX.NPCStat();

        if(dic == null || dic.Count == 0 || !dic.ContainsKey(chapter) || !dic[chapter].ContainsKey(stage))
        {
            return result;
        }

        List<LANVAREX.NPCStat> resultDictionary = dic[chapter][stage];

        for(int i = 0, count = resultDictionary.Count; i < count; i++)
        {
            if(resultDictionary[i].name.Contains(npcName))
            {
                return resultDictionary[i];
            }
        }

        return result;
    }

    /// <summary>
    /// 외부 쿼리 막기 위해 NPCStatList를 private화 시킴
    /// </summary>
    /// <param name="npcName"></param>
    /// <returns> The certain search result in List<npcStat>.</returns>
    public LANVAREX.NPCStat? GetInfinityNPCStatFromInit(string npcName)
    {
        // Always searches chapter 1. Both difficulty tables must hold chapter 1, even though only
        // one of them is searched; otherwise the result is null.
        int startInfinityChapter = 1;

        if(UtilManager.StringNullCheck(npcName) || InfinityNpcStatNormalDictionary.Count == 0 || !InfinityNpcStatNormalDictionary.ContainsKey(startInfinityChapter) ||
                UtilManager.StringNullCheck(npcName) || InfinityNpcStatHardDictionary.Count == 0 || !InfinityNpcStatHardDictionary.ContainsKey(startInfinityChapter))
        {
            return null;
        }

        // Any GETInfinityDifficulty above 0 selects Hard; 0 or below selects Normal.
        if(UnitySingleton<DataManager>.instance.GETInfinityDifficulty > 0)
        {
            var infinityNpcStatList = InfinityNpcStatHardDictionary[startInfinityChapter];

            for(int i = 0, count = infinityNpcStatList.Count; i < count; i++)
            {
                if(infinityNpcStatList[i].name.Contains(npcName))
                {
                    return infinityNpcStatList[i];
                }
            }
        }
        else
        {
            var infinityNpcStatList = InfinityNpcStatNormalDictionary[startInfinityChapter];

            for(int i = 0, count = infinityNpcStatList.Count; i < count; i++)
            {
                if(infinityNpcStatList[i].name.Contains(npcName))
                {
                    return infinityNpcStatList[i];
                }
            }
        }

        return null;
    }

    /// <param name="npcChapter"></param>
    /// <param name="npcName"></param>
    /// <returns></returns>
    public LANVAREX.NPCStat? GetInfinityNPCStat(int npcChapter, string npcName)
    {
        // Same as GetInfinityNPCStatFromInit but for a given chapter, which both difficulty tables
        // must hold. Names match by substring, and the first hit wins.
        var infinityChapterIndex = npcChapter;

        if(UtilManager.StringNullCheck(npcName) || InfinityNpcStatNormalDictionary.Count == 0 || !InfinityNpcStatNormalDictionary.ContainsKey(infinityChapterIndex) ||
         UtilManager.StringNullCheck(npcName) || InfinityNpcStatHardDictionary.Count == 0 || !InfinityNpcStatHardDictionary.ContainsKey(infinityChapterIndex))
        {
            return null;
        }

        if(UnitySingleton<DataManager>.instance.GETInfinityDifficulty > 0)
        {
            var infinityNpcStatList = InfinityNpcStatHardDictionary[infinityChapterIndex];

            for(int i = 0, count = infinityNpcStatList.Count; i < count; i++)
            {
                if(infinityNpcStatList[i].name.Contains(npcName))
                {
                    return infinityNpcStatList[i];
                }
            }
        }
        else
        {
            var infinityNpcStatList = InfinityNpcStatNormalDictionary[infinityChapterIndex];

            for(int i = 0, count = infinityNpcStatList.Count; i < count; i++)
            {
                if(infinityNpcStatList[i].name.Contains(npcName))
                {
                    return infinityNpcStatList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 인게임 플레이시에 스테이지 정보 호출
    /// 챕터 스테이지를 DataManager에서 직접 참조 하도록 처리
    /// </summary>
    /// <returns></returns>
    public LANVAREX.NPCStat GETBossStat()
    {
        // Returns the boss for the current chapter and stage. When that stage has no boss row, it
        // falls back to another stage: MaxStageHalf when the stage is below MaxChapterHalf,
        // otherwise MaxStage. A missing chapter or fallback stage is caught and gives a default
        // record.
        try
        {
            var dataManager = DataManager.instance;
            int currentStage = dataManager.Stage;
            Dictionary<int, LANVAREX.NPCStat> stageList = GETBossTable[dataManager.Chapter];

            if(stageList.ContainsKey(currentStage))
            {
                return stageList[currentStage];
            }
            else
            {
                if(currentStage < LANVAREX.Common.MaxChapterHalf)
                {
                    currentStage = LANVAREX.Common.MaxStageHalf;
                }
                else
                {
                    currentStage = LANVAREX.Common.MaxStage;
                }

                return stageList[currentStage];
            }
        }
        catch
        {
            return new LANVAREX.NPCStat();
        }
    }

    /// <summary>
    /// 인게임 이외에서 스테이지 정보 호출
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public LANVAREX.NPCStat GETBossStat(int chapter, int stage)
    {
        // Direct lookup; any missing key gives a default record.
        try
        {
            Dictionary<int, LANVAREX.NPCStat> stageList = GETBossTable[chapter];
            return stageList[stage];
        }
        catch
        {
            return new LANVAREX.NPCStat();
        }
    }

    /// <summary>
    /// stage별 boss 이름을 가져오기 위한 함수 선언
    /// 챕터 스테이지를 DataManager에서 직접 참조 하도록 처리
    /// </summary>
    /// <returns></returns>
    public string GETBossName()
    {
        DataManager dataManager = UnitySingleton<DataManager>.instance;

        return GETBossName(dataManager.Chapter, dataManager.Stage);
    }

    /// <summary>
    /// Scans forward from stage up to MaxStage and returns the first boss name found, so a stage
    /// without its own boss reports the next boss ahead. Example: with bosses at stages 5 and 10,
    /// stage 6 gives the stage-10 boss. Returns empty when none is found or the chapter is missing.
    /// </summary>
    public string GETBossName(int chapter, int stage)
    {
        try
        {
            Dictionary<int, LANVAREX.NPCStat> stageList = GETBossTable[chapter];

            for(int i = stage; i <= LANVAREX.Common.MaxStage; ++i)
            {
                if(stageList.ContainsKey(i))
                {
                    LANVAREX.NPCStat npcStat = stageList[i];

                    return npcStat.name;
                }
            }


            return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 보스이름을 가져오는 함수 선언 함
    /// </summary>
    /// <returns></returns>
    public string GetCurrentBossName()
    {
        // Matches the exact chapter and stage only, unlike GETBossName, which looks ahead.
        try
        {
            var dmInstance = DataManager.instance;
            LANVAREX.NPCStat npcStat = GETBossTable[dmInstance.Chapter][dmInstance.Stage];
            return npcStat.name;
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 무기 두개 장착을 위해 한 번 세분화 해야 할 필요가 있다.(1)
    /// PC는 캐릭터마다 스탯이 틀림. 하지만 이 부분 PC 테이블 안에 코스튬 체인지 테이블이 만들어 져 있어서 여기서 관리가능하다고 판단 함 둘 다 PC 테이블 임.
    /// pc는 xmlString 그대로 관리    
    /// </summary>
    /// <param name="findCharacterName"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public LANVAREX.PCStat GETPCInfo(string findCharacterName, int level)
    {
        // Returns a default record for an unknown name or level.
        LANVAREX.PCStat findCharacter = new LANVAREX.PCStat();

        // 캐릭터 이름(pc_000~pc_005) 소문자 입력 처리
        if(findCharacterName.Length > 3)
        {
            // Replaces every occurrence of the character at index 2 with its lower-case form, not
            // only that position. Example: "abCdC" becomes "abcdc". Names of three characters or
            // fewer are left as given.
            findCharacterName = findCharacterName.Replace(findCharacterName[2], findCharacterName.ToLower()[2]);
        }

        if(GETPCTable == null || GETPCTable.Count == 0 || !GETPCTable.ContainsKey(findCharacterName))
        {
            return findCharacter;
        }

        if(GETPCTable[findCharacterName].ContainsKey(level))
        {
            return GETPCTable[findCharacterName][level];
        }

        return findCharacter;
    }

    /// <summary>
    /// 특정 캐릭터의 정보를 가져와 리턴해준다.
    /// </summary>
    /// <param name="charType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public LANVAREX.PCStat GETPCInfo(LANVAREX.PlayerCharacterType charType, int level)
    {
        // The name comes from PlayerAccountManager.SelectSpriteName and must match the Name column
        // of Table_PCStat.
        string findCharacterName = PlayerAccountManager.instance.SelectSpriteName(charType);

        return GETPCInfo(findCharacterName, level);
    }

    /// <summary>
    /// 특정 캐릭터의 정보를 가져와 리턴해준다.
    /// </summary>
    /// <param name="charType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GETPCCumulativeExp(LANVAREX.PlayerCharacterType charType, int level)
    {
        // 레벨업 누적 경험치 수식 수정 기존 data 레벨업시 필요 경험치 데이터를 사용했으나, 누적으로 변경
        string findCharacterName = PlayerAccountManager.instance.SelectSpriteName(charType);
        LANVAREX.PCStat playerExpInfo = GETPCInfo(findCharacterName, level);
        // The cumulative figure is exp plus nextExp from that level's row; an unknown character or
        // level gives 0 + 0. Example: exp 300 and nextExp 150 give 450.
        int accumultedExp = playerExpInfo.exp + playerExpInfo.nextExp;

        return accumultedExp;
    }

    public int GETPCCumulativeExp(string charID, int level)
    {
        // 레벨업 누적 경험치 수식 수정 기존 data 레벨업시 필요 경험치 데이터를 사용했으나, 누적으로 변경
        string findCharacterName = PlayerAccountManager.instance.SelectIDName(charID);
        // Same sum, with the name taken from SelectIDName.
        LANVAREX.PCStat playerExpInfo = GETPCInfo(findCharacterName, level);
        int accumultedExp = playerExpInfo.exp + playerExpInfo.nextExp;

        return accumultedExp;
    }

    /// <summary>
    /// 다음 레벨까지 남은 경험치를 가져오기 위한 함수    
    /// </summary>
    /// <param name="charID"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public float GETPCNextExp(string charID, int level)
    {
        string findCharacterName = PlayerAccountManager.instance.SelectIDName(charID);

        LANVAREX.PCStat playerExpInfo = GETPCInfo(findCharacterName, level);

        // The float result is the row's integer nextExp, or 0 for an unknown character or level.
        return playerExpInfo.nextExp;
    }
    #endregion

    //################################################################################################################################//
    //################################################테이블 Load####################################################################//
    //################################################################################################################################//
    #region tableLoad    
    public void TableLoadFromIntro()
    {
        // Loads only the resource path and analytics token tables, both read through the local
        // loader rather than the table path.
        ResourceTableLoad();
        AnalyticsTableLoad();
    }

    /// <summary>
    /// Loads every table from the table path in one synchronous pass, then calls the callback.
    /// TextTableLoad comes first because TutorialTableLoad resolves label text through GetText.
    /// Each loader skips a table that is already filled, so a second call reloads nothing.
    /// StageIndexConverter is not called here, so the stage index map needs its own call.
    /// </summary>
    public void TableLoadFromTitle(Action callBack = null) //타이틀에서 Load 테이블 하는것들
    {
        TextTableLoad();

        QuestTableLoad();
        QuestTextTableLoad();
        TodayQuestTableLoad();

        GachaTableLoad();
        MarketTableLoad();
        //=====================        
        StageTableLoad();
        SkillTableLoad();
        TutorialTableLoad();

        SetNPCTable();
        SetBOSSTable();
        SetPCTable();

        EventDungeonStageTableLoad();

        WeaponTableLoad();
        WeaponMaterialLoad();
        WeaponProbabilityLoad();
        WeaponTextTableLoad();

        ArmorTableLoad();
        ArmorTxtTableLoad();
        ArmorMaterialLoad();
        ArmorProbabilityLoad();

        SkillCardTableLoad();
        SkillCardTxtTableLoad();
        SkillCardUpGradeTableLoad();

        StuffTableLoad();
        StuffTxtTableLoad();

        InfinityRewardTableLoad();
        EndingTableLoad();

        InfinityRankingRewardTableLoad();
        InfinityBonusTimeTableLoad();
        InfinityPoolInfoTableLoad();
        ComboAndKillCountTableLoad();

        ItemProbabilityTableLoad();
        BarricadeProbabilityTableLoad();
        SetBarricadeInfoTableLoad();
        SetBarricadeInfinityWarInfoTableLoad();
        ItemInfoLoad();

        BossDialogTableLoad();
        HalloweenTableLoad();

        // 타이틀 진입시 필요한 요소들을 묶어서 이벤트에 삽입해준다
        if(callBack != null)
        {
            // Runs synchronously after every table above has loaded, unlike CreateTodayQuest's
            // callback, which waits for its coroutine.
            callBack();
            callBack = null;
        }
    }
    #endregion
}

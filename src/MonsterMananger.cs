/*
 * Sets up and runs the monster pool for a stage, according to the game mode held by DataManager.
 * Init reads the chapter and stage numbers for each mode and builds the stage info and boss scene.
 * It then fills the pool from resource paths and hands a placement file to the inherited
 * GetCreatePosition. During layout, SetSpecialInfo records per-position bomb data in
 * npcSpecialTable. ActiveObject later copies that data back, or applies a summon stat, before
 * calling FirstSetting. Summoning switches the distance tracking in rangeFinding, and
 * BossMonsterSummon loads the boss from the stage table and places it off screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterMananger : ObjectPoolBase<MonsterMananger>
{

    /// <summary>
    /// Last boss loaded by BOSSCreate; BossMonsterSummon places it and OnDestroy destroys it.
    /// </summary>
    GameObject boss;
    GameObject bossSceneEvent;
    /// <summary>
    /// Bomb settings keyed by the placement position of each monster. ActiveObject must receive the
    /// same position value to find an entry.
    /// </summary>
    Dictionary<Vector3, EnemyKeyInfo> npcSpecialTable;
    LANVAREX.NPCStat summonStat;
    /// <summary>
    /// Set by SummonMonster. While true, rangeFinding advances DistanceX itself instead of using
    /// the base behaviour.
    /// </summary>
    bool isSummon = false;
    /// <summary>
    /// Set by either stat setter. Once true, activated monsters without a special-table entry get a
    /// summon stat.
    /// </summary>
    bool isStat;
    LANVAREX.StageInfo currentStageInfo;

    /// <summary>
    /// Summon stats for Guerrilla mode, keyed by NPC name. Cleared on Init and OnDestroy.
    /// </summary>
    Dictionary<string, LANVAREX.NPCStat> guerrillaSummonStatTable = new Dictionary<string, LANVAREX.NPCStat>();

    int guerrillaChapter;
    int guerrillaStage;
    int bossChapter;
    int bossStage;
    int chapter;
    int stage;

    public MonsterMananger()
    {

    }

    /// <summary>
    /// Only a BOSS_MAP stage gets a BossScene object, so currentStageInfo must be assigned before
    /// this runs; otherwise bossSceneEvent stays as it was.
    /// </summary>
    private void CreateBossScene()
    {
        // A function that activates the boss scene.
        if (currentStageInfo.MapType == LANVAREX.StageSelectType.BOSS_MAP)
        {
            bossSceneEvent = new GameObject("BossScene");
            bossSceneEvent.AddComponent<BossScene>();
        }
    }

    /// <summary>
    /// The chapter and stage numbers for all three modes are cached first, because BOSSCreate and
    /// Update read them later whatever the mode. The summon table is emptied so that stats from a
    /// previous stage cannot leak into this one.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        guerrillaChapter = UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter;
        guerrillaStage = UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage;

        bossChapter = UnitySingleton<DataManager>.instance.GETBossDungeonChapter;
        bossStage = UnitySingleton<DataManager>.instance.GETBossDungeonStage;

        chapter = UnitySingleton<DataManager>.instance.Chapter;
        stage = UnitySingleton<DataManager>.instance.Stage;

        if (guerrillaSummonStatTable == null)
        {
            guerrillaSummonStatTable = new Dictionary<string, LANVAREX.NPCStat>();
        }

        guerrillaSummonStatTable.Clear();

        // Sets the inherited horizontal start and end values to fixed numbers for every mode.
        StartPosX = 12.7f;
        EndPosX = -3.5f;

        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                Dictionary<int, LANVAREX.InfinityPoolInfo> infinityPoolInfo = UnitySingleton<DataManager>.instance.InfinityPoolInfoDictionary;
                foreach (int key in infinityPoolInfo.Keys)
                {
                    // The doubled braces leave a literal {0} for the second Format. For example,
                    // key 3 and monster "Slime" give CharacterNPCPath + "Stage3/Slime".
                    string path = string.Format("{0}Stage{1}/{{0}}", LANVAREX.TK2DResourcesPath.CharacterNPCPath, key);
                    LANVAREX.InfinityPoolInfo infinityInfo = infinityPoolInfo[key];
                    List<string> monsterNameList = infinityInfo.MonsterNameList;

                    int monsterCount = monsterNameList.Count;
                    for (int i = 0; i < monsterCount; i++)
                    {
                        CreatePoolOneObjectInfinity(string.Format(path, monsterNameList[i]));
                    }
                }
                break;
            case LANVAREX.GameMode.Normal:
            case LANVAREX.GameMode.Experience:
                // .Value on the returned nullable throws InvalidOperationException if no stage
                // info exists for this chapter and stage.
                currentStageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(chapter, stage).Value;
                CreateBossScene();
                string normalName = string.Format("Stage{0}_{1}_MonsterInfo", chapter, stage);
                CreatePool(LANVAREX.TK2DResourcesPath.CharacterNpcForStagesPath);      // Create a cache of the monster.

                GetCreatePosition(LANVAREX.TK2DResourcesPath.MonstersInfoForStagesPath + normalName);
                break;
            case LANVAREX.GameMode.Guerrilla:
                currentStageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(guerrillaChapter, guerrillaStage).Value;
                CreateBossScene();

                // Maps the guerrilla chapter to the chapter number used in the monster-info file
                // name: 1000 and 1002 give 1, 1001 gives 4, and any other gives 0. For example,
                // chapter 1002, stage 4 gives "Stage1_4_MonsterInfo".
                int tempChapter = 0;
                switch (guerrillaChapter)
                {
                    case 1000:
                    case 1002:
                        tempChapter = 1;
                        break;
                    case 1001:
                        tempChapter = 4;
                        break;

                }

                string guerrillaName = string.Format("Stage{0}_{1}_MonsterInfo", tempChapter, guerrillaStage);

                CreatePool(LANVAREX.TK2DResourcesPath.GuerrillaCharacterNpcForStagesPath);

                // The folder still uses the real guerrillaChapter, while the file name uses the
                // mapped number.
                string guerrillaPath = string.Format("{0}{1}/MapInfo/Monster/{2}", LANVAREX.TK2DResourcesPath.GuerrillaMapPath, guerrillaChapter, guerrillaName);
                GetCreatePosition(guerrillaPath);
                break;
            case LANVAREX.GameMode.Boss:
                currentStageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(bossChapter, bossStage).Value;
                CreateBossScene();

                // Boss chapter 10000 maps to 1 in the file name; any other boss chapter maps to 0.
                int temp = 0;
                switch (bossChapter)
                {
                    case 10000:
                        temp = 1;
                        break;
                }
                string bossName = string.Format("Stage{0}_{1}_MonsterInfo", temp, bossStage);

                CreatePool(LANVAREX.TK2DResourcesPath.BossCharacterNpcForStagesPath);


                string bossPath = string.Format("{0}{1}/MapInfo/Monster/{2}", LANVAREX.TK2DResourcesPath.BossMapPath, bossChapter, bossName);
                GetCreatePosition(bossPath);
                break;
        }
    }

    /// <summary>
    /// Makes sure the special table exists before the base layout runs, because the base may call
    /// SetSpecialInfo during it.
    /// </summary>
    protected override bool GetCreatePosition(string path, GameObject group = null)
    {
        if (npcSpecialTable == null)
        {
            npcSpecialTable = new Dictionary<Vector3, EnemyKeyInfo>();
        }

        return base.GetCreatePosition(path, group);
    }

    /// <summary>
    /// Place the actual character model in the correct position within the placed container.
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    protected override GameObject GetParentOfObjects(GameObject go)
    {
        // Put the actual character model in the correct position within the placed container.

        GameObject parent = go;      // The container in which the original character model was placed.
        // Shifts each child's local x by the container's world x and drops its local z. For
        // example, a container at x 10 with a child at local (2, 1, 3) moves the child to (12, 1,
        // 0).
        Transform parentForTrans = parent.transform;
        int childCount = parentForTrans.childCount;
        float xPosition = parentForTrans.position.x;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = parentForTrans.GetChild(i);
            if (child)
            {
                child.localPosition = Vector3.right * (child.localPosition.x + xPosition) + Vector3.up * child.localPosition.y;
            }
        }

        return base.GetParentOfObjects(parent);
    }

    /// <summary>
    /// The special information of the character model is listed according to the location of the container.
    /// </summary>
    /// <param name="child"></param>
    /// <param name="pos"></param>
    protected override void SetSpecialInfo(GameObject child, Vector3 pos)
    {
        // Only bomb-man and big-snowball NPCs are recorded; any other child adds nothing.
        if (npcSpecialTable == null)
        {
            npcSpecialTable = new Dictionary<Vector3, EnemyKeyInfo>();
        }

        NPCBehavior npc = child.GetComponent<NPCBehavior>();

        // If the monster included in the special information is included.
        if (npc)
        {
            if (npc.isBombMan || npc.isBigSnowBall)
            {
                // Only the first monster at a given position is kept; later ones at the same
                // position are ignored.
                if (!npcSpecialTable.ContainsKey(pos))
                {
                    npcSpecialTable.Add(pos, new EnemyKeyInfo(npc.bombManBombCountDistance, npc.bombManTimer));
                }
            }
        }
    }

    /// <summary>
    /// Sets the stat applied to summoned monsters.
    /// </summary>
    /// <param name="stat"></param>
    public void SetStat(LANVAREX.NPCStat stat)
    {
        // This stat is used for summons in every mode except Guerrilla, which reads
        // guerrillaSummonStatTable instead.
        summonStat = stat;
        isStat = true;
    }

    public void SetGuerrillaSummonStat(string npcName)
    {
        // Looks up the stat for this NPC in the current guerrilla chapter and stage.
        LANVAREX.NPCStat resultstat = UnitySingleton<DataManager>.instance.GETNPCForStage(npcName, guerrillaChapter, guerrillaStage);
        // Dictionary.Add throws ArgumentException if the same name is registered twice before the
        // table is cleared.
        guerrillaSummonStatTable.Add(npcName, resultstat);
        isStat = true;
    }

    public void SetGuerrillaSummonStat(NPCBehavior npc)
    {
        // Looks the stat up under "Sumon_" + npc.name, so it must have been registered under that
        // prefixed name. A missing key throws KeyNotFoundException.
        npc.GETStatInfo.SetStatsInfo(guerrillaSummonStatTable["Sumon_" + npc.name]);
        npc.GETStatInfo.GetIsSummon = true;
        npc.FirstSetting();
    }


    /// <summary>
    /// Optionally empties the active list first, then resets the distance counter so the summoned
    /// group is placed relative to zero.
    /// </summary>
    public void SummonMonster(Transform tran, bool isClear = false)
    {
        if (isClear)
        {
            ClearActiveList(true);
        }

        // Must happen before isSummon is set, so that rangeFinding starts counting from zero.
        DistanceX = 0;
        isSummon = true;

        if (tran)
        {
            GetCreatePosition(tran, false);
        }
    }

    /// <summary>
    /// Loads the boss, registers it with InGamePlayManager, parents it under a fresh "BossActive"
    /// object, moves it off screen and starts the boss appearance event.
    /// </summary>
    public void BossMonsterSummon()
    {
        boss = BOSSCreate();

        if (boss != null)
        {
            UnitySingleton<InGamePlayManager>.instance.SETBoss = boss;
            if (UnitySingleton<InGamePlayManager>.instance.GETBoss != null)
            {
                UnitySingleton<InGamePlayManager>.instance.GETBoss.SetActive(true);

                // Removes any earlier "BossActive" container, so only one exists after each
                // summon.
                if (GameObject.Find("BossActive"))
                {
                    Destroy(GameObject.Find("BossActive"));
                }

                GameObject parentBoss = new GameObject("BossActive");
                NGUITools.NotInstantiateAddChild(parentBoss, boss);

                // The x is half the camera width plus 3.5, and the y is raised by 5. For example,
                // a half width of 8 and a boss at y 1 give the position (11.5, 6, 0).
                float result = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X)
                    + 3.5f;

                boss.transform.position = Vector3.right * result + Vector3.up * (boss.transform.position.y + 5f);

                // Calls BossAppearanceEvent by name on the BossScene object. bossSceneEvent is
                // only created for BOSS_MAP stages.
                UtilManager.CallFunctionFromTarget(bossSceneEvent, "BossAppearanceEvent", boss);
            }
        }
    }

    /// <summary>
    /// Chooses the chapter and stage for the current mode and loads the boss prefab. The name
    /// digits are then stripped from the loaded object's name.
    /// </summary>
    GameObject BOSSCreate()
    {
        // Find out the boss model paths placed in the stage table.
        string bossPath = string.Empty;
        int tempChapter = 0;
        int tempStage = 0;
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Guerrilla:
                bossPath = FindBossPath(guerrillaChapter, guerrillaStage);
                tempChapter = guerrillaChapter;
                tempStage = guerrillaStage;
                break;
            case LANVAREX.GameMode.Boss:
                bossPath = FindBossPath(bossChapter, bossStage);
                tempChapter = bossChapter;
                tempStage = bossStage;
                break;
            default:
                bossPath = FindBossPath(chapter, stage);
                tempChapter = chapter;
                tempStage = stage;
                break;
        }

        // If the path is empty, nothing is loaded and the current value of the boss field is
        // returned.
        if (!UtilManager.StringNullCheck(bossPath))
        {
            boss = UnitySingleton<ResourceManager>.instance.LoadPrefap(bossPath);
            if (boss)
            {
                // Removes the chapter digits followed by the stage digits from the name. For
                // example, chapter 1 and stage 3 turn "Golem13" into "Golem".
                boss.name = boss.name.Replace(tempChapter.ToString() + tempStage.ToString(), string.Empty);
            }
            else
            {
                Debug.LogError("boss is null");
            }
            // Boss model name adjustment.
        }

        return boss;
    }

    /// <summary>
    /// The path is CharacterBOSSPath + boss + "/" + boss + chapter + stage. For example, boss
    /// "Golem", chapter 1 and stage 3 give CharacterBOSSPath + "Golem/Golem13".
    /// </summary>
    string FindBossPath(int chapter, int stage)
    {
        string result = string.Empty;

        // The literal text "Null" in the stage table means the stage has no boss, and an empty
        // path is returned.
        if (currentStageInfo.boss != "Null")
        {
            result = string.Format(LANVAREX.TK2DResourcesPath.CharacterBOSSPath + currentStageInfo.boss + "/" + currentStageInfo.boss + chapter + stage);
        }

        return result;
    }

    /// <summary>
    /// While summoning, DistanceX falls each frame by flowTranslateSpeed × deltaTime ×
    /// flowSpeedMultiple, following the scroll speed.
    /// </summary>
    protected override void rangeFinding()
    {
        if (isSummon)
        {
            DistanceX -= LANVAREX.FlowSpeed.flowTranslateSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;
        }
        else
        {
            base.rangeFinding();
        }
    }

    /// <summary>
    /// Sets every active pool item's ActiveObject to false; the list itself is not changed.
    /// </summary>
    public void HideAllMonster()
    {
        for (int i = 0; i < ActvieList.Count; i++)
        {
            ActvieList[i].ActiveObject = false;                 // Deactivate the monster.
        }
    }

    /// <summary>
    /// Returns the pool's own list, not a copy, so changes made by callers affect the pool.
    /// </summary>
    public List<PoolItem> GetActiveMonsterList()
    {
        if (ActvieList != null)
        {
            return ActvieList;
        }

        return null;
    }

    /// <summary>
    /// In Guerrilla chapter 1002, stage 4, the base per-frame update is skipped while a boss
    /// exists.
    /// </summary>
    protected override void Update()
    {
        if (UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Guerrilla 
            && guerrillaChapter == 1002 && guerrillaStage == 4)
        {
            if (UnitySingleton<InGamePlayManager>.instance.GETBoss != null)
            {
                return;
            }
        }

        base.Update();
    }

    /// <summary>
    /// A null item is ignored.
    /// </summary>
    public override void ActiveObject(PoolItem item, Vector3 key)
    {
        if (item == null)
        {
            return;
        }

        base.ActiveObject(item, key);         // The priority process must go first.

        NPCBehavior npc = item.GetComponent<NPCBehavior>();

        if (npc)
        {
            // Reset on every activation, because pooled NPCs keep values from their previous use.
            npc.isBigSnowBall = false;
            if (npcSpecialTable != null && npcSpecialTable.ContainsKey(key))
            {
                EnemyKeyInfo enemyKeyInfo = npcSpecialTable[key];
                npc.bombManBombCountDistance = enemyKeyInfo.bombManBombCountDistance;
                npc.bombManTimer = enemyKeyInfo.bombManTimer;
                // A recorded entry that is not a bomb man is therefore a big snowball.
                npc.isBigSnowBall = !npc.isBombMan;
            }
            else
            {
                if (isStat)
                {
                    switch (UnitySingleton<DataManager>.instance.GETGameMode)
                    {
                        case LANVAREX.GameMode.Guerrilla:
                            // In this path the key is the plain npc.name, unlike the "Sumon_" key
                            // used by SetGuerrillaSummonStat(NPCBehavior).
                            npc.GETStatInfo.SetStatsInfo(guerrillaSummonStatTable[npc.name]);
                            break;
                        default:
                            npc.GETStatInfo.SetStatsInfo(summonStat);
                            break;
                    }

                    npc.isSummonEvent = true;
                }
            }

            // Runs last, so it sees the bomb values or the stat set above.
            npc.FirstSetting();
        }
    }

    /// <summary>
    /// Clears both tables and destroys the boss scene, the boss and the whole NPC group with its
    /// children.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        guerrillaSummonStatTable.Clear();

        if (bossSceneEvent != null)
        {
            Destroy(bossSceneEvent);
        }

        if (boss != null)
        {
            Destroy(boss);
        }

        if (npcSpecialTable != null)
        {
            npcSpecialTable.Clear();
        }

        GameObject groupNPC = LANVAREX.Groups.instance.GETNPCGroup;

        if (groupNPC != null)
        {
            // Unity's Destroy is deferred until the end of the frame, so childCount stays stable
            // while this loop runs.
            for (int i = 0; i < groupNPC.transform.childCount; i++)
            {
                if (groupNPC.transform.GetChild(i) != null)
                {
                    Destroy(groupNPC.transform.GetChild(i).gameObject);
                }
            }

            Destroy(groupNPC);
        }
    }

    /// <summary>
    /// Holds the bomb distance and timer copied from an NPC during layout, so ActiveObject can
    /// restore them on the pooled NPC.
    /// </summary>
    class EnemyKeyInfo
    {
        public float bombManBombCountDistance;
        public float bombManTimer;

        public EnemyKeyInfo(float bombCountDistance, float bombTimer)
        {
            bombManBombCountDistance = bombCountDistance;
            bombManTimer = bombTimer;
        }
    }
}

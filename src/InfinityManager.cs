/*
 * Runs an infinity dungeon run as a singleton. Init loads six pattern prefabs for each of the map,
 * flow, monster and two barricade layers, records where each map ends, summons the first wave and
 * starts the count-up coroutine. Update watches the active map; once it has scrolled far enough
 * left, it places the next pattern's map and flow. When that map is in place, Update hides the old
 * one, summons the next wave and grants bonus time. A countdown driven by named coroutines shares
 * timeWatch, timePlusQueue and isTimeOut; reaching zero deals the player's full health as damage.
 * StartTimeWatch begins the countdown after Init, and Reset restarts it at 30 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public sealed class InfinityManager : UnitySingleton<InfinityManager>
{
    /// <summary>
    /// Saved the first time the timer drops below ten and the single digit is shifted. Vector3.zero
    /// means nothing has been saved yet, so no position is restored before then.
    /// </summary>
    Vector3 infinityText1OriginalPos = Vector3.zero;
    #region Private Fields

    /// <summary>
    /// True from the moment a map reaches its end point until the next map reaches
    /// -nextMapBaseSummonPosX. It keeps Update from starting a second transition in between.
    /// </summary>
    private bool isMapEndPointIn = false;

    /// <summary>
    /// While true, Update does nothing. It is set while the countdown is paused for a time bonus,
    /// when the player dies, and when time runs out.
    /// </summary>
    private bool isTimeOut = false;

    /// <summary>
    /// Lets TimeDownEvent drain the timer only once after the player dies.
    /// </summary>
    private bool isTimeEventStates = false;

    /// <summary>
    /// True while the timer shows one digit shifted left. TimerTextFlush uses it to bring back the
    /// second digit when time climbs to ten or more.
    /// </summary>
    private bool isLast10SecondPosition = false;

    /// <summary>
    /// Each list holds the instantiated objects of one layer, in the order of the pattern slots
    /// they were loaded for.
    /// </summary>
    private List<Transform> infinityMapList                     = new List<Transform>();
    private List<Transform> infinityMapFlowList                 = new List<Transform>();
    private List<Transform> infinityMonsterList                 = new List<Transform>();
    private List<Transform> infinityBarricadeMoveList           = new List<Transform>();
    /// <summary>
    /// Six pattern slots: slot 0 is the opening pattern, and slots 1 to 5 hold values chosen in
    /// Init. currentMapCount picks the slot in use.
    /// </summary>
    private List<Transform> infinityBarricadeNotMoveList        = new List<Transform>();        private List<int>       infinityPatternIndex                = new List<int>();      public int GETCurrentChapter
    {
        get { return currentChapter; }
    }

    public List<Transform> GETFixedBarricadeNotMoveList
    {
        get { return infinityBarricadeNotMoveList; }
    }
    public List<int> GETInfinityPatternIndex
    {
        get
        {
            if (null == infinityPatternIndex)
            {
                infinityPatternIndex = new List<int>();
            }

            return infinityPatternIndex;
        }
    }

    /// <summary>
    /// One trigger x per entry of infinityMapList, filled in Init. Update compares each map's x
    /// against the negated value.
    /// </summary>
    List<float>     mapEndPositionX                     = new List<float>();    public List<float> GETInfinityMapEndPositionX
    {
        get
        {
            if (null == mapEndPositionX)
            {
                mapEndPositionX = new List<float>();
            }

            return mapEndPositionX;
        }
    }

    /// <summary>
    /// Slot in infinityPatternIndex of the next pattern to place; PatternCounterConfirm advances
    /// it.
    /// </summary>
    private int currentMapCount                         = 0;

    /// <summary>
    /// preMapIndex is the map being left behind; nextMapIndex is the list index found by the latest
    /// FindObjectInTargetList call.
    /// </summary>
    private int preMapIndex                             = 0;
    private int nextMapIndex                            = 0;

    /// <summary>
    /// Maps are placed at x = 10 + 5 = 15, and flow objects at 7.45 + 10 + 5 = 22.45.
    /// </summary>
    private float mapBasePosX                           = 7.45f;
    private float maxBetweenDistance                    = 10.0f;

    /// <summary>
    /// A map transition ends once the new map's x is at or below -7.45.
    /// </summary>
    private float nextMapBaseSummonPosX                 = 7.45f;
    private float nextMapSummonDistance                 = 5.0f;

    /// <summary>
    /// True until the first WavePanelShow, which then uses the first entry of the bonus time table.
    /// </summary>
    private bool isOnlyOnceInit                         = true;

    private int currentChapter                          = 0;

    private int selectProb                              = 0;
    /// <summary>
    /// Seconds shown on the timer; TimePlus caps it at 99.
    /// </summary>
    private int timeWatch                               = 0;

    /// <summary>
    /// Target timer values waiting for TimeUpEvent to count up to.
    /// </summary>
    public Queue<int> timePlusQueue                     = new Queue<int>();

    /// <summary>
    /// Whole seconds of play, counted once a second by the PlayTime invoke while it runs.
    /// </summary>
    private int playTime                                = 0;public int GETPlayTime
    {
        get { return playTime; }
    }
    #endregion

    protected override void AwakeInit()
    {
        base.AwakeInit();
        // The timer starts at 30 seconds before any bonus is added.
        timeWatch = 30;
    }

    protected override void Init()
    {
        base.Init();
        isTimeOut = false;
        isTimeEventStates = false;
        isLast10SecondPosition = false;
        selectProb              = DataManager.instance.GETSelectProb;

        string infinityPath = string.Empty;
        // A stored infinity map set of 0 means none was chosen, so the general selection is used.
        // The choice in effect is copied to InGamePlayManager either way.
        if (DataManager.instance.GETInfinitySelectProb == 0)
        {
            InGamePlayManager.instance.GETCurrentInfinitySelectProb = selectProb;

            infinityPath            = TK2DResourcesPath.InfinityMapPath + selectProb + "/" + "MapInfo" + "/";
        }
        else
        {
            InGamePlayManager.instance.GETCurrentInfinitySelectProb = DataManager.instance.GETInfinitySelectProb;

            infinityPath = TK2DResourcesPath.InfinityMapPath + InGamePlayManager.instance.GETCurrentInfinitySelectProb + "/" + "MapInfo" + "/";
        }

        // ObjectSetting fills {0} with a pattern slot value; for example, value 3 gives
        // InfinityStage1_3_FieldInfo.
        string mapPath          = infinityPath + "Field/InfinityStage1_{0}_FieldInfo";
        string monsterPath      = infinityPath + "Monster/InfinityStage1_{0}_MonsterInfo";
        string MoveBarricadePath = infinityPath + "Barricade/Move/InfinityStage1_{0}_BarricadeInfo2";
        string NotMoveBarricadePath = infinityPath + "Barricade/NotMove/InfinityStage1_{0}_BarricadeInfo1";
        string mapFlowPath      = infinityPath + "Flow/InfinityStage1_{0}_FieldFlowInfo";
        // The background always follows selectProb, even when a separate infinity map set was
        // chosen.
        string meshPath         = TK2DResourcesPath.BackGroundPath + "BackGround" + selectProb + "_1";

        UnitySingleton<ResourceManager>.instance.LoadPrefap(
            meshPath,
            null,
            Vector3.zero,
            Vector3.zero);

        infinityPatternIndex = new List<int>();
        infinityPatternIndex.Clear();
        // Slot 0 is always pattern 0. The other five slots take a value from
        // MathHelper.GetProbability over the pairs (1,2) through (9,10). This list must be filled
        // before ObjectSetting, which reads all six slots.
        infinityPatternIndex.Add(0);
        infinityPatternIndex.Add(MathHelper.GetProbability(1, 2));
        infinityPatternIndex.Add(MathHelper.GetProbability(3, 4));
        infinityPatternIndex.Add(MathHelper.GetProbability(5, 6));
        infinityPatternIndex.Add(MathHelper.GetProbability(7, 8));
        infinityPatternIndex.Add(MathHelper.GetProbability(9, 10));

        // All five layers are loaded from the same slots in the same order, so index i means the
        // same pattern in each list when every load succeeds.
        ObjectSetting(mapPath,          ref infinityMapList);
        ObjectSetting(mapFlowPath,      ref infinityMapFlowList);
        ObjectSetting(monsterPath,      ref infinityMonsterList);
        ObjectSetting(MoveBarricadePath,      ref infinityBarricadeMoveList, true);
        ObjectSetting(NotMoveBarricadePath,      ref infinityBarricadeNotMoveList, true);

       
        if (null == mapEndPositionX)
        {
            mapEndPositionX = new List<float>();
        }
        mapEndPositionX.Clear();
        // For each map, the largest batched sprite x is its right edge, and subtracting
        // maxBetweenDistance gives the trigger. For example, a rightmost sprite at 42 gives 32, so
        // Update switches maps once that map's x reaches -32.
        for (int i = 0; i < infinityMapList.Count; ++i)
        {
            List<float> batchedBoundCenterList = new List<float>();
            batchedBoundCenterList.Clear();
            if (null != infinityMapList[i])
            {
                tk2dBatchedSprite[] batchedSprites = infinityMapList[i].GetComponent<tk2dStaticSpriteBatcher>().batchedSprites;
                for (int j = 0; j < batchedSprites.Length; ++j)
                {
                    batchedBoundCenterList.Add(batchedSprites[j].position.x);
                }

                batchedBoundCenterList.Sort();
                GETInfinityMapEndPositionX.Add( batchedBoundCenterList[batchedBoundCenterList.Count - 1]);
            }
        }
        for (int i = 0; i < GETInfinityMapEndPositionX.Count; ++i)
        {
            GETInfinityMapEndPositionX[i] = GETInfinityMapEndPositionX[i] - maxBetweenDistance;
        }

        // Resetting both here means the first SummonFromChangeWave works on chapter 1 and slot 0,
        // then moves currentMapCount to 1.
        currentMapCount = 0;
        currentChapter = 0;

        #region 장애물 비활성 - 첫 스폰 포인트를 기반으로 활성
        SummonFromChangeWave();
        #endregion

        // Forces a collection and frees unreferenced assets after the bulk loads.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        // Started by name so Reset can stop it; StopCoroutine(string) only stops coroutines that
        // were started with a string.
        StartCoroutine("TimeUpEvent");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Loads the six assets for path, one per pattern slot, and instantiates each through
    /// ResourceManager. The transforms replace the old contents of targetList. Map, flow and
    /// monster objects stay active only when the asset name contains 1_0, the opening pattern.
    /// Barricades all start inactive and are switched on when a wave summons them.
    /// </summary>
    void ObjectSetting(string path, ref List<Transform> targetList, bool isBarricade = false)
    {
        Object[] loadedObj = new Object[6];
        for(int i = 0; i < loadedObj.Length; ++i)
        {
            loadedObj[i] = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<GameObject>(
                            string.Format(path, GETInfinityPatternIndex[i]),
                            null,
                            Vector3.zero,
                            Vector3.zero);
        }
        if (null != loadedObj)
        {
            if (null == targetList)
            {
                targetList = new List<Transform>();
            }
            // Clearing first lets Init run again without doubling the lists.
            targetList.Clear();

            for (int i = 0; i < loadedObj.Length; ++i)
            {
                GameObject loadedPrefabGo = UnitySingleton<ResourceManager>.instance.LoadPrefap(
                    loadedObj[i],
                    null,
                    Vector3.zero,
                    Vector3.zero);

                if (loadedPrefabGo)
                {
                    targetList.Add(loadedPrefabGo.transform);
                    if (!isBarricade)
                    {
                        if (!loadedObj[i].name.Contains("1_0"))
                            targetList[i].gameObject.SetActive(false);
                        else
                            targetList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        targetList[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    // A failed instantiate is logged and skipped, so the list then holds fewer
                    // than six entries.
                    Debug.LogError("loadedPrefabGo is null");
                }
            }
        }

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Cycles the slot through 1, 2, 3, 4, 5, 1 and so on, so slot 0 is used only for the first
    /// wave. For example, 5 becomes 1 and 2 becomes 3.
    /// </summary>
    private void PatternCounterConfirm()
    {
        if (currentMapCount >= 5)
        {
            currentMapCount = 1;
        }
        else
        {
            ++currentMapCount;
        }        
    }

    /// <summary>
    /// Finds the first object whose name contains 1_ followed by the current slot's pattern value,
    /// and writes its index to nextMapIndex for Update and SummonBarricade. If nothing matches,
    /// target and nextMapIndex keep their previous values, and errors are only logged.
    /// </summary>
    void FindObjectInTargetList(ref Transform target, ref List<Transform> targetList)
    {
        try
        {
            for (int i = 0; i < targetList.Count; ++i)
            {
                if (targetList[i].name.Contains("1_" + GETInfinityPatternIndex[currentMapCount]))
                {
                    nextMapIndex = i;
                    target = targetList[i];
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    private Transform MapLoad()
    {
        Transform target = null;
        try
        {
            FindObjectInTargetList(ref target, ref infinityMapList);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
        if (target != null)
        {
            // Places the map at x = 10 + 5 = 15 and keeps its own height.
            target.position = Vector3.right * (maxBetweenDistance + nextMapSummonDistance) + Vector3.up * target.position.y;
            target.gameObject.SetActive(true);
        }
        return target;
    }

    private Transform FlowMapLoad()
    {
        Transform target = null;
        
        FindObjectInTargetList(ref target, ref infinityMapFlowList);

        if (target != null)
        {
            // Every child is switched back on before the flow object is shown, so a reused pattern
            // starts with all its children active.
            if (target.childCount > 0)
            {
                for (int i = 0; i < target.childCount; i++)
                {
                    if (target.GetChild(i).gameObject != null)
                    {
                        target.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
            // x = 7.45 + 10 + 5 = 22.45, with the object's own height kept.
            target.position = Vector3.right * (mapBasePosX + maxBetweenDistance + nextMapSummonDistance) + Vector3.up * target.position.y;
            target.gameObject.SetActive(true);
        }
        return target;
    }

    private Transform MonsterLoad()
    {
        System.GC.Collect();
        // Collects garbage and unloads unused assets before each lookup, as the barricade loaders
        // also do.
        Resources.UnloadUnusedAssets();

        Transform target = null;

        FindObjectInTargetList(ref target, ref infinityMonsterList);

        // Returned without being activated; MonsterMananger.SummonMonster receives it.
        return target;
    }
    private Transform MoveBarricadeLoad()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        Transform target = null;

        FindObjectInTargetList(ref target, ref infinityBarricadeMoveList);

        // Switched on here because ObjectSetting leaves every barricade inactive.
        target.gameObject.SetActive(true);
        return target;
    }
    private Transform NotMoveBarricadeLoad()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        Transform target = null;
        try
        {
            FindObjectInTargetList(ref target, ref infinityBarricadeNotMoveList);
            target.gameObject.SetActive(true);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

        return target;
    }
    /// <summary>
    /// Builds the next wave. It raises the chapter, summons the monsters for the current slot and
    /// sets their stats for that chapter, and places both barricade layers. It then advances the
    /// slot so the next MapLoad picks the following pattern.
    /// </summary>
    private void SummonFromChangeWave()
    {
        if (currentChapter >= 10)   //무한 던전의 트랙이 10개 밖에 없기 때문에 임의로 추가가되더라도 10챕터에서 멈추도록함
        {
            currentChapter = 10;
        }
        else
        {
            ++currentChapter;
        }
        UnitySingleton<MonsterMananger>.instance.SummonMonster(MonsterLoad(), true);
        
        try
        {
            if (UnitySingleton<MonsterMananger>.instance.transform)
            {
                // Every child currently under MonsterMananger gets the stats for the new chapter.
                for (int childCount = 0; childCount < UnitySingleton<MonsterMananger>.instance.transform.childCount; childCount++)
                {
                    UnitySingleton<MonsterMananger>.instance.transform.GetChild(childCount).gameObject.GetComponent<NPCStatInfo>().InfinityStatInit(currentChapter);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

        Transform moveBarricadeInfo =   MoveBarricadeLoad();
        Transform notMoveBarricadeInfo = NotMoveBarricadeLoad();
        // At this point nextMapIndex comes from the not-moving barricade search, the last lookup
        // made.
        UnitySingleton<BarricadeManager>.instance.SummonBarricade(moveBarricadeInfo, notMoveBarricadeInfo, nextMapIndex, true);
        PatternCounterConfirm();
    }

    /// <summary>
    /// Draws timeWatch with sprites named timernum_, then the optional prefix, then a digit. At ten
    /// or more both digits show, so 23 gives timernum_2 and timernum_3. Below ten the second digit
    /// is hidden and the first is moved once to x = -310; for example, 4 with the re_ prefix gives
    /// timernum_re_4.
    /// </summary>
    private void TimerTextFlush(string last5Second = "")
    {
        if (InGamePlayManager.instance.GETMainGamePanel != null)
        {
            string temp = timeWatch.ToString();
            InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_1.spriteName = "timernum_" + last5Second + temp[0];

            if (timeWatch < 10)
            {
                InGamePlayManager.instance.GETMainGamePanel.InfinityTimeTextEvent(true);
                InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_2.gameObject.SetActive(false);
                if (!isLast10SecondPosition)
                {
                    isLast10SecondPosition = true;
                    infinityText1OriginalPos = InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_1.transform.localPosition;
                    InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_1.transform.localPosition = Vector3.right * (-310.0f) + Vector3.up * InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_1.transform.localPosition.y;
                }
            }
            else
            {
                InGamePlayManager.instance.GETMainGamePanel.InfinityTimeTextEvent(false);
                // Puts the first digit back at its saved position once time is back to two digits.
                if (infinityText1OriginalPos != Vector3.zero)
                {
                    InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_1.transform.localPosition = infinityText1OriginalPos;
                }

                if (InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_2.gameObject.activeSelf)
                    InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_2.spriteName = "timernum_" + last5Second + temp[1];
                else if (isLast10SecondPosition)
                {
                    InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_2.gameObject.SetActive(true);
                    InGamePlayManager.instance.GETMainGamePanel.infinityTimeText_2.spriteName = "timernum_" + last5Second + temp[1];                    
                }
                isLast10SecondPosition = false;
            }            
        }
    }
    /// <summary>
    /// Pauses the countdown, adds plusSec capped at 99, and queues the new total for TimeUpEvent.
    /// TimeUpEvent restarts the countdown once the shown value reaches it; for example, 95 plus 8
    /// gives 103, stored as 99. The pause also sets isTimeOut, so Update skips map changes until
    /// TimeUpEvent calls ResetTimeWatch.
    /// </summary>
    public void TimePlus(bool isTimePlusEvent, int plusSec)
    {
        StopTimeWatch();
        timeWatch += plusSec;

        if (timeWatch > 99)
        {
            timeWatch = 99;
        }
        
        timePlusQueue.Enqueue(timeWatch);

        if (isTimePlusEvent)
        {
            // 네트워크 오는 시간이있어 이펙트 먼저 출력
            InGamePlayManager.instance.GetPlayer.InfinityAddTime(plusSec);
        }
        
        // At five seconds or less the re_ sprite set is used, here and in every other countdown
        // step.
        if(timeWatch <= 5)
        {
            TimerTextFlush("re_");
        }
        else
        {
            TimerTextFlush();
        }
    }
    /// <summary>
    /// Subtracts without pausing the countdown and without a lower bound; TimeOut reacts once the
    /// value is at or below 0.
    /// </summary>
    public void TimeMinus(int minusSec)
    {
        timeWatch -= minusSec;
        InGamePlayManager.instance.GetPlayer.InfinityMinusTime(minusSec);
        if (timeWatch <= 5)
        {
            TimerTextFlush("re_");
        }
        else
        {
            TimerTextFlush();
        }
    }

    /// <summary>
    /// Call after Init. The coroutines are started by name so StopTimeWatch and Reset can stop
    /// them, and PlayTime first fires after one second, then every second.
    /// </summary>
    public void StartTimeWatch()
    {
        InGamePlayManager.instance.GETMainGamePanel.infinityTimeRoot.SetActive(true);
        TimerTextFlush();

        StartCoroutine("InfinityTimeWatch");
        StartCoroutine("TimeDownEvent");
        StartCoroutine("TimeOut");
        InvokeRepeating("PlayTime", 1f, 1f);
    }

    /// <summary>
    /// Restarts the timer at 30: timeWatch goes to 0, and TimePlus(true, 30) queues 30 and plays
    /// the add effect. The flags are cleared afterwards because TimePlus had set isTimeOut. Every
    /// timer coroutine and the PlayTime invoke are stopped before restarting, so none runs twice.
    /// </summary>
    public void Reset()
    {
        InGamePlayManager.instance.GETMainGamePanel.infinityTimeRoot.SetActive(true);
        timePlusQueue.Clear();
        timeWatch = 0;
        TimePlus(true, 30);

        isTimeOut = false;
        isTimeEventStates = false;
        isLast10SecondPosition = false;
        StopCoroutine("TimeUpEvent");
        StartCoroutine("TimeUpEvent");
        StopCoroutine("InfinityTimeWatch");
        StartCoroutine("InfinityTimeWatch");
        StopCoroutine("TimeDownEvent");
        StartCoroutine("TimeDownEvent");
        StopCoroutine("TimeOut");
        StartCoroutine("TimeOut");
        CancelInvoke("PlayTime");
        InvokeRepeating("PlayTime", 1f, 1f);
    }

    private void PlayTime()
    {
        ++playTime;
    }

    /// <summary>
    /// Stops the countdown and sets isTimeOut; ResetTimeWatch undoes both.
    /// </summary>
    private void StopTimeWatch()
    {
        this.StopCoroutine("InfinityTimeWatch");
        this.StopCoroutine("TimeDownEvent");
        isTimeOut = true;
    }

    private void ResetTimeWatch()
    {
        StartCoroutine("InfinityTimeWatch");
        StartCoroutine("TimeDownEvent");
        isTimeOut = false;
    }


    /// <summary>
    /// Polls the queue every frame. For each queued target it raises timeWatch by one per frame
    /// until it reaches the target, then restarts the countdown. If the player is dead while a
    /// target is waiting, it hands over to TimeDownEvent and ends, leaving the queue as it is.
    /// </summary>
    IEnumerator TimeUpEvent()
    {
        while (true)
        {
            if (null != timePlusQueue && timePlusQueue.Count > 0)
            {
                if (!InGamePlayManager.instance.GetPlayer.DieConfirm())
                {
                    int addTime = timePlusQueue.Dequeue();
                    while (timeWatch < addTime)
                    {
                        ++timeWatch;

                        if (timeWatch <= 5)
                        {
                            TimerTextFlush("re_");
                        }
                        else
                        {
                            TimerTextFlush();
                        }
                        
                        yield return null;
                    }
                    this.ResetTimeWatch();
                }
                else
                {
                    StartCoroutine("TimeDownEvent");
                    yield break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Each run waits one frame; if the player is not dead, it starts a new copy of itself, so the
    /// death state is checked every frame. On death it stops the countdown, drains timeWatch to 0
    /// one step per frame, stops the play-time counter and ends. isTimeEventStates limits the drain
    /// to a single pass.
    /// </summary>
    IEnumerator TimeDownEvent()
    {
        yield return null;
        if(null != InGamePlayManager.instance.GetPlayer && InGamePlayManager.instance.GetPlayer.DieConfirm())
        {
            if (!isTimeEventStates)
            {
                isTimeOut = true;
                isTimeEventStates = true;
                this.StopCoroutine("InfinityTimeWatch");
                while (timeWatch > 0)
                {
                    --timeWatch;
                    if (timeWatch <= 5)
                    {
                        TimerTextFlush("re_");
                    }
                    else
                    {
                        TimerTextFlush();
                    }                    
                    yield return null;
                }
                timeWatch = 0;

                if (timeWatch <= 5)
                {
                    TimerTextFlush("re_");
                }
                else
                {
                    TimerTextFlush();
                }
            }

            this.StopCoroutine("TimeDownEvent");
            CancelInvoke("PlayTime");
            yield break;
        }
        else
        {
            StartCoroutine("TimeDownEvent");
        }
    }

    /// <summary>
    /// Counts down one second per run: it waits a second, holds while a super attack is active,
    /// then decrements and starts a new copy of itself. It stops at 0, and on player death it also
    /// sets isTimeOut.
    /// </summary>
    IEnumerator InfinityTimeWatch()
    {
        yield return new WaitForSeconds(1.0f);
        while(InGamePlayManager.instance.GETIsSuperAttackState)
        {
            yield return null;
        }
        if (!InGamePlayManager.instance.GetPlayer.DieConfirm())
        {
            if (timeWatch > 0)
            {
                --timeWatch;
                if (timeWatch <= 5)
                {
                    TimerTextFlush("re_");
                }
                else
                {
                    TimerTextFlush();
                }                
                StartCoroutine("InfinityTimeWatch");
            }
            else
            {
                StopCoroutine("InfinityTimeWatch");
                yield break;
            }
        }
        else
        {
            isTimeOut = true;
            StopCoroutine("InfinityTimeWatch");
            yield break;
        }
    }

    /// <summary>
    /// Checks every frame. When timeWatch is 0 or less, it sets isTimeOut and sends TakeDamaged
    /// with the player's full health, after clearing isDamagedSwitch, then ends. A missing player
    /// or missing player info only ends the coroutine.
    /// </summary>
    IEnumerator TimeOut()
    {
        while (true)
        {
            if (timeWatch <= 0)
            {
                isTimeOut = true;
                PCStatInfo playerInfo = InGamePlayManager.instance.GetPlayerInfo;
                if (playerInfo)
                {
                    PCBehavior player = InGamePlayManager.instance.GetPlayer;
                    if (player)
                    {
                        player.isDamagedSwitch = false;
                        playerInfo.SendMessage("TakeDamaged", playerInfo.GetHealth, SendMessageOptions.DontRequireReceiver);
                    }
                }
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows the wave panel and grants bonus time. The first call uses entry 0 of the bonus time
    /// table; later calls use the entry for the pattern value in the already advanced slot. Any
    /// error, such as an index past the table's end, falls back to 8 seconds.
    /// </summary>
    private void WavePanelShow()
    {
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.WAVE_PANEL,false);
        try
        {
            if (isOnlyOnceInit)
            {
                isOnlyOnceInit = false;
                TimePlus(true, DataManager.instance.GETInfinityBonusTimeTable[0]);
            }
            else
            {
                TimePlus(true, DataManager.instance.GETInfinityBonusTimeTable[GETInfinityPatternIndex[currentMapCount]]);
            }
        }
        catch
        {
            TimePlus(true, 8);
        }
    }

    /// <summary>
    /// Does nothing while isTimeOut is set. For each active map, once its x reaches the negated end
    /// position, the next pattern's map and flow are placed and the wave count rises. While that
    /// transition is open, once the map at nextMapIndex is at or below -7.45, the old map and flow
    /// are hidden, the next wave is summoned and bonus time is given.
    /// </summary>
    void Update()
    {
        if (true == isTimeOut)
        {
            return;
        }
        
        if (infinityMapList != null && infinityMapList.Count > 0)
        {
            for (int mapCount = 0; mapCount < infinityMapList.Count; ++mapCount)
            {
                if(infinityMapList[mapCount].gameObject.activeSelf)
                {
                    // For example, with an end position of 32 the switch starts once the map's x
                    // is -32 or less. isMapEndPointIn stops this from firing again during the
                    // transition.
                    if ((infinityMapList[mapCount].position.x <= -this.GETInfinityMapEndPositionX[mapCount]) && (isMapEndPointIn == false))
                    {
                        preMapIndex = mapCount;
                        isMapEndPointIn = true;
                        ++InGamePlayManager.instance.GETCurrentInfinityWaveCount;
                        MapLoad();
                        FlowMapLoad();                        
                    }

                    if (isMapEndPointIn == true)
                    {
                        // nextMapIndex here was last set by FlowMapLoad's lookup and stays the
                        // same until SummonFromChangeWave searches again.
                        if ((infinityMapList[nextMapIndex].transform.position.x <= -nextMapBaseSummonPosX))
                        {
                            isMapEndPointIn = false;
                            infinityMapList[preMapIndex].gameObject.SetActive(false);
                            if (infinityMapFlowList.Count > 0)
                            {
                                infinityMapFlowList[preMapIndex].gameObject.SetActive(false);
                            }
                            SummonFromChangeWave();
                            WavePanelShow();
                            
                        }
                    }
                }
            }
        }
    }   
}

/*
 * Drives a boss that, on each turn of the base class's state machine, picks one of three attacks
 * from a weighted, shuffled table. The attacks are a stream of pooled minion NPCs thrown out, a
 * ground-pound that hurts the player only when grounded, and a leap into the sky followed by a
 * dash and a descent. Attack animations report back through frame-event triggers (event value 10)
 * and completion callbacks. The summon and ground-pound end by calling SetRevertStartPos, and the
 * dash ends through DashAttackEnd. The minion pool is shared by the throw coroutine, which reuses
 * inactive entries, by Update, which deactivates those past x = -3, and by DieEventStart, which
 * damages the still-active ones.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;
using System.Collections.Generic;

public class ManduKingBehavior : BossBehavior
{
   
    #region 만두왕 공격별 설정
    /// <summary>
    /// RandomPatternTableSetup uses these as entry counts, not true percentages: each is how many
    /// times its attack index goes into the pattern table. With 2, 1 and 1, the summon takes two of
    /// every four slots, and a value of 0 removes that attack.
    /// </summary>
    public int attack1Percentage;
    public int attack2Percentage;
    public int attack3Percentage;
    #endregion

    #region 만두왕_소환공격
    public Vector2 summonManduPos;
    public int summonManduCount;
    public float summonManduBetweenWaitTime;
    public float leftVelocityMin;
    public float leftVelocityMax;
    public float upVelocityMin;
    public float upVelocityMax;
    /// <summary>
    /// Holds every minion this boss has loaded. Entries are never removed; Update only switches
    /// them inactive, and ManduThrowSummoned reuses them when the name matches the chosen kind.
    /// </summary>
    private List<GameObject> manduPoolList = new List<GameObject>();
    /// <summary>
    /// Each entry serves both as the prefab name appended to the load path and as the name compared
    /// against pooled objects.
    /// </summary>
    private string[] kindOfMandu = { "ManduYellow", "ManduRed", "ManduBlue", "ManduNormal", "ManduGiant" };
    #endregion

    #region 만두왕_지진공격
    #endregion

    #region 만두왕_돌진공격
    /// <summary>
    /// Ground height recorded when the leap starts. The descent and the counterattack reposition
    /// both return to it, and it stays 0 until the first leap.
    /// </summary>
    private float dashAttackBaseYPos = 0;
    public float superJumpEndXPos;    
    #endregion

    protected override void LateInit()
    {
        base.LateInit();

        if (manduPoolList == null)
        {
            manduPoolList = new List<GameObject>();
            manduPoolList.Clear();
        }
        // Registers summon stats for every kind up front, before any throw calls
        // SetGuerrillaSummonStat on a spawned object.
        InitSummonNPC();
        isUseStateMachineGame = true;
        // Gravity starts on. The leap switches it off, and the dash end, the counterattack and
        // death switch it back on.
        rigidbody2D.gravityScale = 1f;
    }

    // state 초기화
    protected override void InitFsm()
    {
        base.InitFsm();

        #region manduking skill character machine setup
        FSM.AddState(CharacterState.STATE_MANDUKING_SUMMON_BEGIN, RootCharacterState(gameObject.AddComponent<ManduKingSummonBeginAttackState>()));
        FSM.AddState(CharacterState.STATE_MANDUKING_SUMMON_END, RootCharacterState(gameObject.AddComponent<ManduKingSummonEndAttackState>()));
        FSM.AddState(CharacterState.STATE_MANDUKING_EARTHQUAKE, RootCharacterState(gameObject.AddComponent<ManduKingEarthQuakeAttackState>()));
        #endregion

        #region mandu king player addstate setup
        // The three states and the three actions are appended in the same order, then both lists
        // go to RegisterState together.
        playerStates.Add(CharacterState.STATE_MANDUKING_SUMMON_BEGIN);
        playerStates.Add(CharacterState.STATE_MANDUKING_SUMMON_END);
        playerStates.Add(CharacterState.STATE_MANDUKING_EARTHQUAKE);
        playerActions.Add(CharacterAction.ACTION_MANDUKING_SUMMON_BEGIN);
        playerActions.Add(CharacterAction.ACTION_MANDUKING_SUMMON_END);
        playerActions.Add(CharacterAction.ACTION_MANDUKING_EARTHQUAKE);
        RegisterState(playerStates.ToArray(), playerActions.ToArray());
        #endregion

        FSM.Enable(CharacterState.STATE_BOSS_REVERT);//Enter Only Once
    }
    protected override void WarningPanelEndEvent()
    {
        // While the player is dead, polls WaitWarningPanelCallBack every 0.01 s. Any earlier
        // repeat is cancelled first, so only one poll runs at a time.
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == true)
        {
            if (IsInvoking("WaitWarningPanelCallBack"))
            {
                CancelInvoke("WaitWarningPanelCallBack");
            }
            InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        }
        else
        {
            SetRevertStartPos(0, 1f, true);
        }
    }
    // 캐릭터가 죽으면 다시 무대로 돌아가 준비하는 상태
    public override void WaitWarningPanelCallBack()
    {
        // Stops its own polling once the player is alive, and only then starts the return.
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
        {
            CancelInvoke("WaitWarningPanelCallBack");

            SetRevertStartPos(0, 1f, true);
        }
    }
    // manduking revert or deactive
    protected override void RevertCompleteInScene()
    {
        base.RevertCompleteInScene();
        // Clears the shared boss-damaged flag after every return, so the next turn begins without
        // it.
        UnitySingleton<InGamePlayManager>.instance.GETIsBossDamagedConfirm = false;
    }
    // index table 생성. 
    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();
        // Example: weights 2, 1 and 1 build [0, 0, 1, 2] before mixing.
        for (int i = 0; i < attack1Percentage; i++)
        {
            GETPatternList.Add(0);
        }
        for (int i = 0; i < attack2Percentage; i++)
        {
            GETPatternList.Add(1);
        }
        for (int i = 0; i < attack3Percentage; i++)
        {
            GETPatternList.Add(2);
        }

        // PatternTableMixed empties GETPatternList and returns the mixed order, so after AddRange
        // the list holds only the mixed entries.
        GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();
        // Reads the table entry at patternCounter and sets the attack index to match it. Any value
        // other than 1 or 2 falls back to the summon.
        switch (GETPatternList[patternCounter])
        {
            case 0: GETCurrentBossAttackIndex = 0; SummonAttack(); break;
            case 1: GETCurrentBossAttackIndex = 1; EarthQuakeAttack(); break;
            case 2: GETCurrentBossAttackIndex = 2; DashAttackBegin(); break;
            default: GETCurrentBossAttackIndex = 0; SummonAttack(); break;
        }

    }

    #region 소환 공격
    void SummonAttack()
    {
        SummonAttackBegin();
    }
    void SummonAttackBegin()
    {
        Action(CharacterAction.ACTION_MANDUKING_SUMMON_BEGIN, null, SummonAttackBeginTrigger);
    }
    void SummonAttackBeginTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Only the frame tagged with event value 10 releases the throw. Stopping the coroutine by
        // name first means a repeated event restarts the throw instead of running two at once.
        if (arg2.frames[arg3].eventInt == 10)
        {
            StopCoroutine("ManduThrowSummoned");
            StartCoroutine("ManduThrowSummoned");
        }
    }
    IEnumerator ManduThrowSummoned()
    {
        // Waits one frame before the first throw. If summonManduCount is 0, the loop is skipped
        // and the summon ends right after that frame.
        yield return null;
        int startSummonCount = 0;
        while (startSummonCount < summonManduCount)
        {
            int manduKindIndex = MathHelper.GetProbability(0, kindOfMandu.Length - 1);
            string summonPath = TK2DResourcesPath.GuerrillaCharacterNpcForStagesPath + kindOfMandu[manduKindIndex];

            Debug.Log("summonPath is = " + summonPath);
            bool isTakeNpcInPool = false;
            GameObject child = null;
            // Linear search for an inactive pooled object with the chosen kind's name; the first
            // match is reused.
            for (int i = 0; i < manduPoolList.Count; i++)
            {
                if (manduPoolList[i].name == kindOfMandu[manduKindIndex] && manduPoolList[i].activeSelf == false)
                {
                    child = manduPoolList[i];
                    isTakeNpcInPool = true;
                    break;
                }
            }
            if (isTakeNpcInPool == false)
            {
                // With no reusable match, a new object is loaded at the boss's position under the
                // NPC group and kept in the pool for later throws.
                child = UnitySingleton<ResourceManager>.instance.LoadPrefap(summonPath, Singleton<Groups>.instance.GETNPCGroup, transform.position, new Vector3());

                manduPoolList.Add(child);
            }
            if (child != null)
            {
                NPCBehavior childBehavior = child.GetComponent<NPCBehavior>();

                childBehavior.isUseComboCount = false;
                UnitySingleton<MonsterMananger>.instance.SetGuerrillaSummonStat(child.GetComponent<NPCBehavior>());

                tk2dSprite summonNpcSprite = child.GetComponent<tk2dSprite>();
                if (summonNpcSprite != null)
                {
                    // Draws the minion one layer above the boss sprite.
                    summonNpcSprite.SortingOrder = GETSprite.SortingOrder + 1;
                }
               
                // Places the minion at summonManduPos with z = 0 before enabling it, replacing its
                // spawn or last-used position.
                child.transform.position = (Vector3.right * summonManduPos.x + Vector3.up * summonManduPos.y);

                child.gameObject.SetActive(true);

                // Both velocity ranges are halved before being passed on, so leftVelocityMin 4 and
                // leftVelocityMax 8 become 2 and 4. The horizontal part points left and the
                // vertical part points up.
                child.rigidbody2D.velocity = (Vector3.left * MathHelper.GetProbability(leftVelocityMin*0.5f,leftVelocityMax*0.5f) + Vector3.up * MathHelper.GetProbability(upVelocityMin*0.5f,upVelocityMax*0.5f));
            }
           
            startSummonCount++;
            // The wait also follows the last throw, so the end animation starts
            // summonManduBetweenWaitTime after it.
            yield return new WaitForSeconds((summonManduBetweenWaitTime));
        }
        SummonAttackEnd();
    }
    void InitSummonNPC()
    {
        for (int i = 0; i < kindOfMandu.Length; i++)
        {
            UnitySingleton<MonsterMananger>.instance.SetGuerrillaSummonStat("Sumon_" + kindOfMandu[i]);
        }
    }
    void SummonAttackEnd()
    {
        Action(CharacterAction.ACTION_MANDUKING_SUMMON_END, SummonAttackEndComplete);
    }
    void SummonAttackEndTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {

    }
    void SummonAttackEndComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // When the end animation completes, control is handed back through SetRevertStartPos with
        // a first argument of 3.
        SetRevertStartPos(3, 1f, true);
    }

    //smnNPC Complete
    void SummonNPCComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        SetRevertStartPos(summonNPCDelay, summonNPCMoveSpeed, true);
    }
    #endregion

    #region 지진공격
    void EarthQuakeAttack()
    {
        Action(CharacterAction.ACTION_MANDUKING_EARTHQUAKE, EarthQuakeAttackComplete, EarthQuakeAttackTrigger);
    }
    void EarthQuakeAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (arg2.frames[arg3].eventInt == 10)//Earthquake Openfoot On event
        {
            // The ground-pound on event 10 only damages a player who is grounded at that frame, so
            // jumping avoids it. The camera shakes either way.
            if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.isGrounded)
            {
                UnitySingleton<InGamePlayManager>.instance.GetPlayer.TakeDamagedRwap(GETStatInfo.GETAttackDamage());
            }            
            PlayBossCameraShake(CameraShakeType.Vertical);
        }
    }
    void EarthQuakeAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        SetRevertStartPos(2, summonNPCMoveSpeed, true);
    }
    #endregion  

    #region 돌진 공격
    /// <summary>
    /// Empty override, so the base version's work is not done for this boss.
    /// </summary>
    protected override void HaveFastDeActiveLockOn()
    {
        
    }
    protected override void DashBeginAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Shows the shadow effect where the boss stands, then the leap coroutine takes over
        // movement.
        UnitySingleton<EffectManager>.instance.ShowEffect("ManduKing_Shadow", transform.position, 1f);
        StartCoroutine("GoToTheSky");
    }
    IEnumerator GoToTheSky()
    {
        // Gravity is off so that only the coroutine moves the boss during the leap.
        rigidbody2D.gravityScale = 0;
        dashAttackBaseYPos = transform.position.y;
        while (transform.position.y < 10)
        {
            Vector3 begin = transform.position;
            // The target is rebuilt from the current position every frame, so it is never reached.
            // The boss rises along the fixed direction (-3, 15) at 20 units per second, about 0.33
            // units per frame at 60 fps, until y reaches 10.
            Vector3 target = Vector3.right * (transform.position.x - 3f) + Vector3.up * (transform.position.y + 15f);
            Vector3 end = Vector3.MoveTowards(begin, target, 20f * Time.deltaTime);

            transform.position = end;
            yield return null;
        }
        DashAttacking();
        // This loop does not move the boss itself; it only waits until x is 3.05 or below.
        while (transform.position.x > 3.05f)
        {
            yield return null;
        }

        // Descends toward (superJumpEndXPos, dashAttackBaseYPos) and stops once within 0.2 above
        // the recorded ground height. Because the target's y is that height, MoveTowards cannot
        // carry the boss below it.
        while (transform.position.y > dashAttackBaseYPos + 0.2f)
        {
            Vector3 begin = transform.position;
            Vector3 target = Vector3.right * superJumpEndXPos + Vector3.up * dashAttackBaseYPos;
            Vector3 end = Vector3.MoveTowards(begin, target, 20f * Time.deltaTime);

            transform.position = end;
            yield return null;
        }
        // Gravity returns before DashAttackEnd, so the end state starts with normal physics.
        rigidbody2D.gravityScale = 1;
        DashAttackEnd();
    }
    protected override void DashBeginAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
    }

    protected override void DashAttacking()
    {
        base.DashAttacking();
        // After the base dash setup, plays the lock-on marker translation using the lock-on
        // fields.
        UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
    }

    protected override void CustomActionFromDashIngAttack()
    {
    }
    protected override void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        base.DashEndAttackComplete(arg1, arg2);

        // Cancelling first means several completions within 0.05 s produce only one delayed shake.
        CancelInvoke("DelayCameraShake");
        Invoke("DelayCameraShake", 0.05f);
    }
    private void DelayCameraShake()
    {
        PlayBossCameraShake(CameraShakeType.Vertical);
    }
    protected override void SetCounterAttackSuccessAfterPos()
    {
        // Uses the ground height from the latest leap, so the boss reappears at floor level rather
        // than in the air.
        transform.position = Vector3.right * bossCounterAttackShowPosX + Vector3.up * dashAttackBaseYPos;
    }
    protected override bool CounterAttackSuccess()
    {
        // Restores gravity and ends the dash before returning the base result, since the counter
        // can land while the leap has gravity off.
        rigidbody2D.gravityScale = 1;
        DashAttackEnd();
        return base.CounterAttackSuccess();
    }
    #endregion
    protected override void Update()
    {
        base.Update();
        // Deactivating a minion once it passes x = -3 returns it to the pool. No minions are
        // checked once the boss is dead.
        if (DieConfirm()==false && manduPoolList != null && manduPoolList.Count > 0)
        {
            for (int i = 0; i < manduPoolList.Count; i++)
            {
                if (manduPoolList[i].activeSelf == true)
                {
                    if (manduPoolList[i].transform.position.x <= -3f)
                    {
                        manduPoolList[i].SetActive(false);
                    }
                }
            }
        }
    }
    #region Game Manager Method
    protected override void Initialize()
    {
        // Rotation and velocity are reset before the base initialization runs.
        transform.rotation = Quaternion.identity;
        rigidbody2D.velocity = Vector2.zero;
        base.Initialize();
    }
    protected override void DieEventStart()
    {
        // Restores gravity in case death arrives during the leap. It then sends a TakeDamaged call
        // with 100000 to every active pooled minion that has an NPCBehavior.
        rigidbody2D.gravityScale = 1;
        for(int i=0;i<manduPoolList.Count;i++)
        {
            if (manduPoolList[i] != null)
            {
                 NPCBehavior  manduNPCbehavior  = manduPoolList[i].GetComponent<NPCBehavior>();
                if (manduNPCbehavior != null && manduPoolList[i].activeSelf==true)
                {
                    UtilManager.CallFunctionFromTarget(manduNPCbehavior.gameObject, "TakeDamaged", 100000);
                }
            }
        }
        base.DieEventStart();
    }
    #endregion
}

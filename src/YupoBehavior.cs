/*
 * Drives the Yupo boss. It adds six FSM states and builds a weighted pattern table. On each
 * AutoStateMachine call it runs one of four attacks chosen by the current table entry: a breast
 * fire burst, a dash, a volley of energy balls, or a series of thrown energy balls. Each attack is
 * chained through tk2d animation complete and event callbacks and Invoke timers, and it ends by
 * calling SetRevertStartPos to return the boss. Energy balls are tracked in energyBallList and are
 * moved by Update only while isEnergyBallMove is set, and super attacks and death explode and
 * deactivate them.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;

public class YupoBehavior : BossBehavior
{
    const string YUPO_DASH_DOT_DAMAGE = "YuPo_DashAttackEndDotDamage";
    const string IDLE_END_ACTION = "IdleEndAction";
    /// <summary>
    /// PLAY_RUN_ANIMATION and BREATE_FIRE_ATTACK_COMPLETE are method names looked up by string
    /// through CallFunctionFromTarget and Invoke, and BREAST_FIRE is a clip name used for timing.
    /// Each must match its target exactly, or the call fails at run time rather than at compile
    /// time.
    /// </summary>
    const string PLAY_RUN_ANIMATION = "PlayRunAnimation";
    const string BREAST_FIRE = "BreastFire";
    const string BREATE_FIRE_ATTACK_COMPLETE = "BreastFireAttackComplete";

    //************************************************************************************************************************
    // 공격 패턴에 사용하는 값 
    //************************************************************************************************************************

    public int breastFirePercentage;                                    // 가슴 입이 벌어지면서 짧은 대쉬 공격 확률값
    /// <summary>
    /// Like breastFirePercentage, these values are entry counts in the pattern table, not true
    /// percentages; see RandomPatternTableSetup.
    /// </summary>
    public int energyBallPercentage;                                    // 날라오는 공 생성 확률값
    public int dashAttackPercentage;                                    // 대쉬 공격 확률값
    public int throwEnergyBallPercentage;                               // 던지기 공격

    public float breastFireCameraShakeTime = 0.25f;                     // 가슴공격 카메라 쉐이크 시간
    /// <summary>
    /// Delay and speed passed to SetRevertStartPos once the breast fire clip has run for its full
    /// length.
    /// </summary>
    public float breastFireDelay;                                       // 가슴공격이 끝나고 복귀 딜레이 시간
    public float breastFireRevertMoveSpeed;                             // 가슴공격 복귀 속도

    public float energyBallDelay;                                       // 에너지 볼 공격이 끝나고 복귀 딜레이 시간
    public float energyBallRevertMoveSpeed;                             // 에너지 볼 공격 복귀 속도
    /// <summary>
    /// energyBallAttackDelay and energyBallRevertMoveSpeed are the values passed to
    /// SetRevertStartPos once the last ball of a volley is out.
    /// </summary>
    public float energyBallAttackDelay;                                 // 에너지 볼 공격 시작 딜레이 시간
    /// <summary>
    /// Leftward speed of launched balls in world units per second, applied in Update.
    /// </summary>
    public float energyBallMoveSpeed;                                   // 에너지 볼 이동 속도
    public float energyBallCreateWaitTime;                              // 에너지 볼 애니메이션 재생에서 실제 에너지 볼 생성되는 시간

    public float bossDashAttackStartPos;                                // 대쉬 공격 시작 x포지션 (대쉬 공격은 주인공이 달릴때 공격함)

    /// <summary>
    /// Balls spawned in the current volley. Update moves them, and DeactiveEnergyBalls explodes and
    /// clears them.
    /// </summary>
    private List<GameObject> energyBallList = new List<GameObject>();   // 에너지 볼 리스트
    /// <summary>
    /// One-based count of the balls started in the current volley. EnergyBallTrigger uses this
    /// count minus one as the child index of energyBallGroup, and the count returns to 0 when the
    /// volley ends or the balls are deactivated.
    /// </summary>
    private int energyBallCurrentCount;                                 // 에너지 볼 공격 현재 생성 카운트
    /// <summary>
    /// Cleared before every attack in AutoStateMachine and set by the first BreastFireTrigger, so
    /// the camera shakes once per breast fire even if the clip raises more than one event.
    /// </summary>
    private bool isBreastFireShakeOnLyOnceInit;                         // 가숨공격에서 흔끌기 효과음이 한번만 출력되는지 여부
    /// <summary>
    /// Gates ball movement in Update. It stays false while a volley is being spawned and becomes
    /// true only after the last ball is out.
    /// </summary>
    private bool isEnergyBallMove;                                      // 에너지 볼 무브
    /// <summary>
    /// Group returned by GETSummonNPC. Each child is one spawn position, and its child count is the
    /// number of balls per volley.
    /// </summary>
    private Transform energyBallGroup;                                  // 에너지 볼 그룹 트랜스폼

    /// <summary>
    /// Number of throw animations per throw attack: with 3, the boss makes the first throw plus two
    /// repeats through ThrowEnergyBallPossible.
    /// </summary>
    public int throwEnergyBallCount;                                    // 던질 횟수
    public float throwEnergyBallFirstMoveSpeed;                         // 첫번째 라인에서 이동 속도
    public float throwEnergyBallLastMoveSpeed;                          // 두번째 라인에서 이동 속도
    public float throwEnergyBallChangeLinePosX;                         // 라인 체인지 X 포지션
    /// <summary>
    /// Seconds from one throw completing to the next throw starting, scheduled with Invoke.
    /// </summary>
    public float throwEnergyBallBetweenWaitTime;                        // 던지기 공격 사이의 시간
    public float throwEnergyBallAttackDelay;                            // 던지기 공격 후 딜레이
    public float throwEnergyBallRevertMoveSpeed;                        // 복귀 속도
    /// <summary>
    /// Spawn points for thrown balls; each throw picks one of them at random.
    /// </summary>
    public Transform[] throwEnergyBallPos;                              // 던지기 공격 효과 포스
    private int currentThrowCount;                                      // 현재 던진 카운트
    /// <summary>
    /// The most recent ball spawned by ThrowEnergyBallTrigger.
    /// </summary>
    private EffectDamageBase throwEnergyBall;                           // 던지기 이펙트 볼

    //************************************************************************************************************************

    // 에너지 볼 리스트 참조
    public List<GameObject> GETEnergyBall
    {
        get
        {
            // Recreates the list if it was set to null, so callers never receive null.
            if (energyBallList == null)
                energyBallList = new List<GameObject>();
            return energyBallList;
        }
    }

    // 상속 후 다른 함수 이전 초기화
    protected override void LateInit()
    {
        base.LateInit();
    }

    // Fsm 초기화
    protected override void InitFsm()
    {
        // Each Yupo state is added as a new component on this object and registered with the FSM.
        // The states and actions lists are appended in the same order, and the boss die state is
        // bound to YupoDieState here.
        base.InitFsm();

        FSM.AddState(CharacterState.STATE_YUPO_THROW_ENERGY_BALL, RootCharacterState(gameObject.AddComponent<YupoThrowEnergyBallState>(), null, null));
        FSM.AddState(CharacterState.STATE_YUPO_BREAST_FIRE, RootCharacterState(gameObject.AddComponent<YupoBreastFireState>(), null, null));
        FSM.AddState(CharacterState.STATE_YUPO_ENERGY_BALL, RootCharacterState(gameObject.AddComponent<YupoEnergyBallState>(), null, null));
        FSM.AddState(CharacterState.STATE_YUPO_IDLE_END, RootCharacterState(gameObject.AddComponent<YupoIdleEndState>(), null, null));
        FSM.AddState(CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT, RootCharacterState(gameObject.AddComponent<YupoDashAttackEndRevertState>(), null, null));
        FSM.AddState(CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<YupoDieState>(), null, null));

        playerStates.Add(CharacterState.STATE_YUPO_THROW_ENERGY_BALL);
        playerStates.Add(CharacterState.STATE_YUPO_BREAST_FIRE);
        playerStates.Add(CharacterState.STATE_YUPO_ENERGY_BALL);
        playerStates.Add(CharacterState.STATE_YUPO_IDLE_END);
        playerStates.Add(CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT);
        playerStates.Add(CharacterState.STATE_BOSS_DIE);

        playerActions.Add(CharacterAction.ACTION_YUPO_THROW_ENERGY_BALL);
        playerActions.Add(CharacterAction.ACTION_YUPO_BREAST_FIRE);
        playerActions.Add(CharacterAction.ACTION_YUPO_ENERGY_BALL);
        playerActions.Add(CharacterAction.ACTION_YUPO_IDLE_END);
        playerActions.Add(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
        playerActions.Add(CharacterAction.ACTION_BOSS_DIE);

        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    //************************************************************************************************************************
    // FSM 이벤트
    //************************************************************************************************************************

    // 보스 등장 이벤트
    protected override void BossAppearanceEvent()
    {
        base.BossAppearanceEvent();
    }    
    
    // 보스 등장 이벤트
    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();

        // The laugh plays once the boss has appeared, before the final boss panel event starts.
        AudioManager.instance.PlaySound("YuPoLaugh", false, 0);

        FinalBossPanelEvent();
    }

    // 패널 이벤트가 모두 끝났을때 (우포는 idleEnd 로 변경한다)
    public override void BossPanelEventComplete()
    {
        // Delays the base completion: the idle-end action plays first, and
        // base.BossPanelEventComplete runs only when that clip finishes, in
        // IdleEndAnimationComplete.
        Action(CharacterAction.ACTION_YUPO_IDLE_END, IdleEndAnimationComplete);
    }

    // 보스 게임이 시작될때
    protected override void BossGameStartAction()
    {
        // Starts background scrolling and the game-state run flag, and makes the player run by
        // method name. It then puts the boss in its revert pose and starts the auto attack loop
        // last.
        UtilManager.instance.GameBackGroundFlowStart();
        InGamePlayManager.instance.GETAllGameStateRun = true;

        // 달리기 시작
        UtilManager.CallFunctionFromTarget(InGamePlayManager.instance.GetPlayer.gameObject, PLAY_RUN_ANIMATION);

        // 보스 revert 상태로 (호흡하고 있는 상태로)
        Action(CharacterAction.ACTION_BOSS_REVERT);

        PlayBossAutoStateMachine();
    }

    void IdleEndAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        base.BossPanelEventComplete();
    }

    //************************************************************************************************************************
    // 보스 공격 상태 머신 이벤트
    //************************************************************************************************************************
    
    // 공격 패턴 테이블 셋팅
    protected override void RandomPatternTableSetup()
    {
        // After the base setup, the table receives breastFirePercentage copies of code 0,
        // dashAttackPercentage copies of code 1, energyBallPercentage copies of code 2 and
        // throwEnergyBallPercentage copies of code 3. With weights 2, 3, 1 and 0 it holds
        // 0,0,1,1,1,2 before the result of PatternTableMixed is appended.
        base.RandomPatternTableSetup();

        // 공격 패턴 테이블
        for (int i = 0; i < breastFirePercentage; i++)
            GETPatternList.Add(0); // 가슴입이 벌어지는 짧은 대쉬 공격
        for (int i = 0; i < dashAttackPercentage; i++)
            GETPatternList.Add(1); // 대쉬 공격
        for (int i = 0; i < energyBallPercentage; i++)
            GETPatternList.Add(2); // 에너지볼 공격
        // When the throw weight is 0, no code 3 is added, so the branch below passes 3 instead of
        // 4 to PatternTableMixed.
        for (int i = 0; i < throwEnergyBallPercentage; i++)
            GETPatternList.Add(3); // 에너지볼 던지기 공격

        // 던지기 공격이 있을때만
        if (throwEnergyBallPercentage > 0)
        {
            // 테이블 랜덤하게 섞기
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, 4));            
        }
        else
        {
            // 테이블 랜덤하게 섞기
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));                       
        }
    }

    // 오토 공격 이벤트가 발생할 수 있는 상태
    protected override void AutoStateMachine()
    {
        // Reset before any attack runs, so the next breast fire can shake the camera again.
        isBreastFireShakeOnLyOnceInit = false;

        base.AutoStateMachine();
        
        // 공격 메소드 실행
        switch (GETPatternList[patternCounter])
        {
            // Pattern codes and GETCurrentBossAttackIndex differ: code 1 (dash) sets index 2, and
            // code 2 (energy ball) sets index 1. Codes 0 and 3 keep their number, and any other
            // code falls back to the dash.
            case 0: GETCurrentBossAttackIndex = 0; BreastFireAttack(); break;
            case 1: GETCurrentBossAttackIndex = 2; DashAttackBegin(); break;
            case 2: GETCurrentBossAttackIndex = 1; EnergyBallAttack(); break;
            case 3: GETCurrentBossAttackIndex = 3; ThrowEnergyBallAttack(); break;
            default: GETCurrentBossAttackIndex = 2; DashAttackBegin(); break;
        }
    }

    protected override void SoundStopFromCounterAttack()
    {
        // Stops the flying sound started in DashAttacking when a counter attack lands.
        AudioManager.instance.StopSound("YuPoFlying");
    }

    // 대쉬 공격시 발소리로 갱신됨
    protected override void PlaySoundFromDamagedRoutine()
    {
        AudioManager.instance.PlaySound("YuPoDamage", false, 0);
        base.PlaySoundFromDamagedRoutine();
    }

    // 카운터 성공 시점으로 부터 일정 시간 뒤 보스 복귀
    protected override void BossDamageAfterAction()
    {
        // Example: with gameStartPosInMainGame at 5, a boss at x 4.5 or less plays
        // DashAttackEndRevert directly, and a boss further right uses the base return.
        if (gameObject.transform.position.x <= gameStartPosInMainGame - 0.5f) 
            TK2DHelper.PlayAnimation(gameObject, "DashAttackEndRevert");
        else
            base.BossDamageAfterAction();
    }

    protected override void RevertAfterAction()
    {
        // Replaces the base behavior and only plays the REVERT clip.
        TK2DHelper.PlayAnimation(gameObject, REVERT);
    }

    // 가슴공격
    void BreastFireAttack()
    {
        // 가슴공격 볼륨
        AudioManager.instance.PlaySound("YuPoVoice01", false, 0);

        // Only an event callback is registered here. The end of the attack comes from the Invoke
        // below, timed to the clip length, not from an animation complete callback.
        Action(CharacterAction.ACTION_YUPO_BREAST_FIRE, null, BreastFireTrigger);

        // 만약 캐릭터가 죽었을때 가슴공격은 재생을 끝까지하고 previusstate 로 변경해주어야한다.
        // 이때 가슴 공격의 포지션 이동 연산이 필요하다.
        float time = TK2DHelper.SecondFromAnimationFrame(gameObject, BREAST_FIRE);
        Invoke(BREATE_FIRE_ATTACK_COMPLETE, time);
    }

    void BreastFireAttackComplete()
    {
        // Cancels any other pending call of this method, so the revert starts only once.
        CancelInvoke(BREATE_FIRE_ATTACK_COMPLETE);

        SetRevertStartPos(breastFireDelay, breastFireRevertMoveSpeed, true);
    }

    void BreastFireTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(isBreastFireShakeOnLyOnceInit == false)
        {
            isBreastFireShakeOnLyOnceInit = true;
            PlayBossCameraShake(CameraShakeType.Vertical);
        }

        // On every event frame of the clip, a new breast fire effect is spawned at the boss and
        // carries the damage of the default attack index. The effect hides itself when its own
        // clip completes.
        int damageValue = GETStatInfo.GETAttackDamage();

        EffectDamageBase bossBreastFire = UnitySingleton<EffectManager>.instance.ShowDamageEffect("YuPo_BreastFire", transform.position, 1f, false, null, BreastFireAnimationComplete);
        {
            bossBreastFire.SetDamage(damageValue, true);
        }
        AudioManager.instance.PlaySound("YuPoBreastFire", false, 0);
    }

    void BreastFireAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        arg1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the dash only while the player is alive and not in the resurrection state. Otherwise
    /// it polls every 0.01 seconds through RepeatDashAttackBeginCheck until both conditions hold.
    /// </summary>
    protected override void DashAttackBegin()
    {
        // 캐릭터 대쉬 공격 체크
        if (InGamePlayManager.instance.GetPlayer.DieConfirm() == false)
        {
            if (InGamePlayManager.instance.GetPlayer.GETIsResullectionState == false)
            {
                base.DashAttackBegin();
            }
            else
            {
                // 잠시 보류하지만 이벤틀르 쉬지않고 체크한다.
                InvokeRepeating("RepeatDashAttackBeginCheck", 0.01f, 0.01f);
            }
        }
        else
        {
            // 잠시 보류하지만 이벤틀르 쉬지않고 체크한다.
            InvokeRepeating("RepeatDashAttackBeginCheck", 0.01f, 0.01f);
        }

    }

    void RepeatDashAttackBeginCheck()
    {
        if (InGamePlayManager.instance.GetPlayer.DieConfirm() == false &&
            InGamePlayManager.instance.GetPlayer.GETIsResullectionState == false)
        {
            // Stops polling before retrying, so DashAttackBegin, whose conditions were just
            // checked, reaches the base path once.
            CancelInvoke("RepeatDashAttackBeginCheck");
            DashAttackBegin();
        }
    }

    // 대쉬 공격시작 트리거가 끝났을때
    protected override void DashBeginAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        base.DashBeginAttackComplete(arg1, arg2);

        // Launches the lock-on marker with the inherited lock-on settings once the dash start
        // trigger completes.
        UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
    }

    // 대쉬 공격 일때
    protected override void DashAttacking()
    {
        // If the player is dead or resurrecting, neither the flying sound nor the base dash runs.
        if (InGamePlayManager.instance.GetPlayer.DieConfirm() == false &&
            InGamePlayManager.instance.GetPlayer.GETIsResullectionState == false)
        {
            AudioManager.instance.PlaySound("YuPoFlying", false, 0);
            
            base.DashAttacking();
        }
    }

    // 대쉬 공격중에 업데이트가 될때
    protected override void DashAttackingUpdate()
    {
        // The IsPlaying check keeps the Die clip from restarting on every update once the boss is
        // dead. The same guard is used wherever Die is played below.
        if (DieConfirm() && TK2DHelper.IsPlaying(gameObject, "Die") == false)
            TK2DHelper.PlayAnimation(gameObject, "Die");
    }

    // 보스 타입마다 대쉬 공격시 추가적으로 액션을 해줄 것이 있는지
    protected override void CustomActionFromDashEndAttack()
    {
        
    }

    /// <summary>
    /// Chooses the return animation. In the energy ball or breast fire state, or at or right of
    /// gameStartPosInMainGame, the boss uses the plain revert action; otherwise it is left of its
    /// start and uses the dash-attack-end revert. A dead boss plays Die in either case.
    /// </summary>
    protected override void CustomActionFromSetRevertStartPos()
    {
        // 어떤 처리를 하기 전에 이 상태가 우선 확인해야한다.
        if (GETCurrentState == CharacterState.STATE_YUPO_ENERGY_BALL || 
            GETCurrentState == CharacterState.STATE_YUPO_BREAST_FIRE || 
            this.transform.position.x >= gameStartPosInMainGame)
        {
            if (DieConfirm())
            {
                if (TK2DHelper.IsPlaying(gameObject, "Die") == false)
                    TK2DHelper.PlayAnimation(gameObject, "Die");
            }
            else
            {
                Action(CharacterAction.ACTION_BOSS_REVERT);
            }
        }
        else
        {
            if (DieConfirm())
            {
                if (TK2DHelper.IsPlaying(gameObject, "Die") == false)
                    TK2DHelper.PlayAnimation(gameObject, "Die");
            }
            else
            {
                Action(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
            }
        }
    }

    protected override void DamagedCounterAnimationComplete()
    {
        if (DieConfirm())
        {
            if (TK2DHelper.IsPlaying(gameObject, "Die") == false)
                TK2DHelper.PlayAnimation(gameObject, "Die");
        }
        else
        {
            // The revert action is issued before the base method runs.
            Action(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
        }

        base.DamagedCounterAnimationComplete();
    }

    //************************************************************************************************************************
    // 보스 커스텀 이벤트
    //************************************************************************************************************************

    // 카운터 공격에 성공했을때
    protected override bool CounterAttackSuccess()
    {
        // 카운터 성공시 매우 주의해야한다.
        GETAnimator.AnimationCompleted = null;
        // Both animator callbacks are dropped before the base counter logic runs. Completion and
        // event handlers registered by the interrupted attack, such as ThrowEnergyBallComplete or
        // EnergyBallTrigger, then cannot fire later and chain the next step.
        GETAnimator.AnimationEventTriggered = null;

        return base.CounterAttackSuccess();
    }

    // 대쉬 공격 복귀 성공시 실행되는 이벤트
    public void DashAttackSuccessReceive()
    {
        if (DieConfirm())
        {
            if (TK2DHelper.IsPlaying(gameObject, "Die") == false)
                TK2DHelper.PlayAnimation(gameObject, "Die");
        }
        else
        {
            // Sets the return delay and speed from the inherited dash values before entering the
            // revert state.
            SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed, true);
            Action(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
        }
    }

    protected override void CustomAnimationFromCounterDamaged()
    {
    }

    //************************************************************************************************************************
    // 던지기 공격
    //************************************************************************************************************************

    void ThrowEnergyBallAttack()
    {
        // Cancels any between-throws timer left from an earlier attack so it cannot start an extra
        // throw. The throw counter then restarts at 0.
        if (IsInvoking("ThrowEnergyBallPossible"))
        {
            CancelInvoke("ThrowEnergyBallPossible");
        }

        currentThrowCount = 0;
        Action(CharacterAction.ACTION_YUPO_THROW_ENERGY_BALL, ThrowEnergyBallComplete, ThrowEnergyBallTrigger);
    }

    void ThrowEnergyBallComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (IsInvoking("ThrowEnergyBallPossible"))
        {
            CancelInvoke("ThrowEnergyBallPossible");
        }

        // Counts each finished throw animation. With throwEnergyBallCount 3, after the first and
        // second throws the boss reverts and ThrowEnergyBallPossible is scheduled. After the
        // third, the counter resets and SetRevertStartPos ends the attack. A count of 1 or less
        // gives a single throw.
        currentThrowCount++;

        if (currentThrowCount < throwEnergyBallCount)
        {
            Action(CharacterAction.ACTION_BOSS_REVERT);
            Invoke("ThrowEnergyBallPossible", throwEnergyBallBetweenWaitTime);
        }
        else
        {
            currentThrowCount = 0;
            SetRevertStartPos(throwEnergyBallAttackDelay, throwEnergyBallRevertMoveSpeed, false);
        }
    }

    void ThrowEnergyBallTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Only event frames whose eventInt is 1 spawn a ball; other event frames of the clip are
        // ignored.
        if (arg2.frames[arg3].eventInt == 1)
        {
            AudioManager.instance.PlaySound("YuPoVoice02", false, 0);
            AudioManager.instance.PlaySound("Wind", false, 0);

            // The spawn point index comes from MathHelper.GetProbability over 0 to the last index
            // of throwEnergyBallPos.
            throwEnergyBall = UnitySingleton<EffectManager>.instance.ShowDamageEffect("YuPo_ThrowEnergyBall", throwEnergyBallPos[MathHelper.GetProbability(0, throwEnergyBallPos.Length - 1)].position, 1f);
            {
                if (throwEnergyBall)
                {
                    throwEnergyBall.SetDamage(GETStatInfo.GETAttackDamage(), true);

                    // Both behaviors are added only when absent, so an effect object that already
                    // carries them does not get duplicates. YupoEnergyBallBehavior handles the
                    // player hit, and YupoThrowEnergyBallBehavior handles the movement.
                    YupoEnergyBallBehavior energyBallBehavior = throwEnergyBall.GetComponent<YupoEnergyBallBehavior>();
                    if (energyBallBehavior == null)
                    {
                        throwEnergyBall.gameObject.AddComponent<YupoEnergyBallBehavior>();
                    }

                    YupoThrowEnergyBallBehavior throwBehavior = throwEnergyBall.GetComponent<YupoThrowEnergyBallBehavior>();
                    if (throwBehavior == null)
                    {
                        throwEnergyBall.gameObject.AddComponent<YupoThrowEnergyBallBehavior>();
                    }

                    // The clip restarts from frame 0, and SetThrowEnergyBall sets the speeds and
                    // starts the movement.
                    throwEnergyBall.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
                    throwEnergyBall.GetComponent<YupoThrowEnergyBallBehavior>().SetThrowEnergyBall(throwEnergyBallFirstMoveSpeed, throwEnergyBallLastMoveSpeed, throwEnergyBallChangeLinePosX);
                }
            }
        }
    }

    // 던지기 공격 가능상태
    void ThrowEnergyBallPossible()
    {
        // Issues the throw action again with the same callbacks, so the chain continues through
        // ThrowEnergyBallComplete.
        Action(CharacterAction.ACTION_YUPO_THROW_ENERGY_BALL, ThrowEnergyBallComplete, ThrowEnergyBallTrigger);
    }

    //************************************************************************************************************************
    // 에너지 볼 공격
    //************************************************************************************************************************

    void EnergyBallAttack()
    {
        // Movement stops and the tracked list is emptied before a new volley.
        isEnergyBallMove = false;
        GETEnergyBall.Clear();

        // If no group is returned, no volley starts.
        energyBallGroup = GETSummonNPC();
        if (energyBallGroup != null)
            PlayEnergyBallAttack();
    }

    void PlayEnergyBallAttack()
    {
        // Incremented before the action so EnergyBallTrigger reads the new count: the first play
        // uses child 0, and the second play uses child 1.
        energyBallCurrentCount++;
        Action(CharacterAction.ACTION_YUPO_ENERGY_BALL, EnergyBallComplete, EnergyBallTrigger);
    }

    void EnergyBallTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (arg2.frames[arg3].eventInt == 1)
        {
            AudioManager.instance.PlaySound("YuPoEnergyBall", false, 0);

            EffectDamageBase energyBall = UnitySingleton<EffectManager>.instance.ShowDamageEffect("YuPo_EnergyBall", energyBallGroup.GetChild(energyBallCurrentCount - 1).position, 1f);
            {
                energyBall.SetDamage(GETStatInfo.GETAttackDamage(), true);
                // Added to the list so Update moves it and DeactiveEnergyBalls can explode it.
                GETEnergyBall.Add(energyBall.gameObject);

                YupoEnergyBallBehavior energyBallBehavior = energyBall.GetComponent<YupoEnergyBallBehavior>();
                if (energyBallBehavior == null)
                {
                    // Added only when missing; this behavior explodes the ball on its first
                    // contact with the player body layer.
                    energyBall.gameObject.AddComponent<YupoEnergyBallBehavior>();
                }
            }
        }
    }

    void EnergyBallComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Example: a group with 3 children plays the clip three times. After the third play
        // completes, the count equals childCount, so the balls start moving together and the boss
        // returns; before that, the next ball is played.
        if (energyBallCurrentCount == energyBallGroup.childCount)
        {
            energyBallCurrentCount = 0;
            isEnergyBallMove = true;
            SetRevertStartPos(energyBallAttackDelay, energyBallRevertMoveSpeed, false);
        }
        else
        {
            PlayEnergyBallAttack();
        }
    }

    // 궁극기를 사용하려 할 경우 이동하던 것, 이펙트 다 멈추게 해야함.
    protected override void ReceiveSuperAttackBegin()
    {
        // Balls stay in place while the super attack runs.
        isEnergyBallMove = false;
        base.ReceiveSuperAttackBegin();
    }

    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        base.ReceiveSuperAttackEnd(isStopSkill);
        // DeactiveEnergyBalls below clears this flag again, so after a super attack every tracked
        // active ball is exploded and none keeps moving.
        isEnergyBallMove = true;

        DeactiveEnergyBalls();
    }

    // 모든 에너지 볼을 비활성화한다.
    private void DeactiveEnergyBalls()
    {
        energyBallCurrentCount = 0;
        isEnergyBallMove = false;

        // Each tracked ball that is still active gets an explosion effect at its position and is
        // hidden. The explosion effect hides itself when its clip completes.
        for (int n = 0; n < GETEnergyBall.Count; n++)
        {
            if (GETEnergyBall[n] != null && GETEnergyBall[n].activeSelf == true)
            {
                UnitySingleton<EffectManager>.instance.ShowEffect("YuPo_Explosion", GETEnergyBall[n].transform.position, null, ExplosionCompleteAction);
                GETEnergyBall[n].SetActive(false);
            }
        }

        GETEnergyBall.Clear();
    }

    void ExplosionCompleteAction(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        arg1.gameObject.SetActive(false);
    }

    //************************************************************************************************************************
    // 유니티 이벤트
    //************************************************************************************************************************

    // 업데이트
    protected override void Update()
    {
        base.Update();

        // Moves each tracked active ball left at energyBallMoveSpeed units per second, scaled by
        // frame time. At speed 6 and 60 frames per second, a ball moves 0.1 per frame.
        if (isEnergyBallMove && GETEnergyBall != null && GETEnergyBall.Count > 0)
        {
            for (int n = 0; n < GETEnergyBall.Count; n++)
            {
                if (GETEnergyBall[n] != null && GETEnergyBall[n].activeSelf == true)
                {
                    GETEnergyBall[n].transform.position -= Vector3.right * (energyBallMoveSpeed * Time.deltaTime);
                }

            }
        }
    }

    // 보스사망
    protected override void DieEventStart()
    {
        base.DieEventStart();        
        // Balls are exploded and cleared after the base death start.
        DeactiveEnergyBalls();
    }
}

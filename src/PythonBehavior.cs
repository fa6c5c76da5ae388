/*
 * Runs the Python boss on top of BossBehavior. It builds a weighted pattern list, and on each
 * AutoStateMachine step it starts one of four attacks: fire wall, dash, lightning or eggs. Each
 * attack is driven by tk2d animation callbacks, Invoke timers and coroutines, and ends with
 * SetRevertStartPos or a walk back to the dash start. After the warning panel it loads a separate
 * body object and raises it from below the view before the boss enters. Shared fields hold attack
 * progress and the spawned effects, so a super attack can hide those effects and reset counters
 * before ReceiveSuperAttackEnd walks the boss back. Several coroutines and invokes are started by
 * method-name strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PythonBehavior : BossBehavior
{
    /// <summary> 조화의 샘 패턴 확률 - 나무화염 방사
    /// </summary>
    public int fireWallAttackPercentage;
    /// <summary> 조화의 샘 패턴 확률 - 똥침
    /// </summary>
    public int dashAttackPercentage;
    /// <summary> 조화의 샘 패턴 확률 - 물번개
    /// </summary>
    public int lightningPercentage;
    /// <summary> 조화의 샘 패턴 확률 - 회복알
    /// </summary>
    public int eggPercentage;

    /// <summary>
    /// Separate body object loaded after the warning panel. Its animation is stopped and restarted
    /// around super attacks, and it takes the super-attack tint, so it must exist before
    /// receiveSuperAttack runs.
    /// </summary>
    public UnityEngine.GameObject pythonBody;
    /// <summary>
    /// World position where PythonFireAttackComplete spawns the fire wall; it is not an offset from
    /// the boss.
    /// </summary>
    public Vector3 fireWallStartPos = Vector3.zero;
    public float fireWallMoveSpeed = 0;

    /// <summary>
    /// 조화의샘 패턴 선정되어있는 좌표로부터 벗어나는 속도
    /// </summary>
    public float downMoveSpeedFromDashAttack = 2.0f;
    public float lightningMoveSpeed = 0;

    /// <summary>
    /// 조화의샘 패턴 - 똥침 횟수
    /// </summary>
    public int pythonDashAttackMaxCount;
    /// <summary>
    /// Method names passed to Invoke, InvokeRepeating and StartCoroutine. Unity resolves these by
    /// string, so each must match its method's name exactly, or the call fails at run time rather
    /// than at compile time.
    /// </summary>
    private const string ACTION_DASHATTACK_END_REVERT = "ActionDashAttackEndRevert";
    private const string SUPER_ATTACK_DAMAGED_COMPLETE = "SuperAttackDamagedComplete";
    private const string PYTHON_WAVE_BODY_MOVE_UP_EVENT = "PythonWaveBodyMoveUpEvent";
    private const string DASH_ATTACK_BEGIN_MOVE = "DashAttackBeginMove";
    private const string DASH_ATTACK_END_REPEAT = "DashAttackEndRepeat";
    private const string DASH_ATTACK_END_REVERT = "DashAttackEndRevert";
    /// <summary>
    /// 조학의 샘 똥침을 하는 동안실하는 시간
    /// </summary>
    public float pythonDashAttackWaitTime = 2.0f;

    /// <summary>
    /// 조화의 샘 패턴 - 번개 횟수
    /// </summary>
    public int lightningCounter;
    /// <summary>
    /// 조화의 샘 패턴 - 번개 이펙트 좌우 애니 횟수
    /// </summary>
    public int lightningLRCounter;
    /// <summary>
    /// Counts mouth actions within one lightning pattern. It is reset when the pattern starts, when
    /// it ends, and when a super attack begins.
    /// </summary>
    private int currentLightningCounter;

    /// <summary>
    /// Last spawn point for the left and right lightning; it is kept between triggers and reused
    /// when no attach point is found.
    /// </summary>
    private Vector3 lightningShowPos;
    /// <summary>
    /// Holds only the most recent strike effect from LightningShowWaitTime; each new strike
    /// overwrites it.
    /// </summary>
    private UnityEngine.GameObject pythonLightning;
    /// <summary>
    /// Sampled once in LateInit, so the lightning x range does not follow later camera moves.
    /// </summary>
    private Vector3 cameraCurrentPos;
    /// <summary>
    /// Fire wall from the latest fire attack, kept so ReceiveSuperAttackBegin can hide it.
    /// </summary>
    private UnityEngine.GameObject fireWall;
    /// <summary>
    /// X where the latest dash started; DashAttackEndRevert walks the boss back until it reaches
    /// this x.
    /// </summary>
    private float dashAttackPrePosX;
    /// <summary>
    /// Dash ends done in the current dash pattern, compared with pythonDashAttackMaxCount in
    /// DashAttackConfirm.
    /// </summary>
    private int pythonDashAttackCurrentCount;

    /// <summary>
    /// 회복알 패턴 나타나는 간격 시간
    /// </summary>
    public float betweenEggWaitTime;
    /// <summary>
    /// 회복알 회전준비 시간
    /// </summary>
    public float thunderAttackReadyWaitTime;
    /// <summary>
    /// 회복알 끝날 때 까지 대기시간(전체)
    /// </summary>
    public float thunderAttackWaitTime;
    /// <summary>
    /// Delay and speed handed to SetRevertStartPos when EggComplete ends the egg pattern.
    /// </summary>
    public float eggAttackDelay;
    public float eggAttackMoveSpeed;
    /// <summary>
    /// 조화의 샘 패턴 웨이브 상승 최대 y좌표
    /// </summary>
    public float waveMoveMaxPosition = 3.0f;
    /// <summary>
    /// 조화의 샘 패턴 웨이브 움직임 완료 후 대기 시간(보스전 시작시 파도 지나가고 나오는 몸체(1회성))
    /// </summary>
    public float waveMoveCompleteWaitTime = 2.0f;
    /// <summary>
    /// 조화의 샘 패턴 웨이브 상승 속도
    /// </summary>
    public float waveMoveUpSpeed = 1.0f;
    /// <summary>
    /// 조화의 샘 패턴 보스 초기 좌표의 y값
    /// </summary>
    public float pythonHeadFirstPosY = 4.0f;
    /// <summary>
    /// 시작 시 보스 몸체 보이는 스피드
    /// </summary>
    public float pythonHeadMoveSpeedFromScene = 2.0f;
    /// <summary>
    /// 조화의 샘 물번개 보여주는 텀
    /// </summary>
    public float lightningShowWaitTime = 2.0f;
    /// <summary>
    /// Pause between consecutive strikes inside one LightningShowWaitTime run.
    /// </summary>
    public float lightningLRShowBetweenTime = 2.0f;

    /// <summary>
    /// Pause after each thunder strike before the next egg's turn in EggController.
    /// </summary>
    public float thunderBetweenWaitTime;

    /// <summary>
    /// Handshake flags set by EggMoveTop and EggMoveBottom; EggController waits until both are
    /// true, then clears them.
    /// </summary>
    private bool isTopMoveComplete;
    private bool isBottomMoveComplete;
    /// <summary>
    /// Latest thunder effect from EggController, kept so ReceiveSuperAttackBegin can hide it; each
    /// strike overwrites it.
    /// </summary>
    private EffectDamageBase thunderBase;

    /// <summary>
    /// Filled with three egg instances in LateInit. EggAttackStart and EggController index 0, 1 and
    /// 2 directly, and the light-up and thunder loops take their counts from this list.
    /// </summary>
    private List<GameObject> eggList = new List<GameObject>();

    /// <summary>
    /// Each percentage field is a weight that adds one list entry per point. For example, weights
    /// 3, 2, 1 and 0 add three FIREWALL, two DASH, one LIGHTNING and no EGG entries, in that order.
    /// </summary>
    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();
        for (int i = 0; i < fireWallAttackPercentage; i++)
        {
            GETPatternList.Add((int)PYTHON_ATTACK_TYPE.FIREWALL);
        }

        for (int i = 0; i < dashAttackPercentage; i++)
        {
            GETPatternList.Add((int)PYTHON_ATTACK_TYPE.DASH);
        }

        for (int i = 0; i < lightningPercentage; i++)
        {
            GETPatternList.Add((int)PYTHON_ATTACK_TYPE.LIGHTNING);
        }

        for (int i = 0; i < eggPercentage; i++)
        {
            GETPatternList.Add((int)PYTHON_ATTACK_TYPE.EGG);
        }

        // 에그패턴이 있는 경우.
        if (eggPercentage > 0)
        {
            // The list returned by PatternTableMixed is appended after the weighted entries rather
            // than replacing them. Its second argument is EGG + 1 when eggs have a positive
            // weight, otherwise EGG.
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, (int)PYTHON_ATTACK_TYPE.EGG + 1));
        }
        else
        {
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, (int)PYTHON_ATTACK_TYPE.EGG));
        }
    }

    /// <summary>
    /// The entry at patternCounter picks which attack starts, and each branch sets
    /// GETCurrentBossAttackIndex before starting it.
    /// </summary>
    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        // Any value outside the four attack types falls to the default branch and runs the fire
        // wall attack.
        switch (GETPatternList[patternCounter])
        {
            case (int)PYTHON_ATTACK_TYPE.FIREWALL:
                {
                    GETCurrentBossAttackIndex = ((int)PYTHON_ATTACK_TYPE.FIREWALL);
                    PythonFireAttack();
                }
                break;
            case (int)PYTHON_ATTACK_TYPE.DASH:
                {
                    UnitySingleton<AudioManager>.instance.PlaySound("PythonGoPC");
                    // Reset before the dash, so DashAttackConfirm counts repeats for this pattern
                    // only.
                    pythonDashAttackCurrentCount = 0;
                    GETCurrentBossAttackIndex = ((int)PYTHON_ATTACK_TYPE.DASH);
                    // Started by name. DashAttackBeginMove waits one frame before recording the
                    // start x.
                    StartCoroutine(DASH_ATTACK_BEGIN_MOVE);
                }
                break;
            case (int)PYTHON_ATTACK_TYPE.LIGHTNING:
                {
                    // Reset so that LightningAttackStart runs the full lightningCounter mouth
                    // actions again.
                    currentLightningCounter = 0;
                    GETCurrentBossAttackIndex = ((int)PYTHON_ATTACK_TYPE.DASH);
                    LightningAttackStart();
                }
                break;
            case (int)PYTHON_ATTACK_TYPE.EGG:
                {
                    GETCurrentBossAttackIndex = ((int)PYTHON_ATTACK_TYPE.LIGHTNING);
                    EggAttackStart();
                }
                break;
            default:
                {
                    GETCurrentBossAttackIndex = ((int)PYTHON_ATTACK_TYPE.FIREWALL);
                    PythonFireAttack();
                }
                break;
        }
    }

    // Protected and Private methods ======================================
    protected override void LateInit()
    {
        base.LateInit();

        // Set character front. Boss character view always left.
        GETSprite.FlipX = false;
        // Move up transform to boss original position.
        transform.position = (Vector3.right * transform.position.x) + (Vector3.up * pythonHeadFirstPosY);
        // LightningShowWaitTime uses this cached x as the left edge of its strike range.
        cameraCurrentPos = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos;

        // Exactly three eggs are created here and left inactive. The egg pattern reuses these same
        // instances on every run.
        for (int i = 0; i < 3; ++i)
        {
            GameObject egg = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.NpcStageMiddleBossEffectPath + "Python_Egg");
            egg.SetActive(false);
            eggList.Add(egg);
        }
    }

    /// <summary>
    /// Once the warning panel closes, the body is loaded and raised right away. While the player's
    /// DieConfirm reports true, WaitWarningPanelCallBack is instead polled every 0.01 seconds until
    /// it reports false.
    /// </summary>
    protected override void WarningPanelEndEvent()
    {
        base.WarningPanelEndEvent();
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            // Any earlier polling is cancelled first, so only one InvokeRepeating runs.
            if (IsInvoking("WaitWarningPanelCallBack"))
            {
                CancelInvoke("WaitWarningPanelCallBack");
            }

            InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        }
        else
        {
            // The body is placed at the camera's final x and at y -3, below the view, and is then
            // raised by PythonWaveBodyMoveUpEvent.
            pythonBody = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.TK2DPath + "Character/BOSS/Python/Body", null, Vector3.right * UnitySingleton<InGamePlayManager>.instance.GETCamera.GetComponent<CameraController>().GETFinalCalcPos.x + Vector3.up * -3);
            StartCoroutine(PYTHON_WAVE_BODY_MOVE_UP_EVENT);
        }
    }

    /// <summary>
    /// Polling target from WarningPanelEndEvent. On the first call where the player is no longer
    /// dead, it stops the polling and calls GameBackGroundFlowStop. It then loads the body from a
    /// different prefab path than the direct branch and raises it the same way.
    /// </summary>
    public override void WaitWarningPanelCallBack()
    {
        if (!UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            CancelInvoke("WaitWarningPanelCallBack");
            UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, true);
            pythonBody = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.TK2DPath + "Character/NPC/Stage4Boss/MBoss/Body", null, Vector3.right * UnitySingleton<InGamePlayManager>.instance.GETCamera.GetComponent<CameraController>().GETFinalCalcPos.x + Vector3.up * -3);
            StartCoroutine(PYTHON_WAVE_BODY_MOVE_UP_EVENT);
        }
    }

    /// <summary>
    /// Raises the body at waveMoveUpSpeed units per second until its y reaches waveMoveMaxPosition;
    /// with the defaults, going from -3 to 3 at 1 unit per second takes about six seconds. After
    /// waveMoveCompleteWaitTime, the head is sent to its start position. If no body was loaded, the
    /// rise is skipped but the wait and the revert still happen.
    /// </summary>
    private IEnumerator PythonWaveBodyMoveUpEvent()
    {
        if (pythonBody != null)
        {
            while (pythonBody.transform.position.y < waveMoveMaxPosition)
            {
                pythonBody.transform.position += Vector3.up * (waveMoveUpSpeed * Time.deltaTime);
                yield return null;
            }
        }
        yield return new WaitForSeconds(waveMoveCompleteWaitTime);
        SetRevertStartPos(0, pythonHeadMoveSpeedFromScene);
    }

    /// <summary>
    /// Adds one state component per Python state and registers it. The state list and the action
    /// list are appended in the same order and passed to RegisterState as two parallel arrays.
    /// </summary>
    protected override void InitFsm()
    {
        base.InitFsm();

        // reigster addtional character states.
        FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_EGG, RootCharacterState(gameObject.AddComponent<PythonEggAttackState>()));
        FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_LIGHTING, RootCharacterState(gameObject.AddComponent<PythonLightningState>()));
        FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_FIREATTACK, RootCharacterState(gameObject.AddComponent<PythonFireAttackState>()));
        FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_WAIT, RootCharacterState(gameObject.AddComponent<PythonDashAttackWaitState>()));
        FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT, RootCharacterState(gameObject.AddComponent<PythonDashAttackEndRevertState>()));
        FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT_COMPLETE, RootCharacterState(gameObject.AddComponent<PythonDashAttackEndRevertCompleteState>()));
        // The shared boss die state is bound to PythonDieState here.
        FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<PythonDieState>()));

        // bind state and state class for states manager.
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_EGG);
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_LIGHTING);
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_FIREATTACK);
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_WAIT);
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT);
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT_COMPLETE);
        playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DIE);

        // bind state action for states manager
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_EGG);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_LIGHTING);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_FIREATTACK);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_WAIT);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT_COMPLETE);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DIE);

        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    /// <summary>
    /// Plays the fire attack animation. Its trigger frame plays the friction sound, and its
    /// completion spawns the fire wall.
    /// </summary>
    private void PythonFireAttack()
    {
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_FIREATTACK, PythonFireAttackComplete, PythonFireAttackTrigger);
    }
    private void PythonFireAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        UnitySingleton<AudioManager>.instance.PlaySound("PythonMouseFriction");
    }

    /// <summary>
    /// Spawns the fire wall at fireWallStartPos, restarts its animation from frame 0 and gives it
    /// the boss's current attack damage. It adds PythonFireWallBehavior if the effect lacks one,
    /// then initialises it with this boss. The local variable shadows the fireWall field, hence the
    /// this. prefix when storing it.
    /// </summary>
    private void PythonFireAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        UnitySingleton<AudioManager>.instance.PlaySound("PythonFireWall");
        EffectDamageBase fireWall = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Python_FireWall", fireWallStartPos);
        this.fireWall = fireWall.gameObject;
        this.fireWall.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
        fireWall.SetDamage(GETStatInfo.GETAttackDamage());
        PythonFireWallBehavior fireWallbehavior = fireWall.GetComponent<PythonFireWallBehavior>();
        if (fireWallbehavior == null)
        {
            fireWallbehavior = fireWall.gameObject.AddComponent<PythonFireWallBehavior>();
        }
        fireWallbehavior.PythonFireWallInit(this);

        // The revert is requested in the same call that spawns the wall.
        SetRevertStartPos(2, 2);
    }

    /// <summary>
    /// Waits one frame, then records the current x as the return point before DashAttackBegin
    /// starts the dash.
    /// </summary>
    private IEnumerator DashAttackBeginMove()
    {
        yield return null;
        dashAttackPrePosX = transform.position.x;

        DashAttackBegin();
    }

    protected override void CustomActionFromDashIngAttack()
    {
        base.CustomActionFromDashIngAttack();
        Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_ING);
    }

    /// <summary>
    /// Each call counts one finished dash end. The choice to repeat or return is delayed by the
    /// length of the DashAttackEnd animation through an Invoke, not taken in the animation's
    /// completion callback.
    /// </summary>
    protected override void DashAttackEnd()
    {
        UnitySingleton<AudioManager>.instance.StopSound("PythonGoPC");
        pythonDashAttackCurrentCount++;
        base.DashAttackEnd();

        float endTime = TK2DHelper.SecondFromAnimationFrame(gameObject, "DashAttackEnd");
        Invoke("DashEndAttackCompleteRoutine", endTime);
    }

    /// <summary>
    /// Cancels any duplicate pending call. While a super attack is active, the choice is left to
    /// ReceiveSuperAttackEnd.
    /// </summary>
    private void DashEndAttackCompleteRoutine()
    {
        CancelInvoke("DashEndAttackCompleteRoutine");
        if (!UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            DashAttackConfirm();
        }
    }

    /// <summary>
    /// Left empty so the base completion does nothing; DashEndAttackCompleteRoutine continues the
    /// dash sequence instead.
    /// </summary>
    protected override void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }

    /// <summary>
    /// On the dash-end trigger frame, plays the lock-on effect with the base class's lock-on
    /// fields, plus the friction sound.
    /// </summary>
    protected override void DashEndAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos,
                                                                       lockOnEndPos,
                                                                       lockOnMoveVelocity,
                                                                       lockOnScaleVelocity,
                                                                       lockOnLiveTime);
        UnitySingleton<AudioManager>.instance.PlaySound("PythonMouseFriction");
    }
    /// <summary>
    /// Tints the body with the same colour as the head. pythonBody must already be loaded here,
    /// since it is dereferenced directly.
    /// </summary>
    protected override void receiveSuperAttack(Color changeColor)
    {
        base.receiveSuperAttack(changeColor);
        pythonBody.GetComponent<tk2dSprite>().color = changeColor;
    }

    /// <summary>
    /// Before the base handling, hides the thunder, eggs, fire wall and lightning, and stops the
    /// body's animation. All of this is skipped when the boss is dead, though the lightning counter
    /// is reset either way.
    /// </summary>
    protected override void ReceiveSuperAttackBegin()
    {
        currentLightningCounter = 0;

        if (!DieConfirm())
        {
            if (thunderBase != null) thunderBase.gameObject.SetActive(false);

            // egg object deactivate.
            for (int i = 0; i < eggList.Count; ++i)
            {
                eggList[i].SetActive(false);
                // Eggs get their physics back here, matching what EggAlphaComplete does at a
                // normal end.
                eggList[i].rigidbody2D.isKinematic = false;
            }
            // Cleared so a later EggController does not find a stale flag from an interrupted
            // split and skip its wait.
            isTopMoveComplete = false;
            isBottomMoveComplete = false;

            // body stop animation.
            if (pythonBody != null)
            {
                if (pythonBody.GetComponent<tk2dSpriteAnimator>() != null)
                {
                    pythonBody.GetComponent<tk2dSpriteAnimator>().Stop();
                }
            }

            // stop fire wall effect.
            if (fireWall != null)
            {
                if (fireWall.GetComponent<PythonFireWallBehavior>() != null)
                {
                    fireWall.GetComponent<PythonFireWallBehavior>().HideEffect();
                }
            }

            if (pythonLightning != null)
            {
                pythonLightning.SetActive(false);
            }

            // Stop all lightning effect.
            PythonLightningBehavior[] lightnings = FindObjectsOfType(typeof(PythonLightningBehavior)) as PythonLightningBehavior[];
            if (lightnings != null && lightnings.Length > 0)
            {
                for (int i = 0; i < lightnings.Length; ++i)
                {
                    if (lightnings[i] != null)
                    {
                        lightnings[i].gameObject.SetActive(false);
                    }
                }
            }

            base.ReceiveSuperAttackBegin();
        }
    }

    /// <summary>
    /// Resumes the body, clears its tint and clears the head's animation callbacks so no earlier
    /// completion fires. From half the DAMAGED clip's length it repeats the revert action every
    /// 0.01 seconds. At the full length, SuperAttackDamagedComplete starts the walk back. For
    /// example, with a 1 second clip the repeats run from 0.5 to 1 second.
    /// </summary>
    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        if (!DieConfirm())
        {
            // body start play animation.
            if (pythonBody != null)
            {
                if (pythonBody.GetComponent<tk2dSpriteAnimator>() != null)
                {
                    pythonBody.GetComponent<tk2dSpriteAnimator>().Play();
                }
                pythonBody.GetComponent<tk2dSprite>().color = Color.white;
            }
            GETAnimator.AnimationCompleted = null;
            GETAnimator.AnimationEventTriggered = null;

            float endTime = TK2DHelper.SecondFromAnimationFrame(gameObject, DAMAGED);
            InvokeRepeating(ACTION_DASHATTACK_END_REVERT, endTime * 0.5f, 0.01f);
            Invoke(SUPER_ATTACK_DAMAGED_COMPLETE, endTime);
        }
    }
    private void ActionDashAttackEndRevert()
    {
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT);
    }
    /// <summary>
    /// Stops the repeating revert action before the coroutine takes over, so the two do not issue
    /// the action together.
    /// </summary>
    private void SuperAttackDamagedComplete()
    {
        CancelInvoke(ACTION_DASHATTACK_END_REVERT);
        StartCoroutine(DASH_ATTACK_END_REVERT);
    }

    /// <summary>
    /// Plays the wait action, waits pythonDashAttackWaitTime, then runs DashAttackEnd again, which
    /// counts one more end.
    /// </summary>
    private IEnumerator DashAttackEndRepeat()
    {
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_WAIT);
        yield return new WaitForSeconds(pythonDashAttackWaitTime);
        DashAttackEnd();
    }

    /// <summary>
    /// Moves right at the base dashAttackRevertSpeed until x reaches dashAttackPrePosX, then resets
    /// the dash count and reverts. If the boss is already at or right of that x, the loop is
    /// skipped. If no dash has started yet, that x is still 0.
    /// </summary>
    private IEnumerator DashAttackEndRevert()
    {
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT);
        while (transform.position.x < dashAttackPrePosX)
        {
            transform.position += Vector3.right * dashAttackRevertSpeed * Time.deltaTime;
            yield return null;
        }
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT_COMPLETE);
        pythonDashAttackCurrentCount = 0;
        SetRevertStartPos(0, 1);
    }

    /// <summary>
    /// A finished counter-damage animation resumes the dash sequence through DashAttackConfirm,
    /// unless a super attack is in progress.
    /// </summary>
    protected override void DamagedCounterAnimationComplete()
    {
        GETAnimator.AnimationCompleted = null;
        GETAnimator.AnimationEventTriggered = null;
        if (!isSuperAttackState)
        {
            DashAttackConfirm();
        }
    }

    /// <summary>
    /// Repeats the dash end until the count reaches pythonDashAttackMaxCount. With a max of 3, the
    /// counts after each DashAttackEnd are 1, 2 and 3, so two repeats run and the third end starts
    /// the walk back. A max of 0 or 1 walks back after the first end.
    /// </summary>
    private void DashAttackConfirm()
    {
        if (pythonDashAttackCurrentCount < pythonDashAttackMaxCount)
        {
            StartCoroutine(DASH_ATTACK_END_REPEAT);
        }
        else
        {
            StartCoroutine(DASH_ATTACK_END_REVERT);
        }
    }

    /// <summary>
    /// Each call either plays one more mouth action, whose completion starts a strike series, or
    /// resets the counter and reverts once lightningCounter actions have run. With lightningCounter
    /// 2 and lightningLRCounter 3, two actions bring three strikes each, and the third call ends
    /// the pattern.
    /// </summary>
    private void LightningAttackStart()
    {
        if (currentLightningCounter < lightningCounter)
        {
            Action(LANVAREX.CharacterAction.ACTION_PYTHON_LIGHTING, PythonLightningAttackComplete);
            currentLightningCounter++;
        }
        else
        {
            currentLightningCounter = 0;
            // Stopped by name, matching how the coroutine is started; this call comes from inside
            // that coroutine's last step.
            StopCoroutine("LightningShowWaitTime");
            SetRevertStartPos(2, 2);
        }
    }

    private void PythonLightningAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        UnitySingleton<AudioManager>.instance.PlaySound("PythonMouseFriction");
        StartCoroutine("LightningShowWaitTime");
        Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
    }

    /// <summary>
    /// Spawns lightningLRCounter strikes, lightningLRShowBetweenTime apart, at a fixed height. Each
    /// x comes from MathHelper.GetProbability between the cached camera x and that x plus
    /// cameraHalfLength. After lightningShowWaitTime it calls LightningAttackStart for the next
    /// step.
    /// </summary>
    private IEnumerator LightningShowWaitTime()
    {
        int currentLRLightningCounter = 0;
        while (currentLRLightningCounter < lightningLRCounter)
        {
            float cameraHalfLength = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X) * 0.5f;
            float resultProb = MathHelper.GetProbability(cameraCurrentPos.x, cameraCurrentPos.x + cameraHalfLength);
            //MAGIC_NO
            Vector3 showPosition = Vector3.right * resultProb + Vector3.up * 3.91f;
            UnitySingleton<AudioManager>.instance.PlaySound("PythonThunderstroke");

            // Each strike's animation event calls PythonLightningTrigger, which reads this latest
            // strike's attach point.
            pythonLightning = UnitySingleton<EffectManager>.instance.ShowEffect("Python_Lightning", showPosition, 1, false, PythonLightningTrigger);

            yield return new WaitForSeconds(lightningLRShowBetweenTime);
            currentLRLightningCounter++;
        }
        yield return new WaitForSeconds(lightningShowWaitTime);
        LightningAttackStart();
    }

    /// <summary>
    /// Takes x from the latest strike's first attach point and uses a fixed y. With no strike or no
    /// attach point, it keeps the previous lightningShowPos. It then spawns left and right damage
    /// effects there with the boss's attack damage and sends them off in opposite directions.
    /// </summary>
    private void PythonLightningTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        tk2dSpriteAttachPoint lightningAttachPoint = pythonLightning != null ? pythonLightning.GetComponent<tk2dSpriteAttachPoint>() : null;
        if (pythonLightning != null && lightningAttachPoint != null)
        {
            //MAGIC_NO
            lightningShowPos = lightningAttachPoint.attachPoints[0].position;
            lightningShowPos = Vector3.right * lightningShowPos.x + Vector3.up * 1.3f;
        }
        UnitySingleton<AudioManager>.instance.PlaySound("PythonElectricalMove");

        EffectDamageBase leftLightning = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Python_LightningLeft", lightningShowPos);
        EffectDamageBase rightLightning = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Python_LightningRight", lightningShowPos);
        int lightningDamage = GETStatInfo.GETAttackDamage();
        leftLightning.SetDamage(lightningDamage);
        rightLightning.SetDamage(lightningDamage);

        PythonLightningBehavior leftLightningbehavior = LightningBehaviorCheck(ref leftLightning);
        leftLightningbehavior.PythonLightningInit(this, Vector3.left);

        PythonLightningBehavior rightLightningbehavior = LightningBehaviorCheck(ref rightLightning);
        rightLightningbehavior.PythonLightningInit(this, Vector3.right);
    }

    /// <summary>
    /// Returns the effect's PythonLightningBehavior, adding one when missing, or null when the
    /// effect itself is null.
    /// </summary>
    private PythonLightningBehavior LightningBehaviorCheck(ref EffectDamageBase lightning)
    {
        if (lightning != null)
        {
            PythonLightningBehavior lightningbehavior = lightning.GetComponent<PythonLightningBehavior>();
            if (lightningbehavior == null)
            {
                lightningbehavior = lightning.gameObject.AddComponent<PythonLightningBehavior>();
            }
            return lightningbehavior;
        }
        return null;
    }

    /// <summary>
    /// Hides the outer eggs before the mouth action; EggController places and shows the middle egg.
    /// </summary>
    private void EggAttackStart()
    {
        eggList[0].SetActive(false);
        eggList[2].SetActive(false);
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_EGG, EggAttackComplete, EggAttackTrigger);
    }

    private void EggAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
    }

    /// <summary>
    /// Uses the head's attach point named Egg as the start position, or the boss's own position
    /// when there is none, and starts EggController by name.
    /// </summary>
    private void EggAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        UnitySingleton<AudioManager>.instance.PlaySound("PythonMouseFriction");
        Vector3 eggPosition = this.transform.position;

        var attachPoints = GetComponent<tk2dSpriteAttachPoint>().attachPoints;
        if (attachPoints != null && attachPoints.Count > 0)
        {
            for (int i = 0; i < attachPoints.Count; ++i)
            {
                if (attachPoints[i].name == "Egg")
                {
                    eggPosition = attachPoints[i].position;
                    break;
                }
            }
        }
        StartCoroutine("EggController", eggPosition);
    }

    /// <summary>
    /// Moves the egg at 10 units per second toward targetPos until its y reaches that y, snaps it
    /// there and sets isTopMoveComplete. For example, going from y 2.6 to 3.9 covers 1.3 units in
    /// about 0.13 seconds.
    /// </summary>
    private IEnumerator EggMoveTop(GameObject egg, Vector3 targetPos)
    {
        egg.SetActive(true);
        while (egg.transform.position.y < targetPos.y)
        {
            Vector3 beginPos = egg.transform.position;
            //MAGIC_NO
            Vector3 endPos = Vector3.MoveTowards(egg.transform.position, targetPos, 10 * Time.deltaTime);
            egg.transform.position = endPos;
            yield return null;
        }
        egg.transform.position = targetPos;
        isTopMoveComplete = true;
        yield break;
    }

    /// <summary>
    /// Mirror of EggMoveTop for a target below the egg; it sets isBottomMoveComplete instead.
    /// </summary>
    private IEnumerator EggMoveBottom(GameObject egg, Vector3 targetPos)
    {
        egg.SetActive(true);
        while (egg.transform.position.y > targetPos.y)
        {
            Vector3 beginPos = egg.transform.position;
            //MAGIC_NO
            Vector3 endPos = Vector3.MoveTowards(egg.transform.position, targetPos, 10 * Time.deltaTime);
            egg.transform.position = endPos;
            yield return null;
        }
        egg.transform.position = targetPos;
        isBottomMoveComplete = true;
        yield break;
    }

    /// <summary>
    /// Flies the middle egg from the mouth to a fixed point and splits the outer eggs above and
    /// below it. It then lights the eggs in turn and drops a damaging thunder strike on each one in
    /// the same order. It finishes with EggComplete.
    /// </summary>
    private IEnumerator EggController(Vector3 firstShowPos)
    {
        for (int i = 0; i < eggList.Count; ++i)
        {
            // Eggs are made kinematic so physics does not move them while they are positioned by
            // hand; EggAlphaComplete and ReceiveSuperAttackBegin undo this.
            eggList[i].rigidbody2D.isKinematic = true;
            eggList[i].GetComponent<tk2dSpriteAnimator>().Stop();
            // Sorting order 300 keeps the eggs one above the thunder effects, which are set to
            // 299.
            eggList[i].GetComponent<tk2dSprite>().SortingOrder = 300;
            eggList[i].GetComponent<tk2dSprite>().color = Color.white;
            //MAGIC_NO
            eggList[i].GetComponent<tk2dSprite>().SetSprite("Egg00");
        }
        //MAGIC_NO
        eggList[1].transform.position = firstShowPos;
        eggList[1].SetActive(true);

        // The middle egg flies toward x 7.3, y 2.6. The loop tests only x, so a start at or left
        // of 7.3 snaps straight there.
        while (eggList[1].transform.position.x > (Vector3.right * 7.3f + Vector3.up * 2.6f).x)
        {
            Vector3 beginPos = eggList[1].transform.position;
            Vector3 endPos = Vector3.MoveTowards(eggList[1].transform.position, Vector3.right * 7.3f + Vector3.up * 2.6f, 10 * Time.deltaTime);
            eggList[1].transform.position = endPos;
            yield return null;
        }
        eggList[1].transform.position = Vector3.right * 7.3f + Vector3.up * 2.6f;
        // The outer eggs start on the middle egg and split up and down from it.
        eggList[0].transform.position = eggList[1].transform.position;
        eggList[2].transform.position = eggList[1].transform.position;

        //MAGIC_NO
        StartCoroutine(EggMoveTop(eggList[0], Vector3.right * 7.3f + Vector3.up * 3.9f));
        //MAGIC_NO
        StartCoroutine(EggMoveBottom(eggList[2], Vector3.right * 7.3f + Vector3.up * 1.3f));

        // Waits for both split coroutines; the flags are then cleared for the next run.
        while (!isTopMoveComplete || !isBottomMoveComplete)
        {
            yield return null;
        }
        isTopMoveComplete = false;
        isBottomMoveComplete = false;

        int currentPingPongCount = 0;
        int pingPongMaxCount = eggList.Count;
        UnitySingleton<AudioManager>.instance.PlaySound("PythonEggLight");

        // A result of 0 fires the eggs in list order and 1 in reverse order. Any other result
        // skips both branches and goes straight to EggComplete.
        int thunderProb = MathHelper.GetProbability(0, 1);

        int thunderCount = 0;
        int thunderMaxCount = eggList.Count;

        // 앞에서부터
        if (thunderProb == 0)
        {
            currentPingPongCount = 0;
            // Lights the eggs one at a time, betweenEggWaitTime apart.
            while (currentPingPongCount < pingPongMaxCount)
            {
                eggList[currentPingPongCount].GetComponent<tk2dSpriteAnimator>().Play("Python_EggBegin");
                yield return new WaitForSeconds(betweenEggWaitTime);
                currentPingPongCount++;
            }

            yield return new WaitForSeconds(thunderAttackReadyWaitTime);

            thunderCount = 0;
            // For each egg in turn, that egg plays its end animation while the others reset to the
            // plain sprite. After thunderAttackWaitTime, a thunder strike with the boss's attack
            // damage lands on it. With 3 eggs and waits of 0.5, 1, 1 and 0.5 seconds, this phase
            // lasts 1.5 + 1 + 3 × 1.5 = 7 seconds.
            while (thunderCount < thunderMaxCount)
            {
                Vector3 thunderShowPos = Vector3.zero;
                for (int i = 0; i < eggList.Count; ++i)
                {
                    if (i == thunderCount)
                    {
                        eggList[i].GetComponent<tk2dSpriteAnimator>().Play("Python_EggEnd");
                        thunderShowPos = eggList[i].transform.position;
                    }
                    else
                    {
                        eggList[i].GetComponent<tk2dSpriteAnimator>().Stop();
                        eggList[i].GetComponent<tk2dSprite>().SetSprite("Egg00");
                    }
                }
                yield return new WaitForSeconds(thunderAttackWaitTime);

                thunderBase = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Python_Thunder", thunderShowPos);
                if (thunderBase != null)
                {

                    thunderBase.GetComponent<tk2dSprite>().SortingOrder = 299;
                    thunderBase.SetDamage(GETStatInfo.GETAttackDamage());
                    UnitySingleton<AudioManager>.instance.PlaySound("ElectricalSuperAttack");
                }
                yield return new WaitForSeconds(thunderBetweenWaitTime);

                thunderCount++;
            }
        }
        // 뒤에서 부터.
        else if (thunderProb == 1)
        {
            // Same steps as the forward branch, walking the list from the last egg to the first.
            currentPingPongCount = pingPongMaxCount - 1;
            while (currentPingPongCount >= 0)
            {
                eggList[currentPingPongCount].GetComponent<tk2dSpriteAnimator>().Play("Python_EggBegin");
                yield return new WaitForSeconds(betweenEggWaitTime);
                currentPingPongCount--;
            }

            yield return new WaitForSeconds(thunderAttackReadyWaitTime);

            thunderCount = pingPongMaxCount - 1;
            while (thunderCount >= 0)
            {
                Vector3 thunderShowPos = Vector3.zero;
                for (int i = 0; i < eggList.Count; ++i)
                {
                    if (i == thunderCount)
                    {
                        eggList[i].GetComponent<tk2dSpriteAnimator>().Play("Python_EggEnd");
                        thunderShowPos = eggList[i].transform.position;
                    }
                    else
                    {
                        eggList[i].GetComponent<tk2dSpriteAnimator>().Stop();
                        eggList[i].GetComponent<tk2dSprite>().SetSprite("Egg00");
                    }
                }

                yield return new WaitForSeconds(thunderAttackWaitTime);

                thunderBase = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Python_Thunder", thunderShowPos);
                if (thunderBase != null)
                {

                    thunderBase.GetComponent<tk2dSprite>().SortingOrder = 299;
                    thunderBase.SetDamage(GETStatInfo.GETAttackDamage());
                    UnitySingleton<AudioManager>.instance.PlaySound("ElectricalSuperAttack");
                }
                yield return new WaitForSeconds(thunderBetweenWaitTime);

                thunderCount--;
            }
        }


        EggComplete();
        yield break;
    }

    /// <summary>
    /// Fades each egg out, naming EggAlphaComplete as the callback with that egg as its argument,
    /// then sends the boss back with the egg delay and speed.
    /// </summary>
    private void EggComplete()
    {
        for (int i = 0; i < eggList.Count; ++i)
        {
            TK2DHelper.SpriteSubAlpha(eggList[i].GetComponent<tk2dSprite>(), 1, "EggAlphaComplete", false, eggList[i]);
        }

        SetRevertStartPos(eggAttackDelay, eggAttackMoveSpeed);
    }

    /// <summary>
    /// Runs after an egg's fade: restores its physics and hides it so the next egg pattern can
    /// reuse it.
    /// </summary>
    private void EggAlphaComplete(GameObject go)
    {
        if (go != null)
        {
            go.rigidbody2D.isKinematic = false;
            go.SetActive(false);
        }
    }

    /// <summary>
    /// A counter attack cuts the friction sound that several attacks start.
    /// </summary>
    protected override void SoundStopFromCounterAttack()
    {
        UnitySingleton<AudioManager>.instance.StopSound("PythonMouseFriction");
    }

    /// <summary>
    /// Adds the friction and damage sounds ahead of the base damaged sounds.
    /// </summary>
    protected override void PlaySoundFromDamagedRoutine()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("PythonMouseFriction");
        UnitySingleton<AudioManager>.instance.PlaySound("PythonDamage");
        base.PlaySoundFromDamagedRoutine();
    }

    /// <summary>
    /// Each damage taken plays the head damage action first; the base then applies the damage and
    /// its result is returned.
    /// </summary>
    protected override bool TakeDamaged(int damagedValue)
    {
        HeadDamagedAction();
        return base.TakeDamaged(damagedValue);
    }

    /// <summary>
    /// Body hits call ShowBarrierEffect, which this class overrides with an empty body, so no
    /// barrier effect appears.
    /// </summary>
    protected override void BodyDamagedAction()
    {
        base.BodyDamagedAction();
        if (HitRegion.Contains("Body"))
        {
            ShowBarrierEffect();
        }
    }
    protected override void ShowBarrierEffect()
    {
    }

    /// <summary>
    /// Plays the revert action before the base completion runs.
    /// </summary>
    protected override void RevertComplete()
    {
        Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
        base.RevertComplete();
    }

    /// <summary>
    /// Stops the body's animation and sets it to a fixed sprite index before the base die event.
    /// </summary>
    protected override void DieEventStart()
    {
        if (pythonBody != null)
        {
            pythonBody.GetComponent<tk2dSpriteAnimator>().Stop();
            //MAGIC_NO
            pythonBody.GetComponent<tk2dSprite>().SetSprite(47);
        }
        base.DieEventStart();
    }
}

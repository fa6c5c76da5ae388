/*
 * Drives a boss enemy on top of EnemyBehavior: it registers the boss FSM states, runs the
 * appearance sequence (warning panel, boss panel, dialog or aim event, then battle start with BGM)
 * and then cycles attack patterns through AutoStateMachine. Most timing goes through Unity Invoke,
 * InvokeRepeating and coroutines started by name, so the state between steps lives in fields such
 * as stateMachineDelay, patternCounter, isBossDamagePossibleState, isSuperAttackState and
 * isCounterAttackSuccess. After a dash, summon, counter hit or super attack, SetRevertStartPos
 * waits, walks the boss back to gameStartPosInMainGame and re-arms the pattern cycle. Damage
 * passes through AttackDamagedProcess, PlayDamaged and TakeDamaged, which scale it by the player's
 * boss-damage percentage and gate reactions on the current state. Many virtual hooks are empty
 * here so subclasses can replace single steps.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using LANVAREX;

/// <summary>
/// Boss base class; subclasses fill the pattern table in RandomPatternTableSetup and override the
/// empty hooks to give each boss its own attacks.
/// </summary>
public class BossBehavior : EnemyBehavior
{
    #region User Defined Variables
    /// <summary>
    /// Number of table slots PatternTableMix draws; every table passed to it must hold at least
    /// this many entries, because its inner search reads indexes 0 to 9 without checking the list
    /// length.
    /// </summary>
    public const int PERCENTAGE_MAX_COUNT		                = 10;
    private const string MIDDLE_BOSS_BGM                        = "boss_Final";
    private const string FINAL_BOSS_BGM                         = "boss_Middle";
    /// <summary>
    /// Passed to Invoke by name after the Damaged clip's length, so it must match the
    /// DamagedComplete method exactly; the same holds for the other method-name strings below that
    /// go to Invoke, InvokeRepeating, StartCoroutine or the dash tween's callWhenFinished.
    /// </summary>
    private const string DAMAGED_COMPLETE                       = "DamagedComplete";
    /// <summary>
    /// Animation clip name played by DamagedRoutine for a counter hit; its clip length also sets
    /// when DamagedCounterAnimationComplete runs.
    /// </summary>
    private const string DAMAGED_COUNTER                        = "DamagedCounter";
    private const string DAMAGED_COUNTER_ANIMATION_COMPLETE     = "DamagedCounterAnimationComplete";
    private const string COUNTER_ATTACK_COMPLETE_AFTER_MOTION   = "CounterAttackCompleteAfterMotion";
    private const string BOSS_GAME_START_AFTER_DELAY            = "BossGameStartAfterDelay";
    private const string AUTO_STATE_MACHINE                     = "AutoStateMachine";
    private const string REVERT_DELAY_USE                       = "RevertDelayUse";
    /// <summary>
    /// Substring searched for in HitRegion; only a hit whose region contains it, made while
    /// jumping, can damage a boss with isNotBodyDamaged set.
    /// </summary>
    private const string HEAD                                   = "Head";
    private const string RECEIVE_SUPER_ATTACK_REPEAT             = "ReceiveSuperAttackRepeat";
    /// <summary>
    /// Format for the summon group prefab path: {0} receives TK2DResourcesPath.BossEventPath and
    /// {1} the boss GameObject's name.
    /// </summary>
    private const string SUMMON_EVENT                           = "{0}SummonEvent_{1}";
    private const string DASH_ATTACKING_ON_UPDATE               = "DashAttackingOnUpdate";
    private const string DASH_ATTACK_END                        = "DashAttackEnd";
    private const string COUNTER_ATTACK_DAMAGED_CHECK           = "CounterAttackDamagedCheck";
    private const string WHITE_COLOR_TEXTURE                    = "WhiteColorTexture";
    private const string BLUE_COLOR_TEXTURE                     = "BlueColorTexture";
    /// <summary>
    /// Prefab name loaded under the public lock-on effect path for the outline shown when a counter
    /// attack breaks the lock-on.
    /// </summary>
    private const string LOCKON_BREAK_OUT_LINER_TEXTURE         = "Public_LockOnBreakOutLiner";
    protected const string BOSS_BAR_ROOT_ON                     = "bossBarRootOn";
    /// <summary>
    /// Name of the normal hit clip; BossAliveCheck and ReceiveSuperAttackEnd check whether it is
    /// still playing before letting the boss revert.
    /// </summary>
    protected const string DAMAGED                              = "Damaged";

    //Damage Routine Related(보스 피격 관련)
    [HideInInspector]
    public bool isUseWarningPanelCompleteFastStop               = false;                        //워닝 패널 애니 완료시 바로 스테이지 정지
    [HideInInspector]
    public bool isNotUseMoveEventFromScene                      = false;                        //씬에서 보스 나타날때 무브 무브 이벤트 사용 안함
    [HideInInspector]
    public bool isCameraShakeFromScene                          = false;                        //필드 멈출 때 카메라 셰이크 발동
    [HideInInspector]
    public bool isFlowStopFromBeginScene                        = false;                        //게임 시작 이벤트시 필드 정지 연출
    [HideInInspector]
    public bool isNotUseSetPosInMainGame                        = false;                        //게임 시작시 포지션 셋팅
    [HideInInspector]
    public bool isBossGameStartAction                           = false;                        //보스 게임 스타트
    [HideInInspector]
    public bool isUseBombEvent                                  = false;                        //보스 폭팔 이벤트

    /// <summary>
    /// Set true when a super attack ends with the boss still alive, and cleared at the end of every
    /// SetRevertStartPos call.
    /// </summary>
    protected bool  isSuperAttackState                          = false;                        //슈퍼어택 받을 수 있는 타이밍 체크
    /// <summary>
    /// Gates normal damage reactions in PlayDamaged; raised by SetRevertStartPos and
    /// ReceiveSuperAttackBegin, dropped when AutoStateMachine starts the next pattern.
    /// </summary>
    protected bool	isBossDamagePossibleState                   = false;                        //데미지를 입을 수 있는 타이밍 체크
    /// <summary>
    /// Set when the warning panel ends without a fast stop; BossMoveEventFromScene then slides the
    /// boss in and clears it on arrival.
    /// </summary>
    private bool    isMove                                      = false;                        //이동 신호

    public float    coinMinLeftVelocity                         = 0.0f;                         //코인 획득시 떨어질 코인의 최소 좌우값
    public float    coinMaxLeftVelocity                         = 0.0f;                         //코인 획득시 떨어질 코인의 최대 좌우값
    public float    coinMinUpVelocity                           = 0.0f;                         //코인 획득시 떨어질 코인의 최소 상향 값
    public float    coinMaxUpVelocity                           = 0.0f;                         //코인 획득시 떨어질 코인의 최대 상향 값
    public float    bossCounterAttackShowPosX                   = 0.0f;                         //보스 카운터 어택시 움직임 시작 포인트
    public float    coinTime                                    = 5.0f;             	     	//코인 떨어지는 생성주기 

    //counter Attack Var
    protected int   counterAttackDamaged                        = 0;
    /// <summary>
    /// Raised by each counter hit in PlayDamaged and cleared when a super attack begins or the
    /// counter clip finishes; AttackDamagedProcess reads it to zero normal hits.
    /// </summary>
    private int     currentCounterAttackNumber                  = 0;                            //카운터에 맞은 숫자
    public float    counterAttackDelay                          = 1.0f;                         //카운터 어택 되돌아가기 위한 딜레이 시간
    public float    counterAttackRevertSpeed                    = 2.0f;                         //카운터 어택 되돌아가기 위한 딜레이 시간 내에 이동 하는 속도

    //Summon Monster Related Variables (보조 npc출현관련 변수)
    public float    summonTime                                  = 3.0f;                         //소환 애니 시간
    /// <summary>
    /// Used as the revert delay after the summon animation completes, passed into
    /// SetRevertStartPos.
    /// </summary>
    public float    summonNPCDelay                              = 0.0f;                         //소환한 NPC의 이동 딜레이
    /// <summary>
    /// Used as the revert speed after summoning; a value of zero or below is replaced by 1 in
    /// SetRevertStartPos.
    /// </summary>
    public float    summonNPCMoveSpeed                          = 0.0f;                         //소환한 NPC의 속도
    public Vector3  summonAddPos                                = Vector3.zero;                 //소환 될 몬스터 추가 지점
    /// <summary>
    /// Child of summonGroup chosen by the most recent GETSummonNPC call; PlaySummonNPC walks its
    /// children to raise their sorting order.
    /// </summary>
    protected Transform summonNpc                               = null;                         //소환 대상

    /// <summary>
    /// Summon prefab instance, loaded once on the first GETSummonNPC call and reused for every
    /// later summon.
    /// </summary>
    private GameObject summonGroup                              = null;

    //Dash Attack Related Variables(돌진공격 관련)
    public Vector3  lockOnStartPos                              = Vector3.zero;              	//락온 시작점
    /// <summary>
    /// Lock-on target point; the related speed, scale and lifetime fields below are public settings
    /// not read by the methods here.
    /// </summary>
    public Vector3  lockOnEndPos                                = Vector3.zero;               	//락온 지점
    /// <summary>
    /// Only the x of the begin and end positions is used when a dash starts; y is taken from the
    /// boss's position at that moment.
    /// </summary>
    public Vector3  dashAttackMoveBeginPos                      = Vector3.zero;          	    //돌진 시작지점
    public Vector3  dashAttackMoveEndPos                        = Vector3.zero;             	//돌진 끝지점
    public float    lockOnMoveVelocity                          = 1.0f;				        //락온 움직일 때의 속도
    public float    lockOnScaleVelocity                         = 1.6f;		                //락온 커지는 속도
    public float    lockOnLiveTime                              = 1.0f;        		        //락온 생존시간
    /// <summary>
    /// Revert delay after the dash-end animation or custom action; it also becomes the state
    /// machine delay through SetRevertStartPos.
    /// </summary>
    public float    dashAttackRevertDelay                       = 1.0f;                	        //돌진공격 되돌아가기 위한 딜레이 시간
    public float    dashAttackRevertSpeed                       = 2.0f;                         //돌진공격 되돌아가기 위한 딜레이 시간 내에 이동 하는 속도
    public float    dashAttackMoveSetTime                       = 0.0f;                         //돌진시 이동시간
    /// <summary>
    /// Dash tween, created in LateInit when isUseTweenPositionComponent is set; its finish callback
    /// is DashAttackEnd, so the tween's end, not the dash animation, ends the dash.
    /// </summary>
    protected TweenPosition bossDashAttackTween;

    //Super Attack Related Variables (슈퍼어택 관련)
    public tk2dSprite   redTex;                                                                 // 붉은색 텍스쳐 
    /// <summary>
    /// Red and white overlay sprites used by BossDieChangeColor; LateInit loads them from resources
    /// only when the inspector leaves them empty.
    /// </summary>
    public tk2dSprite   whTex;                                                                  // 흰색 텍스쳐
    /// <summary>
    /// Revert delay after a super attack; SuperAttackDamaged also copies it into stateMachineDelay
    /// before the revert is scheduled.
    /// </summary>
    public float    superAttackDelay                            = 1.0f;                         //슈퍼어택 되돌아가기 위한 딜레이 시간
    public float    superAttackRevertSpeed                      = 2.0f;                         //슈퍼어택 되돌아가기 위한 딜레이 시간 내에 이동 하는 속도

    //Boss Game Start Related Variables
    public float    bossWarningPanelShowTime                    = 3.0f;                         //보스 경고 패널 시간
    /// <summary>
    /// X position of the boss's resting point in battle; the start, every revert and the scene move
    /// all bring the boss back to this x.
    /// </summary>
    public float    gameStartPosInMainGame                      = 8.8f;                        //메인 게임에서 움직일 포지션
    public float    flowStopSpeed                               = 2.5f;                         //게임 시작시 효과 연출
    /// <summary>
    /// Wait before BossGameStartAfterDelay runs, both after the boss panel closes and after an
    /// in-scene revert before the battle has begun.
    /// </summary>
    public float    bossStartDelay                              = 3.0f;                         //보스가 출현 해서 전투 시작하기 까지의 딜레이 시간
    /// <summary>
    /// Copied into stateMachineDelay at battle start so the first pattern begins after this delay.
    /// </summary>
    public float    bossFirstAttackDelay                        = 0.0f;                         //첫 스테이트 시작딜레이

    //State Machine Delay
    protected float stateMachineDelay                           = 0.0f;                         //State Machine 호출함수 
    /// <summary>
    /// Holds the revert speed last passed to SetRevertStartPos, after values of zero or below are
    /// replaced by 1.
    /// </summary>
    protected float stateMachineRevertSpeed                     = 1.0f;                         //State Machine 리버트 시 속도 변경

    //Random Pattern 
    protected int   patternCounter                              = 0;
    /// <summary>
    /// Pattern table filled by RandomPatternTableSetup; read through GETPatternList, which
    /// recreates it if it becomes null.
    /// </summary>
    private List<int> patternList                               = new List<int>();              //Pattern List

    /// <summary>
    /// Outline effect instance, kept hidden until a counter attack scales it up at the lock-on
    /// point and destroyed in DieEventStart.
    /// </summary>
    private GameObject lockOnBreakOutLiner                      = null;                         //락온 부서질때 테두리 이펙트
    /// <summary>
    /// Overlay sprite handed to the counter attack color effect together with WhiteTexture, and
    /// hidden when the boss dies.
    /// </summary>
    private tk2dSprite BlueTexture                              = null;                         //카운터 공격 텍스쳐
    public float    dieAfterSlowMotionPlayTime                  = 3.0f;                         //보스 사망 이후 슬로우 모션 연출 시간
    public float    dieAfterSlowMotionPlaySpeed                 = 0.125f;                       //보스 사망 이후 슬로우 모션 연출 속도

    private Transform moveTarget                                = null;                         //무브 타겟
    /// <summary>
    /// Multiplier read once in LateInit from the player's status; TakeDamaged multiplies every hit
    /// by it, so 0 means every hit deals 0.
    /// </summary>
    private float   BossGiveAddDamagePercent                    = 0;                            //보스에게 들어가는 공격력 퍼센티지
    /// <summary>
    /// Speed in units per second used by LeftMove and RightMove while walking back.
    /// </summary>
    private float   revertSpeed                                 = 0.0f;                         //보스 복귀 속도
    /// <summary>
    /// Time.time when the scene move first started waiting; BossMoveEventFromScene compares against
    /// it.
    /// </summary>
    private float   moveWaitBeginTime                           = 0.0f;
    /// <summary>
    /// Scene move end x set through MoveEndPositionFromScene; zero or below means
    /// gameStartPosInMainGame is used instead.
    /// </summary>
    private float   endPos                                      = 0.0f;
    public float    moveWaitTimeFromSceneEvent                  = 3.0f;                         //씬 이동 이벤트 시작전 딜레이 타임
    /// <summary>
    /// Makes the scene move wait time get recorded once; nothing in this class clears it, so a
    /// later move starts without the wait.
    /// </summary>
    private bool    isMoveEventSwitchOnlyOnceIn                 = false;

    //camera effect
    public float    shakeVerticalRange                          = 0;                            //상하로 진동하는 정도의 차이 
    public float    shakeHorizontalRange                        = 0;                            //좌우로 진동하는 정도의 차이 
    public float    shakeRollingRange                           = 0;                            //회전이 진동하는 정도의 차이
    public float    shakeRotateRange                            = 0;                            //회전 기울어지는 각도
    public float    shakeDistance                               = 0;                            //카메라 떨리는 정도
    public float    shakeSpeed                                  = 0;                            //카메라가 떨리는 속도
    public float    shakeDecay                                  = 0;                            //카메라 관성?
    
    /// <summary>
    /// Passed as the shake count to DoShake in PlayBossCameraShake, with the range fields above
    /// turned into direction vectors.
    /// </summary>
    public int      shakesNumberOf                              = 0;                            //카메라 떨리는 횟수

    /// <summary>
    /// Working vectors rebuilt per shake type; an unlisted type leaves the values from the previous
    /// shake in place.
    /// </summary>
    private Vector3 shakeRotationAmount                         = Vector3.zero;
    private Vector3 shakeAmount                                 = Vector3.zero;
    /// <summary>
    /// Cached stat component, filled lazily by GETStatInfo.
    /// </summary>
    private BOSSStatInfo bossStatInfo                           = null;
    private tk2dSprite WhiteTexture                             = null;

    public float    dieAfterRevertVelocity                      = 0;                            //죽을 때 되돌아 가는 속도
    public float    dieAfterRevertMaxPosX                       = 0;                            //죽을 때 출현 위치
    /// <summary>
    /// Not changed in this class; exposed through GETVictoryOrNextStageDelay.
    /// </summary>
    private float   victoryOrNextStageDelay                     = 0.5f;                         //승리 및 다음 단계 연출 호출 딜레이
    public bool     isBeHead                                    = false;                        //머리일 경우
    public bool     isNotBodyDamaged                            = false;                        //보스가 몸통 틱탁으로 맞을때 보스가 틱탁을 안맞고
    /// <summary>
    /// True from a counter hit until the counter clip finishes or a revert starts; while set,
    /// normal damage reactions are skipped.
    /// </summary>
    private bool    isCounterAttackSuccess                      = false;                        //카운터 어택에 당했나
    private int     currentBossAttackIndex                      = 0;                            //보스 공격 상태 값
    /// <summary>
    /// Chooses whether each dash phase plays its boss animation and chains on its completion, or
    /// calls the phase's custom hook instead.
    /// </summary>
    public DASH_BEGIN_ACTION dashBeginAction                    = DASH_BEGIN_ACTION.COMPLETE_AFTER_ACTION;
    public DASH_ING_ACTION dashIngAction                        = DASH_ING_ACTION.COMPLETE_AFTER_ACTION;
    public DASH_END_ACTION dashEndAction                        = DASH_END_ACTION.COMPLETE_AFTER_ACTION;

    /// <summary>
    /// Returned by isDamageAcceptConfirm; while true, PlayDamaged skips the normal damage reaction.
    /// </summary>
    protected bool  isDamageAccept                              = false;
    /// <summary>
    /// Key passed to DataManager.GETNPCForStage to get stats for summoned minions.
    /// </summary>
    protected string SUMMON                                     = "Sumon";
    /// <summary>
    /// Clip name for the revert animation; BossDamageAfterAction resets it before playing it.
    /// </summary>
    protected string REVERT                                     = "Revert";

    //Use Use Delegate
    public bool     isAllGameStateRunFromBossGameStart          = true;                         //보스가 출현될 때 전체게임 전체 스탯을 동작시킨다.
    /// <summary>
    /// When false, a counter hit deals no counterAttackDamaged, and AttackDamagedProcess zeroes
    /// normal hits after the counter until a counter hit is counted.
    /// </summary>
    public bool     isUseTakeDamagedFromCounterAttack           = true;                         //카운터 어택에서 TakeDamaged 을 사용 하는가
    public bool     isCameraShakeUseFromDashEndAttack           = true;                         //대시공격 이후 카메라 셰이크 발생 동작
    public bool     isUseFlowStopFromConvertPosition            = true;                         //필드 정지 
    /// <summary>
    /// Read in InitFsm, so it must be set before the FSM is built; when false, no STATE_BOSS_DIE
    /// state or action is registered here.
    /// </summary>
    public bool     isUseBaseDieState                           = true;                         //죽는거 초기화용
    /// <summary>
    /// When false, BossGameStart calls StateMachineNotUse instead of starting the automatic pattern
    /// cycle.
    /// </summary>
    public bool     isUseStateMachineGame                       = true;                         //State 머신 공통 정책으로 가고 있지만 일단 자기 하고 싶은대로 하게 하지
    public bool     isUseTweenPositionComponent                 = true;                         //tween position 사용 하는지 여부

    /// <summary>
    /// Never returns null: a null list is replaced with a new empty one first.
    /// </summary>
    public List<int> GETPatternList
    {
        get
        {
            if (patternList == null)
                patternList = new List<int>();

            return patternList;
        }
    }

    /// <summary>
    /// Caches the BOSSStatInfo on this object on first access; if there is none, the lookup is
    /// retried on every access and null is returned.
    /// </summary>
    public BOSSStatInfo GETStatInfo
    {
        get
        {
            if (bossStatInfo == null)
            {
                bossStatInfo = GetComponent<BOSSStatInfo>();
            }
            return bossStatInfo;
        }
    }

    public tk2dSprite GETWhiteTexture
    {
        get
        {
            return WhiteTexture;
        }
    }

    /// <summary>
    /// Set from outside this class; AttackDamagedProcess checks it for the Head substring.
    /// </summary>
    public string HitRegion
    {
        get;
        set;
    }

    public float GETDieAfterSlowMotionPlayTime
    {
        get { return dieAfterSlowMotionPlayTime; }
    }

    public float GETDieAfterSlowMotionPlaySpeed
    {
        get { return dieAfterSlowMotionPlaySpeed; }
    }

    public float GETDieAfterRevertVelocityX
    {
        get { return dieAfterRevertVelocity; }
    }

    public float GETDieAfterRevertMaxPosX
    {
        get { return dieAfterRevertMaxPosX; }
    }

    public float GETVictoryOrNextStageDelay
    {
        get { return victoryOrNextStageDelay; }
    }

    public bool GETIsBeHead
    {
        get { return isBeHead; }
    }

    public bool GETIsNotBodyDamaged
    {
        get { return isNotBodyDamaged; }
    }

    public bool GETIsCounterAttackSuccess
    {
        get { return isCounterAttackSuccess; }
        set { isCounterAttackSuccess = value; }
    }
    
    public int GETCurrentBossAttackIndex
    {
        get { return currentBossAttackIndex; }
        set { currentBossAttackIndex = value; }
    }

    public bool GETIsSuperAttackState
    {
        get { return isSuperAttackState; }
    }

    /// <summary>
    /// Selects the reaction in PlayDamaged and DamagedRoutine: a normal hit or the hit from a
    /// successful counter attack.
    /// </summary>
    protected enum DamageType
    {
        DAMAGED = 0,
        COUNTER_DAMAGED = 1,
    };

    /// <summary>
    /// COMPLETE_AFTER_ACTION plays the phase's boss animation and chains on its completion;
    /// CUSTOM_ACTION hands the phase to an overridable hook.
    /// </summary>
    public enum DASH_BEGIN_ACTION
    {
        COMPLETE_AFTER_ACTION = 0,
        CUSTOM_ACTION = 1,
    };
    
    public enum DASH_ING_ACTION
    {
        COMPLETE_AFTER_ACTION = 0,
        CUSTOM_ACTION = 1,
    };
    
    public enum DASH_END_ACTION
    {
        COMPLETE_AFTER_ACTION = 0,
        CUSTOM_ACTION = 1,
    };

    #endregion
    #region Use Function
    /// <summary>
    /// Prepares the boss after the base init: sets the "BlendVertexColor" shader on the sprite
    /// collection's material instances and rebuilds the sprite, builds the pattern table, registers
    /// this boss as the lock-on target, loads the color overlays and lock-on outline, reads the
    /// boss-damage multiplier, starts the counter-damage poll and sets up the dash tween.
    /// </summary>
    protected override void LateInit()
    {
        base.LateInit();

        Shader sdr = Resources.Load("BlendVertexColor", typeof(Shader)) as Shader;

        tk2dSprite sp = GetComponent<tk2dSprite>();

        if (sp != null && sp.Collection.materialInsts != null)
        {
            for (int i = 0; i < sp.Collection.materialInsts.Length; ++i)
            {
                sp.Collection.materialInsts[i].shader = sdr;
            }
        }

        sp.ForceBuild();

        // Pattern table must exist before the first AutoStateMachine call, which reads its count.
        RandomPatternTableSetup();

        UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent = false;
        InGamePlayManager.instance.SetUseLockOnNPC(this);

        if (redTex == null)
        {
            redTex = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + "RedColorTexture").GetComponent<tk2dSprite>();
        }

        if (whTex == null)
        {
            whTex = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + WHITE_COLOR_TEXTURE).GetComponent<tk2dSprite>();
        }

        if (WhiteTexture == null)
            WhiteTexture = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + WHITE_COLOR_TEXTURE).GetComponent<tk2dSprite>();

        if (BlueTexture == null)
            BlueTexture = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + BLUE_COLOR_TEXTURE).GetComponent<tk2dSprite>();

        if (lockOnBreakOutLiner == null)
        {
            lockOnBreakOutLiner = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.PublicLockOnEffectPath + LOCKON_BREAK_OUT_LINER_TEXTURE);
            lockOnBreakOutLiner.SetActive(false);
        }

        BossGiveAddDamagePercent = PlayerAccountManager.instance.GetPlayerAllStatus.BossGiveAddDamagePercent;

        // Polls every 0.01 seconds until health is above zero, then fixes the counter attack
        // damage and stops.
        InvokeRepeating(COUNTER_ATTACK_DAMAGED_CHECK, 0.01f, 0.01f);
        
        //Dash Attack
        if(isUseTweenPositionComponent)
        {
            // An existing tween is reused; otherwise one is added so DashAttacking always has a
            // tween to drive.
            if (bossDashAttackTween != null)
            {
                TweenPositionInit();
            }
            else
            {
                bossDashAttackTween = gameObject.AddComponent<TweenPosition>();
                TweenPositionInit();
            }
        }
        Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// Shuffles a weighted table of pattern indexes by drawing values through
    /// MathHelper.GetProbability(0, tableMaxCount - 1) and moving each match from the first 10
    /// slots into a new list. A matched slot is overwritten with tableMaxCount so it cannot match
    /// again, and a draw that matches nothing is retried. For example, table {0,0,0,1,1,1,1,2,2,2}
    /// with tableMaxCount 3: drawing 1 consumes slot 3 and appends 1, so values that fill more
    /// slots come out more often. The caller's list is cleared on return.
    /// </summary>
    private List<int> PatternTableMix(List<int> table, int tableMaxCount)
    {
        // Sorting puts duplicate values next to each other, so a draw always consumes the lowest
        // remaining slot with that value.
        table.Sort();

        List<int> originTable = new List<int>();                //기준 리스트
        List<int> NewTable = new List<int>();                   //만들어진 리스트

        // tableMaxCount doubles as the "nothing found" marker, since valid draws lie below it.
        int FixedValue = tableMaxCount;                         //랜덤으로 뽑아진 리스트에 들어간 갯수
        int BackUpIndex = 0;

        for (int i = 0; i < tableMaxCount; i++)                              //기존 리스트에 넣기
        {
            originTable.Add(i);
        }

        for (int i = 0; i < PERCENTAGE_MAX_COUNT; i++)
        {
            int originValue = MathHelper.GetProbability(0, tableMaxCount - 1);

            for (int j = 0; j < PERCENTAGE_MAX_COUNT; j++)
            {
                if (table[j] == originValue)
                {
                    FixedValue = table[j];
                    table[j] = tableMaxCount;
                    break;
                }
            }

            // No unused slot held the drawn value: i is set back to the last successful index so
            // the loop draws again.
            if (FixedValue == tableMaxCount)
            {
                i = BackUpIndex;
            }
            else
            {
                // originTable holds 0 to tableMaxCount - 1, so this only checks that the drawn
                // value is inside that range before appending it.
                for (int k = 0; k < tableMaxCount; k++)
                {
                    if (originTable[k] == FixedValue)
                    {
                        NewTable.Add(FixedValue);
                        break;
                    }
                }

                FixedValue = tableMaxCount;
                BackUpIndex = i;
            }
        }

        table.Clear();

        return NewTable;
    }

    /// <summary>
    /// Empty here; subclasses fill patternList, usually through PatternTableMixed. AutoStateMachine
    /// calls it again whenever the cycle wraps.
    /// </summary>
    protected virtual void RandomPatternTableSetup()
    {

    }

    /// <summary>
    /// Exposes the private shuffle to subclasses; the table passed in is cleared and a new list is
    /// returned.
    /// </summary>
    protected List<int> PatternTableMixed(List<int> table, int attackMaxCount)
    {
        return PatternTableMix(table, attackMaxCount);
    }

    /// <summary>
    /// 카운터 어텍 데미지 계산 
    /// </summary>
    private void CounterAttackDamagedCheck()
    {
        // The first call with health above zero stops the poll, so later health changes do not
        // change the counter damage. Integer math: health 2000 gives 10000 / 100 = 100, while
        // health 19 gives 95 / 100 = 0.
        if (GETStatInfo != null && GETStatInfo.GetHealth > 0)
        {
            CancelInvoke(COUNTER_ATTACK_DAMAGED_CHECK);
            counterAttackDamaged = (GETStatInfo.GetHealth * 5) / 100;   
        }
    }

    #region Dash Attack
    /// <summary>
    /// 대시 공격 지점 이동용
    /// </summary>
    private void TweenPositionInit()
    {
        // Defaults for the dash tween; DashAttacking replaces from, to and duration with the
        // current y before each dash.
        bossDashAttackTween.from = dashAttackMoveBeginPos;
        bossDashAttackTween.to = dashAttackMoveEndPos;
        bossDashAttackTween.duration = dashAttackMoveSetTime;
        bossDashAttackTween.ignoreTimeScale = false;
        bossDashAttackTween.eventReceiver = gameObject;
        bossDashAttackTween.callWhenFinished = DASH_ATTACK_END;
        // Starts disabled so the boss does not move until a dash starts it.
        bossDashAttackTween.enabled = false;
    }
    #endregion

    #region FSM Function

    /// <summary>
    /// Adds the boss states on top of the base FSM; each state is registered together with its
    /// entry in playerStates and playerActions, in the same order.
    /// </summary>
    protected override void InitFsm()
    {
        base.InitFsm();

        FSM.AddState(CharacterState.STATE_BOSS_IDLE, RootCharacterState(gameObject.AddComponent<BossIdleState>()));
        FSM.AddState(CharacterState.STATE_BOSS_REVERT, RootCharacterState(gameObject.AddComponent<BossRevertState>()));
        FSM.AddState(CharacterState.STATE_BOSS_SUMMON, RootCharacterState(gameObject.AddComponent<BossSummonState>()));
        FSM.AddState(CharacterState.STATE_BOSS_DASHATTACK_BEGIN, RootCharacterState(gameObject.AddComponent<BossDashAttackBeginState>()));
        FSM.AddState(CharacterState.STATE_BOSS_DASHATTACK_ING, RootCharacterState(gameObject.AddComponent<BossDashAttackIngState>()));
        FSM.AddState(CharacterState.STATE_BOSS_DASHATTACK_END, RootCharacterState(gameObject.AddComponent<BossDashAttackEndState>()));
        FSM.AddState(CharacterState.STATE_BOSS_CONVERT_IDLE, RootCharacterState(gameObject.AddComponent<BossConvertIdleState>()));

        playerStates.Add(CharacterState.STATE_BOSS_IDLE);
        playerStates.Add(CharacterState.STATE_BOSS_REVERT);
        playerStates.Add(CharacterState.STATE_BOSS_SUMMON);
        playerStates.Add(CharacterState.STATE_BOSS_DASHATTACK_BEGIN);
        playerStates.Add(CharacterState.STATE_BOSS_DASHATTACK_ING);
        playerStates.Add(CharacterState.STATE_BOSS_DASHATTACK_END);
        playerStates.Add(CharacterState.STATE_BOSS_CONVERT_IDLE);

        playerActions.Add(CharacterAction.ACTION_BOSS_IDLE);
        playerActions.Add(CharacterAction.ACTION_BOSS_REVERT);
        playerActions.Add(CharacterAction.ACTION_BOSS_SUMMON);
        playerActions.Add(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN);
        playerActions.Add(CharacterAction.ACTION_BOSS_DASHATTACK_ING);
        playerActions.Add(CharacterAction.ACTION_BOSS_DASHATTACK_END);
        playerActions.Add(CharacterAction.ACTION_BOSS_CONVERT_IDLE);
        
        if (isUseBaseDieState == true)
        {
            FSM.AddState(CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<BossDieState>()));
            playerStates.Add(CharacterState.STATE_BOSS_DIE);
            playerActions.Add(CharacterAction.ACTION_BOSS_DIE);
        }
    }

    /// <summary>
    /// Starts the appearance sequence; subclasses can replace it to skip or extend the warning
    /// panel.
    /// </summary>
    protected virtual void BossAppearanceEvent()
    {
        WarningPanelEvent();
    }

    protected virtual void BossAppearedInEvent()
    {
        
    }

    /// <summary>
    /// 워닝 패널 이벤트 시작
    /// </summary>
    private void WarningPanelEvent()
    {
        // WarningPanelEndEvent runs when the panel finishes, after bossWarningPanelShowTime.
        UIWarningPanel.ShowWarningPanel(bossWarningPanelShowTime, WarningPanelEndEvent);
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 워닝 패널 애니메이션 이벤트 종료 및 보스 패널 이벤트 시작
    /// </summary>
    protected virtual void WarningPanelEndEvent()
    {
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            // Cancels an earlier poll first so only one repeating call is active.
            if (IsInvoking("WaitWarningPanelCallBack"))
            {
                CancelInvoke("WaitWarningPanelCallBack");
            }
            InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        }
        else
        {
            if(isUseWarningPanelCompleteFastStop == true)
            {
                if(isCameraShakeFromScene)
                {
                    UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStart(CameraShakeType.Vertical, true);
                }
                UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, false);
            }
            else if(!isNotUseMoveEventFromScene)
            {
                isMove = true;
            }
        }
    }

    /// <summary>
    /// 워닝 패널이 끝나지 않았을 경우 웨이팅
    /// </summary>
    public virtual void WaitWarningPanelCallBack()
    {
        if (!UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            CancelInvoke("WaitWarningPanelCallBack");
            WarningPanelEndEventCall();
            
            if(isUseWarningPanelCompleteFastStop == true)
            {
                if (isCameraShakeFromScene)
                {
                    UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStart(CameraShakeType.Vertical, true);
                }
                UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, false);
            }
            else if(!isNotUseMoveEventFromScene)
            {
                isMove = true;
            }
        }
    }

    public virtual void WarningPanelEndEventCall()
    { }

    /// <summary>
    /// 파이널 보스 판넬 이벤트 시작
    /// </summary>
    public void FinalBossPanelEvent()
    {
        CustomActionFromFinalBossPanel();
		UIBossAppearPanel.ShowBossAppearPanel(BossPanelEventComplete);
    }

    protected virtual void CustomActionFromFinalBossPanel()
    {
        this.Action(CharacterAction.ACTION_BOSS_IDLE);
    }

    /// <summary>
    /// 보스 나타날 때 호출
    /// </summary>
    public virtual void BossPanelEventComplete()
    {
        // BossGameStartAfterDelay runs after bossStartDelay seconds.
        Invoke(BOSS_GAME_START_AFTER_DELAY, bossStartDelay);
    }

    /// <summary>
    /// 튜토리얼 보스
    /// </summary>
    protected virtual void BossGameFromTutorialEvent()
    {
        UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent = false;
        UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = true;
        BossGameStart();
    }

    /// <summary>
    /// 보스로 모드 변경
    /// </summary>
    protected void BossGameStartAfterDelay()
    {
        // Cancelled first because this method is also scheduled from RevertCompleteInScene, so a
        // second pending call is dropped.
        CancelInvoke(BOSS_GAME_START_AFTER_DELAY);

        // Guerrilla, Boss and Experience modes and the tutorial chapter (0) go straight to the aim
        // event; other modes show the boss dialog first and start the aim event when it ends. A
        // missing or wrong panel logs an error and starts the aim event directly, so the sequence
        // does not stall.
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case GameMode.Guerrilla:
            case GameMode.Boss:
            case GameMode.Experience:
                BossAimEventStart();
                break;
            default:
                if (UnitySingleton<DataManager>.instance.Chapter == 0)           //튜토리얼일 때
                {
                    BossAimEventStart();
                }
                else
                {
                    UIPanelBase bossDialogPanel1 = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.BOSSDIALOG_PANEL);

                    if (bossDialogPanel1)
                    {
                        UIBossDialogPanel bossDialogPanel = bossDialogPanel1 as UIBossDialogPanel;
                        
                        if (bossDialogPanel)
                        {
                            bossDialogPanel.StartDialog(BossDialogPlayingState.Begin, BossAimEventStart);
                        }
                        else
                        {
                            Debug.LogError("bossDialogPanel is null");
                            BossAimEventStart();
                        }
                    }
                    else
                    {
                        Debug.LogError("bossDialogPanel is null");
                        BossAimEventStart();
                    }
                }
                break;
        }
    }

    private void BossAimEventStart()
    {
        UnitySingleton<InGamePlayManager>.instance.GETAimEvent.EventStart();
    }

    /// <summary>
    /// Forwards to the overridable aim-end hook.
    /// </summary>
    private void BossAimEventEnd()
    {
        BossAimEventCustom();
    }

    /// <summary>
    /// Plays the convert-idle animation; when it completes, BossGameFromTutorialEvent starts the
    /// battle. Marks the battle as started and turns on the main game boss panel, then calls
    /// bossBarRootOn on it by name.
    /// </summary>
    protected virtual void BossAimEventCustom()
    {
        this.Action(CharacterAction.ACTION_BOSS_CONVERT_IDLE, (animator, clip) => BossGameFromTutorialEvent());

        if(isUseFlowStopFromConvertPosition)
        {
            UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, false);
        }

        UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = true;
		
		GameObject MainGameBossRoot = UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.gameObject;
		
		if(MainGameBossRoot)
		{
	        MainGameBossRoot.SetActive(true);
			UtilManager.CallFunctionFromTarget(MainGameBossRoot, BOSS_BAR_ROOT_ON);
		}
    }

    /// <summary>
    /// 보스 게임 시작
    /// </summary>
    private void BossGameStart()
    {
        // Starts the battle: plays the start action, places the boss at gameStartPosInMainGame
        // unless turned off, resumes a paused animator, picks the BGM, sets the first attack delay
        // and the manager flags, and then starts the pattern cycle unless BossGameStartAction has
        // set isBossGameStartAction to take over.
        ActionFromBossGameStart();
        if(!isNotUseSetPosInMainGame)
        {
           // Keeps the current y and only replaces x.
           transform.position = Vector3.right * gameStartPosInMainGame + Vector3.up * transform.position.y;
        }
        
        if (GETAnimator.Paused)
            GETAnimator.Resume();

        // BGM choice: Guerrilla and Boss modes use the boss track; in the main mode stage 5 uses
        // it, and stage 10 uses the final track when the chapter is MaxChapterHalf - 1 or
        // MaxChapter, else the boss track. Other stages keep the current music, and in the
        // tutorial chapter only the object named DTank plays the tutorial track.
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case GameMode.Guerrilla:
            case GameMode.Boss:
                UnitySingleton<AudioManager>.instance.PlayBGM("BossStage_Intro", "BossStage_Loop", false);
                break;
            default:
                if (UnitySingleton<DataManager>.instance.Chapter != 0)            //메인모드이면서 튜토리얼이 아닐 때
                {
                    switch (UnitySingleton<DataManager>.instance.Stage)
                    {
                        case 5:
                            UnitySingleton<AudioManager>.instance.PlayBGM("BossStage_Intro", "BossStage_Loop", false);
                            break;
                        case 10:
                            if (UnitySingleton<DataManager>.instance.Chapter == (Common.MaxChapterHalf - 1) || UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter)
                                UnitySingleton<AudioManager>.instance.PlayBGM("FinalStage_Intro", "FinalStage_Loop", false);
                            else
                                UnitySingleton<AudioManager>.instance.PlayBGM("BossStage_Intro", "BossStage_Loop", false);
                            break;
                    }
                }
                else//튜토리얼일 때 사운드
                {
                    if (gameObject.name == "DTank")
                        UnitySingleton<AudioManager>.instance.PlayBGM("Tutorial_Intro","Tutorial_Loop",false);
                }
                break;
        }

        // The first pattern waits bossFirstAttackDelay; later patterns use the delay set by each
        // revert.
        stateMachineDelay = bossFirstAttackDelay;                        // 스테이트 머신 딜레이
        UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent = false;
        UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = true;
        if (isAllGameStateRunFromBossGameStart)
        {
            UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = true;
        }
        BossGameStartAction();
        // Read after BossGameStartAction so that hook can set the flag and take over the start
        // from here.
        if (!isBossGameStartAction)
        {
            UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
            if (isUseStateMachineGame)
                PlayBossAutoStateMachine();
            else
                StateMachineNotUse();
        }

        UnitySingleton<InGamePlayManager>.instance.GETIsPreventTheUseOfSkill = false;
    }

    protected virtual void StateMachineNotUse()
    {
        
    }

    protected virtual void ActionFromBossGameStart()
    {
        this.Action(CharacterAction.ACTION_BOSS_REVERT);
    }

    protected virtual void BossGameStartAction()
    {

    }

    #region DashAttack

    /// <summary>
    /// 대시 공격 첫 날개짓 기모으기
    /// </summary>
    protected virtual void DashAttackBegin()
    {
        UnitySingleton<InGamePlayManager>.instance.GETIsDashAttackState = true;
        switch(dashBeginAction)
        {
            case DASH_BEGIN_ACTION.COMPLETE_AFTER_ACTION:
                this.Action(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN, DashBeginAttackComplete, DashBeginAttackTrigger);
                break;
            case DASH_BEGIN_ACTION.CUSTOM_ACTION:
                CustomActionFromDashBeginAttack();
                break;
        }
    }

    /// <summary>
    /// The begin animation's completion leads into the actual dash.
    /// </summary>
    protected virtual void DashBeginAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        DashAttacking();
    }
    
    protected virtual void DashBeginAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    { }


    protected virtual void CustomActionFromDashBeginAttack()
    { }

    /// <summary>
    /// 실제 돌진공격
    /// </summary>
    protected virtual void DashAttacking()
    {
        switch(dashIngAction)
        {
            case DASH_ING_ACTION.COMPLETE_AFTER_ACTION:
                this.Action(CharacterAction.ACTION_BOSS_DASHATTACK_ING, DashIngAttackComplete, DashIngAttackTrigger);
                break;
            case DASH_ING_ACTION.CUSTOM_ACTION:
                CustomActionFromDashIngAttack();
                break;
        }

        Vector3 BeginPos = Vector3.right * dashAttackMoveBeginPos.x + Vector3.up * transform.position.y;
        Vector3 endPos = Vector3.right * (dashAttackMoveEndPos.x) + Vector3.up * transform.position.y;

        NGUIHelper.SetTweenPosition(bossDashAttackTween, BeginPos, endPos, dashAttackMoveSetTime);

        StartCoroutine(DASH_ATTACKING_ON_UPDATE, endPos.x);
    }

    protected virtual void DashIngAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        DashAttacking();
    }

    protected virtual void DashIngAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    { }

    protected virtual void CustomActionFromDashIngAttack()
    { }

    /// <summary>
    /// Per-frame dash hook loop; it stops by itself once x reaches endPos, so it expects a dash
    /// that moves left.
    /// </summary>
    private IEnumerator DashAttackingOnUpdate(float endPos)
    {
        while (transform.position.x > endPos)
        {
            DashAttackingUpdate();
            yield return null;
        }
    }

    protected virtual void DashAttackingUpdate()
    { }

    /// <summary>
    /// Ends the dash when the tween finishes: stops every DashAttackingOnUpdate coroutine started
    /// by name on this behaviour, removes lock-on effects, resets the sprite color and dash flag,
    /// optionally shakes the camera, then runs the end phase.
    /// </summary>
    protected virtual void DashAttackEnd()
    {
        StopCoroutine(DASH_ATTACKING_ON_UPDATE);
        HaveFastDeActiveLockOn();
        UnitySingleton<TK2DHelper>.instance.SetColor(GETSprite, Color.white);
        UnitySingleton<InGamePlayManager>.instance.GETIsDashAttackState = false;

        if (isCameraShakeUseFromDashEndAttack)
        {
            UnitySingleton<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll, false);
        }

        DashAttackEndCustomEvent();
    }

    protected virtual void HaveFastDeActiveLockOn()
    {
        UnitySingleton<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
    }

    /// <summary>
    /// After the end animation the boss waits dashAttackRevertDelay and walks back at
    /// dashAttackRevertSpeed.
    /// </summary>
    protected virtual void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);
    }

    protected virtual void DashEndAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    { }

    /// <summary>
    /// By default the custom end phase reverts at once with the dash revert settings; overrides
    /// that skip this call must start the revert themselves.
    /// </summary>
    protected virtual void CustomActionFromDashEndAttack()
    { 
        SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);
    }

    /// <summary>
    /// 마무리 대시 애니를 어떤식으로 할건지 결정 가능 애니메이션 완료 , 커스텀이벤트
    /// </summary>
    protected virtual void DashAttackEndCustomEvent()
    {
        switch(dashEndAction)
        {
            case DASH_END_ACTION.COMPLETE_AFTER_ACTION:
                this.Action(CharacterAction.ACTION_BOSS_DASHATTACK_END, DashEndAttackComplete, DashEndAttackTrigger);
                break;
            case DASH_END_ACTION.CUSTOM_ACTION:
                CustomActionFromDashEndAttack();
                break;
        }
    }
    #endregion

    #region SummonNPC Fucntion

    /// <summary>
    /// Waits one frame, plays the summon animation (its completion starts the revert), waits
    /// summonTime, then summons a random minion and draws its child sprites one order above the
    /// boss.
    /// </summary>
    IEnumerator PlaySummonNPC()
    {
        yield return null;

        this.Action(CharacterAction.ACTION_BOSS_SUMMON, SummonNPCComplete, SummonNPCTrigger);
        yield return new WaitForSeconds(summonTime);

        // Stats are set only the first time the summon group is loaded, because GETSummonNPC skips
        // that block once summonGroup exists.
        Transform SummonNPCRoot = GETSummonNPC(true);
        UnitySingleton<MonsterMananger>.instance.SummonMonster(SummonNPCRoot, false);
        
        for(int nChildIndex = 0; nChildIndex < summonNpc.childCount; nChildIndex++)
        {
            if(summonNpc.GetChild(nChildIndex) != null)
            {
                tk2dSprite summonNpcSprite = summonNpc.GetChild(nChildIndex).GetComponent<tk2dSprite>();
                if(summonNpcSprite != null)
                {
                    summonNpcSprite.SortingOrder = GETSprite.SortingOrder + 1;
                }
            }
        }
    }

    /// <summary>
    /// Loads the summon group prefab once, parented under the NPC group and then moved to the world
    /// origin, and picks a child by a random index. Children must be named by their index ("0",
    /// "1", ...) because the pick is a FindChild on the number as a string. The chosen child is
    /// placed at summonAddPos and stored in summonNpc.
    /// </summary>
    protected Transform GETSummonNPC(bool isUseSetStat = true)
    {
        summonNpc = null;

        if (summonGroup == null)
        {
            summonGroup = UnitySingleton<ResourceManager>.instance.LoadPrefap(string.Format(SUMMON_EVENT , TK2DResourcesPath.BossEventPath, gameObject.name), Singleton<Groups>.instance.GETNPCGroup, transform.position);
            summonGroup.transform.position = Vector3.zero;

            if (isUseSetStat)//플레이 이른 데이터 셋팅
            {
                //boss 쫄병 셋팅으로 변경
                NPCStat SummonEnemyStat = UnitySingleton<DataManager>.instance.GETNPCForStage(SUMMON);
                UnitySingleton<MonsterMananger>.instance.SetStat(SummonEnemyStat);
            }

        }
        int selectNPC = summonGroup.transform.childCount;
        int ranNPC = NGUITools.RandomRange(0, selectNPC - 1);

        summonNpc = summonGroup.transform.FindChild(ranNPC.ToString());

        summonNpc.transform.position = summonAddPos;

        return summonNpc;
    }

    protected virtual void SummonNPCTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    { }

    private void SummonNPCComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        SetRevertStartPos(summonNPCDelay, summonNPCMoveSpeed);
    }

    #endregion

    /// <summary>
    /// 슈퍼아머 공격 받기
    /// </summary>
    protected virtual void receiveSuperAttack(Color changeColor)
    { }

    /// <summary>
    /// Opens the super attack window: damage is allowed, counter state is cleared, and
    /// ReceiveSuperAttackRepeat keeps the boss frozen every 0.01 seconds until
    /// ReceiveSuperAttackEnd cancels it.
    /// </summary>
    protected virtual void ReceiveSuperAttackBegin()
    {
        isBossDamagePossibleState = true;
        isCounterAttackSuccess = false;
        currentCounterAttackNumber = 0;

        InvokeRepeating(RECEIVE_SUPER_ATTACK_REPEAT, 0.01f, 0.01f);
    }

    /// <summary>
    /// Runs repeatedly so anything that restarts the animation, background flow, animation
    /// callbacks or dash tween during the super attack is stopped again on the next tick.
    /// </summary>
    private void ReceiveSuperAttackRepeat()
    {
        Initialize();
        GETAnimator.Stop();
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, false);

        if (GETAnimator != null)
        {
            GETAnimator.AnimationCompleted = null;
            GETAnimator.AnimationEventTriggered = null;
        }
        if (bossDashAttackTween != null)
        {
            bossDashAttackTween.enabled = false;
        }
    }
    /// <summary>
    /// 슈퍼아머 공격 종료
    /// </summary>
    protected virtual void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        CancelInvoke(RECEIVE_SUPER_ATTACK_REPEAT);

        if(DieConfirm() == false)
        {
            isSuperAttackState = true;

            if (isStopSkill == true)
            {
                SuperAttackEndEvent();

                if (TK2DHelper.IsPlaying(gameObject, DAMAGED))
                {
                    // Delay is the Damaged clip length in seconds, so the revert starts once that
                    // clip ends.
                    Invoke("DamagedActionCompleteFromSuperAttackEnd", TK2DHelper.SecondFromAnimationFrame(gameObject, DAMAGED));
                }
                else
                {
                    SetRevertStartPos(superAttackDelay, superAttackRevertSpeed);
                }
            }
            else
            {
                SuperAttackEndEvent();
            }
        }
    }

    private void DamagedActionCompleteFromSuperAttackEnd()
    {
        SetRevertStartPos(superAttackDelay, superAttackRevertSpeed);
    }

    private void SuperAttackEndEvent()
    {
        if (DieConfirm() == false)
        {
            Initialize();
            GETAnimator.Play();
        }
    }

    /// <summary>
    /// Applies a super attack hit: turns physics back on, clears dash and lock-on flags, sets the
    /// next pattern delay, shows the damage number and plays the damaged reaction. Damage is
    /// applied only once the battle has started. Returns whether the boss was alive before this
    /// hit's damage was applied.
    /// </summary>
    protected virtual bool SuperAttackDamaged(int attackDamaged)
    {
        rigidbody2D.isKinematic = false;

        UnitySingleton<InGamePlayManager>.instance.GETIsDashAttackState = false;
        UnitySingleton<InGamePlayManager>.instance.GETIsLockOnPlaying = false;

        stateMachineDelay = superAttackDelay;

        Initialize();

        if (isDamagedDisplay)
        {
            // Critical hits get the "Chritical" line above the number.
            GetDisplayDamaged.GetText.Add(string.Format("{0}{1}", isCritical ? "Chritical\n" : string.Empty, attackDamaged), Color.white, 0.1f, CustomColor.NguiDamageGradiantLow, CustomColor.NguiDamageGradiantTop);
        }

        DamagedRoutine(DamageType.DAMAGED);

        if (!DieConfirm())
        {
            if (UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart == true)
            {
                TakeDamaged(attackDamaged);
                UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", BodyCollision.transform.position);
            }

            return true;
        }

        return false;
    }
    /// <summary>
    /// 카운터 어텍시 보스 이팩트 및 추가 대미지
    /// </summary>
    protected virtual bool CounterAttackSuccess()
    {
        Singleton<QuestManager>.instance.GlobalQueckCheck(24000012, 1);
        Singleton<QuestManager>.instance.GlobalQueckCheck(24000025, 1);

        UnitySingleton<InGamePlayManager>.instance.GETIsDashAttackState = false;

        Initialize();

        if (isUseTakeDamagedFromCounterAttack)
        {
            if (!DieConfirm())
            {
                TakeDamaged(counterAttackDamaged);
            }
        }

        if (bossDashAttackTween)
        {
            bossDashAttackTween.enabled = false;
        }

        SetCounterAttackSuccessAfterPos();
        UnitySingleton<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
        UnitySingleton<TK2DHelper>.instance.CounterAttackColor(transform, WhiteTexture, BlueTexture);
        UnitySingleton<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll, false);

        // The break effect and the outline are placed before LockOnEffectsAllDeActive is followed
        // by nothing that moves them, so both use the lock-on position read here.
        UnitySingleton<EffectManager>.instance.ShowEffect("Public_LockOnBreak", UnitySingleton<LockOnEffectInfo>.instance.LockOnActivePosition());

        if (lockOnBreakOutLiner != null)
        {
			lockOnBreakOutLiner.transform.position = UnitySingleton<LockOnEffectInfo>.instance.LockOnActivePosition();
            lockOnBreakOutLiner.transform.localScale = Vector3.one;
			
            lockOnBreakOutLiner.SetActive(true);
			
			// The outline scales from the tween's own from to its to over 0.4 seconds and is
			// hidden by LockOnBreakOutLinerEndEvent when the tween finishes.
			TweenScale tweenScale = lockOnBreakOutLiner.GetComponent<TweenScale>();
			tweenScale.eventReceiver = gameObject;
			tweenScale.callWhenFinished = "LockOnBreakOutLinerEndEvent";
			
			NGUIHelper.SetTweenScale(tweenScale, tweenScale.from, tweenScale.to, 0.4f);
        }
        
        // Counter reaction is played after all effects, and it marks isCounterAttackSuccess so
        // later normal hits are ignored until the revert.
        PlayDamaged(DamageType.COUNTER_DAMAGED);
        
        if (!DieConfirm())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 카운터 어텍시 보스 나타나는 포지션 이동
    /// </summary>
    protected virtual void SetCounterAttackSuccessAfterPos()
    {
        // Only x changes; the boss keeps its height.
        transform.position = Vector3.right * bossCounterAttackShowPosX + Vector3.up * transform.position.y;
    }

    private void LockOnBreakOutLinerEndEvent()
    {
        if (lockOnBreakOutLiner != null)
        {
            lockOnBreakOutLiner.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses the hit reaction while the boss is alive. A normal hit is ignored during a counter
    /// and only reacts in the boss revert state or the YUPO dash-end revert state, while damage is
    /// allowed and isDamageAcceptConfirm is false. A counter hit always reacts, counts the hit and
    /// hooks the counter clip's event trigger.
    /// </summary>
    protected virtual void PlayDamaged(DamageType damageType)
    {
        if (!DieConfirm())
        {
            // Turns physics back on for the hit, except for the object named DongTakMK.
            if (rigidbody2D && name != "DongTakMK")
                rigidbody2D.isKinematic = false;

            switch (damageType)
            {
                case DamageType.DAMAGED:
                    if (isCounterAttackSuccess)
                        return;

                    if (GETCurrentState == CharacterState.STATE_BOSS_REVERT ||
                        GETCurrentState == CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT)
                    {
                        if (isBossDamagePossibleState && !isDamageAcceptConfirm())
                            DamagedRoutine(damageType);
                    }
                    break;
                case DamageType.COUNTER_DAMAGED:
                    currentCounterAttackNumber++;
                    isCounterAttackSuccess = true;
                    DamagedRoutine(damageType);
                    GETAnimator.AnimationEventTriggered = CounterDamagedAnimationTrigger;
                    break;
            }
        }
    }

    protected virtual bool isDamageAcceptConfirm()
    { 
        return isDamageAccept;
    }

    protected virtual void PlaySoundFromDamagedRoutine()
    { }

    /// <summary>
    /// Plays the matching hit clip and schedules its completion method after the clip's length; a
    /// counter hit also stops sounds through the hook and plays the CounterAttack sound.
    /// </summary>
    protected void DamagedRoutine(DamageType damageType)
    {
        switch (damageType)
        {
            case DamageType.DAMAGED:
            {
                PlaySoundFromDamagedRoutine();
                PlayDamagedAnimation(DAMAGED_COMPLETE, DAMAGED);
                break;
            }
            case DamageType.COUNTER_DAMAGED:
            {
                PlayDamagedAnimation(DAMAGED_COUNTER_ANIMATION_COMPLETE, DAMAGED_COUNTER);
                SoundStopFromCounterAttack();
                UnitySingleton<AudioManager>.instance.PlaySound("CounterAttack");
                break;
            }
        }
    }

    protected virtual void SoundStopFromCounterAttack()
    { }

    /// <summary>
    /// Plays the clip and invokes the named method after the clip's length in seconds, so the named
    /// method must exist on this object.
    /// </summary>
    private void PlayDamagedAnimation(string callFunctionName, string callAnimationName)
    {
        float delayTime = 0.0f;

        TK2DHelper.PlayAnimation(gameObject, callAnimationName);

        delayTime = TK2DHelper.SecondFromAnimationFrame(GETAnimator, callAnimationName);

        Invoke(callFunctionName, delayTime);
    }

    private void DamagedComplete()
    {
        CancelInvoke(DAMAGED_COMPLETE);

        DamagedCompleteCallBack();
    }

    public virtual void DamagedCompleteCallBack()
    { }

    protected virtual void CounterDamagedAnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    { }

    /// <summary>
    /// Runs after the counter clip: resets the counter count and flag, plays the revert animation
    /// through the hook and schedules the walk back with the counter attack delay and speed.
    /// </summary>
    protected virtual void DamagedCounterAnimationComplete()
    {
        currentCounterAttackNumber = 0;

        CancelInvoke(DAMAGED_COUNTER_ANIMATION_COMPLETE);
        isCounterAttackSuccess = false;

        CustomAnimationFromCounterDamaged();
        SetRevertStartPos(counterAttackDelay, counterAttackRevertSpeed);
    }

    protected virtual void CustomAnimationFromCounterDamaged()
    {
        TK2DHelper.PlayAnimation(gameObject, REVERT);
    }

    /// <summary>
    /// BOSS TakeDamaged
    /// </summary>
    /// <param name="damagedValue"></param>
    /// <returns></returns>
    protected override bool TakeDamaged(int damagedValue)
    {
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() || UnitySingleton<InGamePlayManager>.instance.GETIsBossDamagedConfirm)
            return false;

        float CalcAttackValue = damagedValue * BossGiveAddDamagePercent;

        base.TakeDamaged((int)CalcAttackValue);

        return true;
    }

    /// <summary>
    /// 플레이어 공격력 계산
    /// </summary>
    /// <param name="attackDamaged">대미지</param>
    /// <param name="index">공격 인덱스(번호가 바꼈을 경우 다시 계산 안시키게 하기 위해서)</param>
    /// <param name="funtion">피격시의 함수</param>
    /// <param name="isJump">점프 몬스터인지 아닌지 판단</param>
    protected override bool AttackDamagedProcess(int attackDamaged, int index, System.Action funtion, bool isJump = false)
    {
        if (!isUseTakeDamagedFromCounterAttack && GETIsCounterAttackSuccess && currentCounterAttackNumber <= 0)
        {
            attackDamaged = 0;
        }

        if (!GETIsNotBodyDamaged)
            return base.AttackDamagedProcess(attackDamaged, index, BodyDamagedAction, isJump);
        else
        {
            if (HitRegion != null && HitRegion.Contains(HEAD) && isJump)
                return base.AttackDamagedProcess(attackDamaged, index, HeadDamagedAction, isJump);
            else
            {
                BodyDamagedAction();
                return false;
            }
        }
    }

    /// <summary>
    /// 보스 바리어 이미지 들어감
    /// </summary>
    protected virtual void ShowBarrierEffect()
    {
        UnitySingleton<EffectManager>.instance.ShowEffect("Public_Barrier", BodyCollision.transform.position + MathHelper.VectorMultiply(Vector3.one, BodyCollision.center), BodyDamagedTrigger);
    }

    /// <summary>
    /// 보스 바리어 이미지 들어감
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <param name="arg3"></param>
    private void BodyDamagedTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        GameObject effectGameObj = UnitySingleton<EffectManager>.instance.ShowEffect("Public_BarrierCircle", BodyCollision.transform.position + MathHelper.VectorMultiply(Vector3.one, BodyCollision.center));
        effectGameObj.GetComponent<tk2dSpriteAnimator>().Sprite.FlipX = false;
    }

    /// <summary>
    /// Always shows hit particles, but a head-type boss (isBeHead) gets no damaged reaction from
    /// body hits.
    /// </summary>
    protected virtual void BodyDamagedAction()
    {
        UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(GETSprite, transform); 

        if (!GETIsBeHead)
        {
            PlayDamaged(DamageType.DAMAGED);
        }
    }

    protected virtual void HeadDamagedAction()
    {
        UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(GETSprite, transform);
        PlayDamaged(DamageType.DAMAGED);
    }
    /// <summary>
    /// 되돌아 가기 위한 시작 포인트 셋팅
    /// </summary>
    /// <param name="revertStartPosDelay"></param>
    protected virtual void SetRevertStartPos(float revertStartPosDelay, float revertStartPosSpeed = 1.0f, bool isRevertMove = true)
    {
        isBossDamagePossibleState = true;
        GETIsCounterAttackSuccess = false;

        CustomActionFromSetRevertStartPos();

        // A speed of zero or below would keep the walk from ever reaching the target, so it falls
        // back to 1.
        if (revertStartPosSpeed <= 0.0f)
            revertStartPosSpeed = 1.0f;

        stateMachineDelay = revertStartPosDelay;
        stateMachineRevertSpeed = revertStartPosSpeed;

        RevertCustomAction();

        if (isRevertMove)
        {
            revertSpeed = revertStartPosSpeed;
            Invoke("RevertMoveRoutine", revertStartPosDelay);
        }
        else
        {
            StartCoroutine(REVERT_DELAY_USE, revertStartPosDelay);
        }
        // Cleared last so the super attack window closes with every revert.
        isSuperAttackState = false;
    }

    protected virtual void RevertCustomAction()
    { }


    protected virtual void CustomActionFromSetRevertStartPos()
    {
        this.Action(CharacterAction.ACTION_BOSS_REVERT);
    }

    /// <summary>
    /// Path used when no walk back is wanted: waits the delay, then continues as if the walk had
    /// ended.
    /// </summary>
    private IEnumerator RevertDelayUse(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        RevertComplete();
    }

    /// <summary>
    /// 되돌아 가기
    /// </summary>
    private void RevertMoveRoutine()
    {
        CancelInvoke("RevertMoveRoutine");
        if (!DieConfirm() && gameObject.activeSelf)
        {
            CallBackFromRevertDelay();
            if (transform.position.x > gameStartPosInMainGame)
            {
                StartCoroutine("LeftMove", gameStartPosInMainGame);
            }
            else
            {
                StartCoroutine("RightMove", gameStartPosInMainGame);
            }
        }
    }

    protected virtual void CallBackFromRevertDelay()
    { }


    /// <summary>
    /// 되돌아갈 때 왼쪽으로 이동
    /// </summary>
    private IEnumerator LeftMove(float startPos)
    {
        while (transform.position.x > startPos)
        {
            transform.position += Vector3.left * (revertSpeed * Time.deltaTime);
            yield return null;
        }
        RevertCompletePoint();
    }

    /// <summary>
    /// 되돌아갈 때 기준점보다 보스가 앞에 있을 때 오른쪽으로 이동
    /// </summary>
    /// <param name="startPos"></param>
    /// <returns></returns>
    private IEnumerator RightMove(float startPos)
    {
        while (transform.position.x < startPos)
        {
            transform.position += Vector3.right * (revertSpeed * Time.deltaTime);
            yield return null;
        }
        RevertCompletePoint();
    }

    protected virtual void RevertAfterAction()
    { }

    /// <summary>
    /// Once the walk ends, a running battle goes on to the next pattern; before the battle starts,
    /// the revert leads into the delayed game start instead.
    /// </summary>
    private void RevertCompletePoint()
    {
        if (UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart)
        {
            RevertComplete();
            RevertAfterAction();
        }
        else
        {
            RevertCompleteInScene();
        }
    }

    protected virtual void RevertCompleteInScene()
    {
        Invoke(BOSS_GAME_START_AFTER_DELAY, bossStartDelay);
        RigidbodyVelocityInit();
    }

    /// <summary>
    /// Schedules the next pattern after stateMachineDelay and damps any strong positive velocity.
    /// </summary>
    protected virtual void RevertComplete()
    {
        PlayBossAutoStateMachine();
        RigidbodyVelocityInit();
    }

    /// <summary>
    /// 보스의 모든 상태를 저절로 돌릴 수 있게 해주는 머신
    /// </summary>
    protected void PlayBossAutoStateMachine()
    {
        Invoke(AUTO_STATE_MACHINE, stateMachineDelay);
    }

    /// <summary>
    /// Starts the next pattern step: cancels extra pending calls, closes the damage window and
    /// advances patternCounter. When the counter has reached the last index the list is cleared and
    /// rebuilt first; with 10 entries the counter runs 1, 2, ..., 9 and then wraps back to 1. An
    /// empty list wraps on every call because its last index is -1.
    /// </summary>
    protected virtual void AutoStateMachine()
    {
        CancelInvoke(AUTO_STATE_MACHINE);
        isBossDamagePossibleState = false;
        if (patternCounter >= GETPatternList.Count - 1)
        {
            patternCounter = 0;
            GETPatternList.Clear();
            RandomPatternTableSetup();
        }
        patternCounter++;
    }

    /// <summary>
    /// Zeroes the velocity only when x or y is 1 or more; negative velocities such as (-3, 0) are
    /// left as they are.
    /// </summary>
    private void RigidbodyVelocityInit()
    {
        if (transform.rigidbody2D)
        {
            if ((transform.rigidbody2D.velocity.x >= Vector2.one.x) || (transform.rigidbody2D.velocity.y >= Vector2.one.y))
            {
                transform.rigidbody2D.velocity = Vector2.zero;
            }
        }    
    }

    /// <summary>
    /// 보스가 살았는지 체크
    /// </summary>
    /// <returns></returns>
    private bool BossAliveCheck()
    {
        if (GETStatInfo.GetHealth > 0)
        {
            if (!DieConfirm() && TK2DHelper.IsPlaying(gameObject, DAMAGED))
            {
                if (GETAnimator.CurrentFrame >= GETAnimator.CurrentClip.frames.Length - 1)      // 데미지를 받다가 평상시로 돌아 간다.
                {
                    if (!DieConfirm() && TK2DHelper.IsPlaying(gameObject, DAMAGED))
                    {
                        BossDamageAfterAction();
                    }
                }
            }

            return true;
        }
        UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = false;

        return false;
    }

    /// <summary>
    /// Health check runs before the base update and the scene move after it, each frame.
    /// </summary>
    protected override void Update()
    {
        BossAliveCheck();

        base.Update();

        BossMoveEventFromScene();
    }

    /// <summary>
    /// Scene entry move: once isMove is set it waits moveWaitTimeFromSceneEvent seconds, then
    /// slides moveTarget (or the boss when none is set) left at the field flow speed until its x
    /// drops below the end x. It then snaps x to the end, clears isMove and stops the background.
    /// </summary>
    protected virtual void BossMoveEventFromScene()
    {
        Transform currentTarget = null;
        float temEndPos = 0.0f;
        if (isMove == true)
        {
            if (!isMoveEventSwitchOnlyOnceIn)
            {
                isMoveEventSwitchOnlyOnceIn = true;
                moveWaitBeginTime = Time.time;
            }

            if ((Time.time - moveWaitBeginTime) >= moveWaitTimeFromSceneEvent)
            {
                if (moveTarget != null)
                    currentTarget = moveTarget;
                else
                    currentTarget = transform;

                if (endPos <= 0)
                    temEndPos = gameStartPosInMainGame;
                else
                    temEndPos = endPos;

                if (currentTarget.position.x >= temEndPos)
                    currentTarget.position += Vector3.left * (LANVAREX.FlowSpeed.flowTranslateSpeed * Time.deltaTime);
                else
                {
                    currentTarget.position = Vector3.right * temEndPos  + Vector3.up * currentTarget.position.y;
                    isMove = false;
                    UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, false);
                }
            }
        }
    }

    /// <summary>
    /// MoveEndPositionFromScene(콜필드에서 사용) : 무브 앤드 포지션
    /// </summary>
    /// <param name="endPosition"></param>
    protected void MoveEndPositionFromScene(float endPosition)
    {
        endPos = endPosition;
    }

    /// <summary>
    /// 타겟 셋팅
    /// </summary>
    /// <param name="target"></param>
    protected Transform MoveTargetSetting(Transform target = null)
    {
        moveTarget = target;

        return moveTarget;
    }

    protected virtual void BossDamageAfterAction()
    {
        REVERT = "Revert";
        TK2DHelper.PlayAnimation(gameObject, REVERT);
    }

    /// <summary>
    /// Cancels any running custom shake, switches the camera to custom mode and shakes with this
    /// boss's settings: vertical and horizontal shakes use one axis, roll uses both.
    /// BossCameraShakeAutoCancel ends custom mode when the shake finishes.
    /// </summary>
    public void PlayBossCameraShake(CameraShakeType type)
    {
        if (UnitySingleton<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.IsShaking() == true)
            UnitySingleton<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.DoCancelShake();

        UnitySingleton<InGamePlayManager>.instance.GETCamera.CustomCameraBegin();
        switch(type)
        {
            case CameraShakeType.Vertical:
                shakeAmount = Vector3.up * shakeVerticalRange;
                shakeRotationAmount = Vector3.up * shakeRotateRange;
                break;
            case CameraShakeType.Horizontal:
                shakeAmount = Vector3.right * shakeHorizontalRange;
                shakeRotationAmount = Vector3.right * shakeRotateRange;
                break;

			case CameraShakeType.Roll:
				shakeAmount = Vector3.right * shakeRollingRange + Vector3.up * shakeRollingRange;
                shakeRotationAmount = Vector3.right * shakeRotateRange + Vector3.up * shakeRotateRange;
                break;
        }

        UnitySingleton<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.DoShake(
            shakesNumberOf, shakeAmount, shakeRotationAmount, shakeDistance, shakeSpeed, shakeDecay, 0.0f, false, BossCameraShakeAutoCancel);
    }

    private void BossCameraShakeAutoCancel()
    {
        UnitySingleton<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.DoCancelShake();
        UnitySingleton<InGamePlayManager>.instance.GETCamera.CustomCameraEnd();
    }

    /// <summary>
    /// Handles the kill: quest check, kill experience from the boss stats of the current mode's
    /// chapter and stage, finish sound, removal of animation callbacks, tweens and the lock-on
    /// outline, then stops the game state and background before the death animation.
    /// </summary>
    protected override void DieEventStart()
    {
        base.DieEventStart();

        //보스 몬스터 죽일 경우 퀘스트 체크
        UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000003, 1);

        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case GameMode.Guerrilla:
                UnitySingleton<InGamePlayManager>.instance.GETKillExp = UnitySingleton<DataManager>.instance.GETBossStat(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage).exp;
                break;
            case GameMode.Boss:
                UnitySingleton<InGamePlayManager>.instance.GETKillExp = UnitySingleton<DataManager>.instance.GETBossStat(UnitySingleton<DataManager>.instance.GETBossDungeonChapter, UnitySingleton<DataManager>.instance.GETBossDungeonStage).exp;
                break;
            default:
                UnitySingleton<InGamePlayManager>.instance.GETKillExp = UnitySingleton<DataManager>.instance.GETBossStat().exp;
                break;
        }

        UnitySingleton<AudioManager>.instance.PlaySound("BossFinished");
        GETAnimator.AnimationCompleted = null;
        GETAnimator.AnimationEventTriggered = null;
        Initialize();

        if (GetComponent<UITweener>())
            Destroy(GetComponent<UITweener>());

        if(lockOnBreakOutLiner != null)
        {
            TweenScale tweenScale = lockOnBreakOutLiner.GetComponent<TweenScale>();
            if (tweenScale)
                Destroy(tweenScale);
            Destroy(lockOnBreakOutLiner);
		}
        
        UnitySingleton<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
        UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = false;

        // Background stop with the time argument 0 and the last flag true, unlike the 1.0 and
        // false used during the battle.
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 0f, true);

        DieEventPlay();
    }

    /// <summary>
    /// 보스 사망시 이벤트
    /// </summary>
    protected virtual void DieEventPlay()
    {
        UnitySingleton<AudioManager>.instance.StopBGM();
        redTex.SortingOrder = GETSprite.SortingOrder - 1;
        whTex.SortingOrder = GETSprite.SortingOrder - 1;

        if (WhiteTexture != null && WhiteTexture.gameObject != null)
            WhiteTexture.gameObject.SetActive(false);

        if (BlueTexture != null && BlueTexture.gameObject != null)
            BlueTexture.gameObject.SetActive(false);

        BossDieChangeColor();
        
        Action(CharacterAction.ACTION_BOSS_DIE);
        UnitySingleton<AudioManager>.instance.PlaySound(string.Format("{0}Death",gameObject.name));
        GetComponent<BossBehavior>().enabled = false;
    }

    /// <summary>
    /// Runs the red and white death color change with the overlays prepared in DieEventPlay.
    /// </summary>
    protected virtual void BossDieChangeColor()
    {
        UnitySingleton<TK2DHelper>.instance.SetBossDieChangeColor(redTex, whTex, 0.1f, 0.5f, 1);
    }
    #endregion
    #endregion
}

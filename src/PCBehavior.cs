/*
 * Controls the player character, which keeps running at a fixed spot on screen. Input handlers
 * such as PlayAttack, PlayJump, PadAttackDown/PadAttackUP, PlaySkillAttack and PlaySuperAttack
 * turn presses into CharacterAction requests on the state machine built in InitFsm. Update and
 * RunTimeEvent poll every frame for landing, charging, leaving the screen and the resurrection
 * walk-in. Most damage enters through TakeDamaged, which honours the isDamagedSwitch invincibility
 * flag, plays a hit reaction and starts a blink that alternates DamageAlphaShowDown and
 * DamageAlphaShowUp until invincibility ends. Death runs DieEventStart, a hit animation, then a
 * chain of popups and server callbacks that leads to Resullection, FailGame or a return to the
 * lobby. Shared bool flags (isHolding, isActionSwitch, isHorseEvent, isResullectionState, jump and
 * charge flags) are set by one path and read by others, so the order of resets matters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;


public class PCBehavior : CharacterBehavior
{
    #region - 변수(variables) -
    /// <summary>
    /// Lower bound for the red channel while ChargeColor pulses; once red drops below it, the pulse
    /// turns upward.
    /// </summary>
    private const float CHARGE_COLOR_LOW = 0.4f;
    /// <summary>
    /// Upper bound for that pulse. Red keeps rising in chargeRedColorControl steps while it is at
    /// or below this value, so it peaks near 0.9 before turning down.
    /// </summary>
    private const float CHARGE_COLOR_HIGH = 0.8f;
    /// <summary>
    /// Seconds between ticks of the stat-based SP recovery coroutine started by StartRecoverySP;
    /// the base recovery loop uses a fixed 3 instead.
    /// </summary>
    private const float SP_RECOVERY_DELAY = 5;

    /// <summary>
    /// Duration and speed handed to PlaySlowMotion when DieEventStart runs.
    /// </summary>
    float dieAfterSlowMotionPlayTime = 2.0f;
    float dieAfterSlowMotionPlaySpeed = 0.5f;
    /// <summary>
    /// Set by PlayAttack and cleared by PlayerAttack. AttackComplete and ChargeAttackComplete chain
    /// to the next combo step only when another attack press arrived during the current swing.
    /// </summary>
    bool isAttack;
    /// <summary>
    /// Allow one air attack per jump level. PlayAttackAnimation sets these when it starts
    /// JUMP1ATTACK or JUMP2ATTACK, and RunState clears them once the character is grounded again.
    /// </summary>
    bool isDoNotJumpAttack1;
    bool isDoNotJumpAttack2;
    /// <summary>
    /// Master gate for attack, skill and super attack input. It is cleared while holding, while a
    /// hit reaction plays and on death, and set again when those end.
    /// </summary>
    bool isActionSwitch = true;
    public bool SetIsActionSwitch { set { isActionSwitch = value; } }
    /// <summary>
    /// True from JumpDown until RunState sees the character grounded; RunState uses it to play the
    /// landing action.
    /// </summary>
    bool isJumpDown;
    /// <summary>
    /// Record which jump levels have been used since the last landing; PlayJumpAnimation refuses
    /// another jump once isJump2 is set.
    /// </summary>
    bool isJump1;
    bool isJump2;
    /// <summary>
    /// Heights passed to UtilManager.TakeKnockBack for the first and second jump.
    /// </summary>
    public float pc1JumpHeight = 2.5f;
    public float pc2JumpHeight = 1.5f;


    /// <summary>
    /// Cached full-charge effect and its sprite; UpdateChargePosition keeps the sprite one sorting
    /// order above the weapon.
    /// </summary>
    GameObject chargeFull;
    tk2dSprite chargeFullSprite;
    /// <summary>
    /// ResetAttack sets both timestamps to Time.time, so charge timing is measured from the last
    /// PadAttackDown.
    /// </summary>
    float chargeFullStartTime;
    float  chargeStartTime;
    /// <summary>
    /// isCharge means the button is held, isChargeStart means the charge effects have begun after
    /// chargeSetTime, and isChargeFull means chargeFullSetTime has passed, so a release fires a
    /// charged attack.
    /// </summary>
    bool isChargeStart;
    bool isChargeFull;
    bool isCharge;


    /// <summary>
    /// Action used for a charged release while running on the ground.
    /// </summary>
    public LANVAREX.CharacterAction m_ChargeAction = LANVAREX.CharacterAction.ACTION_ATTACK2;
    /// <summary>
    /// Seconds of holding before the full charge and before the start effect. With the defaults,
    /// the glow starts at 0.5 s and the attack is armed at 1.0 s.
    /// </summary>
    public float chargeFullSetTime = 1.0f;
    public float chargeSetTime = 0.5f;
    /// <summary>
    /// Offset from the character where the charged projectile spawns, and the force that pushes it
    /// to the right.
    /// </summary>
    public Vector3 chargeAttackStartPos = new Vector3(2.0f, 0.09f);
    public float chargeAttackForcePower = 1200f;

    /// <summary>
    /// Amount ChargeColor adds to or subtracts from the red channel each frame.
    /// </summary>
    float chargeRedColorControl = 0.1f;


    /// <summary>
    /// Invincibility flag: while it is true, TakeDamaged ignores hits. Hits, holds, deaths and
    /// StartInvincibility set it. DamagedAlphaSpecifiedTime clears it at the end of a blink cycle,
    /// and PCReset and resurrection completion also clear it.
    /// </summary>
    public bool isDamagedSwitch;
    public bool GETIsDamagedSwitch { get { return isDamagedSwitch; } set { isDamagedSwitch = value; } }
    /// <summary>
    /// Counts blink cycles. DamageAlphaShowUp ends blinking once the count reaches
    /// damagedAlphaSetTimes, so setting it to that value makes the next fade-in the last.
    /// </summary>
    int damageAlphaEventCount;
    /// <summary>
    /// Seconds per fade step of the blink, and how many fade-out and fade-in pairs run before
    /// invincibility ends; the defaults give four pairs.
    /// </summary>
    public float damagedAlphaTime = 0.05f;
    public int damagedAlphaSetTimes = 4;
    /// <summary>
    /// Red overlay sprite, loaded once in LateInit and flashed by ShowDamageTexture.
    /// </summary>
    tk2dSprite damagedTexture;

    /// <summary>
    /// True between PlayHoldAnimationBegin and PlayHoldAnimationEnd. It blocks jumping, running,
    /// skills and drifting, and makes Update keep requesting ACTION_HOLD.
    /// </summary>
    bool isHolding;

    /// <summary>
    /// Horizontal speed of the walk back to x = 0 after resurrection, and the delay after arriving
    /// before control returns.
    /// </summary>
    public float resullectionMoveSpeed = 3.0f;
    public float resullectionPowerTime;
    /// <summary>
    /// Sound index that AttackTrigger and ShowSkillEffectAttackTrigger copy from the current
    /// frame's event int, for AttackSound overrides to read.
    /// </summary>
    protected int currentPlaySoundIndex;
    public int GETCurrentPlaySoundIndex { set { currentPlaySoundIndex = value; } }
    /// <summary>
    /// True from Resullection until ResullectionPowerTimeComplete. While it is set, KindOfDeath
    /// runs ResullectionAppearance instead of the boundary checks, and the blink count keeps
    /// restarting.
    /// </summary>
    bool isResullectionState;
    public bool GETIsResullectionState { get { return isResullectionState; } }
    /// <summary>
    /// Marker four units ahead of the character, created in Init; the resurrection coroutine waits
    /// on a ground check at this point.
    /// </summary>
    Transform m_FrontTrans;

    /// <summary>
    /// When set, a normal attack press fires the charged attack at once, and skill animation
    /// triggers also launch a charged projectile.
    /// </summary>
    public bool isChargeAttackBySuperAttack;
    /// <summary>
    /// When set, TakeDamaged ignores hits.
    /// </summary>
    public bool isInvincibilityBySuperAttack;

    /// <summary>
    /// Skill table for the character in play, loaded in Init; PlaySkillAttack indexes it with the
    /// 1-based SelectSkill.
    /// </summary>
    protected List<LANVAREX.SkillInfo> m_SkillInfo = new List<LANVAREX.SkillInfo>();


    public Vector3 AddSkillPos;

    /// <summary>
    /// Local position of the ground check captured in isGroundInit. The horse event lowers the
    /// check by one unit, and death or EndHorseEvent restore it from here.
    /// </summary>
    Vector3 baseGroundCheckPos;
    /// <summary>
    /// True while riding. Hits are absorbed, attacks and jumps are ignored, and Update keeps the
    /// map's horse flow flag equal to it.
    /// </summary>
    bool isHorseEvent;
    public bool GETIsHorseEvent { get { return isHorseEvent; } set { isHorseEvent = value; } }
    /// <summary>
    /// Knockback value used by PlayHorseJump, and the tween length of the horse intro effects in
    /// BeginHorseEvent.
    /// </summary>
    public float horseJumpHeightValue = 12f;
    public float horesEffectTime = 0.5f;

    public float bossClearAfterMoveSpeed = 5.0f;

    /// <summary>
    /// Jump dust effect, created on the first PlayJump1Action and reused after that;
    /// baseJumpXPosition keeps the first jumpEffectShowX value.
    /// </summary>
    tk2dSpriteAnimator jumpEffectAnimator;
    tk2dSprite jumpSprite;
    public float jumpEffectShowX = 0.2f;
    public float jumpEffectShowY = 0.3f;
    float baseJumpXPosition;

    /// <summary>
    /// While true, TakeDamaged skips the red overlay flash; BaseDamagedEvent clears it after each
    /// counted hit.
    /// </summary>
    bool isDamageTextureShowConfirm;

    /// <summary>
    /// Set to half the starting health plus one in SetWaittingCameraInit.
    /// </summary>
    int halfDamage;

    /// <summary>
    /// Lets InitActionState run only once; LateInit clears it.
    /// </summary>
    bool isMapNamePanelInitComplete;

    /// <summary>
    /// Super attack panel opened for cut-in cards; StopSuperAttack closes it through UICutInPanel.
    /// </summary>
    UIPanelBase cutinPanelBase;
    /// <summary>
    /// Dark background effect created for cut-in super attacks.
    /// </summary>
    GameObject shadowAttack;
    public GameObject GETShadowAttackTexture
    {
        get
        {
            if (shadowAttack != null)
            {
                return shadowAttack;
            }
            return null;
        }
    }

    /// <summary>
    /// Bonus-map controls. isMoveStopFromBonusMap stops the drift toward x = 0 in KindOfDeath. A
    /// horseMoveSpeedFromBonusMap above 1 scales that drift and sets the speed in
    /// horseAutoRunFromBonusMap.
    /// </summary>
    bool isMoveStopFromBonusMap;
    public bool GETIsMoveStopFromBonusMap { get { return isMoveStopFromBonusMap; } set { isMoveStopFromBonusMap = value; } }
    float horseMoveSpeedFromBonusMap;
    public float GETHorseMoveSpeedFromBonusMap { get { return horseMoveSpeedFromBonusMap; } set { horseMoveSpeedFromBonusMap = value; } }

    GameObject horse;
    /// <summary>
    /// Finds the child named Horse on first use. The lookup takes .gameObject directly, so it
    /// expects that child to exist.
    /// </summary>
    public GameObject GETHorse
    {
        get
        {
            if (horse == null)
            {
                horse = transform.FindChild("Horse").gameObject;
            }
            return horse;
        }
    }

    tk2dSprite mWeponSprite;
    /// <summary>
    /// Caches the weapon's tk2dSprite; stays null and retries on each get while GETWeapon is
    /// missing.
    /// </summary>
    public tk2dSprite GETWeaponSprite
    {
        get
        {
            if (mWeponSprite == null)
            {
                if (GETWeapon)
                {
                    mWeponSprite = GETWeapon.GetComponent<tk2dSprite>();
                }
            }
            return mWeponSprite;
        }
        set { mWeponSprite = value; }
    }
    tk2dSpriteAnimator mWeponAnimator;
    public tk2dSpriteAnimator GETWeaponAnimator
    {
        get
        {                
            if (mWeponAnimator == null)
            {
                if (GETWeapon)
                {
                    mWeponAnimator = GETWeapon.GetComponent<tk2dSpriteAnimator>();
                }
            }
            return mWeponAnimator;

        }
        set { mWeponAnimator = value; }
    }

    /// <summary>
    /// Reads the cached mColor but writes the value to both the base sprite color and the weapon
    /// sprite, so body and weapon tint together. The setter needs a weapon sprite.
    /// </summary>
    public override Color GETColor
    {
        get
        {
            return mColor;
        }

        set
        {
            base.GETColor = GETWeaponSprite.color = value;
        }
    }

    GameObject mWeapon;
    /// <summary>
    /// Looks for a child named after this object plus "Weapon" (an object named Hero looks for
    /// HeroWeapon) and caches it once found.
    /// </summary>
    public GameObject GETWeapon
    {
        get
        {
            if (mWeapon == null)
            {
                Transform hand = transform.FindChild(gameObject.name + "Weapon");
                if (hand)
                {
                    mWeapon = hand.gameObject;
                }
            }
            return mWeapon;
        }
    }

    PCCollision mPcCollision;
    /// <summary>
    /// This and the getters below are cached on the first successful lookup; a missing child or
    /// component yields null and is searched for again on the next get.
    /// </summary>
    public PCCollision GETPCCollision
    {
        get
        {
            if (mPcCollision == null)
            {
                mPcCollision = GetComponentInChildren<PCCollision>();
            }
            return mPcCollision;
        }
    }

    Transform mPcGround;
    public Transform GETPCGround
    {
        get
        {
            if (mPcGround == null)
            {
                mPcGround = transform.FindChild("GroundCheck");
            }
            return mPcGround;
        }
    }

    GameObject mGroundCollider;
    public GameObject GetGroundCollider
    {
        get
        {
            if(mGroundCollider == null)
            {
                Transform groundCollider = transform.FindChild("GroundCollider");
                if (groundCollider)
                {
                    mGroundCollider = groundCollider.gameObject;
                }
            } 

            return mGroundCollider;
        }
    }


    PCStatInfo m_PcStat;
    public PCStatInfo GETStatInfo
    {
        get
        {
            if (m_PcStat == null)
            {
                m_PcStat = GetComponent<PCStatInfo>();
            }
            return m_PcStat;
        }
    }

    /// <summary>
    /// Shared by every instance. KindOfDeath kills the character when x falls below deathBoundaryX
    /// or y below deathBoundaryY, and Resullection places the character just inside deathBoundaryX.
    /// </summary>
    public static float deathBoundaryX = -3.0f;
    public static float deathBoundaryY = -3.0f;
    Vector3 pcOriginalPos;
    public Vector3 GETPCOriginalPos { get { return pcOriginalPos; } set { pcOriginalPos = value; } }

    /// <summary>
    /// Cached InfinityTimeText child and the Infinity damage text component.
    /// </summary>
    Transform infinityTimeTextTM;
    InfinityDisplayDamaged mInfinityDisplayDamaged;
    /// <summary>
    /// Wait time stored by GameClearVictoryEvent and handed to BossClear by CallBossClear.
    /// </summary>
    float resultPanelShowWaitTime;

    #endregion

    /// <summary> 점프 가능 확인 </summary>
    public bool isJumpGrounded
    {
        // First checks straight down to GroundPosition. If that misses, it repeats the check at
        // both horizontal edges of the renderer bounds, so a character half over a ledge can still
        // jump. For a renderer 1.0 wide at x = 2, the edge checks run at x = 1.5 and x = 2.5.
        get
        {
            if (!JumpGroundCheck(GroundPosition))
            {
                Vector3 leftGroundpos, rightGroundPos;
                leftGroundpos = rightGroundPos = GroundPosition;

                float half = renderer.bounds.size.x * 0.5f;
                leftGroundpos.x = PositionX - half;
                rightGroundPos.x = PositionX + half;
                return JumpGroundCheck(leftGroundpos) || JumpGroundCheck(rightGroundPos);
            }
            else
                return true;
        }
    }

    /// <summary> 라인캐스팅으로 발 체크 </summary>
    protected bool JumpGroundCheck(Vector3 pos)
    {
        // Runs three linecasts from the character to pos, one per floor layer, and any hit counts
        // as ground. 1 << layer turns a layer number into a mask bit; layer 8 becomes 256.
        return Physics2D.Linecast(Position, pos, 1 << LANVAREX.LayerNumber.FLOWGroupLayer) ||
         Physics2D.Linecast(Position, pos, 1 << LANVAREX.LayerNumber.BOSSFLOWGroupLayer1) ||
         Physics2D.Linecast(Position, pos, 1 << LANVAREX.LayerNumber.BOSSFLOWGroupLayer2);
    }

    /// <summary>
    /// Ground position recorded by PCPossettingFromHorseMap when the character first lands.
    /// </summary>
    Vector3 bonusMapHorsePosition = Vector3.zero;
    public Vector3 GETBonusMapHorsePos
    {
        get
        {
            return bonusMapHorsePosition;
        }
        set
        {
            bonusMapHorsePosition = value;
        }
    }

    public Transform GETInfinityTimeTextTM
    {
        get
        {
            if (infinityTimeTextTM == null)
            {
                infinityTimeTextTM = transform.FindChild("InfinityTimeText");
            }
            return infinityTimeTextTM;
        }
    }

    /// <summary>
    /// Built on first use by SetDisPlayDamaged, which creates the component only in Infinity mode;
    /// in other modes this returns null.
    /// </summary>
    protected InfinityDisplayDamaged GetInfinityDisplayDamaged
    {
        get
        {
            if (mInfinityDisplayDamaged == null)
            {
                SetDisPlayDamaged();
            }
            return mInfinityDisplayDamaged;
        }
    }

    public bool GETIsJump2 { get { return isJump2; } set { isJump2 = value; } }
    public bool GETIsDoNotJumpAttack1 { get { return isDoNotJumpAttack1; } set { isDoNotJumpAttack1 = value; } }
    public bool GETIsDoNotJumpAttack2 { get { return isDoNotJumpAttack2; } set { isDoNotJumpAttack2 = value; } }

    protected override void SetDisPlayDamaged()
    {
        // In Infinity mode, adds a damage text component, loads its HUD prefab and attaches an
        // instance under the UI camera's UIDamagedDisplayPanel before the base setup. Other modes
        // run only the base setup.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        {
            mInfinityDisplayDamaged = gameObject.AddComponent<InfinityDisplayDamaged>();
            mInfinityDisplayDamaged.prefab = UnitySingleton<ResourceManager>.instance.LoadPrefap(NGUIResourcesPath.NGUIMainGamePath + "HUDDmagedText");
            NGUITools.NotInstantiateAddChild(UnitySingleton<UIManager>.instance.GetUICamera().transform.FindChild("UIDamagedDisplayPanel").gameObject, mInfinityDisplayDamaged.prefab, Vector3.zero, 1.0f);
            base.SetDisPlayDamaged();
        }
        else
            base.SetDisPlayDamaged();
    }

    protected override void Init()
    {
        // base.Init runs first, so the shared setup exists before the player registers itself.
        base.Init();
        // Registers a named command that starts this character's super attack effect; OnDestroy
        // removes it.
        Singleton<CommandManager>.instance.Add(LANVAREX.Common.PCStartSuperAttackEffectCommandString, new StartSuperAttackEffectCommand(this));


        UnitySingleton<InGamePlayManager>.instance.SetPlayer = this;
        isHolding = false;
        // Creates the Front marker four units to the right, parented to the character so it moves
        // with it.
        m_FrontTrans = new GameObject("Front").transform;
        m_FrontTrans.parent = transform;
        m_FrontTrans.localPosition = Vector3.right * 4.0f;
        m_SkillInfo.Clear();
        // Experience mode loads skills for the trial character; other modes load them for the
        // player's selected character.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
            m_SkillInfo = UnitySingleton<DataManager>.instance.GetSkillInfoList(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar);
        else
            m_SkillInfo = UnitySingleton<DataManager>.instance.GetSkillInfoList(Singleton<PlayerAccountManager>.instance.selectChar);
       

        // Refills the shared TK2DHelper animation list and weapon animator cache with this
        // character's data, replacing any earlier entries.
        TK2DHelper.GETPCAnimationList.Clear();
        TK2DHelper.GETPCAnimationList.AddRange(TK2DHelper.AnimationListFind(this.gameObject));
        TK2DHelper.GETWeaponAnimatorCache = GETWeaponAnimator;

        // Optional skill ground object; SkillGroundActivateControll needs it.
        Transform flowGround = transform.FindChild("Skill_FlowGroup");
        if (flowGround)
        {
            skillGroundColliderTransform = flowGround;
        }
    }


    protected override void LateInit()
    {
        base.LateInit();

        // Cleared on each LateInit so InitActionState can run again. The red overlay is loaded
        // under the event group only when it is missing.
        isMapNamePanelInitComplete = false;
        if (damagedTexture == null)
            damagedTexture = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + "RedColorTexture", Singleton<Groups>.instance.GETEVENTGroup, Position).GetComponent<tk2dSprite>();
    }

    protected override void InitFsm()
    {
        // Adds one state component per player state. The state and action lists below are built in
        // the same order and passed together to RegisterState, so a new state needs its action
        // added at the matching position.
        base.InitFsm();
        FSM.AddState(CharacterState.STATE_HOLD, RootCharacterState(gameObject.AddComponent<PC_HoldState>()));
        FSM.AddState(CharacterState.STATE_IDLE, RootCharacterState(gameObject.AddComponent<PC_IdleState>()));
        FSM.AddState(CharacterState.STATE_SUPERATTACK, RootCharacterState(gameObject.AddComponent<PC_SuperAttackState>()));
        FSM.AddState(CharacterState.STATE_SKILLATTACK, RootCharacterState(gameObject.AddComponent<PC_SkillAttackState>()));

        FSM.AddState(CharacterState.STATE_ATTACK1, RootCharacterState(gameObject.AddComponent<PC_Attack1State>()));
        FSM.AddState(CharacterState.STATE_ATTACK2, RootCharacterState(gameObject.AddComponent<PC_Attack2State>()));
        FSM.AddState(CharacterState.STATE_ATTACK3, RootCharacterState(gameObject.AddComponent<PC_Attack3State>()));
        FSM.AddState(CharacterState.STATE_JUMP1, RootCharacterState(gameObject.AddComponent<PC_Jump1State>()));
        FSM.AddState(CharacterState.STATE_JUMP2, RootCharacterState(gameObject.AddComponent<PC_Jump2State>()));
        FSM.AddState(CharacterState.STATE_JUMP1ATTACK, RootCharacterState(gameObject.AddComponent<PC_Jump1AttackState>()));
        FSM.AddState(CharacterState.STATE_JUMP2ATTACK, RootCharacterState(gameObject.AddComponent<PC_Jump2AttackState>()));
        FSM.AddState(CharacterState.STATE_JUMPDOWN, RootCharacterState(gameObject.AddComponent<PC_JumpDownState>()));
        FSM.AddState(CharacterState.STATE_JUMPDOWNCOMPLETE, RootCharacterState(gameObject.AddComponent<PC_JumpDownCompleteState>()));
        FSM.AddState(CharacterState.STATE_RUN, RootCharacterState(gameObject.AddComponent<PC_RunState>()));
        FSM.AddState(CharacterState.STATE_DAMAGED, RootCharacterState(gameObject.AddComponent<PC_DamagedState>()));
        FSM.AddState(CharacterState.STATE_DAMAGED_B, RootCharacterState(gameObject.AddComponent<PC_DamagedNotShadowState>()));
        FSM.AddState(CharacterState.STATE_DIE, RootCharacterState(gameObject.AddComponent<PC_DieState>()));
        FSM.AddState(CharacterState.STATE_HORSERUN, RootCharacterState(gameObject.AddComponent<PC_HorseRun>()));
        FSM.AddState(CharacterState.STATE_HORSEJUMP, RootCharacterState(gameObject.AddComponent<PC_HorseJump>()));

        playerStates.Add(CharacterState.STATE_HOLD);
        playerStates.Add(CharacterState.STATE_IDLE);
        playerStates.Add(CharacterState.STATE_SUPERATTACK);
        playerStates.Add(CharacterState.STATE_SKILLATTACK);
        
        playerStates.Add(CharacterState.STATE_ATTACK1);
        playerStates.Add(CharacterState.STATE_ATTACK2);
        playerStates.Add(CharacterState.STATE_ATTACK3);
        playerStates.Add(CharacterState.STATE_JUMP1);
        playerStates.Add(CharacterState.STATE_JUMP2);
        playerStates.Add(CharacterState.STATE_JUMP1ATTACK);
        playerStates.Add(CharacterState.STATE_JUMP2ATTACK);
        playerStates.Add(CharacterState.STATE_JUMPDOWN);
        playerStates.Add(CharacterState.STATE_JUMPDOWNCOMPLETE);
        playerStates.Add(CharacterState.STATE_RUN);
        playerStates.Add(CharacterState.STATE_DAMAGED);
        playerStates.Add(CharacterState.STATE_DAMAGED_B);
        playerStates.Add(CharacterState.STATE_DIE);
        playerStates.Add(CharacterState.STATE_HORSERUN);
        playerStates.Add(CharacterState.STATE_HORSEJUMP);

        playerActions.Add(CharacterAction.ACTION_HOLD);
        playerActions.Add(CharacterAction.ACTION_IDLE);
        playerActions.Add(CharacterAction.ACTION_SUPERATTACK);
        playerActions.Add(CharacterAction.ACTION_SKILLATTACK);
        playerActions.Add(CharacterAction.ACTION_ATTACK1);
        playerActions.Add(CharacterAction.ACTION_ATTACK2);
        playerActions.Add(CharacterAction.ACTION_ATTACK3);
        playerActions.Add(CharacterAction.ACTION_JUMP1);
        playerActions.Add(CharacterAction.ACTION_JUMP2);
        playerActions.Add(CharacterAction.ACTION_JUMP1ATTACK);
        playerActions.Add(CharacterAction.ACTION_JUMP2ATTACK);
        playerActions.Add(CharacterAction.ACTION_JUMPDOWN);
        playerActions.Add(CharacterAction.ACTION_JUMPDOWNCOMPLETE);
        playerActions.Add(CharacterAction.ACTION_RUN);
        playerActions.Add(CharacterAction.ACTION_DAMAGED);
        playerActions.Add(CharacterAction.ACTION_DAMAGED_B);
        playerActions.Add(CharacterAction.ACTION_DIE);
        playerActions.Add(CharacterAction.ACTION_HORSERUN);
        playerActions.Add(CharacterAction.ACTION_HORSEJUMP);

        RegisterState(playerStates.ToArray(), playerActions.ToArray());


    }
    /// <summary>
    /// Restarts the magnet scan. Stopping and starting the coroutine by name keeps a second call
    /// from leaving two scans running. A Magnet effect is spawned as a child at the character's
    /// origin.
    /// </summary>
    public void ExternalMagnetEventStart()
    {
        StopCoroutine("ThumBoosterItemMagnet");

        GameObject magnetEffect = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + "Magnet", gameObject);
        magnetEffect.transform.localPosition = Vector2.zero;

        StartCoroutine("ThumBoosterItemMagnet");
    }

    /// <summary>
    /// Runs until stopped. It walks the item group's children and adds ItemMagnetEvent to each
    /// active item that lacks one, yielding a frame after each child, so a group of 20 items takes
    /// about 20 frames per pass.
    /// </summary>
    IEnumerator ThumBoosterItemMagnet()
    {
        while (true)
        {
            if (Singleton<Groups>.instance.GETITEMGroup != null)
            {
                for (int i = 0; i < Singleton<Groups>.instance.GETITEMGroup.transform.childCount; i++)
                {
                    Transform child = Singleton<Groups>.instance.GETITEMGroup.transform.GetChild(i);
                    if (child.gameObject != null && child.gameObject.activeSelf)
                    {
                        ItemMagnetEvent itemMagnetEvent = child.GetComponent<ItemMagnetEvent>();
                        if (!itemMagnetEvent)
                        {

                            itemMagnetEvent = child.gameObject.AddComponent<ItemMagnetEvent>();
                        }
                    }

                    yield return null;
                }
            }
            yield return null;
        }
    }



    protected override void isGroundInit()
    {
        // Saves the ground check position for later restores and publishes the start position that
        // resurrection uses for its height.
        baseGroundCheckPos = GETPCGround.localPosition;
        UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos = Position;

        StartCoroutine(SetWaittingCameraInit());
    }



    IEnumerator SetWaittingCameraInit()
    {
        // Waits for the game camera to exist, because the speed line is placed relative to it.
        while (UnitySingleton<InGamePlayManager>.instance.GETCamera == null)
        {
            yield return null;
        }

        Vector3 HorseSpeedLinePos = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos;
        // Creates the horse speed line in advance at the camera position, with a tween from 30
        // units right to 30 units left. It then marks the pool item and hides the line until a
        // horse event shows it.
        GameObject speedLine = UnitySingleton<EffectManager>.instance.ShowEffect("HorseSpeedLine", HorseSpeedLinePos, 1.0f);
        
        if (speedLine != null)
        {
            NGUIHelper.SetTweenPosition(speedLine.GetComponent<TweenPosition>(), HorseSpeedLinePos + Vector3.right * 30, HorseSpeedLinePos + Vector3.left * 30, 0);
            speedLine.GetComponent<PoolItem>().isNoneInActive = true;
            speedLine.SetActive(false);
        }
        m_GroundPos = GroundPosition;
        Singleton<QuestManager>.instance.Initialization();
        // Integer division plus one: 100 health gives 51, and 7 health gives 4.
        halfDamage = GETStatInfo.GetHealth / 2;
        halfDamage += 1;
        yield break;
    }

    public override void Action(CharacterAction NewAction, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationComplete = null, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationTrigger = null)
    {
        base.Action(NewAction, animationComplete, animationTrigger);
    }

    /// <summary>
    /// During a horse event this always switches to the horse run. Otherwise it requests the run
    /// animation only while the game runs or a boss scene event is active.
    /// </summary>
    public void PlayRunAnimation()
    {
        if (isHorseEvent)
        {
            Action(CharacterAction.ACTION_HORSERUN);
            return;
        }

        if (UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun || UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent)
        {
            Action(CharacterAction.ACTION_RUN);
        }
    }

    /// <summary>
    /// With true, plays the hold animation. With false, starts the fall with JumpDown if the
    /// character is no longer holding.
    /// </summary>
    void PlayHoldAnimation(bool isHoldState = false)
    {
        if (isHoldState)
        {
            Action(CharacterAction.ACTION_HOLD);
        }
        else
        {
            if (!isHolding)
            {
                JumpDown();
            }
        }
    }

    public void PlayHoldAnimationBegin(Vector3 setPosition, bool isDeactive = false, int damage = 0)
    {
        // Velocity is cleared even when the hold is refused.
        rigidbody2D.velocity = Vector3.zero;
        // A resurrecting character cannot be grabbed.
        if (isResullectionState)
            return;

        // Damage goes straight to the base TakeDamaged, skipping this class's invincibility and
        // hit reaction, and applies even when the character is already held.
        base.TakeDamaged(damage);

        if (isHolding)
        {
            return;
        }
        // Locks input and makes the character invincible for the whole hold.
        isHolding = true;
        isDamagedSwitch = true;
        isActionSwitch = false;
        if (!isDeactive)
        {
            PlayHoldAnimation(true);
        }
        else
        {
            // With isDeactive, the character is tinted fully transparent instead of playing the
            // hold animation.
            GETColor = Color.clear;
        }
        GETWeapon.SetActive(false);
        ResetAttack();
        // Snaps to the grab position and makes physics kinematic so gravity does not pull the
        // character away.
        Position = setPosition;
        rigidbody2D.isKinematic = true;

        // On chapters 3 and 8 at the half stage, the main game panel is told the hold began;
        // PlayHoldAnimationEnd sends the matching end message.
        if ((UnitySingleton<DataManager>.instance.Chapter == 3 || UnitySingleton<DataManager>.instance.Chapter == 8) && UnitySingleton<DataManager>.instance.Stage == Common.MaxStageHalf)
        {
            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.gameObject, "HoldEventBegin");
        }

    }
    public void PlayHoldAnimationEnd()
    {
        // isHolding is cleared before PlayHoldAnimation, so that call takes the JumpDown branch
        // and the character falls from the grab position.
        isHolding = false;
        isActionSwitch = true;
        gameObject.SetActive(true);
        GETWeapon.SetActive(true);
        PlayHoldAnimation();
        ResetAttack();
        GETColor = Color.white;
        GETSprite.color = Color.white;
        rigidbody2D.isKinematic = false;

        // Damage taken during the hold may have emptied health, so death starts here after physics
        // and visuals are restored.
        if (GETStatInfo.GetHealth <= 0)
        {
            DieEventStart();
            return;
        }
        if (UnitySingleton<DataManager>.instance.Chapter == 3 || UnitySingleton<DataManager>.instance.Chapter == 8)
        {
            if (UnitySingleton<DataManager>.instance.Stage == Common.MaxStageHalf)
            {
                UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.gameObject, "HoldEventEnd");
            }
        }
    }

    private void RunState()
    {
        // Runs every tick from RunTimeEvent and acts only when the character is grounded, alive
        // and not held.
        if (isGrounded && !DieConfirm() && !isHolding)
        {
            // An animation that is neither playing nor paused has finished. Running resumes then,
            // or when landing from JUMPDOWN.
            bool isActure = GETAnimator.Playing || GETAnimator.Paused;
            if (!isActure || GETCurrentState == CharacterState.STATE_JUMPDOWN)
            {
                // Landing from a jump or an air attack plays the landing action before switching
                // back to running.
                if ((isJumpDown || GETCurrentState == CharacterState.STATE_JUMP1ATTACK || GETCurrentState == CharacterState.STATE_JUMP2ATTACK))
                {
                    Action(CharacterAction.ACTION_JUMPDOWNCOMPLETE);
                }


                PlayRunAnimation();
                m_GroundPos = GroundPosition;
            }
            // Each grounded tick resets jump levels and air attack allowances so the next jump can
            // use them again.
            isJumpDown = false;
            isDoNotJumpAttack1 = false;
            isDoNotJumpAttack2 = false;
            isJump1 = false;
            isJump2 = false;
        }
    }

    /// <summary>
    /// Restores color, clears all charge flags, restarts both charge timers at the current time,
    /// and stops the charge sound and effects. It is called before most state changes, so a charge
    /// never survives a hit, hold, horse event or death.
    /// </summary>
    protected virtual void ResetAttack()
    {
        GETColor = Color.white;
        isCharge = false;
        isChargeFull = false;
        isChargeStart = false;
        chargeFullStartTime = chargeStartTime = Time.time;
        UnitySingleton<AudioManager>.instance.StopSound("Charge");
        UnitySingleton<EffectManager>.instance.HideEffect("PC_Charge");
        UnitySingleton<EffectManager>.instance.HideEffect("PC_ChargeFull");
    }

    /// <summary> 연속텀블매니저 증가 </summary>
    public void InfinityAddTime(int plusSec)
    {
        // Shows a floating "+N Sec" text. It depends on GetInfinityDisplayDamaged, which exists
        // only in Infinity mode.
        GetInfinityDisplayDamaged.GetText.Add(string.Format("+ {0} Sec", plusSec), CustomColor.LightBlue, 1.0f);
    }

    /// <summary> 연속텀블매니저 감소 </summary>
    public void InfinityMinusTime(int minusSec)
    {
        GetInfinityDisplayDamaged.GetText.Add(string.Format("- {0} Sec", minusSec), Color.red, 1.0f);
    }
    /// <summary> 자동 회복 코루틴 반복 실행 </summary>
    public void StartRecoverySP()
    {
        // Starts two independent recovery loops: the stat-based rate every SP_RECOVERY_DELAY
        // seconds and the base rate every 3 seconds.
        PCStat pcStat = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus;
        StartCoroutine(RecoverySP(pcStat.RecoverySP, SP_RECOVERY_DELAY));
        StartCoroutine(RecoverySP(pcStat.BaseRecoverySP, 3));
    }

    /// <summary> 일정 시간마다 SP 자동회복, 마나가 가득 차면 중지 </summary>
    IEnumerator RecoverySP(float fBaseRecovery, float WaitTime)
    {
        // A zero rate ends the coroutine at once.
        if (fBaseRecovery == 0)
            yield break;
        float fRecovery = 0;
        int iRecovery = 0;
        // Loops until death, and also ends as soon as mana is full, so mana spent later needs
        // another StartRecoverySP call to recover.
        while (!DieConfirm())
        {
            yield return new WaitForSeconds(WaitTime);
            if (GETStatInfo.isManaMax)
                yield break;
            // Fractions carry over between ticks. With a rate of 0.4, the ticks add 0, 0, 1
            // (leaving 0.2), 0, 1 and so on.
            fRecovery += fBaseRecovery;
            iRecovery = (int)fRecovery;
            GETStatInfo.RecoverySPInfo(iRecovery);
            fRecovery -= iRecovery;
        }
    }


    /// <summary> 타입때문에 하나 만듦 </summary>
    public void TakeDamagedRwap(int damage)
    {
        // Public entry point that forwards to the protected TakeDamaged. The float overload
        // truncates toward zero, so 3.9 becomes 3.
        TakeDamaged(damage);
    }

    public void TakeDamagedRwap(float damage)
    {
        TakeDamaged((int)damage);
    }


    public void TakeInfinityDamaged()
    {
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        {
            // In Infinity mode, each counted hit passes 5 to InfinityManager.TimeMinus.
            UnitySingleton<InfinityManager>.instance.TimeMinus(5);
        }
    }

    /// <summary> PC가 데미지를 입었을시 호출 </summary>
    protected override bool TakeDamaged(int damagedValue)
    {
        // The flash runs before the invincibility check, so even ignored hits tint the sprite
        // briefly.
        UnitySingleton<TK2DHelper>.instance.SetChangeColor(GETSprite, CustomColor.LightRed, Color.white, 0.2f);
        // A hit while invincible, riding or protected by a super attack is ignored and returns
        // false. During a horse event, such a hit also turns on isDamagedSwitch if it is off and
        // the character is alive.
        if (isHorseEvent || isDamagedSwitch || isInvincibilityBySuperAttack)
        {
            if (isHorseEvent && !DieConfirm() && !isDamagedSwitch)
            {
                isDamagedSwitch = true;
            }
            return false;
        }

        // From here the hit counts: a sound, the red overlay unless suppressed, and the
        // per-character TakeDamagedSound hook.
        UnitySingleton<AudioManager>.instance.PlaySound("Cut04");
       
        if (!isDamageTextureShowConfirm)
       {
            ShowDamageTexture();
       }

        TakeDamagedSound();

        // Each branch applies damage through the base TakeDamaged; BaseDamagedEvent runs only when
        // the base reports the damage took effect. Infinity mode also loses time.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        {
            if (base.TakeDamaged(damagedValue))
            {
                TakeInfinityDamaged();
                BaseDamagedEvent();
            }
        }
        else if (UnitySingleton<DataManager>.instance.Chapter == 0)
        {
            // In chapter 0 the hit reaction runs as usual. On stages 1 and 3, outside Infinity and
            // Guerrilla, each counted hit also opens the tutorial panel and reports a tutorial
            // failure.
            if (base.TakeDamaged(damagedValue))
            {
                BaseDamagedEvent();
            }
            if (UnitySingleton<DataManager>.instance.Stage == 1 || UnitySingleton<DataManager>.instance.Stage == 3)
            {
                if (UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Infinity && UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Guerrilla)
                {
                    UIPanelBase uiPanelBase = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_GAME_PANEL);
                    if (uiPanelBase)
                    {
                        var tutorial = (uiPanelBase as UITutorialInGamePanel);
                        if (tutorial)
                        {
                            tutorial.TutorialGameFail();
                        }
                    }
                }
            }
        }
        else
        {
            if (base.TakeDamaged(damagedValue))
            {
                TakeInfinityDamaged();
                BaseDamagedEvent();
            }
        }
        // Returns true for any hit that passed the invincibility check, whether or not the base
        // applied damage.
        return true;
    }

    protected virtual void TakeDamagedSound()
    {

    }

    /// <summary> 그 자리에서 죽음 </summary>
    void InstanDeath()
    {
        // Resets the rush UI, then deals damage equal to current health through the base,
        // bypassing invincibility, so a boundary exit always kills.
        Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
        base.TakeDamaged(GETStatInfo.GetHealth);
    }

    public void ShowDamageTexture()
    {
        // Fades the red overlay from half alpha to clear over 0.1 s.
        UnitySingleton<TK2DHelper>.instance.SetChangeColor(damagedTexture, CustomColor.HalfAlpha, Color.clear, 0.1f);
    }

    public void DamageTextureShowConfirm(bool isDamagedTextureShowState)
    {
        isDamageTextureShowConfirm = isDamagedTextureShowState;
    }

    void BaseDamagedEvent()
    {
        DamageTextureShowConfirm(false);
       
        // A hit while held only restores white, cancels pending Invokes and shakes the camera. The
        // hold keeps running, and no invincibility is granted here.
        if (isHolding)
        {
            GETSprite.color = Color.white;
            CancelInvoke();
            UnitySingleton<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll);
            return;
        }
        else
        {
            // A hit while free breaks any charge and resets the rush counter.
            ResetAttack();
            Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
        }

        if (!isHolding)
        {
            UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", Position);
        }
        // Input stays locked until DamagedComplete runs, or until the HOLD branch below unlocks
        // it.
        isActionSwitch = false;


        if (GETCurrentState != CharacterState.STATE_HOLD)
        {
            // Grounded hits play DAMAGED; airborne hits play DAMAGED_B.
            if (isGrounded)
            {
                Action(CharacterAction.ACTION_DAMAGED);
            }
            else
            {
                Action(CharacterAction.ACTION_DAMAGED_B);
            }
            // DamagedComplete is scheduled after the length of the Damaged clip, unless
            // GETIsYupoDashAttackState is set.
            if (!UnitySingleton<InGamePlayManager>.instance.GETIsYupoDashAttackState)
                Invoke("DamagedComplete", TK2DHelper.SecondFromAnimationFrame(gameObject, "Damaged"));
        }
        else
        {
            // In HOLD state there is no reaction animation; input unlocks and blinking starts at
            // once.
            isActionSwitch = true;
            DamagedAfterAction();
        }
        UnitySingleton<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll);

        // The character stays invincible until the blink cycle ends.
        isDamagedSwitch = true;
    }

    void DamagedComplete()
    {

        // Adds one to the collision component's GETReceiveDecreaseDamageCount.
        GETPCCollision.GETReceiveDecreaseDamageCount++;
        
        // A hit during a jump cancels the remaining velocity and starts the fall.
        if (isJump1 || isJump2)
        {
            rigidbody2D.velocity = Vector3.zero;
            JumpDown();
        }
        DamagedAfterAction();
        isActionSwitch = true;
    }

    void DamagedAfterAction()
    {
        // Starts a fresh blink cycle at count zero, fully white.
        damageAlphaEventCount = 0;
        GETColor = Color.white;
        DamageAlphaShowDown();
    }

    void ResullectionState()
    {
        // During resurrection the count resets on every fade-in, so blinking never reaches
        // damagedAlphaSetTimes until ResullectionPowerTimeComplete sets the count itself.
        if (isResullectionState)
        {
            damageAlphaEventCount = 0;
        }
    }

    /// <summary> 특정시간만큼 투명이다가 원래 색 상태로 돌아옴 </summary>
    void DamagedAlphaSpecifiedTime()
    {
        // End of the blink cycle: restores white and removes invincibility.
        GETColor = Color.white;
        isDamagedSwitch = false;
    }

    void SetDefaultColor()
    {
        GETColor = Color.white;
        DamagedAlphaSpecifiedTime();
    }

    bool DieConfirmFromDamageAlpha()
    {
        // Death stops the blink chain. Color is restored, invincibility is cleared, and false is
        // returned so the caller schedules no next step.
        if (DieConfirm())
        {
            SetDefaultColor();
            return false;
        }
        return true;
    }

    /// <summary> 캐릭터 알파가 올라감 </summary>
    void DamageAlphaShowUp()
    {
        if (DieConfirmFromDamageAlpha())
        {
            // Each fade-in counts one cycle. When the count reaches damagedAlphaSetTimes, the
            // follow-up named to SpriteAddAlpha is DamagedAlphaSpecifiedTime instead of another
            // fade-out. With 4 and 0.05 s steps, blinking lasts four pairs, about 0.4 s.
            damageAlphaEventCount++;
            ResullectionState();
            TK2DHelper.SpriteAddAlpha(GETSprite, damagedAlphaTime, damageAlphaEventCount >= damagedAlphaSetTimes ? "DamagedAlphaSpecifiedTime" :"DamageAlphaShowDown");
            TK2DHelper.SpriteAddAlpha(GETWeaponSprite, damagedAlphaTime, damageAlphaEventCount >= damagedAlphaSetTimes ? "DamagedAlphaSpecifiedTime" : "DamageAlphaShowDown");
        }
    }

    /// <summary> 캐릭터 알파가 내려감 </summary>
    void DamageAlphaShowDown()
    {
        if (DieConfirmFromDamageAlpha())
        {
            // Fades body and weapon and names DamageAlphaShowUp as the next step, so the two
            // methods alternate.
            TK2DHelper.SpriteSubAlpha(GETSprite, damagedAlphaTime, "DamageAlphaShowUp");
            TK2DHelper.SpriteSubAlpha(GETWeaponSprite, damagedAlphaTime, "DamageAlphaShowUp");
        }
    }

    /// <summary>
    /// Makes the boss-scene death branch in Update run DieEventStart only once.
    /// </summary>
    bool isBossSceneEvent;
    /// <summary> PC가 죽게될 경우 </summary>
    protected override void DieEventStart()
    {
        // Ends any hold on the panel side, stops horse sounds, effects and camera shake, restores
        // the ground check and game speed, and stops the background flow before the death
        // animation starts.
        base.DieEventStart();
        UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.gameObject, "HoldEventEnd");
        UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", Position);
        UnitySingleton<AudioManager>.instance.StopSound("HorseHoofSound");
        UnitySingleton<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
        UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(false);
        ResetAttack();
        GETPCGround.localPosition = baseGroundCheckPos;
        // StartInvincibility keeps later hits from restarting reactions. CancelInvoke below drops
        // any pending DamagedComplete, EndHorseEvent or blink step.
        StartInvincibility();
        UnitySingleton<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X1);
        isHorseEvent = false;
        EffectManager effm = UnitySingleton<EffectManager>.instance;
        effm.HideEffect("Horse");
        effm.HideEffect("HorseBarrier");
        effm.HideEffect("HorseSpeedLine");
        UnitySingleton<AudioManager>.instance.StopSound("HorseHoofSound");
        UnitySingleton<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f);
        UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = false;
        CancelInvoke();

        // Marks the character as dead; ResullectionAppearance sets isLiving again when the
        // character arrives at x = 0.
        isLiving = false;
        isHorseEvent = false;
        isDamagedSwitch = true;
        isActionSwitch = false;
        ResetAttack();
        
        // More than one unit above the last recorded ground position counts as airborne and plays
        // DAMAGED_B. With ground at y = -1 and the character at y = 0.5, DAMAGED_B plays.
        if (Position.y > m_GroundPos.y+1)
        {
            Action(CharacterAction.ACTION_DAMAGED_B);
        }
        else
        {
            Action(CharacterAction.ACTION_DAMAGED);
        }
        // When the hit animation just requested finishes, DieAnimationStart continues the death
        // sequence.
        GETAnimator.AnimationCompleted = DieAnimationStart;
        Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
        // Makes sure the character and weapon are visible again in case death followed a hidden
        // hold.
        gameObject.SetActive(true);
        GETWeapon.SetActive(true);
        GETSprite.color = Color.white;
        // Pauses music and plays slow motion from time 0 for dieAfterSlowMotionPlayTime at
        // dieAfterSlowMotionPlaySpeed.
        UnitySingleton<AudioManager>.instance.PauseBGM(true);
        UnitySingleton<CustomTimeManager>.instance.PlaySlowMotion(0, dieAfterSlowMotionPlayTime, dieAfterSlowMotionPlaySpeed);

    }
    protected virtual void DieAnimationStart(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Above y = 0, DieEvent is handed to GroundCheckInvoke, and DieEvent plays the die
        // animation before the continue panel. At or below 0, the continue panel opens straight
        // away.
        if (Position.y > 0)
        {
            GroundCheckInvoke("DieEvent");
        }
        else
        {
            ShowContinuePanel();
        }
    }

    private void ShowContinuePanel()
    {

        // Returns without changes once the result panel is up.
        if (UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.RESULT_PANEL))
        {
            return;
        }
        //튜토리얼 계열
        if (UnitySingleton<DataManager>.instance.Chapter == 0)
        {
            // In the tutorial chapter, deaths go through TutorialResurrection until all tutorials
            // are cleared. After that, only Infinity, Guerrilla and Boss modes use the paid
            // continue flow.
            if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
            {

                TutorialResurrection();
            }
            else
            {
                if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity || UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Guerrilla || UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Boss)
                {
                    NoTutorialResurrection();
                }
                else
                {
                    TutorialResurrection();
                }
            }
        }
        else
        {
            NoTutorialResurrection();
        }
        // Boosters are cleared on every death that reaches the continue decision.
        BoosterItemClear();
    }

    void TutorialResurrection()  //부활하기
    {
        // Counts the resurrection. Stage 5 of the tutorial revives for free; other tutorial stages
        // report failure to the tutorial panel.
        UnitySingleton<InGamePlayManager>.instance.GETResullectionCounter++;
        CancelInvoke();
        if (UnitySingleton<DataManager>.instance.Stage == 5)
        {    
            Resullection();   
        }
        else 
        {
            UIPanelBase uiPanelBase = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_GAME_PANEL);
            if (uiPanelBase)
            {
                var tutorial = (uiPanelBase as UITutorialInGamePanel);
                if (tutorial)
                {
                    tutorial.TutorialGameFail();
                }
            }
        }
    }

    void NoTutorialResurrection()
    {
        // Records quest progress for every death that reaches this flow; Experience mode does not
        // add to the resurrection counter.
        Singleton<QuestManager>.instance.GlobalQueckCheck(24000013, 1);
        Singleton<QuestManager>.instance.GlobalQueckCheck(24000026, 1);
        DataManager dataMg = UnitySingleton<DataManager>.instance;
        if (dataMg.GETGameMode != GameMode.Experience)
        {
            UnitySingleton<InGamePlayManager>.instance.GETResullectionCounter++;
        }
        if (dataMg.GETGameMode == GameMode.Infinity)
        {
            // Infinity compares the jewel balance with the stored continue cost. Any shortfall
            // leads to the jewel shop popup; otherwise the continue popup opens. With 5 jewels and
            // a cost of 8 the result is -3, so the shop popup opens.
            int continueNeedJewr = CustomPlayerPrefs.GetIntData(DataKey.InfinityContinueNeedJewel);
            int calcJewel = Singleton<PlayerAccountManager>.instance.Jewel - continueNeedJewr;

            if (calcJewel < 0)
            {
                ResurrectionPopup(dataMg.GetText(13100100), dataMg.GetText(13005102), ContinueGameJewelShop, ContinueCancel, null);
            }
            else
            {
                ResurrectionPopup(dataMg.GetText(13000060), dataMg.GetText(13000044), ContinueGame, ContinueCancel, null);
            }


            // Shows the Infinity score while the popup is open.
            UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.SetActiveInfinityScore(true);
        }
        else if (dataMg.GETGameMode == GameMode.Experience)
        {

             // Experience mode refreshes the balance from the server; GoodsFlushComplete then
             // offers to buy the trial character.
             Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
        }  
        else
        {
            // Closes any open popup before this flow opens its own.
            bool isPanelActiveState = UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.POPUP_PANEL);
            if (isPanelActiveState)
            {
                UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.POPUP_PANEL);
            }

            // Fall deaths play the character's death sound. A stored booster resurrection is
            // consumed here and revives the character at once, without a popup.
            if (Position.y < deathBoundaryY)
            {
                PlayDeathSound();

                if (UnitySingleton<InGamePlayManager>.instance.GETTIshumBoosterResurrection)
                {
                    UnitySingleton<InGamePlayManager>.instance.GETTIshumBoosterResurrection = false;
                    CancelInvoke();
                    Resullection();
                    BoosterItemClear();

                    return;
                }
            }
             // Otherwise refreshes the balance from the server, and GoodsFlushComplete chooses the
             // popup.
             Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
        }
    }

    void PauseOfResurrection(bool isActive)
    {
        // With true, shows the pause panel's resume state with its ad counter and replay button
        // position; with false, hides the panel.
        UIPanelBase act_panelBase = UnitySingleton<UIManager>.instance.GetPanel(UI_PANEL.MAINGAME_PAUSE_PANEL);
        if (act_panelBase)
        {
            UIGamePausePanel act_panel = act_panelBase as UIGamePausePanel;
            if (act_panel)
            {
                if (isActive)
                {
                    act_panel.PauseExternCall();
                    act_panel.SetAdsCounter();
                    act_panel.SetReplayButtonPos(true);
                }
                else
                {
                    UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.MAINGAME_PAUSE_PANEL);
                }
            }
        }
    }

    void GoodsFlushComplete(string ret_code, string data)
    {
        // Only RET_OK continues. E_NO_USER sends the player to the title, and other failures leave
        // the death screen as it is.
        if (ret_code == "RET_OK")
        {
            switch (UnitySingleton<DataManager>.instance.GETGameMode)
            {
                case GameMode.Experience:
                    // Experience mode offers the trial character at the price shown as 30 jewels,
                    // the same amount CharacterBuyOk checks.
                    string charCode = Singleton<PlayerAccountManager>.instance.SelectCharacterID(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar);
                    string CharName = UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(charCode);
                    UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE,CharacterBuyOk, CharacterBuyCancel,
                        UnitySingleton<DataManager>.instance.GetText(13001539),
                        string.Format(UnitySingleton<DataManager>.instance.GetText(13001537), CharName),
                        "image_jewel", "30"
                        );
                    break;
                default:
                    // Other modes compare the balance with the StageItem007 market price. Enough
                    // jewels opens the continue popup; otherwise the jewel shop popup opens. Both
                    // offer an ad alternative.
                    int continueStageItemJewel = UnitySingleton<DataManager>.instance.GetMarketTableInfo(MarketProductType.StageItem007).amount;
                    if (Singleton<PlayerAccountManager>.instance.Jewel >= continueStageItemJewel)
                    {
                        ResurrectionPopup(
                            UnitySingleton<DataManager>.instance.GetText(13000060),
                            UnitySingleton<DataManager>.instance.GetText(13000044),
                            ContinueGame, ContinueCancel, AdvertisingShow
                            );
                    }
                    else
                    {
                        ResurrectionPopup(
                            UnitySingleton<DataManager>.instance.GetText(13100100),
                            UnitySingleton<DataManager>.instance.GetText(13005102),
                            ContinueGameJewelShop, ContinueCancel, AdvertisingShow
                            );
                    }
                    break;
            }
        }
        else if (data == "E_NO_USER")
        {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotCharacter, null, 0, 13000103);
        }
    }

    void CharacterBuyOk(GameObject go)
    {
        // Buying needs at least 30 jewels; with fewer, the popup leads to the jewel shop.
        if (Singleton<PlayerAccountManager>.instance.Jewel < 30)
        {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE , CharacterBuyGameJewelShopOk, CharacterBuyCancel, UnitySingleton<DataManager>.instance.GetText(13100100), UnitySingleton<DataManager>.instance.GetText(13005102));
        }
        else
        {
            MarketProductType chatmarketType = Singleton<PlayerAccountManager>.instance.MarketCharacterType(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar);

            // Buys the market product mapped to the trial character; CharacterBuyCallBack handles
            // the reply.
            Singleton<NetworkTableController>.instance.UserCharacterBuy(UtilManager.EnumToString<MarketProductType>(chatmarketType), CharacterBuyCallBack);
        }

    }
    /// <summary>
    /// Declining the trial character returns to the lobby.
    /// </summary>
    void CharacterBuyCancel(GameObject go)
    {
        MoveLobby();
    }
    void CharacterBuyGameJewelShopOk(GameObject go)
    {
        // Opens the jewel shop and registers JewelPopupCloseAction with the cash panel. That
        // action refreshes the balance and re-runs GoodsFlushComplete, which shows the purchase
        // popup again.
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.JEWEL, true);
        Singleton<LobbyController>.instance.GETCashPanel.SetActionFromInGame(JewelPopupCloseAction);
    }

    void CharacterBuyGameJewelShopCancel(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
    }

    void JewelPopupCloseAction()
    {
        Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
    }

    void CharacterBuyCallBack(string ret_code, string data)
    {
        // On success, shows a completion popup whose button returns to the lobby.
        if (ret_code == "RET_OK")
        {
            string charCode = Singleton<PlayerAccountManager>.instance.SelectCharacterID(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar);
            string CharName = UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(charCode);
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, BuyComplete, null, 
                UnitySingleton<DataManager>.instance.GetText(13001539), 
                string.Format(UnitySingleton<DataManager>.instance.GetText(13001538), CharName));
        }
        else
        {
            // Errors are matched by substring in a fixed order, and the first match picks the
            // popup; an unmatched error shows nothing.
            if (data.Contains("E_NOT_PRODUCT"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13001332);
                return;
            }
            if (data.Contains("E_HAVE_CHARACTER"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13001369);
                return;
            }
            if (data.Contains("E_CASH_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk, GoCachShopCancel, 13100100, 13005102);
                return;
            }
            if (data.Contains("E_MONEY_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCachShopCancel, 13000054, 13000013);
                return;
            }
            if (data.Contains("E_UP_STONE_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoUpStoneCashShopOk, GoCachShopCancel, 13005100, 13005102);
                return;
            }
            if (data.Contains("E_MAX_INVEN"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null, 0, 13000108);
                return;
            }
        }
    }

    void GoJewelCashShopOk(GameObject go)
    {
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.JEWEL);
    }

    void GoMoneyCashShopOk(GameObject go)
    {
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.MONEY);
    }

    void GoUpStoneCashShopOk(GameObject go)
    {
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.UPSTONE);
    }

    void GoCachShopCancel(GameObject go)
    {

    }

    void BuyComplete(GameObject go)
    {
        MoveLobby();
    }

    void Ok(GameObject go)
    {
        
    }
    void MoveLobby()
    {
        // Leaves the game scene. It clears the result button choice, destroys the main game panel,
        // forces garbage collection and unloads unused assets, then turns sound back on and issues
        // the UI back action.
        UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.None;

        if (UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel != null)
        {
            Destroy(UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel);

        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        UnitySingleton<InGamePlayManager>.instance.GETIsAllGameSoundStop = false;
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
        UnitySingleton<AudioManager>.instance.InGameSoundOn();
    }

    void AdvertisingShow(GameObject go)
    {

        // If an ad is ready, the player confirms watching it; otherwise a message shows the
        // remaining wait from GetCurrentTime.
        if (UnitySingleton<UnityAdsController>.instance.GetAdsWaitComplete("2"))
        {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, AdvertisingOk, AdvertisingCancel, 13001524, 13001525);
        }
        else
        {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, string.Empty, string.Format( UnitySingleton<DataManager>.instance.GetText(13001520), UnitySingleton<UnityAdsController>.instance.GetCurrentTime()));
        }

    }

    void AdvertisingOk(GameObject go)
    {
        // Plays the ad; AdvertisingComplete receives the outcome.
        UnitySingleton<UnityAdsController>.instance.ShowAdvertising(AdvertisingComplete);
    }

    void AdvertisingCancel(GameObject go)
    {

        // Declining the ad refreshes the balance, which leads back to the continue popups.
        Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
    }

    /// <summary> 광고 출력 결과 팝업창 </summary>
    void AdvertisingComplete(AdsCallBackType isResult)
    {
        // Restores the normal time scale whatever the outcome.
        Time.timeScale = 1;
        switch (isResult)
        {
            // A finished ad asks the server for a free resurrection. Unfinished, readying or
            // showing states each show a message whose button refreshes the balance and reopens
            // the popups; any other result refreshes directly.
            case AdsCallBackType.FINISHED:
                Singleton<NetworkTableController>.instance.AdsFreeStageResurrection(AdvertisingCallBack);
                break;
            case AdsCallBackType.NOFINISHED:
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk,null ,0, 13001521);
                break;
            case AdsCallBackType.READYING:
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null,0, 13001526);
                break;
            case AdsCallBackType.SHOWING:
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null,0, 13001527);
                break;
            default:
                Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
                break;
        }
    }

    void AdvertisingCallBack(string ret_code, string data)
    {
        // The server accepted the ad resurrection: record quest progress, count the resurrection,
        // cancel pending Invokes, revive and restore the pause panel state.
        if (ret_code == "RET_OK")
        {
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000013, 1);
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000026, 1);
            UnitySingleton<InGamePlayManager>.instance.GETResullectionCounter++;
            CancelInvoke();
            Resullection();
            PauseOfResurrection(true);
        }
        else
        {
            // On failure, shows the ad wait message.
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13001520), UnitySingleton<UnityAdsController>.instance.GetCurrentTime()));
        }
    }

    void AdsOk(GameObject go)
    {
        Debug.Log("AdsOk Button Clicked");
        Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
    }
    void NotCharacter(GameObject go)
    {
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);
    }

    void ResurrectionPopup(string headText, string bodyText, UIEventListener.VoidDelegate okAction, UIEventListener.VoidDelegate cancelAction, UIEventListener.VoidDelegate advertisingAction)
    {
        // Infinity uses the stored continue cost and the None popup type; other modes use the
        // StageItem007 price and the AdvertisingMessage type. The cost is shown with the jewel
        // icon at font size 30.
        UIPopUpPanel.PopUpType popupType = UIPopUpPanel.PopUpType.Message;
        int needJewel = 0;

        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        {
            needJewel = CustomPlayerPrefs.GetIntData(DataKey.InfinityContinueNeedJewel);
            popupType = UIPopUpPanel.PopUpType.None;
        }
        else
        {
            needJewel = UnitySingleton<DataManager>.instance.GetMarketTableInfo(MarketProductType.StageItem007).amount;
            popupType = UIPopUpPanel.PopUpType.AdvertisingMessage;
        }

        UIPanelBase panel_base = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL);
        if (panel_base != null)
        {
            UIPopUpPanel uiPopupPanel = panel_base as UIPopUpPanel;
            if (uiPopupPanel)
            {
                uiPopupPanel.SetData(popupType, UIPopUpPanel.PopupPanelType.CharacterResurrection, okAction, cancelAction, advertisingAction, headText, bodyText, "image_jewel", needJewel);
                uiPopupPanel.SetFontSize(30);
            }
        }
    }

    void ContinueGameJewelShop(GameObject go)
    {
        // Opens the jewel shop and registers ResurrectionJewelPopupCloseAction, which runs
        // ShowContinuePanel again to re-evaluate the balance and show the matching popup.
        Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.JEWEL, true);
        Singleton<LobbyController>.instance.GETCashPanel.SetActionFromInGame(ResurrectionJewelPopupCloseAction);

    }

    void ResurrectionJewelPopupCloseAction()
    {
        ShowContinuePanel();
    }

    void BoosterItemClear()
    {

        // Resets every booster: the rush multiplier, the magnet and its child, attack doubling and
        // its Red_Aura child, the SP multiplier back to 1, and each listed booster icon on the
        // main panel.
        UnitySingleton<InGamePlayManager>.instance.GETThumBoosterRushCountX2 = 0;

        UnitySingleton<InGamePlayManager>.instance.GETIsThumBoosterMagnet = false;
        Transform magnet = transform.FindChild("Magnet");
        if (magnet)
        {
            magnet.gameObject.SetActive(false);

        }
        UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = false;
        Transform redAura = transform.FindChild("Red_Aura");
        if (redAura)
        {
            redAura.gameObject.SetActive(false);
        }

        UnitySingleton<InGamePlayManager>.instance.GETThumBoosterSpX2 = 1;


        for (int i = 0; i < UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList.Count; i++)
        {
            UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.BoosterItemDeActive(UtilManager.EnumToString<ThumBoosterType>(UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList[i]));
        }
    }

    protected virtual void PlayDeathSound() 
    {
    }

    void ContinueGame(GameObject go)
    {
        // Continuing first shows a final confirmation.
        ShowContinueFinalConfirm();
    }

    void ShowContinueFinalConfirm()
    {

        // Infinity formats its stored continue cost into the confirmation text.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        {
            var continueCostFormat = UnitySingleton<DataManager>.instance.GetText(13001499);
            ResurrectionPopup(UnitySingleton<DataManager>.instance.GetText(13000060), string.Format(continueCostFormat, CustomPlayerPrefs.GetIntData(DataKey.InfinityContinueNeedJewel)), ContinuewFinalConfirmOk, ContinuewFinalConfirmCancel, AdvertisingShow);

        }
        else
        {
            ResurrectionPopup(UnitySingleton<DataManager>.instance.GetText(13000060), UnitySingleton<DataManager>.instance.GetText(13001461), ContinuewFinalConfirmOk, ContinuewFinalConfirmCancel, AdvertisingShow);
        }
    }



    void ContinuewFinalConfirmOk(GameObject go)
    {
        // Infinity and other modes use different server calls; both reply to ResurrectionCallBack.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        {
            Singleton<NetworkTableController>.instance.UserInfinityResurrection(ResurrectionCallBack);
        }
        else
        {
            Singleton<NetworkTableController>.instance.UserResurrection(ResurrectionCallBack);
        }
    }

    void ContinuewFinalConfirmCancel(GameObject go)
    {
        // Cancelling the confirmation returns to the first continue popup instead of ending the
        // game.
        ResurrectionPopup(UnitySingleton<DataManager>.instance.GetText(13000060), UnitySingleton<DataManager>.instance.GetText(13000044), ContinueGame, ContinueCancel, AdvertisingShow);

    }

    void ResurrectionCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000013, 1);
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000026, 1);
            if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
            {

                // Each paid Infinity continue doubles the next cost, capped at 16: 1, 2, 4, 8, 16,
                // 16. FailGame, OnDestroy and OnApplicationQuit reset it to 1.
                int value = CustomPlayerPrefs.GetIntData(DataKey.InfinityContinueNeedJewel);

                value *= 2;

                if (value >= 16)
                {
                    value = 16;
                }

                CustomPlayerPrefs.SetIntData(DataKey.InfinityContinueNeedJewel, value);

                UnitySingleton<InGamePlayManager>.instance.GETResullectionCounter++;
                CancelInvoke();
                Resullection();
                // Infinity also resets the Infinity manager after reviving.
                UnitySingleton<InfinityManager>.instance.Reset();
            }
            else
            {
                UnitySingleton<InGamePlayManager>.instance.GETResullectionCounter++;
                CancelInvoke();
                Resullection();
            }
            // Hides the Infinity score shown during the popup and restores the pause panel.
            UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.SetActiveInfinityScore(false);

            PauseOfResurrection(true);
        }
        else
        {
            // Any server failure ends the run.
            FailGame();
        }
    }

    /// <summary> 게임 실패 처리 </summary>
    void FailGame()
    {
        // Hides the pause panel and resets the Infinity continue cost to 1. It then records the
        // result (EventDungeon for Infinity, Fail otherwise) before moving to the next UI state.
        PauseOfResurrection(false);
        UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.SetActiveInfinityScore(false);
        CustomPlayerPrefs.SetIntData(DataKey.InfinityContinueNeedJewel, 1);


        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
        { 
            UnitySingleton<InGamePlayManager>.instance.GETGameResult = GameResult.EventDungeon;
        }
        else
        {
            UnitySingleton<InGamePlayManager>.instance.GETGameResult = GameResult.Fail;
        }
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);

    }
    void ContinueCancel(GameObject go)
    {
        FailGame();
    }

    void DieEvent()
    {
        // Plays the die animation; its completion opens the continue flow.
        Action(CharacterAction.ACTION_DIE, DieComplete);
    }

    void DieComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        ShowContinuePanel();
    }

    void KindOfDeath()
    {
        // Runs every frame from Update and does nothing once DieConfirm reports death.
        if(DieConfirm())
        {
            return;
        }

        // While resurrecting, the walk-in replaces the boundary checks.
        if (isResullectionState)
        {
            ResullectionAppearance();
            return;
        }

        // Leaving the screen on the left or falling below the bottom kills instantly. Outside
        // Experience mode, falls also add one to the per-character fall death count.
        bool isFallen = Position.y < deathBoundaryY;
        if (Position.x < deathBoundaryX || isFallen)
        {
            // Ends any super attack cut-in before dying.
            StopSuperAttack();
            InstanDeath();

            if (isFallen && UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Experience)
            {
                CustomPlayerPrefs.AddIntData(string.Format(DataKey.FallDeathCount, Singleton<PlayerAccountManager>.instance.selectChar), 1);
            }
        }
        else
        {
            // Otherwise the character drifts back toward x = 0, unless held, stopped by the bonus
            // map, or in the Yupo dash or player flag event. The step is
            // horseMoveSpeedFromBonusMap units per second when that is above 1, else one unit per
            // second, so from x = -1 the return takes one second.
            if (!isMoveStopFromBonusMap)
            {
                if (Position.x != 0 && !isHolding && !UnitySingleton<InGamePlayManager>.instance.GETIsYupoDashAttackState && !UnitySingleton<InGamePlayManager>.instance.GETIsPlayerFlagEvent)
                {
                    float speed = 0;
                    if (horseMoveSpeedFromBonusMap > 1)
                    {
                        speed = horseMoveSpeedFromBonusMap * Time.deltaTime;
                    }
                    else
                    {
                        speed = Time.deltaTime;
                    }
                    PositionX = Mathf.MoveTowards(Position.x, 0, speed);
                }
            }
        }
    }

    public virtual void PlayAttack()
    {
        // Any attack press while held is also sent to the boss as a holding counter.
        HoldOffCommand();
        if (!DieConfirm())
        {
            if (isHorseEvent)
                return;

            if (isActionSwitch)
            {
                // Marks the press so a running combo continues, then starts a new attack if the
                // current state allows one.
                isAttack = true;

                PlayAttackAnimation();
            }
        }
    }

    public void PlayAttackAnimation()
    {

        // With a charge granted by a super attack, the press fires the charged attack immediately.
        if (isChargeAttackBySuperAttack)
        {
            ChargeAttack();
            return;
        }

        switch (GETCurrentState)
        {
            // Only RUN starts a ground combo. Pressing during ATTACK1 or ATTACK2 only sets
            // isAttack, which AttackComplete uses to chain.
            case CharacterState.STATE_RUN:
                PlayerAttack(CharacterAction.ACTION_ATTACK1, AttackComplete, AttackTrigger);
                break;
            case CharacterState.STATE_JUMP1:
            case CharacterState.STATE_JUMP2:
            case CharacterState.STATE_JUMPDOWN:
                {
                    // One air attack per jump level. The second level uses isDoNotJumpAttack2 and
                    // the Jump2AttackOfBehavior hook, and both air attacks end in JumpDown when
                    // the clip completes.
                    if (isJump2)
                    {
                        if (isDoNotJumpAttack2)
                            return;

                        isDoNotJumpAttack2 = true;
                        Jump2AttackOfBehavior();
                        Action(CharacterAction.ACTION_JUMP2ATTACK, JumpComplete, AttackTrigger);
                    }
                    else
                    {
                        if (isDoNotJumpAttack1)
                            return;

                        isDoNotJumpAttack1 = true;
                        Action(CharacterAction.ACTION_JUMP1ATTACK, JumpComplete, AttackTrigger);
                    }
                }
                break;
        }
    }
    protected virtual void Jump2AttackOfBehavior()
    {
    }

    void PlayerAttack(CharacterAction action, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationComplete = null, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationTrigger = null)
    {
        // Consumes the pending press, so the combo advances only on a new one.
        isAttack = false;


        // Makes the weapon collider a trigger before the swing.
        if (GETWeapon.collider2D && !GETWeapon.collider2D.isTrigger)
        {
            GETWeapon.collider2D.isTrigger = true;
        }

        // Runs the weapon animator's pending completion callback with its current clip before the
        // body switches animation, so that callback is not skipped.
        if (GETWeaponAnimator.AnimationCompleted != null)
        {
            GETWeaponAnimator.AnimationCompleted(GETWeaponAnimator, GETWeaponAnimator.CurrentClip);
        }
        Action(action, animationComplete, animationTrigger);
        // The third hit uses LastAttackTrigger, which subclasses can override for a finisher.
        if (action == CharacterAction.ACTION_ATTACK3)
        {
            GETAnimator.AnimationEventTriggered = LastAttackTrigger;
        }
    }

    protected virtual void LastAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        AttackTrigger(arg1, arg2, arg3);
    }

    protected virtual void AttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // The frame's event int picks the sound. Values outside 0 to SoundList.Length - 1, such as
        // -1, play nothing.
        int soundIndex = arg2.frames[arg3].eventInt;
        if (soundIndex >= 0 && soundIndex < SoundList.Length)
        {
            currentPlaySoundIndex = soundIndex;
            AttackSound();
        }
    }

    public void AttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (isAttack)
        {
            // Chains to the next attack by casting the current state to an action and adding one,
            // so ATTACK1 leads to ATTACK2. This needs the attack values of CharacterState and
            // CharacterAction to line up. The callback is re-attached except after ATTACK3, which
            // ends the combo.
            PlayerAttack((CharacterAction)GETCurrentState + 1, null, AttackTrigger);
            if (GETCurrentState != CharacterState.STATE_ATTACK3)
            {
                GETAnimator.AnimationCompleted = AttackComplete;
            }
        }
    }

    public virtual void PlayJump()
    {
        HoldOffCommand();

        if (!DieConfirm())
        {

            // Jumps only while the game runs or during the game clear event, and never while
            // riding or held.
            if (UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun || UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent)
            {
                if (isHorseEvent || isHolding)
                {
                    return;
                }
                // A resurrecting character is kinematic, so jumping turns physics back on to let
                // the jump move it.
                if (isResullectionState)
                {
                    rigidbody2D.isKinematic = false;
                }
                PlayJumpAnimation();
            }
        }
    }

    void PlayJumpSound()
    {
        // The voice clip follows the character in play: the trial character in Experience mode,
        // otherwise the selected one.
        PlayerCharacterType selectChar = PlayerCharacterType.None;
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
        {
            selectChar = Singleton<PlayerAccountManager>.instance.ExperienceSelectChar;
        }
        else
        {
            selectChar = Singleton<PlayerAccountManager>.instance.selectChar;
        }
        switch (selectChar)
        {
            case PlayerCharacterType.joun:
                UnitySingleton<AudioManager>.instance.PlaySound("JounVoice01");
                break;
            case PlayerCharacterType.jangbi:
                UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice01"); 
                break;
            case PlayerCharacterType.kuwan:
                UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice01");
                break;
            case PlayerCharacterType.lorrovio:
                UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice01");
                break;
        }
    }
    public void PlayJumpAnimation()
    {
        // Airborne with both jump levels used: nothing to do.
        if (!isGrounded && isJump1 && isJump2)
            return;
        switch (GETCurrentState)
        {
            // From idle, running or a ground attack, the first jump starts. From the first jump,
            // its attack or a fall, the second jump starts, once.
            case CharacterState.STATE_IDLE:
                PlayJump1Action();
                break;
            case CharacterState.STATE_ATTACK1:
            case CharacterState.STATE_ATTACK2:
            case CharacterState.STATE_ATTACK3:
            case CharacterState.STATE_RUN:
                PlayJump1Action();
                break;
            case CharacterState.STATE_JUMP1:
            case CharacterState.STATE_JUMP1ATTACK:
            case CharacterState.STATE_JUMPDOWN:
                if (isJump2)
                    return;
                PlayJumpSound();
                PlayJump2Action();
                break;
            default:
                break;
        }
    }
    void PlayJump1Action() 
    {
        // During resurrection the upward push is applied here; otherwise Jump1Trigger applies it
        // when the animation's event frame arrives.
        if (isResullectionState)
        {
            Debug.Log("pc1JumpHeight is = " + pc1JumpHeight);
            UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0, pc1JumpHeight);
        }
        isJump1 = true;
        Action(CharacterAction.ACTION_JUMP1, JumpComplete, Jump1Trigger);
        // The jump dust effect is created once and reused.
        if (jumpEffectAnimator == null)
        {
            baseJumpXPosition = jumpEffectShowX;
            jumpEffectAnimator = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Jump", Vector3.right * jumpEffectShowX + Vector3.up * (transform.position.y - jumpEffectShowY)).GetComponent<tk2dSpriteAnimator>();
            jumpSprite = jumpEffectAnimator.GetComponent<tk2dSprite>();
            jumpSprite.SortingOrder = GETSprite.SortingOrder - 1; 
        }
        // Dust and voice play only when the character is actually on ground. At x ≥ 0 the dust
        // sits baseJumpXPosition ahead (x = 1.5 with 0.2 gives 1.7) and jumpEffectShowY below the
        // character.
        if (isJumpGrounded)
        {
            PlayJumpSound();
            if (transform.position.x < 0f)
            {
                jumpEffectShowX = transform.position.x + jumpEffectShowX;
            }
            else
            {
                jumpEffectShowX = transform.position.x + baseJumpXPosition;
            }
            jumpSprite.SortingOrder = GETSprite.SortingOrder - 1;

            jumpEffectAnimator.gameObject.transform.position = Vector3.right * jumpEffectShowX + Vector3.up * (transform.position.y - jumpEffectShowY);
            jumpEffectAnimator.gameObject.SetActive(true);
            jumpEffectAnimator.Play();
            // Hides the dust when its animation ends so it can be replayed.
            jumpEffectAnimator.AnimationCompleted = (platformEffect, clip) => platformEffect.gameObject.SetActive(false);
        }
    
    }
    protected virtual void PlayJump2Action()
    {
        // The second jump pushes up at once with pc2JumpHeight; subclasses can override it.
        isJump2 = true;
        UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0, pc2JumpHeight);
        Action(CharacterAction.ACTION_JUMP2, JumpComplete);
    }

    private void Jump1Trigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {

        // Skipped while resurrecting, because PlayJump1Action has already pushed.
        if (!isResullectionState)
        {
            UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0, pc1JumpHeight);
        }


    }

    void JumpComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        JumpDown();
    }

    protected void JumpDown()
    {
        // Returns only when already falling while held; otherwise starts the fall and marks
        // isJumpDown for RunState.
        if (isJumpDown && isHolding)
        {
            return;
        }
        Action(CharacterAction.ACTION_JUMPDOWN);
        isJumpDown = true;
    }

    void PlayHorseJump()
    {
        // Marks the first jump as used and passes horseJumpHeightValue for both knockback
        // arguments.
        isJump1 = true;
        UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, horseJumpHeightValue, horseJumpHeightValue);
        Action(CharacterAction.ACTION_HORSEJUMP);

    }

    public void PlaySkillAttack(UISkillAttackButton skillAttackButton)
    {
        // Skills need a living, free, unlocked character in a running game, outside hit reactions,
        // with a button.
        if (DieConfirm())
            return;
        

        if (isHolding)
            return;

        if (isHorseEvent)
            return;

        if (!isActionSwitch)
            return;

        if (!UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
            return;
        if (GETCurrentState == CharacterState.STATE_DAMAGED
            || GETCurrentState == CharacterState.STATE_DAMAGED_B
            || skillAttackButton == null)
            return;

        // First pass: if the selected skill lacks mana and the button is not available, stop.
        // SelectSkill is 1-based, so SelectSkill 2 uses m_SkillInfo[1].
        for (int i = 0; i < m_SkillInfo.Count; i++)
        {
            if (i + 1 == Singleton<PlayerAccountManager>.instance.SelectSkill)
            {
                if (GETStatInfo.GetMANA < m_SkillInfo[i].UseSP)
                {
                    if (!(skillAttackButton.IsAvailable()))
                    {
                        return;
                    }

                }
            }
        }

        // Second pass: with the button available and enough mana, record quest progress, start the
        // button cooldown, spend the SP and play the skill action. The loop stops at the selected
        // skill.
        for (int i = 0; i < m_SkillInfo.Count; i++)
        {
            if (i + 1 == Singleton<PlayerAccountManager>.instance.SelectSkill)
            {
                if (skillAttackButton.IsAvailable())
                {
                    if (GETStatInfo.GetMANA >= m_SkillInfo[i].UseSP)
                    {
                        Singleton<QuestManager>.instance.GlobalQueckCheck(24000004, 1);
                        Singleton<QuestManager>.instance.GlobalQueckCheck(24000017, 1);
                        skillAttackButton.CoolDownEventStart();

                        GETStatInfo.GetMANA -= m_SkillInfo[i].UseSP;
                        Action(CharacterAction.ACTION_SKILLATTACK, ShowSkillEffectAttackComplete, ShowSkillEffectAttackTrigger);
                       
                    }
                }
                break;
            }
        }
    }

    protected virtual void ShowSkillEffectAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }
    /// <summary> 각각의 캐릭터마다 들어가는 효과 클래스를 자식에서 오버라이드 해주면 됨 </summary>
    protected virtual void ShowSkillEffectAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Same frame sound lookup as AttackTrigger. With a charge granted by a super attack, each
        // trigger also fires a charged projectile.
        int soundIndex = arg2.frames[arg3].eventInt;
        if (soundIndex >= 0 && soundIndex < SoundList.Length)
        {
            currentPlaySoundIndex = soundIndex;
            AttackSound();
        }
        if (isChargeAttackBySuperAttack)
        {
            ShowChargeAttack(arg1, arg2, arg3);
        }
    }

    public virtual void AttackSound()
    {

    }

    public void PlaySuperAttack()
    {

        // Super attacks need a living, free, unlocked character outside hit reactions and horse
        // events while the game runs.
        if (GETCurrentState != CharacterState.STATE_DIE
            && GETCurrentState != CharacterState.STATE_DAMAGED
            && GETCurrentState != CharacterState.STATE_DAMAGED_B
            && !isHorseEvent
            && !isHolding
            && isActionSwitch
            && UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun
            )
        {
            TableSkillCard skillCardInfo =  UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
            // An id of 0 or a card name containing "No" means there is no usable card.
            if (skillCardInfo.id == 0)
            {
                return;
            }
            if (skillCardInfo.name.Contains("No"))
            {
                return;
            }

            CommandManager comMg = Singleton<CommandManager>.instance;
            // The super attack button command must report availability; otherwise nothing happens.
            if (comMg.Excute(UISuperAttackButton.mStringAvailable))
            {
                // Cut-in cards fire only from RUN; cards without cut-in fire from any allowed
                // state. Mana is checked and spent here.
                if (GETCurrentState == CharacterState.STATE_RUN || !skillCardInfo.cutin)
                {
                    int useSP = skillCardInfo.use_SP;

                    if (GETStatInfo.GetMANA < useSP)
                        return;
                    Singleton<QuestManager>.instance.GlobalQueckCheck(24000005,1);
                    Singleton<QuestManager>.instance.GlobalQueckCheck(24000018,1);
                    
                    GETStatInfo.GetMANA -= useSP;

                    // Cut-in cards show a dark background whose sorting order depends on the card
                    // and stage. They also enable the skill ground, open the super attack panel
                    // and stop the background flow.
                    if (skillCardInfo.cutin)
                    {
                        shadowAttack = UnitySingleton<EffectManager>.instance.ShowEffect("PC_DarkBackground", Position);
                        tk2dSprite shadow = shadowAttack.GetComponent<tk2dSprite>();
                        if (shadow)
                        {
                            // DongTakMK cards draw it at -2. The last stage of chapters
                            // MaxChapterHalf - 1 and MaxChapter draws it at -3, and every other
                            // case at 50.
                            if (skillCardInfo.name.Contains("DongTakMK"))
                            {
                                shadow.SortingOrder = -2;
                            }
                            else
                            {
                                DataManager datamg = UnitySingleton<DataManager>.instance;
                                if ((datamg.Chapter == Common.MaxChapterHalf - 1 || datamg.Chapter == Common.MaxChapter) && datamg.Stage == Common.MaxStage)
                                {
                                    shadow.SortingOrder = -3;
                                }
                                else
                                {
                                    shadow.SortingOrder = 50;
                                }
                            }
                        }

                        SkillGroundActivateControll(true);
                        cutinPanelBase = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.SUPERATTACK_PANEL);
                        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1, true);

                    }
                    else
                    {
                        // Without cut-in, the skill ground is disabled.
                        SkillGroundActivateControll(false);


                        // Cards with an id above 6000028 spawn the effect two units right and five
                        // up from the saved ground check, plus a SuperAttack sprite that starts
                        // with zero width and is scaled through ShowSpriteScaleEvent. Other cards
                        // spawn the effect at the character.
                        if ( skillCardInfo.id > 6000028)
                        {
                            GameObject superattackObj = UnitySingleton<EffectManager>.instance.ShowEffect("PC_SuperAttack", Vector3.right * (baseGroundCheckPos.x + 2) + Vector3.up * (baseGroundCheckPos.y + 5));
                           
                            if (superattackObj)
                            {
                               
                                GameObject superAttack = UnitySingleton<EffectManager>.instance.ShowEffect("SuperAttack", superattackObj.transform.position );
                                superAttack.transform.localScale = Vector3.right * 0f + Vector3.up * 1f;
                                UtilManager.CallFunctionFromTarget(superAttack, "ShowSpriteScaleEvent");
                            }
                        }
                        else
                        {
                            UnitySingleton<EffectManager>.instance.ShowEffect("PC_SuperAttack", Position);
                        }

                    }
                    // Tells the super attack button that the attack is active.
                    comMg.Excute(UISuperAttackButton.mStringActiveAttack);
                }
            }

        }
    }


    public void StopSuperAttack()
    {
        // Only a cut-in panel is closed here; the dark background is hidden and the panel is told
        // the attack ended.
        if (cutinPanelBase != null)
        {
            if ((cutinPanelBase as UICutInPanel) != null)
            {
                UnitySingleton<EffectManager>.instance.HideEffect("PC_DarkBackground");
                (cutinPanelBase as UICutInPanel).NotUseSuperAttacAnimationEndSuccess();
            }
        }
    }

    #region - Horse Event -

    /// <summary> 말 이벤트 시작 연출, 링 효과가 끝나면 말 활성화 </summary>
    void BeginHorseEvent()
    {
        // Freezes both animators and the background, then plays the ring and radiation intro for
        // horesEffectTime. When the ring tween finishes, it calls ShowHorseEvent.
        ResetAttack();
        GETAnimator.Pause();
        GETWeaponAnimator.Pause();
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, true);
        UnitySingleton<AudioManager>.instance.PlaySound("HorseHowling");
        EffectManager effectMg = UnitySingleton<EffectManager>.instance;
        GameObject horseRing = effectMg.ShowEffect("HorseRing", Position);
        GameObject horseRadioation = effectMg.ShowEffect("HorseRadioation", Position);
        UITweener horseRingTweener = horseRing.GetComponent<UITweener>();
        UITweener[] horseRadioationTweener = horseRadioation.GetComponents<UITweener>();
        NGUIHelper.ResetUITween(horseRingTweener, true, true, horesEffectTime);
        horseRingTweener.onFinished.Add(new EventDelegate(ShowHorseEvent));

        for (int i = 0; i < horseRadioationTweener.Length; i++)
        {
            NGUIHelper.ResetUITween(horseRadioationTweener[i], true, false, horesEffectTime);
        }
        // Only the first radiation tweener's sprite gets the alpha fade.
        StartCoroutine(HorseEffectAlphaEvent(horseRingTweener));
        StartCoroutine(HorseEffectAlphaEvent(horseRadioationTweener[0]));
    }

    IEnumerator HorseEffectAlphaEvent(UITweener tweener)
    {
        // Restores white, waits half the tween duration, then fades the sprite over the other
        // half; with 0.5 s, the fade runs from 0.25 s to 0.5 s.
        tk2dSprite sprite = tweener.GetComponent<tk2dSprite>();
        GETColor = Color.white;
        float halfTime = tweener.duration * 0.5f;
        yield return new WaitForSeconds(halfTime);
        TK2DHelper.SpriteSubAlpha(sprite, halfTime);

        yield break;
    }
    /// <summary> 말이 실제로 스프라이트가 하나 활성화됨 </summary>
    void ShowHorseEvent()
    {
        GETAnimator.Resume();
        GETWeaponAnimator.Resume();
        EffectManager effectMg = UnitySingleton<EffectManager>.instance;
        // A pending EndHorseEvent means the horse is already active. It is cancelled here and
        // rescheduled below, which extends the ride.
        if (IsInvoking("EndHorseEvent"))
        {
            CancelInvoke("EndHorseEvent");
        }
        else
        {
            // First activation: lowers the ground check one unit, sets isHorseEvent, and spawns
            // the horse, barrier and speed line.
            GETPCGround.localPosition += Vector3.down * 1.0f;
            isHorseEvent = true;
            Transform ownerPosition = transform;
            GameObject horseObject = effectMg.ShowEffect("Horse", ownerPosition.position);
            GameObject horseBarrier = effectMg.ShowEffect("HorseBarrier", ownerPosition.position);
            GameObject SpeedLine = effectMg.ShowEffect("HorseSpeedLine", ownerPosition.position);
            // Stacks sprites one order apart: horse N, character N+1, weapon N+2, barrier N+3,
            // speed line N+4. Horse and barrier become children so they follow the character.
            GETSprite.SortingOrder = horseObject.GetComponent<tk2dSprite>().SortingOrder + 1;
            GETWeaponSprite.SortingOrder = GETSprite.SortingOrder + 1;
            horseBarrier.GetComponent<tk2dSprite>().SortingOrder = GETWeaponSprite.SortingOrder + 1;
            SpeedLine.GetComponent<tk2dSprite>().SortingOrder = horseBarrier.GetComponent<tk2dSprite>().SortingOrder + 1;
            horseObject.transform.parent = ownerPosition;
            horseBarrier.transform.parent = ownerPosition;
            Action(CharacterAction.ACTION_HORSERUN);
        }

        // Restarts the background flow and the speed lock, and removes the intro effects.
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(false, 1);
        StartCoroutine("HorseEventSpeedMaintain");
        effectMg.HideEffect("HorseRadioation");
        effectMg.HideEffect("HorseRing");
        
        // Invoke counts scaled time, so each duration is multiplied by the current timeScale to
        // last that many real seconds. A booster ride lasts 10; otherwise the ride lasts the Horse
        // item value plus the equipped sprint time.
        if (UnitySingleton<InGamePlayManager>.instance.GETThumBoosterHorseEvent)
        {
            UnitySingleton<InGamePlayManager>.instance.GETThumBoosterHorseEvent = false;
            Invoke("EndHorseEvent", 10 * Time.timeScale);
        }
        else
        {
            Invoke("EndHorseEvent", (UnitySingleton<DataManager>.instance.GetItemInfo("Horse").miValue[1] + UnitySingleton<EquipItemManager>.instance.AddSprintTime) * Time.timeScale);
        }

        HorseMoveEventStart();
    }
    /// <summary> 숨지보스 떄문에 만듦 </summary>
    public void ExternalCallHorseSpeedControll(bool isUseHorseThumSpeed)
    {
        // Starts or stops the speed lock by name, so outside code can pause the horse speed.
        if (isUseHorseThumSpeed)
        {
            StartCoroutine("HorseEventSpeedMaintain");
        }
        else
        {
            StopCoroutine("HorseEventSpeedMaintain");
        }
    }

    IEnumerator HorseEventSpeedMaintain()
    {
        // Re-applies the X2_5 game speed every frame for the whole ride, overriding other speed
        // changes, and ends when isHorseEvent turns false.
        while (isHorseEvent)
        {
            UnitySingleton<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X2_5);
            yield return null;
        }
    }

    void HorseMoveEventStart()
    {
        // Turns on camera shake with HorseEventingShakeCamera as its callback. That callback
        // passes itself again, so the shake repeats until it is turned off.
        UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(true, HorseEventingShakeCamera);
        StartCoroutine("HorseMoveEvent");
    }

    void HorseEventingShakeCamera()
    {
        UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(true, HorseEventingShakeCamera);

    }

    IEnumerator HorseMoveEvent()
    {
        // Moves right at 2 units/s until past half the camera's x, holds for 1.2 s, then moves
        // back at 0.5 units/s to x = 0. With the camera at x = 6 and the character at 0, the
        // outward leg ends at 3 after 1.5 s.
        float wantPosx = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position.x * 0.5f;
        while (PositionX <= wantPosx)
        {
            yield return null;
            PositionX += 2.0f * Time.deltaTime;
        }

        yield return new WaitForSeconds(1.2f);
        while (PositionX > 0)
        {
            yield return null;
            PositionX -= 0.5f * Time.deltaTime;
        }
    }
    public void ExternalCallEndHorseEvent()
    {
        // Ends a ride from outside code. Unlike EndHorseEvent, it leaves the ground check and the
        // StageItem001 booster untouched.
        if (GETIsHorseEvent)
        {
            JumpDown();
            UnitySingleton<AudioManager>.instance.StopSound("HorseHoofSound");
            UnitySingleton<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
            UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(false);
            ResetAttack();
            StartInvincibility();
            UnitySingleton<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X1);

            isHorseEvent = false;
            EffectManager effectMg = UnitySingleton<EffectManager>.instance;
            effectMg.HideEffect("Horse");
            effectMg.HideEffect("HorseBarrier");
            effectMg.HideEffect("HorseSpeedLine");
            StopCoroutine("HorseEventSpeedMaintain");
        }
    }

    /// <summary> 말 이벤트 끝나는 경우 </summary>
    void EndHorseEvent()
    {

        // Normal ride end: stops sounds and shake, restores the ground check and speed, grants
        // invincibility and drops the character.
        UnitySingleton<AudioManager>.instance.StopSound("HorseHoofSound");
        UnitySingleton<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
        UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(false);
        ResetAttack();
        GETPCGround.localPosition = baseGroundCheckPos;
        StartInvincibility();
        UnitySingleton<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X1);


        // With the StageItem001 booster active, its icon is removed and SetAttackX2Time is called
        // with false and 5.
        if (UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList.Contains(ThumBoosterType.StageItem001))
        {
           
            UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.BoosterItemDeActive("StageItem001");
            UnitySingleton<ItemManager>.instance.SetAttackX2Time(false, 5.0f);
        }
        JumpDown();

        isHorseEvent = false;
        EffectManager effectMg = UnitySingleton<EffectManager>.instance;
        effectMg.HideEffect("Horse");
        effectMg.HideEffect("HorseBarrier");
        effectMg.HideEffect("HorseSpeedLine");
        
        StopCoroutine("HorseEventSpeedMaintain");
    }

    IEnumerator horseAutoRunFromBonusMap()
    {

        // Sends the horse off on its own. It adds a rotation-locked Rigidbody2D if needed, plays
        // the run clip, enables the weapon collider, detaches the horse, and moves it right at
        // twice horseMoveSpeedFromBonusMap until it passes x = 20.
        tk2dSpriteAnimator horseAnimator = GETHorse.GetComponent<tk2dSpriteAnimator>();
        if (GETHorse.rigidbody2D == null)
        {
            GETHorse.AddComponent<Rigidbody2D>().fixedAngle = true;
        }
        if (horseAnimator)
        {
            horseAnimator.Play("Horse_Run");
        }


        GETHorse.transform.FindChild("Weapon").GetComponent<BoxCollider2D>().enabled = true;
        GETHorse.transform.parent = null;
        while (GETHorse.transform.position.x <= 20)
        {
            GETHorse.transform.position += Vector3.right * (horseMoveSpeedFromBonusMap * 2) * Time.deltaTime;
            yield return null;
        }
    }


    #endregion


    public void StartInvincibility()
    {
        // Grants invincibility for one full blink cycle; DamagedAlphaSpecifiedTime clears it when
        // the cycle ends.
        isDamagedSwitch = true;
        DamagedAfterAction();
    }


    public void GameClearVictoryEvent(float waitTime = 0f, bool isNotWait = false)
    {
        // Stores the wait for BossClear. Experience mode, chapter 0 and stages without a boss go
        // straight to BossClear. Otherwise the boss dialog starts now or after 4 s, and a pending
        // dialog is cancelled first so it runs once.
        resultPanelShowWaitTime = waitTime;

        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
        {
            CallBossClear();
        }
        else
        {

            if (UnitySingleton<DataManager>.instance.Chapter == 0 || UnitySingleton<InGamePlayManager>.instance.GETBoss == null)
            {
                CallBossClear();
            }
            else
            {
                if (isNotWait)
                {
                    StartBossDialogEvent();
                }
                else
                {
                    if (IsInvoking("StartBossDialogEvent"))
                    {
                        CancelInvoke("StartBossDialogEvent");
                    }
                    Invoke("StartBossDialogEvent", 4.0f);
                }
            }
        }
    }

    void StartBossDialogEvent()
    {

        // Guerrilla and Boss modes skip the dialog. Otherwise the dialog's end calls
        // CallBossClear, and a missing panel falls back to calling it directly.
        if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Guerrilla || UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Boss)
        {
            CallBossClear();
        }
        else
        {
            UIPanelBase panel_base = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.BOSSDIALOG_PANEL);
            if (panel_base)
            {
                UIBossDialogPanel bossDialogPanel = panel_base as UIBossDialogPanel;
                if (bossDialogPanel)
                {
                    bossDialogPanel.StartDialog(BossDialogPlayingState.End, CallBossClear);
                }
                else
                {
                    Debug.LogError("bossDialogPanel is null");
                    CallBossClear();
                }
            }
            else
            {
                Debug.LogError("bossDialogPanel is null");
                CallBossClear();
            }
        }
    }
    void CallBossClear()
    {
        // Started by name with the stored wait.
        StartCoroutine("BossClear", resultPanelShowWaitTime);
    }

    IEnumerator BossClear(float waitTime)
    {

        // WaitForSeconds uses scaled time, and timeScale is reset to 1 afterwards. A result is set
        // only if the character still has health: Tutorial in chapter 0, otherwise Victory.
        yield return new WaitForSeconds(waitTime);
        Time.timeScale = 1;


        if (GETStatInfo.health > 0)
        {
            if (UnitySingleton<DataManager>.instance.Chapter == 0)
            {
                UnitySingleton<InGamePlayManager>.instance.GETGameResult = GameResult.Tutorial;
            }
            else
            {
                UnitySingleton<InGamePlayManager>.instance.GETGameResult = GameResult.Victory;
            }
            UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
        }

    }

    /// <summary> 키보드 연습용 </summary>
    void KeyBoardEvent()
    {
        // Keyboard input: Space jumps, pressing L attacks and starts a charge, and releasing L
        // fires the charge. All of it is ignored while input is locked or time is stopped.
        if (isActionSwitch && Time.timeScale != 0) //액션스위치 받아서 쓰기
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Space))
            {
                PlayJump();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.L))
            {
                PadAttackDown();
            }

            if (UnityEngine.Input.GetKeyUp(KeyCode.L))
            {
                PadAttackUP();
            }
        }
    }

    void SetSkillGroundCollider()
    {
    }

    void SkillGroundActivateControll(bool isActivate)
    {
        // Needs the Skill_FlowGroup child found in Init.
        skillGroundColliderTransform.gameObject.SetActive(isActivate);
    }



    /// <summary>
    /// Set in Init from the Skill_FlowGroup child.
    /// </summary>
    Transform skillGroundColliderTransform;
    protected override void Update()
    {
        base.Update();
        // While DieConfirm is false and the game runs, a held character keeps requesting
        // ACTION_HOLD. Otherwise, outside Infinity, the map's horse flow flag is kept equal to
        // isHorseEvent, switching only when the two differ.
        if (!DieConfirm() && UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            if (isHolding)
            {

                Action(CharacterAction.ACTION_HOLD);
            }
            else
            {
                if (UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
                {
                    if (GETIsHorseEvent)
                    {
                        if (!UnitySingleton<MapManager>.instance.GETHorseEventFlowActivate)
                        {
                            UnitySingleton<MapManager>.instance.HorseEventFlowActivate(true);
                        }

                    }
                    else
                    {
                        if (UnitySingleton<MapManager>.instance.GETHorseEventFlowActivate)
                        {
                            UnitySingleton<MapManager>.instance.HorseEventFlowActivate(false);
                        }
                    }
                }
            }
        }
        else if (DieConfirm() && UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent && !isBossSceneEvent)
        {
            // Dead during a boss scene event: DieEventStart runs once, guarded by
            // isBossSceneEvent.
            isBossSceneEvent = true;
            DieEventStart();
        }

        // Boundary, resurrection and drift checks run every frame, whatever the state.
        KindOfDeath();
    }

    protected override void RunTimeEvent()
    {
        base.RunTimeEvent();
        // Landing checks run every tick. While the button is held outside a horse event, charge
        // progress and effect positions also update.
        RunState();
        if (isCharge && !isHorseEvent && UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            Charge();
            UpdateChargePosition();
        }
    }

    protected override void AllGameStopEvent()
    {
        base.AllGameStopEvent();
        // On game clear: cancel the charge, become invincible and stand idle. In a boss scene
        // without a super attack: stand idle once the flow speed multiple is zero or below,
        // otherwise keep running on the ground or fall.
        if (UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent)
        {
            ResetAttack();
            isDamagedSwitch = true;
            BossAppearedInEvent();
        }
        else if (UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent && !UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            if (LANVAREX.FlowSpeed.flowSpeedMultiple <= 0)
            {
                BossAppearedInEvent();
            }
            else
            {
                if (isGrounded)
                {
                    RunState();
                }
                else
                {
                    JumpDown();
                }
            }
        }
    }
    //보스가 나타날때 움직이지 않고 가만이서있게 해주는 함수   
    void BossAppearedInEvent()
    {
        // Only on the ground: clears jump flags and switches to idle when the animation has ended
        // or the character is running.
        if (isGrounded)
        {
            isJump1 = false;
            isJump2 = false;
            isJumpDown = false;
            if (!GETAnimator.Playing || (GETCurrentState == CharacterState.STATE_RUN))
            {
                if (!DieConfirm())
                {
                    Action(CharacterAction.ACTION_IDLE);
                }
            }
        }
    }

    #region - 차지 공격 -

    IEnumerator ChargeColor()
    {
        // Runs while the charge is held. Starting from white, red falls by chargeRedColorControl
        // per frame to just under CHARGE_COLOR_LOW, rises until past CHARGE_COLOR_HIGH, and
        // repeats, roughly 1.0 down to 0.3, up to 0.9, then down again. When isCharge ends, red
        // returns to 1.
        bool isDown = true;
        while (isCharge)
        {
            yield return null;
            if (isDown)
            {
                if (mColor.r >= CHARGE_COLOR_LOW)
                {
                    mColor.r -= chargeRedColorControl;
                }
                else
                {
                    isDown = false;
                }
            }
            else
            { // 0.4f 부터 0.8f 이하의 값들이 0.1f 증가.
                if (mColor.r <= CHARGE_COLOR_HIGH)
                {
                    mColor.r += chargeRedColorControl;
                }
                else
                {
                    isDown = true;
                }
            }
            GETColor = mColor;
        }
        mColor.r = 1f;
        GETColor = mColor;
    }
    #endregion
    #region - Bosss Commnad -

    void HoldOffCommand()
    {
        // Only in HOLD state, and for both attack and jump presses: sends HoldingCounter to the
        // boss without requiring a receiver.
        if (GETCurrentState == LANVAREX.CharacterState.STATE_HOLD)
        {
            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETBoss, "HoldingCounter", SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

    #region - 차지 공격 -
    void PadAttackDown()
    {
        // On press: resets the charge timers to now, performs a normal attack, then marks the
        // button held.
        if (!UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            return;
        }
        ResetAttack();
        PlayAttack();
        isCharge = true;
    }

    void PadAttackUP()
    {
        // On release: fires the charged attack if the charge is full; otherwise only resets.
        ChargeAttack();
    }

    void UpdateChargePosition()
    {
        // The start effect follows the character every tick. After chargeFullSetTime, the full
        // effect is shown once and then follows, one order above the weapon, and isChargeFull arms
        // the release.
        UnitySingleton<EffectManager>.instance.UpdateEffectPosition("PC_Charge", Position);
        if (Time.time - chargeFullStartTime >= chargeFullSetTime)
        {
            if (isChargeFull)
            {
                UnitySingleton<EffectManager>.instance.UpdateEffectPosition("PC_ChargeFull", Position);
            }
            else
            {
                chargeFull = UnitySingleton<EffectManager>.instance.ShowEffect("PC_ChargeFull", Position);
            }
            if (chargeFull != null)
            {
                if (chargeFullSprite == null)
                {
                    chargeFullSprite = chargeFull.GetComponent<tk2dSprite>();
                }
                if (chargeFullSprite != null)
                {
                    chargeFullSprite.SortingOrder = GETWeaponSprite.SortingOrder + 1;
                }
            }
            isChargeFull = true;
        }
    }

    void Charge()
    {
        // After chargeSetTime of holding, starts the red pulse, the charge sound and the start
        // effect, once per press.
        if (!isChargeStart && Time.time - chargeStartTime >= chargeSetTime)
        {
            isCharge = true;
            isChargeStart = true;
            StartCoroutine(ChargeColor());
            UnitySingleton<AudioManager>.instance.PlaySound("Charge");
            UnitySingleton<EffectManager>.instance.ShowEffect("PC_Charge", Position);
        }
    }

    void ChargeAttack()
    {
        // A charge granted by a super attack counts as full.
        if (isChargeAttackBySuperAttack)
        {
            isChargeFull = true;
        }

        if (isChargeFull || isChargeAttackBySuperAttack)
        {
            // A charged release records quest progress. Running on the ground uses m_ChargeAction.
            // Other ground states use ATTACK1 with ChargeAttackComplete and fire the projectile on
            // the animation event. In the air a jump attack plays.
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000003, 1);
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000016, 1);
            if (isGrounded)
            {
                if (GETCurrentState == CharacterState.STATE_RUN)
                {
                    if (isChargeAttackBySuperAttack)
                    {
                        PlayerAttack(CharacterAction.ACTION_ATTACK1, ChargeAttackComplete);
                    }
                    else
                    {
                        PlayerAttack(m_ChargeAction);
                    }
                }
                else
                {
                    if (isChargeAttackBySuperAttack)
                    {
                        PlayerAttack(CharacterAction.ACTION_ATTACK1, ChargeAttackComplete);
                        GETAnimator.AnimationEventTriggered = ShowChargeAttack;
                    }
                    else
                    {
                        PlayerAttack(CharacterAction.ACTION_ATTACK1, ChargeAttackComplete);
                        GETAnimator.AnimationEventTriggered = ShowChargeAttack;
                    }
                    ResetAttack();
                    return;
                }
            }
            else
            {
                Action(CharacterAction.ACTION_JUMP1ATTACK);
            }
            // Sets the charged projectile trigger for the running and air cases.
            GETAnimator.AnimationEventTriggered = ShowChargeAttack;
        }
        // Every release ends the charge state.
        ResetAttack();
    }

    protected virtual void ShowChargeAttack(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Plays the frame sound, spawns the charged projectile at Position + chargeAttackStartPos
        // with charge attack damage and pushes it right, then swaps the charge sound for the fire
        // sound.
        AttackTrigger(arg1, arg2, arg3);
        var chargeAttack = UnitySingleton<EffectManager>.instance.ShowDamageEffect("PC_ChargeAttack", Position + chargeAttackStartPos);

        if (chargeAttack)
        {
            chargeAttack.SetDamage(GETStatInfo.GetChargeAttack, false, Vector2.zero);
            chargeAttack.rigidbody2D.AddForce(Vector2.right * chargeAttackForcePower);
        }
        UnitySingleton<AudioManager>.instance.StopSound("Charge");
        UnitySingleton<AudioManager>.instance.PlaySound("ChargeAttackFire");
    }


    void ChargeAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Works like AttackComplete, but each chained hit also fires a charged projectile.
        if (isAttack)
        {
            PlayerAttack((CharacterAction)GETCurrentState + 1);
            if (GETCurrentState != CharacterState.STATE_ATTACK3)
            {
                GETAnimator.AnimationCompleted = ChargeAttackComplete;
            }
            GETAnimator.AnimationEventTriggered = ShowChargeAttack;
        }
    }

    #endregion


    /// <summary>/ 뛰고 점프 공격하고 초기화 </summary>
    public void PCReset()
    {
        // Full reset for a retry. The character is alive with dynamic physics at (0, 5), idle,
        // with coroutines stopped and the ground collider on. Stats are restored, color is white,
        // resurrection and invincibility are off, input is unlocked, and the blink count is at its
        // limit so the next fade-in ends any blinking.
        isLiving = true;
        rigidbody2D.isKinematic = false;
        transform.position = Vector3.right * 0 + Vector3.up * 5;
        Action(CharacterAction.ACTION_IDLE);
        StopAllCoroutines();
        GetGroundCollider.SetActive(true);
        GETStatInfo.Resullection();
        damageAlphaEventCount = 0;
        GETColor = Color.white;
        isResullectionState = false;
        isActionSwitch = true;
        isDamagedSwitch = false;
        damageAlphaEventCount = damagedAlphaSetTimes;
        if (GETWeapon)
        {
            GETWeapon.SetActive(true);
        }
        SetDefaultColor();
    }

    void Resullection()
    {
        // Stops every coroutine, including the magnet and recovery loops, then resumes music.
        StopAllCoroutines();

        UnitySingleton<AudioManager>.instance.PauseBGM(false);

        Action(CharacterAction.ACTION_RUN);
        // The walk-in is kinematic with the ground collider off, starting at deathBoundaryX + 0.1
        // at the start height. With the default -3, the character appears at x = -2.9.
        GetGroundCollider.SetActive(false);
        rigidbody2D.isKinematic = true;
        isActionSwitch = true;
        isDamagedSwitch = true;
        Position = Vector3.right * (deathBoundaryX + 0.1f) + Vector3.up * UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.y;
        isResullectionState = true;
        // Restores stats, restarts the background flow unless the game is clearing, and starts a
        // blink that repeats until resurrection completes.
        GETStatInfo.Resullection();
        if (!UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent)
        {
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1);
        }
        damageAlphaEventCount = 0;
        GETColor = Color.white;
        DamageAlphaShowDown();   
    }


    /// <summary>/ 깜빡깜빡 </summary>
    void ResullectionAppearance()
    {
        // Keeps the character from sinking below the start height while kinematic.
        if (transform.position.y < UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.y)
        {
            if (rigidbody2D)
            {
                rigidbody2D.isKinematic = true;
            }
            transform.position = Vector3.right * transform.position.x + Vector3.up * UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.y;
        }

        // Walks right at resullectionMoveSpeed until x reaches 0; from -2.9 at 3 units/s that
        // takes about one second.
        if (PositionX <= 0)
        {
            PositionX += resullectionMoveSpeed * Time.deltaTime;
        }

        // On arrival isLiving is set, so the completion coroutine starts only once.
        if (Position.x >= 0 && !isLiving)
        {
            isLiving = true;
            StartCoroutine(ResullectionGamePossibleStateConfirm());
        }
    }

    IEnumerator ResullectionGamePossibleStateConfirm()
    {
        // During a game clear, control returns at once.
        if (UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent)
        {
            ResullectionPowerTimeComplete();
            yield break;
        }
        // Otherwise waits resullectionPowerTime, then keeps waiting while the character is not
        // grounded or GroundCheck reports true at the Front point four units ahead.
        yield return new WaitForSeconds(resullectionPowerTime);
        while (!isGrounded || GroundCheck(m_FrontTrans.position))
        {
            yield return null;
        }
        ResullectionPowerTimeComplete();
    }

    void ResullectionPowerTimeComplete()
    {

        isResullectionState = false;
        // Places the character 0.25 above the start height and re-enables the collider and
        // physics. It unlocks input, removes invincibility, ends blinking by setting the count to
        // its limit and cancelling pending steps, and shows the weapon.
        Position = Vector3.right * Position.x + Vector3.up * (UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos.y + 0.25f);
        GetGroundCollider.SetActive(true);
        if (rigidbody2D)
        {
            rigidbody2D.isKinematic = false;
        }
        isActionSwitch = true;
        isDamagedSwitch = false;

        damageAlphaEventCount = damagedAlphaSetTimes;
        if (GETWeapon)
        {
            GETWeapon.SetActive(true);
        }
        CancelInvoke("DamageAlphaShowDown");
        CancelInvoke("DamageAlphaShowUp");
        SetDefaultColor();

        // If the stage was cleared during resurrection, the victory sequence starts with a 3 s
        // wait.
        if (UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent)
        {
            GameClearVictoryEvent(3);
        }
    }

    void InitActionState()
    {
        // Runs once per LateInit: idle, weapon attribute particles and the bonus-map ground
        // capture.
        if (isMapNamePanelInitComplete)
            return;
        isMapNamePanelInitComplete = true;
        Action(CharacterAction.ACTION_IDLE);

        CreateAttributeWeaponParticle();

        CoinEventAcction();

    }


    void CreateAttributeWeaponParticle()
    {
        // Collects the weapon's named attach points, then shows the particle for the current
        // weapon attribute on the matching points; missing points are skipped.
        tk2dSpriteAttachPoint spriteAttack = GETWeapon.GetComponent<tk2dSpriteAttachPoint>();

        if (spriteAttack)
        {
            Transform fire1 = null;
            Transform fire2 = null;

            Transform ice1 = null;
            Transform ice2 = null;

            Transform elec1 = null;
            Transform elec2 = null;

            Transform wind = null;

            List<Transform> attackPoints = spriteAttack.attachPoints;
            if (attackPoints != null)
            {
                if (attackPoints.Count > 0)
                {
                    for (int i = 0; i < attackPoints.Count; i++)
                    {
                        switch (attackPoints[i].name)
                        {
                            case "FireWeaponPoint1":
                                fire1 = attackPoints[i];
                                break;
                            case "FireWeaponPoint2":
                                fire2 = attackPoints[i];
                                break;
                            case "IceWeaponPoint1":
                                ice1 = attackPoints[i];
                                break;
                            case "IceWeaponPoint2":
                                ice2 = attackPoints[i];
                                break;
                            case "ElectricWeaponPoint1":
                                elec1 = attackPoints[i];
                                break;
                            case "ElectricWeaponPoint2":
                                elec2 = attackPoints[i];
                                break;
                            case "WindWeaponPoint":
                                wind = attackPoints[i];
                                break;
                        }
                    }

                    // Fire and electric pass true for their second point, while ice shows on both
                    // points without it. BRIGHTNESS uses the wind point and the wind particle.
                    switch (UnitySingleton<InGamePlayManager>.instance.WeaponAttribute)
                    {
                        case WeaponAttributeType.FIRE:
                            if(fire1 != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Fire, fire1);
                            }
                            if (fire2 != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Fire, fire2, true);
                            }
                            break;
                        case WeaponAttributeType.ELECTRIC:
                            if (elec1 != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Electric, elec1);
                            }
                            if (elec2 != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Electric, elec2, true);
                            }
                            break;
                        case WeaponAttributeType.ICE:
                            if (ice1 != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Ice, ice1);
                            }
                            if (ice2 != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Ice, ice2);
                            }
                            break;
                        case WeaponAttributeType.BRIGHTNESS:
                            if (wind != null)
                            {
                                UnitySingleton<ParticleManager>.instance.ParticleWeaponShow(ParticlesPath.Weapon_Wind, wind);
                            }
                            break;
                    }
                }
            }
        }
    }

    void CoinEventAcction()
    {
        // Started by name.
        StartCoroutine("PCPossettingFromHorseMap");
    }


    IEnumerator PCPossettingFromHorseMap()
    {
        // Waits for the first landing, then stores the ground position as GETBonusMapHorsePos.
        while (!isGrounded)
        {
            yield return null;
        }

        GETBonusMapHorsePos = GroundPosition;
    }

    public void PlayHorseRunAction()
    {
        StartCoroutine("CoinStageHorseRunStart");
    }

    IEnumerator CoinStageHorseRunStart()
    {
        // Switches to the horse run and sets the horse flag, waits until x reaches -1, then resets
        // deathBoundaryX to -3 and restarts the background flow.
        UnitySingleton<AudioManager>.instance.PlaySound("HorseHowling");
        Action(CharacterAction.ACTION_HORSERUN);

        GETIsHorseEvent = true;
        while (transform.position.x < -1.0f)
        {
            yield return null;
        }
        deathBoundaryX = -3.0f;
        UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
    }


    protected override void OnDestroy()
    {
        // Resets the Infinity continue cost so it does not carry into the next run, and removes
        // the command registered in Init.
        CustomPlayerPrefs.SetIntData(DataKey.InfinityContinueNeedJewel, 1);

        Singleton<CommandManager>.instance.Remove(LANVAREX.Common.PCStartSuperAttackEffectCommandString);
        base.OnDestroy();


    }

    protected override void OnApplicationQuit()
    {
        // Applies the same cost reset when the application quits.
        CustomPlayerPrefs.SetIntData(DataKey.InfinityContinueNeedJewel, 1);
        base.OnApplicationQuit();
    }
}

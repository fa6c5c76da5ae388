/*
 * Runs a boss that is placed at the player's x and at height 8, waits, follows an iTween path, and
 * then repeats weighted random attacks. RandomPatternTableSetup builds the pattern list.
 * AutoStateMachine reads the entry at patternCounter and starts the beam, icicle, dash or ice bolt
 * attack. Each attack moves forward through animation callbacks, Invoke, coroutines started by
 * method name and a shared snowflake flag, and ends in SetRevertStartPos. Death and a received
 * super attack stop the ice bolt polling and remove the ice bolt skill. The state classes at the
 * end each play one named animation when entered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class JangGakBehavior : BossBehavior {
    #region const data

    /// <summary>
    /// These strings are method names passed to Invoke, CancelInvoke and StartCoroutine, so each
    /// must match its method name exactly; renaming a method without its constant makes the call
    /// find nothing.
    /// </summary>
    private const string BEAM_ATTACK_COMPLETE = "BeamAttackComplete";

    // 캐릭터 애니메이션 이름.
    private const string BEAM = "Beam";

    // 애니메이션에서 대쉬 공격 시작을 부를 수 있도록.
    private const string JANG_GACK_DASH_ATTACK_BEGIN = "JangGack_DashAttackBegin";

    // 하강시 얼음판 머리에 맺히는 Delay 시키는함수.
    private const string SET_DELAY = "SetDelay";

    // 아이스 기둥 공격 사이의 기다리는 시간.
    private const string ICICLE_BETTWEN_WAIT_TIME = "ICicleBetweenWaitTime";

    // 카운터 성공시 카운터 을 발동시키는 Corutine 함수
    private const string RELEASE_COUNTER_ATTACK_SWITCH = "ReleaseCounterAttackSwitch";

    #endregion

    #region public value

    // 아이스 기둥 공격 가능 확률 퍼센트.
    public int iCicleAttackPercentage;

    // 레이저 공격 가능 확률 퍼센트.
    public int laserAttackPercentage;

    // 대쉬 공격 가능 확률 퍼센트.
    public int dashAttackPercentage;

    // 아이스볼트 공격 가능 확률 퍼센트.
    public int iceBoltAttackPercentage;

    // 아이스 공격에 대한 delay 값.
    public float iceBoltDelay;

    // 아이스 볼트 이동 속도
    public float iceBoltMoveSpeed;

    // 아이스볼트 공격 총량.
    public int iceBoltMaxCount;

    /// <summary>
    /// Number of ice bolt casts completed in the current ice bolt attack; IceBoltAttack resets it
    /// to 0 and IceBoltAttackCompete compares it with iceBoltMaxCount.
    /// </summary>
    private int iceBoltCurrentCount;

    // 막타 이펙트 공격에 대한 delay 값 받아 옮.
    public float beamDelay;

    // 공격 끝후 원래 위치 복귀하는 이동 속도.
    public float beamMoveSpeed;

    // 아이스 페이스 공격에 대한 delay 값.
    public float ICicleDelay;

    // 아이스 공격 끝후 원래 위치 복귀하는 이동 속도.
    public float ICicleMoveSpeed;
    
    // 아이스 기둥 공격 사이의 Delay 값.
    public float iCicleShowDelay = 3;
    
    // 아이스 기둥 공격 카운팅.
    private int iCicleBeginCount;

    // 아이스 기둥 공격 총횟수.
    public int iCicleEndCount = 3;

    /// <summary>
    /// Seconds SetDelay waits after BossAppearedInEvent before ShowEvent starts the path move.
    /// </summary>
    public float jangGakShowPreDelay = 3;

    /// <summary>
    /// Passed to iTween as the "speed" of the path move in ShowEvent.
    /// </summary>
    public float jangGakShowMoveSpeed = 3;

    // 대쉬 공격에 대한 속도 값 
    public float dashMoveSpeed;

    /// <summary>
    /// True once a dash has grabbed the player (set by the weapon) or a counter succeeded; it
    /// blocks further weapon grabs and the base dash-end handling, and is cleared at each new dash
    /// and 0.2 seconds after a counter.
    /// </summary>
    private bool isDashAttackSuccess;

    #endregion

    #region private value
    
    // 처음 강림 시간을 체크 앞에 시간이 경과 했을시 움직이게 하기위해 체크.
    private float endTimeCheck;

    // 아이스 볼트.
    private Skill_IceBlot iceBolt;

    #endregion

    #region Base property
    
    // 대쉬 스피드 프로퍼티.
    public float GETDashMoveSpeed
    { get{ return dashMoveSpeed; } }

    /// <summary>
    /// Public so the weapon child can read and set the dash success flag.
    /// </summary>
    public bool GETIsDashAttackSuccess
    {
        get { return isDashAttackSuccess;  }
        set { isDashAttackSuccess = value; }
    }
    
    #endregion

    #region override base Function
    
    // 보스 캐릭터 들어오기전 초기화 함수.
    protected override void LateInit()
    {
        base.LateInit();

        // Kinematic during the entrance so physics does not move the boss off the path;
        // TweenPathComplete turns physics back on.
        rigidbody2D.isKinematic = true;

        iTweenPath bossAppearancePath = GetComponent<iTweenPath>();
        
        if(bossAppearancePath)
            bossAppearancePath.enabled = true;

        // Places the boss at the player's x and y = 8, e.g. player at x = -2 puts the boss at (-2,
        // 8, 0).
        transform.position = Vector3.right * InGamePlayManager.instance.GetPlayer.transform.position.x + Vector3.up * 8f;
    }

    protected override void InitFsm() 
    {
        // The FSM state list and the action list are appended in the same order, so RegisterState
        // receives pairs with matching positions.
        base.InitFsm();

        FSM.AddState(CharacterState.STATE_JANGGAK_ICEBOLT, RootCharacterState(gameObject.AddComponent<JangGakIceBoltState>(), null, null));
        FSM.AddState(CharacterState.STATE_JANGGAK_BEAM, RootCharacterState(gameObject.AddComponent<JangGakBeamState>(), null, null));
        FSM.AddState(CharacterState.STATE_JANGGAK_ICICLE, RootCharacterState(gameObject.AddComponent<JangGakICicleState>(), null, null));
        FSM.AddState(CharacterState.STATE_JANGGAK_ICICLE_END, RootCharacterState(gameObject.AddComponent<JangGakICicleEndState>(), null, null));
        
        playerStates.Add(CharacterState.STATE_JANGGAK_ICEBOLT);
        playerStates.Add(CharacterState.STATE_JANGGAK_BEAM);
        playerStates.Add(CharacterState.STATE_JANGGAK_ICICLE);
        playerStates.Add(CharacterState.STATE_JANGGAK_ICICLE_END);


        playerActions.Add(CharacterAction.ACTION_JANGGAK_ICEBOLT);
        playerActions.Add(CharacterAction.ACTION_JANGGAK_BEAM);
        playerActions.Add(CharacterAction.ACTION_JANGGAK_ICICLE);
        playerActions.Add(CharacterAction.ACTION_JANGGAK_ICICLE_END);
        
        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    /// <summary>
    /// Called by iTween through the "oncomplete" name given in ShowEvent; it disables the path,
    /// restores physics and then opens the final boss panel.
    /// </summary>
    private void TweenPathComplete()
    {
        iTweenPath bossAppearancePath = GetComponent<iTweenPath>();
        
        if(bossAppearancePath)
            bossAppearancePath.enabled = false;

        rigidbody2D.isKinematic = false;

        FinalBossPanelEvent();
    }

    protected override void CustomActionFromFinalBossPanel()
    {

    }
    
    /// <summary>
    /// iTween calls this on every update of the path move. Both clauses reduce to Time.time -
    /// endTimeCheck &gt;= 3.45, so from about 3.45 seconds after ShowEvent a revert action is
    /// requested on each update until the path ends.
    /// </summary>
    private void TweenPathRunTimeUpdate()
    {
        if(Time.time - endTimeCheck >= 3.5f || Time.time - endTimeCheck >= 3.5f - 0.05f)
        {
            Action(CharacterAction.ACTION_BOSS_REVERT);
        }
    }

    protected override void BossAppearanceEvent()
    {
        base.BossAppearanceEvent();
    }

    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();

        // Starts SetDelay by name; the entrance path begins only after jangGakShowPreDelay
        // seconds.
        StartCoroutine(SET_DELAY);
    }

    private IEnumerator SetDelay()
    {
        yield return new WaitForSeconds(jangGakShowPreDelay);
        
        ShowEvent();
    }

    private void ShowEvent()
    {
        // Moves along the path named "Path1" at constant speed; the oncomplete and onupdate
        // strings must match the method names above.
        iTween.MoveTo(this.gameObject,iTween.Hash("path", iTweenPath.GetPath("Path1"), 
                                                  "speed", jangGakShowMoveSpeed,
                                                  "easetype", iTween.EaseType.linear,
                                                  "oncomplete", "TweenPathComplete",
                                                  "onupdate", "TweenPathRunTimeUpdate"));

        // Timestamp read by TweenPathRunTimeUpdate to measure elapsed path time.
        endTimeCheck = Time.time;
    }

    protected override void RandomPatternTableSetup()
    {
        // Each percentage adds that many entries, so a pattern's chance equals its share of the
        // list. Example: laser 30, icicle 30, dash 20, ice bolt 20 gives 100 entries, 20 of them
        // ice bolt; a value of 0 adds none.
        base.RandomPatternTableSetup();

        for(int index = 0; index < laserAttackPercentage; ++index)
        {
            GETPatternList.Add((int)BossAttackPattern.LASER_ATTACK);
        }
        
        for(int index = 0; index < iCicleAttackPercentage; ++index)
        {
            GETPatternList.Add((int)BossAttackPattern.ICICLE_ATTACK);
        }

        for(int index = 0; index < dashAttackPercentage; ++index)
        {
            GETPatternList.Add((int)JangGackPattern.DASH_ATTACK);
        }

        for(int index = 0; index < iceBoltAttackPercentage; ++index)
        {
            GETPatternList.Add((int)JangGackPattern.ICE_DASH_ATTACK);
        }

        // With no ice bolt entries, PatternTableMixed gets one less than END_COUNT; its result is
        // appended after the weighted entries.
        if(iceBoltAttackPercentage > 0)
        {
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, (int)JangGackPattern.END_COUNT));   
        }
        else
        {
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, (int)JangGackPattern.END_COUNT - 1));   
        }
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        // patternCounter must index inside GETPatternList; an unmatched value falls to the default
        // case and runs the beam attack.
        switch(GETPatternList[patternCounter])
        {
            case (int) BossAttackPattern.LASER_ATTACK :
                GETCurrentBossAttackIndex = 0;

                BeamAttack();
            break;

            case (int) BossAttackPattern.ICICLE_ATTACK :
                GETCurrentBossAttackIndex = 1;

                // Icicle rounds are counted from 0 for each new icicle attack.
                iCicleBeginCount = 0;

                ICicleAttack();
            break;

            case (int)JangGackPattern.DASH_ATTACK :
                AudioManager.instance.PlaySound("JangGackLaugh");

                GETCurrentBossAttackIndex = 2;
                // Cleared so the weapon child may grab the player during this dash.
                GETIsDashAttackSuccess    = false;
                DashAttackBegin();

                LockOnEffectInfo.instance.LockOnPlayTranslate(lockOnStartPos,
                                                              lockOnEndPos,
                                                              lockOnMoveVelocity,
                                                              lockOnScaleVelocity,
                                                              lockOnLiveTime);
            break;

            case (int)JangGackPattern.ICE_DASH_ATTACK :
                GETCurrentBossAttackIndex = 3;
                
                IceBoltAttack();
            break;


            default :
                GETCurrentBossAttackIndex = 0;

                BeamAttack();
            break;
        };
    }

    protected override void PlaySoundFromDamagedRoutine()
    {
        AudioManager.instance.PlaySound("JangGackDamage");

        base.PlaySoundFromDamagedRoutine();
    }
    
    /// <summary>
    /// Stops ice bolt polling and hides every snowball before the skill component is destroyed, so
    /// no cast continues through the super attack.
    /// </summary>
    protected override void ReceiveSuperAttackBegin()
    {
        base.ReceiveSuperAttackBegin();

        CancelInvoke("IceBoltAttackInvoking");

        if(iceBolt != null)
        {
            iceBolt.AllHideSnowBall();

            Destroy(iceBolt);
        }
    }
    
    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        base.ReceiveSuperAttackEnd(isStopSkill);
    }

    #endregion


    #region Custom Function

    /// <summary>
    /// Cancels any earlier polling, clears the snowflake flag and the cast count, then spawns the
    /// ice ball effect at the boss; the effect calls IceBoltCreateCallBack, which starts the first
    /// cast.
    /// </summary>
    private void IceBoltAttack()
    {
        if(DieConfirm())
            return;

        CancelInvoke("IceBoltAttackInvoking");

        InGamePlayManager.instance.GETIsSnowFlakeHide = false;
        iceBoltCurrentCount = 0;

        if(GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            AudioManager.instance.PlaySound("JangGackVoice02");
            AudioManager.instance.PlaySound("JangGackIcicle");

            GameObject cloneBomb = ResourceManager.instance.LoadPrefap(TK2DResourcesPath.NpcStageFinalBossEffectPath
                                                                       + "Janggack_ICeRotateBall",
                                                                       null,
                                                                       transform.position);

            if(cloneBomb)
            {
                iceBolt = cloneBomb.GetComponent<Skill_IceBlot>();

                if(iceBolt)
                {
                    iceBolt.SetActionCallBack(IceBoltCreateCallBack);
                    iceBolt.ShowEffect();
                }
            }
        }
    }

    private void IceBoltCreateCallBack()
    {
        if(DieConfirm())
            return;
        
        // The completion callback counts casts; the frame trigger sets the snowflake flag.
        Action(CharacterAction.ACTION_JANGGAK_ICEBOLT,
               IceBoltAttackCompete,
               IceBoltAttackTrigger);
    }

    /// <summary>
    /// Example with iceBoltMaxCount 3: the first two completions revert and poll for the next cast,
    /// the third calls SetRevertStartPos. Any max of 1 or less ends after the first cast.
    /// </summary>
    private void IceBoltAttackCompete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if(DieConfirm())
            return;

        ++iceBoltCurrentCount;

        if(iceBoltCurrentCount >= iceBoltMaxCount)
        {
            SetRevertStartPos(iceBoltDelay,
                              iceBoltMoveSpeed,
                              true);
        }
        else
        {
            Action(CharacterAction.ACTION_BOSS_REVERT);

            // Polls every 0.01 seconds until the snowflake flag goes false again, then casts
            // again.
            InvokeRepeating("IceBoltAttackInvoking", 0f, 0.01f);
        }
    }

    private void IceBoltAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(DieConfirm())
            return;

        // Raised on the cast's animation event; IceBoltAttackInvoking waits while it stays true.
        InGamePlayManager.instance.GETIsSnowFlakeHide = true;
    }

    private void IceBoltAttackInvoking()
    {
        if(DieConfirm())
            return;

        // The next cast begins only after the flag is cleared by code outside this class; the poll
        // cancels itself first so only one cast starts.
        if(!InGamePlayManager.instance.GETIsSnowFlakeHide)
        {
            CancelInvoke("IceBoltAttackInvoking");

            IceBoltCreateCallBack();
        }
    }

    private void BeamAttack()
    {
        AudioManager.instance.PlaySound("JangGackVoice01");

        // No completion callback is given; the end of the beam is timed instead by the Invoke
        // below, using the Beam clip length in seconds.
        Action(CharacterAction.ACTION_JANGGAK_BEAM, null, BeamAttackTrigger);
        
        Invoke(BEAM_ATTACK_COMPLETE, TK2DHelper.SecondFromAnimationFrame(GETAnimator, BEAM));
    }

    private void BeamAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Only animation frames whose eventInt is 0 spawn the beam, and the damage comes from the
        // boss stats at that moment.
        if(arg2.frames[arg3].eventInt == 0)
        {
            int damage = GETStatInfo.GETAttackDamage();
            
            AudioManager.instance.PlaySound("JangGackIceBeam");
            
            EffectManager.instance.ShowDamageEffect("Janggack_ICeBeam",
                                                    transform.position,
                                                    1,
                                                    false,
                                                    null,
                                                    IceBeamAnimationComplete).SetDamage(damage, true);
        }
    }

    private void BeamAttackComplete()
    {
        SetRevertStartPos(beamDelay,
                          beamMoveSpeed,
                          true);
        
        // Clears any BeamAttackComplete call still pending.
        CancelInvoke(BEAM_ATTACK_COMPLETE);
    }

    private void IceBeamAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Hides the beam effect object once its animation ends.
        arg1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the first icicle round; later rounds come from ICicleBetweenWaitTime.
    /// </summary>
    private void ICicleAttack()
    {
        // 죽었을 경우 공격 실행 X.
        if(GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            AudioManager.instance.PlaySound("JangGackVoice02");
            AudioManager.instance.PlaySound("JangGackIcicle");
            
            Action(CharacterAction.ACTION_JANGGAK_ICICLE,
                   ICicleAttackComplete,
                   ICicleAttackTrigger);
        }
    }

    /// <summary>
    /// Called by Invoke iCicleShowDelay seconds after each round. With iCicleEndCount 3, rounds run
    /// at counts 0, 1 and 2; after the third completion the count is 3 and the boss reverts.
    /// </summary>
    private void ICicleBetweenWaitTime()
    {
        // 죽었을 경우 공격 실행 X.
        if(GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            if(iCicleBeginCount < iCicleEndCount)
            {
                AudioManager.instance.PlaySound("JangGackVoice02");
                AudioManager.instance.PlaySound("JangGackIcicle");
                
                Action(CharacterAction.ACTION_JANGGAK_ICICLE,
                       ICicleAttackComplete,
                       ICicleAttackTrigger);
            }
            else
            {
                iCicleBeginCount = 0;

                SetRevertStartPos(ICicleDelay,
                                  ICicleMoveSpeed,
                                  true);
            }
        }
    }

    private void ICicleAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Counted before the end animation so ICicleBetweenWaitTime sees the finished round.
        ++iCicleBeginCount;

        Action(CharacterAction.ACTION_JANGGAK_ICICLE_END);
        
        // 죽었을 경우 공격 실행 X.
        if(GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            Invoke(ICICLE_BETTWEN_WAIT_TIME, iCicleShowDelay);
        }
    }

    private void ICicleAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // 죽었을 경우 공격 실행 X.
        if(GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            int damage = GETStatInfo.GETAttackDamage();

            // Spawns the icicle 2 units left of and 0.25 above the boss, e.g. boss at (5, 1) gives
            // (3, 1.25).
            EffectManager.instance.ShowDamageEffect("Janggack_ICicle",
                                                    Vector3.right * (transform.position.x - 2.0f) + Vector3.up * (transform.position.y + 0.25f),
                                                    1,
                                                    true
                                                   ).SetDamage(damage, true);
        }
    }

    protected override void CustomActionFromDashBeginAttack()
    {
        base.CustomActionFromDashBeginAttack();

        // Plays the dash begin action and then runs the base dash movement.
        Action(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN);

        DashAttacking();
    }

    protected override void CustomActionFromDashEndAttack()
    {
        // Base dash-end handling is skipped once the dash grabbed the player or a counter
        // succeeded.
        if(!GETIsDashAttackSuccess)
        {
            base.CustomActionFromDashEndAttack();
        }
    }

    private void DashAttackSuccessReceive()
    {
        // Returns to the start position with the base class dash revert delay and speed.
        SetRevertStartPos(dashAttackRevertDelay,
                          dashAttackRevertSpeed,
                          true);
    }

    protected override void SoundStopFromCounterAttack()
    {
        AudioManager.instance.StopSound("JangGackLaugh");
    }

    protected override bool CounterAttackSuccess()
    {
        // On a successful counter the dash flag is raised for 0.2 seconds; this method returns
        // false in every case.
        if(base.CounterAttackSuccess())
        {
            GETIsDashAttackSuccess = true;

            StartCoroutine(RELEASE_COUNTER_ATTACK_SWITCH);
        }

        return false;
    }

    private IEnumerator ReleaseCounterAttackSwitch()
    {
        yield return new WaitForSeconds(0.2f);
        
        GETIsDashAttackSuccess = false;
    }

    protected override void DieEventStart()
    {
        base.DieEventStart();

        // Cleared so the snowflake state does not stay raised after death, then ice bolt polling
        // and the skill are removed as in ReceiveSuperAttackBegin.
        InGamePlayManager.instance.GETIsSnowFlakeHide = false;

        CancelInvoke("IceBoltAttackInvoking");

        if(iceBolt != null)
        {
            iceBolt.AllHideSnowBall();

            Destroy(iceBolt);
        }
    }

    #endregion
}

#region Jang Gack Character State Define

// Idle
public class JangGakIdleState : CharacterStateRoot
{
    /// <summary>
    /// Each state class plays its own animation on enter and passes OnLeave to the base unchanged.
    /// </summary>
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        
        TK2DHelper.PlayAnimation(gameObject, "Idle");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// Run
public class JangGakRunState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "Run");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// IceBolt
public class JangGakIceBoltState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "IceBolt");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// ICicle
public class JangGakICicleState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "ICicle");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// ICicleEnd
public class JangGakICicleEndState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "ICicleEnd");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// Beam
public class JangGakBeamState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "Beam");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// Dash Begin
public class JangGakDashState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "DashBegin");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// Dash Holding
public class JangGakDashHoldingState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "DashHold");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}


// Damaged
public class JangGakDamagedState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "Damaged");
    }
    
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
#endregion

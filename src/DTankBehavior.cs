/*
 * Drives the DTank boss. The base boss loop calls AutoStateMachine, which reads the pattern list
 * at patternCounter and starts a fire attack, a dash, or a fireball attack. A fire attack runs the
 * tank left to fireAttackStartPos, holds the ready pose, then draws success or AttackFair from an
 * end table. A success leads to a second fire attack before the tank reverts, while AttackFair
 * reverts at once. The dash fades the sprite toward red before charging, and a successful counter
 * knocks the tank back and slides it left. Fireball attacks spawn a moving effect that this class
 * tells to end when the animation completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class DTankBehavior : BossBehavior
{
    #region Inspector

    /// <summary>
    /// dashAttackPercentage, fireAttackPercentage and bossDungeonFireBallPercentage are counts of
    /// entries added to the pattern list; the defaults add 8 fire entries, 1 dash entry and 1
    /// fireball entry before the mixed entries.
    /// </summary>
    public int dashAttackPercentage = 1;
    public int fireAttackPercentage = 8;
    /// <summary>
    /// Number of success entries in the end table; 10 minus this value become AttackFair entries,
    /// so the default 8 gives 8 success and 2 AttackFair entries, and values above 10 add no
    /// AttackFair entries.
    /// </summary>
    public int firePercentage = 8;
    public int bossDungeonFireBallPercentage = 1;
    /// <summary>
    /// X position the tank runs left to before each fire attack; the slide after a counter also
    /// stops here.
    /// </summary>
    public float fireAttackStartPos = 0.0f;
    public float fireAttackDelay = 0.0f;
    public float fireAttackRevertMoveSpeed = 0.0f;
    public float fireAttackFairDelay = 0.0f;
    public float fireAttackFairRevertMoveSpeed = 0.0f;
    /// <summary>
    /// World position where the fireball effect is shown.
    /// </summary>
    public Vector3 fireBallStartPos = Vector3.zero;
    public float fireBallAttackDelay = 0.0f;
    #endregion

    #region Private Variables

    private const string MOVE_FROM_TARGET_POS_AFTER_COUNTER_SUCCESS = "MoveFromTargetPosAfterCounterSuccess";
    private const string KNOCK_BACK_AFTER_COUNTER_SUCCESS = "KnockBackAfterCounterSuccess";
    private const string PLAY_DASH_ATTACK = "PlayDashAttack";
    private const string PLAY_FIRE_ATTACK = "PlayFireAttack";

    /// <summary>
    /// Green and blue channel of the sprite tint during the dash wind-up; 1 means untinted, and a
    /// finished dash or a counter sets it back to 1.
    /// </summary>
    private float dashAttackReadyColorR = 1.0f;
    /// <summary>
    /// Seconds the tank holds the ready pose before the end table is read.
    /// </summary>
    private float fireAttackReadySetTime = 2.0f;
    private enum DtankFireAttackTable { FIRE_ATTACK_SUCCES, FIRE_ATTACK_FAIR }
    /// <summary>
    /// Counts fire attacks in the current run; FireAttackComplete ends the run when it reaches 2,
    /// and AttackFair clears it.
    /// </summary>
    private int secondAttackMaxCounter = 0;
    /// <summary>
    /// Index into the end table; when it reaches 9 it is set back to 0 and the table is rebuilt
    /// before the next read.
    /// </summary>
    private int endPatternCounter = 0;
    private List<DtankFireAttackTable> endRandomTable = null;
    /// <summary>
    /// Fireball effect from the latest trigger, told to end when the fireball animation completes.
    /// </summary>
    private DTankFireBallBehavior fire = null;
    #endregion

    #region Public Variables

    public float counterAttackKnockBackValue = 2.5f;
    /// <summary>
    /// Horizontal speed of the slide after a counter; the default -4 moves left, and the slide runs
    /// while x stays at or above fireAttackStartPos.
    /// </summary>
    public float counterAttackAfterMoveSpeed = -4.0f;
    #endregion

    #region Property

    /// <summary>
    /// Creates the end table list on first access, so EndPatternRandomTableSet can clear and fill
    /// it without a null check.
    /// </summary>
    private List<DtankFireAttackTable> GETEndRandomTable
    {
        get
        {
            if (endRandomTable == null) endRandomTable = new List<DtankFireAttackTable>();
            return endRandomTable;
        }
    }
    #endregion

    protected override void LateInit()
    {
        base.LateInit();
        // Builds the end table once the base late setup has run.
        EndPatternRandomTableSet();
    }

    protected override void InitFsm()
    {
        base.InitFsm();

        // Each DTank state component is added to this object and wrapped; only the fire attack
        // state gets a sound, the first entry of SoundList.
        FSM.AddState(CharacterState.STATE_DTANK_ATTACKREADY, RootCharacterState(gameObject.AddComponent<DTankAttackReadyState>(), null));
        FSM.AddState(CharacterState.STATE_DTANK_FIREATTACK, RootCharacterState(gameObject.AddComponent<DTankFireAttackState>(), SoundList[0]));
        FSM.AddState(CharacterState.STATE_DTANK_FIREATTACKFAIR, RootCharacterState(gameObject.AddComponent<DTankAttackFairState>(), null));
        FSM.AddState(CharacterState.STATE_DTANK_LEFTRUN, RootCharacterState(gameObject.AddComponent<DTankLeftRunState>(), null));
        FSM.AddState(CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<DTankDieState>(), null));

        // only use dungeon
        FSM.AddState(CharacterState.STATE_DTANK_FIREBALLATTACK1, RootCharacterState(gameObject.AddComponent<DTankFireBacll1AttackState>(), null));
        FSM.AddState(CharacterState.STATE_DTANK_FIREBALLATTACK2, RootCharacterState(gameObject.AddComponent<DTankFireBacll2AttackState>(), null));
        FSM.AddState(CharacterState.STATE_DTANK_FIREBALLATTACK3, RootCharacterState(gameObject.AddComponent<DTankFireBacll3AttackState>(), null));

        // States and actions are appended in the same order as each other, then registered
        // together.
        this.playerStates.Add(CharacterState.STATE_DTANK_ATTACKREADY);
        this.playerStates.Add(CharacterState.STATE_DTANK_FIREATTACK);
        this.playerStates.Add(CharacterState.STATE_DTANK_FIREATTACKFAIR);
        this.playerStates.Add(CharacterState.STATE_DTANK_LEFTRUN);
        this.playerStates.Add(CharacterState.STATE_BOSS_DIE);

        this.playerStates.Add(CharacterState.STATE_DTANK_FIREBALLATTACK1);
        this.playerStates.Add(CharacterState.STATE_DTANK_FIREBALLATTACK2);
        this.playerStates.Add(CharacterState.STATE_DTANK_FIREBALLATTACK3);

        this.playerActions.Add(CharacterAction.ACTION_DTANK_ATTACKREADY);
        this.playerActions.Add(CharacterAction.ACTION_DTANK_FIREATTACK);
        this.playerActions.Add(CharacterAction.ACTION_DTANK_FIREATTACKFAIR);
        this.playerActions.Add(CharacterAction.ACTION_DTANK_LEFTRUN);
        this.playerActions.Add(CharacterAction.ACTION_BOSS_DIE);

        this.playerActions.Add(CharacterAction.ACTION_DTANK_FIREBALLATTACK1);
        this.playerActions.Add(CharacterAction.ACTION_DTANK_FIREBALLATTACK2);
        this.playerActions.Add(CharacterAction.ACTION_DTANK_FIREBALLATTACK3);

        this.RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();

        UnitySingleton<AudioManager>.instance.PlaySound("DTankRun", false);

        SetRevertStartPos(0.5f, 1f, true);
        // After the run sound starts and the revert is set up with 0.5 and 1, the tank enters the
        // left-run state at once.
        Action(CharacterAction.ACTION_DTANK_LEFTRUN, null);
    }

    protected override void RevertCompleteInScene()
    {
        base.RevertCompleteInScene();

        // Once the tank is back in place within the scene, its animation is frozen and the camera
        // shake stopped.
        GETAnimator.Pause();
        UnitySingleton<CameraController>.instance.CameraShakeStop(0.01f);
    }

    protected override void RevertComplete()
    {
        base.RevertComplete();
    }

    /// <summary>
    /// Public hook for other components to end the counter animation; it calls the base version
    /// directly.
    /// </summary>
    public void ReleaseCounterAnimation()
    {
        base.DamagedCounterAnimationComplete();
    }

    protected override void BossAimEventCustom()
    {
        base.BossAimEventCustom();
    }

    protected override void DamagedCounterAnimationComplete()
    {
        base.DamagedCounterAnimationComplete();
    }

    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();

        // Pattern values: 0 is the fire attack, 1 the dash, 2 the fireball attack.
        for (int i = 0; i < this.fireAttackPercentage; i++) this.GETPatternList.Add(0);
        for (int i = 0; i < this.dashAttackPercentage; i++) this.GETPatternList.Add(1);
        for (int i = 0; i < this.bossDungeonFireBallPercentage; i++) this.GETPatternList.Add(2);

        // Passes 3 to PatternTableMixed when fireball entries are present, otherwise 2, and
        // appends the list it returns.
        if (bossDungeonFireBallPercentage > 0)
            this.GETPatternList.AddRange(this.PatternTableMixed(GETPatternList, 3));
        else
            this.GETPatternList.AddRange(this.PatternTableMixed(GETPatternList, 2));
    }

    private void EndPatternRandomTableSet()
    {
        GETEndRandomTable.Clear();
        // For firePercentage 8 this is 2, so the end table holds 8 success entries followed by 2
        // AttackFair entries.
        int minusFireAttackPercentage = (10 - firePercentage);
        for (int i = 0; i < firePercentage; i++) GETEndRandomTable.Add(DtankFireAttackTable.FIRE_ATTACK_SUCCES);
        for (int i = 0; i < minusFireAttackPercentage; i++) GETEndRandomTable.Add(DtankFireAttackTable.FIRE_ATTACK_FAIR);
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        // Pattern 0 starts the fire coroutine with attack index 1, pattern 1 the dash with index
        // 0, pattern 2 a fireball with index 2; any other value falls back to the dash.
        switch (this.GETPatternList[this.patternCounter])
        {
            case 0: this.GETCurrentBossAttackIndex = 1; StartCoroutine(PLAY_FIRE_ATTACK); break;
            case 1: this.GETCurrentBossAttackIndex = 0; DashAttackBegin(); break;
            case 2: this.GETCurrentBossAttackIndex = 2; FireBallAttack(); break;

            default: this.GETCurrentBossAttackIndex = 0; DashAttackBegin(); break;
        }
    }

    private IEnumerator PlayFireAttack()
    {
        // When the counter is above 9, the approach uses the ready animation instead of the run
        // animation.
        if (secondAttackMaxCounter > 9)
        {
            Action(CharacterAction.ACTION_DTANK_ATTACKREADY, null);
        }
        else
        {
            Action(CharacterAction.ACTION_DTANK_LEFTRUN, null);
        }

        // Moves left at 4 units per second until x is at or below fireAttackStartPos; starting at
        // x 8 with a target of 2, that takes about 1.5 seconds.
        while (transform.position.x > fireAttackStartPos)
        {
            transform.position += Vector3.right * (-4f * Time.deltaTime);
            yield return null;
        }

        // The index is checked before the read, so the lookup below never uses 9 or more.
        if (endPatternCounter >= 9)
        {
            endPatternCounter = 0;
            EndPatternRandomTableSet();
        }

        Action(CharacterAction.ACTION_DTANK_ATTACKREADY, null);
        yield return new WaitForSeconds(fireAttackReadySetTime);
        // Counted before the outcome is chosen, so FireAttackComplete sees 1 after the first
        // attack of a run and 2 after the second.
        secondAttackMaxCounter++;

        switch (GETEndRandomTable[endPatternCounter])
        {
            case DtankFireAttackTable.FIRE_ATTACK_SUCCES: FireAttackSuccess(); break;
            case DtankFireAttackTable.FIRE_ATTACK_FAIR: FireAttackFair(); break;
            default: FireAttackSuccess(); break;
        }

        // Advances to the next slot only after this outcome has been chosen.
        endPatternCounter++;
    }

    private void FireAttackSuccess()
    {
        // FireAttackComplete is called when the fire attack animation completes.
        Action(CharacterAction.ACTION_DTANK_FIREATTACK, FireAttackComplete);
        UnitySingleton<AudioManager>.instance.PlaySound("DTankFireAttackSuccess", false);
    }

    private void FireAttackFair()
    {
        Action(CharacterAction.ACTION_DTANK_FIREATTACKFAIR, FireAttackFairComplete);
        UnitySingleton<AudioManager>.instance.PlaySound("DTankFireAttackFair", false);
    }

    private void FireAttackFairComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // AttackFair ends the run at once: the counter is cleared and the tank reverts with the
        // AttackFair delay and speed.
        secondAttackMaxCounter = 0;
        SetRevertStartPos(fireAttackFairDelay, fireAttackFairRevertMoveSpeed);
    }

    private void FireAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Trace: the first success leaves the counter at 1, so the fire attack coroutine runs
        // again; the second leaves it at 2, which clears it and reverts with fireAttackDelay and
        // fireAttackRevertMoveSpeed.
        if (secondAttackMaxCounter >= 2)
        {
            secondAttackMaxCounter = 0;
            SetRevertStartPos(fireAttackDelay, fireAttackRevertMoveSpeed);
        }
        else
        {
            StartCoroutine(PLAY_FIRE_ATTACK);
        }
    }

    private IEnumerator PlayDashAttack()
    {
        // dash attack ready
        while (dashAttackReadyColorR >= 0.2f)
        {
            dashAttackReadyColorR -= 0.01f;
            GETSprite.color = new Color(1, dashAttackReadyColorR, dashAttackReadyColorR, 1);
            yield return null;
        }

        DashAttacking();
        StopCoroutine(PLAY_DASH_ATTACK);
    }

    protected override void CustomActionFromDashBeginAttack()
    {
        base.CustomActionFromDashBeginAttack();
        // StartCoroutine with a string only finds the coroutine if the constant matches the method
        // name PlayDashAttack exactly.
        StartCoroutine(PLAY_DASH_ATTACK);
    }

    protected override void DashAttacking()
    {
        base.DashAttacking();

        // Plays the lock-on effect with the boss's lock-on positions, velocities and lifetime as
        // the charge begins.
        UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(this.lockOnStartPos, this.lockOnEndPos, this.lockOnMoveVelocity, this.lockOnScaleVelocity, this.lockOnLiveTime);
    }

    protected override void DashAttackEnd()
    {
        base.DashAttackEnd();

        // Clears the wind-up tint so the next dash fades from untinted again.
        dashAttackReadyColorR = 1;
        GETSprite.color = Color.white;
    }

    protected override void CustomActionFromDashEndAttack()
    {
        base.CustomActionFromDashEndAttack();
    }

    private void FireBallAttack()
    {
        // Plays one of the three fireball actions, picked by an index from
        // MathHelper.GetProbability over 0 to Count - 1, with a completion callback and a
        // frame-event callback.
        Action(this.GETFireBallActions[MathHelper.GetProbability(0, this.GETFireBallActions.Count - 1)], this.FireBallAttackComplete, this.FireBallAttackTrigger);
    }

    private void FireBallAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Marks the latest fireball as ended, so it stops the fire sound once it passes x -2, then
        // reverts after fireBallAttackDelay.
        if (fire != null)
            fire.SetEnd();

        Action(CharacterAction.ACTION_BOSS_REVERT, null);

        SetRevertStartPos(this.fireBallAttackDelay);
    }

    private void FireBallAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Only animation frames whose eventInt is 1 spawn a fireball.
        if (arg2.frames[arg3].eventInt == 1)
        {
            UnitySingleton<AudioManager>.instance.PlaySound("PythonFireWall", false);

            var effect = UnitySingleton<EffectManager>.instance.ShowDamageEffect("DTank_FireBall", fireBallStartPos);
            effect.gameObject.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
            effect.SetDamage(GETStatInfo.GETAttackDamage(), true);

            // Reuses the fireball component already on the effect or adds one, then binds it to
            // this tank so it reads fireBallMoveSpeed and hides when the tank dies.
            fire = effect.GetComponent<DTankFireBallBehavior>();
            if (fire == null) fire = effect.gameObject.AddComponent<DTankFireBallBehavior>();
            fire.DTankFireWallInit(this);
        }
    }

    private List<CharacterAction> fireBallActions = null;
    private List<CharacterAction> GETFireBallActions
    {
        get
        {
            // The three fireball actions are built on first access and reused afterwards.
            if (fireBallActions == null)
            {
                fireBallActions = new List<CharacterAction>();
                fireBallActions.Clear();
                fireBallActions.Add(CharacterAction.ACTION_DTANK_FIREBALLATTACK1);
                fireBallActions.Add(CharacterAction.ACTION_DTANK_FIREBALLATTACK2);
                fireBallActions.Add(CharacterAction.ACTION_DTANK_FIREBALLATTACK3);
            }
            return fireBallActions;
        }
    }

    /// <summary>
    /// Overridden with no body, so the base body-damage reaction never runs for this boss.
    /// </summary>
    protected override void BodyDamagedAction() { return; }

    /// <summary>
    /// Copied by each fireball when it is bound, so a change only affects fireballs spawned
    /// afterwards.
    /// </summary>
    public float fireBallMoveSpeed = 0.0f;
    protected override bool CounterAttackSuccess()
    {
        // Clears any dash tint whether or not the counter succeeds.
        base.GETSprite.color = Color.white;

        if (base.CounterAttackSuccess())
        {
            // On success the tank is knocked back and then slides left, and the dash wind-up
            // colour is reset.
            StartCoroutine(KNOCK_BACK_AFTER_COUNTER_SUCCESS);

            dashAttackReadyColorR = 1; // dash attack ready
            return true;
        }

        return false;
    }

    /// <summary>
    /// Left empty, so the base counter-damaged animation step does nothing for this boss.
    /// </summary>
    protected override void CustomAnimationFromCounterDamaged()
    {
    }

    protected override void CustomActionFromSetRevertStartPos()
    {
        // Only the fire attack and AttackFair states run the base revert start action; in other
        // states it is skipped.
        if (GETCurrentState == CharacterState.STATE_DTANK_FIREATTACK || GETCurrentState == CharacterState.STATE_DTANK_FIREATTACKFAIR)
            base.CustomActionFromSetRevertStartPos();
    }

    protected override void CallBackFromRevertDelay()
    {
        // During the boss scene event the tank runs left again instead of reverting.
        if (UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent)
            Action(CharacterAction.ACTION_DTANK_LEFTRUN, null);
        else
            Action(CharacterAction.ACTION_BOSS_REVERT, null);
    }

    IEnumerator KnockBackAfterCounterSuccess()
    {
        // Both knock-back amounts are twice counterAttackKnockBackValue, 5 with the default 2.5;
        // one frame later the slide starts.
        UtilManager.TakeKnockBack(this.gameObject, KnockBackDir.KnockBack_RightDiagonal, counterAttackKnockBackValue * 2, counterAttackKnockBackValue * 2);
        yield return null;
        StartCoroutine(MOVE_FROM_TARGET_POS_AFTER_COUNTER_SUCCESS);
    }

    IEnumerator MoveFromTargetPosAfterCounterSuccess()
    {
        // Moves by counterAttackAfterMoveSpeed each second until x drops below fireAttackStartPos.
        while (transform.position.x >= fireAttackStartPos)
        {
            transform.Translate(new Vector3(counterAttackAfterMoveSpeed * Time.deltaTime, 0, 0));
            yield return null;
        }
    }

    protected override void DieEventStart()
    {
        base.DieEventStart();
    }
}

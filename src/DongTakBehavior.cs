/*
 * Drives the DongTak boss. The base boss loop calls AutoStateMachine, which reads the pattern list
 * at patternCounter and starts either a dash or a laser attack. The dash ends when the boss passes
 * bossDashAttackStartPos, and the laser attack fires a missile on an animation event, then reverts
 * after lazerAttackDelay. After the warning panel the boss waits, polling every 0.01 seconds,
 * while the player is dead, then starts its revert. In the final chapter the bit-ball helpers are
 * started once at game start.
 */
using UnityEngine;

using LANVAREX;

public class DongTakBehavior : BossBehavior
{
    #region Inspector

    public int dashAttackPercentage = 0;
    public int lazerAttackPercentage = 0;
    public float lazerAttackDelay = 0;
    public float lazerMesileScale = 0;
    public Vector3 lazerMesilePos = Vector3.zero;
    public float lazerMesileThrowForce = 1000;
    public float bossDashAttackStartPos = 0;
    public float dongTakBonusHeight = 0;
    /// <summary>
    /// Prefabs passed to the bit-ball manager in the final chapter.
    /// </summary>
    public LaserAttackerBitBallBehavior bitBallLaserAttacker = null;
    public HealerBitBallBehavior bitBallHealer = null;
    #endregion

    #region Private Variables

    bool isDashLaserSwordSwing;

    /// <summary>
    /// Stops the bit-ball manager from being started again on later game starts.
    /// </summary>
    bool isOnlyOnceInitBitBall = false;

    #endregion

    #region Public Variables

    public float bitBallLaserAttackerRegenTime = 20.0f;
    public float bitBallLaserAttackerFirstRegenTime = 1.0f;
    public float bitBallHealerRegenTime = 20.0f;
    public float bitBallHealerFirstRegenTime = 1.0f;
    #endregion

    protected override void LateInit()
    {
        base.LateInit();
        // Turns on the state-machine game mode and gives the boss normal gravity.
        this.isUseStateMachineGame = true;
        this.rigidbody2D.gravityScale = 1.0f;
    }

    protected override void InitFsm()
    {
        base.InitFsm();

        this.FSM.AddState(CharacterState.STATE_DONGTAK_LAZER, RootCharacterState(gameObject.AddComponent<DongTakLazerAttackState>(), null));
        this.FSM.AddState(CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<DongTakDieState>(), null));

        this.playerStates.Add(CharacterState.STATE_DONGTAK_LAZER);
        this.playerStates.Add(CharacterState.STATE_BOSS_DIE);

        this.playerActions.Add(CharacterAction.ACTION_DONGTAK_LAZER);
        this.playerActions.Add(CharacterAction.ACTION_BOSS_DIE);

        this.RegisterState(playerStates.ToArray(), playerActions.ToArray());

        // Enables the revert state after the laser and die states are registered.
        this.FSM.Enable(CharacterState.STATE_BOSS_REVERT);
    }

    protected override void WarningPanelEndEvent()
    {
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            // Cancels any pending poll first, so repeated calls never stack several repeating
            // invokes.
            if (this.IsInvoking("WaitWarningPanelCallBack")) this.CancelInvoke("WaitWarningPanelCallBack");

            this.InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        }
        else
        {
            UnitySingleton<AudioManager>.instance.PlaySound("DongTakLaugh", false);
            // With the player alive, the boss laughs and starts its revert at once, with 0 and 1.
            this.SetRevertStartPos(0f, 1f);
        }
    }

    public override void WaitWarningPanelCallBack()
    {
        if (!UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            // Stops polling once the player is alive again, then starts the revert with the same
            // arguments as the direct path.
            this.CancelInvoke("WaitWarningPanelCallBack");
            this.SetRevertStartPos(0f, 1f);
        }
    }

    protected override void RevertCompleteInScene()
    {
        base.RevertCompleteInScene();
        // Clears the boss-damaged flag each time the boss is back in place within the scene.
        UnitySingleton<InGamePlayManager>.instance.GETIsBossDamagedConfirm = false;
    }

    protected override void BossGameStartAction()
    {
        base.BossGameStartAction();

        // Only in the final chapter, and only on the first game start, are the bit-ball helpers
        // launched with their first and repeat regen times.
        if (UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter)
        {
            if (!isOnlyOnceInitBitBall)
            {
                isOnlyOnceInitBitBall = true;
                UnitySingleton<BitBallManager>.instance.BitBallManagerStart(true, this.transform, bitBallLaserAttacker, bitBallHealer,
                    bitBallLaserAttackerFirstRegenTime, bitBallHealerFirstRegenTime, bitBallLaserAttackerRegenTime, bitBallHealerRegenTime);
            }
        }
    }

    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();

        // Pattern values: 0 is the dash, 1 the laser attack; 2 is passed to PatternTableMixed and
        // what it returns is appended.
        for (int i = 0; i < this.dashAttackPercentage; i++) this.GETPatternList.Add(0);
        for (int i = 0; i < this.lazerAttackPercentage; i++) this.GETPatternList.Add(1);

        this.GETPatternList.AddRange(this.PatternTableMixed(GETPatternList, 2));
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        // Pattern 0 dashes with attack index 1; pattern 1 and any other value fire the laser with
        // index 0.
        switch (this.GETPatternList[this.patternCounter])
        {
            // bossDashAttack
            case 0: isDashLaserSwordSwing = false; GETCurrentBossAttackIndex = 1; DashAttackBegin(); break;
            // LazerAttack
            case 1: GETCurrentBossAttackIndex = 0; LazerAttack(); break;

            // LazerAttack
            default: this.GETCurrentBossAttackIndex = 0; LazerAttack(); break;
        }

    }

    protected override void PlaySoundFromDamagedRoutine()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakDamage", false);
        // The damage sound plays before the base damaged-routine sound.
        base.PlaySoundFromDamagedRoutine();
    }

    protected override void BossAppearanceEvent()
    {
        base.BossAppearanceEvent();
    }

    protected override void CustomActionFromDashBeginAttack()
    {
        base.CustomActionFromDashBeginAttack();
        // CustomDashBeginAttackTrigger runs on the begin animation's frame events and starts the
        // charge.
        Action(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN, null, this.CustomDashBeginAttackTrigger);
    }

    private void CustomDashBeginAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(this.lockOnStartPos, this.lockOnEndPos, this.lockOnMoveVelocity, this.lockOnScaleVelocity, this.lockOnLiveTime);
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakVoice02", false);
        UnitySingleton<AudioManager>.instance.PlaySound("DongTackLaserSwordSwing", false);
        DashAttacking();
    }

    protected override void DashAttackingUpdate()
    {
        base.DashAttackingUpdate();

        // Once the boss is left of bossDashAttackStartPos, the dash end action is requested; the
        // state check stops it from being requested again every frame afterwards.
        if (this.transform.position.x < bossDashAttackStartPos)
        {
            if(this.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_END)
            {
                return;
            }

            if (!isDashLaserSwordSwing)
            {
                isDashLaserSwordSwing = true;
            }
            Action(CharacterAction.ACTION_BOSS_DASHATTACK_END, null);
        }
    }

    private void LazerAttack()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTackLaserBeamFire", false);
        // LazerAttackComplete reverts when the animation ends, and LazerAttackTirgger spawns the
        // missile on frame events.
        Action(CharacterAction.ACTION_DONGTAK_LAZER, LazerAttackComplete, LazerAttackTirgger);
    }

    private void LazerAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Reverts with lazerAttackDelay and 0 once the laser animation completes.
        SetRevertStartPos(lazerAttackDelay, 0f);
    }

    private void LazerAttackTirgger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        var effect = UnitySingleton<EffectManager>.instance.ShowDamageEffect("DongTak_Mesile", lazerMesilePos, lazerMesileScale);
        effect.SetDamage(GETStatInfo.GETAttackDamage());
        // The missile is pushed left by lazerMesileThrowForce, 1000 by default, through its
        // rigidbody.
        effect.rigidbody2D.AddForce(Vector3.left * this.lazerMesileThrowForce);
    }

    protected override void DieEventStart()
    {
        // Gravity is set back to 1 before the base die event runs.
        this.rigidbody2D.gravityScale = 1;
        base.DieEventStart();
    }
}

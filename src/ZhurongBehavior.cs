/*
 * Drives the Zhurong boss, which picks a plain, charged or poison arrow attack from a weighted
 * pattern table. AutoStateMachine reads the next entry, records it in attackState and starts
 * PlayAttack. Its animation callbacks spawn arrows on frame events, and ArchorComplete schedules
 * the return to the start position. PlayDamaged counts non-lethal hits in tiredCount; once the
 * limit is reached, the next hit switches to the tired action. Update then walks the boss left,
 * holds it for tiredDelay, and walks it back before clearing the tired state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class ZhurongBehavior : BossBehavior 
{
    public enum ArrowType
    {
        Arrow,
        ChargeArrow,
        PoisonArrow
    }

    //수정할 값

    const int TIRED_MAX_COUNT = 2;

    /// <summary>
    /// Weights for the pattern table: each adds that many entries of its attack, so 3, 2 and 0 give
    /// [0,0,0,1,1] before the mixed part is appended.
    /// </summary>
    public int attackPercentage;
    public int chargeAttackPercentage;
    public int poisonAttackPercentage;

    /// <summary>
    /// Delay and move speed passed to SetRevertStartPos after a plain attack; the charge and poison
    /// pairs below play the same role for their attacks.
    /// </summary>
    public float attackDelay;   
    public float attackMoveSpeed;

    public float chargeAttackDelay;
    public float chargeAttackMoveSpeed;

    /// <summary>
    /// Copied into ZhurongChargeAttackState's sound delay when that state initializes.
    /// </summary>
    public float chargeSoundDealy;

    public float poisonAttackDelay;
    public float poisonAttackMoveSpeed;

    /// <summary>
    /// tiredDelay is how long the boss holds at the left end before walking back. tiredMovespeed is
    /// the per-second step for both walks, and tiredStartPos is the x the boss walks left to.
    /// </summary>
    public float tiredDelay;
    public float tiredMovespeed = 5.0f;
    public float tiredStartPos;

    /// <summary>
    /// Plain arrows tween from start to end while rotating from 0 to arrowAngleMax, both over
    /// arrowDisableSetTime seconds.
    /// </summary>
    public Vector3 arrowStartPos = Vector3.zero;
    public Vector3 arrowEndPos = Vector3.zero;
    public float arrowAngleMax = 15;
    public float arrowDisableSetTime = 0.45f;

    /// <summary>
    /// Poison arrows tween between these points over arrowDisableSetTime; poisonArrowList pools
    /// their instances.
    /// </summary>
    public Vector3 poisonArrowStartPos = Vector3.zero;
    public Vector3 poisonArrowEndPos = Vector3.zero;
    List<GameObject> poisonArrowList = new List<GameObject>();

    /// <summary>
    /// Counts hits taken since the last tired cycle; it is reset only when the boss finishes
    /// walking back from the tired state.
    /// </summary>
    int tiredCount = 0;
    CharacterAction attackState;
    /// <summary>
    /// Holds the most recently fired plain arrow, which ArrowMoveEnd returns to the pool.
    /// </summary>
    GameObject zhroungArrow;
    const string PLAY_ATTACK = "PlayAttack";

    const string DAMAGED_ANIMATION_COMPLETE = "DamagedAnimationComplete";
    const string ARROW_POINT = "ArrowPoint";

    const string LEFT_MOVE = "LeftMove";
    const string RIGHT_MOVE = "RightMove";

    /// <summary>
    /// isTiredState covers the whole tired cycle. isSetTimeTiredState marks that the left walk has
    /// ended, and tiredStateHoldTime holds the moment it did.
    /// </summary>
    bool isTiredState = false;
    bool isSetTimeTiredState = false;
    float tiredStateHoldTime;

    const string MOVE_FOR_TIRED_STATE = "MoveForTiredState";

    protected override void LateInit()
    {
        base.LateInit();
    }

    protected override void InitFsm()
    {
        base.InitFsm();

        // Each state is added as a component, and the states and actions are added to their lists
        // in the same order.
        FSM.AddState(CharacterState.STATE_ZHURONG_ATTACK, RootCharacterState(gameObject.AddComponent<ZhurongAttackState>()));
        FSM.AddState(CharacterState.STATE_ZHURONG_CHARGE_ATTACK, RootCharacterState(gameObject.AddComponent<ZhurongChargeAttackState>()));
        FSM.AddState(CharacterState.STATE_ZHURONG_POISON_ATTACK, RootCharacterState(gameObject.AddComponent<ZhurongPoisonAttackState>()));
        FSM.AddState(CharacterState.STATE_ZHURONG_TIRED, RootCharacterState(gameObject.AddComponent<ZhurongTiredState>()));

        playerStates.Add(CharacterState.STATE_ZHURONG_ATTACK);
        playerStates.Add(CharacterState.STATE_ZHURONG_CHARGE_ATTACK);
        playerStates.Add(CharacterState.STATE_ZHURONG_POISON_ATTACK);
        playerStates.Add(CharacterState.STATE_ZHURONG_TIRED);

        playerActions.Add(CharacterAction.ACTION_ZHURONG_ATTACK);
        playerActions.Add(CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK);
        playerActions.Add(CharacterAction.ACTION_ZHURONG_POISON_ATTACK);
        playerActions.Add(CharacterAction.ACTION_ZHURONG_TIRED);

        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    protected override void BossAppearanceEvent()
    {
        // In chapter 0 the appearance sequence is skipped: the boss reverts and goes straight to
        // the post-warning step.
        if(UnitySingleton<DataManager>.instance.Chapter == 0)
        {
            Action(CharacterAction.ACTION_BOSS_REVERT);
            WarningPanelEndEvent();
            return;
        }

        base.BossAppearanceEvent();
    }

    protected override void WarningPanelEndEvent()
    {
        // While the player is dead, WaitWarningPanelCallBack polls every 0.01 s; any earlier poll
        // is cancelled first so only one runs.
        if(UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            if(IsInvoking("WaitWarningPanelCallBack"))
            {
                CancelInvoke("WaitWarningPanelCallBack");
            }
            InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        }
        else
        {
            SetRevertStartPos(0, 1.0f, true);
        }
    }

    public override void WaitWarningPanelCallBack ()
    {
        if(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            CancelInvoke("WaitWarningPanelCallBack");
            SetRevertStartPos(0, 1.0f, true);
        }
    }

    protected override void BossGameStartAction()
    {
        base.BossGameStartAction();

        // Ten poison arrows are built inactive up front, and only when the poison attack can be
        // chosen.
        if(poisonAttackPercentage > 0)
        {
            poisonArrowList.Clear();
            for (int i = 0; i < 10; i++)
            {
                GameObject load = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.NpcStageMiddleBossEffectPath + "Zhurong_PoisonArrow");
                load.SetActive(false);
                poisonArrowList.Add(load);
            }
        }
    }

    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();
        for (int i = 0; i < attackPercentage; i++)
        {
            GETPatternList.Add(0);
        }

        for (int i = 0; i < chargeAttackPercentage; i++)
        {
            GETPatternList.Add(1);
        }

        for (int i = 0; i < poisonAttackPercentage; i++)
        {
            GETPatternList.Add(2);
        }

        // The second argument is 3 when poison is enabled and 2 otherwise, matching the number of
        // attack kinds in use.
        if(poisonAttackPercentage > 0)
        {
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));
        }
        else
        {
            GETPatternList.AddRange(PatternTableMixed(GETPatternList, 2));
        }
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();
        // While tired after reaching the limit, no new attack is started.
        if(tiredCount >= TIRED_MAX_COUNT && GETCurrentState == CharacterState.STATE_ZHURONG_TIRED)
        {
            return;
        }

        // Entries outside 0 to 2 fall back to the plain arrow. The coroutine is started by name so
        // that PlayTiredState can stop it with StopCoroutine.
        switch(GETPatternList[patternCounter])
        {
            case 0:
                GETCurrentBossAttackIndex = 0;
                attackState = CharacterAction.ACTION_ZHURONG_ATTACK;
                StartCoroutine(PLAY_ATTACK, ArrowType.Arrow);
                break;
            case 1:
                GETCurrentBossAttackIndex = 1;
                attackState = CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK;
                StartCoroutine(PLAY_ATTACK, ArrowType.ChargeArrow);
                break;
            case 2:
                GETCurrentBossAttackIndex = 2;
                attackState = CharacterAction.ACTION_ZHURONG_POISON_ATTACK;
                StartCoroutine(PLAY_ATTACK, ArrowType.PoisonArrow);
                break;
            default:
                GETCurrentBossAttackIndex = 0;
                attackState = CharacterAction.ACTION_ZHURONG_ATTACK;
                StartCoroutine(PLAY_ATTACK, ArrowType.Arrow);
                break;
        }
    }

    protected override void PlayDamaged (DamageType type)
    {
        UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongDamage");
        if(!DieConfirm())
        {
            // With a limit of two, the first and second non-lethal hits raise tiredCount to 1 and
            // 2 and play the normal reaction, and the third starts the tired cycle. Hits during
            // the cycle play the damaged clip and re-enter the tired action after that clip's
            // length.
            if(tiredCount == TIRED_MAX_COUNT)
            {
                if(!isTiredState)
                {
                    isTiredState = true;
                    PlayTiredState();
                }
                else
                {
                    TK2DHelper.PlayAnimation(this.gameObject, DAMAGED);
                    float value = TK2DHelper.SecondFromAnimationFrame(this.gameObject, DAMAGED);
                    Invoke("RevertTiredState", value);
                }
            }
            else
            {
                tiredCount++;
                base.PlayDamaged(type);
            }
        }
    }

    void RevertTiredState()
    {
        // Cancelling clears any other pending RevertTiredState calls queued by quick repeated
        // hits.
        CancelInvoke("RevertTiredState");
        Action(CharacterAction.ACTION_ZHURONG_TIRED);
    }

    protected override void RevertComplete()
    {
        base.RevertComplete();
    }

    protected override void RevertCompleteInScene ()
    {
        UnitySingleton<InGamePlayManager>.instance.GETIsBossDamagedConfirm = false;
        base.RevertCompleteInScene ();
    }


    IEnumerator PlayAttack(ArrowType arrowType)
    {
        yield return null;
        switch(arrowType)
        {
            case ArrowType.Arrow:
                Action(CharacterAction.ACTION_ZHURONG_ATTACK, ArchorComplete, ArchorTrigger);
                break;
            case ArrowType.ChargeArrow:
                Action(CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK, ArchorComplete, ChargeAttackTrigger);
                break;
            case ArrowType.PoisonArrow:
                Action(CharacterAction.ACTION_ZHURONG_POISON_ATTACK, ArchorComplete, ArchorPoisonArrowTrigger);
                break;
        }
    }

    void ArchorComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // A tired boss schedules no return here; the tired cycle in Update brings it back.
        if(!TiredStateCheck())
        {
            switch(attackState)
            {
                case CharacterAction.ACTION_ZHURONG_ATTACK:
                    SetRevertStartPos(attackDelay, attackMoveSpeed, true);
                    break;
                case CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK:
                    SetRevertStartPos(chargeAttackDelay, chargeAttackMoveSpeed, true);
                    break;
                case CharacterAction.ACTION_ZHURONG_POISON_ATTACK:
                    SetRevertStartPos(poisonAttackDelay, poisonAttackMoveSpeed, true);
                    break;
            }
        }
    }

    void ArchorPoisonArrowTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(arg2.frames[arg3].eventInfo == ARROW_POINT)
        {
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongVoice02");
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongChargeArrow");

            GameObject arrow = null;
            // Reuses the first inactive pooled arrow. If all are active, a new one is loaded at
            // the start point and added, so the pool grows.
            for(int i = 0;i < poisonArrowList.Count; i++)
            {
                if(!poisonArrowList[i].activeSelf)
                {
                    arrow = poisonArrowList[i];
                    break;
                }
            }

            if(arrow == null)
            {
                GameObject load = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.NpcStageMiddleBossEffectPath + "Zhurong_PoisonArrow", null, poisonArrowStartPos);
                poisonArrowList.Add(load);
                arrow = load;
            }
            else
            {
                arrow.transform.position = poisonArrowStartPos;
            }

            arrow.gameObject.SetActive(true);
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongVoice01");
            TweenPosition move = arrow.GetComponent<TweenPosition>();
            if(move == null)
            {
                move = arrow.AddComponent<TweenPosition>();
            }
            NGUIHelper.SetTweenPosition(move, poisonArrowStartPos, poisonArrowEndPos, arrowDisableSetTime);
            if(IsInvoking(DELAY_SOUND_ARROW))
            {
                CancelInvoke(DELAY_SOUND_ARROW);
            }
            // Called directly, so the poison arrow sound plays at once, unlike the 0.05 s delay
            // used for plain arrows.
            DelayArrowSound();
        }
    }

    void ArchorTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(arg2.frames[arg3].eventInfo == ARROW_POINT)
        {
            EffectDamageBase effect = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Zhurong_Arrow", GetWeapon.position);
            if(IsInvoking(DELAY_SOUND_ARROW))
            {
                CancelInvoke(DELAY_SOUND_ARROW);
            }
            Invoke(DELAY_SOUND_ARROW, 0.05f);
            effect.SetDamage(GETStatInfo.GETAttackDamage());
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongVoice01");
            zhroungArrow = effect.gameObject;
            TweenPosition move = zhroungArrow.GetComponent<TweenPosition>();

            // The finish listener and TweenRotation are added only when the tween is first
            // created, so a reused pooled arrow does not collect duplicate listeners.
            if(move == null)
            {
                move = zhroungArrow.AddComponent<TweenPosition>();
                move.onFinished.Add(new EventDelegate(ArrowMoveEnd));
                zhroungArrow.AddComponent<TweenRotation>();
            }
            NGUIHelper.SetTweenPosition(move, arrowStartPos, arrowEndPos, arrowDisableSetTime);
            NGUIHelper.SetTweenRotate(zhroungArrow.GetComponent<TweenRotation>(), 0, arrowAngleMax, arrowDisableSetTime);
        }
    }

    void ArrowMoveEnd()
    {
        ResourceManager.HidePoolItem(zhroungArrow);
    }

    const string DELAY_SOUND_ARROW = "DelayArrowSound";

    void DelayArrowSound()
    {
        CancelInvoke(DELAY_SOUND_ARROW);
        UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongArrow");
    }

    void ChargeAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(arg2.frames[arg3].eventInfo.Contains("Fire"))
        {
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongVoice02");
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongChargeArrow");
        }
        else if(arg2.frames[arg3].eventInfo.Contains("Bomb"))
        {
            PlayBossCameraShake(CameraShakeType.Vertical);
            UnitySingleton<AudioManager>.instance.PlaySound("ZhuRongArrowBoom");
            // The explosion appears at (7, 2.75, 0), and ChargeAttackComplete deactivates it when
            // its clip ends.
            EffectDamageBase effect = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Zhurong_ChargeArrow", new Vector3(Vector3.right.x * 7, Vector3.up.y * 2.75f), 1, false, null, ChargeAttackComplete);
            effect.SetDamage(GETStatInfo.GETAttackDamage());
        }
    }

    void ChargeAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        arg1.gameObject.SetActive(false);
    }

    void PlayTiredState()
    {
        // The move and attack coroutines, which were started by name, are stopped before the tired
        // action plays.
        StopCoroutine(LEFT_MOVE);
        StopCoroutine(RIGHT_MOVE);
        StopCoroutine(PLAY_ATTACK);
        Action(CharacterAction.ACTION_ZHURONG_TIRED);
        // Clearing this lets Update start a new left walk.
        isSetTimeTiredState = false;
    }

    protected override void Update()
    {
        base.Update();
        if(isTiredState)
        {
            if(!DieConfirm())
            {
                // With tiredMovespeed 5, the boss moves 5 units per second left until x drops
                // below tiredStartPos, then waits tiredDelay. It then moves right at the same
                // speed until it reaches gameStartPosInMainGame.
                if(transform.position.x >= tiredStartPos && !isSetTimeTiredState)
                {
                    StopCoroutine(LEFT_MOVE);
                    StopCoroutine(RIGHT_MOVE);
                    // During a player super attack, the animator stops and the boss does not move.
                    if(!SkillStopEvent())
                    {
                        transform.position += Vector3.left * tiredMovespeed * Time.deltaTime;
                    }
                }
                else
                {
                    if(!isSetTimeTiredState)
                    {
                        isSetTimeTiredState = true;
                        tiredStateHoldTime = Time.time;
                    }

                    if(Time.time - tiredStateHoldTime >= tiredDelay)
                    {
                        if(transform.position.x < gameStartPosInMainGame)
                        {
                            if(!SkillStopEvent())
                            {
                                transform.position += Vector3.right * tiredMovespeed * Time.deltaTime;
                            }
                        }
                        else
                        {
                            //tired moveside Exit               
                            tiredCount = 0;
                            isTiredState = false;
                            // tiredDelay and tiredMovespeed double as the revert delay and speed
                            // here.
                            SetRevertStartPos(tiredDelay, tiredMovespeed, true);
                        }
                    }
                }
            }
        }
    }

    bool SkillStopEvent()
    {
        // Called every frame of a walk: stops the animator while a super attack runs and plays it
        // otherwise.
        if(UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            GETAnimator.Stop();
            return true;
        }
        GETAnimator.Play();
        return false;
    }

    bool TiredStateCheck()
    {
        if(tiredCount >= TIRED_MAX_COUNT && isTiredState)
        {
            return true;
        }
        return false;
    }

    protected override void ReceiveSuperAttackBegin()
    {
        // While tired, the base super-attack handling is skipped; active poison arrows are hidden
        // in every case.
        if(!TiredStateCheck())
        {
            base.ReceiveSuperAttackBegin();
        }

        for(int i = 0; i < poisonArrowList.Count; i++)
        {
            if(poisonArrowList[i].activeSelf)
            {
                poisonArrowList[i].SetActive(false);
            }
        }
    }

    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        // Uses the same tired guard as the begin handler.
        if(!TiredStateCheck())
        {
            base.ReceiveSuperAttackEnd(isStopSkill);
        }
    }
}

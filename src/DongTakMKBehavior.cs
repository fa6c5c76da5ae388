/*
 * Drives a final-boss character on top of BossBehavior: a scripted intro, a weighted random attack
 * table, and five attack patterns that each end by calling SetRevertStartPos. The intro is a chain
 * of delayed callbacks: eyes animation, silhouette fade, an off-screen slide and a scaled
 * reappearance. Its tween steps are told apart inside one shared tween-finished callback by the
 * isHideStateInCamera, isMovePattern and isCameraInPosTweenComplete flags. Between attacks two
 * coroutines ping-pong the boss between x bounds; the stand-move and rocket-punch patterns stop
 * them, and RevertComplete restarts them. Pooled rocket fists and the big fist are shared across
 * patterns and are paused, tinted and reset by the super-attack hooks.
 */
using UnityEngine;
using ServerEnums = LANVAREX;
using CharacterStates = LANVAREX.CharacterState;
using CharacterActioins = LANVAREX.CharacterAction;
using LayerNumber = LANVAREX.LayerNumber;
using System.Collections; 
using System.Collections.Generic;

public class DongTakMKBehavior : BossBehavior
{
    private const string DONG_TAK_MK_BLACK = "DongTakMK_Black";
    private const string DONG_TAK_MK_EYES = "DongTakMK_Eyes";
    
    private const string DONG_TAK_MK_BIF_FIST = "DongTakMK_BigFist";

    /// <summary>
    /// These strings are used with StartCoroutine, StopCoroutine, Invoke and CancelInvoke, which
    /// look methods up by name, so each must match its method name exactly; renaming a method needs
    /// the constant renamed too. StopCoroutine by name only stops coroutines that were started by
    /// name, which is why coroutines here are always started with these strings.
    /// </summary>
    private const string WAIT_TIME_AFTER_EVETN = "WaitTimeAfterEvent";

    private const string BLACK_SILHOUETTE_EVENT_COMPLETE = "BlackSilhouetteEventComplete";

    private const string HIDE_AFTER_SHOW_DELAY = "HideAfterShowDelay";

    private const string RIGHT_STAND_MOVE = "RightStandMove";

    private const string LEFT_STAND_MOVE = "LeftStandMove";

    private const string BITBALL_ATTACK = "BitBallAttack";
    
    private const string BITBALL_SUMMON_POS = "SummonPos";

    private const string EXPLOSION_EVENT = "ExplosionEvent";

    private const string CREATE_FINDER = "CreateFinder";

    private const string FIST_ON = "On";

    private const string FIST_OFF = "Off";

    /// <summary>
    /// Uniform sprite scale applied once the boss reappears after the off-screen part of the intro.
    /// </summary>
    private const float SCALE_IN_SCENE = 2.5f;
    
    /// <summary>
    /// Caps both the bit balls summoned per pattern run and the pooled bit balls kept in
    /// bitBallList; it also bounds the index into bitBallMovePathsList.
    /// </summary>
    private const int BIT_BALL_SUMMON_MAX_COUNT = 3;


    [Header("[DongTakMK Attack Pattern]")]
    public int summonNPCPercentage;
    public int flindersAttackPercentage;
    public int laserAttackPercentage;
    public int standMovePercentage;
    public int rocketPunchPercentage;

    [Header("[DongTakMK Event Settings]")]
    public int explosionCounter = 10;

    [Header("[DongTakMK Delay Settings]")]
    public float hideAfterShowDelayInScene = 2f;
    public float bigFistAttackDelay;
    public float lazerAttackDelay;
    public float explosionBetweenTime = 0.1f;
    public float bitBallSummonTime = 1f;

    [Header("[DongTakMK Position Settings]")]
    public float SetXPosInScene;
    public float SetYPosInScene;
    public float tweenMoveSpeed;
    public float hideAfterShowXPos;
    /// <summary>
    /// These start as offsets; TweenPositionComplete converts both into absolute world x bounds
    /// around the boss's settled position. With x = 5 and the default 0.3, they become 4.7 and 5.3.
    /// </summary>
    public float mkDongTakleftMoveRange = 0.3f;
    public float mkDongTakrightMoveRange = 0.3f;

    [Header("[DongTakMK Move Settings]")]
    public float bitBallDelay;
    /// <summary>
    /// Number of rocket fist prefabs loaded in LateInit; one rocket punch run launches one fist per
    /// loaded entry.
    /// </summary>
    public int rocketMaxSummon;
    public float mkDongTakmoveBetweenWaitTime = 0.2f;
    public float mkDongTakmoveSpeed = 5f;
    public float rocketPunchBetweenWaitTime = 2f;
    public float rocketMoveSpeed = 6f;
    public float flindersSummonDelay;
    public float setStandPatternXPos;
    public float setStandPatternMoveCompleteWaitTime;
    public float setStandPatternMoveSpeed;
    public float setStandPatternRevertSpeed;

    private tk2dSpriteAttachPoint attachPoint;
    private tk2dSpriteAnimator eyesAnimator;
    private TweenPosition mkDongTakTweenPosition;
    private tk2dSprite blackSilhouette;

    private List<GameObject> rocketFistList = new List<GameObject>();
    private List<GameObject> bitBallList = new List<GameObject>();
    private List<iTweenPath> bitBallMovePathsList = new List<iTweenPath>();

    private System.Action eventAction;
    private GameObject dongTakBigFist;
    private tk2dSpriteAnimator dongTakBigFistAnimator;

    private GameObject lazer;
    private GameObject rocketPunchOutLiner;

    private Vector3 bitBallShowPos;

    /// <summary>
    /// Marks that the off-screen slide of the intro is in flight, so its tween completion takes the
    /// reappear branch.
    /// </summary>
    private bool isHideStateInCamera;
    /// <summary>
    /// True while the stand-move pattern's tween runs; it stops the ping-pong coroutines and routes
    /// the tween completion to MoveAfterWait.
    /// </summary>
    private bool isMovePattern;
    /// <summary>
    /// Player y captured at the intro's reappearance and reused as the row height for every laser
    /// explosion.
    /// </summary>
    private float playerYPos;

    /// <summary>
    /// Counts bit balls sent in the current summon pattern and selects which iTweenPath supplies
    /// the next ball's target offset.
    /// </summary>
    private int bitBallMoveCounter;
    /// <summary>
    /// Index of the next finder to spawn; reset to 0 once every summon point has been used.
    /// </summary>
    private int finderCreateCount;
    private int rocketFistCurrentCount;
    /// <summary>
    /// True during a super attack; Update then stops moving rocket fists so they freeze in place.
    /// </summary>
    private bool isSkillDamageState;
    /// <summary>
    /// Set once the boss settles in its in-game position, so later plain tween completions do
    /// nothing.
    /// </summary>
    private bool isCameraInPosTweenComplete;

    /// <summary>
    /// Per-finder spawn delays indexed by finderCreateCount; it grows by one entry whenever there
    /// are more summon points than delays.
    /// </summary>
    private List<float> finderCreateTimeList = new List<float>();

    [Header("[BitBall Regen Settings]")]
    public LaserAttackerBitBallBehavior bitBallLaserAttacker;
    public HealerBitBallBehavior bitBallHealer;
    public float bitBallLaserAttackerRegenTime = 20f;
    public float bitBallLaserAttackerFirstRegenTime = 1f;
    public float bitBallHealerRegenTime = 20f;
    public float bitBallHealerFirstRegenTime = 1f;
    /// <summary>
    /// Ensures BitBallManagerStart runs once, even though BossGameStartAction runs again after
    /// every super attack ends.
    /// </summary>
    private bool isOnlyOnceInitBitBall;

    /// <summary>
    /// Routes the tween's finish to TweenPositionComplete on this object and leaves it disabled
    /// until NGUIHelper.SetTweenPosition starts it.
    /// </summary>
    private void TweenPositionInit()
    {
        mkDongTakTweenPosition.ignoreTimeScale = false;
        mkDongTakTweenPosition.eventReceiver = this.gameObject;
        mkDongTakTweenPosition.callWhenFinished = "TweenPositionComplete";
        mkDongTakTweenPosition.enabled = false;
    }

    /// <summary>
    /// Looks up child parts and iTweenPath components, parks the boss at (20, 2.25), and preloads
    /// pooled rocket fists and the punch outliner as inactive objects.
    /// </summary>
    protected override void LateInit()
    {
        base.LateInit();

        attachPoint = GetComponent<tk2dSpriteAttachPoint>();

        if (mkDongTakTweenPosition != null)
        {
            TweenPositionInit();
        }
        else
        {
            mkDongTakTweenPosition = gameObject.AddComponent<TweenPosition>();
            TweenPositionInit();

        }

        // The paths are kept in GetComponents order. Index 0, 1 and 2 feed the first, second and
        // third bit ball, so at least three paths with two or more nodes each are needed.
        bitBallMovePathsList.Clear();
        iTweenPath[] tPath = GetComponents<iTweenPath>();
        for (int i = 0; i < tPath.Length; i++)
        {
            bitBallMovePathsList.Add(tPath[i]);
        }

        // 게임 시나리오로 인해 컴포넌트에서 가져옴
        if (blackSilhouette == null)
        {
            blackSilhouette = transform.FindChild(DONG_TAK_MK_BLACK).GetComponent<tk2dSprite>();
        }
        if (eyesAnimator == null)
        {
            eyesAnimator = transform.FindChild(DONG_TAK_MK_EYES).GetComponent<tk2dSpriteAnimator>();
        }
        eyesAnimator.gameObject.SetActive(false);
        dongTakBigFist = transform.FindChild(DONG_TAK_MK_BIF_FIST).gameObject;
        dongTakBigFistAnimator = dongTakBigFist.GetComponent<tk2dSpriteAnimator>();
        dongTakBigFist.SetActive(false);

        transform.position = Vector3.right * 20f + Vector3.up * 2.25f;

        // Failed loads are skipped, so the list can end up shorter than rocketMaxSummon.
        for (int i = 0; i < rocketMaxSummon; i++)
        {
            GameObject rocketFist = UnitySingleton<ResourceManager>.instance.LoadPrefap(ServerEnums.TK2DResourcesPath.NpcStageFinalBossEffectPath + "DongTakMK_RocketFist");
            if (rocketFist)
            {
                rocketFistList.Add(rocketFist);
                rocketFistList[i].SetActive(false);
            }
        }

        if (rocketPunchOutLiner == null)
        {
            rocketPunchOutLiner = UnitySingleton<ResourceManager>.instance.LoadPrefap(ServerEnums.TK2DResourcesPath.PublicCommonEffectPath + "Public_DongTakMKRocketPunchOutLiner");
            rocketPunchOutLiner.SetActive(false);
        }
    }

    protected override void InitFsm()
    {
        base.InitFsm();

        // Each state is added as a component on this object and registered together with its
        // matching action, in the same order, through RegisterState.
        FSM.AddState(CharacterStates.STATE_DONGTAKMK_BIGFISTATTACK, RootCharacterState(gameObject.AddComponent<DongTakMKBigFistAttackState>()));
        FSM.AddState(CharacterStates.STATE_DONGTAKMK_LAZER, RootCharacterState(gameObject.AddComponent<DongTakMKLazerAttackState>()));
        FSM.AddState(CharacterStates.STATE_DONGTAKMK_ROCKETATTACK, RootCharacterState(gameObject.AddComponent<DongTakMKRocketAttackState>()));
        FSM.AddState(CharacterStates.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<DongTakMKDieState>()));

        playerStates.Add(CharacterStates.STATE_DONGTAKMK_BIGFISTATTACK);
        playerStates.Add(CharacterStates.STATE_DONGTAKMK_LAZER);
        playerStates.Add(CharacterStates.STATE_DONGTAKMK_ROCKETATTACK);
        playerStates.Add(CharacterStates.STATE_BOSS_DIE);
        playerActions.Add(CharacterActioins.ACTION_DONGTAKMK_BIGFISTATTACK);
        playerActions.Add(CharacterActioins.ACTION_DONGTAKMK_LAZER);
        playerActions.Add(CharacterActioins.ACTION_DONGTAKMK_ROCKETATTACK);
        playerActions.Add(CharacterActioins.ACTION_BOSS_DIE);

        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    /// <summary>
    /// Waits, then runs whatever eventAction holds at that moment. Callers start this before
    /// assigning eventAction, which works because the field is only read after the delay.
    /// </summary>
    IEnumerator WaitTimeAfterEvent(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (eventAction != null)
            eventAction();
    }

    #region != Boss Appeared In Event
    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();

        // Player and NPC bodies stop colliding for the whole fight; DieEventStart restores the
        // collision.
        Physics2D.IgnoreLayerCollision(LayerNumber.PCBodyLayer, LayerNumber.NPCBodyLayer, true);

        // Step one of the intro chain: after 2 seconds EyesEvent runs, its animation end waits 1
        // second, and then BlackSilhouetteEvent runs.
        StartCoroutine(WAIT_TIME_AFTER_EVETN, 2f);
        eventAction = EyesEvent;
    }

    void EyesEvent()
    {
        eyesAnimator.gameObject.SetActive(true);
        UnitySingleton<AudioManager>.instance.PlaySound("DongTackMKEyes");
        eyesAnimator.Play();
        eyesAnimator.AnimationCompleted = EyesEventComplete;
    }

    void EyesEventComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        StartCoroutine(WAIT_TIME_AFTER_EVETN, 1f);
        eventAction = BlackSilhouetteEvent;
    }

    /// <summary>
    /// Fades the silhouette sprite and names BlackSilhouetteEventComplete as the method to call by
    /// name when the fade ends.
    /// </summary>
    void BlackSilhouetteEvent()
    {
        GETColor = Color.white;
        TK2DHelper.SpriteSubAlpha(blackSilhouette, 2, BLACK_SILHOUETTE_EVENT_COMPLETE, true);
    }

    void BlackSilhouetteEventComplete()
    {
        // Cancels any further pending by-name calls before the silhouette object is destroyed.
        CancelInvoke(BLACK_SILHOUETTE_EVENT_COMPLETE);
        Destroy(blackSilhouette.gameObject);
        eyesSmoothDestroy();

    }

    /// <summary>
    /// Destroys the eyes, reverts the boss action, and starts the intro slide with the camera
    /// shaking and intro sound looping. The target moves right by the camera's horizontal line
    /// length plus 2 units at the same y; for example, x 20 with length 10 gives 32.
    /// </summary>
    void eyesSmoothDestroy()
    {
        Destroy(eyesAnimator.gameObject);

        Action(ServerEnums.CharacterAction.ACTION_BOSS_REVERT, null);

        var lineLengthX = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETLineLengthForResolution(ServerEnums.CameraResolutionDir.Dir_X);
        Vector3 mkPos = transform.position;
        Vector3 mkFinalPos = Vector3.right * (transform.position.x + lineLengthX + 2f) + Vector3.up * transform.position.y;
        // Set before the tween starts so this tween's completion takes the reappear branch in
        // TweenPositionComplete.
        isHideStateInCamera = true;

        UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStart(ServerEnums.CameraShakeType.Vertical, true);
        UnitySingleton<AudioManager>.instance.PlaySound("DongTackMKIntroScene", true);
        NGUIHelper.SetTweenPosition(mkDongTakTweenPosition, mkPos, mkFinalPos, tweenMoveSpeed);
    }

    /// <summary>
    /// One callback serves every tween on mkDongTakTweenPosition, so the branch order matters. The
    /// stand-move pattern is checked first, then the intro slide, then the final settle, which
    /// happens once. Any later completion with all flags clear does nothing.
    /// </summary>
    void TweenPositionComplete()
    {
        if (isMovePattern)
        {
            MoveAfterWait();
        }
        else if (isHideStateInCamera)
        {
            isHideStateInCamera = false;
            
            playerYPos = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position.y;

            GETAnimator.Sprite.scale = Vector3.one * SCALE_IN_SCENE;
            // Starts the second intro tween; its completion lands in the last branch below.
            StartCoroutine(HIDE_AFTER_SHOW_DELAY);
        }
        else if(!isCameraInPosTweenComplete)
        {
            isCameraInPosTweenComplete = true;

            UnitySingleton<AudioManager>.instance.StopSound("DongTackMKIntroScene");
            UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStop(0.01f);
            FinalBossPanelEvent();
            // Records the settled x, which DieAfterRevertBaseMove moves back toward, and turns the
            // move offsets into absolute bounds around it.
            gameStartPosInMainGame = transform.position.x;
            mkDongTakleftMoveRange = transform.position.x - mkDongTakleftMoveRange;
            mkDongTakrightMoveRange = transform.position.x + mkDongTakrightMoveRange;
        }
    }

    /// <summary>
    /// After the delay, slides the scaled boss from its current x to hideAfterShowXPos at the
    /// camera's final y. The y is pinned to the camera so the boss lines up with the view rather
    /// than with its old height.
    /// </summary>
    IEnumerator HideAfterShowDelay()
    {
        yield return new WaitForSeconds(hideAfterShowDelayInScene);

        float fixedYPos = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos.y;
        Vector3 beginPos = Vector3.right * transform.position.x + Vector3.up * fixedYPos;
        Vector3 mkFinalPos = Vector3.right * hideAfterShowXPos + Vector3.up * fixedYPos;

        NGUIHelper.SetTweenPosition(mkDongTakTweenPosition, beginPos, mkFinalPos, tweenMoveSpeed);
        StopCoroutine(HIDE_AFTER_SHOW_DELAY);
    }
    #endregion

    protected override void BossGameStartAction()
    {
        base.BossGameStartAction();

        // Bit ball regeneration only starts on the last chapter, and only once per boss instance.
        if (UnitySingleton<DataManager>.instance.Chapter == ServerEnums.Common.MaxChapter && !isOnlyOnceInitBitBall)
        {
            isOnlyOnceInitBitBall = true;

            UnitySingleton<BitBallManager>.instance.BitBallManagerStart(false, transform, bitBallLaserAttacker, bitBallHealer,
                bitBallLaserAttackerFirstRegenTime, bitBallHealerFirstRegenTime,
                bitBallLaserAttackerRegenTime, bitBallHealerRegenTime);
        }

        // Resumes the idle ping-pong. This method also runs at the end of each super attack, which
        // is how movement restarts.
        LeftBetweenRightMove();
    }

    /// <summary>
    /// Tints every pooled rocket fist that has an animator, whether active or not, but tints the
    /// big fist only while it is shown.
    /// </summary>
    protected override void receiveSuperAttack(Color changeColor)
    {
        if (rocketFistList != null && rocketFistList.Count > 0)
        {
            for (int i = 0; i < rocketFistList.Count; i++)
            {
                if (rocketFistList[i] != null)
                {
                    if (rocketFistList[i].GetComponent<tk2dSpriteAnimator>() != null)
                    {
                        rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Sprite.color = changeColor;
                    }
                }
            }
        }

        if (dongTakBigFist != null)
        {
            if (dongTakBigFist.activeSelf)
            {
                dongTakBigFistAnimator.Sprite.color = changeColor;
            }
        }
    }

    void DeactiveRocketPunchOutLiner()
    {
        if (rocketPunchOutLiner != null)
        {
            rocketPunchOutLiner.SetActive(false);
        }
    }

    /// <summary>
    /// Freezes bit ball tweens and fist animations, hides the punch outliner, and sets
    /// isSkillDamageState so Update stops moving fists. The base call comes last.
    /// </summary>
    protected override void ReceiveSuperAttackBegin()
    {
        if (UnitySingleton<BitBallManager>.instance.GETRedBitBall != null)
        {
            UnitySingleton<BitBallManager>.instance.GETRedBitBall.SetTweenPosition(false);
        }
        if (UnitySingleton<BitBallManager>.instance.GETGreenBitBall != null)
        {
            UnitySingleton<BitBallManager>.instance.GETGreenBitBall.SetTweenPosition(false);
        }
        DeactiveRocketPunchOutLiner();
        isSkillDamageState = true;
        // Cleared so a running stand-move tween's completion no longer calls MoveAfterWait.
        isMovePattern = false;

        if (rocketFistList != null && rocketFistList.Count > 0)
        {
            for (int i = 0; i < rocketFistList.Count; i++)
            {
                if (rocketFistList[i] != null)
                {
                    if (rocketFistList[i].GetComponent<tk2dSpriteAnimator>() != null)
                    {
                        rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Pause();
                    }
                }
            }
        }

        if (dongTakBigFist != null)
        {
            if (dongTakBigFist.activeSelf)
            {
                dongTakBigFistAnimator.Pause();
            }
        }

        base.ReceiveSuperAttackBegin();
    }

    /// <summary>
    /// Undoes ReceiveSuperAttackBegin: restores colors, resumes and then hides every fist, and
    /// resets the rocket count so the next rocket punch starts from the first fist. It then calls
    /// BossGameStartAction, which restarts idle movement.
    /// </summary>
    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        if (UnitySingleton<BitBallManager>.instance.GETRedBitBall != null)
        {
            UnitySingleton<BitBallManager>.instance.GETRedBitBall.SetTweenPosition(true);
        }
        if (UnitySingleton<BitBallManager>.instance.GETGreenBitBall != null)
        {
            UnitySingleton<BitBallManager>.instance.GETGreenBitBall.SetTweenPosition(true);
        }
        DeactiveRocketPunchOutLiner();
        isSkillDamageState = false;
        rocketFistCurrentCount = 0;
        if (rocketFistList != null && rocketFistList.Count > 0)
        {
            for (int i = 0; i < rocketFistList.Count; i++)
            {
                if (rocketFistList[i] != null)
                {
                    if (rocketFistList[i].GetComponent<tk2dSpriteAnimator>() != null)
                    {
                        rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Sprite.color = Color.white;
                        rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Resume();
                        rocketFistList[i].SetActive(false);
                    }
                }
            }
        }

        if (dongTakBigFist != null)
        {
            if (dongTakBigFist.activeSelf)
            {
                dongTakBigFistAnimator.Sprite.color = Color.white;
                dongTakBigFistAnimator.Resume();
                dongTakBigFist.SetActive(false);
            }
        }

        base.ReceiveSuperAttackEnd(isStopSkill);
        BossGameStartAction();
    }

    /// <summary>
    /// Chooses the first leg by comparing x with the right bound. Either coroutine hands off to the
    /// other at its bound, so exactly one leg runs at a time until a pattern or RevertComplete
    /// stops it.
    /// </summary>
    void LeftBetweenRightMove()
    {
        if (transform.position.x < mkDongTakrightMoveRange)
        {
            StartCoroutine(RIGHT_STAND_MOVE);
        }
        else
        {
            StartCoroutine(LEFT_STAND_MOVE);
        }
    }

    /// <summary>
    /// Moves right at mkDongTakmoveSpeed units per second, one frame at a time, and ends without
    /// handing off if the stand-move pattern takes over.
    /// </summary>
    IEnumerator RightStandMove()
    {
        while (transform.position.x < mkDongTakrightMoveRange)
        {
            if(!MovePatternPlayConfirm())
            {
                transform.position += Vector3.right * mkDongTakmoveSpeed * Time.deltaTime;
                yield return null;
            }
            else
            {
                yield break;
            }
        }

        StartCoroutine(LEFT_STAND_MOVE);
    }

    /// <summary>
    /// Mirror of RightStandMove: moves left until at or past the left bound, then starts
    /// RightStandMove.
    /// </summary>
    IEnumerator LeftStandMove()
    {
        while (transform.position.x > mkDongTakleftMoveRange)
        {
            if (!MovePatternPlayConfirm())
            {
                transform.position -= Vector3.right * mkDongTakmoveSpeed * Time.deltaTime;
                yield return null;
            }
            else
            {
                yield break;
            }
        }

        StartCoroutine(RIGHT_STAND_MOVE);
    }

    bool MovePatternPlayConfirm()
    {
        if (isMovePattern)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds a weighted table of pattern codes: 0 laser, 1 bit ball summon, 2 big fist, 3 stand
    /// move, 4 rocket punch. For example, laser 2 and summon 1 adds 0, 0, 1. The result of
    /// PatternTableMixed is appended after these entries.
    /// </summary>
    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();

        for (int i = 0; i < laserAttackPercentage; i++)
        {
            GETPatternList.Add(0);
        }

        for (int i = 0; i < summonNPCPercentage; i++)
        {
            GETPatternList.Add(1);
        }

        for (int i = 0; i < flindersAttackPercentage; i++)
        {
            GETPatternList.Add(2);
        }

        for (int i = 0; i < standMovePercentage; i++)
        {
            GETPatternList.Add(3);
        }

        for (int i = 0; i < rocketPunchPercentage; i++)
        {
            GETPatternList.Add(4);
        }

        GETPatternList.AddRange(PatternTableMixed(GETPatternList, 5));
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        // Cases 3 and 4 leave GETCurrentBossAttackIndex unchanged; any code outside 0 to 4 falls
        // back to the laser.
        switch (GETPatternList[patternCounter])
        {
            case 0:
                GETCurrentBossAttackIndex = 2;

                LazerAttack();

                break;

            case 1:
                GETCurrentBossAttackIndex = 0;
                // BitBallAttack fires every bitBallSummonTime seconds. It sends three balls and
                // ends the pattern on the fourth tick.
                InvokeRepeating(BITBALL_ATTACK, bitBallSummonTime, bitBallSummonTime);
                break;

            case 2:
                GETCurrentBossAttackIndex = 1;

                BigFistAttack();
                break;

            case 3:
                // The idle coroutines are stopped before the stand-move tween starts, so they
                // cannot move the boss during that tween.
                StopCoroutine(LEFT_STAND_MOVE);
                StopCoroutine(RIGHT_STAND_MOVE);
                isMovePattern = true;
                MoveDongTakMK();
                break;

            case 4:
                RocketPunchAttack();
                break;

            default:
                GETCurrentBossAttackIndex = 2;

                LazerAttack();
                break;
        }
    }

    protected override void PlaySoundFromDamagedRoutine()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakMKDamage");
        base.PlaySoundFromDamagedRoutine();
    }

    #region != BigFist Attack
    void PlaySummon()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakMKVoice01");

        if (GETCurrentState != CharacterStates.STATE_BOSS_SUMMON)
        {
            Action(ServerEnums.CharacterAction.ACTION_BOSS_SUMMON);
        }
    }

    /// <summary>
    /// Called repeatedly by InvokeRepeating. Each call sends one ball from the SummonPos attach
    /// point, and the call after the third ball cancels the repetition and reverts. Balls are
    /// pooled up to three in bitBallList and reused when inactive. If all three are active, a new
    /// ball is spawned but not added to the pool.
    /// </summary>
    void BitBallAttack()
    {
        if (bitBallMoveCounter >= BIT_BALL_SUMMON_MAX_COUNT)
        {
            bitBallMoveCounter = 0;
            CancelInvoke(BITBALL_ATTACK);
            SetRevertStartPos(bitBallDelay, 1f, false);
            return;
        }

        PlaySummon();
        // If no attach point is named SummonPos, the position from the previous summon is reused.
        for (int i = 0, pointCount = attachPoint.attachPoints.Count; i < pointCount; i++)
        {
            if (attachPoint.attachPoints[i].name == BITBALL_SUMMON_POS)
            {
                bitBallShowPos = attachPoint.attachPoints[i].position;
                break;
            }
        }

        GameObject bitBall = null;
        EffectDamageBase bitBallEffect = null;
        int bitBallDamage = GETStatInfo.GETAttackDamage();

        if (bitBallList != null && bitBallList.Count < BIT_BALL_SUMMON_MAX_COUNT)
        {
            bitBallEffect = UnitySingleton<EffectManager>.instance.ShowDamageEffect("DongTakMK_BitBall", bitBallShowPos);
            bitBallEffect.SetDamage(bitBallDamage, true);
            bitBall = bitBallEffect.gameObject;
            
            bitBallList.Add(bitBall);
            BitBallTweenEventSend(bitBall);
        }
        else
        {
            for (int i = 0, bitBallCount = bitBallList.Count; i < bitBallCount; i++)
            {
                if (!bitBallList[i].activeSelf)
                {
                    bitBall = bitBallList[i];
                    bitBall.SetActive(true);
                    bitBall.transform.position = bitBallShowPos;
                    BitBallTweenEventSend(bitBall);
                    return;
                }
            }

            bitBallEffect = UnitySingleton<EffectManager>.instance.ShowDamageEffect("DongTakMK_BitBall", bitBallShowPos);
            bitBallEffect.SetDamage(bitBallDamage, true);
            bitBall = bitBallEffect.gameObject;
            
            BitBallTweenEventSend(bitBall);
        }
    }

    /// <summary>
    /// The ball's target is the second node of the path picked by bitBallMoveCounter, added as an
    /// offset to the summon position. The counter only advances when a ball was actually sent.
    /// </summary>
    void BitBallTweenEventSend(GameObject bitBall)
    {
        if (bitBall)
        {
            int bitBallDamage = GETStatInfo.GETAttackDamage();
            BitBallBehavior bitBallBehavior = bitBall.GetComponent<BitBallBehavior>();
            bitBallBehavior.BitBallMoveEvent(this, bitBallShowPos, bitBallMovePathsList[bitBallMoveCounter].nodes[1] + bitBallShowPos, bitBallDamage);

            bitBallMoveCounter++;
        }
    }


    void PlayLazer()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakMKVoice01");
        UnitySingleton<AudioManager>.instance.PlaySound("DongTackMKLaser");

        Action(ServerEnums.CharacterAction.ACTION_DONGTAKMK_LAZER);
    }

    /// <summary>
    /// The laser effect is parented to the boss at the local origin. Its animation end triggers
    /// LaserAttackComplete, which returns it to the pool and starts the explosion row.
    /// </summary>
    void LazerAttack()
    {
        PlayLazer();
        lazer = UnitySingleton<EffectManager>.instance.ShowEffect("DongTakMK_Lazer", Vector3.zero, null, LaserAttackComplete);
        NGUITools.NotInstantiateAddChild(gameObject, lazer, Vector3.zero);
    }

    void LaserAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        ResourceManager.HidePoolItem(lazer);
        StartCoroutine(EXPLOSION_EVENT);
    }

    /// <summary>
    /// Walks damaging explosions from right to left across the camera width at the stored player y,
    /// running explosionCounter + 1 times. With length 10 and counter 10 the step is 1, and the
    /// explosions land at x 9, 8, and so on down to -1.
    /// </summary>
    IEnumerator ExplosionEvent()
    {
        float cameraInXLength = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETLineLengthForResolution(ServerEnums.CameraResolutionDir.Dir_X);
        float resultXPos = cameraInXLength / explosionCounter;
        int maxCount = default(int);

        while (maxCount <= explosionCounter)
        {
            int lazerDamage = GETStatInfo.GETAttackDamage();
            
            EffectDamageBase explosion = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", Vector3.zero);
            explosion.SetDamage(lazerDamage, true);
            tk2dSprite exlposionSprite = explosion.GetComponent<tk2dSprite>();

            if (exlposionSprite)
            {
                // Draws each explosion one sorting order above the player's weapon sprite.
                exlposionSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
            }

            cameraInXLength -= resultXPos;
            explosion.transform.position = Vector3.right * cameraInXLength + (Vector3.up * playerYPos);
            
            maxCount++;
            yield return new WaitForSeconds(explosionBetweenTime);
        }

        // SetRevertStartPos is only called after the last explosion, so the pattern lasts about
        // (explosionCounter + 1) × explosionBetweenTime seconds.
        SetRevertStartPos(lazerAttackDelay, 1f, false);
    }

    void PlayBigFistAttack()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakMKVoice02");

        Action(ServerEnums.CharacterAction.ACTION_DONGTAKMK_BIGFISTATTACK, BigFistComplete, FistShowTrigger);
    }

    void BigFistAttack()
    {
        PlayBigFistAttack();
    }

    void BigFistComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        SetRevertStartPos(bigFistAttackDelay, 0f, false);
    }

    /// <summary>
    /// Handles frame events of the big fist attack clip. "On" shows the fist and plays its clip,
    /// "Off" hides it, and "CreateFinder" resets the spawn delays to three entries and starts
    /// spawning finders.
    /// </summary>
    void FistShowTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (arg2.frames[arg3].eventInfo == FIST_ON)
        {
            UnitySingleton<AudioManager>.instance.PlaySound("BlueDragonFireBoom");
            PlayBossCameraShake(ServerEnums.CameraShakeType.Vertical);
            dongTakBigFist.SetActive(true);
            // The rocket punch assigns its own handlers to this same animator, so they are cleared
            // here to stop them firing during the big fist clip.
            dongTakBigFistAnimator.AnimationEventTriggered = null;
            dongTakBigFistAnimator.AnimationCompleted = null;
            dongTakBigFistAnimator.PlayFromFrame(DONG_TAK_MK_BIF_FIST, 0);
        }
        else if (arg2.frames[arg3].eventInfo == FIST_OFF)
        {
            dongTakBigFist.SetActive(false);
        }
        else if (arg2.frames[arg3].eventInfo == CREATE_FINDER)
        {
            Transform summonGroup = GETSummonNPC(true);

            if (finderCreateTimeList == null)
            {
                finderCreateTimeList = new List<float>();
            }
            finderCreateTimeList.Clear();
            finderCreateTimeList.Add(flindersSummonDelay);
            finderCreateTimeList.Add(flindersSummonDelay);
            finderCreateTimeList.Add(flindersSummonDelay);
            StartCoroutine(CREATE_FINDER, summonGroup);
        }
    }

    /// <summary>
    /// Spawns one finder per child of summonGroup, each after its delay, by starting itself again
    /// after each spawn. When every child has been used, the count resets to 0 and the chain stops.
    /// With four children, the fourth delay is appended on the fourth pass.
    /// </summary>
    IEnumerator CreateFinder(Transform summonGroup)
    {
        if (finderCreateCount == summonGroup.childCount)
        {
            finderCreateCount = 0;
            StopCoroutine(CREATE_FINDER);
            yield break;
        }

        if (finderCreateCount == finderCreateTimeList.Count)
        {
            finderCreateTimeList.Add(flindersSummonDelay);
        }

        yield return new WaitForSeconds(finderCreateTimeList[finderCreateCount]);

        // 캐릭터가 죽었을때 FInder 이동 막기
        bool isMove = false;
        PCBehavior pcBehavior = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
        PCStatInfo pcStatInfo = UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo;
        if(pcBehavior && pcStatInfo)
        {
            if(pcStatInfo.GetHealth <= 0)
            {
                isMove = false;
            }
            else
            {
                isMove = true;
            }
        }
        else
        {
            isMove = true;
        }

        // Finders are placed at each summon point in child order. isMove is false only when the
        // player and stat info exist and the player's health is at or below 0.
        GameObject finderDust = UnitySingleton<EffectManager>.instance.ShowEffect("DongTakMK_FinderDust", summonGroup.GetChild(finderCreateCount).position, 1f, isMove);
        if (finderDust.GetComponent<FinderBehavior>() == null)
        {
            finderDust.AddComponent<FinderBehavior>().InitFinderInfo();
        }
        else
        {
            finderDust.GetComponent<FinderBehavior>().InitFinderInfo();
        }

        finderCreateCount++;
        StartCoroutine(CREATE_FINDER, summonGroup);
    }
    /// <summary>
    /// Opens the boss to damage and tweens it to setStandPatternXPos at its current y. Because
    /// isMovePattern is already set, the tween's completion goes to MoveAfterWait.
    /// </summary>
    void MoveDongTakMK()
    {
        isBossDamagePossibleState = true;
        Vector3 pos = Vector3.right * setStandPatternXPos + Vector3.up * transform.position.y;
        NGUIHelper.SetTweenPosition(mkDongTakTweenPosition, transform.position, pos, setStandPatternMoveSpeed);
    }

    /// <summary>
    /// Clears the pattern flag before reverting, so later tween completions fall through and the
    /// idle loop can resume.
    /// </summary>
    void MoveAfterWait()
    {
        isMovePattern = false;
        SetRevertStartPos(setStandPatternMoveCompleteWaitTime, setStandPatternRevertSpeed, true);
    }

    /// <summary>
    /// Resets the fist index and stops idle movement. RocketPunchAttackTrigger then reacts to frame
    /// events of the boss's rocket attack clip.
    /// </summary>
    void RocketPunchAttack()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("DongTakMKVoice02");

        rocketFistCurrentCount = 0;

        StopCoroutine(RIGHT_STAND_MOVE);
        StopCoroutine(LEFT_STAND_MOVE);
        Action(ServerEnums.CharacterAction.ACTION_DONGTAKMK_ROCKETATTACK, null, RocketPunchAttackTrigger);
    }

    /// <summary>
    /// Runs on any frame event of that clip without checking its event info. It shows the big fist
    /// and plays the ready clip with the rocket handlers attached.
    /// </summary>
    void RocketPunchAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        dongTakBigFist.SetActive(true);
        dongTakBigFistAnimator.PlayFromFrame("DongTakMK_RocketPunchReady", 0);
        dongTakBigFistAnimator.AnimationEventTriggered = RocketPunchReadyTrigger;
        dongTakBigFistAnimator.AnimationCompleted = RocketPunchReadyComplete;
    }

    void RocketPunchReadyTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (arg2.frames[arg3].eventInfo == "CameraShake")
        {
            UnitySingleton<AudioManager>.instance.PlaySound("BlueDragonFireBoom");
            PlayBossCameraShake(ServerEnums.CameraShakeType.Vertical);
        }
        else if (arg2.frames[arg3].eventInfo == "RocketOn")
        {
            // Fists always launch from the fixed point (7, 2.6), and the outliner sits 1 unit to
            // its right and scales up over 0.4 seconds before hiding itself.
            Vector3 rocketLaunchPos = Vector3.right * 7f + Vector3.up * 2.6f;
            Vector3 outLinerPos = Vector3.right * (rocketLaunchPos.x + 1f) + Vector3.up * (rocketLaunchPos.y);
            if (rocketPunchOutLiner != null)
            {
                rocketPunchOutLiner.transform.position = outLinerPos;
                rocketPunchOutLiner.transform.localScale = Vector3.one;
                rocketPunchOutLiner.SetActive(true);
                TweenScale ts = rocketPunchOutLiner.GetComponent<TweenScale>();
                ts.eventReceiver = gameObject;
                ts.callWhenFinished = "RocketPunchOutLinerEndEvent";
                NGUIHelper.SetTweenScale(ts, ts.from, ts.to, 0.4f);
            }
            // Each "RocketOn" event uses the next pooled fist, which Update then moves left.
            rocketFistList[rocketFistCurrentCount].transform.position = rocketLaunchPos;
            rocketFistList[rocketFistCurrentCount].SetActive(true);
            UnitySingleton<AudioManager>.instance.PlaySound("YuPoFlying");
            rocketFistCurrentCount++;
        }
    }

    void RocketPunchOutLinerEndEvent()
    {
        DeactiveRocketPunchOutLiner();
    }

    /// <summary>
    /// Replays the ready clip while unlaunched fists remain. Once the index reaches the list size,
    /// it hides the big fist and reverts.
    /// </summary>
    void RocketPunchReadyComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (rocketFistCurrentCount < rocketFistList.Count)
        {
            StartCoroutine("rocketPunchBetweenWait");
        }
        else
        {
            dongTakBigFist.SetActive(false);
            SetRevertStartPos(bigFistAttackDelay, 0f, false);
        }
    }

    IEnumerator rocketPunchBetweenWait()
    {
        yield return new WaitForSeconds(rocketPunchBetweenWaitTime);
        // Replays from frame 2 rather than 0, so the repeats skip the clip's opening frames.
        dongTakBigFistAnimator.PlayFromFrame("DongTakMK_RocketPunchReady", 2);
        dongTakBigFistAnimator.AnimationEventTriggered = RocketPunchReadyTrigger;
        dongTakBigFistAnimator.AnimationCompleted = RocketPunchReadyComplete;
    }

    /// <summary>
    /// Moves every active rocket fist left at rocketMoveSpeed and deactivates any fist at or past x
    /// = -3. Movement pauses while dead or during a super attack.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (!DieConfirm() && rocketFistList != null)
        {
            if (rocketFistList.Count > 0 && !isSkillDamageState)
            {
                for (int i = 0; i < rocketFistList.Count; i++)
                {
                    if (rocketFistList[i].activeSelf)
                    {
                        if (rocketFistList[i].transform.position.x <= -3f)
                        {
                            rocketFistList[i].SetActive(false);
                        }
                        rocketFistList[i].transform.position += Vector3.left * rocketMoveSpeed * Time.deltaTime;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both idle coroutines are stopped before restarting, so only one ping-pong leg runs after a
    /// revert.
    /// </summary>
    protected override void RevertComplete()
    {
        StopCoroutine(LEFT_STAND_MOVE);
        StopCoroutine(RIGHT_STAND_MOVE);
        LeftBetweenRightMove();
        base.RevertComplete();
    }

    #endregion

    #region != Die Event

    /// <summary>
    /// Gives active rocket fists gravity scale 5 and turns their colliders, including a child named
    /// "GameObject", into triggers so they fall through the scene. It restores player and NPC
    /// collision, hides the big fist, flags the game clear, and runs the die coroutine.
    /// </summary>
    protected override void DieEventStart()
    {
        if (rocketFistList != null)
        {
            for (int i = 0; i < rocketFistList.Count; i++)
            {
                if (rocketFistList[i] != null)
                {
                    if (rocketFistList[i].activeSelf)
                    {
                        if (rocketFistList[i].GetComponent<Rigidbody2D>() == null)
                        {
                            rocketFistList[i].AddComponent<Rigidbody2D>().gravityScale = 5f;
                        }
                        else
                        {
                            rocketFistList[i].GetComponent<Rigidbody2D>().gravityScale = 5f;
                        }

                        if (rocketFistList[i].GetComponent<BoxCollider2D>() != null)
                        {
                            rocketFistList[i].GetComponent<BoxCollider2D>().isTrigger = true;
                        }

                        Transform childCollider = rocketFistList[i].transform.FindChild("GameObject");
                        if (childCollider != null && childCollider.GetComponent<BoxCollider2D>() != null)
                        {
                            childCollider.GetComponent<BoxCollider2D>().isTrigger = true;
                        }
                    }
                }
            }
        }

        Physics2D.IgnoreLayerCollision(LayerNumber.PCBodyLayer, LayerNumber.NPCBodyLayer, false);

        if (dongTakBigFist && dongTakBigFist.activeSelf)
        {
            dongTakBigFist.SetActive(false);
        }

        UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent = true;
        UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = false;

        base.DieEventStart();
        StartCoroutine("DieAfterRevertBaseMove");
    }

    /// <summary>
    /// Moves the boss right at 3 units per second until it reaches its settled x, then runs the
    /// base die event. The base color change and die event are called directly because the
    /// overrides below are empty.
    /// </summary>
    IEnumerator DieAfterRevertBaseMove()
    {
        UnitySingleton<MapManager>.instance.FinalBossAlphaEventEnd();
        base.BossDieChangeColor();
        if (transform.position.x < gameStartPosInMainGame)
        {
            while (transform.position.x < gameStartPosInMainGame)
            {
                transform.position += Vector3.right * 3f * Time.deltaTime;
                yield return null;
            }
        }
        base.DieEventPlay();
    }

    /// <summary>
    /// Empty, so any call through this virtual method does nothing; the base version only runs from
    /// DieAfterRevertBaseMove.
    /// </summary>
    protected override void BossDieChangeColor()
    {

    }

    /// <summary>
    /// Empty for the same reason; the base die event only runs once the boss is back at its
    /// starting x.
    /// </summary>
    protected override void DieEventPlay()
    {
    }
    #endregion
}

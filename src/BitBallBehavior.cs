/*
 * A projectile ball that an enemy fires at the player. It either travels along an iTween path or
 * starts hovering in place, then arcs toward a snapshot of the player's position. The two entry
 * methods store the owner, the start point and the damage. StandEvent repeats every 0.01 s to bob
 * the ball, until BehaviorActionDelay stops the bobbing and arms isGoPC. Update moves the ball
 * along a slerped arc toward the player, or straight back to mkHeadPos once a player weapon hit
 * counters it. SendDamage shows the hit, damages the owner when the player was not the target, and
 * deactivates the ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class BitBallBehavior : MonoBehaviour
{
    private DongTakMKBehavior mkDongTakBehavior;
    private DongTakBehavior dongTakBehavior;
    private BoxCollider2D bitBallBoxCollider2D;
    [System.NonSerialized]
    public int currentWaveCount = 0;
    public float moveSpeedFromBeginMove = 2f;
    /// <summary>
    /// Used as the arc's duration in seconds (it divides elapsed time), so a larger value is
    /// slower: with 10, the fraction reaches 1 after 10 s.
    /// </summary>
    public float ToPcMoveSpeedFromPosition = 10f;
    /// <summary>
    /// The arc's pivot is placed this far below the midpoint between the ball and pcPos.
    /// </summary>
    public float curveHeight = 13f;
    public float actionDelay = 1f;
    public float maxHeight = 1f;
    public float minHeight = 1f;
    public float standMoveSpeed = 1f;
    public float flySpeed = 1f;

    public List<float> flySpeedFromDongTak = new List<float>();
    /// <summary>
    /// Recreates the list if it was left null, so callers never receive null.
    /// </summary>
    private List<float> GETFlySpeedFromDongTak
    {
        get
        {
            if (flySpeedFromDongTak == null) flySpeedFromDongTak = new List<float>();
            return flySpeedFromDongTak;
        }
    }

    public BoxCollider2D GETBitBallBoxCollider2D
    {
        get
        {
            // Caches the collider on first use.
            if (bitBallBoxCollider2D == null) bitBallBoxCollider2D = GetComponent<BoxCollider2D>();
            return bitBallBoxCollider2D;
        }
    }

    #region MKBEHAVIOR
    /// <summary>
    /// Start point of the flight, and also the target the ball flies back to after being countered.
    /// </summary>
    Vector3 mkHeadPos;
    /// <summary>
    /// Captured once in BehaviorActionDelay, 6 units left of the player, so the arc does not follow
    /// the player afterwards.
    /// </summary>
    Vector3 pcPos;
    float startTime;
    float yHeight;
    int bitBallDamage;

    bool isGoPC = false;
    bool isGoDongTak = false;
    bool isTriggerSuccess = false;
    /// <summary>
    /// isTriggerSuccess and isCounterSuccess act as mutually exclusive latches: whichever of a body
    /// hit or a weapon counter happens first blocks the other.
    /// </summary>
    bool isCounterSuccess = false;
	/// <summary>
	/// Limits the cut effect to once per flight; it is cleared in SendDamage.
	/// </summary>
	bool isShowCutEffect = false;

    //Bit Behavior
    bool isUpMove = false;
    bool isDownMove = false;
    bool isSuperAttackIn = false;
    #endregion

    /// <summary>
    /// For a DongTakMKBehavior owner. If an iTweenPath is present, its first two nodes are
    /// overwritten, the ball follows the path looked up by name, and iTween's oncomplete message
    /// calls ToPcFromPosition; without a path, hovering and the delayed chase begin at once.
    /// </summary>
    public void BitBallMoveEvent(DongTakMKBehavior mkDongTack,
                                 Vector3 beginPos,
                                 Vector3 endPos,
                                 int damaged)
    {
        mkDongTakBehavior = mkDongTack;
        mkHeadPos = beginPos;
        bitBallDamage = damaged;

        AllSwitchInit();

        if (GetComponent<iTweenPath>())
        {
            GetComponent<iTweenPath>().enabled = true;
            GetComponent<iTweenPath>().nodes[0] = beginPos;
            GetComponent<iTweenPath>().nodes[1] = endPos;

            if (gameObject)
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("BitBallShowPath"),
                  "speed", moveSpeedFromBeginMove, "easetype", iTween.EaseType.linear,
                  "oncomplete", "ToPcFromPosition"));
            }
        }
        else
        {
            ToPcFromPosition();
        }
    }

    /// <summary>
    /// For a DongTakBehavior owner. This starts the bobbing but schedules no BehaviorActionDelay,
    /// so the chase toward the player begins only after a ToPcFromPosition call.
    /// </summary>
    public void BitBallmoveEvent(DongTakBehavior dongTack,
                                 Vector3 beginPos,
                                 float flyingSpeed,
                                 int damaged)
    {
        dongTakBehavior = dongTack;
        mkHeadPos = beginPos;
        bitBallDamage = damaged;

        flySpeed = flyingSpeed;

        AllSwitchInit();

        yHeight = transform.position.y;
        isUpMove = true;
        isDownMove = false;
        InvokeRepeating("StandEvent", 0.01f, 0.01f);
    }

    /// <summary>
    /// Resets the per-flight flags; isShowCutEffect is reset in SendDamage instead.
    /// </summary>
    void AllSwitchInit()
    {
        isSuperAttackIn = false;

        isTriggerSuccess = false;
        isCounterSuccess = false;

        isGoPC = false;
        isGoDongTak = false;
    }

    /// <summary>
    /// Starts bobbing around the current height and schedules the chase actionDelay seconds later.
    /// </summary>
    public void ToPcFromPosition()
    {
        Invoke("BehaviorActionDelay", actionDelay);
        yHeight = transform.position.y;
        isUpMove = true;
        isDownMove = false;
        InvokeRepeating("StandEvent", 0.01f, 0.01f);
    }

    /// <summary>
    /// Only schedules the chase; it does not start or stop bobbing.
    /// </summary>
    public void ToPcFromPosition(float waitDelay)
    {
        Invoke("BehaviorActionDelay", waitDelay);
    }

    /// <summary>
    /// Moves by standMoveSpeed * Time.deltaTime, where deltaTime is the last frame's time rather
    /// than the 0.01 s repeat interval. Rebuilding the position from x and y alone sets z to 0.
    /// </summary>
    void StandEvent()
    {
        // Rises while isUpMove until y passes yHeight + maxHeight, then falls until y drops below
        // yHeight - minHeight, and repeats. While one phase runs, the other branch's else just
        // reasserts the current direction.
        if (transform.position.y <= yHeight + maxHeight && isUpMove)
        {
            transform.position = (Vector3.right * transform.position.x) +
                (Vector3.up * (transform.position.y + standMoveSpeed * Time.deltaTime));
        }
        else
        {
            isUpMove = false;
            isDownMove = true;
        }

        if (transform.position.y >= yHeight - minHeight && isDownMove)
        {
            transform.position = (Vector3.right * transform.position.x) +
                (Vector3.up * (transform.position.y - standMoveSpeed * Time.deltaTime));
        }
        else
        {
            isUpMove = true;
            isDownMove = false;
        }
    }

    void BehaviorActionDelay()
    {
        // Stopping StandEvent here keeps the bobbing from fighting the arc movement in Update.
        CancelInvoke("BehaviorActionDelay");
        CancelInvoke("StandEvent");

        //PC추적 동작 시작
        isGoPC = true;
        pcPos = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position;
        pcPos -= Vector3.right * 6f;
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject != null && gameObject.activeSelf)
        {
            // Only an MK owner is checked: once its health is 0 or less, the ball explodes in
            // place and disappears.
            if (mkDongTakBehavior != null &&
                mkDongTakBehavior.GETStatInfo.GetHealth <= 0)
            {
                UnitySingleton<EffectManager>.instance.ShowEffect(
                    "Public_NewExplosion",
                    transform.position);
                gameObject.SetActive(false);
                return;
            }
            else
            {
                // Forced to trigger every frame so contacts arrive in OnTriggerEnter2D rather than
                // as collisions.
                if (GETBitBallBoxCollider2D)
                {
                    GETBitBallBoxCollider2D.isTrigger = true;
                }
                else
                {
                    GetComponent<BoxCollider2D>().isTrigger = true;
                }
            }
        }

        if (!UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            #region 피격됨
            // isSuperAttackIn is set by the else branch below while the super attack runs. On the
            // first frame after it ends, the ball detonates against its owner.
            if (isSuperAttackIn)
            {
                isSuperAttackIn = false;
                if (gameObject != null && gameObject.activeSelf) SendDamage(false);
                return;
            }
            #endregion

            #region GOPC
            if (isGoPC)
            {
                // Only monster and boss maps move the ball along the arc. On other map types the
                // ball stays still, but the arrival check below still runs.
                switch (UnitySingleton<InGamePlayManager>.instance.GETCurrentStageInfo.MapType)
                {
                    case LANVAREX.StageSelectType.MONSTER_MAP:
                    case LANVAREX.StageSelectType.BOSS_MAP:
                        // Slerps the ball's offset from a pivot below the midpoint, so the path
                        // bends around the pivot. The pivot is recomputed from the current
                        // position each frame, and the fraction grows with time since startTime.
                        Vector3 center = (transform.position + pcPos) * 0.5F;
                        center -= new Vector3(0, curveHeight, 0);
                        Vector3 riderCenterTest = transform.position - center;
                        Vector3 pcCenterTest = pcPos - center;
                        float fracCompleteTest = (Time.time - startTime) / ToPcMoveSpeedFromPosition;
                        transform.position = Vector3.Slerp
                            (riderCenterTest, pcCenterTest, fracCompleteTest);
                        transform.position += center;
                        break;
                }

                // Assumes the ball moves leftward: arrival counts once x is within 0.2 of pcPos.x
                // or past it.
                if (transform.position.x <= pcPos.x + 0.2f)
                {
                    isGoPC = false;
                    SendDamage(true);

                    ++currentWaveCount;
                }
            }
            #endregion

            #region GODONGTAK
            if (isGoDongTak)
            {
                Vector3 perPos = transform.position;
                // Moves at flySpeed units per second and keeps the current z.
                Vector3 pos = Vector3.MoveTowards(transform.position, mkHeadPos, Time.deltaTime * flySpeed);
                pos.z = perPos.z;
                transform.position = pos;

                // Assumes the countered ball moves rightward toward its owner.
                if (transform.position.x >= mkHeadPos.x)
                {
                    isGoDongTak = false;
                    SendDamage(false);
                }
            }
            #endregion
        }
        else
        {
            isSuperAttackIn = true;
            CancelInvoke("StandEvent");
        }
    }

    void SendDamage(bool isPcDamage = true)
    {
        // Falls back to 18 when no positive damage was given.
        if (bitBallDamage <= 0) bitBallDamage = 18;

		isShowCutEffect = false;

        UnitySingleton<EffectManager>.instance.ShowDamageEffect
            ("Public_NewExplosion", transform.position)
            .SetDamage(bitBallDamage, isPcDamage);

        // For owner damage, a living MK owner takes priority; a DongTak owner is hit only when
        // there is no living MK owner.
        if (!isPcDamage)
        {
            if (mkDongTakBehavior != null &&
                mkDongTakBehavior.GETStatInfo.GetHealth > 0)
            {
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(mkDongTakBehavior.GETSprite, CustomColor.LightRed, Color.white, 0.2f, 1);
                mkDongTakBehavior.GETStatInfo.Damage(bitBallDamage);
            }
            else if (dongTakBehavior != null &&
                dongTakBehavior.GETStatInfo.GetHealth > 0)
            {
                UnitySingleton<TK2DHelper>.instance.SetChangeColor(dongTakBehavior.GETSprite, CustomColor.LightRed, Color.white, 0.2f, 1);
                dongTakBehavior.GETStatInfo.Damage(bitBallDamage);
            }
        }

        // The ball is deactivated whether or not anyone took damage.
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer)
        {
            // A body hit stops both movements and damages the player, unless the ball was already
            // countered.
            if (!isTriggerSuccess && !isCounterSuccess)
            {
                isTriggerSuccess = true;
                isGoPC = false;
                isGoDongTak = false;
                SendDamage();
            }
        }
        else if (other.gameObject.layer == LANVAREX.LayerNumber.PCWeapoLayer)
        {
            if (!isShowCutEffect)
            {
                isShowCutEffect = true;
                var cuteffect = UnitySingleton<EffectManager>.instance.ShowEffect(
                "PC_ATTACTEFFECT",
                transform.position);

                // Gives the cut effect a random rotation between 0 and 360 degrees.
                cuteffect.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(0f, 360f);
            }

            // A weapon hit that comes first reverses the ball toward mkHeadPos.
            if (!isCounterSuccess && !isTriggerSuccess)
            {
                isCounterSuccess = true;
                isGoDongTak = true;
                isGoPC = false;
            }
        }
    }
}

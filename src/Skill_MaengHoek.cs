/*
 * Rolling boss attack. On the first grounded frame the body goes kinematic, records its ground
 * height and starts a self-restarting spin, then moves right at moveSpeed. Past moveEndPosX it
 * starts a camera shake, reverses the spin's acceleration and runs RollingAttackEnd. That
 * coroutine carries the body left and up, drops it back under physics, and once it is near the
 * recorded height resets the rotation and fades out after hideTime.
 */
using UnityEngine;
using System.Collections;

public class Skill_MaengHoek : Skill_BossSkillBase {

    private bool isAttackEnd = false;
    /// <summary>
    /// Set on the first grounded frame so that the setup in Update runs once per cast; ShowEffect
    /// clears it.
    /// </summary>
    private bool isOnlyOnceInit = false;

    public float rollingAttackAngleSpeed = 0f;
    public float hideTime = 0f;

    public Skill_BossWeapon bossWeapon;
    private bool isRevertDashAttack = false;

    private float rollingAngleSpeed = 0f;
    private float rollingAttackBaseYPos = 0f;
    public float rollingAttackXMoveSpeed = 20f;
    public float rollingAttackYMoveSpeed = 8f;
    public float rollingAttackYMoveMax = 5.9f;

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        
    }

    protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
        
    }

    public override void ShowEffect() {
        base.ShowEffect();
        bossWeapon.TriggerListClear();
        Position = Vector3.right * -5f + Vector3.up * 5f;
        TK2DHelper.PlayAnimation(gameObject, "SkillAttack");
        rollingAngleSpeed = 0f;
        isAttackEnd = false;
        isOnlyOnceInit = false;

        // Started looping here; Rolling stops it while the game is paused and restarts it
        // afterward without looping.
        UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);
    }

    public override void HideEffect() {
        base.HideEffect();
    }

    protected override void Moveing() {
        
    }

    protected override void MoveEnd() {
        
    }

    protected override void Update() {
        if (isAttackEnd) {
            return;
        }
        if (gcInstance != null && gcInstance.isGrounded && isOnlyOnceInit == false) {
            rigidbody2D.isKinematic = true;
            rollingAttackBaseYPos = transform.position.y;
            StartCoroutine("Rolling");
            isOnlyOnceInit = true;
        }

        // Until the grounded setup has run, neither branch moves the body.
        if (transform != null && transform.transform.localPosition.x > moveEndPosX) {
            UnitySingleton<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, false);
            isRevertDashAttack = true;
            // Update returns early from now on, so isRevertDashAttack stays true for the rest of
            // the cast.
            isAttackEnd = true;
            StartCoroutine("RollingAttackEnd");
        } else {
            isRevertDashAttack = false;
            if (isOnlyOnceInit) {
                transform.position += Vector3.right * moveSpeed * Time.deltaTime;
            }
        }
    }

    IEnumerator Rolling() {
        // A Time.timeScale at or below 0 is treated as paused: the rolling sound is stopped and
        // the spin holds.
        while (Time.timeScale <= 0) {
            if (UnitySingleton<AudioManager>.instance.IsPlaying("MaengHoekRollingAttack")) {
                UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
            }
            yield return null;
        }
        if (UnitySingleton<AudioManager>.instance.IsPlaying("MaengHoekRollingAttack") == false) {
            UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", false);
        }
        if (isRevertDashAttack) {
            // rollingAngleSpeed changes by rollingAttackAngleSpeed * deltaTime each frame and is
            // applied as degrees per frame. The spin therefore speeds up while moving right, and
            // after the end point it slows and then turns the other way.
            rollingAngleSpeed -= rollingAttackAngleSpeed * Time.deltaTime;
        } else {
            rollingAngleSpeed += rollingAttackAngleSpeed * Time.deltaTime;
        }
        transform.Rotate(Vector3.forward * rollingAngleSpeed);
        yield return null;
        // Each pass starts a fresh Rolling by name, so GroundState's StopCoroutine("Rolling") can
        // end the chain.
        StartCoroutine("Rolling");
    }

    IEnumerator RollingAttackEnd() {

        UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingJump", false);
        // Moves left until world X reaches 0, rising only while Y is at or below
        // rollingAttackYMoveMax. At an X speed of 20 starting from X 8, this takes about 0.4 s.
        while (transform.position.x > 0) {

            if (transform.position.y <= rollingAttackYMoveMax) {
                transform.position += Vector3.right * -1f * rollingAttackXMoveSpeed * Time.deltaTime + Vector3.up * rollingAttackYMoveSpeed * Time.deltaTime;
            } else {
                transform.position += Vector3.right * -1f * rollingAttackXMoveSpeed * Time.deltaTime;
            }
            yield return null;
        }
        // Physics is restored so the body falls; it counts as grounded once within 0.2 of the
        // recorded height.
        rigidbody2D.isKinematic = false;
        while(transform.position.y > rollingAttackBaseYPos + 0.2f) {
            yield return null;
        }

        GroundState();
        yield break;
    }

    /// <summary>
    /// Left empty, so the base trigger handling is skipped for this body.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D other) {
        
    }

    private void GroundState() {
        StopCoroutine("Rolling");

        TK2DHelper.PlayAnimation(gameObject, "DashAttackEnd");

        rigidbody2D.velocity = Vector2.zero;
        // Rotation and spin speed are reset so the next cast starts upright.
        transform.rotation = Quaternion.identity;
        rollingAngleSpeed = 0;

        UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");

        SpriteFadeAfterHide(hideTime, this.HideEffect);
    }

}

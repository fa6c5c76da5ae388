/*
 * Ice beam boss skill. ShowEffect places the caster idle at (-5, 5), creates a hidden ice beam
 * copy, and blocks movement until the ground check reports grounded. Update then walks the caster
 * right at moveSpeed until its local X passes stopXPos, where it plays SkillAttack once. An
 * animation event with value 0 fires the beam. When the beam's animation completes, the copy is
 * destroyed and the sprite blinks out before HideEffect.
 */
using UnityEngine;
using System.Collections;

public class Skill_JangGack : Skill_BossSkillBase {

    private GameObject copyIceBeam;

    public float m_ShakeTime;

    public GameObject iceBeam;
    // 스톱 x 좌표.
    public float stopXPos = 0;
    public int damageCount = 0;

    private bool isAttacking = false;

    public override void ShowEffect() {
        base.ShowEffect();
        Position = Vector3.right * -5f + Vector3.up * 5f;
        isAttacking = false;
        // Update turns movement back on once gcInstance reports grounded.
        isMovePossible = false;
        TK2DHelper.PlayAnimation(gameObject, "SkillIdle");
        // A new copy is created on every cast; each copy is destroyed when its beam animation
        // completes.
        copyIceBeam = UnitySingleton<ResourceManager>.instance.LoadPrefap(iceBeam, gameObject, Vector3.zero, new Vector3());
        copyIceBeam.SetActive(false);
        this.Sprite.FlipX = false;
    }

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        // Only frames with event value 0 fire the beam; other events are ignored.
        if (arg2.frames[arg3].eventInt == 0) {
            copyIceBeam.SetActive(true);
            copyIceBeam.transform.localPosition = Vector3.zero;
            // This callback is what ends the skill, by way of IceBeamEndAnimation.
            copyIceBeam.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = this.IceBeamEndAnimation;
            copyIceBeam.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);
            UnitySingleton<AudioManager>.instance.PlaySound("JangGackIceBeam", false);
        }
    }

    protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
        base.endAnimation(arg1, arg2);
    }

    private void IceBeamEndAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
        copyIceBeam.SetActive(false);
        Destroy(copyIceBeam);
        arg1.gameObject.SetActive(false);
        StartCoroutine("SpriteScaleHide");
    }

    void StopShake() {
        UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStop(0.01f);
    }

    public override void HideEffect() {
        // Cancels any pending StopShake call before stopping the shake directly, so the shake stop
        // does not run again after hiding.
        CancelInvoke("StopShake");
        StopShake();
        base.HideEffect();
    }

    protected override void Update() {
        if (copyIceBeam != null && copyIceBeam.activeSelf) {
            var sprite = copyIceBeam.GetComponent<tk2dSprite>();
            if (sprite) {
                // Keeps the beam drawn one sorting order above the caster.
                sprite.SortingOrder = this.Sprite.SortingOrder + 1;
            }
        }
        // Once the attack has started, only the beam sorting above still runs each frame.
        if (isAttacking) {
            return;
        }
        if (gcInstance != null && gcInstance.isGrounded) {
            isMovePossible = true;
        }

        if (isMovePossible == true) {
            if (transform.localPosition.x > stopXPos) {
                isAttacking = true;
                UnitySingleton<AudioManager>.instance.PlaySound("JangGackVoice01", false);
                if (TK2DHelper.IsPlaying(gameObject, "SkillAttack") == false) {
                    TK2DHelper.PlayAnimation(gameObject, "SkillAttack");
                }

            } else {
                transform.position += Vector3.right * moveSpeed * Time.deltaTime;
            }

            // Stays kinematic while walking so physics does not move the body; SpriteScaleHide
            // turns this back off.
            rigidbody2D.isKinematic = true;
        }
    }

    IEnumerator SpriteScaleHide() {
        float fDelay = 0.025f;
        int fadeCounter = 0;
        bool isClear = true;
        // Twelve 0.025 s steps alternating clear and white, ending on white; physics is then
        // restored before hiding.
        while (fadeCounter < 3 * 2) {
            tk2dSprite yupoSprite = GetComponent<tk2dSprite>();
            if (isClear == true) {
                UnitySingleton<TK2DHelper>.instance.SetColor(yupoSprite, Color.clear);
            } else {
                UnitySingleton<TK2DHelper>.instance.SetColor(yupoSprite, Color.white);
                fadeCounter++;
            }
            isClear = !isClear;
            yield return new WaitForSeconds(fDelay);
        }
        rigidbody2D.isKinematic = false;
        HideEffect();

        yield break;
    }
}

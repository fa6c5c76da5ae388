/*
 * Event boss that falls in, fades in, walks left to a stop point and plays an attack whose frame
 * events play charge sounds and fire a bomb. ShowEffect resets it. Update handles landing, the
 * one-time fade-in and walking. EffectTriggered reacts to frames tagged "Fire" or "Bomb". The
 * bomb's own completion calls ChargeAttackComplete, which hides the bomb and starts the blink that
 * ends in HideEffect.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 스테이지 7_1 이벤트 보스 - 주룡{1}
/// </summary>
public class Skill_ZhuRong : Skill_BossSkillBase
{
    public EffectDamageBase zhurongWeapon;       // 폭탄.
    public float m_ShakeTime;                    // 쉐이크 시간.
    public float stopXPos = 0;                   // 이 위치에 도달하면 정지.

    /// <summary>
    /// Set when the stop point is reached; it stops movement in Update and enables the frame-event
    /// handling.
    /// </summary>
    private bool isAttacking = false;            // 주룡 공격필증!
    private bool isOnlyOnceInit = false;

    public override void ShowEffect()
    {
        // Fully transparent until the fade-in on landing.
        Sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        base.ShowEffect();
        isAttacking = false;
        isOnlyOnceInit = false;
        rigidbody2D.isKinematic = false;
        Position = new Vector3(3,5,0);
        TK2DHelper.PlayAnimation(gameObject, "Revert");
        isMovePossible = false;
    }

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (isAttacking)
        {
            // The tag is read from the event info of the frame that fired. "Fire" is checked
            // first, so a frame whose info has both tags only plays the charge sounds.
            if (arg2.frames[arg3].eventInfo.Contains("Fire"))
            {
                AudioManager.instance.PlaySound("ZhuRongVoice02");
                AudioManager.instance.PlaySound("ZhuRongChargeArrow");
            }
            else if (arg2.frames[arg3].eventInfo.Contains("Bomb"))
            {
                CameraController.instance.CameraShakeStart(CameraShakeType.Roll, false);

                // Damage is the max value truncated to int; for example 123.9 gives 123.
                zhurongWeapon.SetDamage((int)m_fMaxValue);
                zhurongWeapon.gameObject.SetActive(true);

                // 콜백을 받는다.
                zhurongWeapon.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = ChargeAttackComplete;
                zhurongWeapon.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);

                AudioManager.instance.PlaySound("ZhuRongVoice01");
                AudioManager.instance.PlaySound("ZhuRongArrowBoom");
            }
        }
    }

    /// <summary>
    /// Left empty: hiding starts from the bomb's completion, not from the boss's own clip.
    /// </summary>
    protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        
    }

    private void ChargeAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        arg1.gameObject.SetActive(false);

        StartCoroutine("SpriteScaleHide");
    }

    private IEnumerator SpriteScaleHide()
    {
        // Blink: twelve alternating steps of 0.025 seconds, six of them white, then HideEffect.
        float fDelay = 0.025f;
        int fadeCounter = 0;
        bool isClear = true;
        while(fadeCounter < 6)
        {
            tk2dSprite pythonSprite = GetComponent<tk2dSprite>();
            if(isClear)
            {
                TK2DHelper.instance.SetColor(pythonSprite, Color.clear);
            }
            else
            {
                TK2DHelper.instance.SetColor(pythonSprite, Color.white);
                fadeCounter++;
            }
            isClear = !isClear;

            yield return new WaitForSeconds(fDelay);
        }

        HideEffect();
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
    }
    
    
    public override void HideEffect()
    {
        base.HideEffect();
    }

    protected override void Update () {

        if (isAttacking)
            return;
        
        if (gcInstance != null && gcInstance.isGrounded)
        {
            // 공격이 가능 상태임.
            isMovePossible = true;

        }
        
        if(isMovePossible)
        {
            // The first grounded frame of each run makes it kinematic and starts a 1.2 fade-in.
            if (!isOnlyOnceInit)
            {
                isOnlyOnceInit = true;
                rigidbody2D.isKinematic = true;
                TK2DHelper.SpriteAddAlpha(Sprite, 1.2f);
            }

            // Walks left at moveSpeed per second until local X drops below stopXPos, then starts
            // "SkillAttack" once.
            if (transform.localPosition.x < stopXPos)
            {
                isAttacking = true;
                
                if (!TK2DHelper.IsPlaying (gameObject, "SkillAttack"))
                    TK2DHelper.PlayAnimation (gameObject, "SkillAttack");
            }
            else
            {
                transform.position -= (Vector3.right * (moveSpeed * Time.deltaTime));
            }
        }
    }
}

/*
 * Sends a bronze giant across the screen as a damage effect. ShowEffect places it near the player
 * in a ready pose. HideEffect arms its damage and plays its go animation along with a growing,
 * fading ring. An animation event then starts a coroutine that walks the giant right until it
 * passes m_EndPosX.
 */
using UnityEngine;
using System.Collections;

public class Skill_BronzeGiant : Skill_Invincibility
{
    public int m_StartGo = 3;                       // 나와서 움직일때 시작점
    public float m_MoveSpeed = 5;                   // 이동하는 스피드
    public float m_ScaleEventTime = 1;              // 커지는 시간
    public float m_LastScaleValue = 9;              // 커지는 마지막 값

    public EffectDamageBase m_Giant;                // 거인
    public Vector3 m_GiantAddPos;                   // 시작하는 위치
    public float m_EndPosX;                         // 끝나는 위치
    public TweenScale m_RingScaleTween;             // 거인등장 그림
    public tk2dSprite m_RingSprite;                 // 거인등장 그림

    private int Damage;


    protected override void AwakeInit()
    {
        base.AwakeInit();
        // Damage is taken from m_iBaseValue before that field is overwritten with m_StartGo, so
        // the order of these two lines matters.
        Damage = (int)m_iBaseValue;

        // Reparenting to this object's parent detaches the giant's transform from this object's
        // transform.
        m_Giant.transform.parent = transform.parent;
        m_iBaseValue = m_StartGo;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();
        m_Giant.ShowEffect();
        // One below the player's sorting order, so the ready pose draws behind the player.
        m_Giant.GetComponent<tk2dSprite>().SortingOrder = (InGamePlayManager.instance.GetPlayer.GETSprite.SortingOrder - 1);
        m_Giant.Animator.Play("BronzeGiant_Ready");

        m_Giant.Position = (InGamePlayManager.instance.GetPlayer.GETGroundPos + m_GiantAddPos);
        m_RingSprite.color = Color.white;
    }

    public override void HideEffect()
    {
        base.HideEffect();

        // 데미지 잡아주기
        m_Giant.SetDamage(Damage, false, m_Velocity);

        // HideEffect에서 출발하도록
        m_Giant.Animator.Play("BronzeGiant_Go");
        // This assignment replaces any earlier event handler instead of adding another one.
        m_Giant.Animator.AnimationEventTriggered = GiantTriggered;

        m_RingScaleTween.gameObject.SetActive(true);
        NGUIHelper.SetTweenScale(m_RingScaleTween, Vector3.zero, Vector3.one * m_LastScaleValue, m_ScaleEventTime);
        TK2DHelper.SpriteSubAlpha(m_RingSprite, m_ScaleEventTime);
    }

    public void RingHide()
    {
        m_RingScaleTween.gameObject.SetActive(false);
    }

    void GiantTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // The coroutine runs on the giant's animator, not on this component.
        arg1.StartCoroutine(GiantMove());
    }


    IEnumerator GiantMove()
    {
        m_Giant.GetComponent<tk2dSprite>().SortingOrder = 500;
        AudioManager.instance.PlaySound("BronzeGiantsCry", false);

        float preTime = Time.time;
        while (m_Giant.Position.x < m_EndPosX)
        {
            yield return null;
            float currentTIme = Time.time;
            // Moves by speed × elapsed time; for example, speed 5 over a 0.02 s frame moves 0.1
            // units, so the pace does not depend on frame rate. If the giant is already past
            // m_EndPosX, it hides at once.
            m_Giant.Position += (Vector3.right * m_MoveSpeed * (currentTIme - preTime));
            preTime = currentTIme;
        }

        m_Giant.HideEffect();
    }

    protected override void Update()
    {
        base.Update();
        if (InGamePlayManager.instance.GetPlayer != null && InGamePlayManager.instance.GetPlayer.GETWeaponSprite != null)
        {
            // Reset each frame to stay one above the weapon sprite, since that sorting order may
            // change.
            Sprite.SortingOrder = (InGamePlayManager.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1);
        }
    }
}

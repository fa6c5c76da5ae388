/*
 * Shows a boss warning. The static ShowWarningPanel opens the panel and sets how long it stays and
 * what runs afterwards. Init starts the appear sequence, which shows the text, plays the warning
 * sound after 0.35 seconds and schedules PanelEventStop after the wait time. Stopping plays every
 * tween backwards once and sets m_isLastAnimation. AnimationEndSuccess treats a tween end before
 * that flag as the intro finishing and starts a ping-pong sprite; after the flag, it runs the
 * stored action, stops the sound and calls the base.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIWarningPanel : UIPanelBase
{
    public TweenScale m_tsTextParent;
    public UISprite[] m_spriteWarningText;
    public TweenAlpha[] m_taLight;

    /// <summary>
    /// Stays false until SetEndEvent has reversed the tweens; decides whether a tween end is the
    /// intro or the outro.
    /// </summary>
    private bool            m_isLastAnimation;

    public Action m_Action;
    [HideInInspector]
    public float m_fHideWaitTime = 3f;
    public static void ShowWarningPanel(float setTime,Action _action)
    {
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.WARNING_PANEL, false);
        if (panel)
        {
            UIWarningPanel panelBase = panel as UIWarningPanel;
            panelBase.m_fHideWaitTime = setTime;
            panelBase.m_Action = _action;
        }
    }
    public override void Init()
    {
        base.Init();
        PanelEventStart();
    }

    public override void PanelEventStart()
    {
        base.PanelEventStart();        
        StartCoroutine(TextAppearEvent());
    }

    public override void PanelEventStop()
    {
        base.PanelEventStop();
        StartCoroutine(SetEndEvent());
    }

    private IEnumerator TextAppearEvent()
    {
        // The yield delays reading m_fHideWaitTime until a later frame, after ShowWarningPanel's
        // assignments in the same frame.
        yield return new WaitForSeconds(0.0f);

        StartCoroutine("TextAppearEventSound");
        m_tsTextParent.gameObject.SetActive(true);

        Invoke("PanelEventStop", m_fHideWaitTime);
    }
    
    private IEnumerator TextAppearEventSound()
    {
        yield return new WaitForSeconds(0.35f);
        
        UnitySingleton<AudioManager>.instance.PlaySound("BossWarning", true, 0.0f);
    }

    private IEnumerator SetEndEvent()
    {
        SetAnimation((UITweener)m_tsTextParent, false);
        // A component is not a wait instruction, so this resumes on the next frame rather than
        // when the tween finishes.
        yield return m_tsTextParent;

        int textCount = m_spriteWarningText.Length;
        for (int i = 0; i < textCount; i++)
        {
            UISpriteAnimation spriteAni = m_spriteWarningText[i].GetComponent<UISpriteAnimation>();
            if (spriteAni != null)
            {
                spriteAni.enabled = false;
                spriteAni.style = UISpriteAnimation.Style.Basic;
                // Each text sprite stops animating and is held on warning_glow before its position
                // tween reverses.
                spriteAni.GetSprite.spriteName = "warning_glow";
            }

            TweenPosition tp = m_spriteWarningText[i].GetComponent<TweenPosition>();
            SetAnimation(tp, false);
        }

        int lightCount = m_taLight.Length;
        for (int i = 0; i < lightCount; i++)
        {
            SetAnimation(m_taLight[i], false);
        }

        m_isLastAnimation = true;
    }

    public override void AnimationEndSuccess()
    {
        if (m_isLastAnimation == false)
        {
            // Intro end: the second text sprite resumes animating in ping-pong and the text-parent
            // tween is re-enabled, so the array needs at least two entries.
            UISpriteAnimation spriteAni = m_spriteWarningText[1].GetComponent<UISpriteAnimation>();
            spriteAni.enabled = true;
            spriteAni.style = UISpriteAnimation.Style.PingPong;
            m_tsTextParent.enabled = true;
            return;
        }
        
        if (m_Action != null)
        {
            m_Action();
        }
        
        UnitySingleton<AudioManager>.instance.StopSound("BossWarning");

        base.AnimationEndSuccess();
    }

    private void SetAnimation(UITweener tweener, bool playforward)
    {
        // Once makes each tween run a single pass in the given direction.
        tweener.style = UITweener.Style.Once;
        tweener.Play(playforward);
    }
}

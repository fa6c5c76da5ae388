/*
 * An effect that hides itself m_Timer seconds after ShowEffect, by invoking HideEffect by name.
 */
using UnityEngine;

public class TimerEffect : EffectBase
{
    public float m_Timer = 1f;

    public override void ShowEffect()
    {
        base.ShowEffect();

        Invoke("HideEffect", m_Timer);
    }
}

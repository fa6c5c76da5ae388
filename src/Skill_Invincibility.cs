/*
 * Keeps a barrier on the player for m_iBaseValue seconds. While shown, it follows the player's
 * position every frame and sets the player's isInvincibilityBySuperAttack flag; on hide it clears
 * the flag and calls StartInvincibility. Each distinct enemy body, weapon, barricade or effect
 * collider that touches it plays a barrier effect once per showing. That effect's frame event then
 * spawns a mirrored circle effect.
 */
using UnityEngine;
using LANVAREX;

public class Skill_Invincibility : Skill_Base {
    protected UnityEngine.Transform m_PlayerTran;

    private tk2dSpriteAttachPoint m_point;

    /// <summary>
    /// Looks up the attach point on first use and caches it.
    /// </summary>
    private tk2dSpriteAttachPoint point
    {
        get
        {
            if (m_point == null)
            {
                m_point = GetComponent<tk2dSpriteAttachPoint>();
            }
            return m_point;
        }
    }

    protected override void Init()
    {
        base.Init();
        m_PlayerTran = InGamePlayManager.instance.GetPlayer.transform;
        InGamePlayManager.instance.GetPlayer.isInvincibilityBySuperAttack = true;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();
        InGamePlayManager.instance.GetPlayer.isInvincibilityBySuperAttack = true;
        m_Colliider2DList.Clear();

        // Showing again restarts the timer instead of queueing a second HideEffect. If a 5-second
        // run is shown again after 2 seconds, it hides 5 seconds after the second show.
        if (IsInvoking("HideEffect"))
        {
            CancelInvoke("HideEffect");
        }
        Invoke("HideEffect", m_iBaseValue);
    }

    /// <summary>
    /// base.Update is not called, so the skill only tracks the player's position.
    /// </summary>
    protected override void Update()
    {
        Position = m_PlayerTran.position;
    }

    public override void HideEffect()
    {
        InGamePlayManager.instance.GetPlayer.isInvincibilityBySuperAttack = false;
        InGamePlayManager.instance.GetPlayer.StartInvincibility();
        base.HideEffect();
    }
    
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if(other == null)
        {
            return;
        }
        int layer = other.gameObject.layer;
        if (layer == LayerNumber.NPCBodyLayer || layer == LayerNumber.NPCWeaponLayer || layer == LayerNumber.BARRICADELayer || layer == LayerNumber.NPCGEffectLayer)
        {   
            // m_Colliider2DList is cleared in ShowEffect, so the same collider triggers the
            // barrier only once per showing.
            if(m_Colliider2DList.Contains(other))
            {
                return;
            }
            m_Colliider2DList.Add(other);

            UnitySingleton<EffectManager>.instance.ShowEffect("Public_Barrier", point.attachPoints[0].position, BodyDamagedTrigger);
        }
    }

    private void BodyDamagedTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        GameObject go = UnitySingleton<EffectManager>.instance.ShowEffect("Public_BarrierCircle", point.attachPoints[0].position);
        go.GetComponent<tk2dSpriteAnimator>().Sprite.FlipX = true;
    }
}

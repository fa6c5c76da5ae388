/*
 * Walks right at moveSpeed whenever its added GroundChecker reports ground. On its first contact
 * with an NPC body collider, it spawns a "Public_NewExplosion" damage effect and hides itself.
 * isBomb is reset in ShowEffect, and once set it stops both movement and further triggers.
 */
using UnityEngine;
using LANVAREX;

public class Skill_BombMan : Skill_SpecialMonsterBase
{
    public float moveSpeed;
    private GroundChecker gcInstance;
    private bool isBomb;

    public override void ShowEffect()
    {
        isBomb = false;
        if (gcInstance == null)
        {
            gcInstance = gameObject.AddComponent<GroundChecker>();
        }
    }

    public override void HideEffect()
    {
        base.HideEffect();
    }

    /// <summary>
    /// base.Update is not called here.
    /// </summary>
    protected override void Update()
    {
        if (isBomb)
        {
            return;
        }
        if (gcInstance != null && gcInstance.isGrounded)
        {
            transform.position += (Vector3.right * (moveSpeed * Time.deltaTime));
        }
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (isBomb)
        {
            return;
        }
        if (other.gameObject.layer == LayerNumber.NPCBodyLayer)
        {
            isBomb = true;
            EffectDamageBase go = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", Position);
            if (go)
            {
                // The cast truncates the damage, so an m_fMaxValue of 37.8 becomes 37.
                go.SetDamage((int)m_fMaxValue, false, Vector2.zero);
                go.m_TargetTrans = transform;
            }
            HideEffect();
        }
    }
}

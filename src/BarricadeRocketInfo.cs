/*
 * A rocket that plays a launch sound when shown. It damages the body it hits, spawns an explosion
 * damage effect and hides itself. Weapon hits are ignored.
 */
using LANVAREX;
using UnityEngine;

public class BarricadeRocketInfo : BarricadeBaseInfo
{
  Vector3 m_explosionAddPos = Vector3.zero;
  public float m_fExplosionScale = 1f;
  public override void Initialize()
  {
    base.Initialize();
    BoxCollider2D col = GetComponent<BoxCollider2D>();
    if (col)
    {
			col.isTrigger = true;
			// The explosion is offset by center.x minus size.x: a center of 0.5 and a size of 2
			// give -1.5.
			m_explosionAddPos = Vector3.right * (col.center.x - col.size.x);
    }
  }

	public override void ShowObject()
	{
		base.ShowObject();

		UnitySingleton<AudioManager>.instance.PlaySound("Rocket_Launch", false, 0.0f);
	}

  protected override void TriggerEnterEventBody(GameObject go)
  {
    base.TriggerEnterEventBody(go);
    UtilManager.CallFunctionFromTarget(go, "TakeDamaged", m_iDamage);
    RocketCollisionEvent();
  }

  protected override void TriggerEnterEventWeapon(GameObject go)
  {
    return;
  }

  void RocketCollisionEvent()
  {
    EffectDamageBase e = UnitySingleton<EffectManager>.instance.ShowDamageEffect
      ("Public_NewExplosion", Position + m_explosionAddPos, m_fExplosionScale);
    if (e)
    {
      e.SetDamage(m_iDamage);
    }
    HideObject(false);
  }
}

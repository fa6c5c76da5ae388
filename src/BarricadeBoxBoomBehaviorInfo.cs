/*
 * An explosive box. While standing, any hit makes it explode: crush animation, countdown hidden
 * and an explosion damage effect carrying the box's damage. While rolling, hits show only a
 * barrier effect and a guard sound. An optional countdown component calls CollisionEvent when it
 * ends, so the box can explode on its own.
 */
using UnityEngine;
using LANVAREX;

public class BarricadeBoxBoomBehaviorInfo : BarricadeBoxBehaviorInfo
{
  /// <summary>
  /// Copy of m_iDamage taken at Initialize and passed to the explosion effect.
  /// </summary>
  int EffectDamage;
  public float m_fDistanceX = 3f;
  public float m_fTimer = 2f;

  public bool m_isTimer;

  private CounterTimer BombTimer;

  private Vector3 m_CountAddPos = new Vector3(-0.5f, 0.5f, 0.0f);

  public override void Initialize()
  {
    base.Initialize();
    // Holds the animator on its first frame with no auto play.
    Animator.SetFrame(0);
    Animator.playAutomatically = false;
    EffectDamage = m_iDamage;
    if(m_isTimer)
    {
      if (BombTimer == null)
      {
        // Added once and reused on later Initialize calls.
        BombTimer = gameObject.AddComponent<CounterTimer>();
      }
      
		if(BombTimer && m_isTimer)
		{
			BombTimer.counterTime = m_fTimer;
			BombTimer.setDistance = m_fDistanceX;
			BombTimer.isParentCall = false;
			BombTimer.enabled = true;
			BombTimer.StartTimer();
			// Name of the method to call when the countdown ends.
			BombTimer.CounterEndEvent = "CollisionEvent";

			if (BombTimer.GETTextMesh != null)
			{
				// Moves the countdown text by (-0.5, 0.5) from the timer's placement.
				BombTimer.GETTextMesh.transform.position += m_CountAddPos;
			}
		}
    }
  }

  void HideCount()
  {
    m_isTimer = false;
    if (BombTimer)
    {
      BombTimer.enabled = false;
      BombTimer.GETTextMesh.text = string.Empty;
    }
  }

  protected override void CollisionEvent()
  {
    // Boom quests are counted on every call, before the standing check.
    Singleton<QuestManager>.instance.GlobalQueckCheck(QuestManager.QuestKey.item_BarricadeBoom_ACM, 1);
		Singleton<QuestManager>.instance.GlobalQueckCheck(QuestManager.QuestKey.item_BarricadeBoom__PMM, 1);
    
    if(!isStand)
    {
			// BarrierCircleTrigger is passed to the barrier effect as its callback.
			EffectManager.instance.ShowEffect("Public_Barrier", Position, BarrierCircleTrigger);
			UnitySingleton<AudioManager>.instance.PlaySound("GuardEffect", false, 0.0f);
      return;
    }

		UnitySingleton<AudioManager>.instance.PlaySound("BarrelExplosion", false, 0.0f);
    BoomBoxCollisionEvent();
    HideCount();
    EffectDamageBase e = UnitySingleton<EffectManager>.instance.ShowDamageEffect
      ("Public_NewExplosion", Position, 1, true);
    if (e)
    {
      e.SetDamage(EffectDamage);
    }
  }

  void BoomBoxCollisionEvent()
  {
    // Shares isGetItem with the base. The base CollisionEvent is not called here, so no item
    // drops.
    if (isGetItem)
      return;

    isGetItem = true;
    Singleton<QuestManager>.instance.GlobalQueckCheck(QuestManager.QuestKey.item_BarricadeCrush_ACM, 1);
    Singleton<QuestManager>.instance.GlobalQueckCheck(QuestManager.QuestKey.item_BarricadeCrush__PMM, 1);


    collider2D.enabled = false;


    UnitySingleton<AudioManager>.instance.PlaySound("BarrelCrash", false, 0.0f);
    TK2DHelper.PlayAnimation(gameObject, crush);
    Animator.AnimationCompleted = EndCrushAnimation;

    ItemDrop = false;
  }

  protected override void TriggerEnterEventWeapon(GameObject go)
  {
    if (isStand)
      base.TriggerEnterEventWeapon(go);
    else CollisionEvent();
  }

  protected override void TriggerEffectShowEffect(GameObject go)
  {
    if (isStand)
      base.TriggerEffectShowEffect(go);
  }

  void BarrierCircleTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
  {
    GameObject o = UnitySingleton<EffectManager>.instance.ShowEffect("Public_BarrierCircle", arg1.transform.position);
    o.GetComponent<tk2dSprite>().FlipX = false;
  }
}

/*
 * A trap hurdle with a forced trigger collider. NPC bodies are sent to the body handler. There,
 * non-player targets get DamagedShowEffect and damage on their parent when one exists, while the
 * player gets the base handling. Animation events play the trap sound only when the player is
 * within 12 units horizontally.
 */
using UnityEngine;

public class BarricadeTrapBahaviorInfo : BarricadeHurdleBaseBahaviorInfo
{
  void OnEnable()
  {
    if(Animator != null)
    {      
      Animator.AnimationEventTriggered = null;
      // Assignment replaces any earlier handler, so enabling the trap again does not stack sounds.
      Animator.AnimationEventTriggered = PlayTrapSound;
    }
  }

  public override void Initialize()
  {
    base.Initialize();
		if (collider2D != null)
		{
			collider2D.isTrigger = true;
		}
  }

  protected void PlayTrapSound(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
  {
    if(UnitySingleton<InGamePlayManager>.instance.GetPlayer != null)
    {
      if (Mathf.Abs(gameObject.transform.position.x - UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position.x) < 12f)
      {
				UnitySingleton<AudioManager>.instance.PlaySound("Trap", false, 0.0f);
      }
    }
        
  }

  protected override void SetNotNpcMove()
  {
  }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
        {
            return;
        }

        if (other.gameObject.layer == LANVAREX.LayerNumber.NPCBodyLayer)
        {
            // NPC bodies skip the base dispatch and go straight to the body handler.
            TriggerEnterEventBody(other.gameObject);
            return;
        }
        base.OnTriggerEnter2D(other);
    }

    protected override void TriggerEnterEventBody(GameObject go)
  {
    base.TriggerEnterEventBody(go);
    if (go.tag.CompareTo("Player") != 0)
    {
      if (go.transform.parent != null)
      {
				UtilManager.CallParentFunctionFromTarget(go, "DamagedShowEffect");
      }
      else
      {
				UtilManager.CallFunctionFromTarget(go, "DamagedShowEffect");
      }
      // isPlayer is left at its default here, so non-player targets also take damage scaled by the
      // hurdle reduction stat.
      HurdleCollisionEvent(go.transform.parent != null ? go.transform.parent.gameObject : go);
    }
  }
}

/*
 * A fixed hurdle that deals contact damage. A player takes m_iDamage scaled by the player's hurdle
 * reduction stat. An NPC body takes full damage and gets DamagedShowEffect, on its parent when one
 * exists. Items touching the hurdle are stopped. SetNotNpcMove is an empty hook for subclasses.
 */
using UnityEngine;

public class BarricadeHurdleBaseBahaviorInfo : BarricadeBaseInfo
{
  private float HurdleReceiveDecreaseDamagePercent;

  public override void Initialize()
  {
    base.Initialize();
    HurdleReceiveDecreaseDamagePercent = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.HurdleReceiveDecreaseDamagePercent;
    SetNotNpcMove();
  }

  protected virtual void SetNotNpcMove()
  {
  }

  protected override void TriggerEnterEventBody(GameObject go)
  {
    if (go == null)
    {
      return;
    }

    if (go.tag.CompareTo("Player") == 0)
    {
      HurdleCollisionEvent(go);
    }
  }

  protected override void TriggerEnterEventNPC(GameObject go)
  {
    if (go == null)
    {
      return;
    }

    if (go.layer == LANVAREX.LayerNumber.NPCBodyLayer)
    {
      if (go.transform.parent != null)
      {
				UtilManager.CallParentFunctionFromTarget(go, "DamagedShowEffect");
      }
      else
      {
				UtilManager.CallFunctionFromTarget(go, "DamagedShowEffect");
      }
			// isPlayer false means the reduction is not applied.
			HurdleCollisionEvent(go.transform.parent != null ? go.transform.parent.gameObject : go, false);
    }
  }

  protected override void TriggerEnterEventObject(GameObject go)
  {
    if (go == null)
    {
      return;
    }

    base.TriggerEnterEventObject(go);
    ItemBaseStatInfo itemBaseStat = go.GetComponent<ItemBaseStatInfo>();
    if (itemBaseStat != null)
    {
      itemBaseStat.StopPosition();
    }
  }

  protected void HurdleCollisionEvent(GameObject go, bool isPlayer = true)
  {
    // With m_iDamage 50 and a stat of 0.5, a player takes 25 and an NPC 50.
    go.SendMessage("TakeDamaged", m_iDamage * (isPlayer ? HurdleReceiveDecreaseDamagePercent : 1f), SendMessageOptions.DontRequireReceiver);
  }
}

/*
 * Lifts an enemy that is hit in the air by a jump-1 attack, holds it for m_AirStopTime with
 * gravity off, then turns gravity back on. Every jump-2 attack event asks the parent to run
 * SetIsJump2Attack3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LorrovioWeaponBehavior : PCWeaponBehavior
{
	public float m_AirStopTime = 0.3f;
	public Vector2 m_Jump1AirVelocity = Vector2.zero;
	public float m_MaxHeight = 5f;

	protected override void Jump1AttackEvent(EnemyBehavior npc)
	{
		base.Jump1AttackEvent(npc);
		if (!npc.isGrounded)
		{
			StartCoroutine(Jump1UpEvent(npc));
		}
	}
	
	IEnumerator Jump1UpEvent(EnemyBehavior enemy)
	{
		// Only NPCBehavior enemies that do not disappear when attacked are lifted.
		NPCBehavior npc = enemy as NPCBehavior;
		if (npc && npc.DisappearIfAttacked)
		{
			yield break;
		}
    				
		if (npc == null)
		{
			yield break;
		}

		Rigidbody2D npcRig2D = enemy.rigidbody2D;
		npcRig2D.velocity = m_Jump1AirVelocity;
		// Waits frame by frame while the enemy is still rising and below m_MaxHeight. A
		// non-positive launch y ends the wait at once.
		while (npcRig2D.velocity.y > 0 && enemy.Position.y < m_MaxHeight)
		{
			yield return null;
		}
		
		// A dead enemy is not frozen.
		if (enemy.DieConfirm())
		{			
			yield break;
		}

		enemy.rigidbody2D.gravityScale = 0;
		npcRig2D.velocity = Vector2.zero;
		yield return new WaitForSeconds(m_AirStopTime);
		// Gravity goes back to 1, not to any earlier value.
		enemy.rigidbody2D.gravityScale = 1;
		yield break;
	}

	protected override void LastAttackEvent(Transform parent, EnemyBehavior npc)
	{
		base.LastAttackEvent(parent, npc);
	}
	
	protected override void Jump2AttackEvent(Transform parent, string AnimationName)
	{
		base.Jump2AttackEvent(parent, AnimationName);
		UtilManager.CallFunctionFromTarget(parent, "SetIsJump2Attack3", SendMessageOptions.DontRequireReceiver);
	}
}

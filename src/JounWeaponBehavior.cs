/*
 * When a jump-1 attack hits an airborne enemy, launches it upward, freezes it briefly in mid-air
 * with gravity off, then turns gravity back on. The launch runs as a coroutine, one for each such
 * hit. The jump-2 event asks the parent to run SetIsJump2Attack3 only once the weapon animation is
 * past frame 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JounWeaponBehavior : PCWeaponBehavior
{
	/// <summary>
	/// Seconds the enemy hangs motionless with gravity off.
	/// </summary>
	public float m_AirStopTime = 0.3f;
	public Vector2 m_Jump1AirVelocity = Vector2.zero;
	/// <summary>
	/// World y at which the upward launch stops, even if the enemy is still rising.
	/// </summary>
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
		// Enemies that are not NPCBehavior, and NPCs that disappear when attacked, are left alone.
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
		// Waits one frame at a time. For example, with launch velocity (0, 8) and a height limit
		// of 5, the rise ends at y ≥ 5. A launch velocity with y ≤ 0 ends the wait at once.
		while (npcRig2D.velocity.y > 0 && enemy.Position.y < m_MaxHeight)
		{
			yield return null;
		}
		
		// A dead enemy keeps its current gravity and velocity.
		if (enemy.DieConfirm())
		{
			yield break;
		}
		
		enemy.rigidbody2D.gravityScale = 0;
		npcRig2D.velocity = Vector2.zero;
		yield return new WaitForSeconds(m_AirStopTime);
		// Sets gravityScale to 1 whatever it was before the launch.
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
		// Frames 0 and 1 send nothing.
		if (GETWeaponAnimator.CurrentFrame > 1)
		{
			UtilManager.CallFunctionFromTarget(parent, "SetIsJump2Attack3", SendMessageOptions.DontRequireReceiver);
		}
	}
}

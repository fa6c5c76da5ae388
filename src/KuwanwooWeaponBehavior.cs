/*
 * Replaces the last attack's behavior when m_iEventCount is 2. Every other count uses the base
 * event.
 */
using UnityEngine;

public class KuwanwooWeaponBehavior : PCWeaponBehavior
{
	public Vector2 LastAttack2Value;
	
	protected override void LastAttackEvent(Transform parent, EnemyBehavior npc)
	{
		switch(m_iEventCount)
		{
		case 2:
			if(npc is NPCBehavior)
			{
				// At count 2, a non-NPC enemy gets nothing and the base is not called.
				UtilManager.TakeKnockBack(parent.gameObject, LANVAREX.KnockBackDir.KnockBack_RightDiagonal, LastAttack2Value.x, LastAttack2Value.y);
				npc.Action(LANVAREX.CharacterAction.ACTION_DAMAGED);
			}
			break;
		
		default:
			base.LastAttackEvent(parent, npc);
			break;
		}
	}
}

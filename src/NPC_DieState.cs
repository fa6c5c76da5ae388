using UnityEngine;

/// <summary>
/// Plays the "Die" animation and turns off the NPC's body collider if one exists. It assumes the
/// parent is an NPCBehavior.
/// </summary>
public class NPC_DieState : DieState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(this.gameObject, "Die");
		NPCBehavior npc = parent as NPCBehavior;
		if (npc.BodyCollision && npc.BodyCollision.collider2D)
		{
			npc.BodyCollision.collider2D.enabled = false;
		}
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

using UnityEngine;

/// <summary>
/// After CharacterStateRoot's entry, plays the "Idle" animation. Leaving only defers to the base.
/// </summary>
public class NPC_IdleState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "Idle");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

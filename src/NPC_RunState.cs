using UnityEngine;

/// <summary>
/// A move state that plays the "Run" animation after the base entry and defers to the base on
/// leave.
/// </summary>
public class NPC_RunState : MoveState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "Run");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

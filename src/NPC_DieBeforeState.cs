using UnityEngine;

/// <summary>
/// After DieState's entry, plays "DieBefore". Leaving only defers to the base state.
/// </summary>
public class NPC_DieBeforeState : DieState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(this.gameObject, "DieBefore");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

using UnityEngine;

/// <summary>
/// A damaged state that plays "DamagedB" after DamagedState's entry, and only defers to the base on
/// leave.
/// </summary>
public class NPC_DamagedNotUseShadowState : DamagedState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(this.gameObject, "DamagedB");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

using UnityEngine;

/// <summary>
/// A damaged state that plays "DamagedLast" after DamagedState's entry. Leaving only defers to the
/// base.
/// </summary>
public class NPC_LastDamagedState : DamagedState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "DamagedLast");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

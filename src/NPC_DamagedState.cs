using UnityEngine;

/// <summary>
/// After DamagedState's entry, plays the NPC's "Damaged" animation. Leaving only defers to the
/// base.
/// </summary>
public class NPC_DamagedState : DamagedState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "Damaged");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

using UnityEngine;

/// <summary>
/// After RunAwayState's entry, plays the "Runaway" animation. Leaving only defers to the base.
/// </summary>
public class NPC_RunAwayState : RunAwayState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "Runaway");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

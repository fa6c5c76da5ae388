/*
 * Runs Attack1State's entry but plays the "Attack2" animation instead.
 */
using UnityEngine;

public class NPC_Attack2State : Attack1State
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "Attack2");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

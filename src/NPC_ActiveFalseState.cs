/*
 * Adds nothing to ActiveFalseState. Entry and leave both go straight to the base.
 */
using UnityEngine;

public class NPC_ActiveFalseState : ActiveFalseState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

/*
 * State that runs the base entry logic, then plays the DashAttackWait clip on this object.
 */
using UnityEngine;

public class PythonDashAttackWaitState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "DashAttackWait");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

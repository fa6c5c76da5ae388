/*
 * State that runs the base entry logic, then plays the DashAttackEndRevert clip on this object.
 */
using UnityEngine;

public class PythonDashAttackEndRevertState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "DashAttackEndRevert");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

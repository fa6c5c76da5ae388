/*
 * State that runs the base entry logic, then plays the RevertComplete clip on this object.
 */
using UnityEngine;

public class PythonDashAttackEndRevertCompleteState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "RevertComplete");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

/*
 * State that runs the base entry logic, then plays the FireAttack clip on this object.
 */
using UnityEngine;

public class PythonFireAttackState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "FireAttack");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

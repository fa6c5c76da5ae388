/*
 * State that runs the base entry logic, then plays the Egg clip on this object.
 */
using UnityEngine;

public class PythonEggAttackState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "Egg");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

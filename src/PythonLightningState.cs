/*
 * State that runs the base entry logic, then plays the Lightning clip on this object.
 */
using UnityEngine;

public class PythonLightningState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "Lightning");
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

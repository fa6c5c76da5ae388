/*
 * State that plays the EarthQuakeStand clip, then runs the base entry logic on this object.
 */
using UnityEngine;

public class SnowManEarthQuakeStandAttack : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		TK2DHelper.PlayAnimation(gameObject, "EarthQuakeStand");
		base.OnEnter(callback);
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

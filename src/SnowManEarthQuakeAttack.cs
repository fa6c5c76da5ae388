/*
 * State that plays the EarthQuake clip, then runs the base entry logic on this object.
 */
using UnityEngine;

public class SnowManEarthQuakeAttack : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		TK2DHelper.PlayAnimation(gameObject, "EarthQuake");
		base.OnEnter(callback);
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

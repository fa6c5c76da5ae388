/*
 * After the base jump-2 attack event, asks the parent to run SetIsJump2Attack3, with no error if
 * nothing there handles it.
 */
using UnityEngine;

public class JangbiWeaponBehavior : PCWeaponBehavior
{
	protected override void Init ()
	{
		base.Init ();
	}
	
	protected override void Jump2AttackEvent(Transform parent, string AnimationName)
	{
		base.Jump2AttackEvent(parent, AnimationName);
		UtilManager.CallFunctionFromTarget(parent, "SetIsJump2Attack3", SendMessageOptions.DontRequireReceiver);
	}
}

using UnityEngine;

/// <summary>
/// After Jump1AttackState's entry, plays "Jump1Attack". Leaving only defers to the base.
/// </summary>
public class NPC_Jump1AttackState : Jump1AttackState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(this.gameObject, "Jump1Attack");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

using UnityEngine;

/// <summary>
/// After CharacterStateRoot's entry, plays the "HideBegin" animation. Leaving only defers to the
/// base.
/// </summary>
public class NPC_ShowState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "HideBegin");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

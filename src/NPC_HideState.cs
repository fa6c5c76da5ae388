using UnityEngine;

/// <summary>
/// After CharacterStateRoot's entry, plays the "HideEnd" animation. Leaving only defers to the
/// base.
/// </summary>
public class NPC_HideState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation( this.gameObject, "HideEnd");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

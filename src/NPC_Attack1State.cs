/*
 * Plays the NPC's "Attack1" animation after the base entry, with a sword sound or punch sound for
 * some attackers.
 */
using UnityEngine;

public class NPC_Attack1State : Attack1State
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		// Matches exact object names only.
		if (this.gameObject.name == "SwordMaster" || this.gameObject.name == "AlienType01" || this.gameObject.name == "AlienType02")
		{
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
		}
		// Assumes the object has an NPCBehavior. A named destroyer plays both sounds.
		if (this.gameObject.GetComponent<NPCBehavior>().isDestroyer)
		{
			UnitySingleton<AudioManager>.instance.PlaySound("Punch02", false, 0);
		}
		TK2DHelper.PlayAnimation( this.gameObject, "Attack1");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

/*
 * A one-shot trigger latch: the first player body that enters asks the parent object to run
 * BombManBombEvent, and later player contacts are ignored until the switch is cleared again.
 */
using UnityEngine;

using LANVAREX;

public class BombManCollision : CharacterCollisionBase
{
	bool isTriggerSwitch;
	public bool GETIsBombManTriggerSwitch
	{
		set { isTriggerSwitch = value; }
		get { return isTriggerSwitch; }
	}
	
	void BombManTriggerSwitchInit()
	{
		GETIsBombManTriggerSwitch = false;
	}
	
	protected override void TriggerEnterEvent(GameObject character)
	{
		if(!GETIsBombManTriggerSwitch && character.layer == LayerNumber.PCBodyLayer)
		{
			GETIsBombManTriggerSwitch = true;
			
			UtilManager.CallParentFunctionFromTarget(this.gameObject, "BombManBombEvent");
		}
		
		base.TriggerEnterEvent(character);
	}
}

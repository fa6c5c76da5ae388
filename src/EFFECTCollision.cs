/*
 * Reports a counter attack once per enable: the first player weapon that enters sends
 * CounterAttackSuccess to the locked-on NPC, and later hits are ignored until the object is
 * disabled or re-enabled.
 */
using UnityEngine;

using LANVAREX;

public class EFFECTCollision : CharacterCollisionBase
{
	bool isPcWeapon = false;
	
	void OnEnable()
	{
		isPcWeapon = false;
	}
	
	void OnDisable()
	{
		isPcWeapon = false;
	}
	
	protected override void TriggerEnterEvent(GameObject character)
	{
		if(character.gameObject.layer == LayerNumber.PCWeapoLayer && !isPcWeapon)			
		{
			isPcWeapon = true;
			
			UnitySingleton<InGamePlayManager>.instance.GETUseLockOnNPC.SendMessage("CounterAttackSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
}

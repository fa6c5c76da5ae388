/*
 * Command that forwards its argument, as a System.Action, to the buy-character panel's
 * ChangeCharacter, but only if a panel was given when it was built.
 */
using UnityEngine;
using LANVAREX;
using NetworkPacketProtocol;


//시스템관련
public class UIBuyCharacterChangeCharacter : Command
{
	UIBuyCharacterPanel		panelBuyCharacter;
	
	public UIBuyCharacterChangeCharacter( UIBuyCharacterPanel buyCharacterPanel )
	{
		if( buyCharacterPanel != null )
		{
			panelBuyCharacter = buyCharacterPanel;
		}
	}
	
	public override bool Excute (object arg)
	{
		// The cast throws if arg is anything other than a System.Action or null.
		System.Action 		func = (System.Action)arg;
		
		if( panelBuyCharacter != null )
		{
			panelBuyCharacter.ChangeCharacter( func );
		}
		
			
		return base.Excute (arg);
	}
}

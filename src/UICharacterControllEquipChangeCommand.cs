/*
 * Forwards commands to a UICharacterControllPanel. Excute(args) unpacks four positional arguments
 * (parent GameObject, Vector3 position, an int cast to CharacterLobbyState, weapon index string)
 * and calls ChangePlayerEquipment. The generic Excute returns the panel's player body object.
 */
using UnityEngine;

public class UICharacterControllEquipChangeCommand : Command
{
	private UICharacterControllPanel characterControllPanel;

	public UICharacterControllEquipChangeCommand(UICharacterControllPanel controllPanel)
	{
		this.characterControllPanel = controllPanel;
	}

	public override bool Excute(params object[] args)
	{
		// The casts are direct, so arguments in the wrong order or of the wrong type throw
		// InvalidCastException before the panel is called.
		this.characterControllPanel.ChangePlayerEquipment((GameObject)args[0], (Vector3)args[1], (LANVAREX.CharacterLobbyState)((int)args[2]), (string)args[3]);
		return base.Excute(args);
	}

	public override object Excute<T>()
	{
		return this.characterControllPanel.GetPlayer();
	}
}

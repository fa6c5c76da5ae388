/// <summary>
/// Command that passes its arguments to the stored panel's ItemLevelUp, if a panel exists, then
/// returns the base Excute result.
/// </summary>
public class EquipPanelEquipLevelUpCommand : Command
{
	UIInventoryEquipInfoPanel equipInven;

	public EquipPanelEquipLevelUpCommand(UIInventoryEquipInfoPanel invenEquip)
	{
		if(invenEquip != null)
		{
			equipInven = invenEquip;
		}
	}

	public override bool Excute(params object[] args)
	{
		// The field stays null when constructed with null, so the level-up call is skipped.
		if(equipInven != null)
		{
			equipInven.ItemLevelUp(args);
		}
		return base.Excute(args);
	}
}

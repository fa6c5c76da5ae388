/*
 * Wraps an equipment info panel as a command; each Excute tells that panel to activate its
 * card-upgrade button and returns true.
 */
using UnityEngine;

public class InventoryCardUpgradeButtonActiveCommand : Command
{
    UIInventoryEquipInfoPanel equipInven;

	public InventoryCardUpgradeButtonActiveCommand(UIInventoryEquipInfoPanel invenEquip)
    {
        if(invenEquip != null)
        {
            equipInven = invenEquip;
        }
    }

    public override bool Excute()
    {
        equipInven.ExternalCardUpgradeButtonActive();
        return true;
    }
}

/*
 * Drives the card-upgrade view of an inventory panel. How the argument is read depends on whether
 * that view is already open.
 */
using UnityEngine;

public class InventoryCardUpgradeCommand : Command
{
    private UIInventoryPanel inventoryPanel;

    public InventoryCardUpgradeCommand(UIInventoryPanel panelInventory)
    {
        if (panelInventory != null)
        {
            inventoryPanel = panelInventory;
        }
    }

    public override bool Excute(object arg)
    {
        if (inventoryPanel != null)
        {
            // Once the upgrade panel is open, the argument is cast to an int count. Before that,
            // it is read as an item key that opens the panel.
            if (inventoryPanel.GETInventoryPanelOpenState == LANVAREX.InventoryState.CARD_UPGRADE_PANEL)
            {
                int itemCount = (int)arg;
                inventoryPanel.SetDesCard(itemCount);
            }
            else
            {
                string itemPK = arg as string;
                // Null, empty and "0" keys are ignored, so no upgrade panel opens for them.
                if (itemPK != null && itemPK != string.Empty && itemPK != "0")
                {
                    inventoryPanel.OpenCardUpgrade(itemPK);
                }
            }
        }

        // This overload returns false in every case, whichever branch ran.
        return false;
    }

    /// <summary>
    /// The parameterless form only reports whether the upgrade panel is currently open.
    /// </summary>
    public override bool Excute()
    {
        if (inventoryPanel.GETInventoryPanelOpenState == LANVAREX.InventoryState.CARD_UPGRADE_PANEL)
        {
            return true;
        }

        return false;
    }
}

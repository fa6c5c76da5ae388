/*
 * Re-sorts an inventory panel using whichever category the panel currently has selected. It can
 * optionally run a callback after sorting.
 */
using UnityEngine;

public class InventorySortCommand : Command
{
    private UIInventoryPanel invenPanel;

    public InventorySortCommand(UIInventoryPanel panelInven)
    {
        if (panelInven != null)
        {
            invenPanel = panelInven;
        }
    }

    public override bool Excute()
    {
        InventorySort();

        return base.Excute();
    }

    /// <summary>
    /// The callback runs only after the sort has finished, so it sees the newly sorted inventory.
    /// </summary>
    public override bool Excute(System.Action action)
    {
        InventorySort();

        if (action != null)
        {
            action();
            action = null;
        }

        return base.Excute(action);
    }

    private void InventorySort()
    {
        if (invenPanel != null)
        {
            // Each of the five listed categories calls its own sort. Any other state, such as
            // NONE, leaves the inventory unsorted.
            switch (invenPanel.GETSortInventoryState)
            {
                case LANVAREX.InventoryType.ALL:
                    invenPanel.ExternalInventoryAllSort();
                    break;
                case LANVAREX.InventoryType.WEAPON:
                    invenPanel.ExternalInventoryWeaponSort();
                    break;
                case LANVAREX.InventoryType.ARMOR:
                    invenPanel.ExternalInventoryArmorSort();
                    break;
                case LANVAREX.InventoryType.CARD:
                    invenPanel.ExternalInventoryCardSort();
                    break;
                case LANVAREX.InventoryType.STUFF:
                    invenPanel.ExternalInventoryStuffSort();
                    break;
            }
        }
    }
}

using UnityEngine;
using System;

public class InventoryCardUpgradeEqualsCommand : Command
{
    private UIInventoryPanel inventoryPanel;

    public InventoryCardUpgradeEqualsCommand(UIInventoryPanel panelInventory)
    {
        if (panelInventory != null)
        {
            inventoryPanel = panelInventory;
        }
    }

    public override bool Excute(object arg)
    {
        //검사 결과 true는 같은 등급이 있다는 것.
        //false는 같은 등급이 없다는 것.
        string itemPK = arg as string;
        // The key must parse as an int; Convert.ToInt32 gives 0 for null and throws on non-numeric
        // text.
        if (inventoryPanel != null && inventoryPanel.GetSameStarGradeItem(Convert.ToInt32(itemPK)))
        {
            return true;
        }

        return false;
    }
}

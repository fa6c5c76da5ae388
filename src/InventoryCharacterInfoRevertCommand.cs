/*
 * Switches an inventory panel back to its character panel and skips the call when no panel was
 * given.
 */
using UnityEngine;

public class InventoryCharacterInfoRevertCommand : Command
{
    private UIInventoryPanel invenPanel;

    public InventoryCharacterInfoRevertCommand(UIInventoryPanel panelInven)
    {
        if (panelInven != null)
        {
            invenPanel = panelInven;
        }
    }

    public override bool Excute()
    {
        if (invenPanel != null)
        {
            invenPanel.OpenCharacterPanel();
        }

        return base.Excute();
    }
}

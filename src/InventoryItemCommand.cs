/*
 * Looks up inventory items on a panel by string key, or returns the inventory count.
 */
using UnityEngine;

public class InventoryItemCommand : Command
{
    private UIInventoryPanel invenPanel;

    public InventoryItemCommand(UIInventoryPanel panelInven)
    {
        if (panelInven != null)
        {
            invenPanel = panelInven;
        }
    }

    public override object Excute<T>(params object[] args)
    {
        string strPK = string.Empty;

        // The last non-null string argument is taken as the key. With none, the lookup receives an
        // empty string.
        for (int i = 0; i < args.Length; i++)
        {
            if ((args[i] != null) && (args[i] is string))
            {
                strPK = (string)args[i];
            }
        }

        InventoryItem Item = invenPanel.GetInventoryPanelItem(strPK);

        return Item;
    }

    /// <summary>
    /// The count comes back boxed as an object.
    /// </summary>
    public override object Excute<T>()
    {
        return invenPanel.GetInventoryCount();
    }
}

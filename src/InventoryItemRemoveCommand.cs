/*
 * Removes an item from an inventory panel by its string key.
 */
using UnityEngine;

public class InventoryItemRemoveCommand : Command
{
    private UIInventoryPanel invenPanel;

    public InventoryItemRemoveCommand(UIInventoryPanel panelInven)
    {
        if (panelInven != null)
        {
            invenPanel = panelInven;
        }
    }

    public override bool Excute(object arg)
    {
        // The direct cast throws if the argument is a non-string object.
        invenPanel.ItemRemove((string)arg);

        return base.Excute(arg);
    }

    public override bool Excute(params object[] args)
    {
        string strPK = string.Empty;

        // As in the item lookup, the last non-null string becomes the key, and an empty key is
        // removed when none is given.
        for (int i = 0; i < args.Length; i++)
        {
            if ((args[i] != null) && (args[i] is string))
            {
                strPK = (string)args[i];
            }
        }

        invenPanel.ItemRemove(strPK);

        return base.Excute(args);
    }
}

/*
 * Relays equipment changes to an inventory panel. A single string argument is parsed as an
 * inventory type and passed to the panel's equip-change method. A variable argument list can also
 * carry a sprite, and both values go to the panel's item-swap method.
 */
using UnityEngine;

public class EquipmentEquippedCommand : Command
{
    private UIInventoryPanel invenPanel;

    public EquipmentEquippedCommand(UIInventoryPanel panelInven)
    {
        if (panelInven != null)
        {
            invenPanel = panelInven;
        }
    }

    public override bool Excute(object arg)
    {
        // If the argument is not a string this yields null, and that null is what gets parsed.
        string equipType = arg as string;

        LANVAREX.InventoryType convertType = UtilManager.StringToEnum<LANVAREX.InventoryType>(equipType);

        invenPanel.EquipingChange(convertType);

        return base.Excute(arg);
    }

    public override bool Excute(params object[] args)
    {
        LANVAREX.InventoryType convertType = LANVAREX.InventoryType.NONE;
        UISprite _eqItem = null;

        if (invenPanel != null)
        {
            // The arguments are matched by type rather than position, and the last string and last
            // sprite win. For ("WEAPON", sprite) the type becomes WEAPON; with no string the type
            // stays NONE, and with no sprite the item stays null.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] is string)
                {
                    convertType = UtilManager.StringToEnum<LANVAREX.InventoryType>(args[i] as string);
                }

                if (args[i] is UISprite)
                {
                    _eqItem = args[i] as UISprite;
                }
            }

            // Both values are forwarded even when still at their defaults.
            invenPanel.ChangeEqupingItem(convertType, _eqItem);
        }

        return base.Excute(args);
    }
}

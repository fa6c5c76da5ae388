/*
 * Resets a card result panel when executed, returning false and doing nothing when no panel was
 * given.
 */
using UnityEngine;

public class UICardResultPanelMultipleRepickCommand : Command
{
    UICardResultPanel mPanel;
    public UICardResultPanelMultipleRepickCommand(UICardResultPanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if (mPanel == null)
        {
            return false;
        }

        mPanel.Reset();
        return true;
    }
}

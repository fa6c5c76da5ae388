/*
 * Commands that pass a game HUD action to the UIGamePanel given at construction. Each Excute
 * returns false when no panel was given; otherwise it calls the panel and returns true. The
 * exception is ResetManaMaxCommand's no-argument Excute, which does nothing and returns true.
 */
using UnityEngine;

public class IncreaseRushCommand : Command
{
    private UIGamePanel mPanel;
    
    public IncreaseRushCommand(UIGamePanel panel)
    {
        mPanel = panel;
    }
    
    public override bool Excute()
    {
        if (mPanel == null)
            return false;
        
        mPanel.IncreaseRushCount();
        
        return true;
    }
}

public class ResetRushCommand : Command
{
    private UIGamePanel mPanel;
    
    public ResetRushCommand(UIGamePanel panel)
    {
        mPanel = panel;
    }
    
    public override bool Excute()
    {
        if (mPanel == null)
            return false;
        
        mPanel.ResetRush(false);
        
        return true;
    }
}

public class ResetManaMaxCommand : Command
{
    private UIGamePanel mPanel;

    public ResetManaMaxCommand(UIGamePanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        return true;
    }

    public override bool Excute(object arg)
    {
        if (mPanel == null)
            return false;

        // The argument must be a boxed int; any other value throws InvalidCastException before the
        // panel is touched.
        System.Int32 maxMana = (System.Int32)arg;

        mPanel.ResetManaMax(maxMana);

        return base.Excute(arg);
    }
}

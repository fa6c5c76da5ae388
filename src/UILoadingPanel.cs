/*
 * Loading panel that adds nothing to UIPanelBase beyond calling the base initialisers.
 */
using UnityEngine;

public class UILoadingPanel : UIPanelBase {
    
    public UILoadingPanel()
    {
        
    }
    public override void Awake_Init ()
    {
        base.Awake_Init();
        
    }
    public override void Init ()
    {
        base.Init ();
    }
}

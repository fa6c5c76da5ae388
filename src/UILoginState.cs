/*
 * Login UI state: entering loads LoginScene and, in the load callback, shows the title panel and
 * keeps a reference to it; leaving passes that panel to MomoryReset, then hides the title panel.
 */
using UnityEngine;
using System;

public class UILoginState : UIStateBase {
    private UIPanelBase titlePanelBase;
    public override void OnEnter( Action callback ) {
        base.OnEnter(callback);
        UnitySingleton<UtilManager>.instance.LoadLevel("LoginScene", ()=>
            {
                titlePanelBase = UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.TITLE_PANEL, false );
            });
    }
    public override void OnLeave( Action callback ) {
        MomoryReset(titlePanelBase);
        UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.TITLE_PANEL );
        
        base.OnLeave( callback );
    }
}

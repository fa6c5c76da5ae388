/*
 * UI state that shows the little loading panel after the base enter handler and hides it before
 * the base leave handler.
 */
using UnityEngine;
using System;

public class UILittleLoadingState : UIStateBase {

    public override void OnEnter( Action callback ) {
        base.OnEnter(callback);

        UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.LITTLE_LOADING_PANEL , true );
        
    }

    public override void OnLeave( Action callback ) {
        
        UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.LITTLE_LOADING_PANEL);
        
        base.OnLeave( callback );
    }
}

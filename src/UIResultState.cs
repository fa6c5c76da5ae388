/*
 * Result UI state. Entering shows the result panel, asks it for the game result when it is a
 * UIGameResultPanel, and turns multi-touch off on the UI camera. Leaving releases in-game objects,
 * switches the TK2D camera off and hides the black background, main game and result panels before
 * the base handler runs.
 */
using UnityEngine;
using System;
using LANVAREX;

public class UIResultState : UIStateBase {
    
    public override void OnEnter( Action callback ) {
        base.OnEnter(callback);
        
        UIPanelBase panelBase;
        
        panelBase = UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.RESULT_PANEL, false );
        
        // The panel may be missing or of another type; the request is made only when both checks
        // pass.
        if (panelBase)
        {
            UIGameResultPanel panel = panelBase as UIGameResultPanel;
            if ( panel )
            {
                panel.RequestGameResult();
            }
        }

        GameObject uiCamera = UnitySingleton<UIManager>.instance.UICamera;
        if (uiCamera)
        {
            UICamera uiCam = uiCamera.GetComponent<UICamera>(); 
            if (uiCam)
            {
                uiCam.allowMultiTouch = false;
            }
        }

    }

    
    public override void OnLeave( Action callback ) {
        UnitySingleton<InGamePlayManager>.instance.ReleaseObjectFromMemory();
        UnitySingleton<TK2DHelper>.instance.TK2DCameraController(TK2DCameraSwitch.OFF, 0.0f);

        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.BLACK_BACKGROUND_PANEL);

        UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.MAINGAME_PANEL);
        UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.RESULT_PANEL); 


        base.OnLeave( callback );
    }
}

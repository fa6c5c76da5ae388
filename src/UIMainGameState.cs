/*
 * Main-game UI state. Entering shows the main game panel, adds an entry to the player's damage
 * text display, turns the TK2D camera on with FitVisible auto-scaling and enables multi-touch on
 * the UI camera; leaving only runs the base handler.
 */
using UnityEngine;
using System.Collections;
using System;
using LANVAREX;
using System.Collections.Generic;

public class UIMainGameState : UIStateBase {

    public override void OnEnter( Action callback ) {
        base.OnEnter(callback);

        UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.MAINGAME_PANEL, false );
        
        // Any exception from this chain, such as a missing player, is swallowed, and
        // SetDisplayDamageHud retries the same Add.
        try
        {
            UnitySingleton<InGamePlayManager>.instance.GetPlayer.GetDisplayDamaged.GetText.Add(1, Color.clear, 0.1f, CustomColor.NguiDamageGradiantLow, CustomColor.NguiDamageGradiantTop);
            
        }
        catch
        {
            StartCoroutine("SetDisplayDamageHud");
        }

        UnitySingleton<TK2DHelper>.instance.TK2DCameraController(TK2DCameraSwitch.ON, 0.0f);

        if (UnitySingleton<TK2DHelper>.instance.GetTk2dCamera() != null)
            UnitySingleton<TK2DHelper>.instance.GetTk2dCamera().CurrentResolutionOverride.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitVisible;

        GameObject uiCamera = UnitySingleton<UIManager>.instance.UICamera;
        if (uiCamera)
        {
            UICamera uiCam = uiCamera.GetComponent<UICamera>();
            if (uiCam)
            {
                // Multi-touch is on during play; UIResultState turns it off again.
                uiCam.allowMultiTouch = true;
            }
        }

    }
    /// <summary>
    /// Waits one frame at a time until the player and its damage display exist, then makes the same
    /// Add; a null text ends the coroutine without adding.
    /// </summary>
    IEnumerator SetDisplayDamageHud()
    {
        while (UnitySingleton<InGamePlayManager>.instance.GetPlayer == null)
            yield return null;

        while (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GetDisplayDamaged == null)
            yield return null;

        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GetDisplayDamaged.GetText == null)
            yield break;

        UnitySingleton<InGamePlayManager>.instance.GetPlayer.GetDisplayDamaged.GetText.Add(1, Color.clear, 0.1f, CustomColor.NguiDamageGradiantLow, CustomColor.NguiDamageGradiantTop);
    }
    public override void OnLeave( Action callback ) {
        base.OnLeave(callback);
    }
}

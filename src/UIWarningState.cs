/*
 * Warning UI state: shows the warning panel after the base enter handler and hides it before the
 * base leave handler.
 */
using UnityEngine;
using System;

public class UIWarningState : UIStateBase {
	
	public override void OnEnter( Action callback ) {
		base.OnEnter(callback);
		
		UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.WARNING_PANEL , true );
		
	}
	
	public override void OnLeave( Action callback ) {
		
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.WARNING_PANEL);
		
		base.OnLeave( callback );
	}
}

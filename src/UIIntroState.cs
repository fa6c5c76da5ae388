using LANVAREX;
using UnityEngine;

/// <summary>
/// 인트로 상태
/// </summary>
public class UIIntroState : UIStateBase
{
	/// <summary>
	/// 인트로 씬으로 전환
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnEnter(System.Action callback)
	{
		// The intro does not unload bundles or queue any. It only switches scene and then shows
		// its panel.
		base.OnEnter(callback);
		UnitySingleton<UtilManager>.instance.LoadLevel("IntroScene",
			() =>
			{
				// The panel is shown only after IntroScene has loaded.
				UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.INTRO_PANEL, true);
			}
		);
	}

	/// <summary>
	/// 인트로 변경시
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnLeave(System.Action callback)
	{
		// The intro panel is hidden before the base leave callback runs.
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.INTRO_PANEL);
		base.OnLeave(callback);
	}
}

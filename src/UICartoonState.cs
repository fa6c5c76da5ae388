/*
 * Shows the cartoon screen. OnEnter unloads current bundles and loads CartoonScene, and only once
 * that scene is loaded does it request the font, UI panel and game table bundles. The completion
 * callback for those bundles shows the cartoon panel, and OnLeave hides it before the base leave
 * logic runs.
 */
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 만화씬 스테이트
/// </summary>
public class UICartoonState : UIStateBase
{
	/// <summary>
	/// 히스토리 씬으로 전환
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();
		UnitySingleton<UtilManager>.instance.LoadLevel("CartoonScene", 
			() =>
			{
				// Only three bundles are queued here. The font entry is the one marked
				// DisableInGameSceneOnly.
				List<AssetBundleFromSceneInfo> infoList = new List<AssetBundleFromSceneInfo>();
				AssetBundleFromSceneInfo info = new AssetBundleFromSceneInfo();
				info.bundleName = AssetBundleID.FontResources;
				info.loadType = (int)ResourcesLoadType.DisableInGameSceneOnly;
				infoList.Add(info);
				info.bundleName = AssetBundleID.UIPanelResources;
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				info.bundleName = AssetBundleID.GameTables;
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(infoList.ToArray(), OnResponseResource);
			}
		);
	}

	/// <summary>
	/// 리소스를 다불러온 경우
	/// </summary>
	private void OnResponseResource()
	{
		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CARTOON_PANEL, false);
	}

	/// <summary>
	/// 만화씬 상태 변경시
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnLeave(System.Action callback)
	{
		// The panel is hidden before base.OnLeave is called.
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.CARTOON_PANEL);
		base.OnLeave(callback);
	}
}

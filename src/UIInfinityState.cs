/*
 * Prepares an infinity-war stage. OnEnter picks today's stage number for the chosen difficulty
 * from saved player prefs and stores it in DataManager.GETSelectProb. It then unloads current
 * bundles and requests a bundle list built around that number, with OnResponseObjects as the
 * completion callback. That callback shows the map-name panel, stores it and starts
 * ResourcesLoadAll, and OnLeave plays the panel's end event when it was set. No chapter is read
 * here: the saved number alone selects the background, monster, barricade, field and field flow
 * bundles.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 무한의 전장 UI Sequence State
/// </summary>
public class UIInfinityState : UIStateBase
{
	/// <summary>
	/// 맵 이름출력 패널 레퍼런스
	/// </summary>
	private UIMapNamePanel mapNamePanel = null;

	/// <summary>
	/// 리소스 로드 함수
	/// </summary>
	/// <param name="callback">콜백 함수호출</param>
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter( callback );
		// Normal reads the Normal key, and every other difficulty value falls through to the Hard
		// key. GETSelectProb is written before any bundle name is built because the names below
		// read it back.
		if (UnitySingleton<DataManager>.instance.GETInfinityDifficulty == (int)InfinityWarDifficulty.Normal)
		{
			UnitySingleton<DataManager>.instance.GETSelectProb = CustomPlayerPrefs.GetIntData(DataKey.InfinityWarTodayNumber_Normal);
		}
		else
		{
			UnitySingleton<DataManager>.instance.GETSelectProb = CustomPlayerPrefs.GetIntData(DataKey.InfinityWarTodayNumber_Hard);
		}

		// The unload is requested after the stage number is chosen and before the new list is
		// built.
		UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();

		List<AssetBundleFromSceneInfo> infoList = new List<AssetBundleFromSceneInfo>();
		AssetBundleFromSceneInfo info = new AssetBundleFromSceneInfo();
		info.bundleName = AssetBundleID.FontResources;
		info.loadType = (int)ResourcesLoadType.DisableInGameSceneOnly;
		infoList.Add(info);
		if (Singleton<PlayerAccountManager>.instance.selectChar == PlayerCharacterType.joun)
		{
			info.bundleName = AssetBundleID.InGameJounWeaponCollectionData;
		}
		else if (Singleton<PlayerAccountManager>.instance.selectChar == PlayerCharacterType.jangbi)
		{
			info.bundleName = AssetBundleID.InGameJangbiWeaponCollectionData;
		}
		else if (Singleton<PlayerAccountManager>.instance.selectChar == PlayerCharacterType.kuwan)
		{
			info.bundleName = AssetBundleID.InGameKuwanwooWeaponCollectionData;
		}
		else if (Singleton<PlayerAccountManager>.instance.selectChar == PlayerCharacterType.lorrovio)
		{
			info.bundleName = AssetBundleID.InGameLorrovioWeaponCollectionData;
		}
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGamePCnWeapon;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		// Item effects are InGameSceneOnly here, while the boss, guerrilla and trial states load
		// them AnyTime.
		info.bundleName = AssetBundleID.InGameItemEffect;
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGamePCEffect;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameSuperAttack;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameSuperAttackCharge;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGamePublicEffect;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameHorseEvent;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameItem;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameEtcResources;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		// The barricade group is InGameBarricadeStage123 for every difficulty and stage number in
		// this mode.
		info.bundleName = AssetBundleID.InGameBarricadeStage123;
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameNPCEffect;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameSuperAttackMonster;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameEvent;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.UIPanelResources;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.ParticleInGameResources;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		// Queues NPC stage bundles 1 through 5 via i + 1, all AnyTime, instead of one stage picked
		// by chapter.
		for (int i = 0; i < 5; ++i)
		{
			info.bundleName = string.Format(AssetBundleID.InGameNPCStage, i + 1);
			info.loadType = (int)ResourcesLoadType.AnyTime;
			infoList.Add(info);
		}
		// The background uses the saved number as is, without the "0" prefix added to the four
		// infinity bundles below.
		info.bundleName = string.Format(AssetBundleID.InGameAndLobbyStageBackGround, UnitySingleton<DataManager>.instance.GETSelectProb);
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);
		// The prefix is plain string concatenation, not padding. A saved number 3 gives "03",
		// while 12 would give "012".
		info.bundleName = string.Format(AssetBundleID.InfinityMonster, "0" + UnitySingleton<DataManager>.instance.GETSelectProb);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InfinityBarricade, "0" + UnitySingleton<DataManager>.instance.GETSelectProb);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InfinityField, "0" + UnitySingleton<DataManager>.instance.GETSelectProb);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InfinityFieldFlow, "0" + UnitySingleton<DataManager>.instance.GETSelectProb);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);

		info.bundleName = AssetBundleID.GameTables;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);

		// OnResponseObjects runs when the controller reports the list loaded. Nothing after this
		// request happens in OnEnter.
		UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(infoList.ToArray(), OnResponseObjects);
	}

	/// <summary>
	/// 씬로드가 끝나면 호출되는 함수
	/// </summary>
	private void OnResponseObjects()
	{
		// The as cast yields null for any other panel type, and OnLeave checks for that.
		mapNamePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MAPNAME_PANEL, true) as UIMapNamePanel;
		ResourcesLoad.instance.ResourcesLoadAll();
	}

	/// <summary>
	/// 챕터 테마 상태 변경시
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnLeave( System.Action callback )
	{
		// Skipped when leaving before loading completed. The end event precedes base.OnLeave.
		if (mapNamePanel != null)
		{
			mapNamePanel.PlayEndEvent();
		}
		base.OnLeave( callback );
	}
}

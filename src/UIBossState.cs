/*
 * Prepares a boss-dungeon stage without loading a scene by name. On entry it unloads the current
 * asset bundles and maps the boss-dungeon chapter to a background number and a barricade key. It
 * then builds an ordered list of bundles with their load types and asks the asset bundle
 * controller to load them. When the controller reports completion, OnResponseObjects shows the
 * map-name panel, keeps it in mapNamePanel and starts ResourcesLoadAll. OnLeave uses that stored
 * panel to play its end event before the base leave logic runs.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// 보스 던전 스테이트
/// </summary>
public class UIBossState : UIStateBase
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
		// The base entry runs first. The unload request is made before the new list is built and
		// requested.
		base.OnEnter(callback);
		UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();
		// Read once and reused by both chapter switches and by the four formatted boss bundle
		// names below. The stage lookup further down reads the chapter property again.
		int _chapter = UnitySingleton<DataManager>.instance.GETBossDungeonChapter;
		int _backGround = 0;
		string _bossBarricadeNumber = string.Empty;
		// Only Chapter5BossDungeon is mapped. It gives background 1 and barricade key "1_1", so
		// the NPC stage, background and boss-appear atlas patterns are formatted with 1 and the
		// boss field pattern with "1_1". Any other chapter keeps the defaults set just above.
		switch ((Chapter)_chapter)
		{
			case Chapter.Chapter5BossDungeon:
				{
					_backGround = 1;
					_bossBarricadeNumber = "1_1";
				}
				break;
		}
		// Each bundle is described by setting bundleName and loadType on info and then adding it.
		// The order of Add calls is the order of the array handed to the controller. The font
		// entry is the only one marked DisableInGameSceneOnly.
		List<AssetBundleFromSceneInfo> infoList = new List<AssetBundleFromSceneInfo>();
		AssetBundleFromSceneInfo info = new AssetBundleFromSceneInfo();
		info.bundleName = AssetBundleID.FontResources;
		info.loadType = (int)ResourcesLoadType.DisableInGameSceneOnly;
		infoList.Add(info);
		// Chooses the weapon collection bundle for the selected character among the four compared
		// types. The load type for this entry is set once after the chain.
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
		info.bundleName = AssetBundleID.InGameEtcEffect;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameItemEffect;
		info.loadType = (int)ResourcesLoadType.AnyTime;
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
		// The NPC stage, barricade, boss field and background entries use InGameSceneOnly. The
		// other entries after the font use AnyTime.
		info.bundleName = string.Format(AssetBundleID.InGameNPCStage, _backGround);
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);
		info.bundleName = AssetBundleID.InGameEtcResources;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		// Only Chapter5BossDungeon sets a barricade bundle name here. The loadType and Add that
		// follow run outside the switch for every chapter.
		switch ((Chapter)_chapter)
		{
			case Chapter.Chapter5BossDungeon:
				{
					info.bundleName = AssetBundleID.InGameBarricadeStage123;
				}
				break;
		}
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameStageBossField, _bossBarricadeNumber);
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameAndLobbyStageBackGround, _backGround);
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
		info.bundleName = AssetBundleID.InGameStageEvent;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);

		StageInfo stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.GETBossDungeonChapter, UnitySingleton<DataManager>.instance.GETBossDungeonStage).Value;
		// A boss value equal to the string "Null" skips the InGameBoss entry, which leaves the
		// list one entry shorter.
		if (stageInfo.boss != "Null")
		{
			info.bundleName = string.Format(AssetBundleID.InGameBoss, stageInfo.boss);
			info.loadType = (int)ResourcesLoadType.AnyTime;
			infoList.Add(info);
		}

		// These four boss-dungeon bundles are formatted with the chapter value itself, not with
		// _backGround.
		info.bundleName = string.Format(AssetBundleID.InGameBossBarricade, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameBossField, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameBossFieldFlow, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameBossMonster, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.UIBossAppearAtlas, _backGround);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.UIPanelResources;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.ParticleInGameResources;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = AssetBundleID.GameTables;
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		// OnResponseObjects is passed as the callback the controller invokes when loading is done.
		// The panel and ResourcesLoadAll happen there, not in OnEnter.
		UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(infoList.ToArray(), OnResponseObjects);
	}

	/// <summary>
	/// 씬로드가 끝나면 호출되는 함수
	/// </summary>
	private void OnResponseObjects()
	{
		// The as cast leaves mapNamePanel null if the returned panel is not a UIMapNamePanel. The
		// null check in OnLeave covers that case.
		mapNamePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MAPNAME_PANEL, true) as UIMapNamePanel;
		ResourcesLoad.instance.ResourcesLoadAll();
	}

	/// <summary>
	/// 챕터 테마 상태 변경시
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnLeave(System.Action callback)
	{
		// Null when loading never completed or the cast failed. The end event is played before
		// base.OnLeave runs.
		if (mapNamePanel != null)
		{
			mapNamePanel.PlayEndEvent();
		}
		base.OnLeave(callback);
	}
}

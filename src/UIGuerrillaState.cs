/*
 * Prepares a guerrilla-dungeon stage without loading a scene by name. OnEnter unloads current
 * bundles and maps the guerrilla chapter to a background number and a barricade key. It then
 * queues the bundle list and requests it with OnResponseObjects as the completion callback. That
 * callback shows the map-name panel, stores it in mapNamePanel and starts ResourcesLoadAll.
 * OnLeave plays the stored panel's end event when present, then runs the base leave logic.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 게릴라 던전 스테이트
/// </summary>
public class UIGuerrillaState : UIStateBase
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
		base.OnEnter(callback);
		UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();

		// Read once for both switches and the four guerrilla bundle names. The stage lookup below
		// reads the chapter property again, together with the stage.
		int _chapter = UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter;
		int _backGround = 0;
		string _guerrillaBarricadeNumber = string.Empty;
		// Three chapters are mapped. Chapter3GuerillaDungeon gives background 1 and key "1_2",
		// Chapter4GuerillaDungeon gives 4 and "4_2", and Chapter6GuerillaDungeon gives 1002 and
		// "1002". Any other chapter keeps the defaults above. The background number feeds the NPC
		// stage, background and boss-appear atlas names, while the key feeds the boss field name.
		switch ((Chapter)_chapter)
		{
			case Chapter.Chapter3GuerillaDungeon:
				{
					_backGround = 1;
					_guerrillaBarricadeNumber = "1_2";
				}
				break;
			case Chapter.Chapter4GuerillaDungeon:
				{
					_backGround = 4;
					_guerrillaBarricadeNumber = "4_2";
				}
				break;
			case Chapter.Chapter6GuerillaDungeon:
				{
					_backGround = 1002;
					_guerrillaBarricadeNumber = "1002";
				}
				break;
		}
		List<AssetBundleFromSceneInfo> infoList = new List<AssetBundleFromSceneInfo>();
		AssetBundleFromSceneInfo info = new AssetBundleFromSceneInfo();
		info.bundleName = AssetBundleID.FontResources;
		info.loadType = (int)ResourcesLoadType.DisableInGameSceneOnly;
		infoList.Add(info);
		// Chooses one of four weapon collection bundles by the selected character. The load type
		// is set after the chain.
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
		// Chapters 3 and 6 share InGameBarricadeStage123, while chapter 4 uses
		// InGameBarricadeStage45. The loadType and Add follow outside the switch.
		switch ((Chapter)_chapter)
		{
			case Chapter.Chapter3GuerillaDungeon:
			case Chapter.Chapter6GuerillaDungeon:
				{
					info.bundleName = AssetBundleID.InGameBarricadeStage123;
				}
				break;
			case Chapter.Chapter4GuerillaDungeon:
				{
					info.bundleName = AssetBundleID.InGameBarricadeStage45;
				}
				break;
		}
		info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
		infoList.Add(info);

		// The stage record is looked up by guerrilla chapter and stage. Unlike the boss state, the
		// boss entry here is queued after the barricade group and before the boss field.
		StageInfo stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage).Value;
		// A boss value equal to the string "Null" skips the InGameBoss entry.
		if (stageInfo.boss != "Null")
		{
			info.bundleName = string.Format(AssetBundleID.InGameBoss, stageInfo.boss);
			info.loadType = (int)ResourcesLoadType.AnyTime;
			infoList.Add(info);
		}

		// For Chapter4GuerillaDungeon, for example, the boss field pattern gets "4_2" and the
		// background pattern below gets 4.
		info.bundleName = string.Format(AssetBundleID.InGameStageBossField, _guerrillaBarricadeNumber);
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
		// These four guerrilla bundles are formatted with the chapter value itself, not the
		// background number.
		info.bundleName = string.Format(AssetBundleID.InGameGuerrillaBarricade, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameGuerrillaField, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameGuerrillaFieldFlow, _chapter);
		info.loadType = (int)ResourcesLoadType.AnyTime;
		infoList.Add(info);
		info.bundleName = string.Format(AssetBundleID.InGameGuerrillaMonster, _chapter);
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
		// OnResponseObjects is the completion callback. OnEnter returns after making this request.
		UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(infoList.ToArray(), OnResponseObjects);
	}

	/// <summary>
	/// 씬로드가 끝나면 호출되는 함수
	/// </summary>
	private void OnResponseObjects()
	{
		// The as cast leaves the field null for any other panel type, and OnLeave checks for that.
		mapNamePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MAPNAME_PANEL, true) as UIMapNamePanel;
		ResourcesLoad.instance.ResourcesLoadAll();
	}

	/// <summary>
	/// 챕터 테마 상태 변경시
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnLeave(System.Action callback)
	{
		// Null if loading never completed or the cast failed. The end event is played before
		// base.OnLeave.
		if (mapNamePanel != null)
		{
			mapNamePanel.PlayEndEvent();
		}
		base.OnLeave(callback);
	}
}

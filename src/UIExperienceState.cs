/*
 * Runs the trial play mode. OnEnter unloads current bundles and loads ExperienceScene. Inside the
 * scene-loaded callback it builds the bundle list from DataManager.Chapter and the trial
 * character, then requests it with OnResponseObjects as completion. OnResponseObjects shows the
 * map-name panel, stores it in mapNamePanel and starts ResourcesLoadAll, and OnLeave plays that
 * panel's end event if it was set. The character comes from ExperienceSelectChar rather than
 * selectChar, and the boss lookup uses a fixed stage instead of the current one.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 체험판을 진행하는 UI Sequence State
/// </summary>
public class UIExperienceState : UIStateBase
{
	/// <summary>
	/// Null until OnResponseObjects runs. Reference fields default to null, so OnLeave's check also
	/// covers leaving before loading finishes.
	/// </summary>
	private UIMapNamePanel mapNamePanel;

	/// <summary>
	/// 리소스 로드 함수
	/// </summary>
	/// <param name="callback">콜백 함수호출</param>
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
        // The unload is requested before the scene load. The whole bundle list is built only
        // inside the LoadLevel callback, so the chapter is read after the scene has loaded.
        UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();
		UnitySingleton<UtilManager>.instance.LoadLevel("ExperienceScene", 
			() =>
			{
				// Drives every chapter-dependent name below: NPC stage, barricade group, boss
				// field, background, stage barricade, field, field flow, monster and boss-appear
				// atlas.
				int _chapter = UnitySingleton<DataManager>.instance.Chapter;
				List<AssetBundleFromSceneInfo> infoList = new List<AssetBundleFromSceneInfo>();
				AssetBundleFromSceneInfo info = new AssetBundleFromSceneInfo();
				info.bundleName = AssetBundleID.FontResources;
				info.loadType = (int)ResourcesLoadType.DisableInGameSceneOnly;
				infoList.Add(info);
				// Uses the trial character selection. The four branches choose one weapon
				// collection bundle, and loadType is set once after the chain.
				if (Singleton<PlayerAccountManager>.instance.ExperienceSelectChar == PlayerCharacterType.joun)
				{
					info.bundleName = AssetBundleID.InGameJounWeaponCollectionData;
				}
				else if (Singleton<PlayerAccountManager>.instance.ExperienceSelectChar == PlayerCharacterType.jangbi)
				{
					info.bundleName = AssetBundleID.InGameJangbiWeaponCollectionData;
				}
				else if (Singleton<PlayerAccountManager>.instance.ExperienceSelectChar == PlayerCharacterType.kuwan)
				{
					info.bundleName = AssetBundleID.InGameKuwanwooWeaponCollectionData;
				}
				else if (Singleton<PlayerAccountManager>.instance.ExperienceSelectChar == PlayerCharacterType.lorrovio)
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

				// The boss lookup is fixed to chapter 1, stage 5 whatever _chapter is. The same
				// boss bundle, if any, is therefore queued for every trial chapter.
				StageInfo stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(1, 5).Value;
				// A boss value equal to the string "Null" skips the InGameBoss entry.
				if (stageInfo.boss != "Null")
				{
					info.bundleName = string.Format(AssetBundleID.InGameBoss, stageInfo.boss);
					info.loadType = (int)ResourcesLoadType.AnyTime;
					infoList.Add(info);
				}

				info.bundleName = string.Format(AssetBundleID.InGameNPCStage, _chapter);
				info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
				infoList.Add(info);
				info.bundleName = AssetBundleID.InGameEtcResources;
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				// Chapters 1, 2, 3 and 4_1 share InGameBarricadeStage123, while 4_2 and 5 share
				// InGameBarricadeStage45. For example, Chapter4_2 selects the 45 group even though
				// Chapter4_1 selects 123.
				switch ((Chapter)_chapter)
				{
					case Chapter.Chapter1:
					case Chapter.Chapter2:
					case Chapter.Chapter3:
					case Chapter.Chapter4_1:
						{
							info.bundleName = AssetBundleID.InGameBarricadeStage123;
						}
						break;
					case Chapter.Chapter4_2:
					case Chapter.Chapter5:
						{
							info.bundleName = AssetBundleID.InGameBarricadeStage45;
						}
						break;

				}
				info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
				infoList.Add(info);
				// The boss field key is built by concatenation, so _chapter 3 gives "3_1". The
				// boss and guerrilla states instead pick a fixed key in a switch.
				info.bundleName = string.Format(AssetBundleID.InGameStageBossField, _chapter + "_1");
				info.loadType = (int)ResourcesLoadType.InGameSceneOnly;
				infoList.Add(info);
				info.bundleName = string.Format(AssetBundleID.InGameAndLobbyStageBackGround, _chapter);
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
				// These four stage bundles and the boss-appear atlas below are formatted with the
				// chapter number directly.
				info.bundleName = string.Format(AssetBundleID.InGameStageBarricade, _chapter);
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				info.bundleName = string.Format(AssetBundleID.InGameStageField, _chapter);
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				info.bundleName = string.Format(AssetBundleID.InGameStageFieldFlow, _chapter);
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				info.bundleName = string.Format(AssetBundleID.InGameStageMonster, _chapter);
				info.loadType = (int)ResourcesLoadType.AnyTime;
				infoList.Add(info);
				info.bundleName = string.Format(AssetBundleID.UIBossAppearAtlas, _chapter);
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
				// OnResponseObjects runs when the controller reports the bundles loaded. The
				// lambda itself ends right after this request.
				UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(infoList.ToArray(), OnResponseObjects);
			}
		);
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
	/// 체험판 상태 변경시
	/// </summary>
	/// <param name="callback">콜백 함수</param>
	public override void OnLeave( System.Action callback )
    {
		// Skipped when leaving before loading completed. Otherwise the end event is played before
		// base.OnLeave.
		if (mapNamePanel != null)
		{
			mapNamePanel.PlayEndEvent();
		}
        base.OnLeave( callback );
    }
}

/*
 * Map-name UI state that prepares a stage. OnEnter unloads bundles and settles the selected
 * character: joun in chapter 0, otherwise the character matching the in-use character's id. It
 * then builds an ordered list of bundle requests for that character, the converted chapter and the
 * stage, and hands the list to AssetBundleController. Its completion callback, OnResponseObjects,
 * shows the map-name panel and loads all resources; OnLeave plays the panel's end event if the
 * panel was shown.
 */
using UnityEngine;
using System;
using LANVAREX;
using System.Collections.Generic;

public class UIMapNameState : UIStateBase {
    /// <summary>
    /// Assigned only in OnResponseObjects; OnLeave skips the end event while this is null.
    /// </summary>
    UIMapNamePanel mapNamePanel;



    /// <summary>
    /// Static, so it is built once, on the first entry into a nonzero chapter with a non-null id,
    /// and shared by every instance; it maps the four character ids to switch cases 0 to 3.
    /// </summary>
    static Dictionary<string, int> _charIDMap;


    public override void OnEnter( Action callback ) {
        base.OnEnter(callback);

        // Called before the new request list is built, as the lobby and stage-select states also
        // do when they start.
        UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();

        int chapterNum = UnitySingleton<DataManager>.instance.Chapter;
        // chapterConNum, not the raw chapter, fills every per-chapter bundle name below, while the
        // stage-info lookup still uses the raw chapter and stage.
        int chapterConNum = UtilManager.ChapterConverter(chapterNum);
        int stageNum = UnitySingleton<DataManager>.instance.Stage;

        // Chapter 0 always plays as joun, whatever was selected before.
        if(UnitySingleton<DataManager>.instance.Chapter == 0)
        {
            if (Singleton <PlayerAccountManager> .instance.selectChar != PlayerCharacterType.joun)
                Singleton <PlayerAccountManager>.instance.selectChar = PlayerCharacterType.joun;

        }
        else
        {
            string charId = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id;
            // A null id, or one missing from the map, leaves selectChar as it was.
            if(charId != null)
            {
                if (_charIDMap == null)
                    _charIDMap = new Dictionary<string, int>(4) { { "3010001", 0 }, { "3020001", 1 }, { "3030001", 2 }, { "3040001", 3 } };

                int cahrInt;
                // Example: "3020001" maps to 1, which the switch turns into kuwan.
                if (_charIDMap.TryGetValue(charId, out cahrInt))
                {
                    switch (cahrInt)
                    {
                        case 0:
                            Singleton<PlayerAccountManager>.instance.selectChar = PlayerCharacterType.joun;
                            break;
                        case 1:
                            Singleton<PlayerAccountManager>.instance.selectChar = PlayerCharacterType.kuwan;
                            break;
                        case 2:
                            Singleton<PlayerAccountManager>.instance.selectChar = PlayerCharacterType.jangbi;
                            break;
                        case 3:
                            Singleton<PlayerAccountManager>.instance.selectChar = PlayerCharacterType.lorrovio;
                            break;
                    }
                }
            }
        }

        List<AssetBundleFromSceneInfo> bundleList = new List<AssetBundleFromSceneInfo>();
        AssetBundleFromSceneInfo assetInfo;

        assetInfo = new AssetBundleFromSceneInfo();
        assetInfo.bundleName = AssetBundleID.FontResources;
        assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
        bundleList.Add(assetInfo);

        // Each of the four characters gets its own weapon-collection bundle; for any other
        // selectChar, bundleName keeps the font bundle name set above.
        switch (Singleton<PlayerAccountManager>.instance.selectChar)
        {
            case PlayerCharacterType.joun:
                assetInfo.bundleName = AssetBundleID.InGameJounWeaponCollectionData;
                break;
            case PlayerCharacterType.jangbi:
                assetInfo.bundleName = AssetBundleID.InGameJangbiWeaponCollectionData;
                break;
            case PlayerCharacterType.kuwan:
                assetInfo.bundleName = AssetBundleID.InGameKuwanwooWeaponCollectionData;
                break;
            case PlayerCharacterType.lorrovio:
                assetInfo.bundleName = AssetBundleID.InGameLorrovioWeaponCollectionData;
                break;
        }
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);
        
        assetInfo.bundleName = AssetBundleID.InGamePCnWeapon;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameEtcEffect;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameItemEffect;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGamePCEffect;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameSuperAttack;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameSuperAttackCharge;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGamePublicEffect;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameHorseEvent;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameItem;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        // Reading .Value throws InvalidOperationException if GetStageInfo returns null; a boss
        // name equal to the string "Null" means no boss bundle is requested.
        StageInfo? stageinfo;
        stageinfo = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.Chapter, UnitySingleton<DataManager>.instance.Stage);
        if (stageinfo.Value.boss != "Null")
        {
            // The boss name fills the placeholder of the InGameBoss format.
            assetInfo.bundleName = string.Format(AssetBundleID.InGameBoss, stageinfo.Value.boss);
            assetInfo.loadType = ResponseType.UNITY_WWWFORM;
            bundleList.Add(assetInfo);
        }

        assetInfo.bundleName = string.Format(AssetBundleID.InGameNPCStage, chapterConNum);
        // The NPC stage, barricade, boss field and background entries use UNITY_WWW_ASSETBUNDLE
        // like the fonts; every other entry uses UNITY_WWWFORM.
        assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameEtcResources;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        // Converted chapters 0 to 3 share one barricade bundle and 4 to 5 another; any other value
        // leaves bundleName as the InGameEtcResources name from the entry before.
        switch (chapterConNum)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                assetInfo.bundleName = AssetBundleID.InGameBarricadeStage123;
                break;
            case 4:
            case 5:
                assetInfo.bundleName = AssetBundleID.InGameBarricadeStage45;
                break;
        }
        assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
        bundleList.Add(assetInfo);

        // Chapter 0 passes just 0; otherwise a stage of 5 or lower adds suffix 1 and a higher
        // stage adds suffix 2, so chapterConNum 2 with stage 7 formats with "2_2" and with stage 3
        // formats with "2_1".
        if (chapterConNum == 0)
            assetInfo.bundleName = string.Format(AssetBundleID.InGameStageBossField, chapterConNum);
        else
            assetInfo.bundleName = string.Format(AssetBundleID.InGameStageBossField, chapterConNum + "_" + ((stageNum <= 5) ? "1" : "2"));
        assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = string.Format(AssetBundleID.InGameAndLobbyStageBackGround, chapterConNum);
        assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameNPCEffect;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameSuperAttackMonster;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameEvent;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.InGameStageEvent;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        // These five per-chapter names (barricade, field, field flow, monster, boss-appear atlas)
        // are all formatted with chapterConNum.
        assetInfo.bundleName = string.Format(AssetBundleID.InGameStageBarricade, chapterConNum);
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = string.Format(AssetBundleID.InGameStageField, chapterConNum);
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = string.Format(AssetBundleID.InGameStageFieldFlow, chapterConNum);
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = string.Format(AssetBundleID.InGameStageMonster, chapterConNum);
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = string.Format(AssetBundleID.UIBossAppearAtlas, chapterConNum);
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);


        // The list ends with UI panel resources, in-game particles and game tables, the same
        // shared bundles the lobby requests.
        assetInfo.bundleName = AssetBundleID.UIPanelResources;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        assetInfo.bundleName = AssetBundleID.ParticleInGameResources;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);


        assetInfo.bundleName = AssetBundleID.GameTables;
        assetInfo.loadType = ResponseType.UNITY_WWWFORM;
        bundleList.Add(assetInfo);

        // OnResponseObjects is passed as the completion callback for the whole list.
        UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(bundleList.ToArray(), OnResponseObjects);
    }

    private void OnResponseObjects()
    {
        // The as cast gives null if the shown panel is not a UIMapNamePanel, and OnLeave then
        // skips the end event.
        mapNamePanel = UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.MAPNAME_PANEL, true ) as UIMapNamePanel;
        ResourcesLoad.instance.ResourcesLoadAll();
    }

    public override void OnLeave( Action callback ) {
        // The end event plays before base.OnLeave receives the callback.
        if( mapNamePanel != null )
            mapNamePanel.PlayEndEvent();
        
        base.OnLeave( callback );
    }
}

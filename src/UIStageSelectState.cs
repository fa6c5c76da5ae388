/*
 * Stage-select UI state built like the lobby state. StartStageSelect, run through
 * RequestEventSwitchState, unloads bundles, loads StageSelectScene and requests fonts, background
 * bundles, the event-dungeon texture, UI panel resources and game tables. OnResponseResource shows
 * the stage-select panel, shows the tutorial panel while tutorials are uncleared, hides the
 * loading panel and starts the five-second collector. OnLeave sets the leave flag, stops the
 * collector and hides the stage-select panels.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;
using System.Collections.Generic;
using System;

public class UIStageSelectState : UIStateBase {

	private bool isStageSelectStateLeave;
	public override void OnEnter( Action callback ) {
		base.OnEnter(callback);

		RequestEventSwitchState( StartStageSelect );
        
	}

	private void StartStageSelect()
	{
		
		UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();

		isStageSelectStateLeave = false;
		UnitySingleton<UtilManager>.instance.LoadLevel("StageSelectScene", ()=>
		{
			List<AssetBundleFromSceneInfo> bundleList = new List<AssetBundleFromSceneInfo>();
			AssetBundleFromSceneInfo assetInfo;
			
			assetInfo = new AssetBundleFromSceneInfo ();
			assetInfo.bundleName = AssetBundleID.FontResources;
			assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
			bundleList.Add (assetInfo);
			// One background per index from 0 up to Common.MaxChapterHalf minus 1; a value of 3
			// gives backgrounds 0, 1 and 2, and a value of 0 gives none.
			for (int i = 0; i < Common.MaxChapterHalf; i++) {
				assetInfo.bundleName = string.Format (AssetBundleID.InGameAndLobbyStageBackGround, i);
				// Backgrounds load as UNITY_WWWFORM here, while UIMapNameState requests its one
				// background with UNITY_WWW_ASSETBUNDLE.
				assetInfo.loadType = ResponseType.UNITY_WWWFORM;
				bundleList.Add (assetInfo);
			}

			assetInfo.bundleName = AssetBundleID.UIEventDungeonTexture;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);
			
			assetInfo.bundleName = AssetBundleID.UIPanelResources;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);
			
			assetInfo.bundleName = AssetBundleID.GameTables;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);
			
			UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene (bundleList.ToArray (), OnResponseResource);});
		
	}
	
	private void OnResponseResource()
	{
		UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.STAGESELECT_PANEL, false );
        // Shown only while the stored TutorialAllClear value is 0.
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false);
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
		
		StartCoroutine( "StageSelectCollector" );
	}

	public override void OnLeave( Action callback ) {
		
		isStageSelectStateLeave = true;
		StopCoroutine( "StageSelectCollector" );
        // Hidden only when DataManager's chapter is 0.
        if (UnitySingleton<DataManager>.instance.Chapter == 0) UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.TUTORIAL_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.STAGESELECT_DISPLAY_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.STAGESELECT_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.GOODS_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.NICK_NAME_PANEL);
		
		base.OnLeave( callback );
	}
	
	/// <summary>
	/// Same pattern as the lobby collector: each pass collects and unloads, waits five seconds and
	/// restarts itself by name unless the leave flag is set.
	/// </summary>
	IEnumerator StageSelectCollector()
	{
		if( isStageSelectStateLeave )
			yield break;
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		yield return new WaitForSeconds( 5.0f );
		
		if( isStageSelectStateLeave )
			yield break;
		
		StartCoroutine( "StageSelectCollector" );
	}
}

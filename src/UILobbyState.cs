/*
 * Lobby UI state. OnEnter hands StartLobby to RequestEventSwitchState; StartLobby unloads bundles,
 * loads LobbyScene and, from the load callback, requests eight bundles. OnResponseResource then
 * shows the lobby panel, shows the tutorial panel while tutorials are uncleared, hides the loading
 * panel and starts LobbyCollector, which collects garbage and unloads unused assets every five
 * seconds. OnLeave sets isLobbyStateLeave, stops the collector and hides the lobby-related panels.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;
using System.Collections.Generic;
using System;

public class UILobbyState : UIStateBase {
	private bool isLobbyStateLeave;

	public override void OnEnter( Action callback ) {
		base.OnEnter(callback);
		RequestEventSwitchState( StartLobby );
        
    }
	
	private void StartLobby()
	{
		UnitySingleton<AssetBundleController>.instance.AssetBundleUnLoadFromID();

		// Reset before the load so that a collector started in this visit is not ended by the flag
		// left over from the last OnLeave.
		isLobbyStateLeave = false;
		UnitySingleton<UtilManager>.instance.LoadLevel("LobbyScene", ()=>
		{
			 List<AssetBundleFromSceneInfo> bundleList = new List<AssetBundleFromSceneInfo>();
			 AssetBundleFromSceneInfo assetInfo;

			assetInfo = new AssetBundleFromSceneInfo ();
			// Fonts use the UNITY_WWW_ASSETBUNDLE load type; the other seven entries use
			// UNITY_WWWFORM.
			assetInfo.bundleName = AssetBundleID.FontResources;
			assetInfo.loadType = ResponseType.UNITY_WWW_ASSETBUNDLE;
			bundleList.Add (assetInfo);

			assetInfo.bundleName = AssetBundleID.UILobbyCardTextures;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);

			assetInfo.bundleName = AssetBundleID.UIEquipPickTexture;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);

			assetInfo.bundleName = AssetBundleID.UILobbyCharacterAtlas;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);


			assetInfo.bundleName = AssetBundleID.UIPanelResources;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);

			assetInfo.bundleName = AssetBundleID.ParticleInGameResources;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);

			assetInfo.bundleName = AssetBundleID.ParticleLobbyResources;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);

			assetInfo.bundleName = AssetBundleID.GameTables;
			assetInfo.loadType = ResponseType.UNITY_WWWFORM;
			bundleList.Add (assetInfo);

			UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene (bundleList.ToArray (), OnResponseResource);
		});
	}
	
	private void OnResponseResource()
	{
        
		UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.LOBBY_PANEL, false );
        //튜토리얼 클리어 유무 판단!
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false);
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
		
		// Started by name so that OnLeave can stop it with the same string.
		StartCoroutine( "LobbyCollector" );
    }

    public override void OnLeave( Action callback ) {
		
        isLobbyStateLeave = true;
		// The flag set above is checked by LobbyCollector both before collecting and after its
		// wait, so no further pass runs.
		StopCoroutine( "LobbyCollector" );
        // Hides the tutorial panel only when DataManager's chapter is 0.
        if (UnitySingleton<DataManager>.instance.Chapter == 0) UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.TUTORIAL_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.LOBBY_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.GOODS_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.NICK_NAME_PANEL);
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.CHARACTERSHOP_PANEL);
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.TODAY_QUEST_PANEL);
        base.OnLeave( callback );
    }
	
	/// <summary>
	/// Each pass collects and unloads, waits five seconds, then starts a new instance of itself by
	/// name instead of looping, so the name-based StopCoroutine keeps matching it.
	/// </summary>
	IEnumerator LobbyCollector()
	{
		if( isLobbyStateLeave )
			yield break;
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		yield return new WaitForSeconds( 5.0f );
		
		if( isLobbyStateLeave )
			yield break;
		
		StartCoroutine( "LobbyCollector" );
	}
}

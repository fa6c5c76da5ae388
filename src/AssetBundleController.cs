/*
 * Checks the game and asset-bundle versions against the server, downloads outdated bundles into
 * Unity's cache, and then loads, hands out and unloads those bundles at runtime.
 * AssetBundlePatchStart runs a chain of coroutines, each started at the end of the one before:
 * store version, patch version, per-bundle sizes, patch list, and then a cache comparison that
 * decides whether a download is needed. Downloads run while a mini-game panel is shown. The URL
 * strings built by SetPath, the bundle table from the patch list and the size table are shared by
 * every later step, so SetPath and the patch-list load must run before any bundle load. Loaded
 * bundles sit in a static cache for the sound bundle and an instance cache for all others, and are
 * freed by ID, by the names recorded from scene loads, or all at once on quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AssetBundleController : UnitySingleton<AssetBundleController>
{
    /// <summary>
    /// Both callbacks are cleared after they fire, so each registration runs at most once. The
    /// server-data callback fires only when downloads are needed, just before the download popup.
    /// The download callback fires when the flow ends, either after downloading or directly when
    /// nothing is outdated.
    /// </summary>
    private System.Action downloadDataCompleteCallBack;
    private System.Action serverDataCompleteCallBack;

    /// <summary>
    /// URL strings filled by SetPath and shared by every request; they stay empty until SetPath has
    /// run.
    /// </summary>
    private static string fileInfinityWarNumberPath = string.Empty;
    private static string filePatchList = string.Empty;
    private static string fileVersion = string.Empty;
    private static string fileSize = string.Empty;
    private static string storeVersion = string.Empty;
    private static string fileAssetBundleResourcesPath = string.Empty;
    private static string fileOSUrl = string.Empty;

    /// <summary>
    /// latestVersion comes from PatchVersion.txt and is used only by the overload of
    /// AssetBundleDownloadOrCache that takes a version number. storeGameVersion is compared with
    /// the local GameVersion_Table.
    /// </summary>
    private static string latestVersion = string.Empty;
    private static string storeGameVersion = string.Empty;
    private UIAssetBundlePanel assetBundlePanel;

    /// <summary>
    /// Set when the user follows the version popup, so OnApplicationFocus knows to repeat the
    /// version comparison when the app regains focus.
    /// </summary>
    private bool isClickedMoveStoreState;

    /// <summary>
    /// Holds only the SoundResources bundle, keyed by bundle name; it is static, so every instance
    /// shares it.
    /// </summary>
    private static Dictionary<string, AssetBundle> staticAssetBundleCacheTable = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Keyed by bundle ID, the key of AssetBundleDataTable, not by bundle name.
    /// </summary>
    private Dictionary<string, AssetBundle> AssetBundleCacheTable = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Maps bundle ID to bundle name and server version, as read from PatchList.
    /// </summary>
    private Dictionary<string, AssetBundleInfo> AssetBundleDataTable = new Dictionary<string, AssetBundleInfo>();
    /// <summary>
    /// Keyed by bundle name; sizes are the KB column of the size list.
    /// </summary>
    private Dictionary<string, AssetBundleSizeInfo> AssetBundleFileSizeTable = new Dictionary<string, AssetBundleSizeInfo>();
    /// <summary>
    /// Maps bundle name to server version for each bundle whose saved version is lower;
    /// CheckAssetBundleCacheStart rebuilds it.
    /// </summary>
    private Dictionary<string, int> mustBeDownloadPatchTable = new Dictionary<string, int>();

    /// <summary>
    /// Names of bundles loaded through AssetBundleLoadFromScene, minus SoundResources; the
    /// parameterless AssetBundleUnLoadFromID unloads these.
    /// </summary>
    private List<string> removeFileList = new List<string>();

    /// <summary>
    /// Running total in KB of the bundles queued for download, added to in
    /// CheckAssetBundleCacheStart and shown as the total on the panel.
    /// </summary>
    private int allDownloadFileSize = 0;

    /// <summary>
    /// Set by MiniGameEndCallBack; DownloadBundleFromServer waits on it before finishing.
    /// </summary>
    private bool isMiniGameNetworkState;

    private UIMiniGamePanel miniGamePanel;

    /// <summary>
    /// Keeps the InfinityWar callback across a failed request, so the retry started from RequestOk
    /// can still run it.
    /// </summary>
    private System.Action infinityWarErrorAfterCallBack;

    protected override void AwakeInit()
    {
        // Set before the base init so the singleton survives scene changes.
        isUseDontDestroyOption = true;
        base.AwakeInit();

        // The field initializer already creates this table, so this only rebuilds it if it is null
        // when Awake runs.
        if (AssetBundleDataTable == null)
        {
            AssetBundleDataTable = new Dictionary<string, AssetBundleInfo>();
            AssetBundleDataTable.Clear();
        }

        // Builds the URLs at wake so that loads requested before AssetBundlePatchStart still have
        // paths.
        SetPath();
    }

    private void SetPath()
    {
        // Base URL is the CDN URL, then FileUrl, then "patches/". The platform folder is appended
        // below: the Windows editor uses the Android folder and the macOS editor uses the IOS
        // folder. On any other platform fileOSUrl keeps its previous value.
        string fileURL = UnitySingleton<NetworkTableHelper>.instance.GetCDNUrl() +
                    LANVAREX.NetworkCDNUrl.FileUrl + "patches/";

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.OSXEditor:
                fileOSUrl = string.Format("{0}IOS/", fileURL);
                break;
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.Android:
                fileOSUrl = string.Format("{0}Android/", fileURL);
                break;
        }

        // The saved game version picks the version folder inside the bundle path.
        string gameVersionKey = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion);

        bool isResult = SangokushirushAndroid.instance.IsSupportedOpengles3_0();
        
        // GLES 3.0 support picks the Support_Opengles3.0 folder over Support_Opengles2.0 and sets
        // a different cache disk limit in bytes.
        if (isResult == true)
        {
            Caching.maximumAvailableDiskSpace = 1395864371;
            fileAssetBundleResourcesPath = string.Format("{0}AssetBundleResources/{1}/Support_Opengles3.0/", fileOSUrl, gameVersionKey);
        }
        else
        {
            Caching.maximumAvailableDiskSpace = 1825361101;
            fileAssetBundleResourcesPath = string.Format("{0}AssetBundleResources/{1}/Support_Opengles2.0/", fileOSUrl, gameVersionKey);
        }

        // These list URLs hold no version folder; each request appends the version and file name
        // itself.
        fileSize = string.Format("{0}PatchFileSizeList/", fileOSUrl);
        filePatchList = string.Format("{0}PatchList/", fileOSUrl);
        fileVersion = string.Format("{0}PatchVersion/", fileOSUrl);
        storeVersion = string.Format("{0}StoreGameVersion/", fileOSUrl);
        fileInfinityWarNumberPath = string.Format("{0}InfinityWar/", fileOSUrl);
    }

    /// <summary>
    /// Rebuilds the paths so a changed CDN URL takes effect. A null argument leaves any earlier
    /// registered callback in place. The chain is started by name, so StopCoroutine with the same
    /// name can halt it.
    /// </summary>
    public void AssetBundlePatchStart(System.Action serverDataCompleteResponse = null, System.Action downloadDataCompleteResponse = null)
    {
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        SetPath();

        if (serverDataCompleteResponse != null)
        {
            serverDataCompleteCallBack = serverDataCompleteResponse;
        }

        if (downloadDataCompleteResponse != null)
        {
            downloadDataCompleteCallBack = downloadDataCompleteResponse;
        }

        StartCoroutine("AssetBundleServerGameVersionLoad");
    }

    /// <summary>
    /// Tries the StoreVersion.txt under the saved version folder first, then falls back to the one
    /// at the root of the folder. If both fail, storeGameVersion keeps its previous value (empty
    /// the first time) and the comparison still runs.
    /// </summary>
    private IEnumerator AssetBundleServerGameVersionLoad()
    {
        while (!Caching.ready)
            yield return null;
        
        Debug.Log("storeVersion is = " + storeVersion);

        string localGameVersion = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion);

        WWW www = new WWW(storeVersion + localGameVersion + "/StoreVersion.txt");

        yield return www;

        if (www.error != null)
        {
            www = new WWW(storeVersion + "StoreVersion.txt");
            yield return www;
        }

        if (www.isDone)
        {
            if (www.error != null)
            {
                Debug.LogError("www.error is = " + www.error);
            }
            else
            {
                // The file must deserialize to rows.row.Version; a single row is expected here.
                AssetBundleJson.StoreVersionOriginal storeVersionOriginal = XJsonHelper.Deserialize<AssetBundleJson.StoreVersionOriginal>(www.text.Trim());
                storeGameVersion = storeVersionOriginal.rows.row.Version;
            }
        }

        // Runs whether or not the request succeeded, so a network failure still reaches the
        // version comparison.
        StoreGameVersionComplete();

        UnitySingleton<UIManager>.instance.LoadingPanelHide();
    }

    /// <summary>
    /// Compares androidGameVersion from the bundled Resources table with the store version. When
    /// they are equal the patch chain continues; otherwise a popup is shown whose OK goes to
    /// GameVersionOk. For example, local "1.0.3" against store "1.0.4" shows the popup. If the
    /// table is missing, the local version stays empty and matches only an empty store version.
    /// </summary>
    private void StoreGameVersionComplete()
    {
        string localGameVersion = string.Empty;

        TextAsset gameVersionTable = Resources.Load("GameVersion_Table", typeof(TextAsset)) as TextAsset;

        if (gameVersionTable == null)
        {
            Debug.LogError("Couldn't not be find from your table path");
        }
        else
        {
            AssetBundleJson.GameVersionOriginal gameVersionOriginal = XJsonHelper.Deserialize<AssetBundleJson.GameVersionOriginal>(gameVersionTable.text);
            localGameVersion = gameVersionOriginal.rows.row.androidGameVersion;
        }

        Debug.Log("LocalGameVersionComplete of localGameVersion is = " + localGameVersion);
        Debug.Log("StoreGameVersionComplete of storeGameVersion is = " + storeGameVersion);

        if (localGameVersion == storeGameVersion)
        {
            StartCoroutine("AssetBundleServerVersionLoad");
        }
        else
        {
            UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, GameVersionOk, null, 0, 1);
        }
    }

    /// <summary>
    /// Raises the flag before leaving the app, so the focus handler repeats the check when the user
    /// comes back.
    /// </summary>
    private void GameVersionOk(GameObject go)
    {
        isClickedMoveStoreState = true;
        SangokushirushAndroid.instance.GoPlayStore();
    }

    /// <summary>
    /// Reacts only when focus returns after GameVersionOk. The flag is cleared first, so each trip
    /// out runs one recheck; a version that still differs shows the popup again.
    /// </summary>
    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus && isClickedMoveStoreState)
        {
            isClickedMoveStoreState = false;
            StoreGameVersionComplete();
        }
    }

    /// <summary>
    /// Reads the latest patch version, versioned file first and root file second. On failure
    /// latestVersion keeps its old value and the size load still starts.
    /// </summary>
    private IEnumerator AssetBundleServerVersionLoad()
    {
        while (!Caching.ready)
            yield return null;

        string localGameVersion = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion);

        WWW www = new WWW(fileVersion + localGameVersion + "/PatchVersion.txt");

        yield return www;

        if (www.error != null)
        {
            www = new WWW(fileVersion + "PatchVersion.txt");
            yield return www;
        }

        if (www.isDone)
        {
            if (www.error == null)
            {
                AssetBundleJson.PatchVersionOriginal patchVersionOriginal = XJsonHelper.Deserialize<AssetBundleJson.PatchVersionOriginal>(www.text.Trim());
                latestVersion = patchVersionOriginal.rows.row.Version;
            }
        }

        StartCoroutine("AssetBundlePatchFileSizeLoad");
    }

    /// <summary>
    /// The size list sits under the version folder and then the GLES folder; the root fallback has
    /// no GLES folder.
    /// </summary>
    private IEnumerator AssetBundlePatchFileSizeLoad()
    {
        while (!Caching.ready)
            yield return null;

        string localGameVersion = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion);

        WWW www = null;

        bool isResult = SangokushirushAndroid.instance.IsSupportedOpengles3_0();
        if (isResult == true)
        {
            www = new WWW(fileSize + localGameVersion + "/Support_Opengles3.0/PatchFileSizeList.txt");
        }
        else
        {
            www = new WWW(fileSize + localGameVersion + "/Support_Opengles2.0/PatchFileSizeList.txt");
        }

        yield return www;

        if (www.error != null)
        {
            www = new WWW(fileSize + "PatchFileSizeList.txt");
            yield return www;
        }

        if (www.isDone)
        {
            if (www.error == null)
            {
                AssetBundleJson.PatchFileSizeOriginal patchFileSizeOriginal = XJsonHelper.Deserialize<AssetBundleJson.PatchFileSizeOriginal>(www.text.Trim());

                for (int i = 0; i < patchFileSizeOriginal.rows.row.Length; i++)
                {
                    string name = patchFileSizeOriginal.rows.row[i].Name;
                    // int.Parse throws on a KB value that isn't numeric, and an exception ends the
                    // coroutine, so the chain stops at this step.
                    int size = int.Parse(patchFileSizeOriginal.rows.row[i].KB);
                    AssetBundleSizeInfo bundleSizeInfo = new AssetBundleSizeInfo(name, size);

                    // A repeated name overwrites the earlier row, and a rerun of the chain updates
                    // entries in place.
                    if (AssetBundleFileSizeTable.ContainsKey(name))
                        AssetBundleFileSizeTable[name] = bundleSizeInfo;
                    else
                        AssetBundleFileSizeTable.Add(name, bundleSizeInfo);
                }
            }
        }

        StartCoroutine("AssetBundleLatestPatchListLoad");
    }

    /// <summary>
    /// Each row becomes an entry keyed by BundleID. For example, BundleID "7", Name "ui_common",
    /// Version "3" gives AssetBundleDataTable["7"] = (ui_common, 3); a repeated BundleID keeps the
    /// last row.
    /// </summary>
    private IEnumerator AssetBundleLatestPatchListLoad()
    {
        while (!Caching.ready)
            yield return null;

        string localGameVersion = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion);

        WWW www = new WWW(filePatchList + localGameVersion + "/PatchList.txt");

        yield return www;

        if (www.error != null)
        {
            Debug.Log("AssetBundleLatestPatchListLoad error is = " + www.error);
            www = new WWW(filePatchList + "PatchList.txt");
            yield return www;
        }

        if (www.isDone)
        {
            if (www.error == null)
            {
                AssetBundleJson.PatchListOriginal patchList = XJsonHelper.Deserialize<AssetBundleJson.PatchListOriginal>(www.text.Trim());

                for (int i = 0; i < patchList.rows.row.Length; i++)
                {
                    string name = patchList.rows.row[i].Name;
                    int version = int.Parse(patchList.rows.row[i].Version);
                    string bundleID = patchList.rows.row[i].BundleID;
                    AssetBundleInfo bundleInfo = new AssetBundleInfo(name, version);

                    if (AssetBundleDataTable.ContainsKey(bundleID))
                        AssetBundleDataTable[bundleID] = bundleInfo;
                    else
                        AssetBundleDataTable.Add(bundleID, bundleInfo);
                }
            }
        }

        // Runs even if both list requests failed, and then works from whatever the table already
        // holds.
        AssetBundleCacheCheck();
    }

    /// <summary>
    /// OK on the download popup asks the server to start the mini-game; the download itself begins
    /// in that call's response.
    /// </summary>
    private void WifiDownLoadOk(GameObject go)
    {
        Singleton<NetworkTableController>.instance.MiniGameStart(MiniGameBeginCallBack);
    }

    /// <summary>
    /// The response code and data are not checked; the mini-game panel is shown and the download
    /// starts either way.
    /// </summary>
    private void MiniGameBeginCallBack(string ret_code, string data)
    {
        miniGamePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIGAME_PANEL, false) as UIMiniGamePanel;
        StartCoroutine("DownloadBundleFromServer");
    }

    /// <summary>
    /// Reuses the asset-bundle panel if it is active, otherwise shows it, then downloads each
    /// queued bundle at its server version through Unity's cache. Progress in KB is the bundle size
    /// times download.progress, so a 2000 KB bundle at 0.25 reports 500 against
    /// allDownloadFileSize. A successful bundle saves its version under its name, so
    /// CheckAssetBundleCacheStart skips it next time. A failed bundle saves nothing, so it is
    /// queued again on the next run.
    /// </summary>
    private IEnumerator DownloadBundleFromServer()
    {
        while (!Caching.ready)
            yield return null;

        Transform assetBundlePanelTM = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.ASSETBUNDLE_PANEL);

        if (assetBundlePanelTM)
        {
            assetBundlePanel = assetBundlePanelTM.GetComponent<UIAssetBundlePanel>();
        }
        else
        {
            UIPanelBase assetBundlePanelBase = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.ASSETBUNDLE_PANEL, false);
            if (assetBundlePanelBase)
            {
                assetBundlePanel = assetBundlePanelBase as UIAssetBundlePanel;
            }
        }

        if (assetBundlePanel)
        {
            assetBundlePanel.gameObject.SetActive(true);
            assetBundlePanel.SetProgressBarReset();
            // The counter starts at 0 of the number of queued bundles.
            assetBundlePanel.SetLoadingCount(0, mustBeDownloadPatchTable.Count);
            assetBundlePanel.SetCurrentState(true, 13001393);
        }

        string fileDownloadUrl = fileAssetBundleResourcesPath;
                                           
        Debug.Log("fileDownloadUrl is = " + fileDownloadUrl);

        int downloadIndex = 0;

        foreach (string downloadAssetbundle in mustBeDownloadPatchTable.Keys)
        {
            // The URL is the resource path plus the bundle name plus ".unity3d".
            string downloadFileName = string.Format("{0}{1}.unity3d", fileDownloadUrl, downloadAssetbundle);

            Debug.Log("downloadFileName is = " + downloadFileName);

            // Trim only strips characters at the ends, and the order matters. "ab\r\n" loses '\n'
            // and then '\r', leaving "ab". "ab\n\r" ends in '\r', so the first Trim does nothing
            // and the result is "ab\n".
            downloadFileName = downloadFileName.Trim('\n');
            downloadFileName = downloadFileName.Trim('\r');
            downloadFileName = UtilManager.SubGap(downloadFileName);

            using (WWW download = WWW.LoadFromCacheOrDownload(downloadFileName, mustBeDownloadPatchTable[downloadAssetbundle]))
            {
                // Reads the size entry under the same name that CheckAssetBundleCacheStart already
                // read when it queued this bundle.
                float currentDownloadSize = (float)AssetBundleFileSizeTable[downloadAssetbundle].assetBundleSize;
                while (!download.isDone)
                {
                    assetBundlePanel.SetDownloadKB(currentDownloadSize * download.progress, allDownloadFileSize);
                    yield return null;
                }

                // After completion, the bundle's full size is confirmed and the in-progress KB
                // goes back to 0 for the next bundle.
                assetBundlePanel.SetDownloadKBConfirm(currentDownloadSize);
                assetBundlePanel.SetDownloadKB(0, allDownloadFileSize);

                if (download.error != null)
                {
                    Debug.LogError("download.error is = " + download.error);
                }
                else
                {
                    if (download.assetBundle)
                    {
                        if (assetBundlePanel != null)
                        {
                            downloadIndex++;
                            assetBundlePanel.SetLoadingCount(downloadIndex, mustBeDownloadPatchTable.Count);
                            assetBundlePanel.SetProgressBar(mustBeDownloadPatchTable.Count);
                        }

                        Debug.Log("Save AssetBundle Name = " + downloadAssetbundle);
                        Debug.Log("Save AssetBundle Version = " + mustBeDownloadPatchTable[downloadAssetbundle]);

                        // The saved version is what CheckAssetBundleCacheStart compares against on
                        // the next patch run.
                        CustomPlayerPrefs.SetIntData(downloadAssetbundle, mustBeDownloadPatchTable[downloadAssetbundle]);

                        // Unload(false) frees the bundle but keeps any objects already taken from
                        // it; only the disk cache is kept, and later loads read it again through
                        // LoadFromCacheOrDownload.
                        download.assetBundle.Unload(false);
                        download.Dispose();
                    }
                    else
                    {
                        Debug.LogError("download fail bundle Name is = " + downloadFileName);
                    }
                }
            }
        }

        if (assetBundlePanel != null)
        {
            assetBundlePanel.SetDownloadKBLast(allDownloadFileSize);
            assetBundlePanel.SetProgressBar(mustBeDownloadPatchTable.Count);
            assetBundlePanel.SetCurrentState(false, 13001394);
        }

        UnitySingleton<AnalyticsController>.instance.CallPatchComplete();

        // Pauses 2 seconds so the final state stays on screen, then waits until the mini-game is
        // no longer playing.
        yield return new WaitForSeconds(2f);

        if (miniGamePanel != null)
            while (miniGamePanel.GETPlaying)
                yield return null;

        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.MINIGAME_PANEL);

        yield return new WaitForEndOfFrame();

        // Reports the end of the mini-game with the value from GetMiniGameMandu; the coroutine
        // stays in the loop below until MiniGameEndCallBack sets the flag.
        Singleton<NetworkTableController>.instance.MiniGameEnd(UnitySingleton<NetworkTableHelper>.instance.GetMiniGameMandu(), MiniGameEndCallBack);

        while (!isMiniGameNetworkState)
            yield return null;

        // Restarts the title BGM in the mode that doesn't use asset bundles before the caller's
        // callback runs.
        UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
        UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.TITLE, false);

        UnitySingleton<UIManager>.instance.LoadingPanelHide();

        if (assetBundlePanel != null)
        {
            assetBundlePanel.gameObject.SetActive(false);
        }

        if (downloadDataCompleteCallBack != null)
        {
            downloadDataCompleteCallBack.Invoke();
            downloadDataCompleteCallBack = null;
        }
    }

    /// <summary>
    /// The flag is set before the result is checked, so the download coroutine resumes whether the
    /// call failed or not. On RET_FAIL a popup is shown only when the data contains E_NO_DOWN or
    /// E_END_DOWN; any other failure shows nothing.
    /// </summary>
    private void MiniGameEndCallBack(string ret_code, string data)
    {
        isMiniGameNetworkState = true;

        if (ret_code == "RET_FAIL")
        {
            if (data.Contains("E_NO_DOWN") == true)
            {
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 0, 2);
                return;
            }
            else if (data.Contains("E_END_DOWN") == true)
            {
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 0, 3);
                return;
            }
        }
    }

    /// <summary>
    /// Builds the download queue first. If anything is queued, it fires the server-data callback
    /// and shows the download popup, whose OK leads to WifiDownLoadOk. If nothing is queued, it
    /// hides the panels and fires the download-complete callback straight away.
    /// </summary>
    private void AssetBundleCacheCheck()
    {
        CheckAssetBundleCacheStart();

        if (mustBeDownloadPatchTable != null && mustBeDownloadPatchTable.Count > 0)
        {
            if (serverDataCompleteCallBack != null)
            {
                serverDataCompleteCallBack.Invoke();
                serverDataCompleteCallBack = null;
            }

            UnitySingleton<UIManager>.instance.LoadingPanelHide();
            UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, WifiDownLoadOk, null, 4, 5);
        }
        else
        {
            UnitySingleton<UIManager>.instance.LoadingPanelHide();

            if (assetBundlePanel != null)
            {
                assetBundlePanel.gameObject.SetActive(false);
            }

            if (downloadDataCompleteCallBack != null)
            {
                downloadDataCompleteCallBack.Invoke();
                downloadDataCompleteCallBack = null;
            }
        }
    }

    /// <summary>
    /// For every bundle in the patch list, the saved version stored under the bundle name is
    /// compared with the server version. Saved 2 against server 3 queues the bundle; saved 3
    /// against server 3 skips it. Add throws if two IDs share a bundle name, so names must be
    /// unique across the list.
    /// </summary>
    private void CheckAssetBundleCacheStart()
    {
        mustBeDownloadPatchTable.Clear();

        foreach (AssetBundleInfo bundleInfo in AssetBundleDataTable.Values)
        {
            int originVersion = CustomPlayerPrefs.GetIntData(bundleInfo.assetBundleName);

            int serverPatchVersion = bundleInfo.assetBundleVersion;

            if (originVersion < serverPatchVersion)
            {
                Debug.Log("Cache X Url is = " + bundleInfo.assetBundleName + " version is = " + serverPatchVersion);
                mustBeDownloadPatchTable.Add(bundleInfo.assetBundleName, serverPatchVersion);
                // Sizes are in KB, so the total shown on the panel is in KB as well.
                allDownloadFileSize += AssetBundleFileSizeTable[bundleInfo.assetBundleName].assetBundleSize;
            }
            else
            {
                Debug.Log("Cache O Url is = " + bundleInfo.assetBundleName + " version is = " + serverPatchVersion);
            }
        }
    }

    /// <summary>
    /// Records each scene bundle name once, except SoundResources, so the parameterless
    /// AssetBundleUnLoadFromID can free them later; the sound bundle stays loaded.
    /// </summary>
    public void AssetBundleLoadFromScene(LANVAREX.AssetBundleFromSceneInfo[] bundleInfo,
                                            System.Action response = null)
    {
        for (int i = 0; i < bundleInfo.Length; i++)
        {
            if (bundleInfo[i].bundleName != LANVAREX.AssetBundleID.SoundResources &&
                 !removeFileList.Contains(bundleInfo[i].bundleName))
                removeFileList.Add(bundleInfo[i].bundleName);
        }

        StartCoroutine(SceneAssetBundleLoad(bundleInfo, response));
    }

    /// <summary>
    /// For each non-empty name, searches the patch table linearly for the ID with that name; names
    /// with no match are passed over. Bundles load through the cache at their patch-list version.
    /// SoundResources goes to the static table keyed by name, and every other bundle goes to the
    /// instance table keyed by ID. The response runs after the whole array, even if some bundles
    /// failed.
    /// </summary>
    private IEnumerator SceneAssetBundleLoad(LANVAREX.AssetBundleFromSceneInfo[] bundleInfo,
                                            System.Action response = null)
    {
        while (!Caching.ready)
            yield return null;

        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        string fileDownloadUrl = fileAssetBundleResourcesPath;

        for (int i = 0; i < bundleInfo.Length; i++)
        {
            if (UtilManager.StringNullCheck(bundleInfo[i].bundleName) == false)
            {
                bool isSameKey = false;
                string sameKeyIndex = string.Empty;

                foreach (string assetBundleKey in AssetBundleDataTable.Keys)
                {
                    if (AssetBundleDataTable[assetBundleKey].assetBundleName == bundleInfo[i].bundleName)
                    {
                        isSameKey = true;
                        sameKeyIndex = assetBundleKey;
                        break;
                    }
                }

                if (isSameKey == true)
                {
                    AssetBundleInfo assetBundleInfo = AssetBundleDataTable[sameKeyIndex];

                    string downloadFileName = string.Format("{0}{1}.unity3d", fileDownloadUrl, assetBundleInfo.assetBundleName);
                    downloadFileName = downloadFileName.Trim('\n');
                    downloadFileName = downloadFileName.Trim('\r');
                    downloadFileName = UtilManager.SubGap(downloadFileName);

                    // This check only logs; the load below runs either way.
                    if (Caching.IsVersionCached(downloadFileName, assetBundleInfo.assetBundleVersion))
                    {
                        Debug.Log(downloadFileName + " is Caching");  
                    }
                    else
                    {
                        Debug.Log(downloadFileName + " is Not Caching");  
                    }

                    using (WWW download = WWW.LoadFromCacheOrDownload(downloadFileName, assetBundleInfo.assetBundleVersion))
                    {
                        yield return download;

                        if (download.isDone)
                        {
                            if (download.error == null)
                            {
                                if (download.assetBundle)
                                {
                                    // loadType 1 loads every asset in the bundle straight away;
                                    // other values leave the assets to be loaded on demand.
                                    if (bundleInfo[i].loadType == 1)
                                    {
                                        download.assetBundle.LoadAll();

                                        Debug.Log("bundleInfo[i].loadType == 1 and name is = " + bundleInfo[i].bundleName);
                                    }

                                    if (bundleInfo[i].bundleName == LANVAREX.AssetBundleID.SoundResources)
                                    {
                                        if (!staticAssetBundleCacheTable.ContainsKey(bundleInfo[i].bundleName))
                                        {
                                            staticAssetBundleCacheTable.Add(bundleInfo[i].bundleName, download.assetBundle);
                                        }
                                    }
                                    else
                                    {
                                        if (!AssetBundleCacheTable.ContainsKey(sameKeyIndex))
                                        {
                                            AssetBundleCacheTable.Add(sameKeyIndex, download.assetBundle);
                                        }
                                        else
                                        {
                                            // An existing entry is replaced only when the stored
                                            // reference compares as null under Unity's object
                                            // equality; a live bundle already stored is kept.
                                            if (AssetBundleCacheTable[sameKeyIndex] == null)
                                            {
                                                AssetBundleCacheTable[sameKeyIndex] = download.assetBundle;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (response != null)
        {
            response.Invoke();
            response = null;
        }

        UnitySingleton<UIManager>.instance.LoadingPanelHide();

    }

    /// <summary>
    /// Throws KeyNotFoundException unless SceneAssetBundleLoad has already stored SoundResources.
    /// </summary>
    public Object[] AssetBundleSoundResourceLoad()
    {
        Object[] downloadObj = staticAssetBundleCacheTable[LANVAREX.AssetBundleID.SoundResources].LoadAll();

        return downloadObj;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a bundle ID that isn't in the instance cache.
    /// </summary>
    public Object[] AssetBundleResourceAllLoad(string bundleID)
    {
        Object[] downloadObj = AssetBundleCacheTable[bundleID].LoadAll();

        return downloadObj;
    }

    /// <summary>
    /// A cached ID returns the named asset of type T at once. An uncached ID starts
    /// AssetBundleDownloadOrCache and returns null, and the asset arrives later through response
    /// without the type filter. Any exception on the cached path is swallowed and also gives null.
    /// </summary>
    public Object AssetBundleSpecialResourceLoad<T>(string bundleID, string loadResourceName, System.Action<Object> response = null)
    {
        try
        {
            if (AssetBundleCacheTable.ContainsKey(bundleID))
            {
                Object downloadObj = AssetBundleCacheTable[bundleID].Load(loadResourceName, typeof(T));
                return downloadObj;
            }
            else
            {
                StartCoroutine(AssetBundleDownloadOrCache(bundleID, loadResourceName, response));
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Looks the ID up in the patch table and loads that bundle at its listed version, overwriting
    /// any cache entry for the ID. It then loads the asset by name. The response always runs, with
    /// null when the ID is unknown or the download fails.
    /// </summary>
    private IEnumerator AssetBundleDownloadOrCache(string bundleID, string loadResourceName, System.Action<Object> response = null)
    {
        while (!Caching.ready)
            yield return null;

        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        string fileDownloadUrl = fileAssetBundleResourcesPath;

        Object downloadObj = null;

        if (AssetBundleDataTable.ContainsKey(bundleID))
        {
            AssetBundleInfo assetBundleInfo = AssetBundleDataTable[bundleID];

            string downloadFileName = string.Format("{0}{1}.unity3d", fileDownloadUrl, assetBundleInfo.assetBundleName);
            downloadFileName = downloadFileName.Trim('\n');
            downloadFileName = downloadFileName.Trim('\r');
            downloadFileName = UtilManager.SubGap(downloadFileName);

            using (WWW download = WWW.LoadFromCacheOrDownload(downloadFileName, assetBundleInfo.assetBundleVersion))
            {
                yield return download;

                if (download.isDone)
                {
                    if (download.error == null)
                    {
                        if (download.assetBundle)
                        {
                            if (AssetBundleCacheTable.ContainsKey(bundleID))
                            {
                                AssetBundleCacheTable[bundleID] = download.assetBundle;
                            }
                            else
                            {
                                AssetBundleCacheTable.Add(bundleID, download.assetBundle);
                            }

                            downloadObj = download.assetBundle.Load(loadResourceName);
                        }
                    }
                }
            }
        }

        if (response != null)
        {
            response.Invoke(downloadObj);
            response = null;
        }

        UnitySingleton<UIManager>.instance.LoadingPanelHide();

    }

    /// <summary>
    /// Same as the generic loader, but the cached path always asks for a GameObject.
    /// </summary>
    public Object AssetBundleResourceLoad(string bundleID, string loadResourceName, System.Action<Object> response = null)
    {
        try
        {
            if (AssetBundleCacheTable.ContainsKey(bundleID))
            {
                Object downloadObj = AssetBundleCacheTable[bundleID].Load(loadResourceName, typeof(GameObject));
                return downloadObj;
            }

            else
            {
                StartCoroutine(AssetBundleDownloadOrCache(bundleID, loadResourceName, response));
            }
        }
        catch
        {
        }

        return null;
    }

    public void PatchFileListCheck(System.Action callBack = null)
    {
        StartCoroutine("PatchFileFlush", callBack);
    }

    /// <summary>
    /// After half a second, every bundle in the patch table whose listed version isn't yet cached
    /// is downloaded into the cache, with one frame yielded between bundles. The bundles are not
    /// kept in memory here; the callback runs after the loop.
    /// </summary>
    private IEnumerator PatchFileFlush(System.Action callBack = null)
    {
        yield return new WaitForSeconds(0.5f);

        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        while (!Caching.ready)
            yield return null;

        foreach (AssetBundleInfo bundleInfo in AssetBundleDataTable.Values)
        {
            string downloadFileName = string.Format("{0}{1}.unity3d", fileAssetBundleResourcesPath, bundleInfo.assetBundleName);

            if (!Caching.IsVersionCached(downloadFileName, bundleInfo.assetBundleVersion))
            {
                using (WWW download = WWW.LoadFromCacheOrDownload(downloadFileName, bundleInfo.assetBundleVersion))
                {
                    yield return download;
                }
            }
            else
            {
                Debug.Log(downloadFileName + " is caching");
            }

            yield return null;
        }

        if (callBack != null)
        {
            callBack.Invoke();
            callBack = null;
        }
    }

    /// <summary>
    /// Starts by name, so StopCoroutine("InfinityWarPath") can cancel it.
    /// </summary>
    public void InfinityWarCheck(System.Action callBack = null)
    {
        StartCoroutine("InfinityWarPath", callBack);
    }

    /// <summary>
    /// Rebuilds the paths, then fetches the schedule from the InfinityWar folder. If the request
    /// fails, the callback is parked and a retry popup is shown. If it succeeds, each row dated
    /// today by server time stores its number under the key for its difficulty.
    /// </summary>
    private IEnumerator InfinityWarPath(System.Action callBack = null)
    {
        SetPath();

        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        while (!Caching.ready)
            yield return null;

        WWW www = new WWW(fileInfinityWarNumberPath + "InfinityTodayPlayNumber.txt");

        yield return www;

        if (www.isDone)
        {
            if (www.error != null)
            {
                infinityWarErrorAfterCallBack = callBack;
                callBack = null;
                UnitySingleton<UIManager>.instance.LoadingPanelHide();
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, RequestOk, null, 0,
                    13001570, string.Empty, string.Empty);
                // Raises the popup depth to 10001; RequestOk sets it back to 10000 before
                // retrying.
                UnitySingleton<PopupController>.instance.SetDepth(10001);
            }
            else
            {
                System.DateTime serverDateTime = UtilManager.ReturnServerDateTime();
                AssetBundleJson.InfinityScheduleOriginal infinityScheduleList = XJsonHelper.Deserialize<AssetBundleJson.InfinityScheduleOriginal>(www.text.Trim());

                for (int i = 0; i < infinityScheduleList.rows.row.Length; i++)
                {
                    int year = int.Parse(infinityScheduleList.rows.row[i].Year);
                    int month = int.Parse(infinityScheduleList.rows.row[i].Month);
                    int day = int.Parse(infinityScheduleList.rows.row[i].Day);
                    int infinityWarNumber = int.Parse(infinityScheduleList.rows.row[i].InfinityWarNumber);
                    string infinityDifficulty = infinityScheduleList.rows.row[i].infinityDifficulty;

                    // Only rows whose year, month and day match the server date are used. If
                    // several rows for the same difficulty match, the last one wins.
                    if (year == serverDateTime.Year && month == serverDateTime.Month && day == serverDateTime.Day)
                    {
                        // Difficulty values other than "Normal" and "Hard" are ignored.
                        if (infinityDifficulty == "Normal")
                        {
                            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.InfinityWarTodayNumber_Normal, infinityWarNumber);
                        }
                        else if (infinityDifficulty == "Hard")
                        {
                            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.InfinityWarTodayNumber_Hard, infinityWarNumber);
                        }
                    }
                }

                UnitySingleton<UIManager>.instance.LoadingPanelHide();
            }
        }

        // After a failed request the callback has been handed to the retry, so it does not run
        // here.
        if (callBack != null)
        {
            callBack.Invoke();
            callBack = null;
        }
    }

    /// <summary>
    /// Resets the popup depth and retries with the parked callback, so the original caller still
    /// gets notified after a successful retry.
    /// </summary>
    private void RequestOk(GameObject go)
    {
        UnitySingleton<PopupController>.instance.SetDepth(10000);
        InfinityWarCheck(infinityWarErrorAfterCallBack);
    }

    /// <summary>
    /// Quits the application.
    /// </summary>
    private void RequestCancel(GameObject go)
    {
        Application.Quit();
    }

    /// <summary>
    /// Exceptions thrown while starting the coroutine are swallowed.
    /// </summary>
    public void AssetBundleResourceLoad(string loadResourcesName, int loadResourcesVersion,
                                                System.Action<Object> response = null)
    {
        try
        {
            StartCoroutine(AssetBundleDownloadOrCache(loadResourcesName, loadResourcesVersion, response));
        }
        catch
        {
        }
    }

    /// <summary>
    /// The URL puts latestVersion as an extra folder after the resource path, so "12" gives
    /// &lt;resource path&gt;12/&lt;name&gt;.unity3d. The bundle loads at the given version, and its
    /// assets are loaded and their names logged.
    /// </summary>
    private IEnumerator AssetBundleDownloadOrCache(string loadResourceName, int loadResourceVersion,
                                                            System.Action<Object> response = null)
    {
        while (!Caching.ready)
            yield return null;

        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

        string fileDownloadUrl = fileAssetBundleResourcesPath + latestVersion + "/";

        string downloadFileName = string.Format("{0}{1}.unity3d", fileDownloadUrl, loadResourceName);

        downloadFileName = downloadFileName.Trim('\n');
        downloadFileName = downloadFileName.Trim('\r');
        downloadFileName = UtilManager.SubGap(downloadFileName);

        using (WWW download = WWW.LoadFromCacheOrDownload(downloadFileName, loadResourceVersion))
        {
            yield return download;
            if (download.isDone)
            {
                if (download.error == null)
                {
                    if (download.assetBundle)
                    {
                        Object[] downloadObj = download.assetBundle.LoadAll();

                        for (int i = 0; i < downloadObj.Length; i++)
                        {
                            Debug.Log(downloadObj[i].name);
                        }
                    }
                }
            }
        }

        UnitySingleton<UIManager>.instance.LoadingPanelHide();
    }

    /// <summary>
    /// Unload(true) also destroys objects already taken from the bundle. The dictionary entry stays
    /// in place, and an unknown ID only logs an error.
    /// </summary>
    public void AssetBundleUnLoadFromID(string bundleID)
    {
        try
        {
            if (AssetBundleCacheTable != null)
            {
                if (AssetBundleCacheTable.Count > 0)
                {
                    if (AssetBundleCacheTable.ContainsKey(bundleID))
                    {
                        if (AssetBundleCacheTable[bundleID] != null)
                        {
                            AssetBundleCacheTable[bundleID].Unload(true);
                        }
                    }
                    else
                    {
                        Debug.LogError("couldn't not be found and bundleID is = " + bundleID);
                    }
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Maps each recorded name back to its ID through the patch table and unloads that cached
    /// bundle with Unload(true). The list is not cleared, so the names stay recorded.
    /// </summary>
    public void AssetBundleUnLoadFromID()
    {
        if (removeFileList != null)
        {
            if (removeFileList.Count > 0)
            {
                for (int i = 0; i < removeFileList.Count; i++)
                {
                    if (UtilManager.StringNullCheck(removeFileList[i]) == false && removeFileList[i] != LANVAREX.AssetBundleID.SoundResources)
                    {
                        string sameKeyIndex = string.Empty;

                        foreach (string key in AssetBundleDataTable.Keys)
                        {
                            if (AssetBundleDataTable[key].assetBundleName == removeFileList[i])
                            {
                                sameKeyIndex = key;
                                break;
                            }
                        }

                        if (AssetBundleCacheTable.ContainsKey(sameKeyIndex))
                        {
                            if (AssetBundleCacheTable[sameKeyIndex] != null)
                            {
                                AssetBundleCacheTable[sameKeyIndex].Unload(true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unloads every bundle in both caches over a copy of the keys, each in its own try so that one
    /// failure does not stop the rest. The tables are then cleared and set to null. The patch table
    /// is emptied as well. Each step runs only when its table holds entries.
    /// </summary>
    private void AssetBundleUnLoadAll()
    {
        if (AssetBundleCacheTable != null)
        {
            if (AssetBundleCacheTable.Count > 0)
            {
                string[] keyValueString = new string[AssetBundleCacheTable.Count];

                AssetBundleCacheTable.Keys.CopyTo(keyValueString, 0);

                if (keyValueString != null && keyValueString.Length > 0)
                {
                    for (int i = 0; i < keyValueString.Length; i++)
                    {
                        if (UtilManager.StringNullCheck(keyValueString[i]) == false && AssetBundleCacheTable.ContainsKey(keyValueString[i]))
                        {
                            try
                            {
                                AssetBundleCacheTable[keyValueString[i]].Unload(true);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                AssetBundleCacheTable.Clear();
                AssetBundleCacheTable = null;
            }
        }

        if (AssetBundleDataTable != null)
        {
            if (AssetBundleDataTable.Count > 0)
            {
                AssetBundleDataTable.Clear();
                AssetBundleDataTable = null;
            }
        }


        if (staticAssetBundleCacheTable != null)
        {
            if (staticAssetBundleCacheTable.Count > 0)
            {
                string[] keyValueString = new string[staticAssetBundleCacheTable.Count];

                staticAssetBundleCacheTable.Keys.CopyTo(keyValueString, 0);

                if (keyValueString != null && keyValueString.Length > 0)
                {
                    for (int i = 0; i < keyValueString.Length; i++)
                    {
                        if (UtilManager.StringNullCheck(keyValueString[i]) == false && staticAssetBundleCacheTable.ContainsKey(keyValueString[i]))
                        {
                            try
                            {
                                staticAssetBundleCacheTable[keyValueString[i]].Unload(true);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                staticAssetBundleCacheTable.Clear();
                staticAssetBundleCacheTable = null;
            }
        }

    }

    /// <summary>
    /// Adds up the sizes: [100, 250] gives 350, and an empty array gives 0.
    /// </summary>
    private static int GetFoundFilesSizeMax(int[] fileSizes)
    {
        int fileSizeMax = 0;
        for (int i = 0; i < fileSizes.Length; i++)
        {
            fileSizeMax += fileSizes[i];
        }

        return fileSizeMax;
    }

    /// <summary>
    /// Resets game state before unloading the bundles, and both run before the base quit handling.
    /// </summary>
    public override void OnApplicationQuit()
    {
        UnitySingleton<UtilManager>.instance.GameReset();
        AssetBundleUnLoadAll();
        base.OnApplicationQuit();
    }

    /// <summary>
    /// Drops the mini-game panel reference before the base teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        miniGamePanel = null;
        base.OnDestroy();
    }
}

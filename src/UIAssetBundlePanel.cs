/*
 * Drives a loading screen for asset bundle downloads: on wake it restarts the opening BGM and sets
 * the info label pulsing, then callers push progress, file counts and kilobyte totals through the
 * setter methods. The progress bar can be stepped by a fraction, set from a ratio, or forced to
 * empty or full. Finished downloads build up a running kilobyte total, and the KB label shows that
 * total plus the amount of the file still in progress.
 */
using UnityEngine;
public class UIAssetBundlePanel : UIPanelBase
{
    TweenAlpha currentTween;

    public UILabel loadingInfoLabel;
    public UILabel loadingCountLabel;
    public UILabel downloadKBlabel;
    public UIProgressBar downloadingState;

    float downloadFileCurrentKB = 0;
    protected override void PopupClose(GameObject go)
    {
    }
    public override void Awake_Init()
    {
        base.Awake_Init();
        UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
        UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.OPENING);

        // The tween fades the label from full alpha to 30% over 0.8 seconds and back again,
        // repeating, and follows the game time scale.
        TweenAlpha currentTween = loadingInfoLabel.GetComponent<TweenAlpha>();
        if (currentTween == null)
        {
            currentTween = loadingInfoLabel.gameObject.AddComponent<TweenAlpha>();
        }
        currentTween.from = 1;
        currentTween.to = 0.3f;
        currentTween.duration = 0.8f;
        currentTween.ignoreTimeScale = false;
        currentTween.style = UITweener.Style.PingPong;

        NGUIHelper.ResetUITween(currentTween, true, false, 0f, true);
    }

    public override void Init()
    {
        base.Init();
    }

    public void SetProgressBarReset()
    {
        downloadingState.value = 0;
    }
    public void SetProgressBarFullReset()
    {
        downloadingState.value = 1.0f;
    }
    /// <summary>
    /// Each call adds one step of 1/downloadMaxCount, so with 4 files four calls take the bar from
    /// 0 to 1.
    /// </summary>
    public void SetProgressBar(int downloadMaxCount)
    {
        float maxFloat = downloadMaxCount;

        float unit = 1.0f / maxFloat;

        downloadingState.value += unit;
    }
    public void SetProgressBar(int min, int max)
    {
        float minFloat = min;
        float maxFloat = max;

        // Sets the bar to a ratio, e.g. min 3 and max 12 give 0.25.
        downloadingState.value = minFloat / maxFloat;
    }

    public void SetLoadingCount(int currentCount, int maxCount)
    {
        loadingCountLabel.text = string.Format("{0} / {1}", currentCount, maxCount);
    }

    /// <summary>
    /// Call once a file finishes so its size joins the running total that SetDownloadKB adds the
    /// current file's amount to.
    /// </summary>
    public void SetDownloadKBConfirm(float downloadFileKB)
    {
        downloadFileCurrentKB += downloadFileKB;
    }

    /// <summary>
    /// Shows the total as both the done and the overall amount, e.g. "( 2048 / 2048 KB )".
    /// </summary>
    public void SetDownloadKBLast( int maxDownloadFileKB)
    {
        downloadKBlabel.text = string.Format("( {0:F0} / {1} KB )", maxDownloadFileKB, maxDownloadFileKB);
    }
    public void SetDownloadKB(float minDownloadFileKB, int maxDownloadFileKB )
    {
        downloadKBlabel.text = string.Format("( {0:F0} / {1} KB )", downloadFileCurrentKB + minDownloadFileKB, maxDownloadFileKB);
    }
    /// <summary>
    /// isActivate shows or hides the count and KB labels together.
    /// </summary>
    public void SetCurrentState(bool isActivate, int tableTextId)
    {
        downloadKBlabel.gameObject.SetActive(isActivate);
        loadingCountLabel.gameObject.SetActive(isActivate);
        UnitySingleton<DataManager>.instance.SetTitleText(loadingInfoLabel, tableTextId);
    }

    public override void OnDestroy()
    {
        if (currentTween != null)
        {
            currentTween.onFinished = null;
            currentTween = null;
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        base.OnDestroy();
    }
}

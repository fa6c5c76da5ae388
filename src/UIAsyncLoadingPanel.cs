/*
 * Loading screen whose progress bar starts empty on wake, then grows by increments the caller
 * passes or jumps straight to full.
 */
using UnityEngine;

public class UIAsyncLoadingPanel : UIPanelBase
{
    public UIProgressBar progressBar;

    public UIAsyncLoadingPanel()
    {		
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
        progressBar.value = 0;
    }

    public override void Init()
    {
        base.Init();
    }

    public void progressBarValueRefresh(float value)
    {		
        progressBar.value += value;
    }
    public void progressBar100Refresh()
    {
        progressBar.value = 1;
    }
}

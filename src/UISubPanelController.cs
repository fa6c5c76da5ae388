using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the sub-panels of a popup (its clipped lists) drawn just above the panel that holds them.
/// </summary>
public class UISubPanelController : MonoBehaviour
{
    public UIPanel[] subPanels;

    /// <summary>
    /// Puts the sub-panels above the holding panel at once.
    /// </summary>
    public void ExternalSetPanelOne()
    {
        int depth = GetComponentInParent<UIPanel>().depth;
        for (int i = 0; i < subPanels.Length; i++)
        {
            subPanels[i].depth = depth + 1 + i;
        }
    }

    /// <summary>
    /// Does the same a frame later, once the content built this frame is in place, refreshes the
    /// sub-panels and then calls onComplete.
    /// </summary>
    public void ExternalSetPanel(Action onComplete)
    {
        StartCoroutine(SetPanelNextFrame(onComplete));
    }

    private IEnumerator SetPanelNextFrame(Action onComplete)
    {
        yield return null;

        ExternalSetPanelOne();
        for (int i = 0; i < subPanels.Length; i++)
        {
            subPanels[i].Refresh();
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }
}

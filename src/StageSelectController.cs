/*
 * Keeps a reference to the stage select panel, taken from the caller or looked up in UIManager, so
 * that SetGamePlayMandu can pass a mandu count to the panel's display. The reference is dropped on
 * destroy.
 */
using UnityEngine;

public class StageSelectController : UnitySingleton<StageSelectController>
{
    private UIStageSelectPanel uiStageSelectPanel;

    /// <summary>
    /// 던전 REndering 안에서 실행되는 함수
    /// </summary>
    /// <param name="stageSelectPanel"></param>
    public void SetUIStageSelectPanel(UIStageSelectPanel stageSelectPanel)
    {
        if (stageSelectPanel != null)
        {
            uiStageSelectPanel = stageSelectPanel;
        }
        else
        {
            // With a null argument the panel is looked up in UIManager instead, and the field is
            // left unchanged if none is found.
            UIPanelBase panel = UnitySingleton<UIManager>.instance.GetPanel(UI_PANEL.STAGESELECT_PANEL);

            if (panel)
            {
                uiStageSelectPanel = panel as UIStageSelectPanel;
            }
        }
    }

    public void SetGamePlayMandu(int number)
    {
        // Needs a panel set by SetUIStageSelectPanel first; with none cached, this throws a
        // NullReferenceException.
        uiStageSelectPanel.GETStageSelectDisplayPanel.SetUseMandu(number);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (uiStageSelectPanel != null)
        {
            uiStageSelectPanel = null;
        }
    }
}

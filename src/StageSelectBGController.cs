using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

/// <summary>
/// Shows behind the stage select the in-game background of the selected chapter half
/// (BackGround{chapter}_{1|2}, as MapManager loads them), loading each on first use.
/// </summary>
public class StageSelectBGController : UnitySingleton<StageSelectBGController>
{
    private GameObject stageSelectPanel;
    private Dictionary<string, GameObject> backGrounds = new Dictionary<string, GameObject>();

    protected override void AwakeInit()
    {
        base.AwakeInit();
        // The backgrounds belong to the scene of the stage select, and so does this controller.
        isUseDontDestroyOption = false;
    }

    /// <summary>
    /// Starts the backgrounds of a newly opened stage select panel; those of an earlier panel are
    /// dropped.
    /// </summary>
    public void StageSelectBackGroundsLoad(GameObject panel)
    {
        if (stageSelectPanel == panel)
        {
            return;
        }

        foreach (GameObject backGround in backGrounds.Values)
        {
            if (backGround != null)
            {
                Destroy(backGround);
            }
        }
        backGrounds.Clear();
        stageSelectPanel = panel;
    }

    public void SelectBG(int chapter, int stage)
    {
        string backGroundName = string.Format("BackGround{0}_{1}", UtilManager.ChapterConverter(chapter), stage <= Common.MaxStageHalf ? 1 : 2);

        GameObject selected;
        if (!backGrounds.TryGetValue(backGroundName, out selected) || selected == null)
        {
            selected = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.BackGroundPath + backGroundName);
            if (selected == null)
            {
                return;
            }
            backGrounds[backGroundName] = selected;
        }

        foreach (KeyValuePair<string, GameObject> backGround in backGrounds)
        {
            if (backGround.Value != null)
            {
                backGround.Value.SetActive(backGround.Key == backGroundName);
            }
        }
    }
}

/*
 * Singleton that forwards tutorial lookups by id to DataManager (panel and black-texture close
 * flags, in-game texture names, info texts, save points) and keeps the last action number found by
 * TutorialActionConfirm.
 */
using UnityEngine;

public class TutorialActionController : UnitySingleton<TutorialActionController> {
    int thisActionNumber;
    protected override void AwakeInit()
    {
        base.AwakeInit();
        thisActionNumber = 0;
    }

    /// <summary>
    /// Returns true and stores the number only when DataManager's value for id is nonzero; a zero
    /// leaves the stored number as it was, which is 0 after AwakeInit.
    /// </summary>
    public bool TutorialActionConfirm(int id)
    {
        int iNum = UnitySingleton<DataManager>.instance.GetTutorialActionNumber(id);
        if (iNum != 0)
        {
            thisActionNumber = iNum;
            return true;
        }
        else
        {
            return false;
        }
    }
    public int GetTutorialActionNumber()
    {
        return thisActionNumber;
    }
    public bool GetTutorialPanelActivate(int id)
    {
        return UnitySingleton<DataManager>.instance.GetTutorialPanelClose(id);
    }
    public bool GetTutorialPanelBlackTextureActivate(int id)
    {
        return UnitySingleton<DataManager>.instance.GetTutorialBlackTextureClose(id);
    }
    public string[] GetTutorialInGameTexture(int id)
    {
        return UnitySingleton<DataManager>.instance.GetTutorialInGameTextures(id);
    }
    public string[] GetTutorialInGameTextureInfos(int id)
    {
        return UnitySingleton<DataManager>.instance.GetTutorialInfoText(id);
    }
    public string GetTutorialSavePoint(int id)
    {
        return UnitySingleton<DataManager>.instance.GetTutorialSavePoint(id);
    }
}

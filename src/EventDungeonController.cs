/*
 * Shows a reward popup. SetItem fills in the icon, the amount and a fixed info text, and stores an
 * optional callback. StartItemEvent waits one second, runs that callback, and hides the popup 1.5
 * seconds later. StartCheckEvent animates the fill of a check icon.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class EventDungeonController : UIPanelBase
{
    public UISprite icon;
    public UILabel itemInfoLabel;
    public UILabel itemCountLabel;
    System.Action completeCallBack;

    protected override void PopupClose(GameObject go)
    { }

    public void StartCheckEvent(UISprite checkIcon)
    {
        // Started by name with its argument, so a string-based StopCoroutine can stop it.
        StartCoroutine("CheckEvent", checkIcon);
    }

    IEnumerator CheckEvent(UISprite checkIcon)
    {
        yield return null;
        // Adds 0.1 each frame, so an empty icon fills in about ten frames; an icon already at 1 is
        // left unchanged.
        while (checkIcon.fillAmount < 1)
        {
            checkIcon.fillAmount += 0.1f;
            yield return null;
        }
    }

    public void SetItem(string rewardIconName, string rewardAmount, System.Action callBack = null)
    {
        this.completeCallBack = callBack;
        this.icon.spriteName                = rewardIconName;
        this.itemCountLabel.text            = rewardAmount;
        this.itemInfoLabel.text             = DataManager.instance.GetText(13001447);
    }

    public void StartItemEvent()
    {
        StartCoroutine("ItemEvent");
    }

    IEnumerator ItemEvent()
    {
        yield return new WaitForSeconds(1f);
        if (null != this.completeCallBack)
        {
            this.completeCallBack();
            // Cleared after the call, so a callback stored by SetItem runs at most once.
            this.completeCallBack = null;
        }

        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }

}

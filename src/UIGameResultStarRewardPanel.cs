/*
 * Star-reward result panel that ignores close requests until SetClose(true) is called;
 * SetClose(false) blocks closing again.
 */
using UnityEngine;

public class UIGameResultStarRewardPanel : UIPanelBase
{
    private bool isClose;

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    public override void Init()
    {
        base.Init();
    }

    protected override void PopupClose(GameObject go)
    {
        if(isClose) {
            base.PopupClose(go);   
        }
    }


    public void SetClose(bool isPanelClose)
    {
        this.isClose = isPanelClose;
    }
}

/*
 * Panel with no behaviour of its own; every lifecycle call passes straight to UIPanelBase.
 */
using UnityEngine;

public class UIBlackBackGroundPanel : UIPanelBase
{	
	public UIBlackBackGroundPanel()
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
	}

	public override void Init()
	{
		base.Init();
	}
	 
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

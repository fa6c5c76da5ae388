/*
 * A debug panel that forwards text to the assigned ChatInput; its popup-close hook is overridden
 * to do nothing.
 */
using UnityEngine;
using LANVAREX;

public class UIDebugPanel : UIPanelBase
{
    public ChatInput chatInputGo;

    protected override void PopupClose( GameObject go )
    {
    }

    
	// Use this for initialization
	public override void Awake_Init () {
        base.Awake_Init();
  
	}

    public override void Init()
    {
        base.Init();
    }

    public void AddText(string text)
    {
        chatInputGo.AddText (text);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

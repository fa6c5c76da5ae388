/*
 * Debug panel that pauses the game while open and, on confirm, stores a requested level and a use
 * flag in player prefs.
 */
using UnityEngine;

public class UICheatPanel : UIPanelBase
{
    public GameObject close;
    public GameObject levelOk;
    public UILabel levelText;


	public UICheatPanel()
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
	}

	public override void Init()
	{
		base.Init();

        // Time stays frozen until one of the two handlers below sets the scale back to 1 and
        // destroys the panel.
        Time.timeScale = 0.0f;
        UIEventListener.Get(close).onClick = ClosePanel;
        UIEventListener.Get(levelOk).onClick = LevelUpOk;
	}

    public void ClosePanel(GameObject go)
    {
        Time.timeScale = 1.0f;
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    public void LevelUpOk(GameObject go)
    {
        // Level text is parsed as an integer; 0 returns early, which leaves the panel open and the
        // game paused.
        int level = System.Convert.ToInt32(levelText.text);

        if (level == 0)
        {
            return;
        }
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.DebugLevelUpUse, true);
        CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.DebugNeedLevel, level);
        Time.timeScale = 1.0f;
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
	protected override void PopupClose(GameObject go)
	{
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

/*
 * Command that asks a UIEquipItemPickPanel to pick again. Excute(arg) parses the string argument
 * as a GachaType name and calls Repick. The argument-free Excute only reports whether a panel is
 * held.
 */
using UnityEngine;

public class UIEquipItemPickPanelRepickCommand : Command
{
	private UIEquipItemPickPanel mPanel;

	public UIEquipItemPickPanelRepickCommand(UIEquipItemPickPanel panel)
	{
		this.mPanel = panel;
	}

	public override bool Excute()
	{
		if (this.mPanel == null)
		{
			return false;
		}
		return true;
	}

	public override bool Excute(object arg)
	{
		string str = arg as string;
		LANVAREX.GachaType gachaType = UtilManager.StringToEnum<LANVAREX.GachaType>(str);
		this.mPanel.Repick(gachaType);
		return base.Excute(arg);
	}
}

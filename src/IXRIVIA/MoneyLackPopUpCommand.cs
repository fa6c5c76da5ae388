/*
 * Opens the popup panel via UIManager and, when it comes back as a UIPopUpPanel, loads two
 * DataManager texts into it with OkChargeMoney as its callback. The base Excute result is returned
 * in every case, including when no panel is shown.
 */
using UnityEngine;
using LANVAREX;

namespace IXRIVIA
{
	public class MoneyLackPopUpCommand : Command
	{
		public MoneyLackPopUpCommand()
		{
			
		}
		
		public override bool Excute()
		{
			UIPanelBase uiBase = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);
			if(uiBase)
			{
				UIPopUpPanel uiPopup = uiBase as UIPopUpPanel;
				if(uiPopup)
				{
					DataManager dataMgr = UnitySingleton<DataManager>.instance;
					uiPopup.SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.Network, OkChargeMoney,
									null, null,	
									dataMgr.GetText(13000054),
									dataMgr.GetText(13000013)
									);
				}
			}
			return base.Excute();
		}
		
		
		private void OkChargeMoney(GameObject go)
		{
		}
	}
}

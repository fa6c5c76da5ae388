/*
 * Opens the popup panel through UIManager and, only when the result is a UIPopUpPanel, fills it
 * with two DataManager texts and OkChargeJewel as its callback. The base Command result is
 * returned whether or not the panel opened.
 */
using UnityEngine;
using LANVAREX;

namespace IXRIVIA
{
	public class JewelLackPopUpCommand : Command
	{
		public JewelLackPopUpCommand()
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
					uiPopup.SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.Network, OkChargeJewel,
						null, null,				
						dataMgr.GetText(13000100),
						dataMgr.GetText(13000014)
						);
				}
			}
			return base.Excute();			
		}
		
		private void OkChargeJewel(GameObject go)
		{
		}
	}
}

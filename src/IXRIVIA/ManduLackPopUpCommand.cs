/*
 * Shows the shared popup panel and, if UIManager returns a UIPopUpPanel, sets two texts looked up
 * by id and OkChargeMandu as the callback. Excute always ends with the base implementation's
 * result.
 */
using UnityEngine;
using LANVAREX;

namespace IXRIVIA
{
	public class ManduLackPopUpCommand : Command
	{
		public ManduLackPopUpCommand()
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
					uiPopup.SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.Network, OkChargeMandu,
						null, null,
						dataMgr.GetText(13002101),
						dataMgr.GetText(13000102)
						);
				}
			}
			return base.Excute();			
		}
		
		private void OkChargeMandu(GameObject go)
		{
		}
	}
}

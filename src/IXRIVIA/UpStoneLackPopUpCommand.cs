/*
 * Requests the popup panel from UIManager and, if it is a UIPopUpPanel, sets two texts fetched by
 * id and OkChargeUpStone as its callback. The method returns the base Command's Excute result
 * regardless of whether the popup was filled.
 */
using UnityEngine;
using LANVAREX;

namespace IXRIVIA
{
	public class UpStoneLackPopUpCommand : Command
	{
		public UpStoneLackPopUpCommand()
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
					uiPopup.SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.Network, OkChargeUpStone,
						null, null,
						dataMgr.GetText(13000086),
						dataMgr.GetText(13000087)
						);
				}
			}
			return base.Excute();			
		}
		
		private void OkChargeUpStone(GameObject go)
		{
		}
	}
}

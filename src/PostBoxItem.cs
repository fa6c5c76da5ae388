/*
 * Runs one row of the mail box: each row is a message that grants a currency, an item or a draw
 * ticket. SetItem configures the row from a message index: it finds the message's prize in the
 * cached message list, picks an icon and a claim handler from the inventory type, and builds the
 * title from fixed positions in a text. Currency and equipment rows claim through UserMsgGet, then
 * refresh the inventory. Ticket rows claim through UserMsgBooster and open a draw result panel. In
 * both cases ItemSort then destroys the row and reports its message index to the list's callback
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using NetworkPacketProtocol;

public class PostBoxItem : MonoBehaviour
{
	public UISprite itemIcon;
	public UISprite itemIconTitle;
	public UILabel rewardType; //지급 정보
	public UILabel messageThum; // 제목
	public UILabel rewardAmount; // 지급량
	public UIButton rewardGet; // 지급 버튼 
	public UILabel getItemLabel;

	private LANVAREX.GachaType gachaType = LANVAREX.GachaType.NONE;
	/// <summary>
	/// Message index sent to the server on claim and passed back to the list callback when the row
	/// is removed.
	/// </summary>
	private string msgIdx = string.Empty;
	
	/// <summary>
	/// Supplied by the list through SetItem; ItemSort calls it once and then clears it.
	/// </summary>
	System.Action<string> postBoxItemSort;
	void OnEnable() 
	{
		// Reapplied on every enable, so the button label follows the current text data.
		UnitySingleton<DataManager>.instance.SetText(getItemLabel,13000249);
	}
	// Use this for initialization
	void Awake()
	{
		
	}
	
	void Start()
	{
	
	}

	//아이템 타입 및 받을 정보들
	public void SetItem(string itemMsgIdx, int itemIconType, string itemRewardType,
	                    string itemMessageThumb, string itemRewardAmount, System.Action<string> callBack)
	{
		// Clears listeners on the row object itself, and the gacha type resets, so a reused row
		// keeps no state from its previous message.
		UIEventListener.ReleaseListener(this.gameObject);
		gachaType = LANVAREX.GachaType.NONE;
		
		msgIdx = itemMsgIdx; //ittemIdx         
			
		string item_icon_name = string.Empty;
		string prize_data = string.Empty;
		
		// Linear search by message index; if nothing matches, prize_data stays empty for the
		// equipment lookups below.
		for(int i =0; i< UnitySingleton<NetworkTableHelper>.instance.GetMessages().Count; i++)
		{
			CMessageList cm = UnitySingleton<NetworkTableHelper>.instance.GetMessages()[i];
			if (cm.msg_idx == itemMsgIdx){
				prize_data = cm.prize;
				break;
			}
		}
		
		itemIconTitle.gameObject.SetActive(false);
		
		// The integer is converted to the enum without range checks; values outside these cases
		// leave the icon name empty and assign no handler here.
		switch ((LANVAREX.InventoryType)System.Enum.ToObject(typeof(LANVAREX.InventoryType), itemIconType))
		{
		    case LANVAREX.InventoryType.MONEY:
			item_icon_name = "Money";
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;
			break;
		
		    case LANVAREX.InventoryType.CASH:
			item_icon_name = "Jewel";
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;  
			break;
		
		    case LANVAREX.InventoryType.MANDOO:
			item_icon_name = "Mandoo";
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;  
			break;
		
			case LANVAREX.InventoryType.UP_STONE:
			item_icon_name = "icon_upgradestone";
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;  
			break;

			// The four ticket types record a gacha type and claim through PickItemGet, which opens
			// a result panel after the server call.
			case LANVAREX.InventoryType.B_STUFF_TICKET:
			item_icon_name = "A_Ticket_N";
			gachaType=LANVAREX.GachaType.STUFF_BASE;
			UIEventListener.Get(rewardGet.gameObject).onClick = PickItemGet;
			break;

			case LANVAREX.InventoryType.S_STUFF_TICKET:
			item_icon_name = "A_Ticket_S";
			gachaType=LANVAREX.GachaType.STUFF_SPECIAL;
			UIEventListener.Get(rewardGet.gameObject).onClick = PickItemGet;
			break;

			case LANVAREX.InventoryType.B_CARD_TICKET:
			item_icon_name = "C_Ticket_N";
			gachaType=LANVAREX.GachaType.CARD_BASE;
			UIEventListener.Get(rewardGet.gameObject).onClick = PickItemGet;
			break;

			case LANVAREX.InventoryType.S_CARD_TICKET:
			item_icon_name = "C_Ticket_S";
			gachaType=LANVAREX.GachaType.CARD_SPECIAL;
			UIEventListener.Get(rewardGet.gameObject).onClick = PickItemGet;
			break;

			// Weapons, armor and cards look up the prize id at level "1" for both the icon and the
			// grade frame shown on top.
			case LANVAREX.InventoryType.WEAPON:
			itemIconTitle.gameObject.SetActive(true);
			item_icon_name = UnitySingleton<DataManager>.instance.GetWeaponInfo(prize_data.ToString(),"1").iconName;
			itemIconTitle.spriteName = string.Format("grade_{0}", UnitySingleton<DataManager>.instance.GetWeaponInfo(prize_data.ToString(),"1").grade);
			itemIcon.spriteName = item_icon_name;
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;
			break;

			case LANVAREX.InventoryType.ARMOR:
			itemIconTitle.gameObject.SetActive(true);
			item_icon_name =  UnitySingleton<DataManager>.instance.GetArmorInfo(prize_data.ToString(),"1").iconName;
			itemIconTitle.spriteName = string.Format("grade_{0}", UnitySingleton<DataManager>.instance.GetArmorInfo(prize_data.ToString(),"1").grade);
			itemIcon.spriteName = item_icon_name;
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;
			break;

			case LANVAREX.InventoryType.CARD:
			itemIconTitle.gameObject.SetActive(true);
			item_icon_name =  UnitySingleton<DataManager>.instance.GetSkillCardInfo(prize_data.ToString(),"1").iconName;
			itemIconTitle.spriteName = string.Format("grade_{0}", UnitySingleton<DataManager>.instance.GetSkillCardInfo(prize_data.ToString(),"1").grade);
			itemIcon.spriteName = item_icon_name;
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;
			break;
			
			case LANVAREX.InventoryType.STUFF:
			item_icon_name =  UnitySingleton<DataManager>.instance.GetStuffInfo(prize_data.ToString()).iconName;
			itemIcon.spriteName = item_icon_name;
			UIEventListener.Get(rewardGet.gameObject).onClick = RewardGet;
			break;
			
			
		}
		
		// Applied for every type, which also overwrites the empty default icon.
		itemIcon.spriteName = item_icon_name;
		rewardType.text = itemRewardType;
		
		string title_1 ="";
		string title_2 ="";

		// itemMessageThumb must have at least 12 characters, or Substring throws. The three pieces
		// are characters 5-6, 8-9 and 10-11; for "abcdefghijkl" they are "fg", "ij" and "kl",
		// which fill the title format in that order.
		title_1 = itemMessageThumb.Substring(0, 7);
		title_2 = itemMessageThumb.Substring(0, 10);
		string title_3 = itemMessageThumb.Substring(0, 12);
		
		messageThum.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001302),title_1.Remove(0,5), title_2.Remove(0,8), title_3.Remove(0,10));
		
		rewardAmount.text = itemRewardAmount;
		// A null callback keeps the one from an earlier SetItem.
		if(callBack != null)
			postBoxItemSort = callBack;
	}

	void PickItemGet(GameObject go)
	{
		// Ticket claim; the server result arrives in GachaCallBack, which uses gachaType from
		// SetItem.
		Singleton<NetworkTableController>.instance.UserMsgBooster(msgIdx,GachaCallBack);
	}
	
	void GachaCallBack(string ret_code,string data)
	{
		// On success the panel matching the ticket family opens, and then the row is removed; any
		// other gacha type just removes the row.
		if(ret_code == "RET_OK")
		{
			switch(gachaType){
			case LANVAREX.GachaType.STUFF_BASE:
			case LANVAREX.GachaType.STUFF_SPECIAL:
				
				UIEquipItemPickResultPanel equipument_pick_result_panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.EQUOPPICKRESULT_PANEL,false) as UIEquipItemPickResultPanel;
				if(equipument_pick_result_panel)
				{
					equipument_pick_result_panel.SetQuality(gachaType);
                    equipument_pick_result_panel.SetGachaType(gachaType);
                    equipument_pick_result_panel.SetExternalCall(true);
                    
				}
				
				break;
				
			case LANVAREX.GachaType.CARD_BASE:
			case LANVAREX.GachaType.CARD_SPECIAL:
				UICardResultPanel card_pick_result_panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CARDPICKRESUTL_PANEL,false) as UICardResultPanel;
				if(card_pick_result_panel)
				{
					
					card_pick_result_panel.SetGachaType(gachaType);
					card_pick_result_panel.SetExternalCall(LANVAREX.GachaButtonType.CLOSE);
					card_pick_result_panel.Reset();
				}
				break;
				
			}
			
			ItemSort();
		}
		else
		{
			// Only a full inventory gets a popup; on any failure the row stays so the claim can be
			// retried.
			if(data.Contains("E_MAX_INVEN"))
			{
			  UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null,  0, 13000108, string.Empty, string.Empty);
									
			  return;
			}
		}
	}

	void RewardGet(GameObject go)
	{
		string[] msg_idx_strings = {msgIdx};
		Singleton<NetworkTableController>.instance.UserMsgGet(msg_idx_strings,UserMessageGetCallBack);
	
	}

	void UserMessageGetCallBack(string ret_code, string data)
	{
		// ret_code is not checked; the outcome depends on the cached message count after the call.
		int messageCount = System.Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetMessageCount());
		if ( messageCount<= 0)
		{
			// No messages left: show the popup and keep the row; the inventory is not refreshed.
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null,  0, 13000108, string.Empty, string.Empty);
		}
		else
		{
			Singleton<NetworkTableController>.instance.UserInventoryList(InvenListCallBack);
		}
	}

	void InvenListCallBack(string ret_cdoe, string data)
	{
		if (ret_cdoe == "RET_OK")
		{
			// The new-item mark is set and the lobby's mark refresh is run before the row removes
			// itself.
			UnitySingleton<NewMarkController>.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew,true);
			Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);

			ItemSort();
		}
	}

	void ItemSort()
	{
		// Unity destroys objects at the end of the frame, so the callback below still runs and can
		// still read msgIdx.
		Destroy(this.gameObject); //삭제
		if(postBoxItemSort != null) 
		{
			postBoxItemSort(msgIdx.ToString());
			// Cleared so the list is notified once even if ItemSort is reached again.
			postBoxItemSort = null;
		}

	}
	void Ok(GameObject go)
	{
	}
}

/*
 * Runs the info panel of the equipment-creation screen. Other components drive it through three
 * named commands, which it registers on enable and removes on destroy. SetItem shows an item and
 * remembers which equipment to create, and SetItemState picks the bottom button. The get-stuff
 * button sends the player to a stage that drops the selected ingredient. The create button
 * confirms the cost; after the tutorial it gathers ingredient inventory indexes, sends the create
 * request and, on success, refreshes the inventory and starts the creation effect. During the
 * tutorial it fakes an armor entry and starts the effect directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class UICreateEquipmentInfoPanel : MonoBehaviour {
	/// <summary>
	/// These key strings are shared with CreateEquipmentStuffItem and the command classes, which
	/// execute or register under them.
	/// </summary>
	public static string setEquipmentItemInfo = "setEquipmentItemInfo";
	public static string setEquipmentButtonInfo = "setEquipmentButtonInfo";
	public static string EquipmentItemDetailButton = "equipmentItemDetailButton";

	// item state
	public enum ItemStateType
	{
		/// <summary>
		/// GetStuff shows only the get-stuff button, ItemCreate only the create button, and None
		/// hides both. Callers pass these as strings that the commands parse back.
		/// </summary>
		GetStuff,
		ItemCreate,
		None,
	}

	/// <summary>
	/// Set through the single-argument SetEquipmentItemInfo command, and searched for among stage
	/// rewards by GetStuffItem.
	/// </summary>
	int selectedItemID;

	public UISprite itemIcon;
	public UISprite itemIconGrade;
	public UISprite itemStarGrade;
	public UILabel itemLevel;
	public UILabel itemName;
	public UILabel itemInfo;
	// reference
	public GameObject getItemButton;
	public GameObject createItemButton;

	/// <summary>
	/// Stays NONE until SetItem runs; CreateEquipItem looks up a cost only for WEAPON or ARMOR.
	/// </summary>
	InventoryType inventoryType = InventoryType.NONE;

	/// <summary>
	/// One icon name for each ingredient whose table entry has a nonzero id; it is handed to the
	/// creation effect.
	/// </summary>
	List<string> stuffItemIconNameList = new List<string>();

	/// <summary>
	/// Both are kept across SetItem calls that pass 0, so they still name the last equipment shown.
	/// </summary>
	int equipID = 0;
	int equipIndex = 0;
	
	/// <summary>
	/// The id and required-count lists are index-aligned per ingredient; the index list is filled
	/// from the network helper's inventory index table.
	/// </summary>
	List<int> stuffItemIdList = new List<int>();
	List<int> stuffItemMaxList = new List<int>();
	List<int> stuffItemIndexList = new List<int>();

	public UILabel getItemButtonName;
	public UILabel createItemButtonName;
	public UILabel weaponTapButtonName;
	public UILabel armorTapButtonName;
	public UILabel equipHoldNumber;

	public GameObject dontTouchPanel;

	public GameObject equipDetailButton;

	/// <summary>
	/// Command registration and the button texts, looked up by text id, are redone on every enable.
	/// </summary>
	void OnEnable() 
	{
		Singleton<CommandManager>.instance.Add (setEquipmentItemInfo, new SetEquipmentItemInfo (this));
		Singleton<CommandManager>.instance.Add (setEquipmentButtonInfo, new SetEquipmentItemState (this));
		Singleton<CommandManager>.instance.Add (EquipmentItemDetailButton, new EquipmentItemDetailButton (this));

		UnitySingleton<DataManager>.instance.SetText (getItemButtonName, 13100068);
		UnitySingleton<DataManager>.instance.SetText (createItemButtonName, 13100069);
		UnitySingleton<DataManager>.instance.SetText (weaponTapButtonName, 13000228);
		UnitySingleton<DataManager>.instance.SetText (armorTapButtonName, 13000229);
	}

	// Use this for initialization
	void Start () {

		// 스터프 얻기 / 장비 생성
		UIEventListener.Get (getItemButton).onClick = GetStuffItem;
		UIEventListener.Get (createItemButton).onClick = CreateEquipItem;
		// 상세정보 보기
		UIEventListener.Get (equipDetailButton).onClick = EquipDetailButtonClicked;
	}

	public void SetDetailButtonActivate(bool isActive)
	{
		equipDetailButton.SetActive (isActive);
	}

	public void SetSelectedItemID( int selectItemID )
	{
		selectedItemID = selectItemID;
	}

	void EquipDetailButtonClicked( GameObject go )
	{
		// Returns early if the detail panel is already open, so it cannot be opened twice.
		bool selectedPopupActivePanel = UnitySingleton<UIManager>.instance.GetActivePanel (UI_PANEL.EQUIP_INFO_PANEL);
		if(selectedPopupActivePanel)
			return;

		UIEquipInfoPanel selectedPopupPanel = null;
		selectedPopupPanel = UnitySingleton<UIManager>.instance.ShowPanel (UI_PANEL.EQUIP_INFO_PANEL , false) as UIEquipInfoPanel;
		if(selectedPopupPanel)
		{
			selectedPopupPanel.SetItem( this.itemName.text , this.itemIcon.spriteName , this.itemIconGrade.spriteName , this.itemStarGrade.spriteName );

			// Ids from 5000000 upward use the armor table and lower ids the weapon table; the
			// tutorial armor 5000001 takes the armor branch.
			if(this.equipID >= 5000000)
			{
				LANVAREX.TableArmor[] targetArmorList = UnitySingleton<DataManager>.instance.GetTargetArmorList(equipID);
				selectedPopupPanel.SetItemList (targetArmorList);
			}
			else
			{
				LANVAREX.TableWeapon[] targetWeaponList = UnitySingleton<DataManager>.instance.GetTargetWeaponList (equipID);
				selectedPopupPanel.SetItemList( targetWeaponList );
			}
		}
	}

	void GetStuffItem( GameObject go )
	{
		// Scans the nested stage table, skipping keys of 0 or below. The first stage listing the
		// selected id in any of its three random rewards decides the action.
		foreach (int key1 in UnitySingleton<DataManager>.instance.GETStageTable.Keys) 
		{
			foreach (int key2 in UnitySingleton<DataManager>.instance.GETStageTable[key1].Keys) 
			{
				if ( key1 > 0 && key2 > 0)
				{
					StageInfo stageInfo = UnitySingleton<DataManager>.instance.GETStageTable[key1] [key2];

					if( stageInfo.randReward1 == this.selectedItemID
					   || stageInfo.randReward2 == this.selectedItemID
					   || stageInfo.randReward3 == this.selectedItemID )
					{
						// Boss stages store the stage key and navigate without a level check.
						if( stageInfo.stageType == "BossStage" )
						{
							CustomPlayerPrefs.SetIntData( DataKey.GetBossDungeonStuffStage, key2 );
							UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.BossStagePlay;
							UnitySingleton<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT );
						}
						else
						{
							// Other stages need the character level to reach OpenLevel; below it,
							// a popup shows the required level instead.
							if( Singleton<PlayerAccountManager>.instance.CharacterLevel >= stageInfo.OpenLevel )
							{
								// 스터프 성장 던전 스테이지 Index 정보 저장
								CustomPlayerPrefs.SetIntData( DataKey.GetStuffStage, UnitySingleton<DataManager>.instance.GetChangedStageIndex( key1, key2 ) );
								
								// 이동 요청
								UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.StuffGetPlay;
								UnitySingleton<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT );
							}
							else
							{
								UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, NotPlayStageOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13000047), stageInfo.OpenLevel), string.Empty, string.Empty );
							}
						}
						// Returns after the first matching stage even if only the level popup was
						// shown, so later stages are never tried.
						return;
					}
				}
			} // second value foreach
		} // first value foreach
	} // end of function

	void NotPlayStageOk( GameObject go )
	{

	}

	void CreateEquipItem( GameObject go )
	{
		// Stays 0 when no equipment is stored or the type is neither weapon nor armor, so the
		// popup then shows 0.
		int makeCoin = 0;
		
		if(equipID != 0)
		{
			if( inventoryType == InventoryType.WEAPON ) makeCoin = UnitySingleton<DataManager>.instance.GetWeaponInfo( equipID, 0 ).makeCoin;
			else if( inventoryType == InventoryType.ARMOR ) makeCoin = UnitySingleton<DataManager>.instance.GetArmorInfo( equipID, 0 ).makeCoin;
		}
		// While the tutorial is not cleared the cost shown is "0", and the tutorial pointer
		// advances.
		if( CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear ) == 0)
		{
			UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, CreateEquipOk, null, 
			                                                   13100057, 13000104, "image_gold", "0" );
			Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, CreateEquipOk, null, 
			                                                   13100057, 13000104, "image_gold", makeCoin.ToString() );
		}
	}
	
	void CreateEquipOk( GameObject go )
	{
		// Marks creation as running; the event panel clears this flag when its final light effect
		// ends.
		Singleton<LobbyController>.instance.GETIsCreateEquipState = true;
		// Blocks input until InventoryFlushComplete or the failure callback hides it again.
		dontTouchPanel.SetActive(true);
		
		// The ingredient list comes back from UICreateEquipmentPanel's command and is cast to a
		// list of StuffItemInfo.
		List<LANVAREX.StuffItemInfo> createStuffList = (List<LANVAREX.StuffItemInfo>)Singleton<CommandManager>.instance.Excute<List<int>>( UICreateEquipmentPanel.createEquipmentStuffItems );
	
		// Cleared so that data from an earlier attempt is not mixed into this one.
		stuffItemIdList.Clear();
		stuffItemMaxList.Clear();
		stuffItemIndexList.Clear();

		for( int i=0; i<createStuffList.Count; ++i)
		{
			stuffItemIdList.Add( Convert.ToInt32(createStuffList[i].stuffId) );
			stuffItemMaxList.Add( Convert.ToInt32(createStuffList[i].stuffMaxs) );
		}

		if( CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear ) == 1)
		{
			// Only starts the index lookup; StartEquipmentCreate polls the helper for its results.
			UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentItemIndexs (stuffItemIdList.ToArray (), stuffItemMaxList.ToArray ());
			// Started by name, so the string must match the coroutine's method name.
			base.StartCoroutine("StartEquipmentCreate");
		}
		else
		{
			if( CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear ) == 0)
			{
				// Tutorial path: save points are set and no server request is sent.
				UnitySingleton<TutorialSavePointController>.instance.SetSavePoint( TutorialKey.Act04_TutorialLobbyArmorCreateComplete, true);

				UnitySingleton<TutorialSavePointController>.instance.SetSavePoint( TutorialKey.tutorialArmor, true);

				// 방어구 테이블을 하나 생성해서 쌓아준다.
				NetworkPacketProtocol.CUserInvenList setInvenData = new NetworkPacketProtocol.CUserInvenList();
				// A fixed armor entry, item 5000001 with inventory type "11", placed in the
				// current character's armor slot.
				setInvenData.amount = "1";
				setInvenData.item_id = "5000001";
				setInvenData.max_amount = "1";
				setInvenData.level = "1";
				setInvenData.inven_type = "11"; // inventory Type 방어구
				setInvenData.inven_idx = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().armor_idx;

				// 장비 장착이 되었다면 장착상태로 인벤에 넣어준다.
				if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool( TutorialKey.Act04_TutorialLobbyArmorEquipComplete ))
				{
					// Flag "1" marks the armor as equipped when the tutorial equip step is already
					// saved.
					setInvenData.flag = "1";
				}
				else
				{
					setInvenData.flag = "0";
				}
				UnitySingleton<NetworkTableHelper>.instance.SetUserTutorialInvenAdd(setInvenData);
				Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
			}

			// Goes straight to the effect without waiting, since nothing comes from the server.
			InventoryFlushComplete();
		}

	}

	/// <summary>
	/// Waits 1 second, then until the stuff list calculation reports complete, then 1 more second,
	/// then while the plus-result flag is true, before reading the index table.
	/// </summary>
	IEnumerator StartEquipmentCreate()
	{
		yield return new WaitForSeconds( 1f );

		while( UnitySingleton<NetworkTableHelper>.instance.IsStuffListCalcComplete == false ) yield return null;
		
		yield return new WaitForSeconds( 1f );
		
		while( UnitySingleton<NetworkTableHelper>.instance.IsStuffPlusThumResultComplete == true ) yield return null;
		
		Dictionary<int, int> createEquipmentItemIdxTable = UnitySingleton<NetworkTableHelper>.instance.GETInventoryItemIdxTable;
		
		// Only the dictionary keys are used as ingredient inventory indexes; the values are
		// ignored.
		foreach (int _invenIndex in createEquipmentItemIdxTable.Keys) 
		{
			stuffItemIndexList.Add( _invenIndex );
		}

		// 서버 통신 요청 컴포넌트
		if( CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear ) == 1)
		{
			// Sends the create request only after the tutorial is cleared; the reply goes to
			// CreateEquipItemCallBack.
			Singleton<NetworkTableController>.instance.UserCreateEquip (inventoryType, equipIndex.ToString (), stuffItemIndexList.ToArray (),  CreateEquipItemCallBack);
		}
	}

	void InventoryFlushComplete()
	{
		// 리스트에 생성 될 블루베리 스프라이트 이름을 리스트에 담아준다.
		stuffItemIconNameList.Clear ();
		for (int i = 0; i < stuffItemIdList.Count; i++) 
		{
			TableStuff tableData = UnitySingleton<DataManager>.instance.GetStuffInfo(stuffItemIdList[i]);
			// An id of 0 is treated as a missing entry and skipped, so this list can be shorter
			// than the id list. The event panel picks its layout from the icon count.
			if(tableData.id != 0)
			{
				string iconName = UnitySingleton<DataManager>.instance.GetStuffInfo(tableData.id).iconName;
				stuffItemIconNameList.Add(iconName);				
			}
		}

		// 새로 장비 생성 되었다는 팝업 정보 요청
		if( CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear ) == 1)
		{
			// Resorts the equipment list before the result popup opens.
			Singleton<CommandManager>.instance.Excute( UICreateEquipmentListPanel.createEquipmentListSort );
			
			// 서버로 부터 인벤토리 갯수 갱신 받아오기..
			NetworkPacketProtocol.CUserInvenList equipResult = UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentEquipResult;
			
			// The inventory-entry result is preferred, with the message result as fallback. If
			// both are null no effect starts, but input is still unblocked below.
			if( equipResult != null )
			{
				Singleton<CommandManager>.instance.Excute( UICreateEquipmentPanel.createEquipment, new object[]{ equipResult, stuffItemIconNameList.ToArray() } ); // 새로운 정보 인자로 넘겨줌
			}
			else
			{
				NetworkPacketProtocol.CMessageList messageResult = UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentResult;
				
				if( messageResult != null )
				{
					Singleton<CommandManager>.instance.Excute( UICreateEquipmentPanel.createEquipment, new object[]{ messageResult, stuffItemIconNameList.ToArray() } ); // 새로운 정보 인자로 넘겨줌
				}
			}
		}
		else
		{
			// Tutorial path: resets the stuff list and builds the same fixed armor entry locally.
			Singleton<CommandManager>.instance.Excute( UICreateEquipmentStuffListPanel.setTutorialStuffList );

			NetworkPacketProtocol.CUserInvenList equipResult = new NetworkPacketProtocol.CUserInvenList();
			equipResult.item_id = "5000001";
			equipResult.inven_type = "11";
			equipResult.level = "1";
			equipResult.amount = "1";
			equipResult.max_amount = "1";

			// 장비 생성 완료 팝업 펼치기..
			if(Singleton<LobbyController>.instance.GETLobbyPanel != null)
			{
				Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyInventoryNewMark); // 신규 장비 마크 생성..
			}
			Singleton<CommandManager>.instance.Excute( UICreateEquipmentPanel.createEquipment, new object[]{ equipResult, stuffItemIconNameList.ToArray() } ); // 새로운 정보 인자로 넘겨줌
		}
		// Releases the input block whichever branch ran.
		dontTouchPanel.SetActive(false);
	}
	
	/// <summary>
	/// ret_code "RET_OK" means success; any other code shows popups chosen by error strings found
	/// in data.
	/// </summary>
	void CreateEquipItemCallBack(string ret_code, string data)
	{
		if(ret_code == "RET_OK")
		{
			// 퀘스트 3종 생산템 만들기 미션
			UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000018, 1);
			UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000019, 1);

			// InventoryFlushComplete is passed as a callback, so the effect starts after the
			// inventory refresh command has it.
			Singleton<CommandManager>.instance.Excute( UILobbyPanelNew.lobbyPanelInventoryListFlush, new Action( InventoryFlushComplete ) );
		}
		else
		{
			// On failure the input block is lifted at once, because InventoryFlushComplete will
			// not run.
			dontTouchPanel.SetActive(false);

			// Each error code is checked on its own, so data containing several codes opens
			// several popups.
			if( data.Contains ( "E_NOT_CREATE" ) ) // 만들 수 없습니다.
			{
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, EquipmentStuffOk, null, 0, 13100070, string.Empty, string.Empty );			
			}
			if( data.Contains ( "E_LEVEL_LACK" ) ) // 레벨이 낮아 제작할 수 없습니다. 레벨을 업그레이드 해주세요.
			{
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, EquipmentStuffOk, null, 0, 13100071, string.Empty, string.Empty );			
			}
			if( data.Contains ( "E_MONEY_LACK" ) ) // 골드가 모자랍니다. 상점으로 가시겠습니까?
			{
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCashShopCancel, 13000054, 13000013, string.Empty, string.Empty );			
			}
			if( data.Contains ( "E_CREATE_MATERIAL" ) ) // 스터프가 모자랍니다. 다시 확인해주세요.
			{
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, EquipmentStuffOk, null, 0, 13100072, string.Empty, string.Empty );			
			}
			if( data.Contains ( "E_MAX_INVEN" ) ) // 인벤토리가 가득찼습니다! 확인 후 진행하세요! 인벤토리 수량이 가득찼습니다.
			{
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, EquipmentStuffOk, null, 0, 13000108, string.Empty, string.Empty );			
			}
			if( data.Contains ( "E_NOT_CHARACTER" ) ) // 캐릭터가 다릅니다.
			{
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, NotCharacterOk, null, 0, 13100061, string.Empty, string.Empty );			
			}
		}
	}

	void NotCharacterOk( GameObject go )
	{
	}

	/// <summary>
	/// Opens the cash shop on the money tab.
	/// </summary>
	void GoMoneyCashShopOk( GameObject go ) // 돈 골드 캐쉬 상점 이동..
	{
		Singleton<LobbyController>.instance.OpenCashShop( MarketItemType.MONEY, false );
	}

	void GoCashShopCancel( GameObject go )
	{

	}

	void EquipmentStuffOk( GameObject go )
	{

	}

	void OnDestroy() 
	{
		Singleton<CommandManager>.instance.Remove (setEquipmentItemInfo);
		Singleton<CommandManager>.instance.Remove (setEquipmentButtonInfo);
		Singleton<CommandManager>.instance.Remove (EquipmentItemDetailButton);
	}

	public void SetItemState( ItemStateType itemStateType )
	{
		switch( itemStateType )
		{
			case ItemStateType.GetStuff:

				getItemButton.SetActive (true);
				createItemButton.SetActive (false);
				
				break;
			case ItemStateType.ItemCreate:
				
				getItemButton.SetActive (false);
				createItemButton.SetActive (true);
				
				break;
			case ItemStateType.None:
				
				getItemButton.SetActive (false);
				createItemButton.SetActive (false);
				
				break;
		}
	}

	public void SetItem( InventoryType invenType, int equipId, int equipIdx, string iconName, string iconGrade, string iconStarGrade, string level, string name, string info )
	{
		// Both branches of the conditional yield invenType itself.
		inventoryType = invenType == InventoryType.NONE ? InventoryType.NONE : invenType;

		// The held count of the same equipment is shown only after the tutorial, and only when
		// above 0.
		if( CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear ) == 1)
		{
			// 보유 개수 기입..
			if( equipHoldNumber != null )
			{
				int targetItemCount = UnitySingleton<NetworkTableHelper>.instance.GetInventoryEquipCount( equipId.ToString () );
				if( targetItemCount > 0 )
				{
					equipHoldNumber.text = string.Format( UnitySingleton<DataManager>.instance.GetText( 13001351 ), targetItemCount );
					equipHoldNumber.gameObject.SetActive( true );
				}
				else equipHoldNumber.gameObject.SetActive( false );
			}
		}
		else
		{
			// 장비 편성이 수행되지 않았다면 행여나 값이 들어가있을지 모르니까 그냥 아예 지워버린다.
			if( equipHoldNumber != null ) equipHoldNumber.text = string.Empty;
		}

		// Zero means keep the previous value; stuff slot clicks pass 0, 0 so cost and detail
		// lookups still target the last equipment.
		if( equipId != 0 ) equipID = equipId;
		if( equipIdx != 0 ) equipIndex = equipIdx;

		// An empty string hides the widget; for example, a stuff slot click passes empty grade,
		// star and level, which hides those three.
		if( iconName != string.Empty )
		{
			itemIcon.spriteName = iconName;
			itemIcon.gameObject.SetActive (true);
		} else itemIcon.gameObject.SetActive (false);

		if( iconGrade != string.Empty )
		{
			itemIconGrade.spriteName = iconGrade;
			itemIconGrade.gameObject.SetActive (true);
		} else itemIconGrade.gameObject.SetActive (false);

		if( iconStarGrade != string.Empty )
		{
			itemStarGrade.spriteName = iconStarGrade;
			itemStarGrade.gameObject.SetActive (true);
		} else itemStarGrade.gameObject.SetActive (false);

		if( level != string.Empty )
		{
			itemLevel.text = level;
			itemLevel.gameObject.SetActive (true);
		} else itemLevel.gameObject.SetActive (false);

		if( name != string.Empty )
		{
			itemName.text = name;
			itemName.gameObject.SetActive (true);
		} else itemName.gameObject.SetActive (false);

		if( info != string.Empty )
		{
			itemInfo.text = info;
			itemInfo.gameObject.SetActive (true);
		} else itemInfo.gameObject.SetActive (false);
	}
}

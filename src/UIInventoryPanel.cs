/*
 * Runs a lobby inventory screen. It builds one slot object per allowed inventory size plus an
 * extra add-slot button, fills the slots from the network item table, and switches between tab
 * filters (all, weapon, armor, card, stuff) and side panels (character info, equipment info, stuff
 * info, card upgrade). OnEnable rebuilds the slots, shows the character panel and runs the All
 * tab. Every tab first runs the parameterless InventorySort; the filtered tabs then rewrite the
 * slots from index 0, matching items first and all other items after them through
 * SetInventoryNoneSlot. Init wires the tab buttons and registers commands with CommandManager
 * under the static key strings, which OnDestroy removes. Two state fields gate clicks: a tab that
 * is already shown is ignored, and while the card upgrade panel is open only the Card tab still
 * responds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIInventoryPanel : UIPanelBase
{
	/// <summary>
	/// Extension button created after the item slots in InventorySlotCreate. OnDisable destroys it
	/// and the next OnEnable creates a fresh one, so references to an older button do not carry
	/// over.
	/// </summary>
	private GameObject invenAddSlot;
	/// <summary>
	/// Cached copies of the sizes reported by NetworkTableHelper. The getters below overwrite them
	/// on every read, so these fields hold only the last value read.
	/// </summary>
	private int inventoryMinSize = 0;
	private int inventoryMaxSize = 0;

	/// <summary>
	/// Grid parent of every slot. InventorySlotCreate destroys its children and refills it, and its
	/// onReposition callback pins the add slot's x position after each layout pass.
	/// </summary>
	public UIGrid inventorySlotTable;
	public GameObject inventoryCardUpgradePanel;
	public GameObject inventoryCharacterInfoPanel;
	public GameObject inventoryEquipInfoPanel;
	public GameObject inventoryStuffInfoPanel;

	/// <summary>
	/// Markers of the slots holding the items equipped by the current character. InventorySort
	/// captures them from the matching slots, ChangeEqupingItem relabels them and EquipingChange
	/// hides them.
	/// </summary>
	private UISprite equipingWeapon;
	private UISprite equipingArmor;
	private UISprite equipingCard;

	/// <summary>
	/// Prefab paths built from the shared lobby panel folder plus a prefab name.
	/// InventorySlotCreate loads one item slot per allowed size and one add slot.
	/// </summary>
	private string invenItemPath = string.Format("{0}{1}", LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath, "LobbyInven_Slot_Item");
	private string invenItemSlotAddPath = string.Format("{0}{1}", LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath, "LobbyInven_Slot_Add");

	[HideInInspector]
	public List<Transform> inventoryAllItemList = new List<Transform>();
	/// <summary>
	/// Parallel lists filled by Init in the fixed order All, Weapon, Armor, Card, Stuff.
	/// InventorySelectorActivate relies on the same index in both lists meaning the same tab.
	/// </summary>
	private List<Transform> inventorySelectList = new List<Transform>();
	private List<UILabel> inventoryLabelList = new List<UILabel>();

	public GameObject inventoryAll;
	public GameObject inventoryWeapon;
	public GameObject inventoryArmor;
	public GameObject inventoryCard;
	public GameObject inventoryStuff;
	public GameObject stuffCombinePanelRoot;
	public GameObject stuffCombine;

	/// <summary>
	/// Tab currently shown. OnDisable resets it to NONE, so the All click made by the next OnEnable
	/// passes the same-tab guard instead of returning early.
	/// </summary>
	private LANVAREX.InventoryType sortInventoryState = LANVAREX.InventoryType.NONE;
	/// <summary>
	/// Side panel currently shown. CARD_UPGRADE_PANEL makes the All, Weapon, Armor and Stuff tab
	/// clicks return without doing anything.
	/// </summary>
	private LANVAREX.InventoryState inventoryPanelOpenState = LANVAREX.InventoryState.NONE;

	/// <summary>
	/// Slot matched by ItemRemove. It is emptied after its entry is dropped from the network table.
	/// </summary>
	private InventoryItem latestRemoveInventoryItem;

	/// <summary>
	/// Keys under which Init registers commands with CommandManager and OnDestroy removes them.
	/// Other classes trigger this panel by passing these strings to Excute.
	/// </summary>
	public static string inventorySortFlush = "inventoryPanelFlush";
	public static string revertCharacterInfoPanel = "revertCharacterInfoPanel";
	public static string equipmentEquipingChange = "equipmentEquipingChange";
	public static string armorEquipingChange = "armorEquipingChange";
	public static string cardEquipingChange = "cardEquipingChange";
	public static string getInventoryItem = "getInventoryItem";
	public static string inventoryItemRemove = "inventoryItemRemove";
	public static string inventoryCardUpgrade = "inventoryCardUpgrade";
	public static string inventoryCardUpgradeStarGrade = "inventoryCardUpgradeStarGrade";

	/// <summary>
	/// Logs an error and returns null when no add slot exists, so every caller checks the result
	/// before using it.
	/// </summary>
	public GameObject GETInventoryAddSlot
	{
		get
		{
			if(invenAddSlot != null)
			{
				return invenAddSlot;
			}
			
			Log.CError("invenAddSlot is null");
			return null;
		}
	}


	/// <summary>
	/// Reads the size from NetworkTableHelper on each access, so the value reflects slot purchases
	/// made after the panel opened.
	/// </summary>
	public int GETInventoryMinSize
	{
		get
		{
			inventoryMinSize = UnitySingleton<NetworkTableHelper>.instance.GetInventoryMinSize();
			return inventoryMinSize;
		}
	}

	/// <summary>
	/// The max size sets how many slots InventorySlotCreate builds and how many slots InventorySort
	/// walks.
	/// </summary>
	public int GETInventoryMaxSize
	{
		get
		{
			inventoryMaxSize = UnitySingleton<NetworkTableHelper>.instance.GetInventoryMaxSize();
			return inventoryMaxSize;
		}
	}

	public LANVAREX.InventoryType GETSortInventoryState
	{
		get
		{
			return sortInventoryState;
		}
	}

	public LANVAREX.InventoryState GETInventoryPanelOpenState
	{
		get
		{
			return inventoryPanelOpenState;
		}
	}

	protected  override void  PopupClose(GameObject go)
	{
	}

	/// <summary>
	/// The order matters here. The state is set and the slots are rebuilt before the All tab runs,
	/// because the All sort fills the freshly created slots by index. The add-slot counter is
	/// refreshed last, once the new add slot exists.
	/// </summary>
	void  OnEnable()
	{
		inventoryPanelOpenState = LANVAREX.InventoryState.CHARACTER_PANEL;
		// The exp controller object returned by the command is hidden while the inventory is open.
		// A null result is skipped.
		var resultValue = Singleton<CommandManager>.instance.Excute<GameObject>(UILobbyExpController.expControllerActivate) as GameObject;
		if (resultValue != null) 
		{
			resultValue.SetActive(false);
		}

		InventorySlotCreate();
	
		OpenCharacterPanel();

		// The All tab object itself is passed as the clicked object, so InventorySelectorActivate
		// receives that tab's first child as the selector to light up.
		InventoryAllClick(inventoryAll.gameObject);

		//인벤 사이즈에 맞게 슬롯 + 해줌
		if(GETInventoryAddSlot != null)
		{
			var tempAdd = GETInventoryAddSlot.GetComponent<UIExtentionItemController>();
			if(tempAdd)
			{
                tempAdd.SetInventoryState(GETInventoryMinSize, GETInventoryMaxSize);
			}
		}
	}

	/// <summary>
	/// Before teardown, each network item's three new-mark keys (built from its inven_idx) are
	/// checked, and the summary is written to the InventoryNew key.
	/// </summary>
	void OnDisable()
	{
		var isSlotNew = false;
		var inventoryItems = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems();
		for (int i = 0; i < inventoryItems.Count; ++i)
		{
			// Only items whose confirm key reads 0 and whose new-mark key reads 1 are examined. If
			// the item key is true, isSlotNew is set true; otherwise the three keys are deleted
			// and isSlotNew is set false.
			if (CustomPlayerPrefs.GetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMarkConfirm, inventoryItems[i].inven_idx)) == 0)
			{
				if (CustomPlayerPrefs.GetIntData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMark, inventoryItems[i].inven_idx)) == 1)
				{
					if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItem, inventoryItems[i].inven_idx)))
					{
						isSlotNew = true;
					}
					else
					{
						CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItem, inventoryItems[i].inven_idx));
						CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMark, inventoryItems[i].inven_idx));
						CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkController.NewMarkInventoryInfo.InventoryItemNewMarkConfirm, inventoryItems[i].inven_idx));
						isSlotNew = false;
					}
				}
			}
		}

		// The value left in isSlotNew after the loop is stored, and the lobby's new-mark refresh
		// command runs afterward so it sees the stored value.
		if (isSlotNew)
		{
			CustomPlayerPrefs.SetBool(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);
		}
		else 
		{
			CustomPlayerPrefs.SetBool(NewMarkController.NewMarkInventoryInfo.InventoryNew, false);
		}

		Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);

		// Both states go back to NONE so the guards in the tab click handlers do not block the
		// first sort after re-enabling.
		sortInventoryState = LANVAREX.InventoryType.NONE;
		inventoryPanelOpenState = LANVAREX.InventoryState.NONE;

		// Every slot object is destroyed and the list is cleared, so the list never refers to
		// destroyed transforms once InventorySlotCreate runs again. Null entries are skipped.
		if(inventoryAllItemList != null && inventoryAllItemList.Count > 0)
		{
			for(int i = 0; i < inventoryAllItemList.Count; i++)
			{
				if(inventoryAllItemList[i] != null)
				{
					Destroy(inventoryAllItemList[i].gameObject);
				}
			}
			
			inventoryAllItemList.Clear();
		}

		// The add slot is a child of the grid as well; destroying it here lets InventorySlotCreate
		// make a fresh one with a current name and handler.
		if(invenAddSlot != null)
		{
			Destroy(invenAddSlot);
		}
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
	}

	/// <summary>
	/// Sets up tab selectors and labels, assigns tab label texts by text id, hooks click handlers
	/// and registers this panel's commands. Tabs must have children with the exact names searched
	/// below.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// New lists are created so that a repeated Init does not append a second set of entries to
		// the old ones.
		inventorySelectList = new List<Transform>();
		inventorySelectList.Clear();

		inventoryLabelList = new List<UILabel>();
		inventoryLabelList.Clear();

		// FindChild returns null when a tab lacks an "Item_Select" child. Such a null entry can
		// never match a selector in InventorySelectorActivate.
		inventorySelectList.Add(inventoryAll.transform.FindChild("Item_Select"));
		inventorySelectList.Add(inventoryWeapon.transform.FindChild("Item_Select"));
		inventorySelectList.Add(inventoryArmor.transform.FindChild("Item_Select"));
		inventorySelectList.Add(inventoryCard.transform.FindChild("Item_Select"));
		inventorySelectList.Add(inventoryStuff.transform.FindChild("Item_Select"));

		// Unlike the selector lookups, a missing label child makes GetComponent throw here,
		// stopping Init before the handlers and commands are registered.
		inventoryLabelList.Add(inventoryAll.transform.FindChild("Label_All").GetComponent<UILabel>());
		inventoryLabelList.Add(inventoryWeapon.transform.FindChild("Label_Weapon").GetComponent<UILabel>());
		inventoryLabelList.Add(inventoryArmor.transform.FindChild("Label_Armor").GetComponent<UILabel>());
		inventoryLabelList.Add(inventoryCard.transform.FindChild("Label_Card").GetComponent<UILabel>());
		inventoryLabelList.Add(inventoryStuff.transform.FindChild("Label_Stuff").GetComponent<UILabel>());
		UnitySingleton<DataManager>.instance.SetText(inventoryLabelList[0], 13001312);
		UnitySingleton<DataManager>.instance.SetText(inventoryLabelList[1], 13000228);
		UnitySingleton<DataManager>.instance.SetText(inventoryLabelList[2], 13000229);
		UnitySingleton<DataManager>.instance.SetText(inventoryLabelList[3], 13001313);
		UnitySingleton<DataManager>.instance.SetText(inventoryLabelList[4], 13000235);

		UIEventListener.Get(inventoryAll.gameObject).onClick = InventoryAllClick;
		UIEventListener.Get(inventoryWeapon.gameObject).onClick = InventoryWeaponClick;
		UIEventListener.Get(inventoryArmor.gameObject).onClick = InventoryArmorClick;
		UIEventListener.Get(inventoryCard.gameObject).onClick = InventoryCardClick;
		UIEventListener.Get(inventoryStuff.gameObject).onClick = InventoryStuffClick;
		// InventorySlotCreate hooks the same handler again on each add slot it creates, because
		// OnDisable destroys the previous button.
		UIEventListener.Get(invenAddSlot).onClick = InventorySlotAddClick;
		UIEventListener.Get(stuffCombine).onClick = StartStuffCombine;

		// Each command object receives this panel, so other classes can reach its sort, remove and
		// upgrade methods through CommandManager keys.
		Singleton<CommandManager>.instance.Add(equipmentEquipingChange, new EquipmentEquippedCommand(this));
		Singleton<CommandManager>.instance.Add(revertCharacterInfoPanel, new InventoryCharacterInfoRevertCommand(this));
		Singleton<CommandManager>.instance.Add(inventorySortFlush, new InventorySortCommand(this));
		Singleton<CommandManager>.instance.Add(getInventoryItem, new InventoryItemCommand(this));
		Singleton<CommandManager>.instance.Add(inventoryItemRemove, new InventoryItemRemoveCommand(this));
		Singleton<CommandManager>.instance.Add(inventoryCardUpgrade, new InventoryCardUpgradeCommand(this));
		Singleton<CommandManager>.instance.Add(inventoryCardUpgradeStarGrade, new InventoryCardUpgradeEqualsCommand(this));
	}

	/// <summary>
	/// Counts slot objects, including empty ones, not items. After InventorySlotCreate the count
	/// equals GETInventoryMaxSize.
	/// </summary>
	public int GetInventoryCount()
	{
		return inventoryAllItemList.Count;
	}

    /// <summary>
    /// Linear search over the slots for the first InventoryItem whose index equals the argument.
    /// Returns null when no slot matches or the list is empty.
    /// </summary>
    public InventoryItem GetInventoryPanelItem(int itemInventoryIdx)
    {
        for (int i = 0; i < inventoryAllItemList.Count; i++)
        {
            var item = inventoryAllItemList[i];
            if (item)
            {
                var inventoryItem = item.GetComponent<InventoryItem>();
                if (inventoryItem && (inventoryItem.GETItemIndex == itemInventoryIdx))
                {
                    return inventoryItem;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Convert.ToInt32 throws FormatException for non-numeric text and returns 0 for null; the
    /// search then works like the int overload.
    /// </summary>
    public InventoryItem GetInventoryPanelItem(string itemInventoryIdx)
    {
        var tempInvenIdx = Convert.ToInt32(itemInventoryIdx);

        for (int i = 0; i < inventoryAllItemList.Count; i++)
        {
            var item = inventoryAllItemList[i];
            if (item)
            {
                var inventoryItem = item.GetComponent<InventoryItem>();
                if (inventoryItem && (inventoryItem.GETItemIndex == tempInvenIdx))
                {
                    return inventoryItem;
                }
            }
        }
        return null;
    }

	/// <summary>
	/// Finds the slot with itemIndex, then counts slots whose star number equals that slot's and
	/// returns true as soon as the count reaches 2. The clicked slot counts itself, so for star
	/// numbers [3, 5, 3] with the first slot clicked, the count becomes 2 at the third slot and the
	/// method returns true. Slots of every type are compared.
	/// </summary>
	public bool GetSameStarGradeItem(int itemIndex)
	{
		InventoryItem clickedItem = null;
		int equalsCount = 0;

		// 클릭한 아이템을 찾음
		for (int i = 0; i < inventoryAllItemList.Count; i++)
		{
			var item = inventoryAllItemList[i];
			if (item)
			{
				clickedItem = item.GetComponent<InventoryItem>();
				if (clickedItem && (clickedItem.GETItemIndex == itemIndex))
				{
					break;
				}
			}
		}

		//카운팅
		for (int i = 0; i < inventoryAllItemList.Count; i++)
		{
			var item = inventoryAllItemList[i];
			if (item)
			{
				var inventoryItem = item.GetComponent<InventoryItem>();
				if (inventoryItem && (inventoryItem.GETItemGradeStarNumber == clickedItem.GETItemGradeStarNumber))
				{
					equalsCount++;

					if (equalsCount >= 2)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The isStuffCombine flag blocks repeated clicks while a merge request is pending. The button
	/// is disabled and the time is recorded; the lock is released only by Update after 10 seconds,
	/// not by the callback.
	/// </summary>
	private void StartStuffCombine(GameObject go)
	{
		if (isStuffCombine)
		{
			return;
		}

		isStuffCombine = true;
		stuffCombineHoldTime = Time.time;

		stuffCombine.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		Singleton<NetworkTableController>.instance.UserInvenMerging(StuffCombineCallBack);
	}

	/// <summary>
	/// On RET_OK the sort-flush command redraws the slots from the merged table. Any other code
	/// only logs the data.
	/// </summary>
	private void StuffCombineCallBack(string ret_code, string data)
	{
		if (ret_code == "RET_OK")
		{
			Singleton<CommandManager>.instance.Excute(inventorySortFlush);	
		}
		else 
		{
			Log.CError(data);
		}
	}

	/// <summary>
	/// Popup handler that moves the UI state machine to its next-title action.
	/// </summary>
	private void SessionOk(GameObject go)
	{
		UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);
	}

	/// <summary>
	/// Does not reorder anything: every card slot whose star number differs from stargrade is
	/// disabled. With stargrade 3, cards with 2 or 4 stars are disabled and 3-star cards keep the
	/// state InventoryCardDisable gave them earlier in OpenCardUpgrade.
	/// </summary>
	public void CardUpgradeStarGradeSort(int stargrade)
	{
		for(int i = 0; i < inventoryAllItemList.Count; i++)
		{
			var item = inventoryAllItemList[i];
			if(item)
			{
				var inventoryItem = item.GetComponent<InventoryItem>();
				if(inventoryItem && inventoryItem.GETItemInventoryType == LANVAREX.InventoryType.CARD
               	    && inventoryItem.GETItemGradeStarNumber != stargrade)
				{
					inventoryItem.SetItemDisable(true);
				}
			}
		}
	}

	/// <summary>
	/// A non-null sprite replaces the stored marker for that type. A null sprite reuses the marker
	/// stored earlier. Either way, the marker's first child label receives the equipped text
	/// formatted with the current character's text.
	/// </summary>
	public void ChangeEqupingItem(LANVAREX.InventoryType invenType, UISprite equipingItem)
	{
		// Maps the current character's id string to a text id for GetText. An id outside the four
		// cases leaves 0.
		var charName = 0;
		switch (UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id)
		{
			case "3010001": charName = 13100031; break;
			case "3020001": charName = 13100032; break;
			case "3030001": charName = 13100033; break;
			case "3040001": charName = 13001505; break;
		}

		switch(invenType)
		{
			case LANVAREX.InventoryType.WEAPON:
			if(equipingItem != null)
			{
				equipingWeapon = equipingItem;
			}
			equipingWeapon.transform.GetChild(0).GetComponent<UILabel>().text = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
			break;
			
			case LANVAREX.InventoryType.ARMOR:
			if(equipingItem != null)
			{
				equipingArmor = equipingItem;
			}
			equipingArmor.transform.GetChild(0).GetComponent<UILabel>().text = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
			break;
			
			case LANVAREX.InventoryType.CARD:
			if(equipingItem != null)
			{
				equipingCard = equipingItem;
			}
			equipingCard.transform.GetChild(0).GetComponent<UILabel>().text = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
			break;
		}
	}
	
	/// <summary>
	/// Marks the slot holding itemIdx, drops the entry from the network table, empties that slot,
	/// redraws through the sort-flush command, refreshes the add-slot counter, deletes the item's
	/// stored keys and returns to the character panel.
	/// </summary>
	public void ItemRemove(string itemIdx)
	{
		var tempItemIdx = Convert.ToInt32(itemIdx);
	
		for(int i = 0, max = inventoryAllItemList.Count; i < max; i++)
		{
			var item = inventoryAllItemList[i];
			if(item != null)
			{
				var inventoryItem = item.GetComponent<InventoryItem>();
				if(inventoryItem != null && inventoryItem.GETItemIndex == tempItemIdx)
				{
					latestRemoveInventoryItem = inventoryItem;

					// The slot is renamed to one past the last list entry's name, which must parse
					// as an int. With slots named "0" to "29", the removed slot becomes "30". The
					// list order itself does not change.
					var tempLast = Convert.ToInt32(inventoryAllItemList[inventoryAllItemList.Count - 1].name);
					inventoryItem.gameObject.name = string.Format("{0}", (tempLast + 1));

					break;
				}
			}
		}

		//NetworkTable에서 Data제거
		UnitySingleton<NetworkTableHelper>.instance.SetInventoryItemRemove(itemIdx);
		
		// The slot is emptied after the table entry is gone, so the sort flush that follows
		// refills the slots from the updated table.
		if(latestRemoveInventoryItem != null)
		{
			latestRemoveInventoryItem.SetItem(LANVAREX.InventoryType.NONE);
		}
		//SortFlushing
		Singleton<CommandManager>.instance.Excute(inventorySortFlush);

		//인벤 사이즈에 맞게 슬롯 + 해줌
		if(GETInventoryAddSlot != null)
		{
			var tempAdd = GETInventoryAddSlot.GetComponent<UIExtentionItemController>();
			if(tempAdd)
			{
                tempAdd.SetInventoryState(GETInventoryMinSize, GETInventoryMaxSize);
			}
		}

		// Stored new-mark and upgrade keys for the removed index are deleted so that an item later
		// given the same index starts without old marks.
		CustomPlayerPrefs.DeleteRegistKey("InventoryItem_" + itemIdx);
		CustomPlayerPrefs.DeleteRegistKey("InventoryItemNewMark_" + itemIdx);
		CustomPlayerPrefs.DeleteRegistKey("InventoryItemNewMarkConfirm_" + itemIdx);
		CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.DataKey.UpgradeItem, itemIdx));
		CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, itemIdx));

		OpenCharacterPanel();
	}
	
	/// <summary>
	/// Hides the marker of the given type if one has been captured. Types other than WEAPON, ARMOR
	/// and CARD do nothing.
	/// </summary>
	public void EquipingChange(LANVAREX.InventoryType invenType)
	{
		switch(invenType)
		{
			case LANVAREX.InventoryType.WEAPON:
			if(equipingWeapon != null)
			{
				equipingWeapon.gameObject.SetActive(false);
			}
			break;
			
			case LANVAREX.InventoryType.ARMOR:
			if(equipingArmor != null)
			{
				equipingArmor.gameObject.SetActive(false);
			}
			break;
			
			case LANVAREX.InventoryType.CARD:
			if(equipingCard != null)
			{
				equipingCard.gameObject.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Clears the selector guide through InventoryController, then leaves the character info panel
	/// as the only one of the four side panels shown.
	/// </summary>
	public void OpenCharacterPanel()
	{
		// 장착퍼즐 버튼 가이더 비활성
		Singleton<InventoryController>.instance.SetSelectorActivate();

		inventoryPanelOpenState = LANVAREX.InventoryState.CHARACTER_PANEL;
		inventoryEquipInfoPanel.SetActive(false);
		inventoryStuffInfoPanel.SetActive(false);
		inventoryCardUpgradePanel.SetActive(false);
		inventoryCharacterInfoPanel.SetActive(true);
	}

	/// <summary>
	/// The state is set to CARD_UPGRADE_PANEL before InventoryCardClick(null) runs, so the other
	/// tab clicks are blocked from then on. The null argument makes InventoryCardClick light up the
	/// Card tab's own selector. int.Parse throws on a non-numeric index.
	/// </summary>
	public void OpenCardUpgrade(string itemIndex)
	{
		inventoryPanelOpenState = LANVAREX.InventoryState.CARD_UPGRADE_PANEL;

		InventoryCardClick(null);
		// Disables the cards that cannot be used with the source card before showing the panel.
		// CardUpgradeStarGradeSort later adds the star-grade filter on top of this.
		InventoryCardDisable(int.Parse(itemIndex));

		inventoryCharacterInfoPanel.SetActive(false);
		inventoryStuffInfoPanel.SetActive(false);
        inventoryEquipInfoPanel.SetActive(false);
		inventoryCardUpgradePanel.SetActive(true);

		var srcCard = GetInventoryPanelItem(itemIndex);

		inventoryCardUpgradePanel.GetComponent<UIInventoryCardUpgradePanel>().SetCardIcon(UIInventoryCardUpgradePanel.CardUpgradeType.SRC_CARD , srcCard);
		// The source card's star grade is read back through the upgrade panel's command after
		// SetCardIcon has set the card, and is then used to disable cards with a different star
		// grade.
		var resultValue = (int)Singleton<CommandManager>.instance.Excute<int>(UIInventoryCardUpgradePanel.inventoryCardUpgradeSrcCardGradeStar);
		CardUpgradeStarGradeSort(resultValue);
	}

	/// <summary>
	/// Hides the equipment-change and exp controller objects returned by their commands, shows the
	/// equipment info panel and passes it the item's fields. The dictionary indexer throws
	/// KeyNotFoundException if the table lacks any of the keys read below.
	/// </summary>
	private void OpenEquipPanel(GameObject item, LANVAREX.InventoryType invenType, System.Collections.Generic.Dictionary<string, string> inventoryItemInfoTable)
	{
		inventoryPanelOpenState = LANVAREX.InventoryState.EQUIP_PANEL;

		var expTest = Singleton<CommandManager>.instance.Excute<GameObject>(UICharacterControllPanel.characterEquipmentChange) as GameObject;

		if(expTest != null)
		{
			expTest.SetActive(false);
		}

		var resultValue = Singleton<CommandManager>.instance.Excute<GameObject>(UILobbyExpController.expControllerActivate) as GameObject;

		if (resultValue != null) 
		{
			resultValue.SetActive(false);
		}
		
		inventoryCharacterInfoPanel.SetActive(false);
		inventoryStuffInfoPanel.SetActive(false);
        inventoryEquipInfoPanel.SetActive(true);
		
		var itemIconName = inventoryItemInfoTable[LANVAREX.DataKey.itemIconName];
		var itemLevel = inventoryItemInfoTable[LANVAREX.DataKey.itemLevel];
		var itemGrade = inventoryItemInfoTable[LANVAREX.DataKey.itemGrade];
		var itemStarGrade = inventoryItemInfoTable[LANVAREX.DataKey.itemStarGrade];
		var itemName = inventoryItemInfoTable[LANVAREX.DataKey.itemName];
		var itemInfo = inventoryItemInfoTable[LANVAREX.DataKey.itemInfo];
		var itemIdx = inventoryItemInfoTable[LANVAREX.DataKey.itemIdx];	

		var itemSmallInfo1 = inventoryItemInfoTable[LANVAREX.DataKey.itemSmallInfo1];
		var itemSmallInfo1Value = inventoryItemInfoTable[LANVAREX.DataKey.itemSmallInfo1Value];
		var itemSmallInfo2 = inventoryItemInfoTable[LANVAREX.DataKey.itemSmallInfo2];
		var itemSmallInfo2Value = inventoryItemInfoTable[LANVAREX.DataKey.itemSmallInfo2Value];

		var itemId = inventoryItemInfoTable[LANVAREX.DataKey.itemID];
		var itemDisable = inventoryItemInfoTable[LANVAREX.DataKey.itemDisable];
		
		inventoryEquipInfoPanel.GetComponent<UIInventoryEquipInfoPanel>().SetItemSetting(invenType, itemId, itemDisable, itemIdx, itemIconName, itemLevel, itemGrade, itemStarGrade, itemName, itemInfo, itemSmallInfo1, itemSmallInfo1Value, itemSmallInfo2, itemSmallInfo2Value);
	}
	
	/// <summary>
	/// Shows only the stuff info panel among the three panels it touches and passes it the item's
	/// fields. A missing key in the table throws, as in OpenEquipPanel.
	/// </summary>
	private void OpenStuffPanel(GameObject item, LANVAREX.InventoryType invenType, System.Collections.Generic.Dictionary<string, string> inventoryStuffInfoTable)
	{
		inventoryPanelOpenState = LANVAREX.InventoryState.STUFF_PANEL;

		inventoryEquipInfoPanel.SetActive(false);
		inventoryCharacterInfoPanel.SetActive(false);
		inventoryStuffInfoPanel.SetActive(true);
		
		var itemIdx = inventoryStuffInfoTable[LANVAREX.DataKey.itemIdx];
		var itemIconName = inventoryStuffInfoTable[LANVAREX.DataKey.itemIconName];
		var itemNumber = inventoryStuffInfoTable[LANVAREX.DataKey.itemNumber];
		var itemName = inventoryStuffInfoTable[LANVAREX.DataKey.itemName];
		var itemBigInfo = inventoryStuffInfoTable[LANVAREX.DataKey.itemBigPlaceInfo];
		var itemSmallInfo = inventoryStuffInfoTable[LANVAREX.DataKey.itemSmallPlaceInfo];
		
		inventoryStuffInfoPanel.GetComponent<UIInventorySutffInfoPanel>().SetItemSetting(itemIdx, itemIconName, itemNumber, itemName, itemBigInfo, itemSmallInfo);
	}

	/// <summary>
	/// Clears the list and destroys all grid children, including any earlier add slot. It then
	/// creates GETInventoryMaxSize empty slots named by index and one add slot named after the last
	/// of them. Unity defers Destroy to the end of the frame, so childCount and GetChild(i) stay
	/// stable during the loop.
	/// </summary>
	private void InventorySlotCreate()
	{		
		inventoryAllItemList.Clear();
		
		for(int destroyChildIndex = inventorySlotTable.transform.childCount, i = 0; i < destroyChildIndex; i++)
		{
			Destroy(inventorySlotTable.transform.GetChild(i).gameObject);
		}

		var invenSlotCount = 0;
		// With a max size of 30, slots "0" to "29" are created, invenSlotCount ends at 29 and the
		// add slot is named "30". With a max size of 0, invenSlotCount stays 0 and the add slot is
		// named "1".
		for(int i = 0; i < GETInventoryMaxSize; i++)
		{
			var invenItemSlot = UnitySingleton<ResourceManager>.instance.LoadPrefap(invenItemPath, inventorySlotTable.gameObject, Vector3.zero, Vector3.zero);
			invenItemSlot.name = string.Format("{0}", i);
			var invenItem = invenItemSlot.GetComponent<InventoryItem>();
			if(invenItem)
			{
				invenItem.SetItem(LANVAREX.InventoryType.NONE);
			}

			inventoryAllItemList.Add(invenItemSlot.transform);
			invenSlotCount = i;
		}

		invenAddSlot = UnitySingleton<ResourceManager>.instance.LoadPrefap(invenItemSlotAddPath, inventorySlotTable.gameObject, Vector3.zero, Vector3.zero);
		// The add slot is a new object each time, so its click handler has to be attached again.
		UIEventListener.Get(invenAddSlot).onClick = InventorySlotAddClick;
		
		var resultInt = invenSlotCount + 1;
		if(invenAddSlot != null)
		{
			invenAddSlot.name = string.Format("{0}", resultInt);
		}
		
		// Requests a grid layout pass; when it finishes, InventorySlotTableSortComplete pins the
		// add slot.
		inventorySlotTable.onReposition = InventorySlotTableSortComplete;
		inventorySlotTable.repositionNow = true;
	}

	/// <summary>
	/// After layout, the add slot's local x is fixed at 175 while its y is kept. Building the
	/// vector from right and up also sets z to 0.
	/// </summary>
	private void InventorySlotTableSortComplete()
	{
		// 정렬이 완료되면, 확장버튼의 포지션의 x축을 고정시킨다.
		if(invenAddSlot != null)
		{
			invenAddSlot.transform.localPosition = Vector3.right * 175f + Vector3.up * invenAddSlot.transform.localPosition.y;
		}
	}

	/// <summary>
	/// Counts the slots whose current type equals invenType to size the array, then fills it in
	/// table order with entries of that type and sorts it by star grade, highest first. Callers run
	/// the parameterless InventorySort first, so the slot types mirror the table when they are
	/// counted. Entries left unfilled stay null and are skipped by later loops.
	/// </summary>
	private NetworkPacketProtocol.CUserInvenList[] InventorySort(LANVAREX.InventoryType invenType, List<Transform> inventoryALLItemList)
	{
		var sortCount = 0;
		for(int i = 0; i < inventoryALLItemList.Count; i++)
		{
			if(inventoryALLItemList[i] != null)
			{
				var inventoryItem = inventoryALLItemList[i].GetComponent<InventoryItem>();
				if(inventoryItem.GETItemInventoryType == invenType)
				{
					sortCount++;
				}
			}
		}

		var sortList = new NetworkPacketProtocol.CUserInvenList[sortCount];
		
		sortCount = 0;
		var allInventoryItems = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems();
		for(int i = 0; i < allInventoryItems.Count; i++)
		{
			NetworkPacketProtocol.CUserInvenList info = allInventoryItems[i];
			int tempInvenType = Convert.ToInt32(info.inven_type);
			if(tempInvenType == (int)invenType)
			{
				sortList[sortCount] = info;
				sortCount++;
			}
		}

		SortByStarGradeDecending(invenType, ref sortList);

		return sortList;
	}

	/// <summary>
	/// Returns every table entry whose type differs from invenType, in table order. It counts
	/// first, then fills, so the array has no null tail. No sorting is done here.
	/// </summary>
	private NetworkPacketProtocol.CUserInvenList[] InventoryRemainderSort(LANVAREX.InventoryType invenType)
	{
		var sortCount = 0;
		var allInventoryItems = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems();
		for(int i = 0; i < allInventoryItems.Count; i++)
		{
			NetworkPacketProtocol.CUserInvenList info = allInventoryItems[i];
			int tempInvenType = Convert.ToInt32(info.inven_type);
			if(tempInvenType != (int)invenType)
			{
				sortCount++;
			}
		}
		
		var sortList = new NetworkPacketProtocol.CUserInvenList[sortCount];
		
		sortCount = 0;
		for(int i = 0; i < allInventoryItems.Count; i++)
		{
			NetworkPacketProtocol.CUserInvenList info = allInventoryItems[i];
			int tempInvenType = Convert.ToInt32(info.inven_type);
			if(tempInvenType != (int)invenType)
			{
				sortList[sortCount] = info;
				sortCount++;
			}
		}
		return sortList;
	}
	
	/// <summary>
	/// Fills the slots in table order: slot i gets table entry i while items remain, and every
	/// later slot is emptied. Each filled slot receives its type, star count, icon, grade and panel
	/// callback from DataManager, plus equipped text and color for whichever character uses the
	/// item.
	/// </summary>
	public void InventorySort()
	{
        Transform tempObject = null;
        int sortInventoryItemIndexLength = 0;
        int slotMax = GETInventoryMaxSize;
        int inventoryItemLength = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItemLength();

        for (int i = 0; i < slotMax; i++)
        {
            tempObject = inventoryAllItemList[i];

            InventoryItem tItem = tempObject.GetComponent<InventoryItem>();

            // 슬롯의 갯수가 인벤토리에 아이템 갯수보다 작으면, 슬롯을 생성해줌
            if(tItem == null)
            {
                // Adds an InventoryItem to a slot that lacks one.
                tempObject.gameObject.AddComponent<InventoryItem>();
            }

            // 슬롯을 채워줌
            if (sortInventoryItemIndexLength < inventoryItemLength)
            {
                // Every earlier slot was filled, so i equals sortInventoryItemIndexLength here and
                // table entry i is the next unplaced item.
                NetworkPacketProtocol.CUserInvenList inventoryItem = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems()[i];

                Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> openPanelAction = null;
                LANVAREX.InventoryType currentType = LANVAREX.InventoryType.NONE;

                int itemInvenType = Convert.ToInt32(inventoryItem.inven_type);
                int itemInvenIdx = Convert.ToInt32(inventoryItem.inven_idx); // inventory Idx
                int itemID = Convert.ToInt32(inventoryItem.item_id); // Data Idx
                int itemLevel = Convert.ToInt32(inventoryItem.level); // 레벨
                int itemGradeStarNumber = 0; // 레전더리 나오게 하기위한 별의 갯수
                string itemIconName = string.Empty; // 이미지
                string itemGrade = string.Empty; // 아이템 등급을 나타내는 프레임
                
                var characterList = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();
                int charactorType = Convert.ToInt32(characterList.char_id);
                bool isEquiping = false;
                string isEquipingText = string.Empty;
                Color isEquipingColor = Color.white;

                // The first character whose weapon, armor or card index equals this entry sets the
                // equipped text and color, then the loop stops. The color is red when that
                // character is not the current one. For example, an item worn by a second
                // character shows that character's text in red.
                var useCharacters = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();
                for(int i2 = 0; i2 < useCharacters.Count; i2++)
                {
                    var itemIndex = inventoryItem.inven_idx;
                    if(useCharacters[i2].weapon_idx == itemIndex || useCharacters[i2].armor_idx == itemIndex || useCharacters[i2].card_idx == itemIndex)
                    {
                        var charName = 0;
                        switch (useCharacters[i2].char_id)
                        {
                            case "3010001": charName = 13100031; break;
                            case "3020001": charName = 13100032; break;
                            case "3030001": charName = 13100033; break;
                            case "3040001": charName = 13001505; break;
                        }

                        isEquiping = true;
                        if(charName != 0)
                        {
							// An unknown character id leaves charName at 0, so the equipped text
							// stays empty.
							isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
                        }
                       
                        if(useCharacters[i2].char_id != characterList.char_id)
                            isEquipingColor = Color.red;
                        else
                            isEquipingColor = Color.white;

                        break;
                    }
                    else
                    {
                        isEquiping = false;
                    }
                }
                
                bool isEquipingChar = false;

                // The item type selects the data table. Only the weapon branch is wrapped in try:
                // an exception is logged, and the slot is still set with whatever values were
                // assigned before the failure.
                switch ((LANVAREX.InventoryType)itemInvenType)
                {
                    case LANVAREX.InventoryType.WEAPON:
                        try
                        {
							// The current character's equipped weapon slot supplies the marker
							// that ChangeEqupingItem and EquipingChange later use.
							if (isEquiping && characterList.weapon_idx == inventoryItem.inven_idx)
							{
								equipingWeapon = tItem.GETItemEquiping;
							}

							// isEquipingChar is true when the weapon's charterType differs from
							// the current character id. Only weapons get this check; armor and
							// cards pass false.
							if (UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel).charterType != charactorType)
							{
								isEquipingChar = true;
							}
							else
							{
								isEquipingChar = false;
							}

                            currentType = LANVAREX.InventoryType.WEAPON;
                            itemGradeStarNumber = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel).gradeStar;
                            itemIconName = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel).iconName;
							itemGrade = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel).grade;
                            openPanelAction = OpenEquipPanel;
                        }
                        catch (Exception e)
                        {
                            Debug.Log("iconName is Error = " + itemIconName + " and error is = " + e.Message);
                        }
                        break;

                    case LANVAREX.InventoryType.ARMOR:
						isEquipingChar = false;

						if (isEquiping && characterList.armor_idx == inventoryItem.inven_idx)
						{
							equipingArmor = tItem.GETItemEquiping;
						}

                        currentType = LANVAREX.InventoryType.ARMOR;
                        itemGradeStarNumber = UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).gradeStar;
                        itemIconName = UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).iconName;
						itemGrade = UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).grade;
                        openPanelAction = OpenEquipPanel;
                        break;

                    case LANVAREX.InventoryType.CARD:
						isEquipingChar = false;

						if (isEquiping && characterList.card_idx == inventoryItem.inven_idx)
						{
							equipingCard = tItem.GETItemEquiping;
						}

                        currentType = LANVAREX.InventoryType.CARD;
                        itemGradeStarNumber = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).gradeStar;
                        itemIconName = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).iconName;
						itemGrade = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).grade;
                        openPanelAction = OpenEquipPanel;
                        break;

                    case LANVAREX.InventoryType.STUFF:						
                        currentType = LANVAREX.InventoryType.STUFF;
                        itemIconName = UnitySingleton<DataManager>.instance.GetStuffInfo(itemID).iconName;
                        openPanelAction = OpenStuffPanel;
						// For stuff, the amount goes into the level argument, while the star count
						// stays 0 and the grade stays empty.
						itemLevel = Convert.ToInt32(inventoryItem.amount);
						break;
                }

                Singleton<InventoryController>.instance.SetInventoryItem(tItem,
                    currentType,
                    itemID,
                    itemInvenIdx,
                    itemLevel,
                    itemGradeStarNumber,
                    itemIconName,
					itemGrade,
                    openPanelAction,
                    isEquiping,
					isEquipingChar,
					isEquipingText,
                    isEquipingColor);

                sortInventoryItemIndexLength++;
            }
            // 슬롯을 비움
            else
            {
                tItem.SetItem(LANVAREX.InventoryType.NONE);   
            }
        }

        // Relayout is requested so the add slot is pinned again after the slot contents change.
        inventorySlotTable.onReposition = InventorySlotTableSortComplete;
        inventorySlotTable.repositionNow = true;
    }

    /// <summary>
    /// Rewrites the slots from index 0 in order: the weapon equipped by the current character;
    /// other weapons whose charterType matches that character; weapons of other character types in
    /// star order; then every non-weapon entry through SetInventoryNoneSlot. sortingIndex advances
    /// once per slot written.
    /// </summary>
    public void InventorySortWeapon (ref List<Transform> inventoryALLItemList, Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> callBack)
	{
		var inventoryWeaponList = InventorySort(LANVAREX.InventoryType.WEAPON, inventoryALLItemList);

		var sortingIndex = 0;
		var characterList = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();

		// Stops after the first match, so at most one slot holds the equipped weapon, and that
		// slot is slot 0.
		for (int i = 0; i < inventoryWeaponList.Length; i++)
		{
			if (inventoryWeaponList[i] != null)
			{
				var inventoryIdx = Convert.ToInt32(inventoryWeaponList[i].inven_idx);
				if (characterList.weapon_idx == inventoryIdx.ToString())
				{
					var itemInven = UtilManager.EnumToString(LANVAREX.InventoryType.WEAPON);
					// Slot 0's marker is passed to the equip-change command, because that slot is
					// about to receive the equipped weapon.
					Singleton<CommandManager>.instance.Excute(equipmentEquipingChange, itemInven, inventoryALLItemList[sortingIndex].GetComponent<InventoryItem>().GETItemEquiping);

					var itemInvenType = Convert.ToInt32(inventoryWeaponList[i].inven_type);
					var itemID = Convert.ToInt32(inventoryWeaponList[i].item_id);
					var itemLevel = Convert.ToInt32(inventoryWeaponList[i].level);
					var tempWeaponStarType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
				    var itemGradeStarNumber = tempWeaponStarType.gradeStar;
                    var tempWeaponIconType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
					var itemIconName = tempWeaponIconType.iconName;
                    var tempWeaponGradeType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
                    var itemGrade = tempWeaponGradeType.grade;

					var isEquipingText = string.Empty;

                    var charName = 0;
                    switch (characterList.char_id)
                    {
                        case "3010001": charName = 13100031; break;
                        case "3020001": charName = 13100032; break;
                        case "3030001": charName = 13100033; break;
                        case "3040001": charName = 13001505; break;
                    }

                    if (charName != 0)
                    {
						isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
                    }

					var item = inventoryALLItemList[sortingIndex].GetComponent<InventoryItem>();
					if (item)
					{
						Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[sortingIndex].GetComponent<InventoryItem>(),
							(LANVAREX.InventoryType)itemInvenType,
							itemID,
							inventoryIdx,
							itemLevel,
							itemGradeStarNumber,
							itemIconName,
                            itemGrade,
							callBack,
							true,
							false,
							isEquipingText,
							Color.white);
					}
					sortingIndex++;
					break;
				}
			}
		}
	
		// Second group: weapons of the current character's type that are not equipped by it. They
		// are written with no equipped flag, empty text and a default color.
		for (int i = 0; i < inventoryWeaponList.Length; i++)
		{
			if (inventoryWeaponList[i] != null)
			{
				var inventoryIdx = Convert.ToInt32(inventoryWeaponList[i].inven_idx);
				var itemInvenType = Convert.ToInt32(inventoryWeaponList[i].inven_type);
				var itemID = Convert.ToInt32(inventoryWeaponList[i].item_id);				
				var itemLevel = Convert.ToInt32(inventoryWeaponList[i].level);
                var weaponType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
				var itemGradeStarNumber = weaponType.gradeStar;
                var weaponIconType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
				var itemIconName = weaponIconType.iconName;
                var weaponGradeType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
                var itemGrade = weaponGradeType.grade;

				var banEquipingWeapon = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
				// charterType is compared as a string to char_id. For example, a charterType of
				// 3010001 matches the char_id "3010001".
				if (banEquipingWeapon.charterType.ToString() == characterList.char_id &&
				    characterList.weapon_idx != inventoryIdx.ToString())
				{
					Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[sortingIndex].GetComponent<InventoryItem>(),
						(LANVAREX.InventoryType)itemInvenType,
						itemID,
						inventoryIdx,
						itemLevel,
						itemGradeStarNumber,
						itemIconName,
                        itemGrade,
						callBack,
						false,
						false,
						string.Empty,
                        new Color());
				    sortingIndex++;
				}
			}
		}

        // The list is sorted by star grade, highest first, before the third group is written.
        SortByStarGradeDecending(LANVAREX.InventoryType.WEAPON, ref inventoryWeaponList);

		for (int i = 0; i < inventoryWeaponList.Length; i++)
		{
			if (inventoryWeaponList[i] != null)
			{
				var inventoryIdx = Convert.ToInt32(inventoryWeaponList[i].inven_idx);
				var itemInvenType = Convert.ToInt32(inventoryWeaponList[i].inven_type);
				var itemID = Convert.ToInt32(inventoryWeaponList[i].item_id);
				
				var itemLevel = Convert.ToInt32(inventoryWeaponList[i].level);
                var tempWeaponStarType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
				var itemGradeStarNumber = tempWeaponStarType.gradeStar;
                var tempWeaponIconType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
				var itemIconName = tempWeaponIconType.iconName;
                var tempWeaponGradeType = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
                var itemGrade = tempWeaponGradeType.grade;

			    var isEquiping = false;

				var isEquipingText = string.Empty;
				
				var charName = 0;
				// The text id here comes from the weapon's own charterType through an int switch,
				// not from the current character.
				var charType = UnitySingleton<DataManager>.instance.GetWeaponInfo (itemID, itemLevel).charterType;
				switch (charType)
				{
				case 3010001: charName = 13100031; break;
				case 3020001: charName = 13100032; break;
				case 3030001: charName = 13100033; break;
				case 3040001: charName = 13001505; break;
				}
				
				if (charName != 0)
				{
					isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
				}

                var tempNetTable = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();
                    // For each character whose weapon index equals this entry, the slot at the
                    // current sortingIndex gets the equipped text, colored red unless that
                    // character is the current one.
                    for (int i2 = 0; i2 < tempNetTable.Count; ++i2)
				{
                    if (tempNetTable[i2].weapon_idx == inventoryWeaponList[i].inven_idx)
					{
					    isEquiping = true;
						if (isEquiping)
						{
                            inventoryALLItemList[sortingIndex].GetComponent<InventoryItem>().GETItemEquipingLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
                            if (tempNetTable[i2].char_id != characterList.char_id)
							{
								inventoryALLItemList[sortingIndex].GetComponent<InventoryItem>().GETItemEquipingLabel.color = Color.red;
							}
							else
							{
								inventoryALLItemList[sortingIndex].GetComponent<InventoryItem>().GETItemEquipingLabel.color = Color.white;
							}
						}
					}
				}

			    var banEquipingWeapon = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, itemLevel);
			    // Third group: only weapons whose charterType differs from the current character
			    // id are written, with both flags true and red color.
			    if (banEquipingWeapon.charterType.ToString() != characterList.char_id)
                {
                    Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[sortingIndex].GetComponent<InventoryItem>(),
                        (LANVAREX.InventoryType)itemInvenType,
                        itemID,
                        inventoryIdx,
                        itemLevel,
                        itemGradeStarNumber,
                        itemIconName,
                        itemGrade,
                        callBack,
                        true,
                        true,
                        isEquipingText,
                        Color.red);
				    sortingIndex++;
				}
			}
		}

        // Non-weapon entries follow the weapons, starting at the first slot not yet written.
        var remainderArrmor = InventoryRemainderSort(LANVAREX.InventoryType.WEAPON);
		SetInventoryNoneSlot(LANVAREX.InventoryType.WEAPON, inventoryALLItemList, remainderArrmor, sortingIndex, callBack);
	}
	
	/// <summary>
	/// Used for ARMOR and CARD. It writes the item equipped by the current character first, then
	/// the remaining items of the type in star order, highest first, then every other entry through
	/// SetInventoryNoneSlot.
	/// </summary>
	public void InventorySortPublicEquip(LANVAREX.InventoryType inventoryItemType, ref List<Transform> inventoryALLItemList, Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> callBack)
	{
		var inventorySortList = InventorySort(inventoryItemType, inventoryALLItemList);

		var sortingIndex = 0;
		var characterList = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();

		for (int i = 0; i < inventorySortList.Length; i++)
		{
			if (inventorySortList [i] != null)
			{
				var inventoryIdx = Convert.ToInt32(inventorySortList[i].inven_idx);
				// The entry counts as equipped if its index equals either the armor or the card
				// index of the current character, whichever type is being sorted.
				if (characterList.armor_idx == inventoryIdx.ToString() || characterList.card_idx == inventoryIdx.ToString())
				{
					var itemInven = UtilManager.EnumToString(inventoryItemType);
					Singleton<CommandManager>.instance.Excute(equipmentEquipingChange, itemInven, inventoryALLItemList[sortingIndex].GetComponent<InventoryItem>().GETItemEquiping);

					var itemInvenType = Convert.ToInt32(inventorySortList[i].inven_type);
					var itemID = Convert.ToInt32(inventorySortList[i].item_id);
					var itemLevel = Convert.ToInt32(inventorySortList[i].level);
                    // ARMOR reads from the armor table; any other type reads from the skill card
                    // table.
                    var itemGradeStarNumber = inventoryItemType == LANVAREX.InventoryType.ARMOR ? UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).gradeStar : UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).gradeStar;

                    var itemIconName = inventoryItemType == LANVAREX.InventoryType.ARMOR ? UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).iconName : UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).iconName;

					var itemGrade = inventoryItemType == LANVAREX.InventoryType.ARMOR ? UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).grade : UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).grade;
					
					var isEquipingText = string.Empty;

					var charName = 0;
					switch (characterList.char_id)
					{
					    case "3010001": charName = 13100031; break;
					    case "3020001": charName = 13100032; break;
					    case "3030001": charName = 13100033; break;
                        case "3040001": charName = 13001505; break;
					}

					if (charName != 0)
					{
						isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
					}

					Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[sortingIndex].GetComponent<InventoryItem>(),
						(LANVAREX.InventoryType)itemInvenType,
						itemID,
						inventoryIdx,
						itemLevel,
						itemGradeStarNumber,
						itemIconName,
						itemGrade,
						callBack,
						true,
						false,
						isEquipingText,
						Color.white);
					sortingIndex++;
					break;
				}
			}
		}

        var inventoryType = inventoryItemType == LANVAREX.InventoryType.ARMOR ? LANVAREX.InventoryType.ARMOR : LANVAREX.InventoryType.CARD;
		SortByStarGradeDecending(inventoryType, ref inventorySortList);

		for (int i = 0; i < inventorySortList.Length; i++)
		{
			if (inventorySortList [i] != null)
			{
				var inventoryIdx = Convert.ToInt32(inventorySortList[i].inven_idx);
				if (characterList.armor_idx != inventoryIdx.ToString() && characterList.card_idx != inventoryIdx.ToString())
				{
					var itemInvenType = Convert.ToInt32(inventorySortList[i].inven_type);
					var itemID = Convert.ToInt32(inventorySortList[i].item_id);
				
					var itemLevel = Convert.ToInt32(inventorySortList[i].level);
                    var itemGradeStarNumber = inventoryItemType == LANVAREX.InventoryType.ARMOR ? UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).gradeStar : UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).gradeStar;

                    var itemIconName = inventoryItemType == LANVAREX.InventoryType.ARMOR ? UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).iconName : UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).iconName;

					var itemGrade = inventoryItemType == LANVAREX.InventoryType.ARMOR ? UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, itemLevel).grade : UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, itemLevel).grade;
					
					var isEquiping = false;
					var isEquipingChar = false;

					var isEquipingText = string.Empty;
					
					// Every character that equips this entry sets isEquiping, and a later match
					// overwrites the text of an earlier one. The color passed is red either way,
					// and isEquipingChar stays false.
					var useCharacters = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();
					for(int i2 = 0; i2 < useCharacters.Count; i2++)
					{
						var charName = 0;
						switch (useCharacters[i2].char_id)
						{
						case "3010001": charName = 13100031; break;
						case "3020001": charName = 13100032; break;
						case "3030001": charName = 13100033; break;
					    case "3040001": charName = 13001505; break;
						}

						switch(inventoryItemType)
                        {
                            case LANVAREX.InventoryType.ARMOR:
							if (useCharacters [i2].armor_idx == inventorySortList [i].inven_idx)
							{
								isEquiping = true;
								if (charName != 0)
								{
									isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
								}
							}
								break;
						
						case LANVAREX.InventoryType.CARD:
							if (useCharacters [i2].card_idx == inventorySortList [i].inven_idx)
							{
								isEquiping = true;
								if (charName != 0)
								{
									isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
								}
							}
								break;
						}
					}					

					Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[sortingIndex].GetComponent<InventoryItem>(),
						(LANVAREX.InventoryType)itemInvenType,
						itemID,
						inventoryIdx,
						itemLevel,
						itemGradeStarNumber,
						itemIconName,
						itemGrade,
						callBack,
						isEquiping,
						isEquipingChar,
						isEquipingText,
                        Color.red);
					sortingIndex++;
				}
			}
		}

		var sortType = inventoryItemType == LANVAREX.InventoryType.ARMOR ? LANVAREX.InventoryType.ARMOR : LANVAREX.InventoryType.CARD;
		var remainderSort = InventoryRemainderSort(inventoryItemType);
		SetInventoryNoneSlot(sortType, inventoryALLItemList, remainderSort, sortingIndex, callBack);
	}
	
	/// <summary>
	/// Writes the stuff entries from slot 0 with their amount in the level argument, then the other
	/// entries after them.
	/// </summary>
	public void InventorySortStuff(LANVAREX.InventoryType inventoryItemType, ref List<Transform> inventoryItemALLList, Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> callBack)
	{
		var inventoryStuffList = InventorySort(inventoryItemType, inventoryItemALLList);
		// The ascending sort runs on the list InventorySort already sorted in descending order, so
		// the final order is lowest grade first. The swap sort is not stable, so items with equal
		// grades may change order.
		SortByStarGradeAscending(inventoryItemType, ref inventoryStuffList);

		var sortingIndex = 0;
		for (int i = 0; i < inventoryStuffList.Length; i++)
		{
			if(inventoryStuffList[i] != null)
			{
				Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[sortingIndex].GetComponent<InventoryItem>(),
                     inventoryItemType,
                     Convert.ToInt32(inventoryStuffList[i].item_id),
                     Convert.ToInt32(inventoryStuffList[i].inven_idx),
				     Convert.ToInt32(inventoryStuffList[i].amount),
                     0,
                     UnitySingleton<DataManager>.instance.GetStuffInfo(Convert.ToInt32(inventoryStuffList[i].item_id)).iconName,
                     string.Empty,
                     callBack,
                     false,
                     false,
                     string.Empty,
                     new Color());
					sortingIndex++;
			}
		}

		var remainderSort = InventoryRemainderSort(inventoryItemType);
		SetInventoryNoneSlot(LANVAREX.InventoryType.STUFF, inventoryItemALLList, remainderSort, sortingIndex, callBack);
	}

	/// <summary>
	/// Writes the entries whose type differs from inventoryItemType into the slots starting at
	/// finalCount. Only written entries advance tempIndex. The parameter named inventoryAllItemList
	/// shadows the field of the same name; callers pass the field.
	/// </summary>
	private void SetInventoryNoneSlot(LANVAREX.InventoryType inventoryItemType, List<Transform> inventoryAllItemList, NetworkPacketProtocol.CUserInvenList[] inventoryList, int finalCount, Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> callBack)
	{
		var characterList = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();

		var tempIndex = finalCount;
		for(int i = 0; i < inventoryList.Length; i++)
		{
			if(inventoryList[i] != null)
			{
				Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> openPanelAction = null;
				
				int itemInvenType = Convert.ToInt32(inventoryList[i].inven_type);
				var invenType = (LANVAREX.InventoryType)itemInvenType; 
				// Entries of the sorted type are skipped. Types other than the four handled cases
				// match no case and advance nothing.
				if(inventoryItemType != invenType)
				{
                    switch (invenType)
                    {
                        case LANVAREX.InventoryType.WEAPON:
                        case LANVAREX.InventoryType.ARMOR:
                        case LANVAREX.InventoryType.CARD:
                            openPanelAction = OpenEquipPanel;

                            int itemGradeStarNumber = 0;
                            string itemIconName = string.Empty;
                            string itemGrade = string.Empty;
                                                
                            if (invenType == LANVAREX.InventoryType.WEAPON)
                            {
                                itemGradeStarNumber = UnitySingleton<DataManager>.instance.GetWeaponInfo(inventoryList[i].item_id, inventoryList[i].level).gradeStar;
                                itemIconName = UnitySingleton<DataManager>.instance.GetWeaponInfo(inventoryList[i].item_id, inventoryList[i].level).iconName;
                                itemGrade = UnitySingleton<DataManager>.instance.GetWeaponInfo(inventoryList[i].item_id, inventoryList[i].level).grade;
                            }
                            else if (invenType == LANVAREX.InventoryType.ARMOR)
                            {
                                itemGradeStarNumber = UnitySingleton<DataManager>.instance.GetArmorInfo(inventoryList[i].item_id, inventoryList[i].level).gradeStar;
                                itemIconName = UnitySingleton<DataManager>.instance.GetArmorInfo(inventoryList[i].item_id, inventoryList[i].level).iconName;
                                itemGrade = UnitySingleton<DataManager>.instance.GetArmorInfo(inventoryList[i].item_id, inventoryList[i].level).grade;
                            }
                            else if (invenType == LANVAREX.InventoryType.CARD)
                            {
                                itemGradeStarNumber = UnitySingleton<DataManager>.instance.GetSkillCardInfo(inventoryList[i].item_id, inventoryList[i].level).gradeStar;
                                itemIconName = UnitySingleton<DataManager>.instance.GetSkillCardInfo(inventoryList[i].item_id, inventoryList[i].level).iconName;
                                itemGrade = UnitySingleton<DataManager>.instance.GetSkillCardInfo(inventoryList[i].item_id, inventoryList[i].level).grade;
                            }
                            
                            int itemLevel = Convert.ToInt32(inventoryList[i].level);
                            int itemID = Convert.ToInt32(inventoryList[i].item_id);
                            int itemInvenIdx = Convert.ToInt32(inventoryList[i].inven_idx);

                            bool isEquiping = false;
							bool isEquipingChar = false;

                            string isEquipingText = string.Empty;
                            
                            Color isEquipingColor = Color.white;
                            var useCharacters = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();
                            for(int i2 = 0; i2 < useCharacters.Count; i2++)
                            {
                                var weaponIdx = useCharacters[i2].weapon_idx;
                                var armorIdx = useCharacters[i2].armor_idx;
                                var cardIdx = useCharacters[i2].card_idx;

                                // A match with any character marks the item as equipped, with the
                                // text of the last matching character. The color is white when the
                                // item is one of the current character's three equipped indices,
                                // red otherwise.
                                if(weaponIdx == inventoryList[i].inven_idx || armorIdx == inventoryList[i].inven_idx || cardIdx == inventoryList[i].inven_idx)
                                {
                                    if(inventoryList[i].inven_idx == characterList.weapon_idx || inventoryList[i].inven_idx == characterList.armor_idx || inventoryList[i].inven_idx == characterList.card_idx)
                                    {
                                        isEquipingColor = Color.white;
                                    }
                                    else
                                    {
                                        isEquipingColor = Color.red;
                                    }
                                    
                                    isEquiping = true;

                                    var charName = 0;
                                    switch (useCharacters[i2].char_id)
                                    {
                                        case "3010001": charName = 13100031; break;
                                        case "3020001": charName = 13100032; break;
                                        case "3030001": charName = 13100033; break;
                                        case "3040001": charName = 13001505; break;
                                    }
                                    
                                    if(charName != 0)
                                    {
										isEquipingText = string.Format(UnitySingleton<DataManager>.instance.GetText(13100063), UnitySingleton<DataManager>.instance.GetText(charName));
                                    }
                                }
                            }

                            var charWeapon = characterList.weapon_idx;
                            var charArmor = characterList.armor_idx;
                            var charCard = characterList.card_idx;

                            if(charWeapon != inventoryList[i].inven_idx || charArmor != inventoryList[i].inven_idx || charCard != inventoryList[i].inven_idx)
                            {
                                isEquipingChar = true;
                            }
                            else
                            {
                                isEquipingChar = false;
                            }

                            Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[tempIndex].GetComponent<InventoryItem>(),
                                invenType,
                                itemID,
                                itemInvenIdx,
                                itemLevel,
                                itemGradeStarNumber,
                                itemIconName,
								itemGrade,
                                openPanelAction,
                                isEquiping,
								isEquipingChar,
                                isEquipingText,
                                isEquipingColor);
                            tempIndex++;
                            break;

                        // Stuff slots get their amount as the level, 0 stars, empty text and
                        // isEquipingChar set to true.
                        case LANVAREX.InventoryType.STUFF:
                            openPanelAction = OpenStuffPanel;

                            Singleton<InventoryController>.instance.SetInventoryItem(inventoryAllItemList[tempIndex].GetComponent<InventoryItem>(),
                                invenType,
                                Convert.ToInt32(inventoryList[i].item_id),
                                Convert.ToInt32(inventoryList[i].inven_idx),
								Convert.ToInt32(inventoryList[i].amount),
                                0,
                                UnitySingleton<DataManager>.instance.GetStuffInfo(Convert.ToInt32(inventoryList[i].item_id)).iconName,
                                string.Empty,
                                openPanelAction,
                                false,
								true,
								string.Empty,
                                new Color());
                            tempIndex++;
                            break;
                    }
				}
			}
		}
	}

	/// <summary>
	/// Exchange sort: each position is compared with every later one and swapped when the later
	/// entry has more stars, using grade for stuff. For example, [2,5,3] becomes [5,2,3] and then
	/// [5,3,2]. Pairs involving null are skipped, and an unlisted type leaves both values at 0 so
	/// nothing moves. Star values are fetched from DataManager on every comparison.
	/// </summary>
	public void SortByStarGradeDecending(LANVAREX.InventoryType invenType, ref NetworkPacketProtocol.CUserInvenList[] itemList)
	{		
		var index = 0;
		var temp2 = 0;
		
		NetworkPacketProtocol.CUserInvenList tempItem = null;
		
		//내림차순
		for(index = 0; index < itemList.Length - 1; index++)
		{
			for(temp2 = index + 1; temp2 < itemList.Length; temp2++)
			{
				if(itemList[index] != null && itemList[temp2] != null)
				{
					var star1 = 0;
					var star2 = 0;
					switch(invenType)
					{
					case LANVAREX.InventoryType.WEAPON:
                        star1 = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemList[index].item_id, itemList[index].level).gradeStar;
                        star2 = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemList[temp2].item_id, itemList[temp2].level).gradeStar;
						break;
					case LANVAREX.InventoryType.ARMOR:
                        star1 = UnitySingleton<DataManager>.instance.GetArmorInfo(itemList[index].item_id, itemList[index].level).gradeStar;
                        star2 = UnitySingleton<DataManager>.instance.GetArmorInfo(itemList[temp2].item_id, itemList[temp2].level).gradeStar;
						break;
					case LANVAREX.InventoryType.CARD:
                        star1 = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemList[index].item_id, itemList[index].level).gradeStar;
                        star2 = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemList[temp2].item_id, itemList[temp2].level).gradeStar;
						break;
					case LANVAREX.InventoryType.STUFF:
						star1 = UnitySingleton<DataManager>.instance.GetStuffInfo(itemList[index].item_id).grade;
						star2 = UnitySingleton<DataManager>.instance.GetStuffInfo(itemList[temp2].item_id).grade;
						break;
					}
					
					if(star1 < star2)
					{
						tempItem = itemList[index];
						itemList[index] = itemList[temp2];
						itemList[temp2] = tempItem;
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirror of the descending sort that swaps when the earlier entry is larger. For example,
	/// [4,1,3] becomes [1,4,3] and then [1,3,4].
	/// </summary>
	public void SortByStarGradeAscending(LANVAREX.InventoryType invenType, ref NetworkPacketProtocol.CUserInvenList[] itemList)
	{
		var index = 0;
		var temp2 = 0;
		
		NetworkPacketProtocol.CUserInvenList tempItem = null;
		
		//오름차순
		for(index = 0; index < itemList.Length - 1; index++)
		{
			for(temp2 = index + 1; temp2 < itemList.Length; temp2++)
			{
				if(itemList[index] != null && itemList[temp2] != null)
				{
					var star1 = 0;
					var star2 = 0;
					switch(invenType)
					{
					case LANVAREX.InventoryType.WEAPON:
                        star1 = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemList[index].item_id, itemList[index].level).gradeStar;
                        star2 = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemList[temp2].item_id, itemList[temp2].level).gradeStar;
						break;
					case LANVAREX.InventoryType.ARMOR:
                        star1 = UnitySingleton<DataManager>.instance.GetArmorInfo(itemList[index].item_id, itemList[index].level).gradeStar;
                        star2 = UnitySingleton<DataManager>.instance.GetArmorInfo(itemList[temp2].item_id, itemList[temp2].level).gradeStar;
						break;
					case LANVAREX.InventoryType.CARD:
                        star1 = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemList[index].item_id, itemList[index].level).gradeStar;
                        star2 = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemList[temp2].item_id, itemList[temp2].level).gradeStar;
						break;
					case LANVAREX.InventoryType.STUFF:
						star1 = UnitySingleton<DataManager>.instance.GetStuffInfo(itemList[index].item_id).grade;
						star2 = UnitySingleton<DataManager>.instance.GetStuffInfo(itemList[temp2].item_id).grade;
						break;
					}
					
					if(star1 > star2)
					{
						tempItem = itemList[index];
						itemList[index] = itemList[temp2];
						itemList[temp2] = tempItem;
					}
				}
			}
		}
	}

	// 인벤토리 슬롯 추가
	private void InventorySlotAddClick(GameObject go)
	{
		// Shows a two-button popup with the price of product service_001 from the market table;
		// confirming calls SlotAddOk and cancelling calls SlotAddCancel.
		var marketData = UnitySingleton<DataManager>.instance.GetMarketTableInfo(LANVAREX.MarketProductType.service_001);
		UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, SlotAddOk, SlotAddCancel, 13100034, 13100035, "image_jewel", marketData.cash.ToString());
	}

	private void SlotAddOk(GameObject go)
	{
		// Sends the purchase request with the product's enum name as a string;
		// InventorySlotAddCallBack handles the result.
		Singleton<NetworkTableController>.instance.UserInventorySlotAdd(UtilManager.EnumToString<LANVAREX.MarketProductType>(LANVAREX.MarketProductType.service_001), InventorySlotAddCallBack);
	}

	private void SlotAddCancel(GameObject go)
	{

	}

	/// <summary>
	/// On success, the slots are rebuilt for the new size before the sort flush, because the flush
	/// writes by index up to the new max. Error codes are found by substring in data; the first
	/// matching branch wins, and unknown codes are only logged.
	/// </summary>
	private void InventorySlotAddCallBack(string ret_code, string data)
	{
		if (ret_code == "RET_OK") 
		{
			InventorySlotCreate();
			Singleton<CommandManager>.instance.Excute(inventorySortFlush);
			
			//인벤 사이즈에 맞게 슬롯 + 해줌
			if (GETInventoryAddSlot != null) 
			{
                var tempAdd = GETInventoryAddSlot.GetComponent<UIExtentionItemController>();
                if (tempAdd)
                {
                    tempAdd.SetInventoryState(GETInventoryMinSize, GETInventoryMaxSize);
                }
            }
		}
		else 
		{
			if (data.Contains("E_NOT_PRODUCT")) 
			{
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, InvenAddOk, null, 0, 13001332);
			} 
			else if (data.Contains("E_CASH_LACK")) 
			{
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk, GoCashShopCancel, 13100100, 13005102);
			} 
			else if (data.Contains("E_MONEY_LACK")) 
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCashShopCancel, 13000054, 13000013);
			} 
			else if (data.Contains("E_UP_STONE_LACK")) 
			{
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoUpStoneCashShopOk, GoCashShopCancel, 13005100, 13005102);
			} 
			else if (data.Contains("E_MAX_INVEN")) 
			{
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, InvenAddOk, null, 0, 13001331);
			}
			else
			{
				Log.CError(data);
			}
		}
	}

	/// <summary>
	/// Each cash-shop handler opens the shop at the currency type named in its branch.
	/// </summary>
	private void GoJewelCashShopOk(GameObject go)
	{
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, false);
	}

	private void GoMoneyCashShopOk(GameObject go)
	{
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.MONEY, false);
	}

	private void GoUpStoneCashShopOk(GameObject go)
	{
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.UPSTONE, false);
	}

	private void GoCashShopCancel(GameObject go)
	{
 	 	// 확인 눌러도 아무 일도 일어나지 않음
	}
	
	private void InvenAddOk(GameObject go)
	{
		
	}

	private void SetSlotTableLocalPosition()
	{
		// Asks the helper to relayout the slot table, passing true and an upward vector of 3
		// units.
		NGUIHelper.SetTableReposition(true, inventorySlotTable.gameObject, Vector3.up * 3f);
	}

	/// <summary>
	/// Ignored when All is already shown or the card upgrade panel is open. Otherwise it hides the
	/// stuff combine area, updates the selectors, runs the All sort, relayouts, and schedules
	/// TutorialItems half a second later. Any pending call is cancelled first, so rapid clicks
	/// leave only one scheduled.
	/// </summary>
	private void InventoryAllClick(GameObject go)
	{
		if (GETSortInventoryState == LANVAREX.InventoryType.ALL || 
		    GETInventoryPanelOpenState == LANVAREX.InventoryState.CARD_UPGRADE_PANEL)
		{
			return;
		}

		stuffCombinePanelRoot.SetActive(false);
		Singleton<InventoryController>.instance.SetSelectorActivate();
		// The tab's first child must be the same transform stored in inventorySelectList; if it is
		// not, every selector is turned off.
		InventorySelectorActivate(go.transform.GetChild (0));
		ExternalInventoryAllSort();
        SetSlotTableLocalPosition();

		if (IsInvoking("TutorialItems"))
		{
			CancelInvoke("TutorialItems");	
		}
		Invoke("TutorialItems", 0.5f);
	}

    // Tutorial(아이템) 클리어 여부
    private void TutorialItems()
    {
        // The tutorial finger point runs only while the all-clear key reads 0.
        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
        {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
    }

	// 모두 정렬 다른 데서 콜해줄라고 만듬
	public void ExternalInventoryAllSort()
	{
		// The state is set to ALL before the sort. This is the only tab sort wrapped in the small
		// loading panel.
		sortInventoryState = LANVAREX.InventoryType.ALL;
		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);
		InventorySort();
		UnitySingleton<UIManager>.instance.LoadingPanelHide();
	}

	private void InventoryWeaponClick(GameObject go)
	{
		if(GETSortInventoryState == LANVAREX.InventoryType.WEAPON
		   || GETInventoryPanelOpenState == LANVAREX.InventoryState.CARD_UPGRADE_PANEL)
		{
			return;
		}	

		stuffCombinePanelRoot.SetActive(false);
		Singleton<InventoryController>.instance.SetSelectorActivate();
		InventorySelectorActivate(go.transform.GetChild (0));

		ExternalInventoryWeaponSort();
        // 무기 정렬
		SetSlotTableLocalPosition();
	}

	public void ExternalInventoryWeaponSort()
	{
		// The full pass runs first to bring slot types in line with the table, which the weapon
		// pass then counts and overwrites.
		sortInventoryState = LANVAREX.InventoryType.WEAPON;
		InventorySort();
		InventorySortWeapon(ref inventoryAllItemList, OpenEquipPanel);
	}

	private void InventoryArmorClick(GameObject go)
	{
		if(GETSortInventoryState == LANVAREX.InventoryType.ARMOR
		   || GETInventoryPanelOpenState == LANVAREX.InventoryState.CARD_UPGRADE_PANEL)
		{
			return;
		}

		stuffCombinePanelRoot.SetActive(false);
		Singleton<InventoryController>.instance.SetSelectorActivate();
		InventorySelectorActivate(go.transform.GetChild (0));
		ExternalInventoryArmorSort();
        SetSlotTableLocalPosition();
	}

	public void ExternalInventoryArmorSort()
	{
		sortInventoryState = LANVAREX.InventoryType.ARMOR;
		InventorySort();
		InventorySortPublicEquip(LANVAREX.InventoryType.ARMOR, ref inventoryAllItemList, OpenEquipPanel);
	}

	private void InventoryCardClick(GameObject go)
	{
		// Unlike the other tabs, there is no upgrade-panel guard, so OpenCardUpgrade can call
		// this. A null go falls back to the Card tab's own first child.
		if(GETSortInventoryState == LANVAREX.InventoryType.CARD)
		{
			return;
		}

		stuffCombinePanelRoot.SetActive(false);
		Singleton<InventoryController>.instance.SetSelectorActivate();

		if (go == null) 
		{
			InventorySelectorActivate(inventoryCard.transform.GetChild (0));
		} 
		else 
		{
			InventorySelectorActivate(go.transform.GetChild (0));	
		}

		ExternalInventoryCardSort();
        SetSlotTableLocalPosition();
	}

	public void ExternalInventoryCardSort()
	{
		sortInventoryState = LANVAREX.InventoryType.CARD;
		InventorySort();
		InventorySortPublicEquip(LANVAREX.InventoryType.CARD, ref inventoryAllItemList, OpenEquipPanel);
	}

	/// <summary>
	/// For every card slot other than the source: the slot is disabled if the network table says it
	/// cannot be used for the upgrade, or if it is the current character's equipped card; otherwise
	/// it is enabled. An empty card index leaves temp at 0, so no slot is treated as equipped. For
	/// example, with source 12 and equipped card 7, slot 7 is disabled and the other eligible cards
	/// are enabled.
	/// </summary>
	public void InventoryCardDisable(int srcItemIdx)
	{
		var temp = 0;
		var attachIdx = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().card_idx;
		if (!UtilManager.StringNullCheck(attachIdx)) 
		{
			temp = int.Parse (attachIdx);		
		}

		for (int i = 0; i < inventoryAllItemList.Count; i++) 
		{
			var invenItem = inventoryAllItemList[i].GetComponent<InventoryItem>();
			if (invenItem != null && invenItem.GETItemInventoryType == LANVAREX.InventoryType.CARD && invenItem.GETItemIndex != srcItemIdx) 
			{
			    if (UnitySingleton<NetworkTableHelper>.instance.IsCardUpgradePossible(invenItem.GETItemIndex.ToString()))
                {
                    //선택한 카드가 없음
                    if (temp == 0)
                    {
                        invenItem.SetItemDisable(false);
                    }
                    else
                    {
                        //현재 장착 카드이면 비활성화
                        if (invenItem.GETItemIndex == temp)
                        {
                            invenItem.SetItemDisable(true);
                        }
                        else
                        {
                            invenItem.SetItemDisable(false);
                        }
                    }
			    }
			    else
			    {
			        invenItem.SetItemDisable(true);
			    }
			}
		}
	}

	/// <summary>
	/// Finds the card slot with itemIndex and sets it as the destination icon.
	/// GetInventoryPanelItem repeats the search, and each matching slot sets the icon again.
	/// </summary>
	public void SetDesCard(int itemIndex)
	{
		//클릭한 카드 아이콘에 뿌려줌
		for(int i = 0; i < inventoryAllItemList.Count; i++ )
		{
			var invenItem = inventoryAllItemList[i].GetComponent<InventoryItem>();
			if(invenItem != null && invenItem.GETItemInventoryType == LANVAREX.InventoryType.CARD 
			   && invenItem.GETItemIndex == itemIndex)
			{
                InventoryItem desCard = GetInventoryPanelItem(itemIndex);
				
				inventoryCardUpgradePanel.GetComponent<UIInventoryCardUpgradePanel>().SetCardIcon(UIInventoryCardUpgradePanel.CardUpgradeType.DES_CARD , desCard);
			}
		}	
	}

	private void InventoryStuffClick(GameObject go)
	{
		if (GETSortInventoryState == LANVAREX.InventoryType.STUFF
			|| GETInventoryPanelOpenState == LANVAREX.InventoryState.CARD_UPGRADE_PANEL)
        {
                return;
        }

        // Only the Stuff tab shows the combine area; the other tabs hide it.
        stuffCombinePanelRoot.SetActive(true);
		Singleton<InventoryController>.instance.SetSelectorActivate();
		InventorySelectorActivate(go.transform.GetChild (0));
		ExternalInventoryStuffSort();
        SetSlotTableLocalPosition();	
	}

	public void ExternalInventoryStuffSort()
	{
		sortInventoryState = LANVAREX.InventoryType.STUFF;
		InventorySort();
		InventorySortStuff(LANVAREX.InventoryType.STUFF, ref inventoryAllItemList, OpenStuffPanel);
	}

	/// <summary>
	/// The selector matching the transform is shown with a white label; every other selector is
	/// hidden with its label in light yellow.
	/// </summary>
	private void InventorySelectorActivate(Transform activeSelector)
	{
		for(int i = 0; i < inventorySelectList.Count; i++)
		{
			if(inventorySelectList[i] == activeSelector)
			{
				inventorySelectList[i].gameObject.SetActive(true);
				inventoryLabelList[i].color = Color.white;
			}
			else
			{
				inventorySelectList[i].gameObject.SetActive(false);
				inventoryLabelList[i].color = CustomColor.NguiLightYellow;
			}
		}
	}

    /// <summary>
    /// Lock state for the combine button, set by StartStuffCombine and cleared by Update.
    /// </summary>
    private bool isStuffCombine = false;
    private float stuffCombineHoldTime = 0f;

    private void Update()
    {
        // Ten seconds after a combine click the button returns to Hover and the lock is released.
        // For example, a click at 100.0 unlocks on the first frame with Time.time at or above
        // 110.0.
        if (isStuffCombine && (Time.time - stuffCombineHoldTime) >= 10f)
        {
            stuffCombine.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, false);
            isStuffCombine = false;
        }
    }

	/// <summary>
	/// Removes every command key before the base teardown, so CommandManager keeps no commands that
	/// refer to this destroyed panel.
	/// </summary>
	public override void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(equipmentEquipingChange);
		Singleton<CommandManager>.instance.Remove(armorEquipingChange);
		Singleton<CommandManager>.instance.Remove(cardEquipingChange);
		Singleton<CommandManager>.instance.Remove(revertCharacterInfoPanel);
		Singleton<CommandManager>.instance.Remove(inventorySortFlush);
		Singleton<CommandManager>.instance.Remove(getInventoryItem);
		Singleton<CommandManager>.instance.Remove(inventoryItemRemove);
		Singleton<CommandManager>.instance.Remove(inventoryCardUpgrade);
		Singleton<CommandManager>.instance.Remove(inventoryCardUpgradeStarGrade);
		base.OnDestroy();	
	}
}

/*
 * Hosts the equipment-creation screen and exposes it through four command classes that wrap the
 * panel. OnEnable sets the three title labels and registers the commands, and OnDestroy removes
 * them by key. Selecting an item leads to SetStuffItemList, which reads the material table for
 * that weapon or armor id and keeps the ids and required amounts as StuffItemInfo. It then
 * forwards them as two int arrays to the material list panel. Creation opens the event panel in
 * StartCreateEquipment, which has to happen before StartConvergeStuffItems can reach it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class SetStuffItemList : Command {
    private UICreateEquipmentPanel stuffItemList;

    /// <summary>
    /// A null panel leaves the field null.
    /// </summary>
    public SetStuffItemList(UICreateEquipmentPanel listStuffItem) {
        if (listStuffItem != null) {
            stuffItemList = listStuffItem;
        }
    }

    public override bool Excute( params object[] args ) {
        // args[0] is the inventory type as a string and args[1] the item id, for example
        // ("WEAPON", id).
        InventoryType invenType = UtilManager.StringToEnum<InventoryType>((string)args[0]);
        stuffItemList.SetStuffItemList(invenType, (int)args[1]);
        return base.Excute(args);
    }
}

public class CreateEquipmentEvent : Command {
    private UICreateEquipmentPanel stuffItemList;

    public CreateEquipmentEvent(UICreateEquipmentPanel listStuffItem) {
        if (listStuffItem != null) {
            stuffItemList = listStuffItem;
        }
    }

    public override bool Excute( params object[] args ) {
        if (stuffItemList != null) {
            // args[0] is the maximum item count and args[1] the icon names; the call is dropped
            // when no panel was given.
            stuffItemList.StartConvergeStuffItems((int)args[0], (string[])args[1]);
        }
        return base.Excute(args);
    }
}

public class CreateEquipmentStuffItems : Command {
    private UICreateEquipmentPanel stuffItemList;

    public CreateEquipmentStuffItems(UICreateEquipmentPanel listStuffItem) {
        if (listStuffItem != null) {
            stuffItemList = listStuffItem;
        }
    }

    /// <summary>
    /// Returns the panel's own list object, so later calls to SetStuffItemList change what the
    /// caller holds.
    /// </summary>
    public override object Excute<T>() {
        return stuffItemList.GetStuffItems();
    }
}

public class CreateEquipment : Command {
    private UICreateEquipmentPanel createEquipmentPanel;

    public CreateEquipment(UICreateEquipmentPanel panelCreateEquipment) {
        if (panelCreateEquipment != null) {
            createEquipmentPanel = panelCreateEquipment;
        }
    }

    public override bool Excute( params object[] args ) {
        // args[0] is passed on untyped to the event panel, and args[1] holds the icon names.
        createEquipmentPanel.StartCreateEquipment(args[0], (string[])args[1]);
        return base.Excute(args);
    }
}

public class UICreateEquipmentPanel : UIPanelBase {

    public UICreateEquipmentInfoPanel equipmentInfoPanel;
    // 무기 타이틀
    public UILabel attackTitle;
    // 갑옷 타이틀
    public UILabel armorTitle;
    // 스텟 아이템들.
    public UICreateEquipmentStuffListPanel equipmentStuffListPanel;
    public UILabel stuffTitle;
    // 장비 리스트
    public UICreateEquipmentListPanel equipmentListPanel;

    public UICreateEquipmentEventPanel equipmentEventPanel;

    public static string setCenterStuffItemList = "setCenterStuffItemList";
    public static string setCreateEquipmentEvent = "setCreateEquipmentEvent";
    public static string createEquipmentStuffItems = "createEquipmentStuffItems";
    public static string createEquipmentStuffItemIdx = "createEquipmentStuffItemIdx";
    public static string createEquipment = "createEquipment";

    /// <summary>
    /// Material id and required amount for each slot of the item picked last; cleared on each
    /// SetStuffItemList call.
    /// </summary>
    private List<StuffItemInfo> stuffItemIdList = new List<StuffItemInfo>();

    /// <summary>
    /// Left empty, so the base close path does nothing for this panel.
    /// </summary>
    protected override void PopupClose(GameObject go) { /* Nothing */}

    void OnEnable() {
        UnitySingleton<DataManager>.instance.SetText(attackTitle, (int)TEXT_LOBBY.ATTACK);
        UnitySingleton<DataManager>.instance.SetText(armorTitle, (int)TEXT_LOBBY.ARMOR);
        UnitySingleton<DataManager>.instance.SetText(stuffTitle, (int)TEXT_LOBBY.STUFF);
        Singleton<CommandManager>.instance.Add( setCenterStuffItemList, new SetStuffItemList(this) );
        Singleton<CommandManager>.instance.Add( setCreateEquipmentEvent, new CreateEquipmentEvent(this) );
        Singleton<CommandManager>.instance.Add( createEquipmentStuffItems, new CreateEquipmentStuffItems(this) );
        Singleton<CommandManager>.instance.Add(createEquipment, new CreateEquipment(this));

    }

    public override void Awake_Init() {
        base.Awake_Init();
    }

    public override void Init() {
        base.Init();
    }

    public override void OnDestroy() {
        Singleton<CommandManager>.instance.Remove(setCenterStuffItemList);
        Singleton<CommandManager>.instance.Remove(setCreateEquipmentEvent);
        Singleton<CommandManager>.instance.Remove(createEquipmentStuffItems);
        Singleton<CommandManager>.instance.Remove(createEquipmentStuffItemIdx);
        Singleton<CommandManager>.instance.Remove(createEquipment);
        base.OnDestroy();
    }

    /// <summary>
    /// 장비 만들기 시작
    /// </summary>
    public void StartCreateEquipment(object invenListInfo, string[] iconNames) {
        // Shows the event panel and keeps the reference that StartConvergeStuffItems needs.
        equipmentEventPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CREATE_EQUIP_EVENT_PANLL, true) as UICreateEquipmentEventPanel;
        equipmentEventPanel.StartCreateEquipment(invenListInfo, iconNames);
    }

    /// <summary>
    /// 재료 아이템 모이는 이벤트 시작
    /// </summary>
    public void StartConvergeStuffItems(int itemMax, string[] itemIconName) {
        // Without a prior StartCreateEquipment or an assigned panel, this call does nothing.
        if ( equipmentEventPanel != null ) {
            equipmentEventPanel.StartConvergeStuffItems(itemMax, itemIconName);
        }
    }

    /// <summary>
    /// 무기, 방어구 종류에 따른 스텟아이템 셋팅
    /// </summary>
    public void SetStuffItemList(InventoryType invenType, int itemId) {
        // Cleared first, so an unknown type leaves the list empty and sends nothing.
        stuffItemIdList.Clear();
        switch( invenType ) {
            case InventoryType.WEAPON:
                List<TableWeaponMaterial> weaponMaterialTableInfo = UnitySingleton<DataManager>.instance.GetCreateWeaponStuffList(itemId);
                for ( int i = 0; i < weaponMaterialTableInfo.Count; i++ ) {
                    // Ids and amounts are kept as strings in StuffItemInfo and converted back to
                    // int for the command; for example, an amount of 5 is stored as "5" and sent
                    // as 5.
                    string material = weaponMaterialTableInfo[i].meterial.ToString();
                    string value = weaponMaterialTableInfo[i].materialValue.ToString();
                    stuffItemIdList.Add( new StuffItemInfo( material, value ) );
                }
                int[] stuffList = new int[weaponMaterialTableInfo.Count];
                int[] weaponMaxList = new int[weaponMaterialTableInfo.Count];
                // The two arrays stay parallel: index i holds the i-th material's id and its
                // required amount.
                for ( int i = 0; i < stuffItemIdList.Count; i++ ) {
                    stuffList[i] = Convert.ToInt32(stuffItemIdList[i].stuffId);
                    weaponMaxList[i] = Convert.ToInt32(stuffItemIdList[i].stuffMaxs);
                }
                // Reaches UICreateEquipmentStuffListPanel.SetItem through the setStuffList
                // command.
                Singleton<CommandManager>.instance.Excute(UICreateEquipmentStuffListPanel.setStuffList, stuffList, weaponMaxList);
                break;
            case InventoryType.ARMOR:
                List<TableArmorMaterial> armorMaterialTableInfo = UnitySingleton<DataManager>.instance.GetCreateArmorStuffList(itemId);
                for ( int i = 0; i < armorMaterialTableInfo.Count; i++ ) {
                    string material = armorMaterialTableInfo[i].meterial.ToString();
                    string value = armorMaterialTableInfo[i].materialValue.ToString();
                    stuffItemIdList.Add(new StuffItemInfo(material, value));
                }
                int[] armorStuffList = new int[armorMaterialTableInfo.Count];
                int[] armorMaxList = new int[armorMaterialTableInfo.Count];
                for ( int i = 0; i < stuffItemIdList.Count; i++ ) {
                    armorStuffList[i] = Convert.ToInt32(stuffItemIdList[i].stuffId);
                    armorMaxList[i] = Convert.ToInt32(stuffItemIdList[i].stuffMaxs);
                }
                Singleton<CommandManager>.instance.Excute(UICreateEquipmentStuffListPanel.setStuffList, armorStuffList, armorMaxList);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 스텟 아이템 리턴
    /// </summary>
    public List<StuffItemInfo> GetStuffItems() {
        return stuffItemIdList;
    }
}

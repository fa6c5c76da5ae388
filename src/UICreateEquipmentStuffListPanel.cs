/*
 * Shows the material slots for the chosen equipment and decides whether creation is possible.
 * SetItem fills the first slots with each material's icon, name, owned count and required amount,
 * and blanks the remaining slots up to itemMaxCount. It sends ItemCreate to the info panel only
 * when every material is owned in the required amount, and None otherwise. Two commands wrap the
 * panel so other panels can call it by key.
 */
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;


public class SetStuffList : Command {
    // 아이템 합치기 클래스
    private UICreateEquipmentStuffListPanel stuffList;

    public SetStuffList(UICreateEquipmentStuffListPanel panelStuffList) {
        if (panelStuffList != null) {
            stuffList = panelStuffList;
        }
    }

    public override bool Excute( params object[] args ) {
        // args[0] holds the material ids and args[1] the required amounts, matched index for
        // index.
        stuffList.SetItem((int[])args[0], (int[])args[1] );
        return base.Excute(args);
    }
}

public class SetTutorialStuffList : Command {
    // 아이템 합치기 클래스
    private UICreateEquipmentStuffListPanel stuffList;

    public SetTutorialStuffList(UICreateEquipmentStuffListPanel panelStuffList) {
        if (panelStuffList != null) {
            stuffList = panelStuffList;
        }
    }

    public override bool Excute() {
        stuffList.TutorialSetItem();
        return base.Excute();
    }
}


public class UICreateEquipmentStuffListPanel : MonoBehaviour {

    public static string setStuffList = "setStuffList";
    public static string setTutorialStuffList = "setTutorialStuffList";

    // 아이템 부품 칸
    public GameObject[] stuffItemList;
    /// <summary>
    /// Number of materials passed in the last SetItem call.
    /// </summary>
    private int itemLastCount = 0;
    // 아이템 부품 갯수 ( 현재 6개 )
    public int itemMaxCount = 6;
    // 현재 필요한 아이템 리스트
    private List<int> itemMaxList = new List<int>();

    void OnEnable() {
        Singleton<CommandManager>.instance.Add(setStuffList, new SetStuffList(this));
        Singleton<CommandManager>.instance.Add(setTutorialStuffList, new SetTutorialStuffList(this));
    }

    void Start() {
    }

    void OnDestroy() {
        Singleton<CommandManager>.instance.Remove(setStuffList);
    }


    /// <summary>
    /// 튜토리얼에서 유저 장비에 해당 하는 재료 셋팅
    /// </summary>
    public void TutorialSetItem() {

        // For every slot that is not showing the empty icon, the owned count is set to 2 while its
        // id, icon, name and required amount are kept.
        for (int i = 0; i < stuffItemList.Length; i++)
        {
            CreateEquipmentStuffItem stuff = stuffItemList[i].GetComponent<CreateEquipmentStuffItem>();
            if (stuff != null && stuff.itemIcon.spriteName != "icon_emptyslot")
            {
                stuff.SetItem(stuff.itemid, stuff.itemIcon.spriteName, stuff.itemName.text, 2, stuff.GETItemMax);
                stuff.ItemSort(0);
            }
        }
    }

    /// <summary>
    /// 재료 아이템 셋팅
    /// </summary>
    public void SetItem( int[] itemId, int[] itemMax ) {
        itemMaxList.Clear();
        // Slots from itemLastCount up to itemMaxCount get the empty layout, so stuffItemList needs
        // at least itemMaxCount entries.
        itemLastCount = itemId.Length;

        int myEquipmentCount = 0;
        for ( int i = 0; i < itemMaxCount; i++ ) {
            if ( i < itemLastCount ) {
                // 보유중인 장비
                int itemHave = 0;
                // While the tutorial flag reads 0, three fixed material ids count as owned 3 and
                // all others as 0, instead of the inventory count.
                if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
                {
                    if (itemId[i] == 7400001
                        || itemId[i] == 7400002
                        || itemId[i] == 7400003)
                    {
                        itemHave = 3;
                    }
                }
                else
                {
                    itemHave = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItemNumber(itemId[i].ToString());
                }
                stuffItemList[i].GetComponent<CreateEquipmentStuffItem>().SetItem(itemId[i],
                    UnitySingleton<DataManager>.instance.GetStuffInfo(itemId[i]).iconName,
                    UnitySingleton<DataManager>.instance.GetStufftxtInfo(UnitySingleton<DataManager>.instance.GetStuffInfo(itemId[i]).text1).nameText,
                    itemHave, itemMax[i]);
                // Counts the materials that are fully available.
                if (itemHave >= itemMax[i]) {
                    myEquipmentCount++;
                }
                itemMaxList.Add( itemMax[i] );
                stuffItemList[i].GetComponent<CreateEquipmentStuffItem>().ItemSort(itemHave);
            }
            // 갯수가 보유중인 아이템보다 많으면 빈칸 UI만 표시
            else {
                stuffItemList[i].GetComponent<CreateEquipmentStuffItem>().SetItem();
            }
        }
        string setButtonInfo = string.Empty;

        // For example, requirements [2,5,1] with owned counts [3,3,1] give a count of 2 against 3,
        // so the result is None. An empty list gives 0 against 0 and therefore ItemCreate.
        if( myEquipmentCount == itemMax.Length ) {
            setButtonInfo = UtilManager.EnumToString(UICreateEquipmentInfoPanel.ItemStateType.ItemCreate);
        } else {
            setButtonInfo = UtilManager.EnumToString(UICreateEquipmentInfoPanel.ItemStateType.None);
        }
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.setEquipmentButtonInfo, setButtonInfo);
    }
}

/*
 * Builds and drives the equipment-creation list: two tabs (weapon and armor) and a scrolling grid
 * with one slot per distinct equipment name from the data tables. A tab click goes through
 * TapClick. It ignores a repeat of the current tab, closes the detail view through a command,
 * highlights the tab, scrolls the grid to its start, rebuilds every slot in EquipmentItemSort and
 * then invokes ItemClick on the first slot. SelectItem moves the highlight backgrounds from the
 * previously selected slot to the new one. Other panels reach this one through three commands that
 * are registered while it is enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANVAREX;

public class UICreateEquipmentListPanel : MonoBehaviour {
    /// <summary>
    /// Command keys. OnEnable binds each key to a command object that wraps this panel, and
    /// OnDestroy removes them by the same key.
    /// </summary>
    public static string createEquipmentListClick = "createEquipmentListClick";
    public static string createEquipmentListFinalSelectedNumber = "createEquipmentListFinalSelectedNumber";
    public static string createEquipmentListSort = "createEquipmentListSort";
    
    public GameObject createEquipmentWeapon;
    public GameObject createEquipmentArmor;
    /// <summary>
    /// Last selected slot and last clicked tab. A second click on the same object is ignored, so
    /// the grid is not rebuilt and the highlight is not reset.
    /// </summary>
    private GameObject preSelectedItem = null;
    private GameObject preSelectedTap = null;

    string createEquipmentItemPath = string.Format("{0}{1}", NGUIResourcesPath.NGUILobbyPanelPath, "LobbyCreateEquipment_Slot_Item");

    public UIScrollView itemScrollView;
    public UIGrid itemGrid;

    public List<GameObject> GETItemList { get { return itemList; } }
    // Item의 Selecter와 Effect
    private UISprite selectItemActive;
    /// <summary>
    /// Background sprites of the currently highlighted slot, kept so SelectItem can switch them
    /// back when another slot is chosen. Both are null until the first selection.
    /// </summary>
    private UISprite selectItemDeActive;

    /// <summary>
    /// Slot objects of the current tab in grid order. Each slot is named after its index, so the
    /// object named "0" is itemList[0].
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    
    // 리턴되는 인벤토리 아이템 사이즈 체크
    private int finalSelectItemNumber = 0;

    // 획득 무기 식별용 리스트
    private List<TableWeapon> weaponTableList = new List<TableWeapon>();
    // 획득 방어구 식별용 리스트
    private List<TableArmor> armorTableList = new List<TableArmor>();

    // 장비창 선택
    private List<Transform> createEquipmentSelectList = new List<Transform>();
    /// <summary>
    /// Runs parallel to createEquipmentSelectList: index 0 is the weapon tab and index 1 the armor
    /// tab, as filled in Start.
    /// </summary>
    private List<UILabel> createEquipmentLabelList = new List<UILabel>();

    void OnEnable() {
        Singleton<CommandManager>.instance.Add( createEquipmentListClick, new CreateEquipmentListClick(this) );
        Singleton<CommandManager>.instance.Add( createEquipmentListSort, new CreateEquipmentListSort(this));
        Singleton<CommandManager>.instance.Add(createEquipmentListFinalSelectedNumber , new CreateEquipmentListFinalSelectedNumber(this));
    }

    /// <summary>
    /// Order matters here: the selector and label lists must be filled before WeaponTapClick runs,
    /// because CreateEquipmentSelectorActivate indexes both lists together.
    /// </summary>
    private void Start() {
        // 장비 리스트 목록 셋팅 (무기)
        createEquipmentSelectList.Add( createEquipmentWeapon.transform.FindChild( "Item_Select" ) );
        createEquipmentSelectList.Add( createEquipmentArmor.transform.FindChild( "Item_Select" ) );
        // 장비 리스트 라벨 셋팅 (무기)
        createEquipmentLabelList.Add( createEquipmentWeapon.transform.FindChild("Label_Weapon").GetComponent<UILabel>() );
        createEquipmentLabelList.Add( createEquipmentArmor.transform.FindChild("Label_Armor").GetComponent<UILabel>() );

        // 장비 탭 클릭 이벤트 
        UIEventListener.Get(createEquipmentWeapon).onClick = WeaponTapClick;
        UIEventListener.Get(createEquipmentArmor).onClick = ArmorTapClick;
        // Opens the weapon tab on start, so the grid is populated before any user click.
        WeaponTapClick(createEquipmentWeapon);

        // 설명서 체크
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) {
            // While the tutorial flag reads 0, the tutorial panel is notified of this step through
            // ClickedFingerPoint.
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
    }

    /// <summary>
    /// 리턴 장비 선택 아에템 전송
    /// </summary>
    public void ExternalFinalSelectedEquipment() {
        // Replays a slot click on the slot at finalSelectItemNumber. The index must lie within
        // itemList for the current tab; for example, 3 needs at least four slots.
        UtilManager.CallFunctionFromTarget(itemList[finalSelectItemNumber], "ItemClick", itemList[finalSelectItemNumber]);
    }

    /// <summary>
    /// 리턴 장비 선택 아에템 전송
    /// </summary>
    public void SetFinalSelectItemNumber(int number) {
        // Only stores the index; ExternalFinalSelectedEquipment uses it later.
        finalSelectItemNumber = number;
    }


    /// <summary>
    /// Unregisters the three command keys added in OnEnable.
    /// </summary>
    private void OnDestroy() {
        Singleton<CommandManager>.instance.Remove( createEquipmentListClick );
        Singleton<CommandManager>.instance.Remove(createEquipmentListSort);
        Singleton<CommandManager>.instance.Remove(createEquipmentListFinalSelectedNumber);
    }

    /// <summary>
    /// 장비 창 무기 클릭
    /// </summary>
    void WeaponTapClick(GameObject go) {
        TapClick( go.transform, InventoryType.WEAPON );
    }

    /// <summary>
    /// 장비 창 방어구 클릭
    /// </summary>
    void ArmorTapClick(GameObject go) {
        TapClick(go.transform, InventoryType.ARMOR);
        // 설명서 체크
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
    }

    /// <summary>
    /// 공통 장비 선택 클릭에 따른 디테일 창 표시
    /// </summary>
    bool TapClick(Transform clickedButton, InventoryType invenType) {
        // 이전 클릭한 슬롯 기억
        if( preSelectedTap != null && preSelectedTap == clickedButton.gameObject ) {
            // The same tab was clicked again, so this returns false without rebuilding the list.
            return false;
        }
        preSelectedTap = clickedButton.gameObject;
        // 디테일 닫음
        Singleton<CommandManager>.instance.Excute(UICreateEquipmentInfoPanel.EquipmentItemDetailButton, true);
        // 선택한 장비 셀렉트 활성화
        CreateEquipmentSelectorActivate(clickedButton.FindChild("Item_Select"));
        // The scroll is reset before the rebuild so the new slots appear from the top-left.
        ResetGridPosition();
        EquipmentItemSort(invenType);
        // Depends on EquipmentItemSort having built at least one slot for this tab.
        UtilManager.CallFunctionFromTarget(this.itemList[0], "ItemClick", this.itemList[0]); // 첫번째 슬롯 포커스
        return true;
    }

    void ResetGridPosition() {
        if (itemScrollView != null) {
            // The TopLeft pivot makes ResetPosition align the content to the top-left corner of
            // the view.
            itemScrollView.contentPivot = UIWidget.Pivot.TopLeft;
            itemScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// 장비 슬롯 선택
    /// </summary>
    public void SelectItem(GameObject go) {
        // 이전 선택한 슬롯 기억
        if( preSelectedItem != null && preSelectedItem == go ) {
            // Clicking the highlighted slot again changes nothing.
            return;
        }
        preSelectedItem = go;

        // 이전 슬롯 선택 배경 비활성화 체크
        if ( selectItemActive != null && selectItemDeActive != null ) {
            // Turns the previous slot back to its inactive background before the new slot's
            // sprites are looked up.
            selectItemActive.gameObject.SetActive(false);
            selectItemDeActive.gameObject.SetActive(true);
        }
        // 해당 슬롯 선택 배경 활성화
        for ( int i = 0; i < go.transform.childCount; i++ ) {
            // Children are matched by exact name; a slot without these children gets no highlight.
            if ( go.transform.GetChild(i).name == "BackGround_Active" ) {
                selectItemActive = go.transform.GetChild(i).GetComponent<UISprite>();
                selectItemActive.gameObject.SetActive(true);
            }
            if ( go.transform.GetChild(i).name == "BackGround_DeActive" ) {
                selectItemDeActive = go.transform.GetChild(i).GetComponent<UISprite>();
                // The DeActive sprite is hidden when the Active sprite found so far is shown. With
                // BackGround_Active ordered before BackGround_DeActive under the slot, the new
                // slot ends up with only its active background visible.
                if ( selectItemActive != null && selectItemActive.gameObject.activeSelf != true ) {
                    selectItemDeActive.gameObject.SetActive(true);
                } else {
                    selectItemDeActive.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 인벤 리스트 정렬
    /// </summary>
    void EquipmentItemSort(InventoryType invenType) {
        // 해당 컨테이너의 삭제하기
        if(itemList != null && itemList.Count > 0 ) {
            for (int i = 0; i < itemList.Count; i++ ) {
                // Unity's Destroy removes the objects at the end of the frame, and the list itself
                // is cleared right after, so the rebuild starts from an empty list.
                Destroy( itemList[i] );
            }
        }
        itemList.Clear();
        weaponTableList.Clear();
        armorTableList.Clear();

        // itemNumber names each new slot and number is the index passed to SetItem. Both start at
        // 0 and rise together, so a slot's name equals its position.
        int itemNumber = 0;

        if(itemGrid != null ) {
            itemGrid.gameObject.SetActive(true);
        }
        int number = 0;
        switch( invenType ) {
            // WEAPON
            case InventoryType.WEAPON:
                // The weapon table maps a key to a list of entries, and only the first entry of
                // each list is used.
                Dictionary<int, List<TableWeapon>> returnTable = UnitySingleton<DataManager>.instance.GetWeaponTable();
                foreach( var info in returnTable.Keys ) {
                    // Skips one fixed id and keeps only weapons whose charterType equals the
                    // selected character's char_id converted to int.
                    if (returnTable[info][0].id != 4010043) {
                        if ( returnTable[info][0].charterType == Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id) ) {
                            // Weapons are de-duplicated by name. When two keys have first entries
                            // with the same name, only the one the dictionary yields first becomes
                            // a slot.
                            bool isDuplicate = false;
                            for ( int i = 0; i < weaponTableList.Count; i++ ) {
                                if ( weaponTableList[i].name == returnTable[info][0].name ) {
                                    isDuplicate = true;
                                    break;
                                }
                            }
                            if( isDuplicate == false ) {
                                weaponTableList.Add( returnTable[info][0] );
                            } else {
                                isDuplicate = false;
                                for ( int j = 0; j < weaponTableList.Count; j++ ) {
                                    if ( weaponTableList[j].name == returnTable[info][0].name ) {
                                        isDuplicate = true;
                                        break;
                                    }
                                }
                                if ( isDuplicate == false ) {
                                    weaponTableList.Add(returnTable[info][0]);
                                }
                            }
                        }
                    }
                }

                // One prefab slot is loaded under the grid for each kept weapon, in list order.
                for ( int i = 0; i < weaponTableList.Count; i++ ) {
                    GameObject o = UnitySingleton<ResourceManager>.instance.LoadPrefap(createEquipmentItemPath, itemGrid.gameObject, Vector3.zero, Vector3.zero);
                    o.name = itemNumber.ToString();itemNumber++;
                    itemList.Add( o );
                    // A format string with one placeholder that is filled with makeLevel; for
                    // example, makeLevel 5 puts 5 into {0}.
                    string popupShowdamageInfo = UnitySingleton<DataManager>.instance.GetText( (int)TEXT_LOBBY.SHOW_DAMAGE );
                    // The display name comes from the weapon info at index 0 through its text4
                    // key. The sprite names are built as grade_N and star_N from the table values.
                    itemList[i].GetComponent<CreateEquipmentItem>().SetItem( InventoryType.WEAPON, weaponTableList[i].id, number++,
                        weaponTableList[i].iconName,
                        string.Format( "grade_{0}", weaponTableList[i].grade ),
                        string.Format( "star_{0}", weaponTableList[i].gradeStar ), 
                        string.Format("{0}", weaponTableList[i].makeLevel),
                        string.Format("Lv {0}", weaponTableList[i].level),
                        UnitySingleton<DataManager>.instance.GetWeapontxtInfo(UnitySingleton<DataManager>.instance.GetWeaponInfo(weaponTableList[i].id, 0).text4).nameText, 
                        string.Format(popupShowdamageInfo, weaponTableList[i].makeLevel));
                }
                break;

            // ARMOR
            case InventoryType.ARMOR:
                Dictionary<int, List<TableArmor>> returnArmorTable = UnitySingleton<DataManager>.instance.GetArmorTable();
                foreach (var info in returnArmorTable.Keys)
                {
                    // Skips one fixed key; armor is not filtered by character.
                    if (info != 5000000)
                    {
                        // Uses the same name-based de-duplication as weapons, keeping the first
                        // entry seen for each name.
                        bool isDuplicate = false;
                        for (int i = 0; i < armorTableList.Count; i++)
                        {
                            if (armorTableList[i].name == returnArmorTable[info][0].name)
                            {
                                isDuplicate = true;
                            }
                        }
                        if (isDuplicate == false)
                        {
                            armorTableList.Add(returnArmorTable[info][0]);
                        }
                    }
                }
                for (int i = 0; i < armorTableList.Count; i++)
                {
                    if (armorTableList[i].id != 5000000)
                    {
                        GameObject o = UnitySingleton<ResourceManager>.instance.LoadPrefap(createEquipmentItemPath, itemGrid.gameObject, Vector3.zero, Vector3.zero);
                        

                        o.name = itemNumber.ToString(); itemNumber++;
                        itemList.Add(o);
                        string popupShowdamageInfo = UnitySingleton<DataManager>.instance.GetText((int)TEXT_LOBBY.SHOW_DAMAGE);
                        // The armor name uses the text5 key of its info entry instead of text4.
                        itemList[i].GetComponent<CreateEquipmentItem>().SetItem( InventoryType.ARMOR, armorTableList[i].id, number++,
                            armorTableList[i].iconName,
                            string.Format("grade_{0}", armorTableList[i].grade),
                            string.Format("star_{0}", armorTableList[i].gradeStar),
                            string.Format("{0}", armorTableList[i].makeLevel),
                            string.Format("Lv {0}", armorTableList[i].level),
                            UnitySingleton<DataManager>.instance.GetArmorTxtInfo(UnitySingleton<DataManager>.instance.GetArmorInfo( armorTableList[i].id, 0).text5).nameText,
                            string.Format(popupShowdamageInfo, armorTableList[i].makeLevel) );
                    }
                }
                break;
            default:
                break;
        }
        // Asks the NGUI grid to lay out its children again so the new slots are positioned.
        itemGrid.repositionNow = true;
    }

    /// <summary>
    /// 장비 셀랙터 활성화
    /// </summary>
    void CreateEquipmentSelectorActivate(Transform activeSelector) {
        // Shows the selector that matches activeSelector and colors its label white. Every other
        // selector is hidden and its label turned light yellow.
        for ( int i = 0; i < createEquipmentSelectList.Count; i++ ) {
            if ( createEquipmentSelectList[i] == activeSelector ) {
                createEquipmentSelectList[i].gameObject.SetActive(true);
                createEquipmentLabelList[i].color = Color.white;
            } else {
                createEquipmentSelectList[i].gameObject.SetActive( false );
                createEquipmentLabelList[i].color = CustomColor.NguiLightYellow;
            }
        }
    }
}

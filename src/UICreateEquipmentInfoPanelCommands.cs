using System;using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아이템 정보창 활성화//
/// </summary>
public class SetEquipmentItemInfo : Command {
    UICreateEquipmentInfoPanel equipItemInfoPanel;

    public SetEquipmentItemInfo(UICreateEquipmentInfoPanel panelEquipItemInfo) {
        if(panelEquipItemInfo != null) {
            equipItemInfoPanel = panelEquipItemInfo;
        }
    }

    public override bool Excute(params object[] args) {
        // args[0] is an InventoryType name string; args 1 and 2 must be boxed ints and 3 to 8
        // strings, or the casts throw.
        LANVAREX.InventoryType InvenType = UtilManager.StringToEnum<LANVAREX.InventoryType>(((string)args[0]));
        equipItemInfoPanel.SetItem(
            InvenType,  //인벤 타입. 무기냐 방어구냐 재료냐.
            (int)args[1],   //강소 레벨
            (int)args[2],  //강화 퍼센트
            (string)args[3],   //아이콘 이름
            (string)args[4],   //아이템 등급
            (string)args[5],   //별표 갯수
            (string)args[6],   //아이템 레벨
            (string)args[7], //아이템 이름
            (string)args[8]); //아이템 설명

        return base.Excute(args);
    }

    public override bool Excute(object arg) {
        // The single-argument form only records which item is selected and changes nothing shown.
        equipItemInfoPanel.SetSelectedItemID((int)arg);
        return base.Excute(arg);
    }
}

/// <summary>
/// 하단 버튼의 문구 설정
/// </summary>
public class SetEquipmentItemState : Command {
    UICreateEquipmentInfoPanel equipItemInfoPanel;

    public SetEquipmentItemState(UICreateEquipmentInfoPanel panelEquipItemInfo) {
        if(panelEquipItemInfo != null) {
            equipItemInfoPanel = panelEquipItemInfo;
        }
    }
    public override bool Excute(object arg) {
        // The string must match an ItemStateType member name, since the slot sends names made by
        // EnumToString.
        UICreateEquipmentInfoPanel.ItemStateType itemState = UtilManager.StringToEnum<UICreateEquipmentInfoPanel.ItemStateType>((string)arg);
        equipItemInfoPanel.SetItemState(itemState); //버튼 상태 설정 함수 호출.
        return base.Excute(arg);
    }
}

//장비 상세정보 확인 버튼 -> 실드 버튼 영역에 나머지 재료 정보 팝업
public class EquipmentItemDetailButton : Command {
    UICreateEquipmentInfoPanel equipItemInfoPanel;

    public EquipmentItemDetailButton(UICreateEquipmentInfoPanel panelEquipItemInfo) {
        if(panelEquipItemInfo != null) {
            equipItemInfoPanel = panelEquipItemInfo;
        }
    }

    public override bool Excute(object arg) {
        bool isOpen = (bool)arg;
        // Guards against a null panel from the constructor, so the command does nothing rather
        // than throwing.
        if(equipItemInfoPanel != null) {
            equipItemInfoPanel.SetDetailButtonActivate(isOpen);
        }

        return base.Excute(arg);
    }
}

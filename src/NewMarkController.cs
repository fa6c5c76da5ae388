/*
 * Tracks "New" badges on lobby buttons through keys kept in CustomPlayerPrefs. Each inventory item
 * gets three keys built from its inven_idx, and the open and close passes walk the current
 * inventory list from NetworkTableHelper. Opening decides the aggregate InventoryNew flag; closing
 * marks flagged items as seen or deletes their keys. NewMark shows or hides a button's "New" child
 * through the panels cached in LobbyController, so those panels must have registered first. Skill
 * badges use a separate pair of keys per character and level.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewMarkController : UnitySingleton<NewMarkController>
{
    /// <summary>
    /// Each value selects the button whose "New" child NewMark toggles.
    /// </summary>
    public enum NewMarkType
    {
        INVENTORY,
        QUEST,
        POSTBOX
    }

    /// <summary>
    /// 인벤토리 패널 NewMark 관련
    /// </summary>
    public struct NewMarkInventoryInfo
    {
        /// <summary>
        /// InventoryNew is the single aggregate flag. The other templates take an item's inven_idx
        /// as {0}, so item 15 uses InventoryItem_15, InventoryItemNewMark_15 and
        /// InventoryItemNewMarkConfirm_15. In the passes below, NewMark holds 1 while the item is
        /// flagged new, and Confirm holds 1 once it has been seen.
        /// </summary>
        public static readonly string InventoryNew = "inventoryNew";
        public static readonly string InventoryItemNewMarkConfirm = "InventoryItemNewMarkConfirm_{0}";
        public static readonly string InventoryItemNewMark = "InventoryItemNewMark_{0}";
        public static readonly string InventoryItem = "InventoryItem_{0}";
    }

    /// <summary>
    /// 스킬 패널 NewMark 관련
    /// </summary>
    public struct NewMarkSkillInfo
    {
        /// <summary>
        /// {0} is the character ID and {1} the character level, in that order.
        /// </summary>
        public static readonly string SkillSealOffKey = "Skill_{0}_{1}";
        public static readonly string SkillSealOffConfirmKey = "SkillConfirm_{0}_{1}";
    }

    protected override void AwakeInit()
    {
        base.AwakeInit();
    }

    // Use this for initialization
    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// NewMarkKey에 대한 활성 비활성 설정
    /// </summary>
    /// <param name="newMarkKey"></param>
    /// <param name="netMarkActivate"></param>
    public void SetNewMarkKey(string newMarkKey, bool netMarkActivate)
    {
        // Only these three keys are written, each as a bool. Any other key is ignored without
        // notice.
        if (newMarkKey == NewMarkInventoryInfo.InventoryNew)
        {
            CustomPlayerPrefs.SetBool(newMarkKey, netMarkActivate);
        }
        else if (newMarkKey == LANVAREX.DataKey.QuestNew)
        {
            CustomPlayerPrefs.SetBool(newMarkKey, netMarkActivate);
        }
        else if (newMarkKey == LANVAREX.DataKey.MsgNew)
        {
            CustomPlayerPrefs.SetBool(newMarkKey, netMarkActivate);
        }
    }

    /// <summary>
    /// 특정 버튼의 NewMark 활성 비활성 설정
    /// </summary>
    /// <param name="markType"></param>
    /// <param name="isActivate"></param>
    public void NewMark(NewMarkType markType, bool isActivate)
    {
        switch (markType)
        {
            case NewMarkType.INVENTORY:
                // 인벤토리에 New Mark Display
                Singleton<LobbyController>.instance.GETLobbyPanel.inventoryButton.transform.FindChild("New").gameObject.SetActive(isActivate);
                break;
            case NewMarkType.POSTBOX:
                // The postbox badge sits on the goods panel, so this case needs the goods panel
                // cached rather than the lobby panel.
                Singleton<LobbyController>.instance.GETGoodsPanel.messageButton.transform.FindChild("New").gameObject.SetActive(isActivate);
                break;
            case NewMarkType.QUEST:
                Singleton<LobbyController>.instance.GETLobbyPanel.qeustButton.transform.FindChild("New").gameObject.SetActive(isActivate);
                break;
        }
    }

    /// <summary>
    /// 인벤토리 오픈시 NewMark 체크 될수 있게 한다
    /// </summary>
    public void OpenInventoryPanelNewMark()
    {
        bool isNewMarking = false;
        List<NetworkPacketProtocol.CUserInvenList> UserInvenItemList = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems();
        for (int index = 0; index < UserInvenItemList.Count; index++)
        {
            // Only items flagged new (NewMark 1) and not yet confirmed (Confirm 0) are considered
            // here.
            if (CustomPlayerPrefs.GetIntData(string.Format(NewMarkInventoryInfo.InventoryItemNewMarkConfirm, UserInvenItemList[index].inven_idx)) == 0
                && CustomPlayerPrefs.GetIntData(string.Format(NewMarkInventoryInfo.InventoryItemNewMark, UserInvenItemList[index].inven_idx)) == 1)
            {
                // An item whose InventoryItem bool is set turns the aggregate flag on and records
                // that one was found.
                if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkInventoryInfo.InventoryItem, UserInvenItemList[index].inven_idx)))
                {
                    CustomPlayerPrefs.SetBool(NewMarkInventoryInfo.InventoryNew, true);
                    isNewMarking = true;
                }
                else
                {
                    // Otherwise the item's three keys are removed, but only when its InventoryItem
                    // key exists.
                    if (CustomPlayerPrefs.FindContainsKey(2, string.Format(NewMarkInventoryInfo.InventoryItem, UserInvenItemList[index].inven_idx)))
                    {
                        CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkInventoryInfo.InventoryItem, UserInvenItemList[index].inven_idx));
                        CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkInventoryInfo.InventoryItemNewMark, UserInvenItemList[index].inven_idx));
                        CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkInventoryInfo.InventoryItemNewMarkConfirm, UserInvenItemList[index].inven_idx));
                    }
                    // InventoryNew is written for every matching item, so the value left at the
                    // end is the last one written in list order.
                    CustomPlayerPrefs.SetBool(NewMarkInventoryInfo.InventoryNew, false);
                }
            }
        }

        if (!isNewMarking)
        {
            // When no item turned the flag on, it is forced false. This also covers an empty
            // inventory list.
            CustomPlayerPrefs.SetBool(NewMarkInventoryInfo.InventoryNew, false);
        }
    }

    /// <summary>
    /// 인벤토리 종료시 NewMark 체크 될수 없게 한다
    /// </summary>
    public void CloseInventoryPanelNewMark()
    {
        List<NetworkPacketProtocol.CUserInvenList> UserInvenItemList = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems();
        for (int index = 0; index < UserInvenItemList.Count; index++)
        {
            if (CustomPlayerPrefs.GetIntData(string.Format(NewMarkInventoryInfo.InventoryItemNewMarkConfirm, UserInvenItemList[index].inven_idx)) == 0
                && CustomPlayerPrefs.GetIntData(string.Format(NewMarkInventoryInfo.InventoryItemNewMark, UserInvenItemList[index].inven_idx)) == 1)
            {
                // Items flagged new whose bool is set are marked seen, with Confirm 1 and NewMark
                // 0, so the filter above skips them on the next pass.
                if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkInventoryInfo.InventoryItem, UserInvenItemList[index].inven_idx)))
                {
                    CustomPlayerPrefs.SetIntData(string.Format(NewMarkInventoryInfo.InventoryItemNewMarkConfirm, UserInvenItemList[index].inven_idx), 1);
                    CustomPlayerPrefs.SetIntData(string.Format(NewMarkInventoryInfo.InventoryItemNewMark, UserInvenItemList[index].inven_idx), 0);
                }
                else
                {
                    // Other matching items have their three keys deleted when the InventoryItem
                    // key exists.
                    if (CustomPlayerPrefs.FindContainsKey(2, string.Format(NewMarkInventoryInfo.InventoryItem, UserInvenItemList[index].inven_idx)))
                    {
                        CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkInventoryInfo.InventoryItem, UserInvenItemList[index].inven_idx));
                        CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkInventoryInfo.InventoryItemNewMarkConfirm, UserInvenItemList[index].inven_idx));
                        CustomPlayerPrefs.DeleteRegistKey(string.Format(NewMarkInventoryInfo.InventoryItemNewMark, UserInvenItemList[index].inven_idx));
                    }
                }
            }
        }

        // After closing, the aggregate flag is always off, whatever the loop found.
        CustomPlayerPrefs.SetBool(NewMarkInventoryInfo.InventoryNew, false);
    }

    /// <summary>
    /// 스킬 패널 종료시 NewMark 체크 될수 없게 한다
    /// </summary>
    public void CloseSkillPanelNewMark(string characterID, int characterLevel)
    {
        // Skill_1_1 : 보라 1 스킬 NewMark 관련 최초 무조건 체크 안되게
        string confirmKey = string.Format(NewMarkSkillInfo.SkillSealOffKey, characterID, characterLevel);
        // Both keys are set true on every call, so repeated calls change nothing further.
        CustomPlayerPrefs.SetBool(confirmKey, true);

        // SkillConfirm_1_1 : 보라 1 스킬 NewMark 관련 체크 비활성
        string confirmByTouchKey = string.Format(NewMarkSkillInfo.SkillSealOffConfirmKey, characterID, characterLevel);
        CustomPlayerPrefs.SetBool(confirmByTouchKey, true);
    }

    /// <summary>
    ///  Controller가 제거 될때 호출됨
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

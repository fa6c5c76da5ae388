/*
 * Shows a half-month attendance board: the title covers days 1 to 15 or 16 to month end, each
 * reward slot gets an icon and amount from the server's reward table, and check marks cover the
 * days already attended. When the server reports that today's attendance was just granted, today's
 * slot is left unchecked and, two seconds later, a coroutine fills its check mark in frame by
 * frame, while the popup cannot be closed. Check-mark objects are built once per panel and reused
 * on every enable.
 */
using LANVAREX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAttendancePanel : UIPanelBase
{

    public GameObject[] attendanceRewardItems;
    public GameObject attendanceRewardCheck;
    /// <summary>
    /// Slot index of today's reward, written by OnEnable only when today's check has to be
    /// animated, and read by CheckEventLogic.
    /// </summary>
    int toDayIndex = 0;
    /// <summary>
    /// True from scheduling the check animation until it ends; PopupClose ignores close requests
    /// while it is set.
    /// </summary>
    bool isCheckeEventPlaying = false;

    public UILabel titleLabel;
    public UILabel tipLabel;

    /// <summary>
    /// One check-mark object per reward slot, in the same order as attendanceRewardItems.
    /// </summary>
    List<GameObject> itemCheckList = new List<GameObject>();

    public struct AttendanceRewardInfo
    {
        public string rewardIconName;
        public string rewardAmount;
    }

    protected override void PopupClose(GameObject go)
    {
        if (!isCheckeEventPlaying)
        {
            base.PopupClose(go);
        }
    }

    void OnEnable()
    {
        System.DateTime currentTime = System.DateTime.Today;

        if (currentTime.Day > 15)
        {
            // Moving to the first of this month, one month ahead and then back one day lands on the
            // last day of this month. For example, Jan 20 becomes Jan 1, Feb 1, then Jan 31.
            System.DateTime endDate = currentTime.AddDays(1 - currentTime.Day).AddMonths(1).AddDays(-1);

            // Format arguments are the month, the first day and the last day of the current half;
            // e.g. on Jan 20 they are 1, 16 and 31.
            titleLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001323), currentTime.Month, 16, endDate.Day);
        }
        else
        {
            titleLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001323), currentTime.Month, 1, 15);
        }
        UnitySingleton<DataManager>.instance.SetText(tipLabel, 13001324);

        // Reset here because disabling the panel mid-animation stops the coroutine before it can
        // clear the flag.
        isCheckeEventPlaying = false;
        NetworkPacketProtocol.CAttendanceReward[] attendanceRewardData = UnitySingleton<NetworkTableHelper>.instance.GetAttendanceReward();
        // Server's attended-day count, 1-based, so slot toDayIndex - 1 is today's.
        int toDayIndex = System.Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetAttendanceRewardDayConfirm());
        string todayAttendanceCheck = UnitySingleton<NetworkTableHelper>.instance.GetAttendanceRewardConfirm();

        GameObject go = null;

        // Only the first enable builds the check marks, one cloned from attendanceRewardCheck
        // under each reward item; later enables reuse them.
        if (itemCheckList.Count <= 0)
        {
            itemCheckList.Clear();
            for (int i = 0; i < attendanceRewardItems.Length; i++)
            {
                go = UnitySingleton<ResourceManager>.instance.LoadPrefap(attendanceRewardCheck, attendanceRewardItems[i], default(Vector3), default(Vector3));

                go.transform.localPosition = Vector3.zero;
                go.SetActive(true);
                itemCheckList.Add(go);
            }
            itemCheckList[itemCheckList.Count - 1].SetActive(false);
        }

        // Every check starts hidden, and the loop below turns on just the ones that apply.
        for (int i = 0; i < itemCheckList.Count; i++)
        {
            itemCheckList[i].SetActive(false);
        }

        // Example: toDayIndex 3 with today's check "1" shows checks on slots 0 and 1 and saves
        // slot 2 for the animation; with any other value slot 2 is checked at once.
        for (int i = 0; i < attendanceRewardItems.Length; i++)
        {
            // An exception in one slot is swallowed, so the remaining slots are still set up.
            try
            {
                if (i < toDayIndex - 1)
                {
                    itemCheckList[i].SetActive(true);
                }
                else if (i == toDayIndex - 1)
                {
                    if (todayAttendanceCheck == "1")
                    {
                        this.toDayIndex = toDayIndex - 1;
                    }
                    else
                    {
                        itemCheckList[i].SetActive(true);
                    }
                }

                if (attendanceRewardData[i] != null)
                {
                    attendanceRewardItems[i].GetComponent<UISprite>().spriteName = GetAttendanceInfo(i, attendanceRewardData[i].inven_type).rewardIconName;

                    // The last slot's sprite keeps its set size; every other slot is resized to
                    // its sprite's pixel size.
                    if (i < attendanceRewardItems.Length - 1)
                    {
                        attendanceRewardItems[i].GetComponent<UISprite>().MakePixelPerfect();
                    }


                    attendanceRewardItems[i].GetComponent<UISprite>().gameObject.SetActive(false);
                    attendanceRewardItems[i].GetComponent<UISprite>().gameObject.SetActive(true);

                    attendanceRewardItems[i].transform.FindChild("Amount").GetComponent<UILabel>().text = GetAttendanceInfo(i, attendanceRewardData[i].inven_type).rewardAmount;

                }
            }
            catch
            {

            }
        }

        // "1" means today's reward was just granted, so the check animation is scheduled and
        // closing is blocked until it finishes.
        if (todayAttendanceCheck == "1")
        {
            CustomPlayerPrefs.SetBool(DataKey.firstAttendance, true);
            CustomPlayerPrefs.SetBool(DataKey.MsgNew, true);
            isCheckeEventPlaying = true;

            // Cancelling a pending call first keeps a quick re-enable from scheduling the
            // animation twice.
            if (IsInvoking("StartTodayCheckEvent"))
                CancelInvoke("StartTodayCheckEvent");

            Invoke("StartTodayCheckEvent", 2f);
            UnitySingleton<NetworkTableHelper>.instance.SetDayPrize("0");
        }
    }

    void OnDisable()
    {
        CancelInvoke("StartTodayCheckEvent");
        // Stopping by name works because StartTodayCheckEvent starts the coroutine by name.
        StopCoroutine("CheckEventLogic");
    }

    void StartTodayCheckEvent()
    {
        StartCoroutine("CheckEventLogic");
    }

    IEnumerator CheckEventLogic()
    {

        // If today's index has no matching check mark, nothing animates and closing is allowed
        // again.
        if (toDayIndex >= itemCheckList.Count)
        {
            isCheckeEventPlaying = false;
            yield break;
        }

        GameObject attendanceGo = itemCheckList[toDayIndex];

        if (attendanceGo)
        {
            attendanceGo.transform.localPosition = Vector3.zero;
            UISprite attendanceSprite = attendanceGo.GetComponent<UISprite>();

            if (attendanceSprite)
            {
                attendanceSprite.fillAmount = 0;
                attendanceGo.SetActive(true);

                // Fill grows by 0.05 each frame, so a full check takes about 20 frames.
                while (attendanceSprite.fillAmount < 1)
                {
                    attendanceSprite.fillAmount += 0.05f;
                    yield return null;
                }
            }
            else
            {
                isCheckeEventPlaying = false;
                yield break;
            }
        }
        else
        {
            isCheckeEventPlaying = false;
            yield break;
        }
        isCheckeEventPlaying = false;

        yield break;
    }

    /// <summary>
    /// Looks the reward up again by index; rewardIconName stays null for types not listed below,
    /// and the whole struct stays empty when the entry is null.
    /// </summary>
    public AttendanceRewardInfo GetAttendanceInfo(int index, string invenType)
    {
        AttendanceRewardInfo info = new AttendanceRewardInfo();
        NetworkPacketProtocol.CAttendanceReward attendanceRewardData = UnitySingleton<NetworkTableHelper>.instance.GetAttendanceReward()[index];

        if (attendanceRewardData != null)
        {
            info.rewardAmount = attendanceRewardData.amount;


            // invenType is parsed into InventoryType; weapon, armor, card and stuff rewards take
            // their icon from the item table entry for the reward's prize, and the other listed
            // types use fixed sprite names.
            InventoryType type = UtilManager.StringToEnum<InventoryType>(invenType);

            switch (type)
            {
                case InventoryType.MONEY:
                    info.rewardIconName = "Money";
                    break;
                case InventoryType.CASH:
                    info.rewardIconName = "Jewel";
                    break;
                case InventoryType.MANDOO:
                    info.rewardIconName = "Mandoo";
                    break;
                case InventoryType.UP_STONE:
                    info.rewardIconName = "icon_upgradestone";
                    break;
                case InventoryType.B_STUFF_TICKET:
                    info.rewardIconName = "A_Ticket_N";
                    break;
                case InventoryType.S_STUFF_TICKET:
                    info.rewardIconName = "A_Ticket_S";
                    break;
                case InventoryType.B_CARD_TICKET:
                    info.rewardIconName = "C_Ticket_N";
                    break;
                case InventoryType.S_CARD_TICKET:
                    info.rewardIconName = "C_Ticket_S";
                    break;
                case InventoryType.WEAPON:
                    info.rewardIconName = UnitySingleton<DataManager>.instance.GetWeaponInfo(attendanceRewardData.prize, "1").iconName;
                    break;
                case InventoryType.ARMOR:
                    info.rewardIconName = UnitySingleton<DataManager>.instance.GetArmorInfo(attendanceRewardData.prize, "1").iconName;
                    break;
                case InventoryType.CARD:
                    info.rewardIconName = UnitySingleton<DataManager>.instance.GetSkillCardInfo(attendanceRewardData.prize, "1").iconName;
                    break;
                case InventoryType.STUFF:
                    info.rewardIconName = UnitySingleton<DataManager>.instance.GetStuffInfo(attendanceRewardData.prize).iconName;
                    break;
            }
        }
        return info;
    }

    public override void Awake_Init()
    {
        base.Awake_Init();

    }

    public override void Init()
    {
        base.Init();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

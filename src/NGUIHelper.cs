/*
 * Stateless helpers for NGUI screens: number formatting, restarting tweens with new endpoints,
 * digit sprites, click-listener wiring, spring-scrolled panels, equipment and reward slot display,
 * and time arithmetic. Every tween setter fills in from and to, then calls ResetUITween to rewind
 * and play forward. Shake and count-up effects attach NGUIShakeObject or NGUINumberPlus to the
 * target when it lacks one, and that component finishes and removes itself. Slot helpers combine
 * network inventory records with local table rows, then write sprite names, colours and text into
 * the widgets passed in.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

public class NGUIHelper : Singleton<NGUIHelper> 
{
    /// <summary>
    /// Values under 1000 skip the "0,0" pattern, which would pad 5 to "05". 1234567 becomes
    /// "1,234,567" with the current culture's group separator. Negative values also take the plain
    /// branch.
    /// </summary>
    public static string		ReturnNumberAddComma(int iNumber) { return string.Format(iNumber < 1000 ? "{0}" : "{0:0,0}", iNumber); }
    /// <summary>
    /// Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric text.
    /// </summary>
    public static string		ReturnNumberAddComma(string iNumberStr) { int iNumber = System.Convert.ToInt32(iNumberStr); return string.Format(iNumber < 1000 ? "{0}" : "{0:0,0}", iNumber); }

    /// <summary>
    /// Random.Range's integer upper bound is exclusive, so the index stays within 0 to Count - 1.
    /// </summary>
    public static T RandomListObject<T>(List<T> list)
    {
        if (null == list || list.Count == 0)
            return default(T);

        int count = list.Count;
        return list[UnityEngine.Random.Range(0, count)];
    }

    /// <summary>
    /// Only forward plays with isReset rewind, so a reverse play continues from the tweener's
    /// current state. A duration of 0 keeps the existing duration. isFinishedClear removes any
    /// onFinished listeners registered before this call.
    /// </summary>
    public static void ResetUITween(UITweener tweener, bool forward = true, bool isFinishedClear = false, float duration = 0, bool isReset = true)
    {
        if (null == tweener)
            return;

        if (forward && isReset)
            tweener.ResetToBeginning();

        if (duration != 0)
            tweener.duration = duration;

        tweener.Play(forward);
        if (isFinishedClear)
            tweener.onFinished.Clear();
    }

    /// <summary>
    /// A setTime of 0 keeps the tween's configured duration. The other Set* helpers below follow
    /// the same pattern.
    /// </summary>
    public static void SetTweenColor(TweenColor tweenColor, Color beginColor, Color endColor, float setTime = 0)
    {
        if (null == tweenColor)
            return;

        tweenColor.from = beginColor;
        tweenColor.to = endColor;
        ResetUITween(tweenColor, true, false, setTime);
    }

    public static void SetTweenAlpha(TweenAlpha tweenAlpha, float begin, float end, float setTime)
    {
        if (null == tweenAlpha)
            return;

        tweenAlpha.from = begin;
        tweenAlpha.to = end;
        ResetUITween(tweenAlpha, true, false, setTime);
    }

    public static void SetTweenPosition(TweenPosition tweenPosition, Vector3 beginPos, Vector3 endPos, float setTime = 0)
    {
        if (null == tweenPosition)
            return;

        tweenPosition.from = beginPos;
        tweenPosition.to = endPos;
        ResetUITween(tweenPosition, true, false, setTime);
    }

    public static void SetTweenScale(TweenScale tweenScale, Vector3 beginScale, Vector3 endScale, float setTime = 0)
    {
        if (null == tweenScale)
            return;

        tweenScale.from = beginScale;
        tweenScale.to = endScale;
        ResetUITween(tweenScale, true, false, setTime);
    }

    /// <summary>
    /// Angles go on the Z axis only, so 90 becomes the Euler rotation (0, 0, 90), a turn in the UI
    /// plane.
    /// </summary>
    public static void SetTweenRotate(TweenRotation tweenRotation, float beginAngle, float endAngle, float setTime = 0)
    {
        if (null == tweenRotation)
            return;

        tweenRotation.from = Vector3.forward * beginAngle;
        tweenRotation.to = Vector3.forward * endAngle;
        ResetUITween(tweenRotation, true, false, setTime);
    }

    /// <summary>
    /// Scans the whole array without stopping, so with duplicate names the last match wins, and it
    /// returns null when none match. When T is UIToggle, every non-matching entry carrying a
    /// UIImageButton is re-enabled as a side effect.
    /// </summary>
    public static T FindButton<T>(T[] Buttons, string name) where T : Component
    {
        int count = Buttons.Length;

        T findButton = (T)(System.Object)null;

        for (int i = 0; i < count; i++)
        {
            if (0 == Buttons[i].name.CompareTo(name))
                findButton = Buttons[i];
            else if (typeof(T) == typeof(UIToggle))
            {
                UIImageButton imageButton = Buttons[i].GetComponent<UIImageButton>();
                if (imageButton)
                    imageButton.isEnabled = true;
            }
        }

        return findButton;
    }

    /// <summary>
    /// Appends without clearing the list. A component on parent itself is included, and inactive
    /// children are skipped.
    /// </summary>
    public static void TransToTypeList<T>(Transform parent, List<T> list) where T : Component
    {
        T[] allObjectTypes = parent.gameObject.GetComponentsInChildren<T>();

        int count = allObjectTypes.Length;
        for (int i = 0; i < count; i++)
            list.Add(allObjectTypes[i]);
    }

    /// <summary>
    /// list[0] takes the ones digit. For 305 with four sprites and baseString "n", the names are
    /// n5, n0, n3, n-1. Once the value runs out, later slots get -1, except slot 0, so zero still
    /// shows as n0. Digits beyond the list length are dropped: 12345 in three sprites shows 345.
    /// </summary>
    public static void SpriteToNumber(List<UISprite> list, int number, string baseString = "")
    {
        int count = list.Count;
        int remainingNumber = number;

        for (int i = 0; i < count; i++)
        {
            if (0 == remainingNumber)
                list[i].spriteName = string.Format("{0}{1}", baseString, i == 0 ? 0 : -1);
            else
            {
                int remainder = remainingNumber % 10;
                remainingNumber /= 10;

                list[i].spriteName = string.Format("{0}{1}", baseString, remainder);
            }
        }
    }

    /// <summary>
    /// Reward IDs below 7400001 show the stuff row's value. Others show questAmount from the quest
    /// entry keyed by id, which throws KeyNotFoundException if that entry is absent.
    /// </summary>
    public static void GetRewardItemIcon(int rewardID, int id, ref UISprite rewardIcon, ref UILabel rewardText)
    {
        DataManager dataManager = DataManager.instance;
        TableStuff stuffInfo = dataManager.GetStuffInfo(rewardID);
        Dictionary<int, QuestInfo> questInfo = dataManager.GETQuestTable;

        rewardIcon.spriteName = stuffInfo.iconName;
        rewardIcon.gameObject.SetActive(true);


        if (rewardID < 7400001)
            rewardText.text = stuffInfo.value.ToString();
        else
            rewardText.text = questInfo[id].questAmount.ToString();

        rewardText.gameObject.SetActive(true);

    }

    /// <summary>
    /// A newly added listener gets action as its onClick. When a listener already exists, its
    /// onClick is left alone, and isActionUse invokes action once right away with go.
    /// </summary>
    public void UIEventListenerConfirm(GameObject go, UIEventListener.VoidDelegate action, bool isActionUse = false)
    {
        if (go.GetComponent<UIEventListener>())
        {
            if (isActionUse)
            {
                if (action != null)
                {
                    action(go);
                    action = null;
                }
            }
        }
        else
        {
            go.AddComponent<UIEventListener>().onClick = action;
        }
    }

    /// <summary>
    /// Assigns rather than adds, so any earlier onClick delegates are dropped.
    /// </summary>
    public void UIEventListenerChange(GameObject go, UIEventListener.VoidDelegate action)
    {
        UIEventListener temp = go.GetComponent<UIEventListener>();
        if (temp)
        {
            temp.onClick = null;
            temp.onClick = action;
        }
        else
        {
            temp = go.AddComponent<UIEventListener>();
            if (temp)
            {
                temp.onClick = null;
                temp.onClick = action;
            }
        }
    }

    /// <summary>
    /// Mapping the parent's world position through its own worldToLocalMatrix gives (0, 0, 0), and
    /// for inventory a non-zero setPos is added to that. The panel then springs at strength 8 to
    /// the negated value, so setPos (0, 100, 0) targets (0, -100, 0).
    /// </summary>
    public static void SetTableReposition(bool isInventory, GameObject itemGrid, Vector3 setPos = new Vector3())
    {
        if (null != itemGrid && null != itemGrid.transform.parent)
        {
            Vector3 localPosition = itemGrid.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(itemGrid.transform.parent.position);
            if (isInventory)
            {
                if (setPos != new Vector3())
                    localPosition += setPos;
            }
            SpringPanel.Begin(itemGrid.transform.parent.gameObject, -localPosition, 8.0f);
        }
    }

    /// <summary>
    /// localposition is used as given, not negated as in the overload above. The finished callback
    /// overwrites the spring's onFinished.
    /// </summary>
    public static void SetTableReposition(GameObject itemGrid, Vector3 localposition, float strength = 8.0f, System.Action finished = null)
    {
        if (null != itemGrid && null != itemGrid.transform.parent) 
        {
            SpringPanel springPanel = SpringPanel.Begin(itemGrid.transform.parent.gameObject, localposition, strength);
            if (springPanel && finished != null) {
                springPanel.onFinished = ()=>{
                    finished();
                };
            }
        }
    }

    /// <summary>
    /// With isLoop set, the shake ends only through NGUIShakeObject.ShakeStop.
    /// </summary>
    public void Shake(CameraShakeType cameraShakeType, Transform target, System.Action callBack = null, bool isLoop = false)
    {
        if (null != target)
        {
            NGUIShakeObject shakeObject = target.GetComponent<NGUIShakeObject>();
            if (shakeObject)
                shakeObject.ShakeObject(cameraShakeType, isLoop, callBack);
            else
            {
                shakeObject = target.gameObject.AddComponent<NGUIShakeObject>();
                shakeObject.ShakeObject(cameraShakeType, isLoop, callBack);
            }
        }
    }

    /// <summary>
    /// isCustom selects the alternate Vertical table and is ignored for Roll.
    /// </summary>
    public void ShakeEnding(CameraShakeType cameraShakeType, Transform target, bool isCustom, System.Action callBack = null, bool isLoop = false)
    {
        if (null != target)
        {
            NGUIShakeObject shakeObject = target.GetComponent<NGUIShakeObject>();
            if (shakeObject)
                shakeObject.ShakeObject(cameraShakeType, isLoop, isCustom, callBack);
            else
            {
                shakeObject = target.gameObject.AddComponent<NGUIShakeObject>();
                shakeObject.ShakeObject(cameraShakeType, isLoop, isCustom, callBack);
            }
        }
    }

    /// <summary>
    /// The label comes from target itself. If a count is already running, StartNumberPlus returns
    /// early and this callBack is never called.
    /// </summary>
    public void NumberPlusEventStart(Transform target, int maxValue, System.Action callBack)
    {
        if (null != target)
        {
            NGUINumberPlus numberPlus = target.GetComponent<NGUINumberPlus>();
            if (numberPlus)
            {
                UILabel numberShowLabel = target.GetComponent<UILabel>();
                numberPlus.StartNumberPlus(ref numberShowLabel, maxValue, callBack);
            }
            else
            {
                numberPlus = target.gameObject.AddComponent<NGUINumberPlus>();
                UILabel numberShowLabel = target.GetComponent<UILabel>();
                numberPlus.StartNumberPlus(ref numberShowLabel, maxValue, callBack);
            }
        }
    }

    /// <summary>
    /// Jumps the label to the target value, fires the pending callback and removes the component.
    /// </summary>
    public void NumberPlusEventStop(Transform target)
    {
        if (null != target)
        {
            NGUINumberPlus numberPlus = target.GetComponent<NGUINumberPlus>();
            if (numberPlus)
                numberPlus.NumberPlusEventStop();
        }
    }

    /// <summary>
    /// Item ID and level pick the local table row, whose grade and gradeStar become sprite names;
    /// for example, gradeStar 3 gives "star_3". Cards always read card_idx. An unhandled type
    /// leaves every name empty but still shows grade, star and level.
    /// </summary>
    public void EquipmentEquip(InventoryType type, ref UISprite itemIcon, ref UISprite itemGrade, ref UISprite itemGradeStar, ref UILabel itemLevel)
    {
        // Network Load.
        NetworkPacketProtocol.CUserCharList characterInfo = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID);

        string iconName = string.Empty, iconGrade = string.Empty, iconGradeStar = string.Empty;

        switch (type)
        {
            case InventoryType.WEAPON:
                {
                    NetworkPacketProtocol.CUserInvenList inventoryInfo = null;

                    // 튜토리얼을 하지 않은 상태이면 튜토리얼 진행시 사용할 인벤토리 아이템 정보를 가져오도록 한다. (로비씬)
                    if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
                        inventoryInfo = UnitySingleton<NetworkTableHelper>.instance.GetTutorialItem("10");
                    else
                        inventoryInfo = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(characterInfo.weapon_idx);

                    itemLevel.text = string.Format("Lv {0}", inventoryInfo.level);
                    int itemDataID = System.Convert.ToInt32(inventoryInfo.item_id);
                    int itemLevel1 = System.Convert.ToInt32(inventoryInfo.level);

                    // Local CSV Load with Network Data.
                    TableWeapon invenTable = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemDataID, itemLevel1);
                    iconName = invenTable.iconName;
                    iconGrade = invenTable.grade;
                    iconGradeStar = string.Format("star_{0}", invenTable.gradeStar);
                }
                break;

            case InventoryType.ARMOR:
                {
                    NetworkPacketProtocol.CUserInvenList inventoryInfo = null;

                    // 튜토리얼을 하지 않은 상태이면 튜토리얼 진행시 사용할 인벤토리 아이템 정보를 가져오도록 한다. (로비씬)
                    if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
                        inventoryInfo = UnitySingleton<NetworkTableHelper>.instance.GetTutorialItem("11");
                    else
                        inventoryInfo = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(characterInfo.armor_idx);

                    itemLevel.text = string.Format("Lv {0}", inventoryInfo.level);
                    int itemDataID = System.Convert.ToInt32(inventoryInfo.item_id);
                    int itemLevel1 = System.Convert.ToInt32(inventoryInfo.level);

                    // Local CSV Load with Network Data.
                    TableArmor invenTable = UnitySingleton<DataManager>.instance.GetArmorInfo(itemDataID, itemLevel1);
                    iconName = invenTable.iconName;
                    iconGrade = invenTable.grade;
                    iconGradeStar = string.Format("star_{0}", invenTable.gradeStar);
                }
                break;

            case InventoryType.CARD:
                {
                    NetworkPacketProtocol.CUserInvenList inventoryInfo = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(characterInfo.card_idx);
                    itemLevel.text = string.Format("Lv {0}", inventoryInfo.level);
                    int itemDataID = System.Convert.ToInt32(inventoryInfo.item_id);
                    int itemLevel1 = System.Convert.ToInt32(inventoryInfo.level);

                    // Local CSV Load with Network Data.
                    TableSkillCard invenTable = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemDataID, itemLevel1);
                    iconName = invenTable.iconName;
                    iconGrade = invenTable.grade;
                    iconGradeStar = string.Format("star_{0}", invenTable.gradeStar);
                }
                break;
        }

        itemIcon.spriteName = iconName;
        // White undoes the tint that EquipmentNoEquip puts on the empty-slot icon.
        itemIcon.color = Color.white;
        itemGrade.spriteName = string.Format("grade_{0}", iconGrade);
        itemGradeStar.spriteName = iconGradeStar;

        itemGrade.gameObject.SetActive(true);
        itemGradeStar.gameObject.SetActive(true);
        itemLevel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides grade, star and level, which are the pieces EquipmentEquip shows.
    /// </summary>
    public void EquipmentNoEquip(string iconName, ref UISprite itemIcon, ref UISprite itemGrade, ref UISprite itemGradeStar, ref UILabel itemLevel)
    {
        itemIcon.spriteName = iconName;
        itemIcon.color = CustomColor.NguiCharacterEquipingItem;

        itemGrade.gameObject.SetActive(false);
        itemGradeStar.gameObject.SetActive(false);
        itemLevel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks the stuff, weapon, armor and skill card tables in that order, from weapon onward at
    /// level 0. It takes the first row with a non-zero id, and no match yields an empty string.
    /// </summary>
    public string GetItemIconName(int itemID)
    {
        string iconName = string.Empty;

        if (DataManager.instance.GetStuffInfo(itemID).id != 0)
            iconName = DataManager.instance.GetStuffInfo(itemID).iconName;
        else if (DataManager.instance.GetWeaponInfo(itemID, 0).id != 0)
            iconName = DataManager.instance.GetWeaponInfo(itemID, 0).iconName;

        else if (DataManager.instance.GetArmorInfo(itemID, 0).id != 0)
            iconName = DataManager.instance.GetArmorInfo(itemID, 0).iconName;

        else if (DataManager.instance.GetSkillCardInfo(itemID, 0).id != 0)
            iconName = DataManager.instance.GetSkillCardInfo(itemID, 0).iconName;

        return iconName;
    }

    /// <summary>
    /// Codes outside the listed cases return an empty string.
    /// </summary>
    public string GetGoodsItemIconName(int itemType)
    {
        string sIconName = string.Empty;
        switch (itemType)
        {
            case 1: sIconName = "Money"; break;
            case 2: sIconName = "Jewel"; break;
            case 3: sIconName = "Mandoo"; break;
            case 4: sIconName = "icon_upgradestone"; break;
            case 5: sIconName = "A_Ticket_N"; break;
            case 6: sIconName = "A_Ticket_S"; break;
            case 7: sIconName = "C_Ticket_N"; break;
            case 8: sIconName = "C_Ticket_S"; break;
            case 20: sIconName = "3020001"; break;
            case 21: sIconName = "3030001"; break;
            case 22: sIconName = "3040001"; break;
        }

        return sIconName;
    }

    /// <summary>
    /// Uses the same order as GetItemIconName, without the stuff table.
    /// </summary>
    public string GetItemIconGrade(int itemID)
    {
        string iconGrade = string.Empty;
            
         if (DataManager.instance.GetWeaponInfo(itemID, 0).id != 0)
            iconGrade = DataManager.instance.GetWeaponInfo(itemID, 0).grade;

        else if (DataManager.instance.GetArmorInfo(itemID, 0).id != 0)
            iconGrade = DataManager.instance.GetArmorInfo(itemID, 0).grade;

        else if (DataManager.instance.GetSkillCardInfo(itemID, 0).id != 0)
            iconGrade = DataManager.instance.GetSkillCardInfo(itemID, 0).grade;

        return iconGrade;
    }

    /// <summary>
    /// Adds 60 per minute, so 3 gives 180, while zero or negative input gives 0.
    /// GetSecondFromMinute keeps the sign instead.
    /// </summary>
    public int SecondFromMinute(int min)
    {
        int time = 0;
        for ( int i = 0; i < min; i++ ) {
            time += 60;
        }
        return time;
    }

    /// <summary>
    /// Truncates, so 90061 seconds is 1 day plus 3661 seconds.
    /// </summary>
    public int GetDayFromSecond(int totalSecond)
    {
        int day = totalSecond / (60 * 60 * 24);
        return day;
    }

    /// <summary>
    /// Gives the hour within the day: (90061 - 86400) / 3600 = 1.
    /// </summary>
    public int GetHourFromSecondFriend(int totalSecond)
    {
        int hour = (totalSecond - GetDayFromSecond(totalSecond) * 60 * 60 * 24) / (60 * 60);
        return hour;
    }
    
    /// <summary>
    /// Gives total hours, not wrapped at a day: 90061 seconds is 1501 minutes, so 25.
    /// </summary>
    public int GetHourFromSecond(int totalSecond)
    {
        int time = GetMinuteFromSecond(totalSecond);
        int hour = time / 60;
        return hour;
    }

    /// <summary>
    /// Gives the minute within the hour: 90061 - 86400 - 3600 = 61, so 1.
    /// </summary>
    public int GetMinuteFromSecondFriend(int totalSecond)
    {
        int min = (totalSecond - GetDayFromSecond(totalSecond) * 60 * 60 * 24 - GetHourFromSecondFriend(totalSecond) * 60 * 60) / 60;
        return min;
    }

    public int GetMinuteFromSecond(int totalSecond)
    {
        int min = totalSecond / 60;
        return min;
    }

    public int GetSecondFromMinute(int totalMinute)
    {
        int sec = totalMinute * 60;
        return sec;
    }

    public int GetMinuteFromHour(int hour)
    {
        // Converts hours to minutes.
        return hour * 60;
    }

    /// <summary>
    /// The result overflows int above 596523 hours.
    /// </summary>
    public int GetSecondFromHour(int hour)
    {
        // Converts hours to seconds.
        return hour * 60 * 60;
    }
}

/*
 * Builds the player's final combat stats from the base status and the currently equipped weapon,
 * armor and skill card, then hands the result to PlayerAccountManager. UpdateEquipInfo threads one
 * PCStat through a fixed chain of steps: flat gear stats are added first, then the armor effect,
 * the element bonus and the character booster, which can multiply the running totals. The armor
 * effect also writes the sprint, rush, money and score fields on this singleton, which other code
 * reads. The three GetEquiping getters resolve gear from the selected character's inventory slots,
 * or from fixed rows in Experience mode. It also builds armor-effect display text and checks
 * whether the player has enough mana for a skill card.
 */
using UnityEngine;
using System;
using LANVAREX;

/// <summary>
/// 게임의 EquipItem 메니져
/// </summary>
public class EquipItemManager : UnitySingleton<EquipItemManager>
{
    /// <summary>
    /// Set only by AddArmorEffect when the armor effect is AddSprintTime. UpdateEquipInfo and
    /// AwakeInit put it back to 0.
    /// </summary>
    public float AddSprintTime = 0.0f;
    /// <summary>
    /// The money and score fields hold the armor's raw armour_Value when their effect applies.
    /// Otherwise UpdateEquipInfo restores 1.0, the neutral value.
    /// </summary>
    public float MoreGetMoneyPercent = 1.0f;
    public float MoreGetSocrePercent = 1.0f;

    /// <summary>
    /// Holds armour_Value truncated to int for the StartRushCount armor effect, else 0.
    /// </summary>
    public int StartRushCount = 0;

    /// <summary>
    /// Always 3, whatever is equipped.
    /// </summary>
    public int GETEquipCount { get { return 3; } }

#region initalize
    /// <summary>
    /// Clears the sprint and rush fields only; the money and score fields keep their initializer
    /// values until the first UpdateEquipInfo.
    /// </summary>
    protected override void AwakeInit()
    {
        base.AwakeInit();

        AddSprintTime = 0;
        StartRushCount = 0;
    }

    protected override void Init()
    {
        base.Init();
    }

#endregion

#region update equip info

    /// <summary>
    /// Order matters because later steps multiply what earlier ones summed. Example: base plus gear
    /// health 1000, a 1.5 IncreaseHPTimes armor gives 1500, Fire element ×1.1 gives 1650, and an HP
    /// booster ×1.2 gives 1980. Moving a multiplier before the flat adds would change that total.
    /// </summary>
    public void UpdateEquipInfo(StatusCalcType statCalcType = StatusCalcType.BASE)
    {
        PCStat playerStatus = Singleton<PlayerAccountManager>.instance.GetPlayerBaseStatus;
        playerStatus = SetWeaponStatus(playerStatus);
        playerStatus = SetArmorStatus(playerStatus);
        playerStatus = SetSkillCardStatus(playerStatus);
        // AddArmorEffect also writes StartRushCount, AddSprintTime and the money and score fields
        // on this manager. These are reset to their defaults first, so a removed or changed armor
        // leaves no effect behind.
        AddSprintTime = 0.0f;
        MoreGetMoneyPercent = 1.0f;
        MoreGetSocrePercent = 1.0f;
        StartRushCount = 0;
        // Runs after SetArmorStatus, so an IncreaseHPTimes or IncreaseAttackTimes factor scales
        // the summed base-plus-gear values, not the base alone.
        playerStatus = AddArmorEffect(playerStatus);
        playerStatus = SetElementsEffect(playerStatus);
        playerStatus = SetCharacterBoosterStatInfo(playerStatus);

        //해당 캐릭의 플레이어 스텟값 설정
        Singleton<PlayerAccountManager>.instance.SetPlayerStatus(statCalcType, playerStatus);
    }

    /// <summary>
    /// The three Set*Status helpers add a gear row to the stats with PCStat's + operator. A
    /// looked-up row whose id is 0 contributes nothing.
    /// </summary>
    PCStat SetWeaponStatus(PCStat pcStat)
    {
        if(GetEquipingWeapon().id != 0)
            pcStat += GetEquipingWeapon();
        return pcStat;
    }
    PCStat SetArmorStatus(PCStat pcStat)
    {
        if (GetEquipingArmor().id != 0)
            pcStat += GetEquipingArmor();
        return pcStat;
    }
    PCStat SetSkillCardStatus(PCStat pcStat)
    {
        if (GetEquipingSkillCard().id != 0)
            pcStat += GetEquipingSkillCard();
        return pcStat;
    }

    /// <summary>
    /// Applies the single bonus selected by the armor's status_Type. Some effects write PCStat and
    /// others write this manager's fields, which is why UpdateEquipInfo resets those fields first.
    /// An id of 0 or an unmatched effect value returns the stats unchanged.
    /// </summary>
    PCStat AddArmorEffect(PCStat pcStat)
    {
        TableArmor equipingArmor = GetEquipingArmor();
        if (equipingArmor.id == 0) return pcStat;

        EquippedArmorEffect effect = (EquippedArmorEffect)Convert.ToInt32(equipingArmor.status_Type);
        float value = equipingArmor.armour_Value;

        switch (effect)
        {
            case EquippedArmorEffect.IncreaseHPTimes:
                // Times effects truncate toward zero: health 1000 with value 1.5 becomes 1500, and
                // health 7 with value 1.5 becomes 10.
                pcStat.health = (int)(pcStat.health * value);
                break;
            case EquippedArmorEffect.IncreaseAttackTimes:
                pcStat.damage1 = (int)(pcStat.damage1 * value);
                pcStat.specialDamage = (int)(pcStat.specialDamage * value);
                break;
            case EquippedArmorEffect.FiveSeconds_RecoverySP:
                pcStat.RecoverySP = value;
                break;
            case EquippedArmorEffect.StartRushCount:
                StartRushCount = (int)value;
                break;
            case EquippedArmorEffect.EnemyReceiveDecreaseDamagePercent:
                // The percent-reduction effects store a damage multiplier rather than the percent
                // itself: value 20 gives 1 − 0.2 = 0.8.
                pcStat.EnemyReceiveDecreaseDamagePercent = 1.0f - (value * 0.01f);
                break;
            case EquippedArmorEffect.IncreaseHPandSP:
                // Flat add to both health and mana, unlike the multiplying IncreaseHPTimes.
                pcStat.health += (int)value;
                pcStat.mana += (int)value;
                break;
            case EquippedArmorEffect.BossGiveDamageIncreaseTimes:
                pcStat.BossGiveAddDamagePercent = value;
                break;
            case EquippedArmorEffect.BossReceiveDecreaseDamagePercent:
                pcStat.BossReceiveDecreaseDamagePercent = 1.0f - (value * 0.01f);
                break;
            case EquippedArmorEffect.AddSprintTime:
                AddSprintTime = value;
                break;
            case EquippedArmorEffect.GetMoneyIncrease:
                MoreGetMoneyPercent = value;
                break;
            case EquippedArmorEffect.IncreaseCritical:
                pcStat.Critical += (int)value;
                break;
            case EquippedArmorEffect.GetScoreIncrease:
                MoreGetSocrePercent = value;
                break;
            case EquippedArmorEffect.HurdleReceiveDecreaseDamagePercent:
                pcStat.HurdleReceiveDecreaseDamagePercent = 1.0f - (value * 0.01f);
                break;
            case EquippedArmorEffect.BarricadeReceiveDecreaseDamagePercent:
                pcStat.BarricadeReceiveDecreaseDamagePercent = 1.0f - (value * 0.01f);
                break;
            case EquippedArmorEffect.IncreaseSP:
                pcStat.mana += (int)value;
                break;
        }

        return pcStat;
    }

    /// <summary>
    /// Appends one localized line describing an armor's effect to displayText, passed by ref so
    /// callers can build up several lines. It does not check the armor id, so an unmatched
    /// status_Type falls to the default text.
    /// </summary>
    public void SetDisplayArmorEffect(PCStat pcStat, TableArmor armorInfo,ref string displayText)
    {
        EquippedArmorEffect effect = (EquippedArmorEffect)Convert.ToInt32(armorInfo.status_Type);
        float value = armorInfo.armour_Value;

        switch (effect)
        {
            case EquippedArmorEffect.IncreaseHPTimes:
                int baseHp = pcStat.health;
                // Times effects show the gain, not the new total: with health 1000 and value 1.5,
                // 1500 − 1000 = 500 is shown. Callers should therefore pass stats from before the
                // armor effect.
                int increaseHp = (int)(pcStat.health * value);
                increaseHp -= baseHp;
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001484), increaseHp);
                break;
            case EquippedArmorEffect.IncreaseAttackTimes:
                int baseAtk = pcStat.damage1;
                int increaseAtk = (int)(pcStat.damage1 * value);
                increaseAtk -= baseAtk;
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001485), increaseAtk);
                break;
            case EquippedArmorEffect.FiveSeconds_RecoverySP:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001486), value);
                break;
            case EquippedArmorEffect.StartRushCount:

                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001487), (int)value);
                break;
            case EquippedArmorEffect.EnemyReceiveDecreaseDamagePercent:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001488), value);
                break;
            case EquippedArmorEffect.IncreaseHPandSP:
                // Shows value once, although AddArmorEffect adds it to both health and mana.
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001489), value);
                break;
            case EquippedArmorEffect.BossGiveDamageIncreaseTimes:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001490), value);
                break;
            case EquippedArmorEffect.BossReceiveDecreaseDamagePercent:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001491), value);
                break;
            case EquippedArmorEffect.AddSprintTime:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001492), value);
                break;
            case EquippedArmorEffect.GetMoneyIncrease:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001493), value);
                break;
            case EquippedArmorEffect.IncreaseCritical:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001494), (int)value);
                break;
            case EquippedArmorEffect.GetScoreIncrease:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001495), value);
                break;
            case EquippedArmorEffect.HurdleReceiveDecreaseDamagePercent:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001496), value);
                break;
            case EquippedArmorEffect.BarricadeReceiveDecreaseDamagePercent:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001497), value);
                break;
            case EquippedArmorEffect.IncreaseSP:
                displayText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001498), (int)value);
                break;
            default:
                // The default text takes no value argument.
                displayText += UnitySingleton<DataManager>.instance.GetText(13001483);
                break;
        }        
    }

    /// <summary>
    /// Each element grants two of four bonuses: ×1.1 health, or flat +10 mana, critical or attack.
    /// Ice and Earth apply the same pair. None changes nothing.
    /// </summary>
    PCStat SetElementsEffect(PCStat pcStat)
    {
        switch (GetElement())
        {
            case ItemElementsType.Fire:
                pcStat = ElementsHealth(pcStat);
                pcStat = ElementsMana(pcStat);
                break;
            case ItemElementsType.Lightning:
                pcStat = ElementsHealth(pcStat);
                pcStat = ElementsCritical(pcStat);
                break;
            case ItemElementsType.Ice:
                pcStat = ElementsHealth(pcStat);
                pcStat = ElementsAttack(pcStat);
                break;
            case ItemElementsType.Earth:
                pcStat = ElementsHealth(pcStat);
                pcStat = ElementsAttack(pcStat);
                break;
            case ItemElementsType.Wind:
                pcStat = ElementsMana(pcStat);
                pcStat = ElementsCritical(pcStat);
                break;
        }

        return pcStat;
    }

    /// <summary>
    /// Multiplies one stat by 1.2 when a character booster exists for the character now in use. Any
    /// effect code other than "1", "2" or "3" leaves the stats unchanged.
    /// </summary>
    public PCStat SetCharacterBoosterStatInfo(PCStat pcStat)
    {
        var boosterInfo = UnitySingleton<NetworkTableHelper>.instance.GetCharacterBooster();
        // The null checks come before the char_id comparison, so a missing booster or one without
        // char_id skips the bonus.
        if (boosterInfo != null && boosterInfo.char_id != null && UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id == boosterInfo.char_id)
        {
            switch (boosterInfo.effect)
            {
                case "1":
                    // AttackMultiply truncates each value: damage1 100 becomes 120, and 7 becomes
                    // 8 (8.4 cut down).
                    pcStat = AttackMultiply(pcStat, 1.2f);
                    break;
                case "2":
                    pcStat = HpMultiply(pcStat, 1.2f);
                    break;
                case "3":
                    pcStat = SpMultiply(pcStat, 1.2f);
                    break;
            }
        }
        return pcStat;
    }
    
    /// <summary>
    /// An element applies only when the equipped weapon's type equals the skill card's type. Then
    /// that shared number maps to one of the five named elements, and anything else maps to None.
    /// Example: weapon type 2 and card type 3 give None even if both are valid elements.
    /// </summary>
    public ItemElementsType GetElement()
    {
        int elementNumber = 0;
        int weaponAttribute = GetEquipingWeapon().type;
        int skillCardAttribute = GetEquipingSkillCard().type;

        if (weaponAttribute == skillCardAttribute)
        {
            elementNumber = weaponAttribute;
        }
        else // 다른성질일 경우 해당 버프타입은 제외
        {
            elementNumber = 0;
        }

        ItemElementsType element = ItemElementsType.None;
        switch ((ItemElementsType)elementNumber)
        {
            case ItemElementsType.Fire:
                element = ItemElementsType.Fire;
                break;
            case ItemElementsType.Lightning:
                element = ItemElementsType.Lightning;
                break;
            case ItemElementsType.Ice:
                element = ItemElementsType.Ice;
                break;
            case ItemElementsType.Earth:
                element = ItemElementsType.Earth;
                break;
            case ItemElementsType.Wind:
                element = ItemElementsType.Wind;
                break;
            default:
                element = ItemElementsType.None;
                break;
        }

        return element;
    }

    /// <summary>
    /// Uses the same mapping as the parameterless overload, but for any given number; values
    /// outside the five named elements return None.
    /// </summary>
    public ItemElementsType GetElement(int elementNumber)
    {
        ItemElementsType element = ItemElementsType.None;
        switch ((ItemElementsType)elementNumber)
        {
            case ItemElementsType.Fire:
                element = ItemElementsType.Fire;
                break;
            case ItemElementsType.Lightning:
                element = ItemElementsType.Lightning;
                break;
            case ItemElementsType.Ice:
                element = ItemElementsType.Ice;
                break;
            case ItemElementsType.Earth:
                element = ItemElementsType.Earth;
                break;
            case ItemElementsType.Wind:
                element = ItemElementsType.Wind;
                break;
            default:
                element = ItemElementsType.None;
                break;
        }

        return element;
    }

    /// <summary>
    /// Fills the same stat pairs that SetElementsEffect raises for the current element, each set to
    /// 10. The other fields keep ElementStatInfo's defaults.
    /// </summary>
    public ElementStatInfo GetElementStatInfo()
    {
        ElementStatInfo info = new ElementStatInfo ();

        switch (GetElement())
        {
            case ItemElementsType.Fire:
                info.health = 10;
                info.mana = 10;
                break;
            case ItemElementsType.Lightning:
                info.health = 10;
                info.chritical = 10;
                break;
            case ItemElementsType.Ice:
                info.health = 10;
                info.attack = 10;
                break;
            case ItemElementsType.Earth:
                info.health = 10;
                info.attack = 10;
                break;
            case ItemElementsType.Wind:
                info.mana = 10;
                info.chritical = 10;
                break;
        }

        return info;
    }
        
    /// <summary>
    /// Flat element bonuses are added to the stats, not multiplied, so they are unaffected by the
    /// order of later multiplying steps.
    /// </summary>
    public PCStat ElementsCritical(PCStat pcStat)
    {
        pcStat.Critical += 10;

        return pcStat;
    }

    public PCStat ElementsMana(PCStat pcStat)
    {
        pcStat.mana += 10;
        return pcStat;
    }
    //SP버프
    public PCStat SpMultiply(PCStat pcStat, float multValue)
    {
        // The product is truncated when cast back to int: mana 55 × 1.2 = 66, but 9 × 1.2 = 10.8
        // becomes 10.
        float rev = (float)pcStat.mana * multValue;

        pcStat.mana = (int)rev;
        return pcStat;
    }
    //공격력 버프
    public PCStat ElementsAttack(PCStat pcStat)
    {
        pcStat.damage1 += 10;
        pcStat.specialDamage += 10;

        return pcStat;

    }
    //공격력 버프
    public PCStat AttackMultiply(PCStat pcStat, float multValue)
    {
        float rev = (float)pcStat.damage1 * multValue;
        pcStat.damage1 = (int)rev;

        rev = (float)pcStat.specialDamage * multValue;
        pcStat.specialDamage = (int)rev;

        return pcStat;
    }
    public PCStat ElementsHealth(PCStat pcStat)
    {
        // Health is scaled by 1.1 with truncation: 500 becomes 550, and 15 becomes 16 (16.5 cut
        // down).
        pcStat.health = (int)(pcStat.health * 1.1f);
        return pcStat;
    }
    //HP버프
    public PCStat HpMultiply(PCStat pcStat, float multValue)
    {

        float rev = (float)pcStat.health * multValue;

        pcStat.health = (int)rev;
        return pcStat;
    }
    #endregion

    /// <summary>
    /// 스킬카드 사용가능한 mana 체크
    /// </summary>
    /// <param name="itemIndex">아이템 인덱스</param>
    /// <returns></returns>
    public bool UseSPCheck(string itemIndex)
    {
        // Looks up the inventory entry by index, then the skill card row for that entry's item_id
        // at level "0".
        var InvenItem = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(itemIndex);

        TableSkillCard skillCardInfo = UnitySingleton<DataManager>.instance.GetSkillCardInfo(InvenItem.item_id, "0");

        //스킬카드테이블 정보에서 mana check
        PCStat pcStatus = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus;

        //mana가 부족하면 짤없다.
        if(pcStatus.mana < skillCardInfo.use_SP)
        {
            // The popup receives its text id through SendMessage with DontRequireReceiver, so a
            // panel without a SetText method does not log an error.
            UIPanelBase minipopup = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false);
            if (minipopup)
            {
                //마나가 부족 합니다
                minipopup.SendMessage("SetText", 13000045, SendMessageOptions.DontRequireReceiver);
            }

            return false;
        }
        return true;

    }

    #region getter

    /// <summary>
    /// Returns the armor stat chosen by the text-type key as a string. The three keys select
    /// health, mana and damage1; any other key yields "0".
    /// </summary>
    public string GetArmorStatValue(TableArmor armorTable, string armorTextType)
    {
        int armorStat = 0;
        switch (armorTextType)
        {
            case "11000001": { armorStat = armorTable.health; break; }
            case "11000002": { armorStat = armorTable.mana; break; }
            case "11000003": { armorStat = armorTable.damage1; break; }
        }

        return armorStat.ToString();
    }

    /// <summary>
    /// In Experience mode the weapon is a fixed level-1 row chosen by ExperienceSelectChar, and any
    /// other character gets an empty TableWeapon. Otherwise the selected character's weapon_idx is
    /// resolved through the inventory.
    /// </summary>
    public TableWeapon GetEquipingWeapon()
    {
        TableWeapon weaponInfo = new TableWeapon();
        if(UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
        {
            switch(Singleton<PlayerAccountManager>.instance.ExperienceSelectChar)
            {
                case PlayerCharacterType.joun:
                    weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(4010001, 1);
                    break;
                case PlayerCharacterType.kuwan:
                    weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(4020001, 1);
                    break;
                case PlayerCharacterType.jangbi:
                    weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(4030001, 1);
                    break;
                case PlayerCharacterType.lorrovio:
                    weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(4040001, 1);
                    break;
            }
            return weaponInfo;
        }
        var userInvenInfo = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID).weapon_idx);
        // A null inventory entry leaves the empty TableWeapon in place, which callers see as an id
        // they can test against 0.
        if (userInvenInfo != null)
        {
            weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(userInvenInfo.item_id, userInvenInfo.level);
        }
        return weaponInfo;
    }

    /// <summary>
    /// Experience mode always returns an empty TableArmor, so no armor stats or effects apply
    /// there. Otherwise armor_idx is resolved through the inventory at the item's level.
    /// </summary>
    public TableArmor GetEquipingArmor()
    {
        TableArmor armorInfo = new TableArmor();
        if (UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
            return armorInfo;

        var userInvenInfo = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID).armor_idx);
        if (userInvenInfo != null)
        {
            armorInfo = UnitySingleton<DataManager>.instance.GetArmorInfo(userInvenInfo.item_id, userInvenInfo.level);
        }

        return armorInfo;
    }

    /// <summary>
    /// Follows the same pattern as GetEquipingArmor, using card_idx. In Experience mode the empty
    /// card also feeds GetElement's type comparison.
    /// </summary>
    public TableSkillCard GetEquipingSkillCard()
    {
        TableSkillCard cardInfo = new TableSkillCard();
        if (UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
            return cardInfo;

        var userInvenInfo = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID).card_idx);
        if (userInvenInfo != null)
        {
            cardInfo = UnitySingleton<DataManager>.instance.GetSkillCardInfo(userInvenInfo.item_id, userInvenInfo.level);
        }

        return cardInfo;
    }
    #endregion
}

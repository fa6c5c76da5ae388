/*
 * Plain data types for the game: layer constants and serializable records for stage display, item
 * tables and a calendar day. It also defines PCStat, whose operators apply or remove weapon, armor
 * and card bonuses. Because PCStat is a struct, each operator returns an adjusted copy rather than
 * changing the caller's value.
 */
using System;
using LANVAREX;

using UnityEngine;
using System.Xml.Serialization;
using JsonFx.Json;

namespace LANVAREX {
	/// <summary>
	/// Layer indices, constant so that switches can use them as case labels: Default is layer 0 and
	/// the game's layers take the user slots from 8 up, in this order (the layer name follows each).
	/// </summary>
	public struct LayerNumber
	{
		public const int PCBodyLayer = 8; // "PCBody"
		public const int PCWeapoLayer = 9; // "PCWeapon"
		public const int NPCBodyLayer = 10; // "NPCBody"
		public const int NPCWeaponLayer = 11; // "NPCWeapon"
		public const int PCGEffectLayer = 12; // "PCEFFECTAttack"
		public const int	NPCGEffectLayer = 13; // "NPCEFFECTAttack"
		public const int CommonEffectLayer = 14; // "CommonEffectAttack"
		public const int PCGroundLayer = 15; // "PCGround"
		public const int NPCGroundLayer = 16; // "NPCGround"
		public const int GroundLayer = 17; // "Ground"
		public const int	BARRICADELayer = 18; // "BARRICADE"
		public const int NPCBARRICADELayer = 19; // "NPCBARRICADE"
		public const int FLOWGroupLayer = 20; // "FLOWGroup"
		public const int DefaultLayer = 0; // "Default"
		public const int ITEMLayer = 21; // "ITEM"
		public const int BOSSFLOWGroupLayer1 = 22; // "BOSSFLOWGroup1"
		public const int BOSSFLOWGroupLayer2 = 23; // "BOSSFLOWGroup2"
		public const int HORSEDieLayer = 24; // "HORSEDIE"
		public const int NPC_SKILL = 25; // "NPC_SKILL"
		public const int SKILL_FLOWGroup = 26; // "SKILL_FLOWGroup"
		public const int SKILL_ATTACK = 27; // "SKILL_ATTACK"
	};
	/// <summary>
	/// Level and mandu cost are kept as strings like the name, so callers convert them if they need
	/// numbers.
	/// </summary>
	[Serializable]
	public struct StageSelectDisplayStageInfo
	{
		public string stageName;
		public string stageNeedLevel;
		public string stageNeedMandu;
		public string[] stageClearRewards;
		public StageSelectDisplayStageInfo(string name, string needLevel, string needMandu, string[] clearRewards)
		{
			stageName = name;
			stageNeedLevel = needLevel;
			stageNeedMandu = needMandu;
			stageClearRewards = clearRewards;
		}
	};	
	
	[Serializable]
	public struct PCStat
	{
		/// <summary>
		/// The id.
		/// </summary>
		public int id;
		
		public int health;
		public int mana;
		public int damage1;
		public int specialDamage;
		public int Critical;
		public int level;
		public int BuyJewel;
		public int LevelUpCoin;
		public int exp;
		
		public int nextExp;
		
		public float RecoverySP;
		public float BaseRecoverySP;
		
		public float EnemyReceiveDecreaseDamagePercent;
		public float BossGiveAddDamagePercent;
		public float BossReceiveDecreaseDamagePercent;
		public float HurdleReceiveDecreaseDamagePercent;
		public float BarricadeReceiveDecreaseDamagePercent;
		
		public string AttackEffect;
		public string ChargeAttackEffect;
		
		/// <summary>
		/// As PCStat is a struct, Init must be called on the stored variable itself; calling it on
		/// a copy leaves the original unchanged. Health, mana, damage, level, exp and the effect
		/// names are not touched.
		/// </summary>
		public void Init() 
		{
			Critical = 5;
			RecoverySP = 0f;
			BaseRecoverySP = 1f;
			EnemyReceiveDecreaseDamagePercent = BossGiveAddDamagePercent = BossReceiveDecreaseDamagePercent = HurdleReceiveDecreaseDamagePercent = BarricadeReceiveDecreaseDamagePercent = 1f;
		}
		
		/// <summary>
		/// 0 = Damage
		/// 1 = Health
		/// 2 = Mana
		/// 3 = Critical
		/// </summary>
		/// <param name="idx">
		/// A <see cref="System.Int32"/>
		/// </param>
		public int GetValue (int idx) 
		{
			// Any index outside 0 to 3, including negative ones, returns 0 rather than throwing.
			switch(idx)
			{
			case 0:
				return damage1;
			case 1:
				return health;
			case 2:
				return mana;
			case 3:
				return Critical;
			default:
				return 0;
			}
		}
		
		/// <summary>
		/// a is a copy, so the caller's stat only changes when the result is assigned back, as in
		/// stat = stat + weapon. Weapons touch health, mana, damage1, specialDamage and Critical.
		/// </summary>
		public static PCStat operator +(PCStat a, TableWeapon weapon) 
		{
			a.health += weapon.health;
			a.mana += weapon.mana;
			a.damage1 += weapon.damage1;
			a.specialDamage += weapon.special_Damage1;
			a.Critical += weapon.chritical;
			return a;
		}
		
		/// <summary>
		/// Reverses the weapon addition field by field, so adding and then subtracting the same
		/// weapon restores the five fields. Nothing clamps, so results can go negative.
		/// </summary>
		public static PCStat operator -(PCStat a, TableWeapon weapon) 
		{
			a.health -= weapon.health;
			a.mana -= weapon.mana;
			a.damage1 -= weapon.damage1;
			a.specialDamage -= weapon.special_Damage1;
			a.Critical -= weapon.chritical;
			return a;
		}
		
		/// <summary>
		/// Armor changes only health, mana and damage1; specialDamage and Critical keep their
		/// values.
		/// </summary>
		public static PCStat operator +(PCStat a, TableArmor armor) 
		{
			a.health += armor.health;
			a.mana += armor.mana;
			a.damage1 += armor.damage1;
			return a;
		}
		
		public static PCStat operator -(PCStat a, TableArmor armor) 
		{
			a.health -= armor.health;
			a.mana -= armor.mana;
			a.damage1 -= armor.damage1;
			return a;
		}
		
		/// <summary>
		/// Cards add to health, mana, damage1 and Critical but not to specialDamage.
		/// </summary>
		public static PCStat operator +(PCStat a, TableSkillCard skillCard) 
		{
			a.health += skillCard.health;
			a.mana += skillCard.mana;
			a.damage1 += skillCard.damage1;
			a.Critical += skillCard.critical;
			return a;
		}
		
		/// <summary>
		/// Subtracts the same five fields the weapon operators use. Everything else comes from a
		/// unchanged, so health 120 minus health 100 gives 20 while a's level and exp stay as they
		/// were.
		/// </summary>
		public static PCStat operator -(PCStat a, PCStat b) 
		{
			a.health -= b.health;
			a.mana -= b.mana;
			a.damage1 -= b.damage1;
			a.specialDamage -= b.specialDamage;
			a.Critical -= b.Critical;
			return a;
		}
	}
	
	[Serializable]
	public struct StuffItemInfo
	{
		public string stuffId;
		public string stuffMaxs;
		public StuffItemInfo(string id, string maxs)
		{
			stuffId = id;
			stuffMaxs = maxs;
		}
	}
	[Serializable]
	public class ItemInfo
	{
		public string mName;
		/// <summary>
		/// The array is sized by the enum's last member, so it has 2 slots read as
		/// miValue[(int)IntValue.ID] and miValue[(int)IntValue.Item_Value]. Any new member must go
		/// before IntValue_MAX.
		/// </summary>
		public int[] miValue = new int[(int)IntValue.IntValue_MAX];

		public enum IntValue
		{
			ID,
			Item_Value,
			IntValue_MAX,
		}
	};
	
	[Serializable]
	public class InGameItemGetProbability
	{
		public string mName;
		/// <summary>
		/// Three slots, at indices 0, 1 and 2 for ID, ItemIndex and ItemCount.
		/// </summary>
		public int[] miValue = new int[(int)IntValue.IntValue_MAX];

		public enum IntValue
		{
			ID,
			ItemIndex,
			ItemCount,
			IntValue_MAX,
		}
	};
	
	[Serializable]
	public struct InfinityToday
		{
		public int year;
		public int month;
		public int day;
		
		/// <summary>
		/// No range check is made, so any numbers, including ones that form no real date, are
		/// stored as given.
		/// </summary>
		public InfinityToday(int yy, int mm, int dd) {
			this.year = yy;
			this.month = mm;
			this.day = dd;
		}
	}
}

using System;
using LANVAREX;

using UnityEngine;
using System.Xml.Serialization;
using JsonFx.Json;

namespace LANVAREX {
	/// <summary>
	/// Layer indices are read once, on first use of the type; NameToLayer returns -1 for a layer
	/// name missing from the project settings.
	/// </summary>
	public struct LayerNumber
	{
		public static int PCBodyLayer = LayerMask.NameToLayer("PCBody");
		public static int PCWeapoLayer = LayerMask.NameToLayer("PCWeapon");
		public static int NPCBodyLayer = LayerMask.NameToLayer("NPCBody");
		public static int NPCWeaponLayer = LayerMask.NameToLayer("NPCWeapon");
		public static int PCGEffectLayer = LayerMask.NameToLayer("PCEFFECTAttack");
		public static int	NPCGEffectLayer = LayerMask.NameToLayer("NPCEFFECTAttack");
		public static int CommonEffectLayer = LayerMask.NameToLayer("CommonEffectAttack");
		public static int PCGroundLayer = LayerMask.NameToLayer("PCGround");
		public static int NPCGroundLayer = LayerMask.NameToLayer("NPCGround");
		public static int GroundLayer = LayerMask.NameToLayer("Ground");
		public static int	BARRICADELayer = LayerMask.NameToLayer("BARRICADE");
		public static int NPCBARRICADELayer = LayerMask.NameToLayer("NPCBARRICADE");
		public static int FLOWGroupLayer = LayerMask.NameToLayer("FLOWGroup");
		public static int DefaultLayer = LayerMask.NameToLayer("Default");
		public static int ITEMLayer = LayerMask.NameToLayer("ITEM");
		public static int BOSSFLOWGroupLayer1 = LayerMask.NameToLayer("BOSSFLOWGroup1");
		public static int BOSSFLOWGroupLayer2 = LayerMask.NameToLayer("BOSSFLOWGroup2");
		public static int HORSEDieLayer = LayerMask.NameToLayer("HORSEDIE");
		public static int NPC_SKILL = LayerMask.NameToLayer("NPC_SKILL");
		public static int SKILL_FLOWGroup = LayerMask.NameToLayer("SKILL_FLOWGroup");
		public static int SKILL_ATTACK = LayerMask.NameToLayer("SKILL_ATTACK");
	};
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
	
	/// <summary>
	/// Player stats; equipment and skill card bonuses are added or removed with the operators
	/// below, which act on a copy because this is a struct.
	/// </summary>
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
		/// Sets only the crit, recovery and multiplier fields; all others keep their current
		/// values. The five percent fields are set to 1, which suggests they are multipliers where
		/// 1 means no change.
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
		/// Removing a weapon must undo exactly what adding it did; keep the field lists of + and -
		/// the same.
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
		/// Armor changes only health, mana and damage1.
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
		/// There is no matching minus operator for a skill card; to remove one, subtract the stats
		/// taken before it was added with PCStat minus PCStat.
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
		/// Subtracts only the five equipment-related fields; level, exp and the percent fields keep
		/// the values in a.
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
		/// The array length follows the enum; add new slots before IntValue_MAX so the size grows
		/// with them.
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
		
		public InfinityToday(int yy, int mm, int dd) {
			this.year = yy;
			this.month = mm;
			this.day = dd;
		}
	}
}

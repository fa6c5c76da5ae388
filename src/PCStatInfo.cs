/// <summary>
/// PC stat info.
/// PC 스탯 정보
/// </summary>

using UnityEngine;
using LANVAREX;

/// <summary>
/// Player stats from the account. Attack and charge attack are scaled by the active boosts each
/// time they are read.
/// </summary>
public class PCStatInfo : CharacterStatInfo
{	
	/// <summary>
	/// 크리티컬 확률
	/// </summary>
	[HideInInspector]
	public int Critical;
	
	/// <summary>
	/// 레벨
	/// </summary>
	private int level = 0;
	
	/// <summary>
	/// 차지 어택
	/// </summary>
	private int chargeAttack;
	
	/// <summary>
	/// 최대 마나
	/// </summary>
	private int maxMana = 0;
	
	/// <summary>
	/// 마나
	/// </summary>
	private int Mana;
	
	/// <summary>
	/// 기본 마나
	/// </summary>
	private int baseMana;

	/// <summary>
	/// 캐릭터 레벨에 대한 getter
	/// </summary>
	public int GetPcLevel
	{
		get { return level; }
	}

	/// <summary>
	/// 차지 어택에 대한 getter
	/// </summary>
	public int GetChargeAttack
	{
		get { 
			float fTemp = 1.0f;
			if( UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 )
			{
				fTemp = 2.0f;
			}
			else
			{
				fTemp = 1.0f;
			}
			
			// 스킬카드 2배 공격력이 적용 됬을때
			if( UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 )
			{
				// When the skill card boost is on, it replaces the thumb booster factor instead of
				// multiplying it, and its value is used as the factor.
				fTemp = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().tresure_Value2;
			}
			
			float chargeAttackTemp = chargeAttack * fTemp;
			// Truncated toward zero; charge 15 with factor 1.5 gives 22.
			int temp = (int)chargeAttackTemp;
			
			
			return temp; 
		}
	}
	/// <summary>
	/// 공격력에 대한 Getter
	/// </summary>
	public override int GetAttack
	{
		get
		{
			float temp = 1.0f;
			if( UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 )
			{
				temp = 2.0f;
			}
			else
			{
				temp = 1.0f;
			}
			
			// 스킬카드 2배 공격력이 적용 됬을때
			if( UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 )
			{
				temp = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().tresure_Value2;
			}
			
			float tempAttack = attack * temp;			
			int returnTemp = (int)tempAttack;
			
			return returnTemp;
		}
	}
	/// <summary>
	/// 마나에 대한 Getter
	/// </summary>
	public int GetMANA
	{ 
		get{ return Mana; } 
		set
		{
			// 맥스에서 뺐을 때 셋팅해서 떨어지면 리셋
			if( maxMana == Mana && value < maxMana )
			{
				UnitySingleton<InGamePlayManager>.instance.GetPlayer.StartRecoverySP();			
			}
			Mana = value; 
		}
	}
	/// <summary>
	/// 마나가 최대 상태인지에 대한 Getter
	/// </summary>
	public bool isManaMax
	{
		get
		{
			return (maxMana == Mana)? true: false;
		}
	}

	/// <summary>
	/// 최대 마나에 대한 getter
	/// </summary>
	public int GetMaxMana
	{
		get { return maxMana; }
	}

	/// <summary>
	/// 스탯 설정
	/// </summary>
	/// <param name='health'>
	/// Health.
	/// </param>
	/// <param name='attack'>
	/// Attack.
	/// </param>
	/// <param name='charge_attack'>
	/// Charge_attack.
	/// </param>
	/// <param name='mana'>
	/// Mana.
	/// </param>
	public override void SetStatsInfo(int health = 0, int attack = 0, int charge_attack = 0, int mana = 0)
	{		
		base.SetStatsInfo(health, attack);
		
		chargeAttack = charge_attack;
		maxMana = Mana = mana;
	}
	
	/// <summary>
	/// SP 채우기
	/// </summary>
	/// <param name='sp'>
	/// SP량
	/// </param>
	public void RecoverySPInfo( int sp )
	{
		// Bypasses the GetMANA setter and has no clamp, so isManaMax can miss a value above max.
		Mana += sp;
	}

	/// <summary>
	/// 부활
	/// </summary>
	public void Resullection()
	{
		// Undoes the thumb booster increase from Init before health and mana are refilled.
		maxMana = baseMana;
		// Uses base.GetAttack, the raw attack, so the boost is not stored into attack.
		SetStatsInfo( GetMaxHealth, base.GetAttack, chargeAttack, GetMaxMana );
		
		Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetManaCommand,maxMana);
	}
	
	/// <summary>
	/// 초기화
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		PCStat stat = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus;
		SetStatsInfo(stat.health, stat.damage1, stat.specialDamage, stat.mana);
		// Stores the unboosted mana that Resullection restores.
		baseMana = Mana;
		
		// 썸부스터 마나 증가 처리
		if( UnitySingleton<InGamePlayManager>.instance.GETThumBoosterSpX2 > 1 )
		{
			// A multiplier of 1 or less leaves mana as is.
			Mana *= UnitySingleton<InGamePlayManager>.instance.GETThumBoosterSpX2;
			maxMana = Mana;
		}
		
		Critical = stat.Critical;
		level = stat.level;
	}
}

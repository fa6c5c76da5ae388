/// <summary>
/// BOSS stat info.
/// </summary>

using UnityEngine;

using LANVAREX;

using System.Collections.Generic;
				
/// <summary>
/// Boss stats, loaded in LateInit from the table for the current game mode.
/// </summary>
public class BOSSStatInfo : CharacterStatInfo 
{
	public int score { get; set; }								// 보스 처치시 점수
	
	private int maxCoin;										// 코인 최대
	private int maxGold;										// 접대 최대
	
	private List<int> attacksDamageTable = new List<int>();		// 보스 공격력 테이블
	
	public int GETMaxCoin
	{
		get{
			return maxCoin;
		}
	}
	
	public int GETMaxGold
	{
		get{
			return maxGold;
		}
	}
	
	/// <summary>
	/// 현재 공격에 대한 대미지
	/// </summary>
	/// <returns>
	/// The current attack damage.
	/// </returns>
	public int GETAttackDamage()
	{
		try{
			// Looks up the boss's current attack index; a bad index or a missing boss behaviour
			// gives 0 instead of throwing.
			return attacksDamageTable[UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETCurrentBossAttackIndex];
		}catch{
			return 0;
		}
	}
	
	/// <summary>
	/// 인덱스에 대한 대미지
	/// </summary>
	/// <returns>
	/// The attack damage.
	/// </returns>
	/// <param name='attackIndex'>
	/// Index into the attack damage table.
	/// </param>
	public int GETAttackDamage(int attackIndex)
	{
		// Not guarded; an index outside the table throws.
		return attacksDamageTable[attackIndex];
	}
	
	/// <summary>
	/// 보스 스텟 설정
	/// </summary>
	/// <param name='damage'>
	/// Damage.
	/// </param>
	void SETBossStatInfo(int[] damage)
	{
		for(int i = 0; i < damage.Length; i++)
		{
			// Appends to the table, so a second call adds after the earlier entries instead of
			// replacing them.
			attacksDamageTable.Add(damage[i]);
		}
	}
	
	/// <summary>
	/// 게임오브젝트가 생성되고 스타트 쯤에 Stat 정보 세팅
	/// </summary>
	protected override void LateInit()
	{
		base.LateInit();
		
		// 보스 Stat 정보
		NPCStat bossStat = new NPCStat();
		
		switch(UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case GameMode.Guerrilla:			// 게릴라 던전 보스 처리
			{
				// Guerrilla and Boss dungeons read stats by their own chapter and stage; every
				// other mode uses the parameterless lookup.
				bossStat = UnitySingleton<DataManager>.instance.GETBossStat(
					UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter,
					UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage);
			}
			break;
		case GameMode.Boss: // 보스 던전인 경우
			{
				bossStat = UnitySingleton<DataManager>.instance.GETBossStat(
					UnitySingleton<DataManager>.instance.GETBossDungeonChapter,
					UnitySingleton<DataManager>.instance.GETBossDungeonStage);
			}
			break;
		default:
			{
				bossStat = UnitySingleton<DataManager>.instance.GETBossStat();
			}
			break;
		}
		
		// 보스 잡으면 얻는 코인 세팅
		maxCoin = bossStat.gCoinL;
		// The high coin value is used as max gold, and the low one as max coin.
		maxGold = bossStat.gCoinH;
		
		// 보스 exp -> score
		score = bossStat.score;
		
		// Base attack is the first damage entry, so the damage array must have at least one
		// element.
		SetStatsInfo(bossStat.health, bossStat.damage[0]);
		SETBossStatInfo(bossStat.damage);
	}
}

/// <summary>
/// NPC stat info.
/// NPC 스탯 정보
/// </summary>

using UnityEngine;

using LANVAREX;


/// <summary>
/// NPC stats, chosen in Init by game mode by looking up the GameObject's name.
/// </summary>
public class NPCStatInfo : CharacterStatInfo 
{
	/// <summary>
	/// 최소 G 코인
	/// </summary>
	public int lowGCoin;
	
	/// <summary>
	/// 최대 G 코인
	/// </summary>
	public int highGCoin;
	
	/// <summary>
	/// 최소 S 코인
	/// </summary>
	public int lowSCoin;
	
	/// <summary>
	/// 최대 S 코인
	/// </summary>
	public int highSCoin;
	
	/// <summary>
	/// 처치시 점수
	/// </summary>
	public int score;
	
	/// <summary>
	/// 무한 던전 처치시 회복 시간
	/// </summary>
	public int infinityAddTime;
	
	/// <summary>
	/// 최소 G 코인에 대한 getter
	/// </summary>
	public int GETLowGCoin
	{
		get{
			return lowGCoin;
		}
	}
	
	/// <summary>
	/// 최대 G 코인에 대한 getter
	/// </summary>
	public int GETHighGCoin
	{
		get{
			return highGCoin;
		}
	}
	
	/// <summary>
	/// 최소 S 코인에 대한 getter
	/// </summary>
	public int GETLowSCoin
	{
		get{
			return lowSCoin;
		}
	}
	
	/// <summary>
	/// 최대 S 코인에 대한 getter
	/// </summary>
	public int GETHighSCoin
	{
		get{
			return highSCoin;
		}
	}
	
	/// <summary>
	/// 점수에 대한 getter
	/// </summary>
	public int GETScore
	{
		get{
			return score;
		}
	}
	
	/// <summary>
	/// 시간 추가에 대한 getter
	/// </summary>
	public int GetInfinityAddTime
	{
		get{
			return infinityAddTime;
		}
	}
	
	/// <summary>
	/// 몬스터 소환인지에 대한 getter
	/// </summary>
	public bool GetIsSummon{ get; set; }
	
	/// <summary>
	/// 초기화 셋팅
	/// </summary>
	public override void Init()
	{
		base.Init();
		// Runs before the lookup, because the name is used as the stat key.
		UtilManager.ObjectCloneDestroy( this.gameObject );
		
		// 게임 모드에 따라 스텟 다르게 설정
		switch(UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case GameMode.Infinity:		// 무한던전 
			{
				NPCStat? stat = UnitySingleton<DataManager>.instance.GetInfinityNPCStatFromInit( this.gameObject.name );
				// Throws if the lookup returns null, for example when the name has no Infinity
				// entry.
				NPCStat nonNullablelStat = stat.Value;
				SetStatsInfo(nonNullablelStat);
			}
			break;
		case GameMode.Normal:
		case GameMode.Experience:
			{
				NPCStat stat = UnitySingleton<DataManager>.instance.GETNPCForStage( this.gameObject.name );
				SetStatsInfo(stat);
			}
			break;
		case GameMode.Guerrilla:	// 게릴라 던전
			{
				NPCStat stat = UnitySingleton<DataManager>.instance.GETNPCForStage( this.gameObject.name, 
					UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, 
					UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage );
				SetStatsInfo(stat);
			}
			break;
		case GameMode.Boss:
			{
				NPCStat stat = UnitySingleton<DataManager>.instance.GETNPCForStage( this.gameObject.name, 
					UnitySingleton<DataManager>.instance.GETBossDungeonChapter, 
					UnitySingleton<DataManager>.instance.GETBossDungeonStage );
				SetStatsInfo(stat);
			}
			// Modes with no case here leave the stats at their defaults.
			break;
		}
	}
	
	/// <summary>
	/// 무한 던전에 대한 스탯 초기화
	/// </summary>
	public void InfinityStatInit( int chapter )
	{
		UtilManager.ObjectCloneDestroy( this.gameObject );
		
		switch(UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case GameMode.Infinity:
			{
				NPCStat? stat = UnitySingleton<DataManager>.instance.GetInfinityNPCStat(chapter, this.gameObject.name );
				NPCStat nonNullablelStat = stat.Value;
				
				int currentWev = UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinityWaveCount;
				// After wave 10 every damage entry gains 10 and health gains 10 per extra wave.
				// Wave 15 gives +10 damage and +50 health.
				if( currentWev > 10 )
				{
					for( int i = 0; i < nonNullablelStat.damage.Length; i++ )
					{
						// This changes the damage array returned by the lookup; whether the table
						// data is affected depends on how it is returned.
						nonNullablelStat.damage[i] += 10;
					}
					nonNullablelStat.health += (10 * ( currentWev - 10 ) );
				}				
				
				SetStatsInfo(nonNullablelStat);
			}
			break;
		}
	}
	
	/// <summary>
	/// 스탯 정보 반환
	/// </summary>
	public NPCStat GetStatsInfo()
	{
		return UnitySingleton<DataManager>.instance.GETNPCForStage( this.gameObject.name );
	}
	
	/// <summary>
	/// 이벤트 던전 스탯 정보 반환
	/// </summary>
	/// <param name='npcName'>
	/// Npc name.
	/// </param>
	/// <param name='chapter'>
	/// Chapter.
	/// </param>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	public NPCStat GetEventDungeonStatsInfo(string npcName, int chapter, int stage)
	{
		return UnitySingleton<DataManager>.instance.GETNPCForStage( npcName, chapter, stage);
	}
	
	/// <summary>
	/// 무한 던전 몬스터 스탯 정보 반환
	/// </summary>
	/// <param name='chapter'>
	/// Chapter.
	/// </param>
	public NPCStat GetInfinityStatsInfo( int chapter )
	{
		NPCStat? stat = UnitySingleton<DataManager>.instance.GetInfinityNPCStat(chapter, this.gameObject.name );
		return stat.Value;
	}
	
	/// <summary>
	/// 스탯 설정
	/// </summary>
	/// <param name='npcStat'>
	/// Npc stat.
	/// </param>
	public void SetStatsInfo(NPCStat npcStat)
	{
		int damageCount = 0;
		
		// A null damage array gives attack 0; an empty one throws at index 0.
		if( npcStat.damage != null )
		{
			damageCount = npcStat.damage[0];
		}
		base.SetStatsInfo(npcStat.health, damageCount);
		
		lowGCoin = npcStat.gCoinL;
		highGCoin = npcStat.gCoinH;
		
		lowSCoin = npcStat.sCoinL;
		highSCoin = npcStat.sCoinH;
		
		score = npcStat.score;
		infinityAddTime = npcStat.time;
	}
}

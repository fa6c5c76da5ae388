using UnityEngine;
using NetworkPacketProtocol;

public class TodayQuestController : UnitySingleton<TodayQuestController> 
{
	private bool isQuestClearState = false;
	
	/// <summary>
	/// 오늘의 퀘스트 달성 상태 변수 반환
	/// </summary>
	public bool IsQuestClear { get { return isQuestClearState; } set { isQuestClearState = value; } }
	
	#region // UnitySingleton Override Funtion // 
	
	protected override void AwakeInit ()
	{
		base.AwakeInit ();
	}

	protected override void Init()
	{
		base.Init();		
	}
	
	#endregion
	
	/// <summary>
	/// 각 행위의 퀘스트 달성 여부를 체크합니다.
	/// </summary>
	/// <param name="questID">퀘스트 ID</param>
	/// <param name="archive">행위 달성 유무 </param>
	public void QuestStateCheck(int questID, int archive)
	{
		// 튜토리얼을 클리어 한 유저에게만 퀘스트가 달성되도록 체크
		if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			return;
		
		// Progress only counts for the quest currently being played; calls with any other quest ID
		// are ignored.
		if(CustomPlayerPrefs.GetIntData(LANVAREX.TodayQuestKey.todayPlayingQuestID) == questID)
		{
			QuestArchiveSum (questID, archive);
		}
	
	}
	/// <summary>
	/// 퀘스트 누적합 연산
	/// </summary>
	void QuestArchiveSum(int questID, int archive)
	{
		int curQuestCnt = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestCurrentArchive, questID));
		int maxQuestCnt = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestMaxArchive, questID));

		curQuestCnt += archive;
		// The raw sum is saved first, then replaced by the goal if it reaches or passes it. For
		// example, 4 + 3 with a goal of 5 saves 7, then 5.
		CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestCurrentArchive, questID), curQuestCnt);
		
		if(curQuestCnt >= maxQuestCnt)
		{
			CustomPlayerPrefs.SetIntData (string.Format(LANVAREX.TodayQuestKey.todayQuestCurrentArchive, questID), maxQuestCnt); // max값 이상으로 넘어가지 않도록 적용
		}
		
		// quest flush
		Singleton<CommandManager>.instance.Excute(UITodayQuestPanel.todayQuestFlush);
	}
	
	/// <summary>
	/// 모든 오늘의 퀘스트 달성 여부를 확인합니다.
	/// </summary>
	/// <returns><c>true</c>, if quest complete was alled, <c>false</c> otherwise.</returns>
	public bool AllQuestComplete()
	{
		CTodayQuest[] todayAllQuest = UnitySingleton<NetworkTableHelper>.instance.GetTodayQuest();
		
		// Completion is judged only by the table holding exactly three quests. The quests' own
		// progress is not inspected here.
		if(todayAllQuest.Length == 3)
			return true;
		
		return false;
	}
	
	#region // Unity Event // 
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	#endregion
}

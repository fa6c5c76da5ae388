/*
 * Reward popup that closes itself three seconds after it appears; when it closes it refreshes the
 * today-quest panel and, if TodayQuestController reports all quests complete, runs the stored
 * completion callback.
 */
using UnityEngine;

public class TodayRewardBoxController : UIPanelBase
{
	public System.Action todayQuestCompleteResponse;

	#region // virtual Funtion // 
	protected override void PopupClose (GameObject go)
	{
	}
	#endregion

	#region // Updater // 
	void OnEnable ()
	{
		// Cancelling a pending close first means re-enabling restarts the full three-second timer.
		if(IsInvoking("AutoClosedRewardPanel"))
		{
			CancelInvoke("AutoClosedRewardPanel");
		}


		Invoke("AutoClosedRewardPanel", 3f);
	}
	void OnDisable ()
	{
		Singleton<CommandManager>.instance.Excute(UITodayQuestPanel.todayQuestFlush);

		// 3개의 모든 quest 완료시는 최상위 패널 exit 버튼 활성화
		if(UnitySingleton<TodayQuestController>.instance.AllQuestComplete())
		{
			if(todayQuestCompleteResponse != null)
			{
				todayQuestCompleteResponse();
				// Cleared after running, so it fires only once until set again.
				todayQuestCompleteResponse = null;
			}
		}
	}
	#endregion

	#region // fuction //
	/// <summary>
	/// Sets the today quest all clear action.
	/// </summary>
	public void SetTodayQuestAllClearAction(System.Action action = null)
	{
		// A null argument keeps any callback already stored.
		if(action != null)
			todayQuestCompleteResponse = action;
	}
	
	void AutoClosedRewardPanel()
	{
		gameObject.SetActive(false);
	}
	#endregion
	
	#region UIPanelBase implementation

	public override void Awake_Init ()
	{
		isPopUpPanel = true;

		base.Awake_Init ();
	}

	public override void Init ()
	{
		base.Init ();
	}
	#endregion


}

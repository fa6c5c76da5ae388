/*
 * Shows one stage on a chapter page. SetStage decides from saved progress whether the stage is
 * unlocked, sets its stars, label and object name, and stores the selection callback. A click on
 * the lock shows a short popup. A click on an unlocked stage either starts the game, if the toggle
 * is already selected, or records the chapter and stage and calls the callback.
 */
using UnityEngine;
using LANVAREX;

public class UIStageButton : MonoBehaviour
{
	public UISprite m_ButtonSprite;
	public GameObject m_LockSprite;
	public GameObject[] m_Star;
	public UILabel m_StageLabel;

	private UIToggle m_Toggle;
	private int m_Chapter;
	private int m_Stage;
	private UIEventListener.VoidDelegate m_Event;

	private UIPanelBase lockStageClickPanel;

	public bool isLock
	{
		// Locked means the lock object is active, which SetStage turns on for stages that are not
		// cleared.
		get{ return m_LockSprite.activeSelf; }
	}

	public bool Select
	{
		// Read on click, and depends on m_Toggle, which is only assigned in Start.
		get{ return m_Toggle.activeSprite.alpha == 1f; }
	}

	void Start()
	{
		UIEventListener.SetOnClickEvent (gameObject , StageClickEvent);
		m_Toggle = GetComponent<UIToggle>();
	}

	public void SetStage(int chapter , int stage ,UIEventListener.VoidDelegate _event)
	{
		//이전 선택 정보
		m_Chapter = chapter;
		m_Stage = stage;
		DataManager dataManager = UnitySingleton<DataManager>.instance;

		int id = dataManager.GetChangedStageIndex(m_Chapter,m_Stage);
		// Index 0 is the cleared flag and each later index is one star, so the array needs at
		// least m_Star.Length + 1 entries.
		bool [] stageStarState = dataManager.GetStageStarClearState(id);

		if(chapter != 0)
		{
			for(int I = 0,max = m_Star.Length; I < max; I++)
			{
				m_Star[I].SetActive( stageStarState[I+1] );
			}

			//클리어 정보가있으면 미완성 이미지 없애준다.
			if(stageStarState[0])
			{
				string temp = m_ButtonSprite.spriteName;
				// A cleared stage drops "_non" from its sprite name, so "x_non" becomes "x".
				m_ButtonSprite.spriteName = temp.Replace("_non" , string.Empty);
			}
			else
			{
				m_LockSprite.SetActive(true);
				UIEventListener.SetOnClickEvent(m_LockSprite.gameObject , StageClickEvent);
			}
		}
		// 하드도전
		else
		{
			//hide star
			if(m_Star != null && m_Star.Length > 0)
				m_Star[0].transform.parent.gameObject.SetActive(false);
			// In chapter 0 a stage is unlocked only when the saved final cleared stage is at least
			// its converted index.
			int c_id = CustomPlayerPrefs.GetIntData( DataKey.FinalClearStage);
			if(c_id >= id)
			{
				string temp = m_ButtonSprite.spriteName;
				m_ButtonSprite.spriteName = temp.Replace("_non" , string.Empty);
			}
			else
			{
				m_LockSprite.SetActive(true);
				UIEventListener.SetOnClickEvent(m_LockSprite.gameObject , StageClickEvent);
			}
		}

		// 라벨 변경 및 오브젝트 이름 변경
		string labelString = string.Format("{0} - {1}" , chapter , stage);
		// The label and object name become, for example, "2 - 5" for chapter 2, stage 5.
		m_StageLabel.text = labelString;
		gameObject.name = labelString;

		// 이벤트 셋팅
		m_Event = _event;
	}

	void StageClickEvent(GameObject go)
	{
		// 잠김 상태와 값 없음 상태는 클릭 이벤트 날리지 않음.
		if(go.name == "Lock")
		{
			//클릭시 잠긴 스테이지 임을 알리는 팝업
			if(lockStageClickPanel != null && lockStageClickPanel.gameObject != null && lockStageClickPanel.gameObject.activeSelf)
				return;

			// A popup that is already visible is reused by the return above, so repeated clicks do
			// not stack panels.
			lockStageClickPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL , false);
			if(lockStageClickPanel)
				lockStageClickPanel.SendMessage("SetText", 13100097, SendMessageOptions.DontRequireReceiver);
			
			if(IsInvoking("LockStagePopupDelayHide"))
				CancelInvoke("LockStagePopupDelayHide");

			// Any pending hide is cancelled first, so the popup stays up for one second after the
			// latest click.
			Invoke ("LockStagePopupDelayHide", 1f);

			return;
		}

		// 스타트 클릭 처리
		if(Select) Singleton<CommandManager>.instance.Excute(UIStageSelectPanel.GameStartString);
		else
		{
			DataManager dataManager = UnitySingleton<DataManager>.instance;
			dataManager.Chapter = m_Chapter;
			dataManager.Stage = m_Stage;

			if(m_Event != null)
				m_Event(go);
		}
	}

	void LockStagePopupDelayHide ()
	{
		// Cancels any hide still pending, then hides the popup only if it is still visible.
		CancelInvoke ("LockStagePopupDelayHide");
		if(lockStageClickPanel != null && lockStageClickPanel.gameObject != null && lockStageClickPanel.gameObject.activeSelf)
			lockStageClickPanel.gameObject.SetActive(false);
	}
}

/*
 * Shows the player's currency counts (mandoo, money, cash, upStone), a mandoo recharge countdown,
 * and the notice, postbox, option, shop and revert buttons in a top bar. Awake_Init restores the
 * label texts that OnDestroy saved to CustomPlayerPrefs, and Init wires the click handlers and
 * registers a flush command. A refresh runs through UpdateGoods or UpdateExternalGoods. During the
 * tutorial these read local prefs; otherwise they send a UserChargeCoin request, and its callbacks
 * fill the labels, may start the per-second UpdateMandooTimer, and then check the postbox mark and
 * the daily quest. GoodsRightMove slides the bar aside for a sub-panel and stores that panel and a
 * one-shot action, and RevertLobbyButtonClick undoes this.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



	public class UIGoodsPanel : UIPanelBase {
		public UIButton				notificationsButton;			// 이벤트버튼
		public UIButton				messageButton;					// 우편함버튼
		public UIButton				optionButton;					// 환경설정버튼
		public UIButton				revertButton;					// 되돌아가기 버튼

		public UILabel				currentPanelLabel;				// 특정 패널로 바뀔경우 해당 패널의 이름이 붙는 Label
		
		public UILabel				mandoo;							// 731 // 만두
		public UILabel				mandooTimer;					// 732
		public GameObject			mandooButton;					// 733 // 만두 구매버튼

		public UILabel				money;							// 734 // 돈
		public GameObject			moneyButton;					// 735 // 돈 구매버튼

		public UILabel				cash;							// 736 // 캐쉬
		public GameObject			cashButton;						// 737 // 캐쉬 구매버튼

		public UILabel				upStone;						// 738 // 업스톤
		public GameObject			upstoneButton;					// 739 // 업스톤 구매버튼
		public GameObject			goodsParent;					// 739 // 굿즈 뷰 전체 

		public GameObject			goodsButton;					// UIButton

		public GameObject			optionsParent;					// 옵션창과 우편함이 들어가는 부모 객체


		/// <summary>
		/// Countdown state. UserChargeCoinCallBack sets these values, and UpdateMandooTimer
		/// decrements them once per second.
		/// </summary>
		private int					mandooMin = 0;					// 만두 충전 시간
		private int					mandooSec = 0;


		/// <summary>
		/// Set by GoodsRightMove when it is given a panel. RevertLobbyButtonClick later hides or
		/// ends this panel, and MessageButtonClick hides it.
		/// </summary>
		private UIPanelBase			currentShowPanel = null;		// 페널 최적화 위해 선언

		private UIPostBoxPanel		messagePanel = null;			// 우편함 패널
		private UIOptionPanel		optionPanel = null;				// 옵션 패널

		/// <summary>
		/// A one-shot action stored by GoodsRightMove. RevertLobbyButtonClick runs it and clears
		/// it.
		/// </summary>
		private Action				revertAction = null;			// 이전 화면으로 가기위해서 생성

		/// <summary>
		/// Each GoodsRightMove call overwrites this value. When true, the revert path calls
		/// AnimationEndSuccess on currentShowPanel instead of only deactivating it.
		/// </summary>
		private bool 				isDestroyPanel = false;			// 화면전환이 필요한 패널 호출후 이전 화면으로 복구시 삭제 필요여부 결정 하는 변수

		/// <summary>
		/// Key under which Init registers UIGoodsPanelFlushCommand with CommandManager. OnDestroy
		/// removes the same key.
		/// </summary>
		public static string		goodsPanelFlush = "goodsPanelFlush";

		/// <summary>
		/// Stored by UpdateExternalGoods(Action). It is invoked once after the currency labels are
		/// filled, then set back to null.
		/// </summary>
		private Action				receiveCallBack = null;

		public GameObject			todayQuestRoot;

		/// <summary>
		/// Re-registers this panel with LobbyController every time it is enabled, so the controller
		/// always holds the current instance.
		/// </summary>
		void OnEnable()
		{
			///>Panel Cache
			Singleton<LobbyController>.instance.SetGoodsPanelCache(this);

		}

		/// <summary>
		/// Only after the tutorial is cleared (flag equals 1), the labels show the texts saved by
		/// OnDestroy until a server reply replaces them.
		/// </summary>
		public override void Awake_Init(){
			base.Awake_Init();

			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
        	{
				money.text = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.goodsPanelMoney);
				cash.text = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.goodsPanelJewel);
				mandoo.text = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.goodsPanelMandu);
				mandooTimer.text = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.goodsPanelManduTime);
				upStone.text = CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.goodsPanelUpstone);
			}

			// These stay hidden until GoodsRightMove(true) shows them for a sub-panel.
			revertButton.gameObject.SetActive(false);
			currentPanelLabel.gameObject.SetActive(false);

			///>상단바 슬라이드 애니메이션을 하기 위해서
			goodsParent.SetActive(true);
		}

		public override void Init() {
			base.Init();
			
			///>이벤트 페널 처림 캐쉬되지않으면 이전 객체가 리턴되기 때문에 적용 안됨
			UIEventListener.Get(notificationsButton.gameObject).onClick = NotificationsButtonClick;
			UIEventListener.Get(messageButton.gameObject).onClick = MessageButtonClick;
			UIEventListener.Get(optionButton.gameObject).onClick = OptionButtonClick;

			UIEventListener.Get(cashButton).onClick = JewelButtonClick;
			UIEventListener.Get(moneyButton).onClick = MoneyButtonClick;
			UIEventListener.Get(mandooButton).onClick = ManduButtonClick;
			UIEventListener.Get(upstoneButton).onClick = UpstoneButtonClick;
			UIEventListener.Get(revertButton.gameObject).onClick = RevertLobbyButtonClick;
			/////////////////////////////////////////////////////////
			
			Singleton<CommandManager>.instance.Add(goodsPanelFlush, new UIGoodsPanelFlushCommand(this));
		}

		/// <summary>
		/// The timer is cancelled only while the object is active, but the text is reset to 0:00 in
		/// every case.
		/// </summary>
		public void StopManduTimer()
		{
			if(gameObject != null)
			{
				if(gameObject.activeSelf)
				{
					CancelInvoke("UpdateMandooTimer");
				}
			}

			mandooTimer.text = "0:00";
		}

		/// <summary>
		/// If GetNewMessage contains "0", there is no new mail. The flag is written to prefs first,
		/// and the "New" child of the message button is then shown or hidden from that stored
		/// value.
		/// </summary>
		public void PostBoxNewMarkFlush()
		{
			if(UnitySingleton<NetworkTableHelper>.instance.GetNewMessage().Contains("0"))
			{
				CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, false);
			}
			else
			{
				CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, true);
			}
			
			if(CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.MsgNew) == true)
			{
				messageButton.transform.FindChild("New").gameObject.SetActive(true);
			}
			else
			{
				messageButton.transform.FindChild("New").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Does nothing until the tutorial is cleared. If the stored day differs from today, new
		/// quests are generated and auto-login runs; otherwise the today-quest panel is shown
		/// directly.
		/// </summary>
		public void BeforeDayAndTodaySameConfirm()
		{
			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
			{	///>튜토리얼을 건너뛰기와 튜토리얼을 한후 퀘스트 생성을 위함

				bool check = UtilManager.IsDayBeforeAndTodaySameConfirm();

				///>날짜가 이전과 다를경우
				if(!check)
				{
					StartGenerateEvent();
				}
				else
				{
					LoginAfterActionFromTodayQuest();
				}
			}
		}

		///>퀘스트 만들기
		private void StartGenerateEvent()
		{
			// Quest creation and auto-login start one after another without waiting on each other.
			// The quest panel appears from the creation callback, and the login result arrives in
			// LoginCallBack.
			UnitySingleton<DataManager>.instance.CreateTodayQuest(()=>{
				LoginAfterActionFromTodayQuest();
			});
			
			///>자동로그인
			Singleton<NetworkTableController>.instance.UserLogin(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.devices_id),
																 CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth),
																 LoginCallBack);
		}

		/// <summary>
		/// On RET_OK in the lobby state, asks the lobby panel to show attendance, and any exception
		/// from that call is swallowed. On any other code, shows a two-button popup: OK calls
		/// UserLogin again with this same callback, so it can retry until success, and Cancel quits
		/// the application.
		/// </summary>
		private void LoginCallBack(string ret_code, string data)
		{
			if(ret_code == "RET_OK")
			{
				if(UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_LOBBY)
				{
					try
					{
						Singleton<LobbyController>.instance.GETLobbyPanel.ExternalCallShowAttendancePanel();
					}
					catch(Exception)
					{}
				}
			}
			//토큰만로그인후 페북로그인 하지않았을경우
			else 
			{
				UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, LoginNetworkErrorOk, LoginNetworkErrorCancel, 0, 15);//15	네트워크 통신이 원활하지 않습니다.
			}
		}

		private void LoginNetworkErrorOk(GameObject go)
		{
			///>자동로그인
			Singleton<NetworkTableController>.instance.UserLogin(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.devices_id),
																 CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth),
																 LoginCallBack);
		}
		private void LoginNetworkErrorCancel(GameObject go)
		{
			///>게임종료 Ok
			Application.Quit();
		}

		///>토큰인증 및 로그인 완료후 데일리퀘스트 팝업을 띄우기위해
		private void LoginAfterActionFromTodayQuest()
		{
			// If the quest panel is already open, nothing happens, so the today-quest popup does
			// not stack on it.
			bool check = UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.QUEST_PANEL);

			///>Q보상
			if(check)
			{
				return;
			}

			if(UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_LOBBY)
			{
				// Outside the lobby state nothing is shown. An already-active today-quest panel is
				// reused; otherwise UIManager opens one. In both cases SetQuest refreshes its
				// content.
				Transform t = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.TODAY_QUEST_PANEL);
				UITodayQuestPanel tp = null;

				if(t)
				{
					tp = t.GetComponent<UITodayQuestPanel>();
					if(tp)
					{
						tp.SetQuest();
					}
				}
				else
				{
					UIPanelBase u = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TODAY_QUEST_PANEL, true);
					
					if(u)
					{
						tp = u as UITodayQuestPanel;
						if(tp)
						{
							tp.SetQuest();
						}
					}
				}
			}
		}

		public override void OnDestroy()
		{
			// Stops the countdown and unregisters the command. When the tutorial is cleared, it
			// saves the current label texts for Awake_Init to restore.
			CancelInvoke("UpdateMandooTimer");
			
			Singleton<CommandManager>.instance.Remove(goodsPanelFlush);
			
			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
        	{
				CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.goodsPanelMoney, money.text);
				CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.goodsPanelJewel, cash.text);
				CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.goodsPanelMandu, mandoo.text);
				CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.goodsPanelManduTime, mandooTimer.text);
				CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.goodsPanelUpstone, upStone.text);
			}

			base.OnDestroy();
		}

		#region 버튼주요 클릭 이벤트
		#region 캐쉬 아이템 판매 버튼
		/// <summary>
		/// Each currency button opens the cash shop on its own market item type.
		/// </summary>
		private void JewelButtonClick(GameObject go) {
			Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, false);
		}
		#endregion

		#region 돈 아이템 판매 버튼
		private void MoneyButtonClick(GameObject go) {
			Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.MONEY, false);
		}
		#endregion

		#region 만두 아이템 판매 버튼
		private void ManduButtonClick(GameObject go) {
			Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.MANDU, false);
		}
		#endregion

		#region 업스톤 아이템 판매 버튼
		private void UpstoneButtonClick(GameObject go) {
			Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.UPSTONE, false);
		}
		#endregion

		#region 노티패널을 띄우는 버튼
		private void NotificationsButtonClick(GameObject go) {
			// Opens the notice panel and loads the lobby notice page from AndroidNoticeUrl into
			// its web view.
			UIPanelBase p = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL, false);
			if(p) {
				UINoticePanel notice = p as UINoticePanel;
				if(notice) {
					///.웹뷰로드방식
					notice.ShowWebView(UINoticePanel.NoticeWindowType.Notice_Lobby, LANVAREX.NetworkEventUrl.AndroidNoticeUrl, null, null);
				}
			}
		}
		#endregion

		#region 우편함 패널 띄우기
		private void MessageButtonClick(GameObject go)
		{
			// The new-mail mark is cleared even when the postbox is already open and the method
			// returns early.
			CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, false);
			messageButton.transform.FindChild("New").gameObject.SetActive(false);


			///>페널 최적화 MessageButton 객체눌렀을경우 화면전환 오류 방지를 위함
			if(messagePanel != null && messagePanel.gameObject.activeSelf == true)
			{
				return;
			}

			#region 캐릭터 창이 넘겨진 상태라면 원래대로 돌린후 우편함 패널 띄우기
			bool check = UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.CHARACTERINFO_PANEL);
			if(check) 
			{			
				// With the character info panel up, ShowMessageBox is passed to the
				// characterChange command as a callback, so the postbox opens only after that
				// screen is handled.
				Singleton<CommandManager>.instance.Excute(UIBuyCharacterPanel.characterChange, (Action)ShowMessageBox); // 월드페널 실행
			}
			#endregion

			else {
				#region 스킬정보 패널 켜져있을경우 강제 종료
				if(UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.SKILLINFO_PANEL))
				{
					UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.SKILLINFO_PANEL);
					///> 스킬정보 패널에 x버튼누를경우 강제로 사라지도록 타격을 줌 페널 계층 시스템의 한계로 인해
				}
				#endregion

				#region 친구패널이 켜져있을경우 닫은후 우편함 띄우기
				if(UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.FRIEND_PANEL))
				{
					UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.FRIEND_PANEL);
				}
				#endregion

				// Hides any sub-panel shown through GoodsRightMove. RevertLobbyButtonClick then
				// restores the bar and also runs any pending revertAction before the postbox
				// opens.
				if(currentShowPanel != null) {
					UnitySingleton<UIManager>.instance.HidePanel(currentShowPanel); // 월드페널 실행 및 우편함 패널 끄기
				}

				if(revertButton != null && revertButton.gameObject != null) {
					RevertLobbyButtonClick(revertButton.gameObject);
				}

				ShowMessageBox();
			}
		}
		#endregion

		/// <summary>
		/// The first call creates the postbox through UIManager and caches it. Later calls
		/// reactivate the cached instance.
		/// </summary>
		private void ShowMessageBox() {
			if(messagePanel == null) {
				messagePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POSTBOX_PANEL, false) as UIPostBoxPanel;
			}
			else {
				messagePanel.gameObject.SetActive(true);
			}
		}

		#region 설정 패널 띄우기
		/// <summary>
		/// Uses the same create-once-then-reactivate pattern as the postbox, and returns early
		/// while the option panel is already showing.
		/// </summary>
		private void OptionButtonClick(GameObject go) {
			///>페널 최적화 OptionButton 객체눌렀을경우 화면전환 오류 방지를 위함

			if(optionPanel != null && optionPanel.gameObject.activeSelf == true)
			{
				return;
			}

			if(optionPanel == null) {
				optionPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.OPTION_PANEL, false) as UIOptionPanel;
			}
			else {
				optionPanel.gameObject.SetActive(true);
			}
		}
		#endregion

		public void ExternalCallRevertLobbyButton()
		{
			// Passes the revert button itself, so the lobby branch hides that button.
			RevertLobbyButtonClick(revertButton.gameObject);
		}

		#region 풍선 -> 인젤칸 구인단 -> 까페 등 다른 상태에서 로비로 되돌아가는 버튼
		/// <summary>
		/// Only the lobby and stage-select states change layout, and any other state skips the
		/// switch. In the lobby, the clicked object is hidden, or the revert button when go is
		/// null. The bar slides back, and the current panel is deactivated or, if isDestroyPanel is
		/// set, ended. The character is then reset to idle, the object returned by the
		/// characterEquipmentChange command is reactivated, and so is the exp controller.
		/// </summary>
		private void RevertLobbyButtonClick(GameObject go) {
			switch(UnitySingleton<UIStateManager>.instance.FSM.Current_State) {
				case UIStateManager.UI_STATE.STATE_LOBBY:
					if(currentPanelLabel != null) {
						currentPanelLabel.gameObject.SetActive(false);
					}

					if(go != null) {
						go.SetActive(false);
					}
					else {
						revertButton.gameObject.SetActive(false);
					}

					// Passes isDestroyPanel back in, so its value is kept rather than reset to the
					// default false.
					GoodsRightMove(false, isDestroyPanel);

					if(currentShowPanel != null) {
						if(!isDestroyPanel) {
							currentShowPanel.gameObject.SetActive(false);
						}
						else {
							currentShowPanel.AnimationEndSuccess();
						}
					}

					Singleton<CommandManager>.instance.Excute(UICharacterControllPanel.characterEquipmentChange
																		, null, Vector3.zero , LANVAREX.CharacterLobbyState.STATE_IDLE, string.Empty);

					GameObject oGo = Singleton<CommandManager>.instance.Excute<GameObject>(UICharacterControllPanel.characterEquipmentChange) as GameObject;
					if(oGo != null) {
						oGo.SetActive(true);
					}

					GameObject expGo = Singleton<CommandManager>.instance.Excute<GameObject>(UILobbyExpController.expControllerActivate) as GameObject;
					if(expGo != null){
						expGo.SetActive(true);
					}
					
					break;
				case UIStateManager.UI_STATE.STATE_STAGESELECT:
					currentPanelLabel.gameObject.SetActive(false);
					revertButton.gameObject.SetActive(false);
					break;
			}

			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				// While the tutorial is not cleared, the click also advances the tutorial finger
				// pointer.
				Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
			}
			
			///>단발성 Action 이전 화면에 맞는것을 한번만 실행
			if(revertAction != null) {
				// The action is cleared before it runs. If the action calls GoodsRightMove with a
				// new leftMoveAction, that new action survives, and a repeated revert does not run
				// the old one again.
				Action action = revertAction;
				revertAction = null;
				action();
			}
		}
		#endregion

		///.좌우 하단바 슬라이딩 되게 하는 함수
		public void GoodsRightMove(bool isMove, bool isDestroy = false
											, UIPanelBase showingPanel = null
											, Action leftMoveAction = null) {
			///>단발성 Action 이전 화면에 맞는것을 한번만 실행
			if(leftMoveAction != null) {
				revertAction = leftMoveAction;
			}

			///>페널 최적화 현재 페널로 화면이 전환될때 재활용함
			if(showingPanel != null) {
				currentShowPanel = showingPanel;
			}

			isDestroyPanel = isDestroy;
			
			if(isMove) {
				revertButton.gameObject.SetActive(true);
				if(currentPanelLabel.gameObject.activeSelf==false) 
				{
					currentPanelLabel.gameObject.SetActive(true);
				}
				switch(UnitySingleton<UIStateManager>.instance.FSM.Current_State) {
					case UIStateManager.UI_STATE.STATE_LOBBY:						
							// In the lobby, the message button takes the world position of the
							// hidden option button. The false branch restores it to local position
							// (461, 291).
							messageButton.transform.position = optionButton.transform.position;
							optionButton.gameObject.SetActive(false);
							notificationsButton.gameObject.SetActive(false);
						break;
					case UIStateManager.UI_STATE.STATE_STAGESELECT:
							messageButton.gameObject.SetActive(false);
							notificationsButton.gameObject.SetActive(false);
						break;
				}

				///>원래 패널 코드 슬라이딩

				goodsParent.transform.localPosition = Vector3.right * 213f + Vector3.up * 0f;
			}
			else {
				switch(UnitySingleton<UIStateManager>.instance.FSM.Current_State) {
					case UIStateManager.UI_STATE.STATE_LOBBY:
							messageButton.transform.localPosition = Vector3.right * 461f + Vector3.up * 291f;
							optionButton.gameObject.SetActive(true);
							notificationsButton.gameObject.SetActive(true);

							goodsParent.transform.localPosition = Vector3.zero;
						break;
					case UIStateManager.UI_STATE.STATE_STAGESELECT:
							messageButton.gameObject.SetActive(true);
							notificationsButton.gameObject.SetActive(true);

							goodsParent.transform.localPosition = Vector3.zero;
						break;
				}
			}
		}
		#endregion

		#region 외부에서 특정 상태 갱신을 요청했을 경우
		///>ActionEvent후 전래의 방식으로 화면 갱신이 안되는문제
		///>상점, 까페, 월드등 화면 뒤에 레이블 전환
		public void RevertLobbyStateFlush(int changeLabelId) {
			// Shows the panel-name label with the text that DataManager returns for the given id.
			currentPanelLabel.gameObject.SetActive(true);
			currentPanelLabel.text = UnitySingleton<DataManager>.instance.GetText(changeLabelId);
		}
		#endregion

		#region 재화 갱신 함수
		/// <summary>
		/// In the tutorial, shows local prefs values with commas and a fixed 0:00 timer. Otherwise
		/// the server reply goes to UserChargeCoinCallBack, which also drives the countdown.
		/// </summary>
		private void UpdateGoods() {
			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				mandoo.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialMandu));
				mandooTimer.text = "0:00";
				
				money.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialMoney));
				cash.text =  NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialJewel));
				upStone.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialUpstone));
			}
			else
			{
				Singleton<NetworkTableController>.instance.UserChargeCoin(UserChargeCoinCallBack);
			}
		}
		#endregion

		#region 재화 갱신 함수
		/// <summary>
		/// Same as UpdateGoods, except the server reply goes to UserChargeCoinThumCallBack, which
		/// leaves the countdown untouched.
		/// </summary>
		public void UpdateExternalGoods() {
			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				mandoo.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialMandu));
				mandooTimer.text = "0:00";
				
				money.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialMoney));
				cash.text =  NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialJewel));
				upStone.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialUpstone));
			}
			else
			{
				Singleton<NetworkTableController>.instance.UserChargeCoin(UserChargeCoinThumCallBack);
			}
		}
		#endregion

		#region 재화 갱신 함수
		/// <summary>
		/// A null action keeps any callback stored earlier. In the tutorial the callback runs at
		/// once; otherwise it runs from UserChargeCoinThumCallBack after the labels are set.
		/// </summary>
		public void UpdateExternalGoods(Action action) {
			if(action != null) {
				receiveCallBack = action;
			}
			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				mandoo.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialMandu));
				mandooTimer.text = "0:00";
				
				money.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialMoney));
				cash.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialJewel));
				upStone.text = NGUIHelper.ReturnNumberAddComma(CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialUpstone));
				
				if(receiveCallBack != null) {
					receiveCallBack();
					receiveCallBack = null;
				}
			}
			else
			{
				Singleton<NetworkTableController>.instance.UserChargeCoin(UserChargeCoinThumCallBack);
			}
		}
		#endregion

		///.코인수급 요청에 따른 콜백 썸 스태이지 선택후 출격클릭
		private void UserChargeCoinThumCallBack(string ret_code, string data) {
			if(ret_code == "RET_OK") {
				try {
					NetworkPacketProtocol.CGoodsResources result = UnitySingleton<NetworkTableHelper>.instance.GetGoods();

					int iCoin = int.Parse(result.coin);
					int iPlusCoin = int.Parse(result.plus_coin); //또르르에서 주는 만듯.

					int iAllCoin = iCoin+iPlusCoin;

					mandoo.text = iAllCoin.ToString();
					
					money.text = NGUIHelper.ReturnNumberAddComma(int.Parse(result.money));
					cash.text = NGUIHelper.ReturnNumberAddComma(int.Parse(result.cash));
					upStone.text = NGUIHelper.ReturnNumberAddComma(int.Parse(result.up_stone));

					if(receiveCallBack != null) {
						receiveCallBack();
						receiveCallBack = null;
					}

					PostBoxNewMarkFlush();

					BeforeDayAndTodaySameConfirm();
				} catch {
					
				}

				Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyFriendNewMarkFlush);
			}
			///.지정된 아이디가 없을 경우 (통신실패)
			else if(data == "E_NO_USER") {
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotCharacter, null, 0, 13000103);
			}
            
		}

		///.코인수급 요청에 따른 콜백
		private void UserChargeCoinCallBack(string ret_code, string data) {
			if(ret_code == "RET_OK") {
				try {
					NetworkPacketProtocol.CGoodsResources result = UnitySingleton<NetworkTableHelper>.instance.GetGoods();

					//만두 충전 시간 체크하는 부분
					int iCoin = int.Parse(result.coin);
					int iPlusCoin = int.Parse(result.plus_coin); //또르르에서 주는 만듯.

					int iAllCoin = iCoin+iPlusCoin;

					// At six or more mandoo there is no countdown: the timer stops and 0:00 is
					// shown.
					if(iAllCoin >= 6)
					{
						if(gameObject != null)
						{
							if(gameObject.activeSelf)
							{
								CancelInvoke("UpdateMandooTimer");
							}
						}
						
						mandooTimer.text = "0:00";
					}
					else
					{
						int sever_time = Convert.ToInt32(result.coin_charge_time);

						int db_time = Convert.ToInt32(result.db_time);

						// The next charge is due 360 seconds after coin_charge_time. For example,
						// with charge time 1000 and db_time 1100, charge_time is 1360 - 1100 = 260
						// seconds and mandooMin is 4.
						int canCharge_time =  sever_time + 360;

						int charge_time =  canCharge_time - db_time;

						mandooMin = charge_time / 60;

						///>오류NullException 방지를 위해 null일 경우 실행을 거부함
						if(gameObject != null) {
							if(gameObject.activeSelf) {
								if(IsInvoking("UpdateMandooTimer"))
								{
									// If a countdown is already running, it is reset to 5:59 and
									// keeps running instead of being recomputed.
									mandooMin = 5;
									mandooSec = 59;
									mandooTimer.text = "5:59";
								}
								else
								{
									// mandooSec is the absolute difference between
									// SecondFromMinute(mandooMin) and charge_time. The first tick
									// fires immediately, then one follows every second.
									mandooSec = Mathf.Abs(Singleton<NGUIHelper>.instance.SecondFromMinute(mandooMin) - charge_time);

									mandooTimer.text = string.Format("{0}:{1}{2}", mandooMin, mandooSec < 10?"0":string.Empty, mandooSec);

									if(IsInvoking("UpdateMandooTimer")) {
										CancelInvoke("UpdateMandooTimer");
									}

									InvokeRepeating("UpdateMandooTimer", 0f, 1f);
								}
							}
						}
					}

					// Labels are filled after the timer logic. A parse failure above is swallowed
					// and leaves the labels unchanged.
					mandoo.text = iAllCoin.ToString();
					
					money.text = NGUIHelper.ReturnNumberAddComma(int.Parse(result.money));
					cash.text = NGUIHelper.ReturnNumberAddComma(int.Parse(result.cash));
					upStone.text = NGUIHelper.ReturnNumberAddComma(int.Parse(result.up_stone));

					Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyFriendNewMarkFlush);

					PostBoxNewMarkFlush();

					BeforeDayAndTodaySameConfirm();
				} catch (Exception) {
					
				}
			}
			///.지정된 아이디가 없을 경우 (통신실패)
			else if(data == "E_NO_USER") {
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NotCharacter, null, 0, 13000103);
			}
            
		}


		/// <summary>
		/// OK on the no-user popup sends the UI state machine to the title.
		/// </summary>
		private void NotCharacter(GameObject go)
		{
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);
		}
		#region 만두 충전 시간을 갱신하는 함수
		/// <summary>
		/// Each tick shows the time, then decrements mandooSec. For example, 1:00 shows and sec
		/// becomes -1; the next tick borrows to 0:59. Once 0:00 has shown, every later tick calls
		/// UpdateGoods until the server reply resets the timer to 5:59 or cancels it.
		/// </summary>
		void UpdateMandooTimer() {
			if(mandooMin <= 0 && mandooSec < 0)
			{
				UpdateGoods();
			}
			else
			{
				if(mandooSec < 0)
				{
					mandooMin = mandooMin - 1;
					mandooSec = 59;
				}

				mandooTimer.text = string.Format("{0}:{1}{2}", mandooMin, mandooSec<10?"0":string.Empty, mandooSec);
			}

			mandooSec--;
		}
		#endregion
		
		#region 대기 시간이나 응원게임을 하다가 돌아왔을때 새로운 만두 충전시간을 요청하는 함수
		///>앱을 강제종료 했을때 어플 다시 들어옴
		private void OnApplicationFocus(bool isFocused) {
			///>어플 포커스를 가지고 있는데 캐쉬샵 상점이나 친구 패널이 열려있음 업데이트 요청 거부
			if(isFocused) {
				// Skipped while the cash shop or friend panel is open.
				bool check = UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.CASH_SHOP_PANEL);
				if(check) {
					return;
				}
				
				check = UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.FRIEND_PANEL);
				if(check) {
					return;
				}

				// The timer is cancelled first, so the reply takes the recompute branch rather
				// than the 5:59 reset.
				if(IsInvoking("UpdateMandooTimer")) {
					CancelInvoke("UpdateMandooTimer");
				}

				UpdateGoods();
			}
		}
		#endregion
	}

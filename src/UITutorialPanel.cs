/*
 * Runs a numbered, step-by-step tutorial on top of the lobby and game screens. For each step id,
 * ShowLorrovioPopup loads the dialogue text, shows or hides the guide and its text box, and saves
 * the id as the last played step. It then asks TutorialActionController whether the step has an
 * action, and TutorialAction sends that action number to a handler that highlights one UI element.
 * There are two ways to highlight: SetFingerPosition shows copies of a button and its label above
 * the dark background, while SetSpecialFingerPosition lays the real element out above it and
 * remembers where it came from. ClickedFingerPoint and ClickedBackGround then read the saved step
 * back, undo the highlight, add one to the id and show the next step. The isActionPossible and
 * isActionIcon flags decide which clicks may advance.
 */
using UnityEngine;

public class UITutorialPanel : UIPanelBase {

	/// <summary>
	/// The depth of this sprite is the base for all highlighting: copied buttons get depth + 1,
	/// labels one above their icon, and New badges depth + 2, so they draw above the dark layer.
	/// Each step turns it on or off through GetTutorialPanelBlackTextureActivate.
	/// </summary>
	public GameObject tutorialBackGround;
	/// <summary>
	/// Layer that blocks touches, shown instead of the dark background by ShowNoTouchGround(true).
	/// LobbyBalloonShow01 also makes it a click target that runs ClickedBackGround.
	/// </summary>
	public GameObject tutorialNoTouchGround;

	// Game Scene의 튜토리얼때 쓰는 것
	public GameObject lorrovio;
	public GameObject lorrovioConversationBox;
	/// <summary>
	/// Dialogue label. It is cleared and hidden whenever a step has no text, so the previous step's
	/// words never stay on screen.
	/// </summary>
	public UILabel chsunTalkWords;

	// 로비씬 튜토리얼때 쓰는 것
	public GameObject balloon1;
	public GameObject balloon2;

	/// <summary>
	/// Pointer placed by FingerPointPosition. It is hidden when a step has no action and when the
	/// no-touch layer is up.
	/// </summary>
	public GameObject finger;
	/// <summary>
	/// Local position of the element that SetSpecialFingerPosition moved, kept so that
	/// SetSpecialIconRevert can put it back exactly there. originalPosLabel does the same for its
	/// label.
	/// </summary>
	private Vector3 originalPos = new Vector3();
	private Vector3 originalPosLabel = new Vector3();
	/// <summary>
	/// Set only by SetSpecialFingerPosition. While both the target and its parent are non-null,
	/// SetSpecialIconRevert puts the element back under that parent. Several step handlers set them
	/// to null so that a revert does nothing.
	/// </summary>
	private GameObject targetParentGo = null;
	private GameObject targetGo = null;
	private GameObject targetLabelParentGo = null;
	private GameObject targetLabelGo = null;

	/// <summary>
	/// The SetFingerPosition pair: the originals are hidden and the copies shown. SetIconRevert
	/// swaps them back and leaves these references in place.
	/// </summary>
	private GameObject iconOriginal;
	private GameObject iconCopy;
	private GameObject iconNameOriginal;
	private GameObject iconNameCopy;

    /// <summary>
    /// True while the current step has a non-zero action number. In that state, background clicks
    /// advance only while a balloon is showing or the lobby tutorial is marked complete.
    /// </summary>
    private bool isActionIcon = false;

    /// <summary>
    /// Gate for both click handlers. ShowLorrovioPopup clears it at the start of each step, and it
    /// is set again either at once for an action step or 0.5 s later by ActionDelay.
    /// </summary>
    private bool isActionPossible = false;

	private bool isUseAction = false;

	/// <summary>
	/// Current step id. Both click handlers reload it from the TutorialLatestPlayTextID save point
	/// before adding one. ExternalCall uses the field's own value.
	/// </summary>
	private int latestPlayID = 0;
	private int actionNumber = 0;

    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
        // Registers this panel in LobbyController's cache. The step handlers below reach the panel
        // through LobbyController.GETTutorialPanel.
        Singleton<LobbyController>.instance.SetTutorialPanelCache(this);
		tutorialBackGround.SetActive(true);
    }

	public override void Init()
	{
		base.Init();
    }

	public void ShowNoTouchGround(bool isActivate)
	{
		// Hides all dialogue first, then swaps the layers. With true, the dark background and the
		// finger go off and the no-touch layer comes on; with false, the reverse happens.
		lorrovio.SetActive(false);
		lorrovioConversationBox.SetActive(false);
		chsunTalkWords.text = string.Empty;
		chsunTalkWords.gameObject.SetActive(false);
		tutorialBackGround.SetActive(!isActivate);
		tutorialNoTouchGround.SetActive(isActivate);
		finger.SetActive(!isActivate);
	}

	public void FingerActivate(bool isActivate)
	{
		finger.SetActive(isActivate);
	}

	public void HidePreEventObject()
	{
		// Undoes both ways of highlighting: first the copies are hidden and the originals shown,
		// then any moved element goes back to its parent.
		SetIconRevert();
		SetSpecialIconRevert();
	}

    /// <summary>
    /// 게임씬에서는 ID만 1증가시킨다. 액션은 별개로 존재하지 않는다
    /// </summary>
    public void ExternalCall()
    {
        // Moves to the next step from the field's value, without reading the save point back as
        // the click handlers do.
        latestPlayID++;
        ShowLorrovioPopup(latestPlayID);
    }

    /// <summary>
    /// 게임씬은 별개 ID만 갱신한다
    /// </summary>
    public void NoAddIDExternalCall()
    {
        // Shows the current step again without moving forward.
        ShowLorrovioPopup(latestPlayID);
    }

    public void LorrovioScaleComplete()
    {
        // Hooks background clicks to ClickedBackGround. Until this runs, clicks on the dark
        // background have no handler set here.
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(tutorialBackGround, ClickedBackGround, false);
    }

    public void ShowLorrovioPopup(int id = 0)
    {
        // Both flags start false for every step, so clicks that arrive while the step is being set
        // up are ignored.
        isActionPossible = false;
        isActionIcon = false;
		// The background is switched on first; the per-step value applied further down decides
		// whether it finally stays on.
		tutorialBackGround.SetActive(true);

        string conversTxt = UnitySingleton<DataManager>.instance.GetTutorialText(id);
        // Text that is empty, is "0" or contains "blank" means no dialogue for this step, so the
        // guide and the box are hidden.
        if (UtilManager.StringNullCheck(conversTxt)
			|| conversTxt == "0"
			|| conversTxt.Contains("blank"))
        {
            lorrovio.SetActive(false);
            lorrovioConversationBox.SetActive(false);
			chsunTalkWords.text = string.Empty;
			chsunTalkWords.gameObject.SetActive(false);
        }
        else
        {
			// The data stores line breaks as the two characters backslash and n. They are turned
			// into real newlines before display.
			conversTxt = conversTxt.Replace(@"\n", "\n");
            lorrovio.SetActive(true);
            lorrovioConversationBox.SetActive(true);
			// The label always goes to the fixed local position (-235, 213) inside the box.
			chsunTalkWords.transform.localPosition = Vector3.right*-235f + Vector3.up*213f;
			chsunTalkWords.gameObject.SetActive(true);
            chsunTalkWords.text = conversTxt;


        }

		//마지막으로 플레이한 텍스트 아이디를 저장한다
		UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, id);
		// Per-step choice of whether the dark background stays visible; this replaces the true set
		// above.
		tutorialBackGround.SetActive(UnitySingleton<TutorialActionController>.instance.GetTutorialPanelBlackTextureActivate(id));
		// GetTutorialActionNumber takes no id of its own. It is read right after
		// TutorialActionConfirm(id) has been called for this step.
		isUseAction = UnitySingleton<TutorialActionController>.instance.TutorialActionConfirm(id);
		if (isUseAction)
		{
			actionNumber = UnitySingleton<TutorialActionController>.instance.GetTutorialActionNumber();
			// Action number 0 sends nothing and leaves both flags false until ActionDelay runs.
			if (actionNumber != 0)
			{
				// For an action step, clicks are allowed at once, and isActionIcon makes
				// ClickedBackGround ignore plain background taps.
				isActionPossible = true;
				isActionIcon = true;
				TutorialAction(actionNumber);
			}
		}
		else
		{
			//액션넘버가 없다면, 손가락을 비홀성화시킨다
			finger.SetActive(false);
		}

        // Restarts the 0.5 s timer so that fast step changes do not leave an older timer running.
        // The method is invoked by its name as a string, so renaming ActionDelay stops it from
        // being called.
        if (IsInvoking("ActionDelay")) { CancelInvoke("ActionDelay"); }
        Invoke("ActionDelay", 0.5f);
    }

    /// <summary>
    /// Opens the click gate half a second after a step is shown. This matters most for steps
    /// without an action, which never set the gate themselves.
    /// </summary>
    void ActionDelay()
    {
        isActionPossible = true;
    }
	
	
	/// <summary>
	/// 로비씬 공통 액션 
	/// </summary>
	private void PublicAction_LobbyGameStart()
	{
		// Each PublicAction_ handler first checks that its owning panel exists; when it does not,
		// nothing is highlighted. The lobby start button and its label go through the copy path.
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.gameStartButton.gameObject,
			                  Singleton<LobbyController>.instance.GETLobbyPanel.gameStartLabel.gameObject);
        }
	}

	private void PublicAction_StageGameStart()
	{
		if (Singleton<LobbyController>.instance.GETStageSelectPanel != null)
        {
			// The stage start button goes through the path that moves the real element, with no
			// label.
			SetSpecialFingerPosition(Singleton<LobbyController>.instance.GETStageSelectPanel.stageSelectStartButton);
        }
	}

	private void PublicAction_BackMove()
	{
		if (Singleton<LobbyController>.instance.GETGoodsPanel != null)
        {
			SetFingerPosition(Singleton<LobbyController>.instance.GETGoodsPanel.revertButton.gameObject,
			                  Singleton<LobbyController>.instance.GETGoodsPanel.currentPanelLabel.gameObject);
        }
	}

	private void PublicAction_MoveLobby()
	{
		if (Singleton<LobbyController>.instance.GETGameResultPanel != null)
        {
			SetFingerPosition(Singleton<LobbyController>.instance.GETGameResultPanel.resultMainMoveButton.gameObject,
			                  Singleton<LobbyController>.instance.GETGameResultPanel.resultMainMoveButtonLabel.gameObject);
        }
	}

	private void PublicAction_InventoryOpen()
	{
		// Same lobby panel check as above, before the New badge is raised and the inventory button
		// highlighted.
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			// New라벨을 우선순위에 1 빠른 상태로 만든다
			Transform newBadge = Singleton<LobbyController>.instance.GETLobbyPanel.inventoryButton.transform.FindChild("New");
			// The badge's depth is raised before SetFingerPosition runs. It goes to background
			// depth + 2, one above the + 1 given to the copied button sprite.
			if (newBadge)
			{
				newBadge.GetComponent<UISprite>().depth = tutorialBackGround.GetComponent<UISprite>().depth + 2;
			}
			SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.inventoryButton.gameObject,
			                  Singleton<LobbyController>.instance.GETLobbyPanel.inventoryLabel.gameObject);
        }
	}

	private void PublicAction_CreateEquipOpen()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			// New라벨을 우선순위에 1 빠른 상태로 만든다
			Transform newBadge = Singleton<LobbyController>.instance.GETLobbyPanel.smityButton.transform.FindChild("New");
			if (newBadge)
			{
				newBadge.GetComponent<UISprite>().depth = tutorialBackGround.GetComponent<UISprite>().depth + 2;
			}
			SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.smityButton.gameObject,
			                  Singleton<LobbyController>.instance.GETLobbyPanel.smityLabel.gameObject);
        }
	}

	private void PublicAction_GachaPanelOpen()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.gachaButton.gameObject,
			                  Singleton<LobbyController>.instance.GETLobbyPanel.gachaLabel.gameObject);
        }
	}

	/// <summary>
	/// 로비 마지막 액션 후 튜토리얼 다 끝난것으로 세팅하고 튜토리얼 창을 삭제한다
	/// </summary>
	private void LobbyFinalAction()
	{
		// Ends the whole lobby tutorial: both layers are hidden, the completion keys are saved,
		// and the clear request is sent. TutorialComplete handles the reply.
		tutorialBackGround.SetActive(false);
		tutorialNoTouchGround.SetActive(false);

		UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.Act06_NoticeComplete, true);
		// All-clear is saved as the integer 1, unlike the true/false keys.
		UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialAllClear, 1);

		// 튜토리얼 완료 처리
		Singleton<NetworkTableController>.instance.TutorialClear(TutorialComplete);
	}

	// 이벤팅 갱신때문에 한번 갱신이 필요해져버렸다...ㅡㅡ
	private void goodsPanelFlushComplete()
	{
		// Callback of the goodsPanelFlush command run from TutorialComplete.
		Singleton<LobbyController>.instance.GETLobbyPanel.RequestEventingFlush();
	}
	
	/// <summary>
	/// 튜토리얼 완료 처리가 정상적으로 끝났다면, 로비씬 체크를 true로 바꾼다
	/// </summary>
	/// <param name="ret_code">Ret_code.</param>
	/// <param name="data">Data.</param>
	private void TutorialComplete(string ret_code, string data)
	{
		// Analytics, the attendance panel, the promotion panel and the goods flush happen only
		// when the server answers RET_OK.
		if (ret_code == "RET_OK")
		{
            //애널리틱스: 이벤트기록
            UnitySingleton<AnalyticsController>.instance.CallTutorialComplete();

			//출석 띄우기
			Singleton<LobbyController>.instance.GETLobbyPanel.ExternalCallShowAttendancePanel();
			
			// 프로모션 띄우기
			NetworkPacketProtocol.CVprecaPromotion vdata = UnitySingleton<NetworkTableHelper>.instance.GetVPrecaPromotion();
			// The promotion panel opens only when the data, its vpreca part, the url and the
			// serial are all present and non-empty.
			if (vdata != null && vdata.vpreca != null && UtilManager.StringNullCheck(vdata.vpreca.url) == false && UtilManager.StringNullCheck(vdata.vpreca.serial) == false)
			{
				UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.VPRECA_PROMOTION_PANEL, false);
			}
			
			// 이벤팅 갱신때문에 한번 갱신이 필요해져버렸다...ㅡㅡ
			Singleton<CommandManager>.instance.Excute(UIGoodsPanel.goodsPanelFlush, goodsPanelFlushComplete);


		}
        
		// The panel destroys itself whatever the return code is.
		Destroy(gameObject);
	}

	/// <summary>
	/// 인게임 튜토리얼 진행을 위해서 튜토리얼 담당 패널을 생성시킨다
	/// </summary>
	private void InGameInfoTexture()
	{
		// In Infinity mode no in-game info panel is shown.
		if (UnitySingleton<DataManager>.instance.GETGameMode!=LANVAREX.GameMode.Infinity)
		{
			//InGame은 튜토리얼 전용 패널에 대한 초기화 함수를 호출해줘야 한다
			UIPanelBase infoPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_GAME_PANEL, false);
			if (infoPanel)
			{
				UITutorialInGamePanel tuInfoPanel = infoPanel as UITutorialInGamePanel;
				if (tuInfoPanel)
				{
					// The texture and its infos are looked up for latestPlayID, the step that was
					// current when action 100 ran.
					tuInfoPanel.GetTutorialTextureEvent(UnitySingleton<TutorialActionController>.instance.GetTutorialInGameTexture(latestPlayID), 
					                                    UnitySingleton<TutorialActionController>.instance.GetTutorialInGameTextureInfos(latestPlayID));
				}
			}
		}
	}

	
	private void Lobby04ActionCreateEquipArmorTap()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentListPanel != null)
		{
			// The armor tab is copied without a label; the call goes through LobbyController's
			// cached tutorial panel.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentListPanel.createEquipmentArmor,
			                                                                         null);
		}
	}
	
	private void Lobby04ActionCreateEquipCreateClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentInfoPanel != null)
		{
			// Only the create button is highlighted; passing null as the label skips the label
			// copy.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentInfoPanel.createItemButton,
			                                                                       null);
		}
	}
	
	private void Lobby04ActionCreateEquipPopupOkClick()
	{
		if (Singleton<LobbyController>.instance.GETPopupPanel != null)
        {
			// Highlights the shared popup's OK button, without a label.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETPopupPanel.OKButton.gameObject, null);
        }
	}
	
	private void Lobby04ActionCreateEquipResultPopupOkClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentEventPanel != null &&
		    Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentEventPanel.createEquipmentPopup != null)
		{
			// The OK button of the result popup is highlighted together with its name label; all
			// four panels in the chain must exist first.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentEventPanel.createEquipmentPopup.okButton,
			                                                                       Singleton<LobbyController>.instance.GETLobbyPanel.equipPanel.equipmentEventPanel.createEquipmentPopup.okButtonName.gameObject);
		}
	}
	
	private void Lobby05ActionArmorIconClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
		{
			Transform addCloneTarget = null;
			// The loop never breaks, so the last ARMOR entry wins. For example, with the list
			// [WEAPON, ARMOR, CARD, ARMOR], index 3 is highlighted.
			for (int i = 0; i < Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList.Count; i++)
			{
				if (Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList[i].GetComponent<InventoryItem>().GETItemInventoryType == LANVAREX.InventoryType.ARMOR)
				{
					addCloneTarget = Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList[i];
				}
			}
			
			// The item is moved rather than copied, so SetSpecialIconRevert must later return it
			// to the inventory grid.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetSpecialFingerPosition(addCloneTarget.gameObject);
		}
	}
	
	private void Lobby05ActionArmorEquipClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null && Singleton<LobbyController>.instance.GETInventoryEquipPanel != null)
		{
			// The equip button of the inventory equip panel goes through the path that moves the
			// real element.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetSpecialFingerPosition(Singleton<LobbyController>.instance.GETInventoryEquipPanel.equipButton.gameObject);
		}
	}
	
	private void Lobby06ActionWeaponClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
		{
			Transform addCloneTarget = null;
			// Same search as for armor: the last WEAPON entry in inventoryAllItemList is the one
			// used.
			for (int i = 0; i < Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList.Count; i++)
			{
				if (Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList[i].GetComponent<InventoryItem>().GETItemInventoryType == LANVAREX.InventoryType.WEAPON)
				{
					addCloneTarget = Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList[i];
				}
			}
			
			Singleton<LobbyController>.instance.GETTutorialPanel.SetSpecialFingerPosition(addCloneTarget.gameObject);
		}
	}
	
	private void Lobby06ActionWeaponUpgradeClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null && Singleton<LobbyController>.instance.GETInventoryEquipPanel != null)
		{
			// The upgrade button is moved above the background, like the weapon icon in the
			// previous step.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetSpecialFingerPosition(Singleton<LobbyController>.instance.GETInventoryEquipPanel.upGradeButton.gameObject);
		}
	}
	
	private void Lobby06ActionWeaponUpgradeOkClick()
	{
		// Clearing the special target stops a later SetSpecialIconRevert from moving the
		// previously highlighted weapon a second time.
		targetGo = null;
		targetParentGo = null;
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null && Singleton<LobbyController>.instance.GETInventoryWeaponPopupPanel != null)
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETInventoryWeaponPopupPanel.okButton.gameObject, Singleton<LobbyController>.instance.GETInventoryWeaponPopupPanel.okButtonLabel.gameObject);
	}
	
	/// <summary>
	/// The five-draw button's parent object is highlighted only when both the lobby panel and the
	/// item pick panel exist.
	/// </summary>
	private void LobbyFinalActionGachaJewel5Click()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
		{
			if (Singleton<LobbyController>.instance.GETEquipItemPickPanel != null)
			{
				Singleton<LobbyController>.instance.GETTutorialPanel.SetSpecialFingerPosition(Singleton<LobbyController>.instance.GETEquipItemPickPanel.button04Parent);
			}
		}
	}
	
	private void LobbyFinalActionGachaPopupOKClick()
	{
		// The special target is cleared for the same reason as in
		// Lobby06ActionWeaponUpgradeOkClick.
		targetGo = null;
		targetParentGo = null;
		
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
		{
			//공통팝업 인스턴스 이용으로 변경
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETGachaSpecialCardPopupPanel.OKButton.gameObject, null);
		}
	}
	
	private void LobbyFinalActionGachaResultOkClick()
	{
		// Both ways of highlighting are undone before the result close button is copied.
		SetIconRevert();
		SetSpecialIconRevert();
		
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETCardResultPanel.closeButton,
			                                                                       Singleton<LobbyController>.instance.GETCardResultPanel.labelClose.gameObject);
        }
	}
	
	private void LobbyFinalActionCloseGachaClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			// The close button of the draw screen is highlighted without a label.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETEquipItemPickPanel.buttonClose.gameObject, null);
        }
	}
	
	private void LobbyFinalActionCardIconClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null)
        {
			Transform addCloneTarget = null;
			// Same search again; the last CARD entry is the one moved.
			for (int i = 0; i < Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList.Count; i++)
			{
				if (Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList[i].GetComponent<InventoryItem>().GETItemInventoryType == LANVAREX.InventoryType.CARD)
				{
					addCloneTarget = Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventoryAllItemList[i];
				}
			}
			
			Singleton<LobbyController>.instance.GETTutorialPanel.SetSpecialFingerPosition(addCloneTarget.gameObject);
        }
	}
	
	private void LobbyFinalActionCardEquipClick()
	{
		if (Singleton<LobbyController>.instance.GETLobbyPanel != null && Singleton<LobbyController>.instance.GETInventoryEquipPanel != null)
        {
			// Unlike the armor step, the card equip button goes through the copy path and takes
			// its label with it.
			Singleton<LobbyController>.instance.GETTutorialPanel.SetFingerPosition(Singleton<LobbyController>.instance.GETInventoryEquipPanel.equipButton.gameObject, 
			                                                                       Singleton<LobbyController>.instance.GETInventoryEquipPanel.equipButtonLabel.gameObject);
        }
	}

	/// <summary>
	/// 게임 시작 튜토리얼 완료처리
	/// </summary>
	private void FinalAction()
	{
		// Closes the balloon part of the tutorial. The saved Act06_TutorialLobbyComplete flag is
		// what lets ClickedBackGround advance on action steps afterwards.
		balloon2.SetActive(false);
		tutorialNoTouchGround.SetActive(false);
		UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.Act06_TutorialLobbyComplete, true);
	}

	private void LobbyBalloonShow01()
	{
		// Shows the first balloon and makes the no-touch layer clickable. While a balloon is
		// active, ClickedBackGround advances even on an action step.
		finger.SetActive(false);
		balloon1.SetActive(true);
		tutorialNoTouchGround.SetActive(true);
		UIEventListener.Get(tutorialNoTouchGround).onClick = ClickedBackGround;
	}
	
	private void LobbyBalloonShow02()
	{
		balloon1.SetActive(false);
		// Switches from the first balloon to the second; the no-touch layer stays up.
		balloon2.SetActive(true);
	}

    public void TutorialAction(int actionNumber)
    {
        // Action numbers in groups: 1, 2, 3 and 5 open or close lobby features; 11–14 crafting;
        // 20–21 armor; 31–33 upgrading; 41–44 drawing; 51–52 cards; 70–72 balloons; 100 in-game;
        // 101–104 shared buttons. Any other number does nothing.
        switch (actionNumber)
        {
		case 1:
			PublicAction_CreateEquipOpen();
            break;
		case 11://제조하기 무기 탭 마우스 포인팅
			Lobby04ActionCreateEquipArmorTap();
            break;
		case 12://제조하기 제조하기 버튼
			Lobby04ActionCreateEquipCreateClick();
			break;
		case 13://제조하기 팝업 OK
			Lobby04ActionCreateEquipPopupOkClick();
			break;
		case 14://결과 띄운 후 CLOSE 버튼
			Lobby04ActionCreateEquipResultPopupOkClick();
			break;
		case 2://인벤토리 오픈
			PublicAction_InventoryOpen();
            break;
		case 20://인벤 무기갑옷 버튼
			Lobby05ActionArmorIconClick();
			break;
		case 21://인벤 무기 장착 버튼위치
			Lobby05ActionArmorEquipClick();
            break;
		case 31://09에 무기/갑옷 버튼
			Lobby06ActionWeaponClick();
            break;
		case 32://강화 버튼에 마우스포인팅
            Lobby06ActionWeaponUpgradeClick();
            break;
		case 33://강화 팝업위치. ok버튼은 보호버튼의 좌표 이용
			Lobby06ActionWeaponUpgradeOkClick();
            break;
		case 41://5연 소환버튼 마우스 포인팅
			LobbyFinalActionGachaJewel5Click();
            break;
		case 42://획득위치 팝업 OK버튼
			LobbyFinalActionGachaPopupOKClick();
            break;
		case 43://결과 CLOSE 버튼
			LobbyFinalActionGachaResultOkClick();
            break;
		case 44://소환 Close버튼
			LobbyFinalActionCloseGachaClick();
            break;
		case 51://09에 무기/갑옷 버튼
			LobbyFinalActionCardIconClick();
            break;
		case 52://장착 버튼에 마우스포인팅
			LobbyFinalActionCardEquipClick();
            break;
		case 3:
			PublicAction_GachaPanelOpen();
            break;
        case 70://말풍선뜨기 1
			LobbyBalloonShow01();
            break;
        case 71://믿어달라
		    LobbyBalloonShow02();
		    break;
        case 72://두개를 종료
            FinalAction();
            break;

		case 5:
			LobbyFinalAction();
			break;



		// ------- 인 게 임
		case 100:
			InGameInfoTexture();
			break;
			
			// ------- 공용
			// 로비 - 스테이지시작
			case 101:
			PublicAction_LobbyGameStart();
			break;

			// 스테이지 선택시 - 스테이지시작
			case 102:
			PublicAction_StageGameStart();
			break;

			// 하단 - 뒤로가기
			case 103:
			PublicAction_BackMove();
			break;

			// 결과화면 - 로비로
			case 104:
			PublicAction_MoveLobby();
			break;
        default:
            break;
        }
    }

    /// <summary>
    /// The copies are only hidden, not destroyed, and the references stay set, so calling this
    /// twice has the same effect as calling it once.
    /// </summary>
    void SetIconRevert()
    {
		if (iconOriginal != null)
        { iconOriginal.SetActive(true); }
		if (iconCopy != null)
        { iconCopy.SetActive(false); }
		if (iconNameOriginal != null)
        { iconNameOriginal.SetActive(true); }
		if (iconNameCopy != null)
        { iconNameCopy.SetActive(false); }
    }

	public void SetSpecialIconRevert()
	{
		// Runs only when SetSpecialFingerPosition has recorded a target that has not been cleared
		// since.
		if (targetParentGo != null && targetGo != null)
		{
			//추가되었던 자식들의 depth 변경해주기 
			if (targetGo.transform.childCount > 0)
			{
				// Lowers each direct child by background depth + 1. For example, with a background
				// depth of 10, backDepth is 11 and a child sprite at 14 goes back to 3.
				int backDepth = tutorialBackGround.GetComponent<UISprite>().depth + 1;
				for (int i = 0; i < targetGo.transform.childCount; i++)
				{
					Transform target = targetGo.transform.GetChild(i);
					if (target)
					{
						UISprite targetSprite = target.transform.GetComponent<UISprite>();
						if (targetSprite)
						{ targetSprite.depth -= backDepth; }

						UILabel targetLabel = target.transform.GetComponent<UILabel>();
						if (targetLabel)
						{ targetLabel.depth -= backDepth; }
					}
				}
			}

			// Moves the element back under its original parent at originalPos, with scale 1.
			targetGo = NGUITools.NotInstantiateAddChild(targetParentGo, targetGo, originalPos, 1f);
			targetGo.SetActive(true);
		}

		if (targetLabelParentGo != null && targetLabelGo != null)
		{
			targetLabelGo = NGUITools.NotInstantiateAddChild(targetLabelParentGo, targetLabelGo, originalPosLabel, 1f);
			targetLabelGo.SetActive(true);
		}
	}

	public void SetSpecialFingerPosition(GameObject target, GameObject targetLabel = null)
	{
		if (target != null)
		{
			// The parent and the local position must be recorded before the element is moved,
			// because the move changes both.
			targetParentGo = target.transform.parent.gameObject;
			targetGo = target;
			
			// The new position under this panel is the parent's local position plus the element's
			// own. For example, a parent at (100, 50) and an element at (20, -10) give (120, 40).
			originalPos = targetGo.transform.localPosition;
			
			// 원본의 위치를 기억하고, 손가락 포인팅 위치를 따로 연산한다
			iconCopy = NGUITools.NotInstantiateAddChild(this.gameObject, targetGo,
			                                            Vector3.right*(targetGo.transform.parent.localPosition.x + targetGo.transform.localPosition.x)+
			                                            Vector3.up*(targetGo.transform.parent.localPosition.y + targetGo.transform.localPosition.y), 1f);
			iconCopy.SetActive(false);
			iconCopy.SetActive(true);

			
			// All depths below are set relative to the background, so the element draws above the
			// dark layer.
			int backDepth = tutorialBackGround.GetComponent<UISprite>().depth + 1;
			
			if (iconCopy.GetComponent<UISprite>())
			{
				iconCopy.GetComponent<UISprite>().depth = backDepth;
			}
			else if (iconCopy.GetComponent<UILabel>())
			{
				iconCopy.GetComponent<UILabel>().depth = backDepth;
			}

			// GetComponentsInChildren includes the root and inactive children. With a background
			// depth of 10, a root sprite first set to 11 ends at 22, and a child at 2 ends at 13.
			UISprite[] childspSprite = iconCopy.GetComponentsInChildren<UISprite>(true);
			if (childspSprite != null && childspSprite.Length > 0)
			{
				for (int i = 0; i < childspSprite.Length; i++)
				{
					childspSprite[i].depth += backDepth;
				}
			}

			UILabel[] childspLabel = iconCopy.GetComponentsInChildren<UILabel>(true);
			if (childspLabel != null && childspLabel.Length > 0)
			{
				for (int i = 0; i < childspLabel.Length; i++)
				{
					childspLabel[i].depth += backDepth;
				}
			}
			
			// 손가락 위치를 결정한다
			FingerPointPosition(iconCopy.transform);
		}
		
		
		// The label goes through the same steps, except that the finger is not moved.
		if (targetLabel != null)
		{
			targetLabelParentGo = targetLabel.transform.parent.gameObject;
			targetLabelGo = targetLabel;
			
			originalPosLabel = targetLabelGo.transform.localPosition;
			
			// 원본의 위치를 기억하고, 손가락 포인팅 위치를 따로 연산한다
			iconNameCopy = NGUITools.NotInstantiateAddChild(this.gameObject, targetLabelGo,
			                                                Vector3.right*(targetLabelGo.transform.parent.localPosition.x + targetLabelGo.transform.localPosition.x)+
			                                                Vector3.up*(targetLabelGo.transform.parent.localPosition.y + targetLabelGo.transform.localPosition.y), 1f);
			iconNameCopy.SetActive(false);
			iconNameCopy.SetActive(true);


			int backDepth = tutorialBackGround.GetComponent<UISprite>().depth + 1;
			
			if (iconNameCopy.GetComponent<UISprite>())
			{
				iconNameCopy.GetComponent<UISprite>().depth = backDepth;
			}
			else if (iconNameCopy.GetComponent<UILabel>())
			{
				iconNameCopy.GetComponent<UILabel>().depth = backDepth;
			}

			// Without the include-inactive argument, inactive children of the label keep their
			// depth.
			UISprite[] childspSprite = iconNameCopy.GetComponentsInChildren<UISprite>();
			if (childspSprite != null && childspSprite.Length > 0)
			{
				for (int i = 0; i < childspSprite.Length; i++)
				{
					childspSprite[i].depth += backDepth;
				}
			}

			UILabel[] childspLabel = iconNameCopy.GetComponentsInChildren<UILabel>();
			if (childspLabel != null && childspLabel.Length > 0)
			{
				for (int i = 0; i < childspLabel.Length; i++)
				{
					childspLabel[i].depth += backDepth;
				}
			}
		}
	}

	/// <summary>
	/// Looks at the target's direct children for corner marker names. A match sets the finger's z
	/// rotation (0, 90, 180 or 270) and its world position. If several markers exist, the last one
	/// in child order wins; if children exist but none matches, the finger keeps its old pose.
	/// </summary>
	public void FingerPointPosition(Transform target)
	{
		finger.SetActive(true);

		if (target.transform.childCount > 0)
		{
			for (int i=0; i<target.transform.childCount; i++)
			{
				if (target.GetChild(i).name == "Finger_LeftTop")
				{
					finger.transform.localEulerAngles = Vector3.forward * 0;
					finger.transform.position = target.GetChild(i).position;
				}
				else if (target.GetChild(i).name == "Finger_LeftBottom")
				{
					finger.transform.localEulerAngles = Vector3.forward * 90;
					finger.transform.position = target.GetChild(i).position;
				}
				else if (target.GetChild(i).name == "Finger_RightBottom")
				{
					finger.transform.localEulerAngles = Vector3.forward * 180;
					finger.transform.position = target.GetChild(i).position;
				}
				else if (target.GetChild(i).name == "Finger_RightTop")
				{
					finger.transform.localEulerAngles = Vector3.forward * 270;
					finger.transform.position = target.GetChild(i).position;
				}
			}
		}
		else
		{
			// With no children, the finger is placed from iconCopy rather than from the target,
			// offset by (-5, +5). For example, a copy at (120, 40) puts the finger at (115, 45).
			finger.transform.localPosition = Vector3.right * (iconCopy.transform.localPosition.x - 5) +
				Vector3.up * (iconCopy.transform.localPosition.y + 5);
		}
	}
	
    /// <summary>
    /// Copy path: the copies sit above the background and take over the originals' click events,
    /// while the originals are hidden until SetIconRevert runs.
    /// </summary>
    public void SetFingerPosition(GameObject icon, GameObject iconName)
    {
		iconOriginal = icon;
        iconNameOriginal = iconName;

        // 복제본을 생성하고 GC를 비운다
        iconCopy = null;
        // The copy goes under this panel at the original's local position; the original's parent
        // offset is not added.
        iconCopy = NGUITools.AddChildCustomPos(this.gameObject, icon, iconOriginal.transform.localPosition);
        iconNameCopy = null;

		// 원본과 복제본의 포스 입력위치를 바꾼다
		UILabel labelSupport = iconCopy.transform.GetComponentInChildren<UILabel>();
		if (labelSupport != null)
		{
			iconNameOriginal = null;
			iconNameOriginal = labelSupport.gameObject;
			iconNameCopy = NGUITools.AddChildCustomPos(this.gameObject, labelSupport.gameObject, iconOriginal.transform.localPosition);
		}
		else if (iconName != null)
		{
			// Without an inner label, the given label is copied at its own local position.
			iconNameCopy = NGUITools.AddChildCustomPos(this.gameObject, iconName, iconNameOriginal.transform.localPosition);
		}

        // Event listeners are copied from the original so that clicking the copy does what
        // clicking the button did. The copy's sprite, or its first child sprite, goes to
        // background depth + 1.
        if (iconCopy != null)
        {
			// 복사본은 이벤트를 넣어줘야 쓸 수 있다.
			UIEventListener.CopyAndPasteEventListener(iconOriginal, iconCopy);
            if (iconCopy.GetComponent<UISprite>() != null)
            {
                iconCopy.GetComponent<UISprite>().depth = tutorialBackGround.GetComponent<UISprite>().depth + 1;
            }
            else
            {
                iconCopy.GetComponentInChildren<UISprite>().depth = tutorialBackGround.GetComponent<UISprite>().depth + 1;
            }
        }
        if (iconNameCopy != null)
        {
            if (iconCopy != null)
            {
                //depth를 변경할 때는 아이콘의 바로 위에 있도록 수정한다
                int tempDepth = 0;
                if (iconCopy.GetComponent<UISprite>() != null)
                {
                    tempDepth = iconCopy.GetComponent<UISprite>().depth + 1;
                }
                else
                {
                    tempDepth = iconCopy.GetComponentInChildren<UISprite>().depth + 1;
                }

                if (iconNameCopy.GetComponent<UILabel>() != null)
                {
                    iconNameCopy.GetComponent<UILabel>().depth = tempDepth;
                }
                else
                {
                    iconNameCopy.GetComponentInChildren<UILabel>().depth = tempDepth;
                }
            }
            else
            {
                // Without an icon copy, the label's own UILabel is placed just above the
                // background.
                iconNameCopy.GetComponent<UILabel>().depth = tutorialBackGround.GetComponent<UISprite>().depth + 1;
            }
        }

        // Hiding the originals leaves only the copies visible and clickable.
        if (iconOriginal != null)
        { iconOriginal.SetActive(false); }
        if (iconNameOriginal != null)
        { iconNameOriginal.SetActive(false); }

		// The finger markers are searched on the original's transform, even though the original is
		// now hidden.
		FingerPointPosition(iconOriginal.transform);
    }

	public void ClickedFingerPoint()
    {
        // Advances only when the gate is open and the current step is an action step.
        if (isActionPossible && isActionIcon)
        {
			// The step is read back from the save point, not the field, so the progress stays in
			// line with what ShowLorrovioPopup last saved.
			latestPlayID = UnitySingleton<TutorialSavePointController>.instance.GetSavePointInt(LANVAREX.TutorialKey.TutorialLatestPlayTextID);

            // Each step may name a save key to set true when it is done; the value "blank" means
            // there is none.
            string nowKeyName = UnitySingleton<TutorialActionController>.instance.GetTutorialSavePoint(latestPlayID);
            if (nowKeyName != "blank")
            {
                UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(nowKeyName, true);
            }

			//재추가되었던 오브젝트를 지워준다
			if (UnitySingleton<DataManager>.instance.GetTutorialActionNumber(latestPlayID) == 103)
			{
				// For an action 103 step, only the copies are hidden; the originals are not turned
				// back on, unlike in SetIconRevert.
				if (iconCopy != null)
				{ iconCopy.SetActive(false); }
				if (iconNameCopy != null)
				{ iconNameCopy.SetActive(false); }
			}
			else
			{
				SetIconRevert();
			}

			//특수 작업이 있다면 초기화한다
			SetSpecialIconRevert();

			// Moves on to the next step.
			latestPlayID++;
			// When the next step does not use this panel, its id is saved. On the stage select,
			// main game and result screens the step is still shown, and then the panel is
			// deactivated.
			if (!UnitySingleton<TutorialActionController>.instance.GetTutorialPanelActivate(latestPlayID))
			{
				// 저장
				UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, latestPlayID);

				if (UnitySingleton<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT ||
				    UnitySingleton<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_MAINGAME ||
				    UnitySingleton<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_RESULT)
				{
					ShowLorrovioPopup(latestPlayID);
				}
				
				gameObject.SetActive(false);
			}
			else
			{
				// Otherwise the next step is shown directly on this panel.
				ShowLorrovioPopup(latestPlayID);
			}
        }
    }

    void ClickedBackGround(GameObject go)
    {
        // A background click moves on in three cases: the step has no action, a balloon is
        // visible, or the lobby tutorial is saved as complete.
        if (isActionPossible)
        {
			// Reloads the step from the save point, so the step stays in line with what
			// ShowLorrovioPopup last saved.
			latestPlayID = UnitySingleton<TutorialSavePointController>.instance.GetSavePointInt(LANVAREX.TutorialKey.TutorialLatestPlayTextID);
			if (!isActionIcon)
			{
				latestPlayID++;
				ShowLorrovioPopup(latestPlayID);
			}
			else if (balloon1.activeSelf || balloon2.activeSelf)
			{
				latestPlayID++;
				ShowLorrovioPopup(latestPlayID);
			}
			else if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialLobbyComplete))
			{
				latestPlayID++;
				ShowLorrovioPopup(latestPlayID);
			}
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

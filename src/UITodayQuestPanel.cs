using UnityEngine;

public class TodayQuestActiveCommand : Command
{
    UITodayQuestPanel mPanel;

    public TodayQuestActiveCommand(UITodayQuestPanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if (mPanel == null) return false;

        mPanel.Active(true);

        return true;
    }
}

public class TodayQuestDeActiveCommand : Command
{
    UITodayQuestPanel mPanel;

    public TodayQuestDeActiveCommand(UITodayQuestPanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if (mPanel == null) return false;

        mPanel.Active(false);

        return true;
    }
}

public class TodayQuestFlushCommand : Command
{
    UITodayQuestPanel mPanel;

    public TodayQuestFlushCommand(UITodayQuestPanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if (mPanel == null) return false;

        mPanel.TodayQuestConfirm();

        return true;
    }
}

public class UITodayQuestPanel : UIPanelBase
{
    public static readonly string todayQuestFlush = "todayQuestFlush";
    public static readonly string todayQuestActive = "todayQuestActive";
    public static readonly string todayQuestDeActive = "todayQuestDeActive";
    public static readonly int MaxTodayQuestNumber = 3;

    public UILabel                  questArchiveStateLabel;
    public UILabel                  questInfoLabel;

    public UISprite[]               stars;
    public GameObject               getButton;
    public UISprite                 getButtonSprite;
    public UISpriteAnimation        getButtonSpriteAnimation;

    private LANVAREX.TodayQuestInfo[] todayQuests;

    public GameObject               rewardBoxRoot;
    public UISprite                 rewardIcon;
    public UILabel                  rewardAmount;

    public UILabel                  rewardTopText;


    public enum GetButtonColor
    {
        Gray = 0,
        Red = 1,
    }

    protected override void PopupClose(GameObject go)
    {
		
	}

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    public override void Init()
    {
        base.Init();

        UnitySingleton<DataManager>.instance.SetText(questArchiveStateLabel, 13001446); //퀘스트 진행도
        UnitySingleton<DataManager>.instance.SetText(rewardTopText, 13001447); //완료시 획득 보상
        Singleton<CommandManager>.instance.Add(todayQuestFlush, new TodayQuestFlushCommand(this));
        Singleton<CommandManager>.instance.Add(todayQuestActive, new TodayQuestActiveCommand(this));
        Singleton<CommandManager>.instance.Add(todayQuestDeActive, new TodayQuestDeActiveCommand(this));

    }

	public override void OnDestroy ()
	{
		base.OnDestroy ();
        Singleton<CommandManager>.instance.Remove(todayQuestFlush);
	}

    public void SetQuest()
    {
        todayQuests = UnitySingleton<DataManager>.instance.GetTodayQuests();
        TodayQuestConfirm();
    }

    void SetQuestInfoLabel(bool isTodayQuestAllClear, string questInfo, string questUnit = "")
    {
        if (isTodayQuestAllClear)
        {
            questInfoLabel.text = questInfo;
            questInfoLabel.color = Color.green;
        }
        else
        {
            if (questUnit.Contains("0"))
            {
                questInfoLabel.text = questInfo + "{0}/{1}";
            }
            else
            {
                questInfoLabel.text = questInfo + "{0}/{1}" + questUnit;
            }
        }
    }

    void SetQuestArchive(int currentArchive, int maxArchive)
    {
        questInfoLabel.text = string.Format(questInfoLabel.text, currentArchive, maxArchive);
    }

    public void SetStar(int starNumber)
    {
        for (int index = 0; index < starNumber; index++)
        {
            stars[index].gameObject.SetActive(true);
        }
    }

    void SetRewardInfo(string iconName, int amount)
    {
        if (rewardBoxRoot.activeSelf == true) return;
        rewardIcon.spriteName = iconName;
        rewardAmount.text = amount.ToString();
    }

    void SetButtonColor(GetButtonColor getButtonColor)
    {
        switch (getButtonColor)
        {
            case GetButtonColor.Gray:
                getButtonSprite.spriteName = "button_get_off";
                getButtonSpriteAnimation.gameObject.SetActive(false);
                break;
            case GetButtonColor.Red:
                getButtonSprite.spriteName = "button_get_on";
                getButtonSpriteAnimation.gameObject.SetActive(true);
                break;
        }

        
        getButtonSprite.gameObject.SetActive(false);
        getButtonSprite.gameObject.SetActive(true);
    }

    //페이지 활성/비활성
    public void Active(bool isActivate)
    {
        gameObject.SetActive(isActivate);
    }

    //TodayQuest현재 상태 확인
    public void TodayQuestConfirm()
    {
        NetworkPacketProtocol.CTodayQuest[] todayQuest = UnitySingleton<NetworkTableHelper>.instance.GetTodayQuest();
        int todayQuestCount = 0;
        if (todayQuest.Length > 0) todayQuestCount = todayQuest.Length;
        
        SetStar(todayQuestCount);

        //다 해결한 경우
        if (todayQuestCount == MaxTodayQuestNumber)
        {
            SetQuestInfoLabel(true, UnitySingleton<DataManager>.instance.GetText(13001445), string.Empty);
            SetButtonColor(GetButtonColor.Gray);            
            UIEventListener.ReleaseListener(getButton);
        }
        else //진행할 퀘스트가 있는 경우
        {
            int questID = todayQuests[todayQuestCount].questID;
            CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.todayPlayingQuestID, questID);

            SetQuestInfoLabel(false, todayQuests[todayQuestCount].questText, todayQuests[todayQuestCount].questUnit); //? 이내 보스 처치하기
            int currentArchive = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestCurrentArchive, questID));
            int maxArchive = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.TodayQuestKey.todayQuestMaxArchive, questID));
            SetQuestArchive(currentArchive, maxArchive); //(1/1)

            int rewardType = todayQuests[todayQuestCount].questRewardType;
            int rewardAmount = todayQuests[todayQuestCount].questRewardAmount;
            SetRewardInfo(rewardType, rewardAmount);

            //성공한 경우 버튼 색 변경 및 이벤트 연결
            if (currentArchive == maxArchive)
            {
                SetButtonColor(GetButtonColor.Red);
                Singleton<NGUIHelper>.instance.UIEventListenerConfirm(getButton, GetButtonClicked);
            }
            else //실패한 경우
            {
                SetButtonColor(GetButtonColor.Gray);
                UIEventListener.ReleaseListener(getButton);
            }
        }
    }

    void SetRewardInfo(int rewardType, int rewardAmount)
    {
        switch (rewardType)
        {
            case 1:
                SetRewardInfo("Money", rewardAmount);
                break;
            case 2:
                SetRewardInfo("Jewel", rewardAmount);
                break;
            case 3:
                SetRewardInfo("Mandoo", rewardAmount);
                break;
            case 4:
                SetRewardInfo("icon_upgradestone", rewardAmount);
                break;
        }

    }

    void GetButtonClicked(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserTodayQuestClear(CustomPlayerPrefs.GetIntData(LANVAREX.TodayQuestKey.todayPlayingQuestID).ToString(), TodayQuestCallBack);
    }

    void TodayQuestCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            #if UNITY_EDITOR
            Debug.Log("TodayQuestClear!!!");
            #endif

            rewardBoxRoot.SetActive(true);
            rewardBoxRoot.GetComponent<TodayRewardBoxController>().SetTodayQuestAllClearAction(TodayQuestAllClearAction);

            SetButtonColor(GetButtonColor.Gray);            
            UIEventListener.ReleaseListener(getButton);
        }
        else
        {
            if (data.Contains("E_INVALID_SESSION"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, InvalideSessionErrorOk, null
                                                                   , 13100022
                                                                   , 13100024);
            }
            else if (data.Contains("E_END_QUEST"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null
                                                                   , 0
                                                                   , 13000110);
            }
            else if (data.Contains("E_QUEST_CLEAR_OVER"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null
                                                                   , 0
                                                                   , 13000110);
            }
            else if (data.Contains("E_NOT_QUEST"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null
                                                                   , 0
                                                                   , 13001448);
            }
            else if (data.Contains("E_REWARD_TYPE"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, Ok, null
                                                                   , 0
                                                                   , 13001448);
            }

        }
    }

    void TodayQuestAllClearAction()
    {
        try
        {
            NetworkPacketProtocol.CTodayQuestCompleteBonus todayQuestCompleteBonus = UnitySingleton<NetworkTableHelper>.instance.GetTodayQuestCompleteBonus();

            if (todayQuestCompleteBonus != null)
            {
                SetRewardInfo(int.Parse(todayQuestCompleteBonus.reward_type), int.Parse(todayQuestCompleteBonus.amount));
                
                if (IsInvoking("RewardBoxActivate") == true)
                {
                    CancelInvoke("RewardBoxActivate");
                }
                Invoke("RewardBoxActivate", 0.5f);
            }
        }
        catch
        {
        }

    }

    void RewardBoxActivate()
    {
        rewardBoxRoot.SetActive(true);
    }

    void InvalideSessionErrorOk(GameObject go)
    {
        Application.Quit();
    }
    void Ok(GameObject go)
    {
     
    }

}

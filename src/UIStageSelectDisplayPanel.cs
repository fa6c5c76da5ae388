/*
 * Shows one stage's details in a stage-selection panel: its name, level and mandu labels, the
 * clear-reward sprites, an optional boss reward and the mandu cost. Callers fill it with
 * SetStageInfo and the other setters, then show or hide the whole panel or its info and mandu
 * sub-roots separately. Fixed label texts are set once in Awake_Init.
 */
using UnityEngine;

// 스테이지 선택에서 스테이지를 선택하면 나타나는 화면 (용병 미리보기, 보상 아이템 미리보기, 플레이 버튼)

public class UIStageSelectDisplayPanel : UIPanelBase
{

	public UILabel stageNameLabel;
	public UILabel stageNeedLvLabel;
	public UILabel stageNeedManduLabel;

	public UISprite[] stageClearRewards;
	public UISprite bossMapReward;
	public UILabel clearRewardLabel;
    public GameObject grayCircle;
	public GameObject mandu;
    public GameObject useMandu;
    public GameObject gameStart;
    public GameObject stageInfoRoot;//stageName and level, used Mandu...
    public GameObject stageUseManduRoot;//stage Mandu Root

    /// <summary>
    /// Each of these read-only properties returns one serialized object so other code can reach it
    /// without the public field.
    /// </summary>
    public GameObject GETGrayCircle //클릭한 게임오브젝트
    {
        get { return grayCircle; }
    }

    public GameObject GETManduIcon //클릭한 게임오브젝트
    {
        get { return mandu; }
    }

    public GameObject GETUseManduLabel //클릭한 게임오브젝트
    {
        get { return useMandu; }
    }

    public GameObject GETGameStartLabel //클릭한 게임오브젝트
    {
        get { return gameStart; }
    }
    
    protected override void PopupClose(GameObject go)
    {
        
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
        // The game-start object must carry a UILabel; both texts come from DataManager by text id.
        UnitySingleton<DataManager>.instance.SetText(gameStart.GetComponent<UILabel>(), 13000250);
        UnitySingleton<DataManager>.instance.SetText(clearRewardLabel, 13000251); //"Clear reward!"
    }

	public override void Init()
	{
		base.Init();
	}

	public void SetStageInfo(LANVAREX.StageSelectDisplayStageInfo displayStageInfo)
	{
		stageNameLabel.text = displayStageInfo.stageName;
		stageNeedLvLabel.text = displayStageInfo.stageNeedLevel;
		stageNeedManduLabel.text = displayStageInfo.stageNeedMandu;

		// The loop follows this panel's array length, so the incoming stageClearRewards needs at
		// least as many entries.
		for (int index = 0; index < stageClearRewards.Length; index++)
		{
            stageClearRewards[index].spriteName = displayStageInfo.stageClearRewards[index];
		}
	}

	public void SetBossReward(bool isActive, string spriteName)
	{
		// The sprite name is assigned even when the reward is being hidden.
		bossMapReward.spriteName = spriteName;
        bossMapReward.gameObject.SetActive (isActive);
	}

    //페이지 활성/비활성
	public void SetPanelActive(bool isActive)
	{
		// This switches the whole panel, unlike the two methods below, which only switch a child
		// root.
		gameObject.SetActive(isActive);
	}

    public void SetStageInfoActive(bool isActive)
	{
		 // UIsprite,UILabel
        stageInfoRoot.SetActive(isActive);
	}

    public void SetStageUseManduActive(bool isActive)
	{
		 // UIsprite,UILabel,UIButton
         stageUseManduRoot.SetActive(isActive);
	}

    public void SetUseMandu(int mandu) //set used mandu
    {
        // Expects a UILabel on the useMandu object and shows the count as plain digits.
        useMandu.GetComponent<UILabel>().text = mandu.ToString();
    }

	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}

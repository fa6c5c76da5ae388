using UnityEngine;
using LANVAREX;

/// <summary>
/// One bar of the quest board. A bar whose quest is done but whose reward is not taken yet gets a
/// reward button through SetQuestCompleteRewardItem.
/// </summary>
public class UIQuestBar : MonoBehaviour
{
    public UILabel questName;
    public UILabel questRewardState;
    public UILabel questRewardTextInfo;
    public UISprite questRewardSprite;
    public UILabel questRewardValue;
    public GameObject questRewardButton;

    private int questID;

    public UILabel GETQuestName { get { return questName; } }
    public UILabel GETQuestRewardState { get { return questRewardState; } }
    public UILabel GETQuestRewardTextInfo { get { return questRewardTextInfo; } }
    public UISprite GETQuestRewardSprite { get { return questRewardSprite; } }
    public UILabel GETQuestRewardValue { get { return questRewardValue; } }

    void Awake()
    {
        // UIQuestPanel adds this component to a bar prefab that lacks it; the parts are then found
        // by child name.
        if (questName == null) questName = Child<UILabel>("QuestName");
        if (questRewardState == null) questRewardState = Child<UILabel>("QuestRewardState");
        if (questRewardTextInfo == null) questRewardTextInfo = Child<UILabel>("QuestRewardTextInfo");
        if (questRewardSprite == null) questRewardSprite = Child<UISprite>("QuestRewardSprite");
        if (questRewardValue == null) questRewardValue = Child<UILabel>("QuestRewardValue");
        if (questRewardButton == null) questRewardButton = gameObject;
    }

    private T Child<T>(string childName) where T : Component
    {
        Transform child = transform.FindChild(childName);
        return child != null ? child.GetComponent<T>() : null;
    }

    /// <summary>
    /// The reward button asks the server for the quest's prize. Once it is given, the quest counts
    /// as complete and the bar moves to the end of the board.
    /// </summary>
    public void SetQuestCompleteRewardItem(int questId)
    {
        questID = questId;
        UIEventListener.Get(questRewardButton).onClick = RewardButtonClick;
    }

    private void RewardButtonClick(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserQuestPrize(questID.ToString(), QuestPrizeCallBack);
    }

    private void QuestPrizeCallBack(string ret_code, string data)
    {
        if (ret_code != NetworkPacketResult.RESULT_SUCCESS)
        {
            return;
        }

        CustomPlayerPrefs.DeleteRegistKey(string.Format(DataKey.QuestCompleteObtainedItem, questID));
        CustomPlayerPrefs.SetIntData(string.Format(DataKey.QuestCompleteID, questID), questID);

        QuestTxtInfo textInfo = UnitySingleton<DataManager>.instance.GetQuestTextInfo(QUEST_TEXT_TYPE.QUEST_COMPLETE);
        questName.text = textInfo.questHanType.Replace("\\n", "\n");
        questRewardState.text = textInfo.questButtonInfo;
        UIEventListener.Get(questRewardButton).onClick = null;

        Singleton<CommandManager>.instance.Excute(UIQuestPanel.questTableResetPosition, gameObject);
    }
}

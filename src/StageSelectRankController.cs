using UnityEngine;
using LANVAREX;

/// <summary>
/// One row of a stage-select ranking list.
/// </summary>
public class StageSelectRankController : MonoBehaviour
{
    public UILabel rankLabel;           // rank number
    public UILabel rankTextLabel;       // rank given as text, while it is still being counted
    public UISprite hotRankSprite;      // medal of the top three
    public UISprite characterSprite;
    public UILabel nickNameLabel;
    public UILabel scoreLabel;
    public GameObject selector;         // marks the player's own row
    public GameObject rankRewardRoot;
    public UISprite rankRewardSprite;
    public UILabel rankRewardLabel;

    public void SetUseHotRank(string spriteName, bool isUse)
    {
        hotRankSprite.spriteName = spriteName;
        hotRankSprite.gameObject.SetActive(isUse);
    }

    /// <summary>
    /// Shows the reward of the first row of the difficulty's reward table whose Ranking reaches the
    /// rank (rows are ranges up to Ranking, e.g. 5 for 1~5 and 10 for 6~10). A rank that is not a
    /// number, or one past the table, shows none.
    /// </summary>
    public void SetRankReward(RankingDifficulty difficulty, string ranking)
    {
        SetRankRewardAllDisable();

        int rank;
        if (!int.TryParse(ranking, out rank) || rank <= 0)
        {
            return;
        }

        InfinityRankingReward[] rewards = UnitySingleton<DataManager>.instance.GetRankingRewardInfo(difficulty, rank);
        if (rewards == null)
        {
            return;
        }

        for (int i = 0; i < rewards.Length; i++)
        {
            if (rank <= rewards[i].Ranking)
            {
                rankRewardSprite.spriteName = rewards[i].RewardName;
                rankRewardLabel.text = rewards[i].RewardAmount;
                rankRewardRoot.SetActive(true);
                return;
            }
        }
    }

    /// <summary>
    /// isRankText: the ranking is a word (such as "集計中"), not a number, so it goes to the text
    /// label.
    /// </summary>
    public void SetRankingInfo(string ranking, string characterSpriteName, string nickName, string score, bool isRankText)
    {
        rankLabel.gameObject.SetActive(!isRankText);
        rankTextLabel.gameObject.SetActive(isRankText);
        (isRankText ? rankTextLabel : rankLabel).text = ranking;
        characterSprite.spriteName = characterSpriteName;
        nickNameLabel.text = nickName;
        scoreLabel.text = score;
    }

    public void SetSelector(bool isSelect)
    {
        selector.SetActive(isSelect);
    }

    public void SetRankRewardAllDisable()
    {
        rankRewardRoot.SetActive(false);
    }
}

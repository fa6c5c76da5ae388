/*
 * Shows the friend ranking for one normal stage, chosen in Init from the last result button or
 * from the lobby's selected stage. SetRankingShow either reuses the ranking cached in DataManager
 * for that stage or requests it from the server. Both paths meet in RankingSortFromNormalMap,
 * which adds the player's own entry if it is missing, fills the rows and stores the list back into
 * the cache. Rows come from a pool of prefab slots built on the first call and reused afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStageSelectNormalPanel : UIPanelBase
{
    // Base Game
    private const int baseGameRankingMax = 51;

	public UILabel rankName;
    public UIScrollView rankPanelScrollView;
    public UIGrid rankPanelGrid;
	
    /// <summary>
    /// Stage whose ranking is shown. It also keys the DataManager ranking cache, and stage 0 is
    /// never stored.
    /// </summary>
    int stageIdx = 0;
    private string rankPanelPath = string.Format("{0}StageSelect_RankBar", LANVAREX.NGUIResourcesPath.NGUIStageSelectItemPath);
    private List<StageSelectRankController> rankingSlotItemList = new List<StageSelectRankController>();

    protected override void PopupClose(GameObject go)
    {
    }

	/// <summary>
	/// Stage 0 is raised to 1 before the title is built. The chapter name text id is 13000062 plus
	/// Chapter, so chapter 2 reads 13000064, and text 13000114 formats the name, chapter and stage.
	/// </summary>
	private void OnEnable()
	{
		DataManager dataManager = UnitySingleton<DataManager>.instance;
		if(dataManager.Stage == 0) {
			dataManager.Stage = 1;
		}
		rankName.text = string.Format(dataManager.GetText(13000114), dataManager.GetText(13000062 + dataManager.Chapter), dataManager.Chapter, dataManager.Stage);
	}

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    /// <summary>
    /// Picks the stage from the last result button: Replay reloads the cleared stage, NextPlay
    /// loads the one after it, and anything else uses the lobby's selected stage. If the lobby has
    /// no stage select panel, nothing is loaded.
    /// </summary>
    public override void Init()
    {
        base.Init();
        if (UnitySingleton<DataManager>.instance.resultButtonState == DataManager.SelectResultButtonState.Replay)
        {
            SetRankingShow(UnitySingleton<DataManager>.instance.GETStageClearIndex);
        }
        else if (UnitySingleton<DataManager>.instance.resultButtonState == DataManager.SelectResultButtonState.NextPlay)
        {
            SetRankingShow(UnitySingleton<DataManager>.instance.GETStageClearIndex + 1);
        }
        else
        {
            if (Singleton<LobbyController>.instance.GETStageSelectPanel != null)
            {
                SetRankingShow(Singleton<LobbyController>.instance.GETStageSelectPanel.GETStageInfo.StageID);
            }
        }
    }

    /// <summary>
    /// Builds the 51-row pool on first use and hides every row. If DataManager already holds a
    /// friend ranking for the stage, it is shown at once with no request; otherwise the server is
    /// asked and RankingCallBack shows the reply.
    /// </summary>
    public void SetRankingShow(int stageIndex)
    {
        if (rankingSlotItemList.Count <= 0)
        {
            for (int i = 0; i < baseGameRankingMax; ++i)
            {
                GameObject newItem = UnitySingleton<ResourceManager>.instance.LoadPrefap(rankPanelPath, rankPanelGrid.gameObject);
                newItem.name = i.ToString();
                rankingSlotItemList.Add(newItem.GetComponent<StageSelectRankController>());
            }
        }

        for (int i = 0; i < rankingSlotItemList.Count; i++)
        {
            rankingSlotItemList[i].gameObject.SetActive(false);
        }

        stageIdx = stageIndex;

        if (UnitySingleton<DataManager>.instance.IsFriendRankRegist(stageIdx))
        {
            RankingSortFromNormalMap(true);
        }
		else
		{
			Singleton<NetworkTableController>.instance.UserRanking( stageIndex.ToString(), RankingCallBack );
		}
    }

    /// <summary>
    /// Ignores its arguments; the reply is read from NetworkTableHelper.
    /// </summary>
    private void RankingCallBack(string ret_code, string data)
    {
        RankingSortFromNormalMap();
    }

    /// <summary>
    /// Unlike the infinity panel, rank and medal come from the position after sorting: position 0
    /// shows rank 1 with rank_1st, and positions from 3 on show no medal. Rewards are turned off
    /// for every row.
    /// </summary>
    private void FriendRankingInfoSort(List<NetworkPacketProtocol.CStageFriendRankingInfo> friendRankInfo)
    {
		SortByNormalStageDecending( ref friendRankInfo );

        string[] RankBestImageGetMonster = { "rank_1st", "rank_2nd", "rank_3rd" };
        for (int i = 0; i < friendRankInfo.Count; i++)
        {
            if (friendRankInfo[i] != null)
            {
                if (i < 3)
                {
                    rankingSlotItemList[i].SetUseHotRank(RankBestImageGetMonster[i], true);
                }
                else
                {
                    rankingSlotItemList[i].SetUseHotRank("", false);
                }

                if (friendRankInfo[i].user_idx == UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().user_idx)
                {
                    rankingSlotItemList[i].SetSelector(true);
                }
                else
                {
                    rankingSlotItemList[i].SetSelector(false);
                }

                rankingSlotItemList[i].SetRankRewardAllDisable();
                int myRankNumber = i + 1;

                rankingSlotItemList[i].gameObject.SetActive(true);
                rankingSlotItemList[i].SetRankingInfo(myRankNumber.ToString(),
                                                                 Singleton<PlayerAccountManager>.instance.SelectIDName(friendRankInfo[i].use_char),
                                                                 friendRankInfo[i].nick_name,
                                                                 friendRankInfo[i].score,
                                                                 false);
            }
        }

        // Rows past the list end are hidden, then drag scrolling is enabled only with more than 4
        // active rows.
        for (int i = friendRankInfo.Count ; i < rankingSlotItemList.Count; i++)
        {
            rankingSlotItemList[i].gameObject.SetActive(false);
        }

        int activeSlotIndex = 0;
        for (int i = 0; i < rankingSlotItemList.Count; i++)
        {
            if (rankingSlotItemList[i].gameObject.activeSelf)
            {
                activeSlotIndex += 1;
            }
        }

		bool presentRankingActiveFlag = false;
		if (activeSlotIndex > 4)
		{
			presentRankingActiveFlag = true;
		}
		else
		{
			// 강제로 드래그 비활성화
			presentRankingActiveFlag = false;
		}

        for (int i = 0; i < rankingSlotItemList.Count; i++)
        {
            if (rankingSlotItemList[i] != null && rankingSlotItemList[i].gameObject != null)
            {
                rankingSlotItemList[i].GetComponent<UIDragScrollView>().enabled = presentRankingActiveFlag;
            }
        }

        rankPanelGrid.Reposition();
    }
    
	/// <summary>
	/// Takes the list from the cache when isGetFriendRank is true and from the latest reply
	/// otherwise. The own entry is added when no entry matches the used character's user_idx.
	/// FriendRankingInfoSort sorts this same list in place, so the cache receives the sorted list
	/// with the own entry, copied by ToArray.
	/// </summary>
	private void RankingSortFromNormalMap(bool isGetFriendRank = false)
    {
		List<NetworkPacketProtocol.CStageFriendRankingInfo> sortedFriendRankingList = new List<NetworkPacketProtocol.CStageFriendRankingInfo> ();
		sortedFriendRankingList.Clear ();

		if( isGetFriendRank )
		{
			sortedFriendRankingList = UnitySingleton<DataManager>.instance.GetFriendRanking( stageIdx );
		}
		else
		{
			sortedFriendRankingList = UnitySingleton<NetworkTableHelper>.instance.GetFriendrankingInfo( );
		}
		
		// Nothing is added when the server returned no own ranking info.
		if (UnitySingleton<NetworkTableHelper>.instance.GetMyRankingInfo() != null)
        {
			bool isDuple = false;
			if( sortedFriendRankingList != null == true && sortedFriendRankingList.Count > 0)
			{
				for(int i=0; i<sortedFriendRankingList.Count; ++i)
				{
					if(sortedFriendRankingList[i] != null && sortedFriendRankingList[i].user_idx == UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().user_idx)
					{
						isDuple = true;
					}
				}
			}
			if(!isDuple)
			{
				sortedFriendRankingList.Add(UnitySingleton<NetworkTableHelper>.instance.GetMyRankingInfo());
			}
        }
        
        FriendRankingInfoSort(sortedFriendRankingList);
        if (stageIdx != 0)
        {
			UnitySingleton<DataManager>.instance.SetFriendRanking(stageIdx, sortedFriendRankingList.ToArray());
        }
    }

    /// <summary>
    /// Same descending exchange sort as the infinity panel, skipping null pairs and parsing scores
    /// with Convert.ToInt32.
    /// </summary>
    public void SortByNormalStageDecending(ref List<NetworkPacketProtocol.CStageFriendRankingInfo> rankingList)
    {
        int i = 0;
        int j = 0;
        NetworkPacketProtocol.CStageFriendRankingInfo temp = null;

        for (i = 0; i < rankingList.Count - 1; i++)
        {
            for (j = (i + 1); j < rankingList.Count; j++)
            {
                if (rankingList[i] != null && rankingList[j] != null)
                {
                    string scoreStringA = string.Empty;
                    string scoreStringB = string.Empty;

                    scoreStringA = rankingList[i].score;
                    scoreStringB = rankingList[j].score;

                    int scoreIntA = System.Convert.ToInt32(scoreStringA);
                    int scoreIntB = System.Convert.ToInt32(scoreStringB);

                    if (scoreIntA < scoreIntB)
                    {
                        temp = rankingList[i];
                        rankingList[i] = rankingList[j];
                        rankingList[j] = temp;
                    }
                }
            }
        }   
    }

    public void HideRankingPanel()
    {
        AnimationEndSuccess();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

/*
 * Serves as a single access layer over the shared NetworkTableData singleton. Setter methods store
 * arrays and objects taken from server packets into its lists and fields, and getters return them,
 * either as ToArray copies or as the live lists. Most array setters replace a list only when the
 * incoming array is non-empty, so a null or empty packet keeps the earlier contents; the day
 * dungeon, boss dungeon time, friend search, friend request and infinity ranking setters clear the
 * list for those inputs. Inventory setters call CheckNewItem to flag new entries in
 * CustomPlayerPrefs. A multi-step routine merges inventory stacks: GetCreateEquipmentItemIndexs
 * triggers an inventory refresh, InventoryListFirstFlushComplete groups the stacks that fall below
 * their thresholds, and the InventoryStuffPlus coroutines send merge requests one pair at a time
 * before a final refresh.
 */
using LANVAREX;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetworkTableHelper : UnitySingleton<NetworkTableHelper>
{
	/// <summary>
	/// Set to false when a stack calculation starts and to true once SetCreateEquipmentStuffs has
	/// rebuilt the index tables; IsStuffListCalcComplete exposes it.
	/// </summary>
	private bool isResult;
	/// <summary>
	/// Per-item-id completion flag that the InventoryStuffPlus loop polls each frame; the merge
	/// callbacks set it to true when the merge chain for that id ends or a reply fails.
	/// </summary>
	private bool isStuffPlusResult;
	/// <summary>
	/// True from GetCreateEquipmentItemIndexs until merging is skipped or the final inventory
	/// refresh has rebuilt the tables; IsStuffPlusThumResultComplete exposes it.
	/// </summary>
	private bool isStuffPlusThumResult;
	/// <summary>
	/// Item id whose stacks are being merged right now, kept in a field because the merge callbacks
	/// receive only ret_code and data.
	/// </summary>
	private int stuffKey;
	/// <summary>
	/// Maps inventory index (inven_idx parsed to int) to amount, holding at most one stack per
	/// requested item id: the first stack found whose amount reached that id's threshold.
	/// </summary>
	private Dictionary<int, int> invenItemIdxInfoTable = new Dictionary<int, int>();
	/// <summary>
	/// Item ids that already have an entry in invenItemIdxInfoTable, filled alongside it so later
	/// steps can skip those ids.
	/// </summary>
	private List<int> invenItemIDInfoTable = new List<int>();
	/// <summary>
	/// For each requested item id that has no stack at its threshold, the stacks that are
	/// candidates for merging, in inventory order; index 0 is the stack that the others merge into.
	/// </summary>
	private Dictionary<int, List<remainderStuffInfo>> invenStuffCalcInfoTable = new Dictionary<int, List<remainderStuffInfo>>();
	/// <summary>
	/// Requested ids and thresholds, kept as parallel lists so the flush callbacks, which take no
	/// arguments, can reuse them.
	/// </summary>
	private List<int> itemIdList = new List<int>();
	private List<int> itemMaxList = new List<int>();
	/// <summary>
	/// Item id to threshold lookup built from the two lists; a repeated id in the request makes
	/// Dictionary.Add throw.
	/// </summary>
	private Dictionary<int, int> invenStuffcalcTable = new Dictionary<int, int>();
	
	/// <summary>
	/// A null or empty array leaves the previous prize list in place.
	/// </summary>
	public void SetHalloweenPrize(NetworkPacketProtocol.CHalloweenPrizes[] halloweenPrizes)
	{
		if(halloweenPrizes != null && halloweenPrizes.Length > 0)
		{
			Singleton<NetworkTableData>.instance.hallowin_pumpkin_prize_list.Clear();
			Singleton<NetworkTableData>.instance.hallowin_pumpkin_prize_list.AddRange(halloweenPrizes);
		}
	}
	
	public NetworkPacketProtocol.CHalloweenPrizes[] GetHalloweenPrize()
	{
		return Singleton<NetworkTableData>.instance.hallowin_pumpkin_prize_list.ToArray();
	}
	
	public void SetHalloweenPoint(string halloweenPoint)
	{
		Singleton<NetworkTableData>.instance.game_point = halloweenPoint;
	}
	
	public string GetHalloweenPoint()
	{	
		return Singleton<NetworkTableData>.instance.game_point;
	}
	
	/// <summary>
	/// Replaces the whole inventory only for a non-empty array, yet CheckNewItem runs in every
	/// case, so new-item flags are refreshed even when nothing was replaced.
	/// </summary>
	public void SetUserInvenListReSize(NetworkPacketProtocol.CUserInvenList[] inventoryLists)
	{
		if (inventoryLists != null && inventoryLists.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_inven_list.Clear();
			Singleton<NetworkTableData>.instance.user_inven_list.AddRange(inventoryLists);
		}
		CheckNewItem();
	}
	
	/// <summary>
	/// Appends a single entry; a null entry is skipped, but CheckNewItem still scans the full list.
	/// </summary>
	public void SetUserInvenListAdd(NetworkPacketProtocol.CUserInvenList inventoryList)
	{
		if (inventoryList != null)
		{
			Singleton<NetworkTableData>.instance.user_inven_list.Add(inventoryList);
		}
		CheckNewItem();
	}

	public void SetUserInvenListAddRange(NetworkPacketProtocol.CUserInvenList[] inventoryLists)
	{
		if (inventoryLists != null && inventoryLists.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_inven_list.AddRange(inventoryLists);
		}
		CheckNewItem();
	}
	
	public void SetFriendRequest(string setFriendRequest)
	{
		Singleton<NetworkTableData>.instance.friend_request = setFriendRequest;
	}
	
	public string GetFriendRequest()
	{
		return Singleton<NetworkTableData>.instance.friend_request;
	}
	
	/// <summary>
	/// 새로 들어온 아이템 UI 확인을 위한 설정
	/// </summary>
	public void CheckNewItem()
	{
		// Each entry is keyed by inven_idx, so it is flagged only once: when its InventoryItem_
		// key is not yet set, it gets the new mark 1 and the confirm mark 0, and later calls leave
		// those values alone even after the UI changes them.
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
			if(CustomPlayerPrefs.GetBoolData("InventoryItem_" + Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx) == false)//없다면 데이터 등록
			{
				CustomPlayerPrefs.SetBool("InventoryItem_" + Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx, true);
				CustomPlayerPrefs.SetIntData("InventoryItemNewMark_" + Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx, 1);
				CustomPlayerPrefs.SetIntData("InventoryItemNewMarkConfirm_" + Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx, 0);
			}
		}
	}
	
	/// <summary>
	/// Fills the separate tutorial inventory that GetInventoryItems returns before the tutorial is
	/// cleared; unlike the user inventory setters, it does not call CheckNewItem.
	/// </summary>
	public void SetUserTutorialInvenListReSize(NetworkPacketProtocol.CUserInvenList[] inventoryLists)
	{
		if (inventoryLists != null && inventoryLists.Length > 0)
		{
			Singleton<NetworkTableData>.instance.tutorial_inven_list.Clear();
			Singleton<NetworkTableData>.instance.tutorial_inven_list.AddRange(inventoryLists);
		}
	}

	public void SetUserTutorialInvenAdd(NetworkPacketProtocol.CUserInvenList inventoryList)
	{
		if (inventoryList != null)
		{
			Singleton<NetworkTableData>.instance.tutorial_inven_list.Add(inventoryList);
		}
	}

	/// <summary>
	/// A null booster is ignored, so the previous value stays.
	/// </summary>
	public void SetCharacterBooster(NetworkPacketProtocol.CCharacterBooster characterBooster)
	{
		if (characterBooster != null)
		{
			Singleton<NetworkTableData>.instance.character_booster = characterBooster;
		}
	}

	public NetworkPacketProtocol.CCharacterBooster GetCharacterBooster()
	{
		return Singleton<NetworkTableData>.instance.character_booster;
	}

	public void SetUserCharacterListReSize(NetworkPacketProtocol.CUserCharList[] characterLists)
	{
		if (characterLists != null && characterLists.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_char_list.Clear();
			Singleton<NetworkTableData>.instance.user_char_list.AddRange(characterLists);
		}
	}

	/// <summary>
	/// The only method here that empties msg_list, because SetMessageListReSize keeps the old list
	/// when given empty input.
	/// </summary>
	public void SetMessageListClear()
	{
		Singleton<NetworkTableData>.instance.msg_list.Clear();
	}

	public void SetMessageListReSize(NetworkPacketProtocol.CMessageList[] messageLists)
	{
		if (messageLists != null && messageLists.Length > 0)
		{
			Singleton<NetworkTableData>.instance.msg_list.Clear();
			Singleton<NetworkTableData>.instance.msg_list.AddRange(messageLists);
		}
	}

	public void SetMessageListAdd(NetworkPacketProtocol.CMessageList messageList)
	{
		if(messageList != null)
		{
			Singleton<NetworkTableData>.instance.msg_list.Add(messageList);
		}
	}

	/// <summary>
	/// Besides replacing user_info, copies the first entry's tutorial value so that
	/// GetTutorialClear reflects the newest user info.
	/// </summary>
	public void SetUserInfoReSize(NetworkPacketProtocol.CUserInfo[] userInfos)
	{
		if(userInfos != null && userInfos.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_info.Clear();
			Singleton<NetworkTableData>.instance.user_info.AddRange(userInfos);
			UnitySingleton<NetworkTableHelper>.instance.SetTutorialClear(userInfos[0].tutorial);
		}
	}

	public void SetStageListReSize(NetworkPacketProtocol.CStageList[] stageLists)
	{
		if (stageLists != null && stageLists.Length > 0)
		{
			Singleton<NetworkTableData>.instance.stage_list.Clear();
			Singleton<NetworkTableData>.instance.stage_list.AddRange(stageLists);
		}
	}

	public void SetEndQuestReSize(NetworkPacketProtocol.CUserEndQuest[] endQuestInfo)
	{
		if(endQuestInfo != null && endQuestInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_end_quest.Clear();
			Singleton<NetworkTableData>.instance.user_end_quest.AddRange(endQuestInfo);
		}
	}
	
	public void SetAttendanceReSize(NetworkPacketProtocol.CAttendanceReward[] attendanceReward)
	{
		if(attendanceReward != null && attendanceReward.Length > 0)
		{
			Singleton<NetworkTableData>.instance.reward_list.Clear();
			Singleton<NetworkTableData>.instance.reward_list.AddRange(attendanceReward);
		}
	}

	public void SetFreeContentsTime(NetworkPacketProtocol.CFreeContentsTime[] freeContentsTimes)
	{
		if(freeContentsTimes != null && freeContentsTimes.Length > 0)
		{
			Singleton<NetworkTableData>.instance.free_contents_time.Clear();
			Singleton<NetworkTableData>.instance.free_contents_time.AddRange(freeContentsTimes);
		}
	}

	public NetworkPacketProtocol.CFreeContentsTime[] GetFreeContentsTimes()
	{
		return Singleton<NetworkTableData>.instance.free_contents_time.ToArray();
	}

	public void SetNewMessage(string newMsg)
	{
		Singleton<NetworkTableData>.instance.new_msg = newMsg;
	}

	public void SetDayCount(string dayCount)
	{
		Singleton<NetworkTableData>.instance.day_count = dayCount;
	}

	public void SetDayPrize(string dayPrize)
	{
		Singleton<NetworkTableData>.instance.day_prize = dayPrize;
	}

	public void SetCDNUrl(string cdnUrl)
	{
		Singleton<NetworkTableData>.instance.cdn_url = cdnUrl;
	}

	public void SetTutorialClear(string tutorial)
	{
		Singleton<NetworkTableData>.instance.tutorial = tutorial;
	}

	public void SetStageStartData(NetworkPacketProtocol.CStageStart stageStart)
	{
		Singleton<NetworkTableData>.instance.stage_start = stageStart;
	}

	public void SetStageEndData(NetworkPacketProtocol.CStageEnd stageEnd)
	{
		Singleton<NetworkTableData>.instance.stage_end = stageEnd;
	}

	public void SetInfinityStageStartData(NetworkPacketProtocol.CInfinityStageStart stageStart)
	{
		Singleton<NetworkTableData>.instance.infinity_stage_start = stageStart;
	}

	public void SetInfinityStageEndData(NetworkPacketProtocol.CInfinityStageEnd stageEnd)
	{
		Singleton<NetworkTableData>.instance.infinity_stage_end = stageEnd;
	}

	public void SetEventStageStartData(NetworkPacketProtocol.CEventDungeonStart stageStart)
	{
		Singleton<NetworkTableData>.instance.eventDungeon_stage_start = stageStart;
	}

	public NetworkPacketProtocol.CEventDungeonStart GetEventDungeonStartStage()
	{
		return Singleton<NetworkTableData>.instance.eventDungeon_stage_start;
	}

	public void SetEventStageEndData(NetworkPacketProtocol.CEventDungeonEnd stageEnd)
	{
		Singleton<NetworkTableData>.instance.eventDungeon_stage_end = stageEnd;
	}

	public NetworkPacketProtocol.CEventDungeonEnd GetEventDungeonEndStage()
	{
		return Singleton<NetworkTableData>.instance.eventDungeon_stage_end;
	}

	/// <summary>
	/// Replaces resources and then always pushes the totals to LobbyController, whatever the UI
	/// state. coin and plus_coin are parsed with int.Parse, so an empty or non-numeric string
	/// throws FormatException before the lobby is updated. Example: coin "3" and plus_coin "2"
	/// display as "5".
	/// </summary>
	public void SetGoodsFlush(NetworkPacketProtocol.CGoodsResources goods)
	{
		Singleton<NetworkTableData>.instance.resources = goods;
		int coin = int.Parse(Singleton<NetworkTableData>.instance.resources.coin);
		int plus_coin = int.Parse(Singleton<NetworkTableData>.instance.resources.plus_coin);
		int sumCoin = coin + plus_coin;
		Singleton<LobbyController>.instance.SetGoodsFlushInfo(Singleton<NetworkTableData>.instance.resources.money, Singleton<NetworkTableData>.instance.resources.cash, sumCoin.ToString(), Singleton<NetworkTableData>.instance.resources.up_stone);
	}

	public void SetTodayQuest(NetworkPacketProtocol.CTodayQuest[] todayQuest)
	{
		if(todayQuest != null && todayQuest.Length > 0)
		{
			Singleton<NetworkTableData>.instance.todayQuest_list.Clear();
			Singleton<NetworkTableData>.instance.todayQuest_list.AddRange(todayQuest);
		}
	}
	
	public void SetTodayQuestCompleteBonus(NetworkPacketProtocol.CTodayQuestCompleteBonus todayQuest)
	{
		if (todayQuest != null)
		{
			Singleton<NetworkTableData>.instance.todayQuest_bonus= todayQuest;
		}
	}
	
	public NetworkPacketProtocol.CTodayQuestCompleteBonus GetTodayQuestCompleteBonus()
	{
		return Singleton<NetworkTableData>.instance.todayQuest_bonus;
	}
	
	public NetworkPacketProtocol.CTodayQuest[] GetTodayQuest()
	{
		return Singleton<NetworkTableData>.instance.todayQuest_list.ToArray();
	}

	public void SetBoosterLog(NetworkPacketProtocol.CBoosterLog boosterLog)
	{
		Singleton<NetworkTableData>.instance.booster_log = boosterLog;
	}

	public NetworkPacketProtocol.CBoosterLog GetBoosterLog()
	{
		return Singleton<NetworkTableData>.instance.booster_log;
	}

	public void SetEventDungeonDayPrize(NetworkPacketProtocol.CEventDungeonDayPrize dayPrize)
	{
		Singleton<NetworkTableData>.instance.eventDungeon_day_prize = dayPrize;
	}

	public NetworkPacketProtocol.CEventDungeonDayPrize GetEventDungeonDayPrize()
	{
		return Singleton<NetworkTableData>.instance.eventDungeon_day_prize;
	}
	
	public void SetEventDungeonGameCount(string count)
	{
		Singleton<NetworkTableData>.instance.game_count = count;
	}

	public string GetEventDungeonGameCount()
	{
		return Singleton<NetworkTableData>.instance.game_count;
	}
	
	public void SetEventDayCount(NetworkPacketProtocol.CEventDungeonDayCount eventDungeonDayCount)
	{
		Singleton<NetworkTableData>.instance.eventDungeon_day_count = eventDungeonDayCount;
	}
	
	public NetworkPacketProtocol.CEventDungeonDayCount GetEventDungeonDayCount()
	{
		return Singleton<NetworkTableData>.instance.eventDungeon_day_count;
	}
	
	public void SetMultiBoosterLog(NetworkPacketProtocol.CMultiBoosterGacha multiBoosterGacha)
	{
		Singleton<NetworkTableData>.instance.multi_booster_log = multiBoosterGacha;
	}

	public NetworkPacketProtocol.CMultiBoosterGacha GetMultiBoosterLog()
	{
		return Singleton<NetworkTableData>.instance.multi_booster_log;
	}

	public void SetMiniGameIndex(string minigameindex)
	{
		Singleton<NetworkTableData>.instance.minigameindex = minigameindex;
	}

	public string GetMiniGameIndex()
	{
		return Singleton<NetworkTableData>.instance.minigameindex;
	}

	public void SetMiniGameMandu(int manduNumber)
	{
		Debug.Log("Set manduNumber is = " + manduNumber);
		Singleton<NetworkTableData>.instance.minigamemandu = manduNumber;
	}

	public int GetMiniGameMandu()
	{
		Debug.Log("Get manduNumber is = " + Singleton<NetworkTableData>.instance.minigamemandu);
		return Singleton<NetworkTableData>.instance.minigamemandu;
	}

	public void SetVPrecaPromotion(NetworkPacketProtocol.CVprecaPromotion vPrecaPromotion)
	{
		Singleton<NetworkTableData>.instance.promotion = vPrecaPromotion;
	}

	public NetworkPacketProtocol.CVprecaPromotion GetVPrecaPromotion()
	{
		return Singleton<NetworkTableData>.instance.promotion;
	}

	/// <summary>
	/// Copies the market values field by field into the existing resources object, so resources
	/// must already have been set, for example through SetGoodsFlush; otherwise the first
	/// assignment throws a NullReferenceException.
	/// </summary>
	public void SetMarketGoodsFlush(NetworkPacketProtocol.CMarketResources marketGoods)
	{
		Singleton<NetworkTableData>.instance.resources.coin = marketGoods.coin;
		Singleton<NetworkTableData>.instance.resources.cash = marketGoods.cash;
		Singleton<NetworkTableData>.instance.resources.coin_charge_time = marketGoods.coin_charge_time;
		Singleton<NetworkTableData>.instance.resources.db_time = marketGoods.db_time;
		Singleton<NetworkTableData>.instance.resources.max_coin = marketGoods.max_coin;
		Singleton<NetworkTableData>.instance.resources.max_inven = marketGoods.max_inven;
		Singleton<NetworkTableData>.instance.resources.money = marketGoods.money;
		Singleton<NetworkTableData>.instance.resources.plus_coin = marketGoods.plus_coin;
		Singleton<NetworkTableData>.instance.resources.up_stone = marketGoods.up_stone;
		
		// The lobby display is refreshed only in the lobby or stage select state; in any other
		// state only the stored values change.
		if(UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_LOBBY|| 
			UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_STAGESELECT)
		{
			int coin = int.Parse(Singleton<NetworkTableData>.instance.resources.coin);
			int plus_coin = int.Parse(Singleton<NetworkTableData>.instance.resources.plus_coin);
			int sumCoin = coin + plus_coin;
			Singleton<LobbyController>.instance.SetGoodsFlushInfo(Singleton<NetworkTableData>.instance.resources.money, Singleton<NetworkTableData>.instance.resources.cash, sumCoin.ToString(), Singleton<NetworkTableData>.instance.resources.up_stone);

			// Once the combined coin count reaches 6 the mandu timer stops. Example: coin 4 plus
			// plus_coin 2 gives 6, which stops it, while a total of 5 leaves it running.
			if(sumCoin >= 6 && Singleton<LobbyController>.instance.GETGoodsPanel != null)
        	{
        		Singleton<LobbyController>.instance.GETGoodsPanel.StopManduTimer();
        	}
		}
	}

	public void SetRequestFriendList(NetworkPacketProtocol.CFriendInfo[] friendInfo)
	{
		if(friendInfo != null && friendInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_request_friend_list.Clear();
			Singleton<NetworkTableData>.instance.user_request_friend_list.AddRange(friendInfo);
		}
		else
		{
			//요청 받은게 없을 경우. 이 부분을 넣지 않으면 이전에 받았던 정보가 지워지지 않음.
			Singleton<NetworkTableData>.instance.user_request_friend_list.Clear();
		}
	}

	/// <summary>
	/// Unlike the request list, a null or empty array leaves the current friend list unchanged.
	/// </summary>
	public void SetFriendList(NetworkPacketProtocol.CFriendInfo[] friendInfo)
	{
		if(friendInfo != null && friendInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_friend_list.Clear();
			Singleton<NetworkTableData>.instance.user_friend_list.AddRange(friendInfo);
		}
	}

	/// <summary>
	/// Matches by exact friend_idx string equality.
	/// </summary>
	public void RemoveFriendIndex(string friendIndex)
	{
		if(Singleton<NetworkTableData>.instance.user_friend_list != null && Singleton<NetworkTableData>.instance.user_friend_list.Count > 0)
		{
			for(int i = 0; i < Singleton<NetworkTableData>.instance.user_friend_list.Count; i++){
				if(Singleton<NetworkTableData>.instance.user_friend_list[i].friend_idx == friendIndex)
				{
					Singleton<NetworkTableData>.instance.user_friend_list.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// After a non-null call the list holds exactly one entry, the latest accept result.
	/// </summary>
	public void SetFriendAccept(NetworkPacketProtocol.CFriendAccept friendAccepts)
	{
		if(friendAccepts != null)
		{
			Singleton<NetworkTableData>.instance.user_friend_accept.Clear();
			Singleton<NetworkTableData>.instance.user_friend_accept.Add(friendAccepts);
		}
	}

	/// <summary>
	/// Clears first, so a null or empty array leaves no day dungeons.
	/// </summary>
	public void SetDayDungeon(NetworkPacketProtocol.CDayDungeon[] dayDungeons)
	{
		Singleton<NetworkTableData>.instance.day_dungeon_list.Clear();
		if(dayDungeons != null && dayDungeons.Length > 0)
		{
			Singleton<NetworkTableData>.instance.day_dungeon_list.AddRange(dayDungeons);
		}
	}

	public NetworkPacketProtocol.CDayDungeon[] GetDayDungeon()
	{
		return Singleton<NetworkTableData>.instance.day_dungeon_list.ToArray();
	}

	/// <summary>
	/// Clears first, like SetDayDungeon, so an empty packet empties the list.
	/// </summary>
	public void SetBossDungeonTime(NetworkPacketProtocol.CBossDungeonTime[] bossDungeonTimes)
	{
		Singleton<NetworkTableData>.instance.boss_dungeon_time_list.Clear();
		if(bossDungeonTimes != null && bossDungeonTimes.Length > 0)
		{
			Singleton<NetworkTableData>.instance.boss_dungeon_time_list.AddRange(bossDungeonTimes);
		}
	}

	public NetworkPacketProtocol.CBossDungeonTime[] GetBossDungeonTime()
	{
		return Singleton<NetworkTableData>.instance.boss_dungeon_time_list.ToArray();
	}
	
	/// <summary>
	/// Only the exact string "0" counts as no discount; any other value, including empty, returns
	/// true. Example: "0" gives false and "10" gives true.
	/// </summary>
	public bool GetJewelDiscount()
	{
		if (Singleton<NetworkTableData>.instance.jewelDiscount == "0")
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public void SetJewelDiscount(string discount)
	{
		Singleton<NetworkTableData>.instance.jewelDiscount = discount;
	}

	public string GetCDNUrl()
	{
		return Singleton<NetworkTableData>.instance.cdn_url;
	}

	public string GetTutorialClear()
	{
		return Singleton<NetworkTableData>.instance.tutorial;
	}

	public void SetFriendAcceptFriendFlag(string flag)
	{
		Singleton<NetworkTableData>.instance.friend_accept_flag = flag;
	}

	public string GetFriendAcceptFriendFlag()
	{
		return Singleton<NetworkTableData>.instance.friend_accept_flag;
	}

	public NetworkPacketProtocol.CFriendInfo[] GetGainInviteFriendList()
	{
		return Singleton<NetworkTableData>.instance.user_request_friend_list.ToArray();
	}

	public NetworkPacketProtocol.CFriendInfo[] GetHoldFriendList()
	{
		return Singleton<NetworkTableData>.instance.user_friend_list.ToArray();
	}

	/// <summary>
	/// A null or empty array keeps the previous push list.
	/// </summary>
	public void SetPushFriendList(NetworkPacketProtocol.CFriend[] friendInfo)
	{
		if(friendInfo != null && friendInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_friend_push.Clear();
			Singleton<NetworkTableData>.instance.user_friend_push.AddRange(friendInfo);
		}
	}
	
	public NetworkPacketProtocol.CFriend[] GetPushFriendList()
	{
		return Singleton<NetworkTableData>.instance.user_friend_push.ToArray();
	}

	/// <summary>
	/// Clears first, so a search with no results leaves an empty list rather than the earlier
	/// results.
	/// </summary>
	public void SetSearchFriendList(NetworkPacketProtocol.CFriend[] friendInfo)
	{
		Singleton<NetworkTableData>.instance.user_friend_search.Clear();
		if(friendInfo != null && friendInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_friend_search.AddRange(friendInfo);
		}
	}

	public NetworkPacketProtocol.CFriend[] GetSearchFriends()
	{
		return Singleton<NetworkTableData>.instance.user_friend_search.ToArray();
	}

	public void SetFriendPrize(NetworkPacketProtocol.CUserFriendPrize[] friendPrize)
	{
		if(friendPrize != null && friendPrize.Length > 0)
		{
			Singleton<NetworkTableData>.instance.user_friend_prize.Clear();
			Singleton<NetworkTableData>.instance.user_friend_prize.AddRange(friendPrize);
		}
	}

	public void SetFriendRankingInfo(NetworkPacketProtocol.CStageFriendRankingInfo[] friendRankingInfo)
	{
		if(friendRankingInfo != null && friendRankingInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.stage_ranking.Clear();
			Singleton<NetworkTableData>.instance.stage_ranking.AddRange(friendRankingInfo);
		}
	}
	
	/// <summary>
	/// A null argument clears my_ranking; otherwise the new object replaces it.
	/// </summary>
	public void SetMyRankingInfo(NetworkPacketProtocol.CStageFriendRankingInfo friendRankingInfo)
	{
		if(friendRankingInfo != null)
		{
			Singleton<NetworkTableData>.instance.my_ranking = null;
			Singleton<NetworkTableData>.instance.my_ranking = friendRankingInfo;
		}
		else
		{
			Singleton<NetworkTableData>.instance.my_ranking = null;
		}
	}

	/// <summary>
	/// A null or empty array clears the list, unlike the stage ranking setter, which keeps its old
	/// entries.
	/// </summary>
	public void SetInfinityRankingInfo(NetworkPacketProtocol.CInfinityStageRankingInfo[] infinityRankingInfo)
	{
		if(infinityRankingInfo != null && infinityRankingInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.infinity_ranking.Clear();
			Singleton<NetworkTableData>.instance.infinity_ranking.AddRange(infinityRankingInfo);
		}
		else
		{
			Singleton<NetworkTableData>.instance.infinity_ranking.Clear();
		}
	}

	public void SetInfinityFriendRankingInfo(NetworkPacketProtocol.CInfinityStageFriendRankingInfo[] infinityFriendRankingInfo)
	{
		if(infinityFriendRankingInfo != null && infinityFriendRankingInfo.Length > 0)
		{
			Singleton<NetworkTableData>.instance.infinity_friend_ranking.Clear();
			Singleton<NetworkTableData>.instance.infinity_friend_ranking.AddRange(infinityFriendRankingInfo);
		}
		else
		{
			Singleton<NetworkTableData>.instance.infinity_friend_ranking.Clear();
		}
	}

	public void SetInfinityMyRankingInfo(NetworkPacketProtocol.CInfinityStageRankingInfo myInfinityRankingInfo)
	{
		if(myInfinityRankingInfo != null)
		{
			Singleton<NetworkTableData>.instance.my_infinity_ranking = myInfinityRankingInfo;
		}
		else
		{
			Singleton<NetworkTableData>.instance.my_infinity_ranking = null;
		}	
	}

	/// <summary>
	/// A null score is ignored, so the previous score stays.
	/// </summary>
	public void SetInfinityRankingScoreInfo(NetworkPacketProtocol.CInfinityStageRankingScoreInfo myInfinityRankingScore)
	{
		if(myInfinityRankingScore != null)
		{
			Singleton<NetworkTableData>.instance.infinity_ranking_score = myInfinityRankingScore;
		}	
	}

	public void SetSnsInfo(NetworkPacketProtocol.CUserSns snsInfo)
	{
		if(snsInfo != null)
		{
			Singleton<NetworkTableData>.instance.user_sns = snsInfo;
		}	
	}

	public void SetDeivceOtp(NetworkPacketProtocol.CUserDeviceChange deviceChangeInfo)
	{
		if(deviceChangeInfo != null)
		{
			Singleton<NetworkTableData>.instance.device_change = deviceChangeInfo;
		}	
	}

	/// <summary>
	/// Reads tb_otp straight from device_change, so SetDeivceOtp must have stored a value first;
	/// otherwise the access throws.
	/// </summary>
	public string GetDeviceOtp()
	{
		return Singleton<NetworkTableData>.instance.device_change.tb_otp;
	}
	
	/// <summary>
	/// Returns the live list, so changes made by callers alter the stored data; the other List
	/// getters below behave the same way.
	/// </summary>
	public List<NetworkPacketProtocol.CInfinityStageRankingInfo> GetInfinityRankingInfo()
	{
		return Singleton<NetworkTableData>.instance.infinity_ranking;
	}

	public List<NetworkPacketProtocol.CInfinityStageFriendRankingInfo> GetInfinityFriendRankingInfo()
	{
		return Singleton<NetworkTableData>.instance.infinity_friend_ranking;
	}

	public NetworkPacketProtocol.CInfinityStageRankingInfo GetInfinityMyRankingInfo()
	{
		return Singleton<NetworkTableData>.instance.my_infinity_ranking;
	}

	public NetworkPacketProtocol.CInfinityStageRankingScoreInfo GetInfinityMyRankingScoreInfo()
	{
		return Singleton<NetworkTableData>.instance.infinity_ranking_score;
	}

	public List<NetworkPacketProtocol.CStageFriendRankingInfo> GetFriendrankingInfo()
	{
		return Singleton<NetworkTableData>.instance.stage_ranking;
	}

	public NetworkPacketProtocol.CStageFriendRankingInfo GetMyRankingInfo()
	{
		return Singleton<NetworkTableData>.instance.my_ranking;
	}

	public List<NetworkPacketProtocol.CUserEndQuest> GetEndQuestList()
	{
		return Singleton<NetworkTableData>.instance.user_end_quest;
	}

	public NetworkPacketProtocol.CStageStart GetStartStage()
	{
		return Singleton<NetworkTableData>.instance.stage_start;
	}

	public NetworkPacketProtocol.CStageEnd GetStageEndData()
	{
		return Singleton<NetworkTableData>.instance.stage_end;
	}

	public NetworkPacketProtocol.CInfinityStageStart GetInfinityStartStage()
	{
		return Singleton<NetworkTableData>.instance.infinity_stage_start;
	}

	public NetworkPacketProtocol.CInfinityStageEnd GetInfinityStageEndData()
	{
		return Singleton<NetworkTableData>.instance.infinity_stage_end;
	}

	/// <summary>
	/// Returns the first character whose use_chk is "1", or null when none is marked as in use.
	/// </summary>
	public NetworkPacketProtocol.CUserCharList GetUseCharacter()
	{
		int count = Singleton<NetworkTableData>.instance.user_char_list.Count;
		for(int i = 0; i < count; i++){
			if(Singleton<NetworkTableData>.instance.user_char_list[i].use_chk == "1")
			{
				return Singleton<NetworkTableData>.instance.user_char_list[i];
			}
		}
		return null;
	}

	public List<NetworkPacketProtocol.CUserCharList> GetAllUseCharacter()
	{
		return Singleton<NetworkTableData>.instance.user_char_list;
	}

	/// <summary>
	/// Matches char_id exactly, unlike the int overload.
	/// </summary>
	public NetworkPacketProtocol.CUserCharList GetUserUsedCharacter(string characterId)
	{
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_char_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.user_char_list[i].char_id == characterId)
			{
				return Singleton<NetworkTableData>.instance.user_char_list[i];
			}
		}

		return null;
	}

	public int GetUseCharacterCount()
	{
		int count = Singleton<NetworkTableData>.instance.user_char_list.Count;
		return count;
	}

	/// <summary>
	/// Matches on char_id.Contains of the decimal form of the id, so the first character whose id
	/// contains those digits wins. Example: 3010001 becomes "3010001", which matches the char_id
	/// "3010001".
	/// </summary>
	public NetworkPacketProtocol.CUserCharList GetUserUsedCharacter(int characterId)
	{
		string strCharacterID = characterId.ToString();
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_char_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.user_char_list[i].char_id.Contains(strCharacterID))
			{
				return Singleton<NetworkTableData>.instance.user_char_list[i];
			}
		}

		return null;
	}
	
	/// <summary>
	/// Substring match like the int overload; the loop continues after a hit, and an empty list
	/// returns false.
	/// </summary>
	public bool GetUserCharacterCheck(string characterId)
	{
		bool flag = false;
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_char_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.user_char_list[i].char_id.Contains(characterId))
			{
				flag = true;
			}
		}
		
		return flag;
	}
	
	/// <summary>
	/// Compares the enum's text form against GetCharacterEnglishName of each char_id, so only
	/// characters whose ids appear in that mapping can ever match.
	/// </summary>
	public NetworkPacketProtocol.CUserCharList GetUserUsedCharacter(PlayerCharacterType playerType)
	{
		string typeText = UtilManager.EnumToString<PlayerCharacterType>(playerType);
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_char_list.Count; i++){
			if(GetCharacterEnglishName(Singleton<NetworkTableData>.instance.user_char_list[i].char_id) == typeText)
			{
				return Singleton<NetworkTableData>.instance.user_char_list[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Maps four fixed ids to lowercase names; any other id, including null, yields an empty
	/// string.
	/// </summary>
	public string GetCharacterEnglishName(string characterId)
	{
		string englishName = string.Empty;

		switch(characterId){
			case "3010001":
				englishName =  "joun";
				break;	
			case "3020001":
				englishName = "kuwan";
				break;	
			case "3030001":
				englishName = "jangbi";
				break;
			case "3040001":
				englishName = "lorrovio";
				break;	
		}	

		return englishName;
	}

	/// <summary>
	/// Same mapping as the string overload; both must be kept in step when characters are added.
	/// </summary>
	public string GetCharacterEnglishName(int characterId)
	{
		string englishName = string.Empty;
		
		switch(characterId){
		case 3010001:
			englishName =  "joun";
			break;	
		case 3020001:
			englishName = "kuwan";
			break;	
		case 3030001:
			englishName = "jangbi";
			break;
		case 3040001:
			englishName = "lorrovio";
			break;	
		}	
		
		return englishName;
	}

	/// <summary>
	/// Convert.ToInt32 throws on a non-numeric id and returns 0 for null; unmatched ids return an
	/// empty string. Names come from DataManager.GetText.
	/// </summary>
	public string GetCharacterHanName(string characterId)
	{
		string koreaName = string.Empty;
		int getType = Convert.ToInt32(characterId);
		switch(getType){
			case 3010001:
				koreaName =  UnitySingleton<DataManager>.instance.GetText(13100064);
				break;	
			case 3020001:
				koreaName =  UnitySingleton<DataManager>.instance.GetText(13100065);
				break;	
			case 3030001:
				koreaName =  UnitySingleton<DataManager>.instance.GetText(13100066);
				break;
			case 3040001:
				koreaName =  UnitySingleton<DataManager>.instance.GetText(13001505);
				break;
		}	
		return koreaName;
	}

	/// <summary>
	/// index must be valid for user_char_list, or the indexer throws. The method rebuilds the
	/// shared NoUseCharacters list on each call, leaving out every character with the same char_id
	/// as the one at index, and returns that same list object, so a list returned earlier changes
	/// too.
	/// </summary>
	public List<NetworkPacketProtocol.CUserCharList> GetRemainderUserCharacter(int index)
	{
		Singleton<NetworkTableData>.instance.NoUseCharacters.Clear();
		NetworkPacketProtocol.CUserCharList character = Singleton<NetworkTableData>.instance.user_char_list[index];
		
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_char_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.user_char_list[i].char_id != character.char_id)
			{
				Singleton<NetworkTableData>.instance.NoUseCharacters.Add(Singleton<NetworkTableData>.instance.user_char_list[i]);
			}
		}
		
		return Singleton<NetworkTableData>.instance.NoUseCharacters;
	}

	/// <summary>
	/// Removes only the first entry with a matching inven_idx; the break stops the loop after that
	/// removal.
	/// </summary>
	public void SetInventoryItemRemove(string itemIdx)
	{
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx == itemIdx)
			{
				Singleton<NetworkTableData>.instance.user_inven_list.RemoveAt(i);
				break;
			}
		}
	}
	
	public void SetMessageItemRemove(string itemIdx)
	{
		for(int i = 0; i < Singleton<NetworkTableData>.instance.msg_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.msg_list[i].msg_idx == itemIdx)
			{
				Singleton<NetworkTableData>.instance.msg_list.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Walks backward so that RemoveAt never shifts entries that have not been visited yet; the
	/// inner break stops checking ids once the current message has been removed. Example: with ids
	/// ["2","5"] and messages 1,2,5, the loop visits 5 (removed), then 2 (removed), then 1 (kept).
	/// </summary>
	public void SetMessageItemRemove(string[] itemIdx)
	{
		for(int i = Singleton<NetworkTableData>.instance.msg_list.Count - 1; i >= 0; i--)
		{
			for(int j = 0; j < itemIdx.Length; j ++)
			{
				if(Singleton<NetworkTableData>.instance.msg_list[i].msg_idx == itemIdx[j])
				{
					Singleton<NetworkTableData>.instance.msg_list.RemoveAt(i);
					break;
				}
			}
		}
	}

	public int GetTakeCharacterLength()
	{
		return Singleton<NetworkTableData>.instance.user_char_list.Count;
	}

	/// <summary>
	/// Before the tutorial is fully cleared and before the weapon upgrade save point, the count is
	/// a fixed 1, 2 or 3 depending on the tutorial armor and skill card flags. The skill card check
	/// runs last, so it gives 3 even when the armor flag is also set. After that point the count is
	/// the real inventory size.
	/// </summary>
	public int GetInventoryItemLength()
	{
		int count = 1;
		//튜토리얼 클리어 이전이고 무기강화 튜토리얼이 끝나지 않았다면 무장비의 갯수는 1개
		if(CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0 &&
           UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(TutorialKey.Act05_TutorialWeaponUpgradeComplete) == false)
   		{
   			if(CustomPlayerPrefs.GetBoolData(TutorialKey.tutorialArmor) == true)
   			{
   				count = 2;
   			}
   			if(CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialSkillCard) == true)
   			{
   				count = 3;
   			}
   		}
		else
		{
			count = Singleton<NetworkTableData>.instance.user_inven_list.Count;
		}
		return count;
	}

	/// <summary>
	/// Returns the first tutorial item with the given inven_type, or null.
	/// </summary>
	public NetworkPacketProtocol.CUserInvenList GetTutorialItem(string type)
	{
		for(int i = 0; i < Singleton<NetworkTableData>.instance.tutorial_inven_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.tutorial_inven_list[i].inven_type == type)
			{
				return Singleton<NetworkTableData>.instance.tutorial_inven_list[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Linear search by exact inven_idx; the catch turns any exception into null as well.
	/// </summary>
	public NetworkPacketProtocol.CUserInvenList GetInventoryItem(string index)
	{
		try{
			for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
				if(Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx == index)
				{
					NetworkPacketProtocol.CUserInvenList itemInfo = Singleton<NetworkTableData>.instance.user_inven_list[i];
					return itemInfo;
				}
			}
			return null;
		}catch{
		}
		
		return null;
	}

	/// <summary>
	/// Compares against the int's decimal string, otherwise the same as the string overload.
	/// </summary>
	public NetworkPacketProtocol.CUserInvenList GetInventoryItem(int index)
	{
		try{
			string findIndex = index.ToString();
			for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
				if(Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx == findIndex)
				{
					NetworkPacketProtocol.CUserInvenList itemInfo = Singleton<NetworkTableData>.instance.user_inven_list[i];
					return itemInfo;
				}
			}
			return null;
		}catch{
		}
		
		return null;
	}

	/// <summary>
	/// 서버 시트값 변경에 따른 참조 데이터값 변경
	/// </summary>
	/// <param name="itemID">Item identifier.</param>
	public int GetInventoryEquipCount(string itemID)
	{
		// The first pass finds the first owned weapon ("10"), armor ("11") or skill card ("12")
		// whose level "0" table name equals the name of itemID looked up in that same table. The
		// second pass counts every entry whose name matches, so different ids that share a name
		// count together. Example: two swords with ids A and B both named "Sword" give 2 for
		// itemID A.
		string statString = string.Empty;

		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
			string tableCondition = Singleton<NetworkTableData>.instance.user_inven_list[i].inven_type;
			if(tableCondition == "10")
			{
				TableWeapon data = UnitySingleton<DataManager>.instance.GetWeaponInfo(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id, "0");
				if(data.name == UnitySingleton<DataManager>.instance.GetWeaponInfo(itemID, "0").name)
				{
					statString = data.name;
					break;
				}
			}
			else if(tableCondition == "11")
			{
				TableArmor data = UnitySingleton<DataManager>.instance.GetArmorInfo(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id, "0");
				if(data.name == UnitySingleton<DataManager>.instance.GetArmorInfo(itemID, "0").name)
				{
					statString = data.name; 
					break;
				}
			}
			else if(tableCondition == "12")
			{
				TableSkillCard data = UnitySingleton<DataManager>.instance.GetSkillCardInfo(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id, "0");
				if(data.name == UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemID, "0").name)
				{
					statString = data.name; 
					break;
				}
			}
		}

		int equipCount = 0;

		// Nothing owned matched, so the count stays 0.
		if(statString == string.Empty)
		{
			equipCount = 0;
		}
		else
		{
			for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++)
			{
				string tableCondition = Singleton<NetworkTableData>.instance.user_inven_list[i].inven_type;
				// Entries of any other type keep an empty name and never match the non-empty
				// statString.
				string getString = string.Empty;
				if(tableCondition == "10")
				{
					getString = UnitySingleton<DataManager>.instance.GetWeaponInfo(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id, "0").name;
				}
				else if(tableCondition == "11")
				{
					getString = UnitySingleton<DataManager>.instance.GetArmorInfo(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id, "0").name;
				}
				else if(tableCondition == "12")
				{
					getString = UnitySingleton<DataManager>.instance.GetSkillCardInfo(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id, "0").name;
				}
				
				if(statString == getString)
				{
					equipCount++;
				}
			}
		}

		return equipCount;
	}

	/// <summary>
	/// Needs item level 5 or higher, parsed with Convert.ToInt32, which throws on a non-numeric
	/// level; &amp;&amp; short-circuits, so the star-grade command runs only for items of level 5
	/// or above.
	/// </summary>
	public bool IsCardUpgradePossible(string itemIndex)
	{
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++)
		{
			NetworkPacketProtocol.CUserInvenList item = Singleton<NetworkTableData>.instance.user_inven_list[i];

			if(item != null && item.inven_idx == itemIndex)
			{
				if(System.Convert.ToInt32(item.level) >= 5 && Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventoryCardUpgradeStarGrade, itemIndex) == true)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the table row only when beforeID is neither "0" nor empty; otherwise it returns a
	/// freshly constructed TableSkillCardUpgrade.
	/// </summary>
	public TableSkillCardUpgrade GetSkillCardUpgradeInfo(string itemID)
	{
		TableSkillCardUpgrade upgardeItem = UnitySingleton<DataManager>.instance.GetSkillCardUpgradeInfo(itemID);
		if(upgardeItem.beforeID != "0" && upgardeItem.beforeID != string.Empty)
		{
			return upgardeItem;
		}
		return new TableSkillCardUpgrade();
	}

	/// <summary>
	/// True when the matching inventory item is the armor or card equipped by the character in use;
	/// weapon_idx is not compared.
	/// </summary>
	public bool GetInventoryItemUsedCheck(string index)
	{
		bool compareCheck = false;
		for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
			if(Singleton<NetworkTableData>.instance.user_inven_list[i].inven_idx == index)
			{
				NetworkPacketProtocol.CUserInvenList itemInfo = Singleton<NetworkTableData>.instance.user_inven_list[i];
				if(GetUseCharacter().armor_idx == itemInfo.inven_idx || GetUseCharacter().card_idx == itemInfo.inven_idx)
				{
					compareCheck = true;
				}
			}
		}
		return compareCheck;
	}

	/// <summary>
	/// Sums amount across every inventory entry with that item_id; any parse error returns 0
	/// through the catch. Example: stacks "3" and "4" give 7.
	/// </summary>
	public int GetInventoryItemNumber(string itemId)
	{
		try{
			List<NetworkPacketProtocol.CUserInvenList> itemList = new List<NetworkPacketProtocol.CUserInvenList>();
			itemList.Clear();

			for(int i = 0; i < Singleton<NetworkTableData>.instance.user_inven_list.Count; i++){
				if(Singleton<NetworkTableData>.instance.user_inven_list[i].item_id == itemId)
				{
					itemList.Add(Singleton<NetworkTableData>.instance.user_inven_list[i]);
				}
			}

			int count = 0;

			for(int i = 0; i < itemList.Count; i++){
				count += Convert.ToInt32(itemList[i].amount);
			}

			return count;
		}catch{
		}

		return 0;
	}

	/// <summary>
	/// The private setter is empty, so the table can only be changed by this class; the getter
	/// hands out the live dictionary.
	/// </summary>
	public Dictionary<int, int> GETInventoryItemIdxTable
	{
		get { return invenItemIdxInfoTable; }
		
		private set{}
	}

	public bool IsStuffListCalcComplete
	{
		get { return isResult; }
	}

	public bool IsStuffPlusThumResultComplete
	{
		get { return isStuffPlusThumResult; }
	}

	/// <summary>
	/// For each inventory item, using the tutorial or user list chosen by GetInventoryItems, and
	/// each requested id, records the stack when its amount reaches that id's threshold, but only
	/// the first such stack per item id. itemMaxs must be at least as long as itemIds. Example: ids
	/// [A], maxs [5], stacks A:3 at 10 and A:6 at 11 give {11:6} and [A].
	/// </summary>
	private void SetCreateEquipmentStuffs(int[] itemIds, int[] itemMaxs)
	{
		invenItemIdxInfoTable.Clear();
		invenItemIDInfoTable.Clear();
		
		for(int i = 0; i < GetInventoryItems().Count; i++)
		{
			for(int j = 0; j < itemIds.Length; j++)
			{
				int amount = Convert.ToInt32(GetInventoryItems()[i].amount);
				int itemId = Convert.ToInt32(GetInventoryItems()[i].item_id);
				
				if(itemId == itemIds[j])
				{
					if(amount >= itemMaxs[j])
					{
						bool invenItemIndexCheck = false;
						foreach(int invenIndex in invenItemIdxInfoTable.Keys)
						{
							// GetInventoryItem looks the recorded index up in user_inven_list to
							// compare item ids and skip ids that already have a stack.
							if(GetInventoryItems()[i].item_id == GetInventoryItem(invenIndex).item_id)
							{
								invenItemIndexCheck = true;
							}
						}
						if(invenItemIndexCheck == false)
						{
							invenItemIDInfoTable.Add(itemId);
							invenItemIdxInfoTable.Add(Convert.ToInt32(GetInventoryItems()[i].inven_idx), Convert.ToInt32(GetInventoryItems()[i].amount));
						}
					}
				}
			}
		}
		
		// Set even when no stack qualified, so callers learn that the calculation ran, not that it
		// found anything.
		isResult = true;
	}

	/// <summary>
	/// Resets all merge state and builds the threshold table, then asks the lobby panel, through
	/// CommandManager, to refresh the inventory, passing InventoryListFirstFlushComplete as the
	/// action. Results arrive later, so callers poll IsStuffListCalcComplete and
	/// IsStuffPlusThumResultComplete. Example: ids [A,B] with maxs [5,3] give invenStuffcalcTable
	/// {A:5, B:3}.
	/// </summary>
	public void GetCreateEquipmentItemIndexs(int[] itemIds, int[] itemMaxs)
	{
		isResult = false;
		isStuffPlusThumResult = true;
		invenStuffCalcInfoTable.Clear();
		invenStuffcalcTable.Clear();
		itemIdList.Clear();
		itemMaxList.Clear();
		
		itemIdList.AddRange(itemIds);
		itemMaxList.AddRange(itemMaxs);
		
		for(int i = 0; i < itemIdList.Count; i++)
		{
			invenStuffcalcTable.Add(itemIdList[i], itemMaxList[i]);
		}
		
		Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelInventoryListFlush, new Action(InventoryListFirstFlushComplete));
	}
	
	/// <summary>
	/// One merge candidate: inventory index, amount and threshold. The merge code reads only
	/// itemIndex.
	/// </summary>
	struct remainderStuffInfo
	{
		public int itemIndex;
		public int itemAmount;
		public int itemMax;

		public remainderStuffInfo(int index, int amount, int max)
		{
			itemIndex = index;
			itemAmount = amount;
			itemMax = max;
		}
	}
	
	/// <summary>
	/// Rebuilds the tables from the refreshed inventory. When each requested id already has a
	/// qualifying stack, the counts match and no merge is needed. Otherwise it collects the stacks
	/// of unsatisfied ids and starts the merge coroutine. Example: with ids [A,B] where A qualifies
	/// and B has stacks 20 (2) and 21 (1), the result is {B:[20,21]}.
	/// </summary>
	private void InventoryListFirstFlushComplete()
	{
		SetCreateEquipmentStuffs(itemIdList.ToArray(), itemMaxList.ToArray());
		
		if(itemIdList.Count != invenItemIdxInfoTable.Count)
		{
			for(int i = 0; i < GetInventoryItems().Count; i++)
			{
				int itemId = Convert.ToInt32(GetInventoryItems()[i].item_id);
				int invenIndex = Convert.ToInt32(GetInventoryItems()[i].inven_idx);
				int itemAmount = Convert.ToInt32(GetInventoryItems()[i].amount);
				
				// Both conditions are always evaluated because & does not short-circuit; stacks
				// whose id already qualified are skipped.
				if(invenItemIDInfoTable.Contains(itemId) == false & invenItemIdxInfoTable.ContainsKey(invenIndex) == false)
				{
					for(int j = 0; j < itemIdList.Count; j++)
					{
						if(itemIdList[j] == itemId)
						{
							if(invenStuffCalcInfoTable.ContainsKey(itemId))
							{
								invenStuffCalcInfoTable[itemId].Add(new remainderStuffInfo(invenIndex, itemAmount, invenStuffcalcTable[itemId]));
							}
							else
							{
								invenStuffCalcInfoTable.Add(itemId, new List<remainderStuffInfo>());
								invenStuffCalcInfoTable[itemId].Add(new remainderStuffInfo(invenIndex, itemAmount, invenStuffcalcTable[itemId]));
							}
						}
					}
				}
			}
			// Started by name so that it can be addressed by that same name through StartCoroutine
			// and StopCoroutine.
			StartCoroutine("InventoryStuffPlus");
		}else{
			isStuffPlusThumResult = false;
		}
	}
	
	/// <summary>
	/// Final refresh callback: rebuilds the tables from the merged inventory, then clears the flag
	/// to signal that the whole routine has finished.
	/// </summary>
	private void InventoryListFlushComplete()
	{
		SetCreateEquipmentStuffs(itemIdList.ToArray(), itemMaxList.ToArray());
		isStuffPlusThumResult = false;
	}
	
	/// <summary>
	/// Handles one item id at a time. With two or more stacks it requests a merge of the first two
	/// and removes the second from the list, then waits until the callbacks finish that id's chain.
	/// Only the inner lists change, never the dictionary's keys, so enumerating Keys stays valid.
	/// Example: B [20,21,22] merges 20+21, leaving [20,22], then 20+22, leaving [20], which ends
	/// the chain.
	/// </summary>
	private IEnumerator InventoryStuffPlus()
	{
		foreach(int stuffInfoKey in invenStuffCalcInfoTable.Keys)
		{
			isStuffPlusResult = false;
			
			if(invenStuffCalcInfoTable[stuffInfoKey].Count >= 2)
			{
				stuffKey = stuffInfoKey;
				
				Singleton<NetworkTableController>.instance.UserInventoryStuffPlus(invenStuffCalcInfoTable[stuffInfoKey][0].itemIndex.ToString(),
				                                                                  invenStuffCalcInfoTable[stuffInfoKey][1].itemIndex.ToString(), InventoryStuffPlusCallBack);
				// Removing index 1 keeps index 0 as the accumulating target for the next merge
				// request.
				invenStuffCalcInfoTable[stuffKey].RemoveAt(1);
			}
			else
			{
				isStuffPlusResult = true;
			}
			
			// For an id with fewer than two stacks the wait ends at once; otherwise it lasts until
			// the merge chain for this id finishes or a merge reply fails.
			while(isStuffPlusResult == false)
			{
				yield return null;
			}
		}
		
		// After every id is processed, triggers another inventory refresh whose completion
		// recalculates the tables.
		Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelInventoryListFlush, new Action(InventoryListFlushComplete));
	}
	
	/// <summary>
	/// Starts the follow-up merges for the current id only when the server reply contains RET_OK.
	/// On any other reply isStuffPlusResult is set so InventoryStuffPlus moves on.
	/// </summary>
	private void InventoryStuffPlusCallBack(string ret_code, string data)
	{
		if(ret_code.Contains("RET_OK"))
		{
			StartCoroutine("InventoryStuffThumPlus", stuffKey);
		}
		else
		{
			isStuffPlusResult = true;
		}
	}
	
	/// <summary>
	/// The parameter shadows the field of the same name; when started from the callbacks, both hold
	/// the same id. Unity runs a coroutine synchronously up to its first yield, so the request is
	/// sent during StartCoroutine.
	/// </summary>
	private IEnumerator InventoryStuffThumPlus(int stuffKey = 0)
	{
		if(invenStuffCalcInfoTable[stuffKey].Count >= 2)
		{
			Singleton<NetworkTableController>.instance.UserInventoryStuffPlus(invenStuffCalcInfoTable[stuffKey][0].itemIndex.ToString(),
			                                                                  invenStuffCalcInfoTable[stuffKey][1].itemIndex.ToString(), InventoryStuffThumPlusCallBack);
			invenStuffCalcInfoTable[stuffKey].RemoveAt(1);
		}
		else
		{
			// No pair is left to merge, so the chain ends here and the outer loop is released.
			StopCoroutine("InventoryStuffThumPlus");
			isStuffPlusResult = true;
		}
		
		// Only makes this method an iterator; all of its work happens before this point.
		yield return null;
	}
	
	/// <summary>
	/// Chains the next merge only after the previous one succeeded, so merges for one id never
	/// overlap. A reply without RET_OK sets isStuffPlusResult so the outer loop moves on.
	/// </summary>
	private void InventoryStuffThumPlusCallBack(string ret_code, string data)
	{
		if(ret_code.Contains("RET_OK"))
		{
			if(invenStuffCalcInfoTable[stuffKey].Count >= 2)
			{
				StartCoroutine("InventoryStuffThumPlus", stuffKey);
			}
			else
			{
				StopCoroutine("InventoryStuffThumPlus");
				isStuffPlusResult = true;
			}
		}
		else
		{
			isStuffPlusResult = true;
		}
	}
	
	/// <summary>
	/// Returns the tutorial inventory until TutorialAllClear is nonzero or the weapon upgrade save
	/// point is reached, using the same condition as GetInventoryItemLength; it returns the live
	/// list.
	/// </summary>
	public List<NetworkPacketProtocol.CUserInvenList> GetInventoryItems()
	{
		if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0 && 
   			UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialWeaponUpgradeComplete) == false)
   		{
			return Singleton<NetworkTableData>.instance.tutorial_inven_list;
   		}
		else
		{
			return Singleton<NetworkTableData>.instance.user_inven_list;
		}
	}

	public string GetMessageCount()
	{
		// An empty msg_count is reported as "0"; any other value, null included, is returned
		// unchanged.
		return Singleton<NetworkTableData>.instance.msg_count == string.Empty ? "0" : Singleton<NetworkTableData>.instance.msg_count;
	}

	public string GetNewMessage()
	{
		return Singleton<NetworkTableData>.instance.new_msg;
	}

	public List<NetworkPacketProtocol.CMessageList> GetMessages()
	{
		return Singleton<NetworkTableData>.instance.msg_list;
	}

	/// <summary>
	/// Resolves the character through the int overload (substring match on char_id), then the
	/// equipped inventory entry, then the table row at that item's level; a missing character or
	/// item makes the member access throw.
	/// </summary>
	public TableWeapon GetCharacterEquipingWeapon(int characterId)
	{
		NetworkPacketProtocol.CUserInvenList specificItem = GetInventoryItem(GetUserUsedCharacter(characterId).weapon_idx);
		return UnitySingleton<DataManager>.instance.GetWeaponInfo(specificItem.item_id, specificItem.level);
	}

	public TableArmor GetCharacterEquipingArmor(int characterId)
	{
		NetworkPacketProtocol.CUserInvenList specificItem = GetInventoryItem(GetUserUsedCharacter(characterId).armor_idx);
		return UnitySingleton<DataManager>.instance.GetArmorInfo(specificItem.item_id, specificItem.level);
	}
	
	public TableSkillCard GetCharacterEquipingSkillCard(int characterId)
	{
		NetworkPacketProtocol.CUserInvenList specificItem = GetInventoryItem(GetUserUsedCharacter(characterId).card_idx);
		return UnitySingleton<DataManager>.instance.GetSkillCardInfo(specificItem.item_id, specificItem.level);
	}

	/// <summary>
	/// Always counts the user inventory, even during the tutorial.
	/// </summary>
	public int GetInventoryMinSize()
	{
		return Singleton<NetworkTableData>.instance.user_inven_list.Count;
	}

	/// <summary>
	/// Returns a fixed 40 until the tutorial is cleared; after that, max_inven parsed as an int.
	/// </summary>
	public int GetInventoryMaxSize()
	{
		if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			return 40;
		}
		return Convert.ToInt32(Singleton<NetworkTableData>.instance.resources.max_inven);
	}

	public NetworkPacketProtocol.CGoodsResources GetGoods()
	{
		return Singleton<NetworkTableData>.instance.resources;
	}

	/// <summary>
	/// Only "1" counts as success.
	/// </summary>
	public bool GetEquipmentLevelUpResult()
	{
		return Singleton<NetworkTableData>.instance.equipment_level_up.success == "1" ? true : false;
	}

	/// <summary>
	/// A read and write property that stores the value in NetworkTableData, despite the Get prefix.
	/// </summary>
	public NetworkPacketProtocol.CUserInvenList GetCreateEquipmentEquipResult
	{
		set { Singleton<NetworkTableData>.instance.create_equip_list = value; }
		get { return Singleton<NetworkTableData>.instance.create_equip_list; }
	}
	
	public NetworkPacketProtocol.CMessageList GetCreateEquipmentResult
	{
		set { Singleton<NetworkTableData>.instance.card_evol_msg_list = value; }
		get { return Singleton<NetworkTableData>.instance.card_evol_msg_list; }
	}

	public List<NetworkPacketProtocol.CStageList> GetClearStageList()
	{
		return Singleton<NetworkTableData>.instance.stage_list;
	}

	public NetworkPacketProtocol.CAttendanceReward[] GetAttendanceReward()
	{
		return Singleton<NetworkTableData>.instance.reward_list.ToArray();
	}

	public string GetAttendanceRewardDayConfirm()
	{
		return Singleton<NetworkTableData>.instance.day_count;
	}

	public string GetAttendanceRewardConfirm()
	{
		return Singleton<NetworkTableData>.instance.day_prize;
	}

	/// <summary>
	/// Builds the server key from item type and action; CARD has no create key, and any combination
	/// not listed returns an empty string.
	/// </summary>
	public string GetSendKey(InventoryType itemType, InventoryItemAction itemAction)
	{
		string key = string.Empty;

		switch(itemType)
		{
		case InventoryType.WEAPON:
				if(itemAction == InventoryItemAction.LevelUp)
				{
					key = "weapon_levelup";
				}
				else if(itemAction == InventoryItemAction.Sell)
				{
					key = "weapon_sell";
				}
				else if(itemAction == InventoryItemAction.Create)
				{
					key = "weapon_create";
				}
			break;
		case InventoryType.ARMOR:
				if(itemAction == InventoryItemAction.LevelUp)
				{
					key = "armor_levelup";
				}
				else if(itemAction == InventoryItemAction.Sell)
				{
					key = "armor_sell";
				}
				else if(itemAction == InventoryItemAction.Create)
				{
					key = "armor_create";
				}
			break;
		case InventoryType.CARD:
				if(itemAction == InventoryItemAction.LevelUp)
				{
					key = "card_levelup";
				}
				else if(itemAction == InventoryItemAction.Sell)
				{
					key = "card_sell";
				}
			break;
		}
		
		return key;
	}
}

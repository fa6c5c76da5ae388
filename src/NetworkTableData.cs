/*
 * Keeps one set of game data as public instance fields typed by NetworkPacketProtocol's nested
 * classes, in a class derived from Singleton<NetworkTableData>. Each field starts as a newly
 * constructed object, an empty list, an empty string or zero, so none of them is null until some
 * code assigns null. There are no methods or checks, so callers alone decide when the fields are
 * filled, replaced or read.
 */
using System.Collections.Generic;

/// <summary>
/// The class passes its own type as Singleton's type argument. The fields are instance fields, not
/// static, so data is shared only through whichever instance callers reach.
/// </summary>
public class NetworkTableData : Singleton<NetworkTableData>
{
    /// <summary>
    /// Each single packet field is built eagerly with a parameterless constructor, so it can be
    /// read before anything has been assigned to it.
    /// </summary>
    public NetworkPacketProtocol.CUserSns user_sns = new NetworkPacketProtocol.CUserSns();
    public NetworkPacketProtocol.CUserAccountChk user_chk = new NetworkPacketProtocol.CUserAccountChk();
    public NetworkPacketProtocol.CuserJoin user_join = new NetworkPacketProtocol.CuserJoin();
	public NetworkPacketProtocol.CUserLogin user_login = new NetworkPacketProtocol.CUserLogin();
	public NetworkPacketProtocol.CGoodsResources resources = new NetworkPacketProtocol.CGoodsResources();

	/// <summary>
	/// tutorial_inven_list and user_inven_list both hold CUserInvenList elements but are separate
	/// lists, so adding to one leaves the other unchanged.
	/// </summary>
	public List <NetworkPacketProtocol.CUserInvenList> tutorial_inven_list = new List<NetworkPacketProtocol.CUserInvenList>();
	/// <summary>
	/// user_char_list and NoUseCharacters both hold CUserCharList elements in separate lists, so an
	/// entry moved between them must be removed from one and added to the other.
	/// </summary>
	public List <NetworkPacketProtocol.CUserCharList> user_char_list = new List<NetworkPacketProtocol.CUserCharList>();
	public List <NetworkPacketProtocol.CUserInvenList> user_inven_list = new List<NetworkPacketProtocol.CUserInvenList>();
	public List <NetworkPacketProtocol.CStageList> stage_list = new List<NetworkPacketProtocol.CStageList>();
	public List <NetworkPacketProtocol.CMessageList> msg_list = new List<NetworkPacketProtocol.CMessageList>();
	public List <NetworkPacketProtocol.CUserInfo>user_info = new List<NetworkPacketProtocol.CUserInfo>();
    public List<NetworkPacketProtocol.CUserCharList> NoUseCharacters = new List<NetworkPacketProtocol.CUserCharList>();
    public List<NetworkPacketProtocol.CUserEndQuest> user_end_quest = new List<NetworkPacketProtocol.CUserEndQuest>();
    /// <summary>
    /// user_friend_list and user_request_friend_list share the CFriendInfo type, and
    /// user_friend_push and user_friend_search share CFriend, but each list is independent.
    /// </summary>
    public List<NetworkPacketProtocol.CFriendInfo> user_friend_list = new List<NetworkPacketProtocol.CFriendInfo>();
    public List<NetworkPacketProtocol.CFriendAccept> user_friend_accept = new List<NetworkPacketProtocol.CFriendAccept>();
    public List<NetworkPacketProtocol.CFriendInfo> user_request_friend_list = new List<NetworkPacketProtocol.CFriendInfo>();
    public List<NetworkPacketProtocol.CFriend> user_friend_push = new List<NetworkPacketProtocol.CFriend>();
    public List<NetworkPacketProtocol.CFriend> user_friend_search = new List<NetworkPacketProtocol.CFriend>();
    public List<NetworkPacketProtocol.CUserFriendPrize> user_friend_prize = new List<NetworkPacketProtocol.CUserFriendPrize>();
    public List<NetworkPacketProtocol.CAttendanceReward> reward_list = new List<NetworkPacketProtocol.CAttendanceReward>();
    public List<NetworkPacketProtocol.CStageFriendRankingInfo> stage_ranking = new List<NetworkPacketProtocol.CStageFriendRankingInfo>();
    public List<NetworkPacketProtocol.CInfinityStageRankingInfo> infinity_ranking = new List<NetworkPacketProtocol.CInfinityStageRankingInfo>();
    public List<NetworkPacketProtocol.CInfinityStageFriendRankingInfo> infinity_friend_ranking = new List<NetworkPacketProtocol.CInfinityStageFriendRankingInfo>();
    public List<NetworkPacketProtocol.CTodayQuest> todayQuest_list = new List<NetworkPacketProtocol.CTodayQuest>();
    public List<NetworkPacketProtocol.CFreeContentsTime> free_contents_time = new List<NetworkPacketProtocol.CFreeContentsTime>();
    public List<NetworkPacketProtocol.CDayDungeon> day_dungeon_list = new List<NetworkPacketProtocol.CDayDungeon>();
    public List<NetworkPacketProtocol.CBossDungeonTime> boss_dungeon_time_list = new List<NetworkPacketProtocol.CBossDungeonTime>();
    public List<NetworkPacketProtocol.CHalloweenPrizes> hallowin_pumpkin_prize_list = new List<NetworkPacketProtocol.CHalloweenPrizes>();
    
    public NetworkPacketProtocol.CUserInvenPlus user_inven_plus = new NetworkPacketProtocol.CUserInvenPlus();
	public NetworkPacketProtocol.CEquipmentEquipped equipment_equipped = new NetworkPacketProtocol.CEquipmentEquipped();
	public NetworkPacketProtocol.CEquipmentSell equipment_sell = new NetworkPacketProtocol.CEquipmentSell();
	public NetworkPacketProtocol.CEquipmentLevelUp equipment_level_up = new NetworkPacketProtocol.CEquipmentLevelUp();
    /// <summary>
    /// create_equip_list holds one CUserInvenList object rather than a List, unlike the inventory
    /// lists above.
    /// </summary>
    public NetworkPacketProtocol.CUserInvenList create_equip_list = new NetworkPacketProtocol.CUserInvenList();
    public NetworkPacketProtocol.CBoosterLog booster_log = new NetworkPacketProtocol.CBoosterLog();


	/// <summary>
	/// multi_booster_log is typed CMultiBoosterGacha, not CBoosterLog like booster_log above.
	/// </summary>
	public NetworkPacketProtocol.CMultiBoosterGacha multi_booster_log = new NetworkPacketProtocol.CMultiBoosterGacha();
	/// <summary>
	/// These counts, flags and cdn_url are stored as strings that start empty, so numeric use needs
	/// parsing, and int.Parse on a field that was never set throws FormatException.
	/// </summary>
	public string new_msg = string.Empty;
	public string msg_count = string.Empty;
	public string friend_accept_flag = string.Empty;
	public string day_count = string.Empty;
	public string day_prize = string.Empty;
	public string friend_request = string.Empty;
	public string cdn_url = string.Empty;
	public string message = string.Empty;
	public string tutorial = string.Empty;
	public string minigameindex = string.Empty;
	/// <summary>
	/// minigamemandu is the only int in this group and starts at 0, while minigameindex next to it
	/// is a string.
	/// </summary>
	public int minigamemandu = 0;
	public string game_count = string.Empty;
	public string game_point = string.Empty;
	public string jewelDiscount = string.Empty;


    /// <summary>
    /// my_ranking has the same type as stage_ranking's elements, and my_infinity_ranking the same
    /// as infinity_ranking's, so one entry can be held in the same shape as a list entry.
    /// </summary>
    public NetworkPacketProtocol.CStageFriendRankingInfo my_ranking = new NetworkPacketProtocol.CStageFriendRankingInfo();
    public NetworkPacketProtocol.CInfinityStageRankingInfo my_infinity_ranking = new NetworkPacketProtocol.CInfinityStageRankingInfo();
    public NetworkPacketProtocol.CInfinityStageRankingScoreInfo infinity_ranking_score = new NetworkPacketProtocol.CInfinityStageRankingScoreInfo();

    public NetworkPacketProtocol.CEventDungeonDayPrize eventDungeon_day_prize = new NetworkPacketProtocol.CEventDungeonDayPrize();
    public NetworkPacketProtocol.CEventDungeonDayCount eventDungeon_day_count = new NetworkPacketProtocol.CEventDungeonDayCount();


    public NetworkPacketProtocol.CCharacterBooster character_booster = new NetworkPacketProtocol.CCharacterBooster();
    
    
    
    /// <summary>
    /// card_evol_msg_list and card_evol_inven_list are single objects of the element types used by
    /// msg_list and user_inven_list.
    /// </summary>
    public NetworkPacketProtocol.CMessageList card_evol_msg_list = new NetworkPacketProtocol.CMessageList();
    public NetworkPacketProtocol.CUserInvenList card_evol_inven_list = new NetworkPacketProtocol.CUserInvenList();


    public NetworkPacketProtocol.CUserDeviceChange device_change = new NetworkPacketProtocol.CUserDeviceChange();

    public NetworkPacketProtocol.CTodayQuestCompleteBonus todayQuest_bonus = new NetworkPacketProtocol.CTodayQuestCompleteBonus();

    public NetworkPacketProtocol.CVprecaPromotion promotion = new NetworkPacketProtocol.CVprecaPromotion();


    /// <summary>
    /// Start and end results for stage, infinity stage and event dungeon are kept in paired fields,
    /// and nothing here ties a start to its matching end.
    /// </summary>
    public NetworkPacketProtocol.CStageStart stage_start = new NetworkPacketProtocol.CStageStart();
    public NetworkPacketProtocol.CStageEnd stage_end = new NetworkPacketProtocol.CStageEnd();
    public NetworkPacketProtocol.CInfinityStageStart infinity_stage_start = new NetworkPacketProtocol.CInfinityStageStart();
    public NetworkPacketProtocol.CInfinityStageEnd infinity_stage_end = new NetworkPacketProtocol.CInfinityStageEnd();
    public NetworkPacketProtocol.CEventDungeonStart eventDungeon_stage_start = new NetworkPacketProtocol.CEventDungeonStart();
    public NetworkPacketProtocol.CEventDungeonEnd eventDungeon_stage_end = new NetworkPacketProtocol.CEventDungeonEnd();
}

/*
 * Data shapes for packet payloads: each class holds only public fields and no behavior, and the
 * larger reply types such as CUserLogin or CStageEnd nest lists of smaller records like
 * CUserInvenList and CUserCharList. Every scalar is a string, including counts, amounts, flags,
 * times and indexes, so a consumer must parse any value it calculates with and decide what a null
 * or empty string means. Lists are arrays and single objects are direct references, so an absent
 * list leaves the field null rather than empty. Many reply types reuse CGoodsResources to carry
 * the player's updated currencies and limits after an action.
 */
namespace NetworkPacketProtocol
{
    public class NetworkTablePacketProtocol
    {
    }

    /// <summary>
    /// Result code and payload are both plain strings; any structured content in data stays text
    /// until a caller maps it onto one of the specific shapes.
    /// </summary>
    public class json_recv_base
    {
        public string ret_code;
        public string data;
    }

    public class CUserAccountChk 
    {
        /// <summary>
        /// Starts as an empty string, unlike the other fields in this namespace, which start null,
        /// so reading it before assignment yields empty text.
        /// </summary>
        public string user_chk = string.Empty;
    }

    public class CuserJoin
    {
        public string data;
    }

    /// <summary>
    /// One entry of CUserLogin.reward_list; the inven_type, amount and prize trio also appears in
    /// CMessageList and CEventDungeonDayPrize, so the same prize-reading code can handle any of
    /// them.
    /// </summary>
    public class CAttendanceReward
    {
        public string yy;
        public string mm;
        public string part;
        public string count;
        public string inven_type;
        public string amount;
        public string prize;
        public string message;
    }

    /// <summary>
    /// The login reply gathers account, characters, inventory, stage progress, finished quests,
    /// rewards, day dungeons, the download URL, daily quests, promotion, free-content timers and
    /// the booster into one object; user_info is an array, so consumers reach the account through
    /// an index.
    /// </summary>
    public class CUserLogin
    {
        public CUserInfo[] user_info;
        public CUserCharList[] user_char_list;
        public CUserInvenList[] user_inven_list;
        public CStageList[] stage_list;
        public CUserEndQuest[] user_end_quest;
        public CAttendanceReward[] reward_list;
        public string new_msg;
        public string day_count;
        public string day_prize;
        public CDayDungeon[] day_dungeon;
        public CCdnUrl cdn_url;
        public CTodayQuest[] day_quest;
        public CVprecaPromotion promotion;
        public CFreeContentsTime[] free_contents_time;
        public CCharacterBooster character_booster;

    }

    /// <summary>
    /// Matches CUserLogin field for field except promotion, which is a string here instead of a
    /// CVprecaPromotion, giving a target shape for a promotion value that arrives as plain text.
    /// </summary>
    public class CUserLoginPromotionNull
    {
        public CUserInfo[] user_info;
        public CUserCharList[] user_char_list;
        public CUserInvenList[] user_inven_list;
        public CStageList[] stage_list;
        public CUserEndQuest[] user_end_quest;
        public CAttendanceReward[] reward_list;
        public string new_msg;
        public string day_count;
        public string day_prize;
        public CDayDungeon[] day_dungeon;
        public CCdnUrl cdn_url;
        public CTodayQuest[] day_quest;
        public string promotion;
        public CFreeContentsTime[] free_contents_time;
        public CCharacterBooster character_booster;

    }

    public class CCharacterBooster
    {
        public string day_id;
        public string char_id;
        public string effect;
    }

    public class CFreeContentsTime
    {
        public string user_idx;
        public string contents_type;
        public string remain_time;
    }

    public class CDayDungeon
    {
        public string day_id;
        public string start_time;
        public string end_time;
        public string dungeon_chapter; 

    }
    /// <summary>
    /// Wraps a single VPreca reference; CUserLogin.promotion points to this type.
    /// </summary>
    public class CVprecaPromotion
    {
        public VPreca vpreca;
    }

    public class CVprecaPromotionErrorCheck
    {

    }

    public class VPreca
    {
        public string serial;
        public string url;
    }

    public class CCdnUrl
    {
        public string down_url;
    }

    /// <summary>
    /// Account record; money, cash, coin, plus_coin, up_stone, max_inven, max_coin and
    /// coin_charge_time overlap CGoodsResources, which later replies use to resend the same
    /// quantities.
    /// </summary>
    public class CUserInfo
    {
        public string user_idx;
        public string user_key;
        public string session_key;
        public string nick_name;
        public string money;
        public string cash;
        public string coin;
        public string plus_coin;
        public string up_stone;
        public string max_inven;
        public string coin_charge_time;
        public string max_coin;
        public string send_friend;
        public string del_friend;
        public string tb_token;
        public string tutorial;
    }

    /// <summary>
    /// One owned character with weapon, armor and card indexes; CEquipmentEquipped,
    /// CUserCharacterChange and CUserCharacterBuy resend arrays of this type.
    /// </summary>
    public class CUserCharList
    {
        public string user_idx;
		public string char_id;
        public string weapon_idx;
        public string armor_idx;
        public string card_idx;
        public string level;
        public string exp;
		public string use_chk;
    }

    /// <summary>
    /// amount and max_amount are separate strings, so any stack-limit check has to parse both.
    /// </summary>
    public class CUserInvenList
    {
		public string inven_idx;
        public string user_idx;
        public string inven_type;
        public string item_id;
        public string level;
        public string amount;
        public string max_amount;
        public string flag;
        public string fail_count;
    }
    public class CMessageList {
        public string msg_idx;
        public string subject;
        public string inven_type;
        public string prize;
        public string amount;
        public string state;
        public string end_date;
    }

    public class CStageList
    {
		public string user_idx;
        public string stage_idx;
        public string star;
        public string log_date;
        public string new_msg;
    }

    public class CUserEndQuest
    {
		public string user_idx;
        public string quest_id;
        public string log_date;
    }


    /// <summary>
    /// Refreshed resources plus free-content and boss-dungeon timers; JewelDiscount keeps its
    /// mixed-case name, unlike the snake_case fields elsewhere, so any mapping by field name must
    /// match it exactly.
    /// </summary>
    public class CUserChargeCoin
    {
        public CGoodsResources resources;
        public string friend_request;
        public string new_msg;
        public CFreeContentsTime[] free_contents_time;
        public CBossDungeonTime[] boss_dungeon_time;
        public string JewelDiscount;
    }

    public class CBossDungeonTime
    {
        public string dungeon_chapter;
        public string remain_time;
        public string start_time;
        public string end_time;
    }


    public class CUserInvenListFlush {
        public CUserInvenList[] user_inven_list;
    }

    public class CUserMessageList {
        public CMessageList[] msg_list;
    }

    public class CUserMsgBooster
    {
        public CGoodsResources resources;
        public CBoosterLog booster_log;
    }

    public class CUserMessageGet
    {
        public string msg_count;
        public CGoodsResources resources;
        public CUserInvenList[] user_inven_list;
    }

    public class CUserEquipCreate
    {
        public CGoodsResources resources;
        public CMessageList[] msg_list;
        public CUserInvenList[] user_inven_list;

    }

    /// <summary>
    /// Resource snapshot embedded in most action replies; besides currencies it carries db_time and
    /// tutorial.
    /// </summary>
    public class CGoodsResources
    {
        public string money;
        public string cash;
        public string coin;
        public string plus_coin;
        public string up_stone;
        public string max_coin;
        public string max_inven;
        public string coin_charge_time;
        public string db_time;
        public string tutorial;
    }

    /// <summary>
    /// Market variant of CGoodsResources: it drops tutorial and adds send_friend, del_friend,
    /// nick_name and use_char, so the two types are not interchangeable.
    /// </summary>
    public class CMarketResources
    {
        public string money;
        public string cash;
        public string coin;
        public string plus_coin;
        public string up_stone;
        public string max_coin;
        public string max_inven;
        public string coin_charge_time;
        public string db_time;
        public string send_friend;
        public string del_friend;
        public string nick_name;
        public string use_char;
    }

    public class CMarketGoodsResources
    {
        public CMarketResources resources;
    }

    public class CMarketGoodsCharacterResources
    {
        public CMarketResources resources;
        public CUserInvenList[] user_inven_list;
        public CUserCharList[] user_char_list;
    }

    /// <summary>
    /// CStageStart and CInfinityStageStart declare the same two fields, as do CStageEnd and
    /// CInfinityStageEnd, so each pair can be filled from same-shaped data while remaining distinct
    /// types.
    /// </summary>
    public class CStageStart
    {
        public string index;
        public CGoodsResources resources;
    }

    public class CInfinityStageStart
    {
        public string index;
        public CGoodsResources resources;
    }

    /// <summary>
    /// Carries prizes plus refreshed resources, mail, inventory and character lists, letting a
    /// caller replace its copies of all of these from one reply.
    /// </summary>
    public class CStageEnd
    {
        public CStagePrize[] stage_prize;
        public CGoodsResources resources;
        public CMessageList[] msg_list;
        public CUserInvenList[] user_inven_list;
        public CUserCharList[] user_char_list;
    }

    public class CInfinityStageEnd
    {
        public CStagePrize[] stage_prize;
        public CGoodsResources resources;
        public CMessageList[] msg_list;
        public CUserInvenList[] user_inven_list;
        public CUserCharList[] user_char_list;
    }

    public class CWeaponCreate
    {
        public CMessageList[] msg_list;
        public CUserInvenList[] user_inven_list;
    }

    public class CEquipmentSell
    {
        public CGoodsResources resources;
    }

    /// <summary>
    /// success is a string, not a bool, so callers compare its text.
    /// </summary>
    public class CEquipmentLevelUp
    {
        public string success;
        public CGoodsResources resources;
    }

    public class CEquipmentEquipped
    {
        public CUserCharList[] user_char_list;
    }

    public class CUserInvenSell
    {
        public CGoodsResources resources;
    }

    public class CUserInvenPlus
    {
        public string data;
    }

    public class CUserCharacterChange
    {
        public CUserCharList[] user_char_list;
    }

    public class CStagePrize
    {
        public string reward;
        public string inven_type;
    }

    /// <summary>
    /// Holds a single CBoosterLog, while CMultiBoosterGacha below holds an array of them.
    /// </summary>
    public class CBoosterGacha
    {
        public CGoodsResources resources;
        public CBoosterLog booster_log;
    }

    public class CMultiBoosterGacha
    {
        public CGoodsResources resources;
        public CBoosterLog[] booster_log;
    }

    public class CUserResurrection
    {
        public CGoodsResources resources;
    }

    public class CUserCharacterBuy
    {
        public CGoodsResources resources;
        public CUserInvenList[] user_inven_list;
        public CUserCharList[] user_char_list;
    }

    public class CInventorySlotAdd
    {
        public CGoodsResources resources;
    }

    public class CQuestPrize
    {
        public CGoodsResources resources;
        public CMessageList[] msg_list;
        public CUserInvenList[] user_inven_list;
    }

    public class CCardEvol
    {
        public CGoodsResources resources;
    }

    public class CFriendInfo
    {
        public string user_idx;
        public string friend_idx;
        public string nick_name;
        public string last_login_date;
        public string use_char;
        public string stat;
    }

    public class CFriend
    {
        public string user_idx;
        public string nick_name;
        public string use_char;
        public string last_login_date;
        public string char_level;
    }

    public class CFriendAcceptInfo
    {
        public string user_idx;
        public string friend_idx;
        public string flag;
        public string send_date;
        public string log_date;
    }

    /// <summary>
    /// Unlike CUserFriendList, where both lists use CFriendInfo, friend_list here uses
    /// CFriendAcceptInfo, which has flag and dates but no nick_name or use_char.
    /// </summary>
    public class CFriendAccept
    {
        public CFriendInfo[] request_friend_list;
        public CFriendAcceptInfo[] friend_list;
        public string flag;
    }

    public class CUserFriendList
    {
        public CFriendInfo[] request_friend_list;
        public CFriendInfo[] friend_list;
    }

    public class CUserFriendPush
    {
        public CFriend[] push_friend_list;
    }

    public class CUserFriendSearch
    {
        public CFriend[] user_search_list;
    }

    public class CUserFriendPrize
    {
        public string friend_idx;
    }

    public class CUserFriendPrizeArray
    {
        public CUserFriendPrize[] friend_day_prize;
    }

    public class CBoosterLog
    {
        public string item_id;
        public string amount;
    }

    /// <summary>
    /// stage_ranking is the list, and stage_score is a separate single entry of the same type.
    /// </summary>
    public class CStageFriendRanking
    {
        public CStageFriendRankingInfo[] stage_ranking;
        public CStageFriendRankingInfo stage_score;
    }

    public class CStageFriendRankingInfo
    {
        public string user_idx;
        public string nick_name;
        public string stage_idx;
        public string score;
        public string use_char;
        public string last_login_date;
    }

    /// <summary>
    /// Combines a global ranking list, a friend ranking list of a different record type, the
    /// player's own ranking entry and a score-only record.
    /// </summary>
    public class CInfinityStageRanking
    {
        public CInfinityStageRankingInfo[] infinity_ranking;
        public CInfinityStageFriendRankingInfo[] infinity_friend_ranking;
        public CInfinityStageRankingInfo my_infinity_ranking;
        public CInfinityStageRankingScoreInfo my_infinity_score;
    }

    public class CInfinityStageRankingInfo
    {
        public string ranking_type;
        public string ranking;
        public string user_idx;
        public string nick_name;
        public string score;
        public string use_char;
    }

    /// <summary>
    /// Friend rows name their position rank, while CInfinityStageRankingInfo names it ranking and
    /// adds ranking_type.
    /// </summary>
    public class CInfinityStageFriendRankingInfo
    {
        public string user_idx;
        public string nick_name;
        public string score;
        public string use_char;
        public string last_login_date;
        public string rank;
    }

    public class CInfinityStageRankingScoreInfo
    {
        public string score;
    }

    public class CUserSnsFB
    {
        public string user_chk;
    }

    public class CUserSns
    {
        public string new_msg;
    }

    public class CMarketBuyInfo
    {
        public CMarketResources resources;
    }

    public class CUserDeviceChange
    {
        public string tb_otp;
    }

    public class CUserTutorial
    {
        public CGoodsResources resources;
    }

    /// <summary>
    /// Returns the updated quest list and resources, plus a completion bonus described by a reward
    /// type and an amount.
    /// </summary>
    public class CUserTodayQuest
    {
        public CTodayQuest[] day_quest;
        public CGoodsResources resources;
        public CTodayQuestCompleteBonus bonus_reward;
    }

    public class CTodayQuest
    {
        public string user_idx;
        public string day_id;
        public string quest_id;
        public string step;
        public string log_date;
    }

    public class CTodayQuestCompleteBonus
    {
        public string reward_type;
        public string amount;
    }

    public class CMiniGame
    {
        public string index;
    }

    public class CAdsStageResurrection
    {
        public CFreeContentsTime[] free_contents_time;
    }

    public class CAdsFreeBuyCoin
    {
        public CGoodsResources resources;
        public CFreeContentsTime[] free_contents_time;
    }

    /// <summary>
    /// The three Ads*LevelUp shapes are identical: they have CEquipmentLevelUp's success and
    /// resources, plus the free-content timers that the other Ads replies also return.
    /// </summary>
    public class CAdsWeaponLevelUp
    {
        public string success;
        public CGoodsResources resources;
        public CFreeContentsTime[] free_contents_time;
    }

    public class CAdsArmorLevelUp
    {
        public string success;
        public CGoodsResources resources;
        public CFreeContentsTime[] free_contents_time;
    }

    public class CAdsCardLevelUp
    {
        public string success;
        public CGoodsResources resources;
        public CFreeContentsTime[] free_contents_time;
    }

    public class CAdsBuyBooster
    {
        public CGoodsResources resources;
        public CBoosterLog booster_log;
        public CFreeContentsTime[] free_contents_time;
    }


    public class CEventDungeonStart
    {
        public string index;
        public CGoodsResources resources;
    }

    /// <summary>
    /// The CStageEnd field set, plus a per-day prize and game_count.
    /// </summary>
    public class CEventDungeonEnd
    {
        public CEventDungeonDayPrize day_prize;
        public CStagePrize[] stage_prize;
        public CGoodsResources resources;
        public CMessageList[] msg_list;
        public CUserInvenList[] user_inven_list;
        public CUserCharList[] user_char_list;
        public string game_count;
    }

    public class CEventDungeonDayPrize
    {
        public string cnt;
        public string inven_type;
        public string amount;
        public string prize;
    }

    public class CEventDungeonDayCount
    {
        public CEventDungeonDayStageCount[] day_stage_count;
    }

    /// <summary>
    /// Per-stage play count for one day; its game_count parallels CEventDungeonEnd.game_count.
    /// </summary>
    public class CEventDungeonDayStageCount
    {
        public string user_idx;
        public string day_id;
        public string stage;
        public string game_count;
    }

    /// <summary>
    /// game_prize_log is a list of CHalloweenPrizes rows; CHalloweenPrizeRequest returns the same
    /// list alongside resources.
    /// </summary>
    public class CHalloweenPumpkinInfo
    {
        public string game_point;
        public CHalloweenPrizes[] game_prize_log;
    }

    public class CHalloweenPrizeRequest
    {
        public CHalloweenPrizes[] game_prize_log;
        public CGoodsResources resources;
    }

    public class CHalloweenPrizes
    {
        public string user_idx;
        public string prize_no;
        public string log_date;
    }
}

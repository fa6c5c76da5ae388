// Stand-in for the game's PHP server (not available): one handler per key, answering from a small player record kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// Returns the reply's data (sent as a JSON string inside {ret_code, data}), or throws Fail with the E_* code.
    public delegate object Handler(Server server, JObject req);

    public class Fail : Exception
    {
        public Fail(string code) : base(code) { }
    }

    public class Record
    {
        public int next_idx = 1;
        public List<Player> players = new List<Player>();
        public Dictionary<string, string> event_switch = new Dictionary<string, string>(); // ThumEventSwitch.txt values set in place of "Off"
        public Dictionary<string, string> vpreca; // user_login's promotion (serial, url), none when null
        public Dictionary<string, string> character_booster; // user_login's hero of the day (day_id, char_id, effect 1-3), none when null
        public EventDungeons dungeons = new EventDungeons(); // the guerrilla and boss dungeon windows (Handlers.Event.cs)
        public List<Dictionary<string, string>> banners = new List<Dictionary<string, string>>(); // the lobby's banners (banner: image address, url: page), client/events.tb
    }

    /// Lists are kept in the reply shapes of TablePacketProtocol (CUserCharList, CUserInvenList, CStageList), every value a string.
    public class Player
    {
        public string user_idx, user_key, session_key, tb_token, nick_name, devices_id, facebook_oauth, minigame;
        public int money, cash, coin = 6, plus_coin, up_stone, max_coin = 6, max_inven = 40, tutorial, next_inven = 1, minigames;
        public long coin_charge_time;
        public long last_login;
        public Social social = new Social(); // friends, SNS rewards and the Halloween event (Handlers.Friend.cs)
        public string tb_otp; // user_devices_out's one-time code, used up by user_devices_in
        public List<Dictionary<string, string>> user_char_list = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> user_inven_list = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> stage_list = new List<Dictionary<string, string>>();
        public Quests quests = new Quests(); // mail, attendance, daily and achievement quests (Handlers.Quest.cs)
        public Dictionary<string, long> free_until = new Dictionary<string, long>();
        public List<string> orders = new List<string>();
        public string stage_play, stage_playing; public int stage_plays; // stage_start's play index and stage, for stage_end (Handlers.Stage.cs)
        public EventPlay events = new EventPlay(); // infinity bests and plays, event dungeon plays and daily counts (Handlers.Event.cs)

        public string AddItem(string invenType, string itemId, string flag)
        {
            string idx = (next_inven++).ToString();
            user_inven_list.Add(Server.Strings("inven_idx", idx, "user_idx", user_idx, "inven_type", invenType, "item_id", itemId, "level", "1",
                "amount", "1", "max_amount", "1", "flag", flag, "fail_count", "0"));
            return idx;
        }
    }

    public partial class Server
    {
        /// Keyed by the name the game posts as {key}.php.
        public static readonly Dictionary<string, Handler> Handlers = new Dictionary<string, Handler>
        {
            { "user_chk", UserChk },
            { "user_day_quest_clear", UserDayQuestClear },
            { "quest_prize", QuestPrize },
            { "user_message_list", UserMessageList },
            { "user_msg_get", UserMsgGet },
            { "user_msg_booster", UserMsgBooster },
            { "user_join", UserJoin },
            { "user_login", UserLogin },
            { "stage_friend_ranking", StageFriendRanking },
            { "stage_start", StageStart },
            { "stage_end", StageEnd },
            { "stage_resurrection", StageResurrection },
            { "free_stage_resurrection", FreeStageResurrection },
            { "user_charge_coin", UserChargeCoin },
            { "user_inven_list", UserInvenList },
            { "minigame_start", MiniGameStart },
            { "minigame_end", MiniGameEnd },
            { "user_tutorial", UserTutorial },
            { "user_friend_list", UserFriendList },
            { "user_friend_push", UserFriendPush },
            { "user_friend_search", UserFriendSearch },
            { "user_friend_send", UserFriendSend },
            { "user_friend_accept", UserFriendAccept },
            { "user_friend_del", UserFriendDel },
            { "user_friend_prize", UserFriendPrize },
            { "user_sns_reward", UserSnsReward },
            { "event_hallow_game", EventHallowGame },
            { "event_hallow_info", EventHallowInfo },
            { "event_hallow_prize", EventHallowPrize },
            { "user_devices_out", UserDevicesOut },
            { "user_devices_in", UserDevicesIn },
            { "market_buy_booster", MarketBuyBooster },
            { "market_buy_booster_set", MarketBuyBoosterSet },
            { "free_buy_booster", FreeBuyBooster },
            { "market_buy_money", MarketBuyMoney },
            { "market_buy_coin", MarketBuyCoin },
            { "market_buy_upstone", MarketBuyUpstone },
            { "free_buy_coin", FreeBuyCoin },
            { "market_buy_google", MarketBuyGoogle },
            { "user_character_change", UserCharacterChange },
            { "market_buy_character", MarketBuyCharacter },
            { "weapon_equip", WeaponEquip },
            { "armor_equip", ArmorEquip },
            { "card_equip", CardEquip },
            { "weapon_sell", WeaponSell },
            { "armor_sell", ArmorSell },
            { "card_sell", CardSell },
            { "user_inven_sell", UserInvenSell },
            { "weapon_levelup", WeaponLevelUp },
            { "armor_levelup", ArmorLevelUp },
            { "card_levelup", CardLevelUp },
            { "free_weapon_levelup", FreeWeaponLevelUp },
            { "free_armor_levelup", FreeArmorLevelUp },
            { "free_card_levelup", FreeCardLevelUp },
            { "card_evol", CardEvol },
            { "user_inven_merging", UserInvenMerging },
            { "market_buy_service", MarketBuyService },
            { "user_inven_plus", UserInvenPlus },
            { "weapon_create", WeaponCreate },
            { "armor_create", ArmorCreate },
            { "infinity_stage_ranking", InfinityStageRanking },
            { "infinity_stage_start", InfinityStageStart },
            { "infinity_stage_restart", InfinityStageRestart },
            { "infinity_stage_end", InfinityStageEnd },
            { "stage_day_count", StageDayCount },
            { "stage_boss_count", StageBossCount },
            { "stage_day_start", StageDayStart },
            { "stage_boss_start", StageBossStart },
            { "stage_day_end", StageDayEnd },
            { "stage_boss_end", StageBossEnd },
        };

        /// CUserAccountChk: "1" when the device id or the oauth id has an account, else "0".
        static object UserChk(Server s, JObject req)
        {
            if (Str(req, "devices_id") == string.Empty && Str(req, "facebook_oauth") == string.Empty)
                throw new Fail("E_NULL_POST");
            return Fields("user_chk", s.Find(req) != null ? "1" : "0");
        }

        /// CuserJoin. A new account holds the first character (3010001) with the weapon the tutorial equips (4010001), 6 mandu and nothing else.
        static object UserJoin(Server s, JObject req)
        {
            string nick = Str(req, "nick_name");
            if (Str(req, "devices_id") == string.Empty)
                throw new Fail("E_NO_USER_KEY");
            if (nick == string.Empty)
                throw new Fail("E_NO_NICKNAME");
            if (s.Find(req) != null || s.Record.players.Exists(p => p.nick_name == nick))
                throw new Fail("E_PLAY_USER");
            Player player = new Player { user_idx = (s.Record.next_idx++).ToString(), user_key = NewKey(), tb_token = NewKey(), nick_name = nick,
                devices_id = Str(req, "devices_id"), facebook_oauth = Str(req, "facebook_oauth"), coin_charge_time = Now() };
            string weapon = player.AddItem(BagWeapon, "4010001", "1");
            player.user_char_list.Add(Strings("user_idx", player.user_idx, "char_id", "3010001", "weapon_idx", weapon, "armor_idx", "0", "card_idx", "0",
                "level", "1", "exp", "0", "use_chk", "1"));
            s.Record.players.Add(player);
            return Fields("data", player.user_idx);
        }

        /// CUserLogin: a new session key when the player has none live (a live one stays: the lobby's new-day login is
        /// queued beside requests that already carry it); cdn_url is this stand-in's own address.
        static object UserLogin(Server s, JObject req)
        {
            Player p = s.Find(req);
            if (p == null)
                throw new Fail("E_NO_USER");
            p.session_key = p.session_key ?? NewKey();
            p.last_login = Now();
            Charge(p);
            JObject info = Fields("user_idx", p.user_idx, "user_key", p.user_key, "session_key", p.session_key, "nick_name", p.nick_name, "money", p.money,
                "cash", p.cash, "coin", p.coin, "plus_coin", p.plus_coin, "up_stone", p.up_stone, "max_inven", p.max_inven, "coin_charge_time", p.coin_charge_time,
                "max_coin", p.max_coin, "send_friend", 0, "del_friend", 0, "tb_token", p.tb_token, "tutorial", p.tutorial);
            return s.QuestLogin(p, Fields("user_info", new JArray(info), "user_char_list", JArray.FromObject(p.user_char_list), "user_inven_list", JArray.FromObject(p.user_inven_list),
                "stage_list", JArray.FromObject(p.stage_list), "user_end_quest", new JArray(), "reward_list", new JArray(), "new_msg", 0, "day_count", 0,
                "day_prize", 0, "day_dungeon", s.DayDungeons(), "cdn_url", Fields("down_url", s.Url), "day_quest", new JArray(), "promotion", s.Promotion(),
                "free_contents_time", FreeTimes(p), "character_booster", s.Record.character_booster == null ? JValue.CreateNull() : JObject.FromObject(s.Record.character_booster)));
        }

        /// CUserChargeCoin: the goods after the mandu refill.
        static object UserChargeCoin(Server s, JObject req)
        {
            Player p = s.Session(req);
            return Fields("resources", Goods(p), "friend_request", p.social.requests.Count, "new_msg", p.quests.msg_list.Count, "free_contents_time", FreeTimes(p), "boss_dungeon_time", s.BossDungeonTimes(),
                "JewelDiscount", 0);
        }

        /// CUserInvenListFlush.
        static object UserInvenList(Server s, JObject req)
        {
            return Fields("user_inven_list", JArray.FromObject(s.Session(req).user_inven_list));
        }

        /// CMiniGame: opens a mini game round and gives its index, which minigame_end sends back.
        static object MiniGameStart(Server s, JObject req)
        {
            Player p = s.Session(req);
            p.minigame = (++p.minigames).ToString();
            return Fields("index", p.minigame);
        }

        /// Adds the mandu caught (coin) for the open round; E_END_DOWN for a round already ended, E_NO_DOWN for an index never given.
        static object MiniGameEnd(Server s, JObject req)
        {
            Player p = s.Session(req);
            string index = Str(req, "index");
            int number, coin;
            if (index != p.minigame)
                throw new Fail(int.TryParse(index, out number) && number >= 1 && number <= p.minigames ? "E_END_DOWN" : "E_NO_DOWN");
            int.TryParse(Str(req, "coin"), out coin);
            p.coin += Math.Max(0, coin);
            p.minigame = null;
            return new JObject();
        }

        Player Find(JObject req)
        {
            string device = Str(req, "devices_id"), oauth = Str(req, "facebook_oauth");
            return Record.players.Find(p => (device != string.Empty && p.devices_id == device) || (oauth != string.Empty && p.facebook_oauth == oauth));
        }

        /// Every key but user_chk, user_join and user_login carries user_idx and session_key.
        Player Session(JObject req)
        {
            string idx = Str(req, "user_idx"), key = Str(req, "session_key");
            if (idx == string.Empty || key == string.Empty)
                throw new Fail("E_NULL_POST");
            Player p = Record.players.Find(x => x.user_idx == idx);
            if (p == null)
                throw new Fail("E_NO_USER");
            if (p.session_key != key)
                throw new Fail("E_INVALID_SESSION");
            Charge(p);
            return p;
        }

        /// One mandu (coin) every 360 s up to max_coin, counted from coin_charge_time as the goods panel's timer does.
        static void Charge(Player p)
        {
            long now = Now();
            if (p.coin < p.max_coin)
            {
                long count = Math.Min(p.max_coin - p.coin, (now - p.coin_charge_time) / 360);
                p.coin += (int)count;
                p.coin_charge_time += count * 360;
            }
            if (p.coin >= p.max_coin)
                p.coin_charge_time = now;
        }

        /// CGoodsResources.
        static JObject Goods(Player p)
        {
            return Fields("money", p.money, "cash", p.cash, "coin", p.coin, "plus_coin", p.plus_coin, "up_stone", p.up_stone, "max_coin", p.max_coin,
                "max_inven", p.max_inven, "coin_charge_time", p.coin_charge_time, "db_time", Now(), "tutorial", p.tutorial);
        }

        static string Str(JObject req, string name)
        {
            JToken token = req[name];
            return token == null || token.Type == JTokenType.Null ? string.Empty : token.ToString();
        }

        public static long ClockShift; // seconds a test moves the server clock by

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockShift;
        }

        static string NewKey()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// name, value pairs; values other than JSON are written as strings, as the game's reply classes hold them.
        public static JObject Fields(params object[] pairs)
        {
            JObject o = new JObject();
            for (int i = 0; i < pairs.Length; i += 2)
                o[(string)pairs[i]] = pairs[i + 1] as JToken ?? Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture);
            return o;
        }

        public static Dictionary<string, string> Strings(params object[] pairs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                d[(string)pairs[i]] = Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture);
            return d;
        }
    }
}

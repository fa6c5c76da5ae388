// Stand-in for the game's PHP server (not available): friends, SNS rewards, the Halloween event and the promotion, answered from the player records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// A player's friends, the requests others sent, today's counters, and the Halloween points and prizes.
    public class Social
    {
        public List<string> friends = new List<string>();
        public List<string> requests = new List<string>();
        /// The server day (Japan time) the counters below belong to.
        public string day = string.Empty;
        public int sends, dels;
        public List<string> gifted = new List<string>();
        public List<string> sns = new List<string>();
        public int hallow_point;
        public List<Dictionary<string, string>> hallow_prizes = new List<Dictionary<string, string>>();
    }

    public partial class Server
    {
        const int DaySends = 20, DayDels = 5;

        /// The switches of ThumEventSwitch.txt, with those set in the record (event_switch) in place of the defaults.
        JObject EventSwitch(JObject defaults)
        {
            foreach (KeyValuePair<string, string> s in Record.event_switch)
                defaults[s.Key] = s.Value;
            return defaults;
        }

        /// user_login's promotion: the record's vpreca (serial, url), or none.
        JObject Promotion()
        {
            return Record.vpreca == null ? new JObject() : Fields("vpreca", JObject.FromObject(Record.vpreca));
        }

        /// As the title sets friendMaxSize: 30 friends, 10 more for each character after the first.
        static int FriendMax(Player p)
        {
            return 30 + (Math.Max(1, p.user_char_list.Count) - 1) * 10;
        }

        /// The counters of a new day start from zero.
        static Social Today(Player p)
        {
            string day = ServerTime().ToString("yyyy-MM-dd");
            if (p.social.day != day)
            {
                p.social.day = day;
                p.social.sends = p.social.dels = 0;
                p.social.gifted.Clear();
                p.social.sns.Clear();
            }
            return p.social;
        }

        /// The other player named by friend_idx: E_IDX_MATCHING for oneself, E_NO_USER for no one.
        Player Other(Player p, JObject req)
        {
            string idx = Str(req, "friend_idx");
            if (idx == p.user_idx)
                throw new Fail("E_IDX_MATCHING");
            Player other = Record.players.Find(x => x.user_idx == idx);
            if (other == null)
                throw new Fail("E_NO_USER");
            return other;
        }

        static Dictionary<string, string> UseChar(Player p)
        {
            return p.user_char_list.Find(c => c.ContainsKey("use_chk") && c["use_chk"] == "1") ?? p.user_char_list.FirstOrDefault() ?? new Dictionary<string, string>();
        }

        static string Value(Dictionary<string, string> d, string key, string none)
        {
            string v;
            return d.TryGetValue(key, out v) ? v : none;
        }

        /// CFriendInfo: the other player as seen from p.
        static JObject FriendInfo(Player p, Player other)
        {
            return Fields("user_idx", p.user_idx, "friend_idx", other.user_idx, "nick_name", other.nick_name, "last_login_date", other.last_login,
                "use_char", Value(UseChar(other), "char_id", "3010001"), "stat", "1");
        }

        /// CFriend: a player one may ask.
        static JObject Stranger(Player other)
        {
            Dictionary<string, string> c = UseChar(other);
            return Fields("user_idx", other.user_idx, "nick_name", other.nick_name, "use_char", Value(c, "char_id", "3010001"),
                "last_login_date", other.last_login, "char_level", Value(c, "level", "1"));
        }

        JArray Infos(Player p, List<string> idxs)
        {
            return new JArray(idxs.Select(i => Record.players.Find(x => x.user_idx == i)).Where(x => x != null).Select(x => FriendInfo(p, x)));
        }

        /// CUserFriendList: the requests p has received and p's friends (flag "1" or "2" asks for one of them; both are sent).
        JObject FriendLists(Player p)
        {
            return Fields("request_friend_list", Infos(p, p.social.requests), "friend_list", Infos(p, p.social.friends));
        }

        static object UserFriendList(Server s, JObject req)
        {
            return s.FriendLists(s.Session(req));
        }

        /// CUserFriendPush: up to 10 players who are not yet friends and not asked, the latest to log in first.
        static object UserFriendPush(Server s, JObject req)
        {
            Player p = s.Session(req);
            return Fields("push_friend_list", new JArray(s.Record.players
                .Where(x => x != p && !p.social.friends.Contains(x.user_idx) && !p.social.requests.Contains(x.user_idx) && !x.social.requests.Contains(p.user_idx))
                .OrderByDescending(x => x.last_login).Take(10).Select(Stranger)));
        }

        /// CUserFriendSearch: the player whose user_idx is friend_idx, or an empty list.
        static object UserFriendSearch(Server s, JObject req)
        {
            s.Session(req);
            string idx = Str(req, "friend_idx");
            return Fields("user_search_list", new JArray(s.Record.players.Where(x => x.user_idx == idx).Select(Stranger)));
        }

        /// Asks friend_idx to be a friend: E_FRIEND_HAVE when already friends or asked, E_DAY_FULL after DaySends today,
        /// E_USER_FRIEND_MAX when p's list is full, E_ACCEPT_FRIEND_MAX when the other's friends and requests fill theirs.
        static object UserFriendSend(Server s, JObject req)
        {
            Player p = s.Session(req), other = s.Other(p, req);
            Social mine = Today(p);
            if (mine.friends.Contains(other.user_idx) || other.social.requests.Contains(p.user_idx) || mine.requests.Contains(other.user_idx))
                throw new Fail("E_FRIEND_HAVE");
            if (mine.sends >= DaySends)
                throw new Fail("E_DAY_FULL");
            if (mine.friends.Count >= FriendMax(p))
                throw new Fail("E_USER_FRIEND_MAX");
            if (other.social.friends.Count + other.social.requests.Count >= FriendMax(other))
                throw new Fail("E_ACCEPT_FRIEND_MAX");
            mine.sends++;
            other.social.requests.Add(p.user_idx);
            return new JObject();
        }

        /// CFriendAccept. E_NO_SEND_FRIEND when friend_idx has not asked; flag "1" when p's list is full, "2" when the
        /// other's is (the request stays), "0" when both become friends.
        static object UserFriendAccept(Server s, JObject req)
        {
            Player p = s.Session(req), other = s.Other(p, req);
            if (!p.social.requests.Contains(other.user_idx))
                throw new Fail("E_NO_SEND_FRIEND");
            string flag = p.social.friends.Count >= FriendMax(p) ? "1" : other.social.friends.Count >= FriendMax(other) ? "2" : "0";
            if (flag == "0")
            {
                p.social.requests.Remove(other.user_idx);
                p.social.friends.Add(other.user_idx);
                other.social.friends.Add(p.user_idx);
            }
            return Fields("request_friend_list", s.Infos(p, p.social.requests),
                "friend_list", new JArray(p.social.friends.Select(f => Fields("user_idx", p.user_idx, "friend_idx", f, "flag", "1"))), "flag", flag);
        }

        /// flag "2" ends a friendship on both sides (E_NO_FRIEND if none, E_DAY_FULL after DayDels today); flag "1" declines a
        /// request (E_NO_FRIEND if none). The reply is the two lists.
        static object UserFriendDel(Server s, JObject req)
        {
            Player p = s.Session(req), other = s.Other(p, req);
            Social mine = Today(p);
            if (Str(req, "flag") == "1")
            {
                if (!mine.requests.Remove(other.user_idx))
                    throw new Fail("E_NO_FRIEND");
            }
            else
            {
                if (!mine.friends.Contains(other.user_idx))
                    throw new Fail("E_NO_FRIEND");
                if (mine.dels >= DayDels)
                    throw new Fail("E_DAY_FULL");
                mine.dels++;
                mine.friends.Remove(other.user_idx);
                other.social.friends.Remove(p.user_idx);
            }
            return s.FriendLists(p);
        }

        /// Mails a friend one mandu, once a day each (E_NO_FRIEND, E_DAY_FULL); the reply lists the friends given one today.
        static object UserFriendPrize(Server s, JObject req)
        {
            Player p = s.Session(req), other = s.Other(p, req);
            Social mine = Today(p);
            if (!mine.friends.Contains(other.user_idx))
                throw new Fail("E_NO_FRIEND");
            if (mine.gifted.Contains(other.user_idx))
                throw new Fail("E_DAY_FULL");
            mine.gifted.Add(other.user_idx);
            Mail(other, "A mandu from " + p.nick_name, Mandu, "0", 1);
            return Fields("friend_day_prize", new JArray(mine.gifted.Select(f => Fields("friend_idx", f))));
        }

        /// A post on Facebook ("1"), Twitter ("2") or LINE ("3") earns one mandu by mail, once a day for each (E_DAY_FULL).
        static object UserSnsReward(Server s, JObject req)
        {
            Player p = s.Session(req);
            Social mine = Today(p);
            string flag = Str(req, "flag");
            if (flag != "1" && flag != "2" && flag != "3")
                throw new Fail("E_NULL_POST");
            if (mine.sns.Contains(flag))
                throw new Fail("E_DAY_FULL");
            mine.sns.Add(flag);
            Mail(p, "Thank you for your post", Mandu, "0", 1);
            return Fields("new_msg", p.quests.msg_list.Count);
        }

        /// CHalloweenPumpkinInfo: the points and the prizes taken.
        static object EventHallowInfo(Server s, JObject req)
        {
            Player p = s.Session(req);
            return Fields("game_point", p.social.hallow_point, "game_prize_log", JArray.FromObject(p.social.hallow_prizes));
        }

        /// A won run's pumpkins (point) added to the points (E_NULL_POST when point is not a count); the reply is the new total.
        static object EventHallowGame(Server s, JObject req)
        {
            Player p = s.Session(req);
            int point;
            if (!int.TryParse(Str(req, "point"), out point) || point < 0)
                throw new Fail("E_NULL_POST");
            p.social.hallow_point += point;
            return Fields("game_point", p.social.hallow_point);
        }

        /// The prize of Table_HalloweenReward whose Archive is prize_no (E_NOT_PRIZE if none), once (E_GET_PRIZE), when the
        /// points reach it (E_GAME_POINT); AmountNoQTY of RewardType 1 money, 2 jewels, 3 mandu, 4 upgrade stones (AddGoods).
        static object EventHallowPrize(Server s, JObject req)
        {
            Player p = s.Session(req);
            string no = Str(req, "prize_no");
            XElement row = s.HalloweenRewards().FirstOrDefault(r => (string)r.Element("Archive") == no);
            if (row == null)
                throw new Fail("E_NOT_PRIZE");
            if (p.social.hallow_prizes.Exists(x => x["prize_no"] == no))
                throw new Fail("E_GET_PRIZE");
            if (p.social.hallow_point < int.Parse(no))
                throw new Fail("E_GAME_POINT");
            int amount = int.Parse((string)row.Element("AmountNoQTY"));
            AddGoods(p, (string)row.Element("RewardType"), amount);
            p.social.hallow_prizes.Add(Strings("user_idx", p.user_idx, "prize_no", no, "log_date", Now()));
            return Fields("game_prize_log", JArray.FromObject(p.social.hallow_prizes), "resources", Goods(p));
        }

        IEnumerable<XElement> HalloweenRewards()
        {
            string file = Path.Combine(AssetsRoot, "Bundles", "GameTables", "Table_HalloweenReward.xml");
            return File.Exists(file) ? XDocument.Load(file).Root.Elements("row") : Enumerable.Empty<XElement>();
        }
    }
}

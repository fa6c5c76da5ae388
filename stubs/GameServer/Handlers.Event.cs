// Stand-in for the game's PHP server (not available): infinity mode and the guerrilla (day) and boss dungeons, their time windows and daily counts, from the player records.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// The event dungeon windows the server reports. day: CDayDungeon rows (start_time/end_time are server hours, 1-24, end excluded)
    /// sent with user_login; boss: CBossDungeonTime rows (start_time/end_time Unix seconds) sent with user_charge_coin as remain_time.
    public class EventDungeons
    {
        public List<Dictionary<string, string>> day = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> boss = new List<Dictionary<string, string>>();
    }

    /// A player's infinity bests (per difficulty flag) and play, and today's event dungeon clears (per mode and stage number).
    public class EventPlay
    {
        public Dictionary<string, int> infinity_best = new Dictionary<string, int>();
        public string infinity_play, infinity_flag; public int infinity_plays, infinity_restarts;
        public string event_play, event_stage, event_mode; public int event_plays;
        public string count_day; // the server day (yyyy-MM-dd) the counts belong to
        public Dictionary<string, int> counts = new Dictionary<string, int>();
    }

    public partial class Server
    {
        /// The mandu an infinity run costs, by difficulty flag, as the infinity panel shows (SetGamePlayMandu).
        static readonly int[] InfinityMandu = { 2, 3 };

        /// The server's clock as the game reads db_time (UtilManager.ConvertFromUnixTimestamp: Unix seconds from 09:00).
        public static DateTime ServerTime()
        {
            return new DateTime(1970, 1, 1, 9, 0, 0).AddSeconds(Now());
        }

        JArray DayDungeons()
        {
            return JArray.FromObject(Record.dungeons.day);
        }

        /// CBossDungeonTime: the open boss windows with the seconds left (remain_time).
        JArray BossDungeonTimes()
        {
            long now = Now();
            return new JArray(Record.dungeons.boss.Where(b => Int(b, "start_time") <= now && now < Int(b, "end_time"))
                .Select(b => Fields("dungeon_chapter", Value(b, "dungeon_chapter", "0"), "remain_time", Int(b, "end_time") - now,
                    "start_time", Value(b, "start_time", "0"), "end_time", Value(b, "end_time", "0"))));
        }

        /// The chapters whose window is open now, for the mode's table.
        IEnumerable<string> OpenChapters(string mode)
        {
            if (mode == "boss")
                return BossDungeonTimes().Select(b => (string)b["dungeon_chapter"]);
            int hour = ServerTime().Hour == 0 ? 24 : ServerTime().Hour;
            return Record.dungeons.day.Where(d => Int(d, "start_time") <= hour && hour < Int(d, "end_time")).Select(d => Value(d, "dungeon_chapter", "0"));
        }

        static Dictionary<string, int> Counts(Player p)
        {
            string today = ServerTime().ToString("yyyy-MM-dd");
            if (p.events.count_day != today)
            {
                p.events.count_day = today;
                p.events.counts.Clear();
            }
            return p.events.counts;
        }

        /// CInfinityStageRanking for the difficulty flag: every player with a best score ranked (infinity_ranking), the player's
        /// friends and the player ranked among them (infinity_friend_ranking), and the player's own entry and score.
        static object InfinityStageRanking(Server s, JObject req)
        {
            Player p = s.Session(req);
            string flag = Str(req, "flag");
            Func<IEnumerable<Player>, List<Player>> rank = players => players.Where(o => o.events.infinity_best.ContainsKey(flag))
                .OrderByDescending(o => o.events.infinity_best[flag]).ToList();
            List<Player> all = rank(s.Record.players);
            List<Player> friends = rank(s.Record.players.Where(o => o == p || p.social.friends.Contains(o.user_idx)));
            Func<Player, int, JObject> entry = (o, i) => Fields("ranking_type", flag, "ranking", i + 1, "user_idx", o.user_idx, "nick_name", o.nick_name,
                "score", o.events.infinity_best[flag], "use_char", Value(UseChar(o), "char_id", "3010001"));
            int mine = all.IndexOf(p);
            JObject reply = Fields("infinity_ranking", new JArray(all.Take(50).Select(entry)),
                "infinity_friend_ranking", new JArray(friends.Select((o, i) => Fields("user_idx", o.user_idx, "nick_name", o.nick_name,
                    "score", o.events.infinity_best[flag], "use_char", Value(UseChar(o), "char_id", "3010001"), "last_login_date", o.last_login, "rank", i + 1))),
                "my_infinity_score", Fields("score", mine < 0 ? 0 : p.events.infinity_best[flag]));
            if (mine >= 0)
                reply["my_infinity_ranking"] = entry(p, mine);
            return reply;
        }

        /// CInfinityStageStart: difficulty flag "0" (normal) or "1" (hard; else E_NOT_STAGE), paid in mandu (E_COIN_LACK).
        static object InfinityStageStart(Server s, JObject req)
        {
            Player p = s.Session(req);
            int flag;
            if (!int.TryParse(Str(req, "flag"), out flag) || flag < 0 || flag >= InfinityMandu.Length)
                throw new Fail("E_NOT_STAGE");
            PayMandu(p, InfinityMandu[flag]);
            p.events.infinity_play = (++p.events.infinity_plays).ToString();
            p.events.infinity_flag = flag.ToString();
            p.events.infinity_restarts = 0;
            return Fields("index", p.events.infinity_play, "resources", Goods(p));
        }

        /// A continue in the open infinity run (index; else E_NOT_START): 1 jewel, doubled for each earlier continue up to 16, as the game counts it.
        static object InfinityStageRestart(Server s, JObject req)
        {
            Player p = s.Session(req);
            if (p.events.infinity_play == null || Str(req, "index") != p.events.infinity_play)
                throw new Fail("E_NOT_START");
            Spend(p, Math.Min(16, 1 << Math.Min(4, p.events.infinity_restarts)));
            p.events.infinity_restarts++;
            return Fields("resources", Goods(p));
        }

        /// CInfinityStageEnd: the end of the open infinity run: money and exp as stage_end adds them, the best score kept per difficulty.
        static object InfinityStageEnd(Server s, JObject req)
        {
            Player p = s.Session(req);
            if (p.events.infinity_play == null || Str(req, "index") != p.events.infinity_play)
                throw new Fail("E_NOT_START");
            string flag = p.events.infinity_flag;
            p.events.infinity_play = p.events.infinity_flag = null;
            int score;
            int.TryParse(Str(req, "score"), out score);
            p.events.infinity_best[flag] = Math.Max(Math.Max(0, score), p.events.infinity_best.GetValueOrDefault(flag));
            s.AddRunGains(p, Str(req, "money"), Str(req, "exp"));
            return Fields("stage_prize", new JArray(), "resources", Goods(p), "msg_list", new JArray(), "user_inven_list", new JArray(),
                "user_char_list", JArray.FromObject(p.user_char_list));
        }

        static object StageDayCount(Server s, JObject req) { return s.EventCount(req, "day"); }
        static object StageBossCount(Server s, JObject req) { return s.EventCount(req, "boss"); }
        static object StageDayStart(Server s, JObject req) { return s.EventStart(req, "day", "Table_GuerrillaStage"); }
        static object StageBossStart(Server s, JObject req) { return s.EventStart(req, "boss", "Table_BossStage"); }
        static object StageDayEnd(Server s, JObject req) { return s.EventEnd(req, "day"); }
        static object StageBossEnd(Server s, JObject req) { return s.EventEnd(req, "boss"); }

        /// CEventDungeonDayCount: today's clears per stage number of the mode.
        object EventCount(JObject req, string mode)
        {
            Player p = Session(req);
            return Fields("day_stage_count", new JArray(Counts(p).Where(c => c.Key.StartsWith(mode + "/")).Select(c =>
                Fields("user_idx", p.user_idx, "day_id", mode, "stage", c.Key.Substring(mode.Length + 1), "game_count", c.Value))));
        }

        /// CEventDungeonStart: a row of the mode's stage table whose chapter window is open now (else E_NOT_STAGE), the character
        /// at its OpenLevel (E_CHAR_LEVEL), paid in mandu (E_COIN_LACK).
        object EventStart(JObject req, string mode, string table)
        {
            Player p = Session(req);
            string stage = Str(req, "stage_idx");
            Dictionary<string, string> row = TableRows(table).FirstOrDefault(r => r.GetValueOrDefault("ID") == stage);
            if (row == null || !OpenChapters(mode).Contains(Value(row, "Chapter", "")))
                throw new Fail("E_NOT_STAGE");
            int level;
            int.TryParse(Value(UseChar(p), "level", "1"), out level);
            if (level < Int(row, "OpenLevel"))
                throw new Fail("E_CHAR_LEVEL");
            PayMandu(p, Int(row, "Mandu"));
            p.events.event_play = (++p.events.event_plays).ToString();
            p.events.event_stage = Value(row, "Stage", "1");
            p.events.event_mode = mode;
            return Fields("index", p.events.event_play, "resources", Goods(p));
        }

        /// CEventDungeonEnd: the end of the open event run (index; else E_NOT_START): money and exp added; a clear (flag "1") counts
        /// one more game today for its stage (game_count); a clear that reaches a milestone of Table_EventDungeonReward (its stage and
        /// game_count) adds its goods and sends it as day_prize.
        object EventEnd(JObject req, string mode)
        {
            Player p = Session(req);
            if (p.events.event_play == null || Str(req, "index") != p.events.event_play || p.events.event_mode != mode)
                throw new Fail("E_NOT_START");
            string key = mode + "/" + p.events.event_stage;
            p.events.event_play = null;
            AddRunGains(p, Str(req, "money"), Str(req, "exp"));
            Dictionary<string, int> counts = Counts(p);
            if (Str(req, "flag") == "1")
                counts[key] = counts.GetValueOrDefault(key) + 1;
            int count = counts.GetValueOrDefault(key);
            Dictionary<string, string> prize = Str(req, "flag") != "1" ? null : TableRows("Table_EventDungeonReward")
                .FirstOrDefault(r => r.GetValueOrDefault("stage") == p.events.event_stage && Int(r, "game_count") == count);
            if (prize != null)
                AddGoods(p, prize["inven_type"], Int(prize, "amount"));
            JObject reply = Fields("stage_prize", new JArray(), "resources", Goods(p), "msg_list", new JArray(), "user_inven_list", new JArray(),
                "user_char_list", JArray.FromObject(p.user_char_list), "game_count", count);
            if (prize != null)
                reply["day_prize"] = Fields("cnt", count, "inven_type", prize["inven_type"], "amount", prize["amount"], "prize", prize["prize"]);
            return reply;
        }

        /// Mandu from coin, then plus_coin (E_COIN_LACK), as stage_start pays.
        static void PayMandu(Player p, int mandu)
        {
            if (p.coin + p.plus_coin < mandu)
                throw new Fail("E_COIN_LACK");
            int fromCoin = Math.Min(p.coin, mandu);
            if (p.coin >= p.max_coin && fromCoin > 0)
                p.coin_charge_time = Now();
            p.coin -= fromCoin;
            p.plus_coin -= mandu - fromCoin;
        }

        /// A run's money to the gold and exp to the character in use, its level from Table_PCStat's Exp.
        void AddRunGains(Player p, string moneyText, string expText)
        {
            int money, exp;
            int.TryParse(moneyText, out money);
            int.TryParse(expText, out exp);
            p.money += Math.Max(0, money);
            Dictionary<string, string> ch = UseChar(p);
            if (!ch.ContainsKey("char_id"))
                return;
            int total = Math.Max(0, exp) + int.Parse(Value(ch, "exp", "0"));
            ch["exp"] = total.ToString();
            ch["level"] = TableRows("Table_PCStat").Where(r => r.GetValueOrDefault("Id") == ch["char_id"] && Int(r, "Exp") <= total)
                .Select(r => Int(r, "Level")).DefaultIfEmpty(1).Max().ToString();
        }
    }
}

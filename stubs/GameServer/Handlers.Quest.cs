// Stand-in for the game's server (not available): achievement and daily quests, attendance and the mailbox, from the player record.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// The mail held for the player (CMessageList rows), the attendance of this half month, the daily quests cleared today
    /// (CTodayQuest rows) and the achievement quests whose prize was taken (CUserEndQuest rows).
    public class Quests
    {
        public int next_msg = 1, day_count;
        public string attend_day, quest_day;
        public List<Dictionary<string, string>> msg_list = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> day_quest = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> user_end_quest = new List<Dictionary<string, string>>();
    }

    public partial class Server
    {
        const int MailDays = 30, AttendanceDays = 15, DayQuests = 3, DayBonusJewels = 5;
        const string Money = "1", Cash = "2", Mandu = "3", UpStone = "4";
        // Attendance rewards (inven_type, amount) for the 1st to 5th day of each five; the 15th day gives AttendanceLast.
        static readonly int[,] AttendanceCycle = { { 1, 1000 }, { 3, 3 }, { 4, 3 }, { 5, 1 }, { 2, 5 } };
        static readonly int[] AttendanceLast = { 2, 30 };
        // Tickets open as the gacha booster of the same kind (Handlers.Shop.cs Draw).
        static readonly Dictionary<string, string> ticketBooster = new Dictionary<string, string> { { "5", "booster_01" }, { "6", "booster_02" }, { "7", "booster_03" }, { "8", "booster_04" } };

        /// The game's day runs from 00:00 in UTC+9 (UtilManager.ConvertFromUnixTimestamp).
        static DateTime GameDay()
        {
            return ServerTime().Date;
        }

        static void Mail(Player p, string subject, string invenType, string prize, int amount)
        {
            p.quests.msg_list.Add(Strings("msg_idx", p.quests.next_msg++, "subject", subject, "inven_type", invenType, "prize", prize, "amount", amount,
                "state", "0", "end_date", GameDay().AddDays(MailDays).ToString("yyyy-MM-dd HH:mm:ss")));
        }

        /// Gold, jewels, mandu (kept over the refill cap) and upgrade stones; false for another type.
        static bool AddGoods(Player p, string type, int amount)
        {
            switch (type)
            {
                case Money: p.money += amount; return true;
                case Cash: p.cash += amount; return true;
                case Mandu: p.plus_coin += amount; return true;
                case UpStone: p.up_stone += amount; return true;
            }
            return false;
        }

        /// user_login's part: a player who never had mail gets the welcome mail (gold and a stuff ticket); the first login of a day
        /// counts one more day of attendance in this half month (1st-15th, 16th-end) and mails that day's reward (day_prize "1").
        JObject QuestLogin(Player p, JObject reply)
        {
            DateTime today = GameDay();
            int part = today.Day > 15 ? 2 : 1;
            if (p.quests.next_msg == 1)
            {
                Mail(p, "Welcome gift", Money, "0", 3000);
                Mail(p, "Welcome gift", "5", "0", 1);
            }
            bool prize = p.quests.attend_day != today.ToString("yyyy-MM-dd");
            if (prize)
            {
                DateTime last;
                if (!DateTime.TryParse(p.quests.attend_day, out last) || last.Year != today.Year || last.Month != today.Month || (last.Day > 15 ? 2 : 1) != part)
                    p.quests.day_count = 0;
                p.quests.attend_day = today.ToString("yyyy-MM-dd");
                if (++p.quests.day_count <= AttendanceDays)
                {
                    JObject reward = Attendance(today, part, p.quests.day_count);
                    Mail(p, (string)reward["message"], (string)reward["inven_type"], "0", int.Parse((string)reward["amount"]));
                }
            }
            reply["user_end_quest"] = JArray.FromObject(p.quests.user_end_quest);
            reply["reward_list"] = new JArray(Enumerable.Range(1, AttendanceDays).Select(n => Attendance(today, part, n)));
            reply["new_msg"] = p.quests.msg_list.Count.ToString();
            reply["day_count"] = p.quests.day_count.ToString();
            reply["day_prize"] = prize ? "1" : "0";
            reply["day_quest"] = JArray.FromObject(TodayQuests(p));
            return reply;
        }

        /// CAttendanceReward of the count-th day of attendance in the half month.
        static JObject Attendance(DateTime today, int part, int count)
        {
            int type = count == AttendanceDays ? AttendanceLast[0] : AttendanceCycle[(count - 1) % 5, 0];
            int amount = count == AttendanceDays ? AttendanceLast[1] : AttendanceCycle[(count - 1) % 5, 1];
            return Fields("yy", today.Year, "mm", today.Month, "part", part, "count", count, "inven_type", type, "amount", amount, "prize", 0,
                "message", "Attendance day " + count);
        }

        /// The daily quests cleared today; a new day starts an empty list.
        static List<Dictionary<string, string>> TodayQuests(Player p)
        {
            string day = GameDay().ToString("yyyy-MM-dd");
            if (p.quests.quest_day != day)
            {
                p.quests.quest_day = day;
                p.quests.day_quest.Clear();
            }
            return p.quests.day_quest;
        }

        /// CUserTodayQuest: the daily quest index (a Table_TodayQuest ID) counted done on the device gives its reward (RewardType
        /// 1 gold, 2 jewels, 3 mandu, 4 upgrade stones; Amount); the third of the day adds DayBonusJewels as bonus_reward.
        static object UserDayQuestClear(Server s, JObject req)
        {
            Player p = s.Session(req);
            string id = Str(req, "index");
            var row = s.TableRows("Table_TodayQuest").FirstOrDefault(r => r.GetValueOrDefault("ID") == id);
            if (row == null)
                throw new Fail("E_NOT_QUEST");
            var done = TodayQuests(p);
            if (done.Count >= DayQuests)
                throw new Fail("E_QUEST_CLEAR_OVER");
            if (done.Exists(q => q["quest_id"] == id))
                throw new Fail("E_END_QUEST");
            if (!AddGoods(p, row.GetValueOrDefault("RewardType"), Int(row, "Amount")))
                throw new Fail("E_REWARD_TYPE");
            done.Add(Strings("user_idx", p.user_idx, "day_id", p.quests.quest_day, "quest_id", id, "step", done.Count + 1, "log_date", Now()));
            JObject bonus = Fields("reward_type", 0, "amount", 0);
            if (done.Count == DayQuests)
            {
                AddGoods(p, Cash, DayBonusJewels);
                bonus = Fields("reward_type", Cash, "amount", DayBonusJewels);
            }
            return Fields("day_quest", JArray.FromObject(done), "resources", Goods(p), "bonus_reward", bonus);
        }

        /// CQuestPrize: the prize of an achievement quest done on the device (Table_Quest Reward, a stuff, amount pieces) goes into
        /// the bag, once; the quest then comes back in user_end_quest.
        static object QuestPrize(Server s, JObject req)
        {
            Player p = s.Session(req);
            string id = Str(req, "index");
            var row = s.TableRows("Table_Quest").FirstOrDefault(r => r.GetValueOrDefault("ID") == id);
            if (row == null)
                throw new Fail("E_NOT_QUEST");
            if (p.quests.user_end_quest.Exists(q => q["quest_id"] == id))
                throw new Fail("E_END_QUEST");
            if (p.user_inven_list.Count >= p.max_inven)
                throw new Fail("E_MAX_INVEN");
            var item = Stuff(p, row.GetValueOrDefault("Reward"), Math.Max(1, Int(row, "amount")));
            p.quests.user_end_quest.Add(Strings("user_idx", p.user_idx, "quest_id", id, "log_date", Now()));
            return Fields("resources", Goods(p), "msg_list", new JArray(), "user_inven_list", new JArray(JObject.FromObject(item)));
        }

        static Dictionary<string, string> Stuff(Player p, string id, int amount)
        {
            string idx = p.AddItem(BagStuff, id, "0");
            var item = p.user_inven_list.Find(i => i["inven_idx"] == idx);
            item["amount"] = amount.ToString();
            item["max_amount"] = MaxStuffStack.ToString();
            return item;
        }

        /// CUserMessageList: the mail held, E_NOT_MSG when there is none.
        static object UserMessageList(Server s, JObject req)
        {
            Player p = s.Session(req);
            if (p.quests.msg_list.Count == 0)
                throw new Fail("E_NOT_MSG");
            return Fields("msg_list", JArray.FromObject(p.quests.msg_list));
        }

        /// CUserMessageGet: takes the mail named in indexs (index1..index5): goods into the goods, equipment and stuff into the bag
        /// while it has room; tickets are not taken here (user_msg_booster). msg_count is the number taken.
        static object UserMsgGet(Server s, JObject req)
        {
            Player p = s.Session(req);
            JObject indexs = req["indexs"] as JObject;
            var taken = new List<Dictionary<string, string>>();
            var items = new JArray();
            foreach (var index in indexs == null ? new string[0] : indexs.Properties().Select(x => x.Value.ToString()))
            {
                var mail = p.quests.msg_list.Find(m => m["msg_idx"] == index);
                if (mail == null || taken.Contains(mail) || ticketBooster.ContainsKey(mail["inven_type"]))
                    continue;
                int amount = int.Parse(mail["amount"]);
                if (!AddGoods(p, mail["inven_type"], amount))
                {
                    if (p.user_inven_list.Count >= p.max_inven)
                        break;
                    if (mail["inven_type"] == BagStuff)
                        items.Add(JObject.FromObject(Stuff(p, mail["prize"], amount)));
                    else
                    {
                        string idx = p.AddItem(mail["inven_type"], mail["prize"], "0");
                        items.Add(JObject.FromObject(p.user_inven_list.Find(i => i["inven_idx"] == idx)));
                    }
                }
                taken.Add(mail);
            }
            p.quests.msg_list.RemoveAll(taken.Contains);
            return Fields("msg_count", taken.Count, "resources", Goods(p), "user_inven_list", items);
        }

        /// CUserMsgBooster: a ticket mail opens as one draw of its booster, free; the drawn item goes into the bag.
        static object UserMsgBooster(Server s, JObject req)
        {
            Player p = s.Session(req);
            var mail = p.quests.msg_list.Find(m => m["msg_idx"] == Str(req, "index"));
            if (mail == null)
                throw new Fail("E_NOT_MSG");
            if (!ticketBooster.ContainsKey(mail["inven_type"]))
                throw new Fail("E_NOT_BOOSTER_CODE");
            if (p.user_inven_list.Count >= p.max_inven)
                throw new Fail("E_MAX_INVEN");
            JObject log = s.Draw(p, s.Booster(ticketBooster[mail["inven_type"]]));
            p.quests.msg_list.Remove(mail);
            return Fields("resources", Goods(p), "booster_log", log);
        }
    }
}

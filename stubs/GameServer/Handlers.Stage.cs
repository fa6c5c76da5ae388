// Stand-in for the game's PHP server (not available): the start and end of a normal stage (stage_start, stage_end), the continues (stage_resurrection, free_stage_resurrection) and its friend ranking, computed from the player record and the game tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// The first normal stage (chapter 1 stage 1), open to every player.
        const string FirstStage = "18000001";

        /// CStageFriendRanking: the friends who have played the stage (stage_list with its best score), and the player's own entry.
        static object StageFriendRanking(Server s, JObject req)
        {
            Player p = s.Session(req);
            string stage = Str(req, "stage_idx");
            JArray friends = new JArray(p.social.friends.Select(idx => s.Record.players.Find(o => o.user_idx == idx))
                .Where(o => o != null && o.stage_list.Exists(e => e["stage_idx"] == stage)).Select(o => RankingEntry(o, stage)));
            return Fields("stage_ranking", friends, "stage_score", RankingEntry(p, stage));
        }

        static JObject RankingEntry(Player p, string stage)
        {
            Dictionary<string, string> played = p.stage_list.Find(e => e["stage_idx"] == stage);
            return Fields("user_idx", p.user_idx, "nick_name", p.nick_name, "stage_idx", stage, "score", played == null ? "0" : Value(played, "score", "0"),
                "use_char", Value(UseChar(p), "char_id", "3010001"), "last_login_date", p.last_login);
        }

        /// CStageStart: a Table_NormalStage row (E_NOT_STAGE) that is open to the player (the first stage, one in stage_list, or the one
        /// after a stage in stage_list; else E_NOT_STAGE), the character in use at OpenLevel or above (E_CHAR_LEVEL), the stage's Mandu
        /// in mandu (coin, then plus_coin; E_COIN_LACK) and the boosters (indexs: Table_Market product codes) paid in gold (E_MONEY_LACK).
        /// index is the play's number, which stage_end sends back.
        static object StageStart(Server s, JObject req)
        {
            Player p = s.Session(req);
            string stage = Str(req, "stage_idx");
            Dictionary<string, string> row = s.TableRows("Table_NormalStage").FirstOrDefault(r => r.GetValueOrDefault("ID") == stage);
            int number;
            if (row == null || !int.TryParse(stage, out number))
                throw new Fail("E_NOT_STAGE");
            if (stage != FirstStage && !p.stage_list.Exists(e => e["stage_idx"] == stage || e["stage_idx"] == (number - 1).ToString()))
                throw new Fail("E_NOT_STAGE");
            int level;
            int.TryParse(Value(UseChar(p), "level", "1"), out level);
            if (level < Int(row, "OpenLevel"))
                throw new Fail("E_CHAR_LEVEL");
            int mandu = Int(row, "Mandu");
            if (p.coin + p.plus_coin < mandu)
                throw new Fail("E_COIN_LACK");
            JObject indexs = req["indexs"] as JObject;
            List<string> boosters = indexs == null ? new List<string>() : indexs.Properties().Select(x => x.Value.ToString()).Where(x => x != string.Empty).ToList();
            List<Dictionary<string, string>> market = s.TableRows("Table_Market");
            int price = 0;
            foreach (string code in boosters)
            {
                Dictionary<string, string> product = market.FirstOrDefault(r => r.GetValueOrDefault("product_code") == code && code.StartsWith("StageItem"));
                if (product == null)
                    throw new Fail("E_NOT_PRODUCT");
                price += Int(product, "money");
            }
            if (p.money < price)
                throw new Fail("E_MONEY_LACK");
            PayMandu(p, mandu);
            p.money -= price;
            p.stage_play = (++p.stage_plays).ToString();
            p.stage_playing = stage;
            return Fields("index", p.stage_play, "resources", Goods(p));
        }

        /// CStageEnd: the end of the play stage_start began (index; else E_NOT_START). money is added to the gold and exp to the
        /// character in use (its level follows Table_PCStat's Exp); a clear (flag "1") records the stage in stage_list with its
        /// stars (star1-star4 counted, the best kept) and its best score, which opens the next stage, and gives its prizes (StagePrizes).
        static object StageEnd(Server s, JObject req)
        {
            Player p = s.Session(req);
            if (p.stage_play == null || Str(req, "index") != p.stage_play)
                throw new Fail("E_NOT_START");
            string stage = p.stage_playing;
            p.stage_play = p.stage_playing = null;
            int money, score, exp;
            JArray prizes = new JArray(), items = new JArray();
            int.TryParse(Str(req, "money"), out money);
            int.TryParse(Str(req, "score"), out score);
            int.TryParse(Str(req, "exp"), out exp);
            p.money += Math.Max(0, money);
            Dictionary<string, string> ch = UseChar(p);
            if (ch.ContainsKey("char_id"))
            {
                int total = Math.Max(0, exp) + int.Parse(Value(ch, "exp", "0"));
                ch["exp"] = total.ToString();
                ch["level"] = s.TableRows("Table_PCStat").Where(r => r.GetValueOrDefault("Id") == ch["char_id"] && Int(r, "Exp") <= total)
                    .Select(r => Int(r, "Level")).DefaultIfEmpty(1).Max().ToString();
            }
            if (Str(req, "flag") == "1")
            {
                int stars = new[] { "star1", "star2", "star3", "star4" }.Count(k => Str(req, k) == "1");
                Dictionary<string, string> played = p.stage_list.Find(e => e["stage_idx"] == stage);
                if (played == null)
                    p.stage_list.Add(played = Strings("user_idx", p.user_idx, "stage_idx", stage, "star", "0", "score", "0", "new_msg", "0"));
                played["star"] = Math.Max(stars, int.Parse(Value(played, "star", "0"))).ToString();
                played["score"] = Math.Max(score, int.Parse(Value(played, "score", "0"))).ToString();
                played["log_date"] = Now().ToString();
                Dictionary<string, string> row = s.TableRows("Table_NormalStage").FirstOrDefault(r => r.GetValueOrDefault("ID") == stage);
                if (row != null)
                    s.StagePrizes(p, row, prizes, items);
            }
            return Fields("stage_prize", prizes, "resources", Goods(p), "msg_list", new JArray(), "user_inven_list", items,
                "user_char_list", JArray.FromObject(p.user_char_list));
        }

        /// A clear's rewards, into the bag while it has room: the stage's ClearReward (Table_Stuff Value of it, as the result shows it)
        /// and each of Reward1-Reward3 won with its ProbabilityN percent (RewardN_Amount of it), which stage_prize lists.
        void StagePrizes(Player p, Dictionary<string, string> row, JArray prizes, JArray items)
        {
            Dictionary<string, string> clear = TableRows("Table_Stuff").FirstOrDefault(r => r.GetValueOrDefault("Id") == row.GetValueOrDefault("ClearReward"));
            if (clear != null && p.user_inven_list.Count < p.max_inven)
                items.Add(JObject.FromObject(Stuff(p, clear["Id"], Math.Max(1, Int(clear, "Value")))));
            for (int i = 1; i <= 3; i++)
            {
                string reward = row.GetValueOrDefault("Reward" + i);
                if (reward == null || p.user_inven_list.Count >= p.max_inven || draw.Next(100) >= Int(row, "Probability" + i))
                    continue;
                items.Add(JObject.FromObject(Stuff(p, reward, Math.Max(1, Int(row, "Reward" + i + "_Amount")))));
                prizes.Add(Fields("reward", reward, "inven_type", BagStuff));
            }
        }

        /// CUserResurrection: a continue paid in jewels at the price the game shows (Table_Market StageItem007's amount; E_CASH_LACK).
        static object StageResurrection(Server s, JObject req)
        {
            Player p = s.Session(req);
            Dictionary<string, string> row = s.TableRows("Table_Market").FirstOrDefault(r => r.GetValueOrDefault("product_code") == "StageItem007");
            int price = row == null ? 1 : Int(row, "amount");
            if (p.cash < price)
                throw new Fail("E_CASH_LACK");
            p.cash -= price;
            return Fields("resources", Goods(p));
        }

        /// CAdsStageResurrection: a continue for a watched ad, once per cooldown (free content type "2"; E_TIME_REMAIN).
        static object FreeStageResurrection(Server s, JObject req)
        {
            Player p = s.Session(req);
            StartCooldown(p, "2");
            return Fields("free_contents_time", FreeTimes(p));
        }
    }
}

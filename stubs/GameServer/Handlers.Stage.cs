// Stand-in for the game's PHP server (not available): the start of a normal stage (stage_start) and its friend ranking, computed from the player record and the game tables.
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
            int fromCoin = Math.Min(p.coin, mandu);
            if (p.coin >= p.max_coin && fromCoin > 0)
                p.coin_charge_time = Now();
            p.coin -= fromCoin;
            p.plus_coin -= mandu - fromCoin;
            p.money -= price;
            p.stage_play = (++p.stage_plays).ToString();
            p.stage_playing = stage;
            return Fields("index", p.stage_play, "resources", Goods(p));
        }
    }
}

// Stand-in for the game's PHP server (not available): the gacha and the shop (market_buy_*, free_buy_*), computed from the player record and the game tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        // The stand-in's own rules (the tables have no column for them): draws per booster set, the ad cooldown in seconds,
        // and the most of each good a player may hold.
        const int SetDraws = 10, AdCooldown = 600, MaxMoney = 99999999, MaxPlusCoin = 999, MaxUpStone = 9999;
        const string AdGacha = "1", AdCoin = "3", AdBooster = "booster_01", AdCoinProduct = "stage_coin_005";

        static readonly Random draw = new Random();

        /// CBoosterGacha: one draw of the booster (Table_Gacha booster_code), paid in jewels (price) or else gold (money).
        static object MarketBuyBooster(Server s, JObject req)
        {
            Player p = s.Session(req);
            var booster = s.Booster(Str(req, "product_code"));
            s.PayBooster(p, booster, 1);
            return Fields("resources", Goods(p), "booster_log", s.Draw(p, booster));
        }

        /// CMultiBoosterGacha: SetDraws draws of the booster for its price.
        static object MarketBuyBoosterSet(Server s, JObject req)
        {
            Player p = s.Session(req);
            var booster = s.Booster(Str(req, "product_code"));
            s.PayBooster(p, booster, SetDraws);
            return Fields("resources", Goods(p), "booster_log", new JArray(Enumerable.Range(0, SetDraws).Select(i => s.Draw(p, booster))));
        }

        /// CAdsBuyBooster: a free draw of the base stuff booster after an ad, once per AdCooldown.
        static object FreeBuyBooster(Server s, JObject req)
        {
            Player p = s.Session(req);
            var booster = s.Booster(AdBooster);
            if (p.user_inven_list.Count >= p.max_inven)
                throw new Fail("E_MAX_INVEN");
            StartCooldown(p, AdGacha);
            return Fields("resources", Goods(p), "booster_log", s.Draw(p, booster), "free_contents_time", FreeTimes(p));
        }

        /// CAdsFreeBuyCoin: the ad row's mandu (stage_coin_005 amount), once per AdCooldown.
        static object FreeBuyCoin(Server s, JObject req)
        {
            Player p = s.Session(req);
            var row = s.Product(AdCoinProduct);
            StartCooldown(p, AdCoin);
            p.plus_coin = Math.Min(MaxPlusCoin, p.plus_coin + Int(row, "amount"));
            return Fields("resources", Goods(p), "free_contents_time", FreeTimes(p));
        }

        /// CMarketGoodsResources: gold (money_*), mandu (stage_coin_*) and upgrade stones (up_stone_*) for jewels (the row's cash).
        static object MarketBuyMoney(Server s, JObject req) { return s.BuyGoods(req, 5, "E_MAX_MONEY", p => p.money, (p, v) => p.money = v, MaxMoney); }

        static object MarketBuyCoin(Server s, JObject req) { return s.BuyGoods(req, 6, "E_MAX_STAGE_COIN", p => p.plus_coin, (p, v) => p.plus_coin = v, MaxPlusCoin); }

        static object MarketBuyUpstone(Server s, JObject req) { return s.BuyGoods(req, 7, "E_MAX_UP_STONE", p => p.up_stone, (p, v) => p.up_stone = v, MaxUpStone); }

        /// CMarketBuyInfo: the jewels of a Google Play product after its receipt is checked. Billing itself is not rebuilt:
        /// a receipt counts when it names the product, carries a signature and an order id not seen before.
        static object MarketBuyGoogle(Server s, JObject req)
        {
            Player p = s.Session(req);
            string code = Str(req, "product_code");
            var row = s.Product(code);
            if (Int(row, "product_type") != 1)
                throw new Fail("E_NOT_PRODUCT");
            if (Str(req, "signature") == string.Empty)
                throw new Fail("E_SIGNATURE");
            JObject receipt;
            try { receipt = JObject.Parse(Str(req, "receipt")); }
            catch (Exception) { throw new Fail("E_MARKET_RECEIPT"); }
            string order = Str(receipt, "orderId");
            if (Str(receipt, "productId") != code || order == string.Empty || p.orders.Contains(order))
                throw new Fail("E_MARKET_RECEIPT");
            p.orders.Add(order);
            p.cash += Int(row, "amount");
            return Fields("resources", MarketGoods(p));
        }

        object BuyGoods(JObject req, int productType, string over, Func<Player, int> get, Action<Player, int> set, int max)
        {
            Player p = Session(req);
            var row = Product(Str(req, "product_code"));
            if (Int(row, "product_type") != productType)
                throw new Fail("E_NOT_PRODUCT");
            int value = get(p) + Int(row, "amount");
            if (value > max)
                throw new Fail(over);
            Spend(p, Int(row, "cash"));
            set(p, value);
            return Fields("resources", MarketGoods(p));
        }

        static void Spend(Player p, int cash)
        {
            if (p.cash < cash)
                throw new Fail("E_CASH_LACK");
            p.cash -= cash;
        }

        void PayBooster(Player p, Dictionary<string, string> booster, int draws)
        {
            if (p.user_inven_list.Count + draws > p.max_inven)
                throw new Fail("E_MAX_INVEN");
            int price = Int(booster, "price"), money = Int(booster, "money");
            // A player still in the tutorial (user_tutorial not yet sent) draws its card unpaid: the game shows its own
            // tutorial goods (5 jewels) for that step and sets them to 0 after it.
            if (p.tutorial == 0)
                return;
            if (price > 0)
                Spend(p, price);
            else if (p.money < money)
                throw new Fail("E_MONEY_LACK");
            else
                p.money -= money;
        }

        Dictionary<string, string> Booster(string code)
        {
            var row = TableRows("Table_Gacha").FirstOrDefault(r => r.GetValueOrDefault("booster_code") == code);
            if (row == null)
                throw new Fail("E_NOT_BOOSTER_CODE");
            return row;
        }

        Dictionary<string, string> Product(string code)
        {
            var row = TableRows("Table_Market").FirstOrDefault(r => r.GetValueOrDefault("product_code") == code);
            if (row == null)
                throw new Fail("E_NOT_PRODUCT");
            return row;
        }

        /// The draw rule: booster_type 1 and 2 draw from Table_Stuff (by Grade), 3 and 4 from the level-1 rows of Table_Card
        /// (by GradeStar); the special types (2, 4) only from grade 3 up when the table has such rows. A row of grade g
        /// weighs 2^(5-g), so each grade is half as likely as the one below. The drawn item goes into the bag.
        JObject Draw(Player p, Dictionary<string, string> booster)
        {
            int type = Int(booster, "booster_type");
            bool card = type >= 3, special = type % 2 == 0;
            var pool = card ? TableRows("Table_Card").Where(r => Int(r, "Level") <= 1).ToList() : TableRows("Table_Stuff");
            string gradeColumn = card ? "GradeStar" : "Grade";
            if (special && pool.Any(r => Int(r, gradeColumn) >= 3))
                pool = pool.Where(r => Int(r, gradeColumn) >= 3).ToList();
            if (pool.Count == 0)
                throw new Fail("E_NOT_BOOSTER_CODE");
            int[] weights = pool.Select(r => 1 << Math.Max(0, 5 - Math.Min(5, Math.Max(1, Int(r, gradeColumn))))).ToArray();
            int roll = draw.Next(weights.Sum()), i = 0;
            while (roll >= weights[i])
                roll -= weights[i++];
            string item = pool[i]["Id"];
            p.AddItem(card ? BagCard : BagStuff, item, "0");
            return Fields("item_id", item, "amount", 1);
        }

        /// The free-content timers (contents_type "1" stuff gacha ad, "2" resurrection, "3" mandu ad, "4" upgrade), every type
        /// always listed: the game keeps its old list when an empty one comes.
        static JArray FreeTimes(Player p)
        {
            long now = Now();
            return new JArray(new[] { "1", "2", "3", "4" }.Select(t => Fields("user_idx", p.user_idx, "contents_type", t,
                "remain_time", Math.Max(0, p.free_until.GetValueOrDefault(t) - now))));
        }

        static void StartCooldown(Player p, string type)
        {
            if (p.free_until.GetValueOrDefault(type) > Now())
                throw new Fail("E_TIME_REMAIN");
            p.free_until[type] = Now() + AdCooldown;
        }

        /// CMarketResources.
        static JObject MarketGoods(Player p)
        {
            JObject goods = Goods(p);
            goods.Remove("tutorial");
            goods["send_friend"] = "0";
            goods["del_friend"] = "0";
            goods["nick_name"] = p.nick_name;
            return goods;
        }

        static int Int(Dictionary<string, string> row, string column)
        {
            int value;
            return int.TryParse(row.GetValueOrDefault(column), out value) ? value : 0;
        }

        /// The rows of Assets/Bundles/GameTables/<name>.xml, each a column -> text map.
        List<Dictionary<string, string>> TableRows(string name)
        {
            string file = Path.Combine(AssetsRoot, "Bundles", "GameTables", name + ".xml");
            if (!File.Exists(file))
                return new List<Dictionary<string, string>>();
            return XDocument.Load(file).Root.Elements("row").Select(r => r.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value.Trim())).ToList();
        }
    }
}

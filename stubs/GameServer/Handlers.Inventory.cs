// Stand-in for the game's PHP server (not available): the bag (equip, sell, level up, card evolution, stuff merge, bag slots), computed from the player record and the game tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        // inven_type of the bag (LANVAREX.InventoryType) and the stand-in's own rules: the most stuff in one stack, the most bag
        // slots, the level-up chance an ad adds and that each failed level-up of the item adds.
        const string BagWeapon = "10", BagArmor = "11", BagCard = "12", BagStuff = "13";
        const int MaxStuffStack = 99, MaxBagSlots = 100, AdLevelUpChance = 10, FailLevelUpChance = 5;

        static readonly Dictionary<string, string> equipColumn = new Dictionary<string, string> { { BagWeapon, "weapon_idx" }, { BagArmor, "armor_idx" }, { BagCard, "card_idx" } };
        static readonly Dictionary<string, string> typeName = new Dictionary<string, string> { { BagWeapon, "WEAPON" }, { BagArmor, "ARMOR" }, { BagCard, "CARD" } };
        static readonly Dictionary<string, string> levelTable = new Dictionary<string, string> { { BagWeapon, "Table_Weapon" }, { BagArmor, "Table_Armor" }, { BagCard, "Table_Card" } };

        /// CEquipmentEquipped: the character in use takes the weapon (there is no taking a weapon off).
        static object WeaponEquip(Server s, JObject req)
        {
            Player p = s.Session(req);
            var item = BagItem(p, Str(req, "index"), BagWeapon);
            if (p.user_char_list.Exists(c => c["weapon_idx"] == item["inven_idx"]))
                throw new Fail("E_USE_WEAPON");
            p.user_char_list.Find(c => c["use_chk"] == "1")["weapon_idx"] = item["inven_idx"];
            return Fields("user_char_list", JArray.FromObject(p.user_char_list));
        }

        static object ArmorEquip(Server s, JObject req) { return EquipOrTakeOff(s, req, BagArmor); }

        static object CardEquip(Server s, JObject req) { return EquipOrTakeOff(s, req, BagCard); }

        /// CEquipmentEquipped: flag 0 puts the armor or card on the character char_id, flag 1 takes it off.
        static object EquipOrTakeOff(Server s, JObject req, string type)
        {
            Player p = s.Session(req);
            var item = BagItem(p, Str(req, "index"), type);
            var character = p.user_char_list.Find(c => c["char_id"] == Str(req, "char_id"));
            if (character == null)
                throw new Fail("E_NO_CHARACTER");
            string column = equipColumn[type];
            if (Str(req, "flag") == "1")
            {
                if (character[column] != item["inven_idx"])
                    throw new Fail("E_NO_" + typeName[type]);
                character[column] = "0";
            }
            else
            {
                if (p.user_char_list.Exists(c => c[column] == item["inven_idx"]))
                    throw new Fail("E_USE_" + typeName[type]);
                character[column] = item["inven_idx"];
            }
            return Fields("user_char_list", JArray.FromObject(p.user_char_list));
        }

        static object WeaponSell(Server s, JObject req) { return s.SellEquipment(req, BagWeapon); }

        static object ArmorSell(Server s, JObject req) { return s.SellEquipment(req, BagArmor); }

        static object CardSell(Server s, JObject req) { return s.SellEquipment(req, BagCard); }

        /// CEquipmentSell: an item no character wears goes for its level row's Sell in gold.
        object SellEquipment(JObject req, string type)
        {
            Player p = Session(req);
            var item = BagItem(p, Str(req, "index"), type);
            if (p.user_char_list.Exists(c => c[equipColumn[type]] == item["inven_idx"]))
                throw new Fail("E_USE_" + typeName[type]);
            p.money += Int(LevelRow(item), "Sell");
            p.user_inven_list.Remove(item);
            return Fields("resources", Goods(p));
        }

        /// CUserInvenSell: amount pieces of a stuff stack for Table_Stuff Sell each.
        object StuffSell(JObject req)
        {
            Player p = Session(req);
            var item = p.user_inven_list.Find(i => i["inven_idx"] == Str(req, "index") && i["inven_type"] == BagStuff);
            if (item == null)
                throw new Fail("E_NO_ITEM");
            int amount, have = int.Parse(item["amount"]);
            if (!int.TryParse(Str(req, "amount"), out amount) || amount < 1 || amount > have)
                throw new Fail("E_ITEM_LACK");
            var row = TableRows("Table_Stuff").FirstOrDefault(r => r.GetValueOrDefault("Id") == item["item_id"]);
            p.money += (row == null ? 0 : Int(row, "Sell")) * amount;
            if (amount == have)
                p.user_inven_list.Remove(item);
            else
                item["amount"] = (have - amount).ToString();
            return Fields("resources", Goods(p));
        }

        static object UserInvenSell(Server s, JObject req) { return s.StuffSell(req); }

        static object WeaponLevelUp(Server s, JObject req) { return s.LevelUpItem(req, BagWeapon, false); }

        static object ArmorLevelUp(Server s, JObject req) { return s.LevelUpItem(req, BagArmor, false); }

        static object CardLevelUp(Server s, JObject req) { return s.LevelUpItem(req, BagCard, false); }

        static object FreeWeaponLevelUp(Server s, JObject req) { return s.LevelUpItem(req, BagWeapon, true); }

        static object FreeArmorLevelUp(Server s, JObject req) { return s.LevelUpItem(req, BagArmor, true); }

        static object FreeCardLevelUp(Server s, JObject req) { return s.LevelUpItem(req, BagCard, true); }

        /// CEquipmentLevelUp / CAds*LevelUp: costs the level row's ManaStone upgrade stones and LevelUpCoin gold. The rule kept
        /// here: the level-up succeeds when the row's LevelUpProbability, plus FailLevelUpChance for each earlier failure of the
        /// item, plus AdLevelUpChance after an ad (the free_* keys), reaches 100; a failure counts in fail_count, a success clears it.
        object LevelUpItem(JObject req, string type, bool ad)
        {
            Player p = Session(req);
            var item = BagItem(p, Str(req, "index"), type);
            int level = int.Parse(item["level"]);
            if (level >= TableRows(levelTable[type]).Where(r => r.GetValueOrDefault("Id") == item["item_id"]).Select(r => Int(r, "Level")).DefaultIfEmpty(0).Max())
                throw new Fail("E_MAX_LEVEL");
            var row = LevelRow(item);
            if (p.up_stone < Int(row, "ManaStone"))
                throw new Fail("E_UP_STONE_LACK");
            if (p.money < Int(row, "LevelUpCoin"))
                throw new Fail("E_MONEY_LACK");
            p.up_stone -= Int(row, "ManaStone");
            p.money -= Int(row, "LevelUpCoin");
            int fails = int.Parse(item["fail_count"]);
            bool success = Int(row, "LevelUpProbability") + FailLevelUpChance * fails + (ad ? AdLevelUpChance : 0) >= 100;
            item["level"] = (success ? level + 1 : level).ToString();
            item["fail_count"] = (success ? 0 : fails + 1).ToString();
            JObject reply = Fields("success", success ? "1" : "0", "resources", Goods(p));
            if (ad)
                reply["free_contents_time"] = FreeTimes(p);
            return reply;
        }

        /// CCardEvol: two level-5 cards whose Table_CardUpgrade row (Before = the first card) is paid in ReMoney gold and
        /// MaterialValue pieces of the ReMaterial stuff become one level-1 card of the row's After.
        static object CardEvol(Server s, JObject req)
        {
            Player p = s.Session(req);
            var src = BagItem(p, Str(req, "index"), BagCard);
            var des = BagItem(p, Str(req, "index2"), BagCard);
            if (src == des || int.Parse(src["level"]) < 5 || int.Parse(des["level"]) < 5)
                throw new Fail("E_NOT_EVOL");
            if (p.user_char_list.Exists(c => c["card_idx"] == src["inven_idx"] || c["card_idx"] == des["inven_idx"]))
                throw new Fail("E_USE_CARD");
            var row = s.TableRows("Table_CardUpgrade").FirstOrDefault(r => r.GetValueOrDefault("Before") == src["item_id"]);
            if (row == null)
                throw new Fail("E_NOT_EVOL");
            if (p.money < Int(row, "ReMoney"))
                throw new Fail("E_MONEY_LACK");
            var stacks = p.user_inven_list.Where(i => i["inven_type"] == BagStuff && i["item_id"] == row.GetValueOrDefault("ReMaterial")).ToList();
            int need = Int(row, "MaterialValue");
            if (stacks.Sum(i => int.Parse(i["amount"])) < need)
                throw new Fail("E_ITEM_LACK");
            p.money -= Int(row, "ReMoney");
            foreach (var stack in stacks)
            {
                int take = Math.Min(need, int.Parse(stack["amount"]));
                need -= take;
                stack["amount"] = (int.Parse(stack["amount"]) - take).ToString();
                if (stack["amount"] == "0")
                    p.user_inven_list.Remove(stack);
            }
            p.user_inven_list.Remove(src);
            p.user_inven_list.Remove(des);
            p.AddItem(BagCard, row["After"], "0");
            return Fields("resources", Goods(p));
        }

        /// CUserInvenListFlush: the stacks of each stuff are poured together, MaxStuffStack to a stack.
        static object UserInvenMerging(Server s, JObject req)
        {
            Player p = s.Session(req);
            foreach (var group in p.user_inven_list.Where(i => i["inven_type"] == BagStuff).GroupBy(i => i["item_id"]).ToList())
            {
                int total = group.Sum(i => int.Parse(i["amount"]));
                foreach (var stack in group)
                {
                    int put = Math.Min(MaxStuffStack, total);
                    total -= put;
                    stack["amount"] = put.ToString();
                    stack["max_amount"] = MaxStuffStack.ToString();
                    if (put == 0)
                        p.user_inven_list.Remove(stack);
                }
            }
            return Fields("user_inven_list", JArray.FromObject(p.user_inven_list));
        }

        /// CInventorySlotAdd: service_001 (Table_Market) adds its amount of bag slots for its cash in jewels, up to MaxBagSlots.
        static object MarketBuyService(Server s, JObject req)
        {
            Player p = s.Session(req);
            var row = s.Product(Str(req, "product_code"));
            if (row["product_code"] != "service_001")
                throw new Fail("E_NOT_PRODUCT");
            if (p.max_inven + Int(row, "amount") > MaxBagSlots)
                throw new Fail("E_MAX_INVEN");
            Spend(p, Int(row, "cash"));
            p.max_inven += Int(row, "amount");
            return Fields("resources", Goods(p));
        }

        static Dictionary<string, string> BagItem(Player p, string index, string type)
        {
            var item = p.user_inven_list.Find(i => i["inven_idx"] == index && i["inven_type"] == type);
            if (item == null)
                throw new Fail("E_NO_" + (typeName.ContainsKey(type) ? typeName[type] : "ITEM"));
            return item;
        }

        /// The table row of the item's id at its level.
        Dictionary<string, string> LevelRow(Dictionary<string, string> item)
        {
            return TableRows(levelTable[item["inven_type"]]).FirstOrDefault(r => r.GetValueOrDefault("Id") == item["item_id"] && r.GetValueOrDefault("Level") == item["level"])
                ?? new Dictionary<string, string>();
        }
    }
}

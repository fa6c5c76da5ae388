// Stand-in for the game's PHP server (not available): the smithy (stuff stacks poured together, weapons and armor made from stuff), computed from the player record and the game tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// CUserInvenPlus: the stuff stack index2 is poured into the stack index of the same stuff, up to MaxStuffStack; what
        /// does not fit stays in index2.
        static object UserInvenPlus(Server s, JObject req)
        {
            Player p = s.Session(req);
            var into = BagItem(p, Str(req, "index"), BagStuff);
            var from = BagItem(p, Str(req, "index2"), BagStuff);
            if (into == from || into["item_id"] != from["item_id"])
                throw new Fail("E_NO_ITEM");
            int total = int.Parse(into["amount"]) + int.Parse(from["amount"]);
            int put = Math.Min(MaxStuffStack, total);
            into["amount"] = put.ToString();
            into["max_amount"] = MaxStuffStack.ToString();
            if (put == total)
                p.user_inven_list.Remove(from);
            else
                from["amount"] = (total - put).ToString();
            return Fields("data", into["amount"]);
        }

        static object WeaponCreate(Server s, JObject req) { return s.CreateEquipment(req, BagWeapon, "Table_WeaponProbability", "Table_WeaponMaterial"); }

        static object ArmorCreate(Server s, JObject req) { return s.CreateEquipment(req, BagArmor, "Table_ArmorProbability", "Table_ArmorMaterial"); }

        /// CUserEquipCreate: create_idx is a recipe, the Id of a probability row whose Weapon is the item made. The material
        /// rows whose WeaponKey is the recipe name each stuff and how many, taken from a stack the game sends (indexs) that
        /// holds them all (E_CREATE_MATERIAL); the item's level-1 row asks MakeCoin gold (E_MONEY_LACK), the character's
        /// MakeLevel (E_LEVEL_LACK) and, for a weapon, its CharacterType (E_NOT_CHARACTER). The item comes at level 1 into the
        /// bag (E_MAX_INVEN when no slot is left after the stuff is taken).
        object CreateEquipment(JObject req, string type, string probabilityTable, string materialTable)
        {
            Player p = Session(req);
            string recipe = Str(req, "create_idx");
            var made = TableRows(probabilityTable).FirstOrDefault(r => r.GetValueOrDefault("Id") == recipe);
            var row = made == null ? null
                : TableRows(levelTable[type]).FirstOrDefault(r => r.GetValueOrDefault("Id") == made.GetValueOrDefault("Weapon") && r.GetValueOrDefault("Level") == "1");
            if (row == null)
                throw new Fail("E_NOT_CREATE");
            var character = p.user_char_list.Find(c => c["use_chk"] == "1");
            if (type == BagWeapon && row.GetValueOrDefault("CharacterType") != character["char_id"])
                throw new Fail("E_NOT_CHARACTER");
            if (int.Parse(character["level"]) < Int(row, "MakeLevel"))
                throw new Fail("E_LEVEL_LACK");
            if (p.money < Int(row, "MakeCoin"))
                throw new Fail("E_MONEY_LACK");
            JObject indexs = req["indexs"] as JObject;
            List<string> sent = indexs == null ? new List<string>() : indexs.Properties().Select(x => x.Value.ToString()).ToList();
            var takes = new List<Tuple<Dictionary<string, string>, int>>();
            foreach (var need in TableRows(materialTable).Where(r => r.GetValueOrDefault("WeaponKey") == recipe && Int(r, "Id") != 0))
            {
                var stack = p.user_inven_list.FirstOrDefault(i => i["inven_type"] == BagStuff && sent.Contains(i["inven_idx"])
                    && i["item_id"] == need.GetValueOrDefault("Material") && int.Parse(i["amount"]) >= Int(need, "MaterialValue"));
                if (stack == null)
                    throw new Fail("E_CREATE_MATERIAL");
                takes.Add(Tuple.Create(stack, Int(need, "MaterialValue")));
            }
            if (p.user_inven_list.Count - takes.Count(t => int.Parse(t.Item1["amount"]) == t.Item2) >= p.max_inven)
                throw new Fail("E_MAX_INVEN");
            p.money -= Int(row, "MakeCoin");
            foreach (var take in takes)
            {
                take.Item1["amount"] = (int.Parse(take.Item1["amount"]) - take.Item2).ToString();
                if (take.Item1["amount"] == "0")
                    p.user_inven_list.Remove(take.Item1);
            }
            string idx = p.AddItem(type, row["Id"], "0");
            return Fields("resources", Goods(p), "msg_list", new JArray(),
                "user_inven_list", new JArray(JObject.FromObject(p.user_inven_list.Find(i => i["inven_idx"] == idx))));
        }
    }
}

// Stand-in for the game's PHP server (not available): the lobby's keys, character change and character purchase.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// The character each character product (and the Lorrovio package) sells (the game's PlayerAccountManager.MarketCharacterType); each comes with its own first weapon.
        static readonly Dictionary<string, string> CharacterProducts = new Dictionary<string, string>
        {
            { "character001", "3020001" }, { "character002", "3030001" }, { "character003", "3040001" }, { "package_001", "3040001" },
        };

        /// CUserCharacterChange: the chosen owned character becomes the one in use (use_chk "1"), every other one "0".
        static object UserCharacterChange(Server s, JObject req)
        {
            Player p = s.Session(req);
            string id = Str(req, "char_id");
            if (!p.user_char_list.Exists(c => c["char_id"] == id))
                throw new Fail("E_NOT_CHARACTER");
            foreach (Dictionary<string, string> c in p.user_char_list)
                c["use_chk"] = c["char_id"] == id ? "1" : "0";
            return Fields("user_char_list", JArray.FromObject(p.user_char_list));
        }

        /// CUserCharacterBuy: pays the product's jewel price (Table_Market cash) and adds the character at level 1 with its first weapon
        /// (item 40x0001 for character 30x0001) equipped; user_inven_list holds only the new item, as the game adds it to its bag.
        static object MarketBuyCharacter(Server s, JObject req)
        {
            Player p = s.Session(req);
            string code = Str(req, "product_code"), id;
            Dictionary<string, string> row = s.Product(code);
            if (!CharacterProducts.TryGetValue(code, out id))
                throw new Fail("E_NOT_PRODUCT");
            if (p.user_char_list.Exists(c => c["char_id"] == id))
                throw new Fail("E_HAVE_CHARACTER");
            Spend(p, Int(row, "cash"));
            string weapon = p.AddItem(BagWeapon, "4" + id.Substring(1), "1");
            p.user_char_list.Add(Strings("user_idx", p.user_idx, "char_id", id, "weapon_idx", weapon, "armor_idx", "0", "card_idx", "0",
                "level", "1", "exp", "0", "use_chk", "0"));
            return Fields("resources", Goods(p), "user_inven_list", new JArray(JObject.FromObject(p.user_inven_list[p.user_inven_list.Count - 1])),
                "user_char_list", JArray.FromObject(p.user_char_list));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The bag. The account is one made on another device (its record holds the items below), moved here with its
// transfer code, so the lobby opens with the tutorial passed; then the Inventory button and taps as a user makes them.
public class InventoryTests
{
    const string Otp = "12345678";

    // Bag: 1 sword (worn), 2 axe, 3 armor, 4 card (SP 50), 5 thunder card (SP 150), 6 and 7 level-5 cards, 8 and 9 stones (3 + 2).
    static Player Account(int money = 1000, int upStone = 10, int cash = 0)
    {
        Player p = new Player { user_idx = "1", user_key = "k", tb_token = "t", nick_name = "Hero", devices_id = "old", tb_otp = Otp,
            money = money, up_stone = upStone, cash = cash, coin_charge_time = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
        string sword = p.AddItem("10", "4010001", "1");
        p.AddItem("10", "4010002", "0");
        p.AddItem("11", "5010001", "0");
        p.AddItem("12", "6000001", "0");
        p.AddItem("12", "6000003", "0");
        Item(p, p.AddItem("12", "6000001", "0"))["level"] = "5";
        Item(p, p.AddItem("12", "6000001", "0"))["level"] = "5";
        Item(p, p.AddItem("13", "5000001", "0"))["amount"] = "3";
        Item(p, p.AddItem("13", "5000001", "0"))["amount"] = "2";
        p.user_char_list.Add(Server.Strings("user_idx", "1", "char_id", "3010001", "weapon_idx", sword, "armor_idx", "0", "card_idx", "0",
            "level", "1", "exp", "0", "use_chk", "1"));
        return p;
    }

    // From a fresh Play.Start: the account moves here by its code, then the lobby's Inventory button.
    static Player ToInventory(Player account)
    {
        Play.TransferToLobby(account);
        Play.Tap("inventoryButton");
        Play.Until(() => Play.Shows("inventorySlotTable/0"), 10f, "the bag");
        EngineHost.Run(1f);
        return account;
    }

    static Dictionary<string, string> Item(Player p, string idx)
    {
        return p.user_inven_list.FirstOrDefault(i => i["inven_idx"] == idx);
    }

    // The slot showing the item of that inventory index.
    static string Slot(string idx)
    {
        UIInventoryPanel panel = Object.FindObjectOfType<UIInventoryPanel>();
        InventoryItem item = panel.GetInventoryPanelItem(idx);
        Assert.NotNull(item);
        return "inventorySlotTable/" + item.name;
    }

    static string Screen(string path)
    {
        return Play.Shows(path) ? EngineHost.Screen() : string.Empty;
    }

    static bool Wears(string idx)
    {
        UIInventoryPanel panel = Object.FindObjectOfType<UIInventoryPanel>();
        return panel.GetInventoryPanelItem(idx).GETItemEquiping.gameObject.activeSelf;
    }

    static void Equip(string idx)
    {
        Play.Tap(Slot(idx));
        Play.Tap("equipButton");
    }

    // The equip mark moves to the weapon, the armor and the card put on; a card needing more SP than the hero has is refused
    // by the game before any request. The hero (the lobby's, shown in the bag) changes from the sword to the axe.
    [Fact]
    public void EquipWeaponArmorAndCard()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account());
            Assert.True(Wears("1"));
            Assert.Equal("characterWeapon [sprite JoUnSword_Run]", Play.Line("characterWeapon"));
            Equip("2");
            Play.Until(() => Wears("2") && !Wears("1"), 5f, "the weapon mark on the axe");
            Assert.Equal("2", p.user_char_list[0]["weapon_idx"]);
            Assert.Equal(4010002, UnitySingleton<EquipItemManager>.instance.GetEquipingWeapon().id);

            Equip("3");
            Play.Until(() => Wears("3"), 5f, "the armor mark");
            Assert.Equal("3", p.user_char_list[0]["armor_idx"]);

            Equip("5");
            Play.Until(() => EngineHost.Screen().Contains("Not enough SP for this card."), 5f, "the SP refusal");
            Assert.False(Play.Logged("card_equip"));
            Play.Tap("UIMiniPopUpPanel/BlurTexture(Clone)");

            Equip("4");
            Play.Until(() => Wears("4"), 5f, "the card mark");
            Assert.Equal("4", p.user_char_list[0]["card_idx"]);
            Assert.Contains("Item_Equip_Label [label \"Take off\"]", EngineHost.Screen());

            Play.Tap("revertButton");
            Play.Until(() => Play.Line("characterWeapon") == "characterWeapon [sprite JoUnAxe_Stand]", 5f, "the lobby's hero with the axe");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Selling the axe and one of three stones: the axe leaves the grid, the stack shrinks, the gold goes up by the tables' prices.
    [Fact]
    public void SellEquipmentAndStuff()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account());
            Play.Tap(Slot("2"));
            Play.Tap("sellButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => p.money == 1030 && EngineHost.Screen().Contains("money [label \"1,030\"]"), 5f, "the axe's 30 gold");
            Assert.Null(Item(p, "2"));
            Assert.Null(Object.FindObjectOfType<UIInventoryPanel>().GetInventoryPanelItem("2"));

            Play.Tap(Slot("8"));
            Play.Tap("itemSellButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => p.money == 1040 && EngineHost.Screen().Contains("money [label \"1,040\"]"), 5f, "the stone's 10 gold");
            Assert.Equal("2", Item(p, "8")["amount"]);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The axe at level 1 (chance 100) goes up; at level 2 (chance 50) it fails; each costs the row's stones and gold.
    [Fact]
    public void LevelUpSucceedsThenFails()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account());
            Play.Tap(Slot("2"));
            Play.Tap("upGradeButton");
            Play.Tap("okButton");
            Play.Until(() => EngineHost.Screen().Contains("[label \"Success\"]"), 15f, "the success");
            Assert.Equal("2", Item(p, "2")["level"]);
            Assert.Equal(900, p.money);
            Assert.Equal(9, p.up_stone);
            Play.Until(() => Object.FindObjectOfType<UIInventoryPanel>().GetInventoryPanelItem("2").GETItemLevel.text == "Lv 2", 5f, "Lv 2 in the grid");

            EngineHost.Run(4f);
            Play.Tap("UIInventoryUpGradePanel/BlurTexture(Clone)");
            Play.Tap("upGradeButton");
            Play.Tap("okButton");
            Play.Until(() => EngineHost.Screen().Contains("[label \"Failed\"]"), 15f, "the failure");
            Assert.Equal("2", Item(p, "2")["level"]);
            Assert.Equal("1", Item(p, "2")["fail_count"]);
            Assert.Equal(700, p.money);
            Assert.Equal(7, p.up_stone);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The ad path: the ad stand-in plays to its end, the chance shown goes up 10 %, and OK sends free_weapon_levelup. The
    // server's rule: the axe's level-2 chance 50, plus 5 for each of its 8 earlier failures, plus the ad's 10 reaches 100.
    [Fact]
    public void AdLevelUpAddsTenPercent()
    {
        string prefs = Play.Start();
        try
        {
            Player account = Account();
            account.user_inven_list[1]["level"] = "2";
            account.user_inven_list[1]["fail_count"] = "8";
            Player p = ToInventory(account);
            Play.Tap(Slot("2"));
            Play.Tap("upGradeButton");
            Play.Tap("adsButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => EngineHost.Screen().Contains("labelSuccessProbability [label \"60%\"]"), 5f, "the chance after the ad");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("okButton");
            Play.Until(() => EngineHost.Screen().Contains("[label \"Success\"]"), 15f, "the success");
            Assert.True(Play.Logged("free_weapon_levelup"));
            Assert.Equal("3", Item(p, "2")["level"]);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // An ad watched before a refusal stays banked for the next try: each retry is free_weapon_levelup again, and the chance
    // shown stays at the level-2 row's 50 instead of losing the ad's 10 once more at each OK.
    [Fact]
    public void AdBonusOutlastsARefusal()
    {
        string prefs = Play.Start();
        try
        {
            Player account = Account(money: 50);
            account.user_inven_list[1]["level"] = "2";
            ToInventory(account);
            Play.Tap(Slot("2"));
            Play.Tap("upGradeButton");
            Play.Tap("adsButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => EngineHost.Screen().Contains("labelSuccessProbability [label \"60%\"]"), 5f, "the chance after the ad");
            Play.Tap("UIPopUpPanel/OKButton");
            for (int i = 0; i < 2; i++)
            {
                Play.Tap("okButton");
                Play.Until(() => EngineHost.Screen().Contains("Not enough gold"), 5f, "the refusal");
                Play.Tap("UIPopUpPanel/CancelButton");
                Play.Tap("upGradeButton");
                Play.Until(() => EngineHost.Screen().Contains("labelSuccessProbability [label \"50%\"]"), 5f, "the chance kept");
            }
            lock (Play.ServerLog)
                Assert.Equal(2, Play.ServerLog.Count(l => l.StartsWith("GameServer free_weapon_levelup ")));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Without the gold the row asks, the server refuses and the game offers the gold shop; nothing changes.
    [Fact]
    public void LevelUpWithoutGoldIsRefused()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account(money: 50));
            Play.Tap(Slot("2"));
            Play.Tap("upGradeButton");
            Play.Tap("okButton");
            Play.Until(() => EngineHost.Screen().Contains("Not enough gold"), 5f, "the refusal");
            Assert.Equal("1", Item(p, "2")["level"]);
            Assert.Equal(50, p.money);
            Assert.Equal(10, p.up_stone);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Two level-5 cards of one star grade become the card the upgrade table names, for its gold and stones.
    [Fact]
    public void CardEvolution()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account());
            Play.Tap(Slot("6"));
            Assert.Contains("upGradeButtonLabel [label \"Evolve\"]", EngineHost.Screen());
            Play.Tap("upGradeButton");
            Play.Until(() => Play.Shows("inventoryCardUpgradePanel"), 5f, "the evolution panel");
            Play.Tap(Slot("7"));
            Play.Tap("cardUpgradeButton");
            Play.Until(() => Play.Shows("UICardUpgradePanel"), 5f, "the evolution animation");
            Assert.Null(Item(p, "6"));
            Assert.Null(Item(p, "7"));
            Assert.Contains(p.user_inven_list, i => i["item_id"] == "6000002" && i["level"] == "1");
            Assert.Equal(500, p.money);
            Assert.Equal(3, p.user_inven_list.Where(i => i["item_id"] == "5000001").Sum(i => int.Parse(i["amount"])));
            // The animation's chain ends with "Evo lution Upgrade Success" and a backdrop that closes it; the bag shows the new card.
            Play.Until(() => Play.Takes("UICardUpgradePanel/BlurTexture"), 15f, "the end of the animation");
            Assert.Contains("gong [label \"Success\"]", EngineHost.Screen());
            Play.Tap("UICardUpgradePanel/BlurTexture");
            Play.Until(() => !Play.Shows("UICardUpgradePanel"), 5f, "the closed panel");
            InventoryItem evolved = Object.FindObjectOfType<UIInventoryPanel>().GetInventoryPanelItem(p.user_inven_list.Single(i => i["item_id"] == "6000002")["inven_idx"]);
            Assert.True(evolved.gameObject.activeInHierarchy);
            Assert.Equal("Lv 1", evolved.GETItemLevel.text);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The Stuff tab's combine pours the two stone stacks (3 and 2) into one of 5.
    [Fact]
    public void StuffCombine()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account());
            Play.Tap("inventoryStuff");
            Play.Tap("stuffCombine");
            Play.Until(() => Object.FindObjectOfType<UIInventoryPanel>().GetInventoryPanelItem("9") == null, 5f, "one stack");
            Assert.Equal("5", Item(p, "8")["amount"]);
            Assert.Equal("5", Object.FindObjectOfType<UIInventoryPanel>().GetInventoryPanelItem("8").GETItemNumber.text);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The '+' slot: without the jewels the game offers the jewel shop; with them the bag grows by service_001's 5 slots.
    [Fact]
    public void ExpandTheBag()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToInventory(Account());
            Play.Tap("inventorySlotTable/40");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => EngineHost.Screen().Contains("Not enough jewels"), 5f, "the refusal");
            Play.Tap("UIPopUpPanel/CancelButton");
            Assert.Equal(40, p.max_inven);

            p.cash = 5;
            Play.Tap("inventorySlotTable/40");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Shows("inventorySlotTable/45"), 5f, "45 slots and the '+' after them");
            Assert.Equal(45, p.max_inven);
            Assert.Equal(0, p.cash);
            Assert.Contains("inventoryStateLabel [label \"9/45\"]", EngineHost.Screen());
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The smithy. The account is moved here by its transfer code (tutorial passed), with the stuff below in its bag;
// then the lobby's Smithy button and taps as a user makes them. The sword's recipe (Table_WeaponMaterial) asks 3 stones,
// 2 iron ore and 1 gold ore, and 100 gold (Table_Weapon MakeCoin).
public class SmithyTests
{
    const string Otp = "12345678";

    static Player Account(int goldOre, int money = 1000)
    {
        Player p = new Player { user_idx = "1", user_key = "k", tb_token = "t", nick_name = "Hero", devices_id = "old", tb_otp = Otp,
            money = money, coin_charge_time = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
        string sword = p.AddItem("10", "4010001", "1");
        Stuff(p, "5000001", 2);
        Stuff(p, "5000001", 2);
        Stuff(p, "5000002", 2);
        if (goldOre > 0)
            Stuff(p, "5000003", goldOre);
        p.user_char_list.Add(Server.Strings("user_idx", "1", "char_id", "3010001", "weapon_idx", sword, "armor_idx", "0", "card_idx", "0",
            "level", "1", "exp", "0", "use_chk", "1"));
        return p;
    }

    static void Stuff(Player p, string id, int amount)
    {
        string idx = p.AddItem("13", id, "0");
        p.user_inven_list.Find(i => i["inven_idx"] == idx)["amount"] = amount.ToString();
    }

    static int Held(Player p, string id)
    {
        return p.user_inven_list.Where(i => i["item_id"] == id).Sum(i => int.Parse(i["amount"]));
    }

    // From a fresh Play.Start: the account moves here by its code, then the lobby's Smithy button.
    static Player ToSmithy(Player account)
    {
        Play.TransferToLobby(account);
        Play.Tap("smityButton");
        Play.Until(() => Play.Shows("itemGrid/0"), 10f, "the recipes");
        EngineHost.Run(0.5f);
        return account;
    }

    // The sword's stuff against the bag (two stacks of 2 stones count as 4), Create and the gold asked: the game pours the
    // stones into one stack (user_inven_plus), sends weapon_create, the anvil plays and shows the new sword, which the bag holds.
    [Fact]
    public void CreateWeaponFromStuff()
    {
        string prefs = Play.Start();
        try
        {
            Player p = ToSmithy(Account(goldOre: 1));
            Assert.Equal("Sword", Play.Label("equipmentInfoPanel/itemName"));
            Assert.Equal(new[] { "(4/3)", "(2/2)", "(1/1)" }, new[] { 1, 2, 3 }.Select(i => Play.Label("stuffItem" + i + "/itemNumber")));
            Play.Tap("createItemButton");
            Assert.Contains("[label \"100\"]", EngineHost.Screen());
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Shows("UICreateEquipmentEventPanel/moruHammer"), 15f, "the anvil");
            Play.Until(() => Play.Shows("UICreateEquipmentPopupPanel/okButton"), 15f, "the new sword");
            Assert.Equal("Sword", Play.Label("UICreateEquipmentPopupPanel/itemName"));
            Assert.True(Play.Logged("user_inven_plus"));
            Assert.Equal(2, p.user_inven_list.Count(i => i["item_id"] == "4010001"));
            Assert.Equal(1, Held(p, "5000001"));
            Assert.Equal(0, Held(p, "5000002") + Held(p, "5000003"));
            Assert.Equal(900, p.money);
            string made = p.user_inven_list.Last()["inven_idx"];
            Play.Until(() => !Singleton<LobbyController>.instance.GETIsCreateEquipState, 5f, "the flash faded");
            Play.Tap("UICreateEquipmentPopupPanel/okButton");
            Play.Until(() => !Play.Shows("UICreateEquipmentEventPanel"), 5f, "the anvil closed");
            Assert.Equal("(1/3)", Play.Label("stuffItem1/itemNumber"));

            Play.Tap("inventoryButton");
            Play.Until(() => Play.Shows("inventorySlotTable/0"), 10f, "the bag");
            Assert.NotNull(Object.FindObjectOfType<UIInventoryPanel>().GetInventoryPanelItem(made));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Without the gold ore the game offers no Create (0/1 in red); the ore's Get opens stage select on stage 1-1, which
    // drops it (Table_NormalStage Reward1), and nothing is sent to the smithy keys.
    [Fact]
    public void MissingStuffOffersGetInsteadOfCreate()
    {
        string prefs = Play.Start();
        try
        {
            ToSmithy(Account(goldOre: 0));
            Assert.Equal("(0/1)", Play.Label("stuffItem3/itemNumber"));
            Assert.False(Play.Shows("createItemButton"));
            Play.Tap("stuffItem3");
            Play.Tap("getItemButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Play.Shows("UIStageSelectPanel"), 30f, "stage select");
            Play.Until(() => UnitySingleton<DataManager>.instance.Chapter == 1 && UnitySingleton<DataManager>.instance.Stage == 1, 5f, "stage 1-1");
            Assert.Contains("1 - 1 [tap] [tap toggle on]", EngineHost.Screen());
            Assert.True(Play.Shows("UIStageSelectBoosterPanel"));
            Assert.False(Play.Logged("user_inven_plus") || Play.Logged("weapon_create"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The leather's Get names stage 1-6 (its Reward1), which the account has not reached: stage select shows the stage as
    // locked and starts nothing.
    [Fact]
    public void GetForALockedStageShowsTheLock()
    {
        string prefs = Play.Start();
        try
        {
            ToSmithy(Account(goldOre: 0));
            Play.Tap("createEquipmentArmor");
            Play.Until(() => Play.Label("equipmentInfoPanel/itemName") == "Armor", 5f, "the armor recipe");
            Play.Tap("stuffItem2");
            Play.Tap("getItemButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Play.Shows("UIStageSelectPanel"), 30f, "stage select");
            Play.Until(() => EngineHost.Screen().Contains("This stage is locked."), 5f, "the lock popup");
            EngineHost.Run(1f);
            Assert.False(Play.Shows("UIStageSelectBoosterPanel"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The armor's recipe asks 150 gold: with 100 the server refuses (E_MONEY_LACK) after the game pours the two leather
    // stacks together, and the game offers the gold shop; the cloth, leather and thread stay.
    [Fact]
    public void ArmorWithoutTheGoldIsRefused()
    {
        string prefs = Play.Start();
        try
        {
            Player account = Account(goldOre: 0, money: 100);
            Stuff(account, "7400001", 2);
            Stuff(account, "7400002", 1);
            Stuff(account, "7400002", 1);
            Stuff(account, "7400003", 1);
            Player p = ToSmithy(account);
            Play.Tap("createEquipmentArmor");
            Play.Until(() => Play.Label("equipmentInfoPanel/itemName") == "Armor", 5f, "the armor recipe");
            Assert.Equal(new[] { "(2/2)", "(2/2)", "(1/1)" }, new[] { 1, 2, 3 }.Select(i => Play.Label("stuffItem" + i + "/itemNumber")));
            Play.Tap("createItemButton");
            Assert.Contains("[label \"150\"]", EngineHost.Screen());
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => EngineHost.Screen().Contains("Not enough gold"), 10f, "the refusal");
            Assert.True(Play.Logged("armor_create"));
            Assert.Equal(100, p.money);
            Assert.Equal(5, Held(p, "7400001") + Held(p, "7400002") + Held(p, "7400003"));
            Assert.DoesNotContain(p.user_inven_list, i => i["item_id"] == "5010001");
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

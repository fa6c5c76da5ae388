/*
 * Drives the lobby's shops with taps as a user makes them, then checks both the screen and the
 * server's player record after each purchase. Every test takes fresh prefs from Play.Start,
 * reaches the lobby through ToLobby with its jewels (cash) and gold (money) written straight into
 * the record, and calls Play.End in finally. Prices follow from the record's values before and
 * after: a normal card costs 3 jewels, 1,000 gold costs 1 jewel and the Lorrovio package costs 30.
 * Each tap sequence has to follow the popup order the game shows, and Play.Until waits for the
 * server's answers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The gacha and the cash shop, paid in jewels or gold on the server stand-in, the ad stand-in's free rewards,
// and jewels for real money over the billing stand-in, which answers unpaid unless the test itself approves a purchase.
public class ShopTests
{
    // A player past the tutorial, in the lobby, holding the given jewels and gold on the server.
    static GameServer.Player ToLobby(int cash, int money)
    {
        // This is set before the new user is made, so the account skips the tutorial; p.tutorial =
        // 1 below keeps the server record in step with it.
        CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
        Play.NewUserToLobby("Buyer");
        // Single() throws unless sign-up left exactly one player record; values written to p are
        // what the server reads on its next request.
        GameServer.Player p = Play.Server.Record.players.Single();
        p.cash = cash;
        p.money = money;
        p.tutorial = 1;
        // Past the tutorial the goods panel logs in once more for the new day; taps wait for its answer.
        Play.Until(() => Play.ServerLog.Count(l => l.StartsWith("GameServer user_login")) == 2
            && CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key) == p.session_key, 10f, "the new day's login");
        // Matching session keys means the client now holds the new day's session, so shop requests
        // after this use it.
        return p;
    }

    [Fact]
    public void CardDrawLandsInTheBag()
    {
        string prefs = Play.Start();
        try
        {
            // Starting at 10 jewels, the draw leaves 7, so a normal card costs 3.
            GameServer.Player p = ToLobby(10, 0);
            int items = p.user_inven_list.Count;
            Play.Tap("gachaButton");
            Play.Tap("tapCardNormal");
            Play.Tap("buttonCardBase");
            Play.Tap("UIPopUpPanel/OKButton");
            // The result panel's blur has to take taps before it is tapped; a tap any earlier
            // would not turn the card.
            Play.Until(() => Play.Takes("UICardPickResultPanel/BlurTexture"), 10f, "the card revealed");
            Play.Tap("UICardPickResultPanel/BlurTexture");
            Play.Until(() => Play.Shows("UIEquipItemPickInfoPanel"), 10f, "card result");
            Assert.Equal(7, p.cash);
            // The new card is appended last to the record's inventory; inven_type "12" marks cards
            // here, as "13" marks stuff in the ad gacha test.
            var card = p.user_inven_list.Last();
            Assert.Equal(items + 1, p.user_inven_list.Count);
            Assert.Equal("12", card["inven_type"]);
            // The expected name comes through the same tables the game uses: the card's info by
            // item id, then its text entry's nameText.
            Assert.Equal(UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(UnitySingleton<DataManager>.instance.GetSkillCardInfo(card["item_id"], "0").text1).nameText,
                Play.Label("UIEquipItemPickInfoPanel/resultItemName"));
            Play.Tap("UIEquipItemPickInfoPanel/closeButton");
            Play.Tap("UIEquipItemPickPanel/buttonClose");
            Play.Until(() => !Play.Shows("UIEquipItemPickPanel"), 10f, "gacha closed");
            // After the panels close, the client's own inventory must hold the same card, so the
            // draw reached local data and not only the server.
            Assert.Contains(UnitySingleton<NetworkTableHelper>.instance.GetInventoryItems(), i => i.inven_type == "12" && i.item_id == card["item_id"]);
        }
        finally
        {
            // This runs in finally, so the prefs are reset and deleted even when an assertion
            // fails.
            Play.End(prefs);
        }
    }

    [Fact]
    public void DrawWithoutJewelsOpensTheJewelShop()
    {
        string prefs = Play.Start();
        try
        {
            // With 0 jewels, the server answers market_buy_booster with E_CASH_LACK; the popup's
            // OK then leads to the cash shop's jewel tab.
            GameServer.Player p = ToLobby(0, 0);
            Play.Tap("gachaButton");
            Play.Tap("buttonCardSpecial");
            Play.Tap("UIGachaSpecialCardPopupPanel/OKButton");
            Play.Until(() => Play.ServerLog.Any(l => l.Contains("market_buy_booster ") && l.Contains("E_CASH_LACK")), 10f, "the refused draw");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Shows("UICashShopPanel/JewelTap/Selector") && Play.Shows("LobbyShop_Item"), 10f, "the jewel shop");
            // No type-12 item may appear, so a refused draw adds nothing.
            Assert.Empty(p.user_inven_list.Where(i => i["inven_type"] == "12"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void ShopBuySpendsJewels()
    {
        string prefs = Play.Start();
        try
        {
            // One jewel buys the first gold row: cash goes from 1 to 0 and money from 0 to 1000,
            // shown as "1,000" with a separator.
            GameServer.Player p = ToLobby(1, 0);
            Play.Tap("moneyButton");
            Play.Tap("UICashShopPanel/MoneyTap");
            Play.Tap("LobbyShop_Item/buyButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Label("UIGoodsPanel/money") == "1,000", 10f, "the gold bought");
            Assert.Equal("0", Play.Label("UIGoodsPanel/cash"));
            Assert.Equal(0, p.cash);
            Assert.Equal(1000, p.money);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // With the CDN's LorrovioPackage switch on, the lobby's package button opens the panel; the package (Table_Market type 11)
    // is refused without its 30 jewels, then bought with them: Lorrovio joins, the tile shows bought and the button goes.
    [Fact]
    public void LorrovioPackageBuy()
    {
        string prefs = Play.Start();
        try
        {
            // This is set before ToLobby so the record holds the switch when the lobby first
            // loads.
            Play.Server.Record.event_switch["LorrovioPackage"] = "On";
            GameServer.Player p = ToLobby(0, 0);
            Play.Tap("lorrovioPackageButton");
            Assert.Equal("Lorrovio package", Play.Label("Package1/packageNameLabel"));
            Play.Tap("Package1");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => EngineHost.Screen().Contains("Go to the shop for jewels?"), 10f, "the refusal");
            Play.Tap("UIPopUpPanel/CancelButton");
            // This is changed on the record between the two attempts; the second buy spends all
            // 30, so the cash label reads 0.
            p.cash = 30;
            Play.Tap("Package1");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Shows("Package1/BuyCompleteRoot") && Play.Label("UIGoodsPanel/cash") == "0", 10f, "the package bought");
            Assert.Contains(p.user_char_list, c => c["char_id"] == "3040001");
            Assert.False(Play.Shows("lorrovioPackageButton"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void AdGivesMandu()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player p = ToLobby(0, 0);
            Play.Tap("mandooButton");
            Play.Tap("UICashShopPanel/ManduTap");
            Play.Tap("LobbyShop_Item/buyButton");
            Play.Tap("UIPopUpPanel/OKButton");
            // The ad grants one plus_coin, yet the label reads 7, so it counts 6 other mandu
            // besides plus_coin; the next test's 11 after buying 5 agrees.
            Play.Until(() => p.plus_coin == 1 && Play.Shows("UIPopUpPanel"), 10f, "the ad's mandu");
            // A label starting "09:" means the cooldown has just begun with under ten minutes
            // left.
            Play.Until(() => Play.Label("LobbyShop_Item/buyButton/adsRoot/advertisingRemainTime").StartsWith("09:"), 5f, "the cooldown");
            Assert.Equal("7", Play.Label("UIGoodsPanel/mandoo"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The mandu tab's rows share one name; the second (5 mandu for a jewel) is bought with jewels through market_buy_coin.
    [Fact]
    public void ManduBoughtWithJewels()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player p = ToLobby(1, 0);
            Play.Tap("mandooButton");
            Play.Tap("UICashShopPanel/ManduTap");
            // "#2" picks the second row of the shared name.
            Play.Tap("LobbyShop_Item#2/buyButton");
            Assert.Equal("5 mandu", Play.Label("LobbyShop_Item#2/itemNameLabel"));
            Play.Tap("UIPopUpPanel/OKButton");
            // Here 11 is the same 6 other mandu plus the 5 bought for one jewel.
            Play.Until(() => Play.Label("UIGoodsPanel/mandoo") == "11", 10f, "the mandu bought");
            Assert.Equal(0, p.cash);
            Assert.Equal(5, p.plus_coin);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void JewelPurchaseIsRefusedUnpaidAndPassesWhenApproved()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player p = ToLobby(0, 0);
            Play.Tap("shopButton");
            Play.Tap("LobbyShop_Item/buyButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("UIPopUpPanel/OKButton");
            // The billing stand-in answers unpaid: the game's own cancel popup, then its retry offer, declined.
            Play.Until(() => Play.Shows("UIPopUpPanel") && EngineHost.Screen().Contains("決済が取り消されました"), 15f, "the cancelled purchase");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("UIPopUpPanel/CancelButton");
            // The unpaid answer stops the game before it reports to the server, so there is no
            // market_buy_google line and no jewel.
            Assert.DoesNotContain(Play.ServerLog, l => l.Contains("market_buy_google"));
            Assert.Equal(0, p.cash);

            // Approval is set before the taps, so the repeat purchase is answered paid; the server
            // then credits 1 jewel and records one order.
            GoogleIAB.ApproveNextPurchaseForTest("test-signature");
            Play.Tap("LobbyShop_Item/buyButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Label("UIGoodsPanel/cash") == "1", 15f, "the jewel bought");
            Assert.Equal(1, p.cash);
            Assert.Single(p.orders);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void AdGachaDrawsAStuffBoxAndStartsItsCooldown()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player p = ToLobby(0, 0);
            Play.Tap("gachaButton");
            Play.Tap("tapStuff");
            Play.Tap("buttonStuffAdvertising");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Shows("UIEquipItemPickInfoPanel"), 15f, "the stuff result");
            // The stuff box is the last inventory entry, with type "13" rather than a card's "12".
            var stuff = p.user_inven_list.Last();
            Assert.Equal("13", stuff["inven_type"]);
            Assert.Equal(UnitySingleton<DataManager>.instance.GetStufftxtInfo(UnitySingleton<DataManager>.instance.GetStuffInfo(stuff["item_id"]).text1).nameText,
                Play.Label("UIEquipItemPickInfoPanel/resultItemName"));
            // The cooldown label starts counting as soon as the free draw succeeds.
            Assert.StartsWith("09:", Play.Label("UIEquipItemPickPanel/stuffAdvertisingLabel"));
            Play.Tap("UIEquipItemPickInfoPanel/closeButton");
            Play.Tap("UIEquipItemPickResultPanel/Box/BG");
            Play.Until(() => !Play.Shows("UIEquipItemPickResultPanel"), 5f, "the box closed");
            // A second ad before the cooldown ends is refused by the game with the time left.
            Play.Tap("buttonStuffAdvertising");
            Play.Until(() => EngineHost.Screen().Contains("The next free ad is ready in 09:"), 5f, "the wait popup");
            // Exactly one free_buy_booster line shows that the refused second ad sent no request.
            Assert.Single(Play.ServerLog, l => l.Contains("free_buy_booster"));
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

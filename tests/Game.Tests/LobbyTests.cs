using System.Linq;
using UnityEngine;
using Xunit;

// The lobby of a player past the tutorial: the goods bar, the character shop, the skill list and the options.
public class LobbyTests
{
    // Buy: the shop's Buy, its jewel popup, market_buy_character; the bought hero shows owned; closing the shop sends
    // user_character_change and the lobby shows the new hero (re-dressed, with its weapon), the goods bar the jewels left.
    [Fact]
    public void BuyingACharacterAndChoosingItChangesTheHero()
    {
        string prefs = Start();
        try
        {
            Play.NewUserToLobby("Hero");
            // Past the tutorial the lobby logs in again for the new day; the jewels come after that, so no offer pops up.
            Play.Until(() => { lock (Play.ServerLog) return Play.ServerLog.Count(l => l.StartsWith("GameServer user_login ")) == 2; }, 10f, "the login of the day");
            Player().cash = 40;
            Assert.Equal("characterBody [sprite JoUn_Stand]", Play.Line("characterBody"));
            OpenCharacterShop();
            Play.Tap("3020001");
            Assert.Contains("characterName [label \"Kuwanwoo\"]", EngineHost.Screen());
            Play.Tap("BuyButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Takes("MoreButton"), 5f, "the bought hero");
            Assert.Equal(10, Player().cash);
            Assert.Contains("characterLevel [label \"Lv 1\"]", EngineHost.Screen());

            Play.Tap("UIBuyCharacterPanel/closeButton");
            Play.Until(() => !Play.Shows("UIBuyCharacterPanel") && EngineHost.Screen().Contains("cash [label \"10\"]"), 5f, "the lobby again");
            Assert.Contains("nickNameCharacterIcon [sprite icon_kuwanwoo_on]", EngineHost.Screen());
            Assert.Equal("characterBody [sprite Kuwanwoo_Stand]", Play.Line("characterBody"));
            Assert.Equal("characterWeapon [sprite KuwanwooSpear_Stand]", Play.Line("characterWeapon"));
            Assert.Equal("1", Player().user_char_list.Single(c => c["char_id"] == "3020001")["use_chk"]);
            Assert.Equal("0", Player().user_char_list.Single(c => c["char_id"] == "3010001")["use_chk"]);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Buy without the jewels: E_CASH_LACK, the game's popup, and its OK opens the jewel shop; nothing is bought.
    [Fact]
    public void BuyingWithoutJewelsLeadsToTheJewelShop()
    {
        string prefs = Start();
        try
        {
            Play.NewUserToLobby("Hero");
            OpenCharacterShop();
            Play.Tap("3030001");
            Play.Tap("BuyButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Logged("market_buy_character", "E_CASH_LACK"), 5f, "the refusal");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Shows("UICashShopPanel"), 5f, "the jewel shop");
            Assert.Single(Player().user_char_list);
            Assert.True(Play.Takes("BuyButton"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Skills: a skill unlocked since the last look (its seal-off key, as a run's result sets it) marks the Skill button;
    // the button opens the hero's skill list, the locked ones with their level, the skill's own new mark shows once,
    // and the marks clear for good.
    [Fact]
    public void SkillListOpensAndItsNewMarkClears()
    {
        string prefs = Start();
        try
        {
            CustomPlayerPrefs.SetBool("Skill_3010001_5", true);
            Play.NewUserToLobby("Hero");
            Assert.True(Play.Shows("skillButton/New"));

            Play.Tap("skillButton");
            Play.Until(() => Play.Shows("UISkillInfoPanel"), 5f, "the skill list");
            string screen = EngineHost.Screen();
            Assert.False(Play.Shows("skillButton/New"));
            Assert.Contains("name [label \"Slash\"]", screen);
            Assert.Contains("name [label \"Whirlwind\"]", screen);
            Assert.Contains("level [label \"Unlocks at Lv. 5\"]", screen);
            Assert.False(Play.Shows("skill1/level"));
            Assert.True(CustomPlayerPrefs.GetBoolData("SkillConfirm_3010001_5"));
            Assert.True(Play.Shows("skill2/new"));

            Play.Tap("UISkillInfoPanel/closeButton");
            Assert.False(Play.Shows("UISkillInfoPanel"));
            Play.Tap("skillButton");
            Play.Until(() => Play.Shows("UISkillInfoPanel"), 5f, "the skill list again");
            Assert.False(Play.Shows("skill2/new"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Options: the user id and version, a BGM slider drag that sets the music's volume, the push toggle (the GrowthPush tag),
    // the customer centre's web page; the volume and the push choice are kept after a restart.
    [Fact]
    public void OptionsChangeVolumeAndPushAndKeepThem()
    {
        string prefs = Start();
        try
        {
            Play.NewUserToLobby("Hero");
            OpenOptions();
            string screen = EngineHost.Screen();
            Assert.Contains("userIdx [label \"" + Player().user_idx + "\"]", screen);
            Assert.Contains("bgSoundScrollBar [bar 0.80]", screen);
            Assert.True(Play.Shows("pushNotification/Checker"));
            Assert.Equal("On", GrowthPush.Tags["PushSwitch"]);

            EngineHost.FindActive("bgSoundScrollBar").GetComponent<UIScrollBar>().value = 0.3f;
            Assert.Equal(0.3f, UnitySingleton<AudioManager>.instance.bgmSoundObj.volume, 3);
            Play.Tap("pushNotification");
            Assert.False(Play.Shows("pushNotification/Checker"));
            Assert.Equal("Off", GrowthPush.Tags["PushSwitch"]);

            Play.Tap("QAButton");
            Play.Until(() => EngineHost.Screen().Contains("client/supports.tb?user_idx=" + Player().user_idx + "&user_nick=Hero"), 5f, "the customer centre");
            Play.Tap("UINoticePanel/closeButton");
            Play.Tap("popupCloseBtn");

            Play.Restart(prefs);
            Play.LoginToLobby();
            OpenOptions();
            Assert.Contains("bgSoundScrollBar [bar 0.30]", EngineHost.Screen());
            Assert.False(Play.Shows("pushNotification/Checker"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The goods bar: user_charge_coin's goods fill it; back in the app after a switch away, the mandu refill timer runs
    // from the record's charge time (one mandu per 360 s).
    [Fact]
    public void GoodsBarShowsTheRecordAndTheManduTimer()
    {
        string prefs = Start();
        try
        {
            Play.ToNickName();
            Play.Type("nickNameInput", "Hero");
            Play.Tap("nickNameOkButton");
            Play.Until(() => Play.Server.Record.players.Count == 1, 5f, "the new account");
            GameServer.Player p = Player();
            p.money = 12345;
            p.cash = 5;
            p.up_stone = 7;
            p.coin = 3;
            p.coin_charge_time = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 100;
            Play.ToLobby();
            Play.Until(() => EngineHost.Screen().Contains("money [label \"12,345\"]"), 5f, "the goods");
            string screen = EngineHost.Screen();
            foreach (string label in new[] { "cash [label \"5\"]", "upStone [label \"7\"]", "mandoo [label \"3\"]" })
                Assert.Contains(label, screen);

            EngineHost.Pause(true);
            EngineHost.Pause(false);
            Play.Until(() => EngineHost.Screen().Contains("mandooTimer [label \"4:"), 3f, "the mandu timer");
            string before = Play.Label("mandooTimer");
            EngineHost.Run(2f);
            Assert.NotEqual(before, Play.Label("mandooTimer"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    static void OpenOptions()
    {
        Play.Tap("optionButton");
        Play.Until(() => Play.Shows("UIOptionPanel") && EngineHost.FindActive("UIOptionPanel").GetComponent<UIPanel>().alpha == 1f, 5f, "the options");
    }

    static string Start()
    {
        string prefs = Play.Start();
        CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
        return prefs;
    }

    static GameServer.Player Player()
    {
        return Play.Server.Record.players.Single();
    }

    // The shop shows once its switch file is read (panel alpha 1) with the hero in use selected.
    static void OpenCharacterShop()
    {
        Play.Tap("characterButton");
        Play.Until(() => Play.Shows("UIBuyCharacterPanel") && EngineHost.FindActive("UIBuyCharacterPanel").GetComponent<UIPanel>().alpha == 1f, 5f, "the shop");
    }
}

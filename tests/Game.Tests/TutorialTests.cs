using System.Linq;
using LANVAREX;
using UnityEngine;
using Xunit;

// Issue 18: the lobby tutorial (UITutorialPanel's finger guide over Table_Tutorial), the first-start cartoon and the
// mini game during the patch download.
public class TutorialTests
{
    static string Words()
    {
        GameObject words = EngineHost.FindActive("UITutorial/chsunTalkWords");
        return words == null ? null : words.GetComponent<UILabel>().text;
    }

    // Lorrovio's lines move on with a tap on the dim background (taps count 0.5 s after a line shows).
    static void TalkUntil(string line)
    {
        Play.Until(() =>
        {
            if (Words() == line)
                return true;
            if (Play.Takes("UITutorial/tutorialBackGround"))
            {
                EngineHost.Run(0.6f);
                EngineHost.Tap("UITutorial/tutorialBackGround");
            }
            return false;
        }, 30f, line);
    }

    // The finger's step: the pointed button (a copy raised over the dim layer) is tapped once the step takes taps.
    static void TapPointed(string button)
    {
        Play.Until(() => Play.Takes(button), 10f, button);
        EngineHost.Run(0.6f);
        Play.Tap(button);
    }

    static void Join(string nick)
    {
        Play.ToNickName();
        Play.Type("nickNameInput", nick);
        Play.Tap("nickNameOkButton");
    }

    [Fact]
    public void ANewUserIsGuidedToTheFirstStageAndResumesThereOnTheNextStart()
    {
        string prefs = Play.Start();
        try
        {
            Play.NewUserToLobby("Hero");
            Play.Until(() => Words() == "Hi! I'm Lorrovio. Welcome, hero!", 5f, "Lorrovio's first line");
            TalkUntil("Tap Game Start.");
            Play.Until(() => Play.Shows("UITutorial/finger") && Play.Shows("UITutorial/gameStartButton(Clone)"), 1f, "the finger on Game Start");
            // A step with a finger moves on only with the pointed button, not with a tap beside it.
            EngineHost.Run(0.6f);
            Play.Tap("UITutorial/tutorialBackGround");
            EngineHost.Run(0.6f);
            Assert.Equal("Tap Game Start.", Words());
            TapPointed("UITutorial/gameStartButton(Clone)");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Words() == "Here you choose the stage to play.", 15f, "stage select");
            Assert.True(CustomPlayerPrefs.GetBoolData(TutorialKey.Act01_TutorialLobbyComplete));

            Scene0.Load(prefs);
            Play.Tap("gameLabel", 15f);
            Play.Tap("UINoticePanel/closeButton", 60f);
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Words() == "Here you choose the stage to play.", 30f, "stage select again");
            Assert.Equal(0, CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void TheFirstStartCartoonTurnsPageByPageIntoTheLobby()
    {
        string prefs = Play.Start();
        try
        {
            Join("Hero");
            Play.Until(() =>
            {
                foreach (string step in new[] { "UIPopUpPanel/OKButton", "UINoticePanel/closeButton" })
                    if (Play.Takes(step))
                        EngineHost.Tap(step);
                return Play.Takes("UICartoonPanel/touchScreen");
            }, 60f, "cartoon");
            Assert.True(Play.Shows("UICartoonPanel/Cartoon1"));
            Assert.Equal(0f, EngineHost.FindActive("UICartoonPanel/Cartoon2").GetComponent<UISprite>().alpha);
            Play.Tap("UICartoonPanel/touchScreen");
            Play.Until(() => EngineHost.FindActive("UICartoonPanel/Cartoon2").GetComponent<UISprite>().alpha == 1f
                && EngineHost.FindActive("UICartoonPanel/Cartoon1").GetComponent<UISprite>().alpha == 0f, 2f, "page 2");
            Assert.Equal(UIStateManager.UI_STATE.STATE_CARTOON, Play.State);
            Play.Tap("UICartoonPanel/touchScreen");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_LOBBY && Play.Shows("UILobbyPanel_New"), 15f, "lobby");
            Assert.True(CustomPlayerPrefs.GetBoolData(DataKey.DisplayedCartoons));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // A round stopped at 20 seconds is perfect (2 mandu); minigame_end sends them once the panel closes after the round.
    [Fact]
    public void AMiniGameRoundDuringThePatchAddsItsManduToTheRecord()
    {
        string prefs = Play.Start();
        try
        {
            Join("Hero");
            Play.Tap("UIPopUpPanel/OKButton", 15f);
            Play.Tap("UIMiniGamePanel/startButton");
            Play.Until(() => Play.Takes("UIMiniGamePanel/startButton"), 5f, "the timer running");
            Assert.Equal("Stop", EngineHost.FindActive("UIMiniGamePanel/startButton/startButtonLabel").GetComponent<UILabel>().text);
            EngineHost.Run(19.95f);
            Assert.Equal("??.??", EngineHost.FindActive("UIMiniGamePanel/miniGameTime").GetComponent<UILabel>().text);
            Play.Tap("UIMiniGamePanel/startButton");
            Assert.Equal("X 2", EngineHost.FindActive("UIMiniGamePanel/miniManduLifeLabel").GetComponent<UILabel>().text);
            Assert.True(Play.Shows("UIMiniGamePanel/manduSuccess_perfect"));
            Play.Until(() => !Play.Shows("UIMiniGamePanel"), 5f, "the panel closed after the round");
            Play.Until(() => Play.ServerLog.Any(l => l.Contains("minigame_end") && l.Contains("\"coin\":\"2\"") && l.Contains("RET_OK")), 5f, "minigame_end");
            Assert.Equal(8, Play.Server.Record.players.Single().coin);
            Play.ToLobby();
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The last act from its save point (acts 1 to 5 done: the chapter-0 stages, the armor and the weapon upgrade, as
    // their steps and results leave the prefs): the card gacha through market_buy_booster, unpaid while the record's
    // tutorial is 0, the card equipped, the balloons, then user_tutorial ends the tutorial.
    [Fact]
    public void TheLastActSummonsAndEquipsACardAndEndsTheTutorial()
    {
        string prefs = Play.Start();
        try
        {
            Play.NewUserToLobby("Hero");
            foreach (string key in new[] { TutorialKey.Act01_TutorialLobbyComplete, TutorialKey.Act01_TutorialGameComplete,
                TutorialKey.Act02_TutorialLobbyComplete, TutorialKey.Act02_TutorialGameComplete, TutorialKey.Act03_TutorialLobbyComplete,
                TutorialKey.Act03_TutorialGameComplete, TutorialKey.Act04_TutorialLobbyArmorCreateComplete, TutorialKey.Act04_TutorialLobbyArmorEquipComplete,
                TutorialKey.Act04_TutorialLobbyComplete, TutorialKey.Act04_TutorialGameComplete, TutorialKey.Act05_TutorialWeaponUpgradeComplete,
                TutorialKey.Act05_TutorialLobbyComplete, TutorialKey.Act05_TutorialGameComplete, TutorialKey.tutorialArmor })
                CustomPlayerPrefs.SetBool(key, true);
            CustomPlayerPrefs.SetStringData(TutorialKey.tutorialMoney, "1000");
            CustomPlayerPrefs.SetStringData(TutorialKey.tutorialJewel, "5");
            CustomPlayerPrefs.SetStringData(TutorialKey.tutorialUpstone, "1");
            Scene0.Load(prefs);
            Play.Tap("gameLabel", 15f);
            Play.Tap("UINoticePanel/closeButton", 60f);
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_LOBBY && Words() == "You are getting stronger! Now let's get a skill card.", 30f, "act 6");
            TalkUntil("Tap Summon.");
            TapPointed("UITutorial/gachaButton(Clone)");
            Play.Until(() => Words() == "Summon a special card with your jewels.", 10f, "the special card");
            TapPointed("UITutorial/button04Parent/buttonCardSpecial");
            Play.Until(() => Words() == "Tap OK.", 10f, "the summon popup");
            TapPointed("UITutorial/OKButton(Clone)");
            Play.Tap("UICardPickResultPanel/BlurTexture");
            Play.Until(() => Words() == "You got a card! Tap Close.", 10f, "the card");
            TapPointed("UITutorial/closeButton(Clone)");
            Play.Until(() => Words() == "Now close the summon screen.", 10f, "the summon screen");
            TapPointed("UITutorial/buttonClose(Clone)");
            Play.Until(() => Words() == "Let's equip the card you got.", 10f, "the card to equip");
            TalkUntil("Tap Bag.");
            TapPointed("UITutorial/inventoryButton(Clone)");
            Play.Until(() => Words() == "Tap the card.", 10f, "the card in the bag");
            TapPointed("UITutorial/1");
            Play.Until(() => Words() == "Tap Equip.", 10f, "the card's equip button");
            TapPointed("UITutorial/equipButton(Clone)");
            Play.Until(() => Words() == "Well done! The card is equipped.", 10f, "the card equipped");
            TalkUntil("One last thing...");
            TapPointed("UITutorial/tutorialBackGround");
            Play.Until(() => Play.Shows("UITutorial/balloon1"), 5f, "balloon 1");
            TapPointed("UITutorial/tutorialNoTouchGround");
            Play.Until(() => Play.Shows("UITutorial/balloon2"), 5f, "balloon 2");
            TapPointed("UITutorial/tutorialNoTouchGround");
            Play.Until(() => !Play.Shows("UITutorial/balloon2") && !Play.Shows("UITutorial/tutorialNoTouchGround"), 5f, "the balloons closed");
            Assert.True(CustomPlayerPrefs.GetBoolData(TutorialKey.Act06_TutorialLobbyComplete));
            TapPointed("UITutorial/tutorialBackGround");
            Play.Until(() => !Play.Shows("UITutorial"), 10f, "the tutorial's end");
            GameServer.Player player = Play.Server.Record.players.Single();
            Assert.Equal(1, player.tutorial);
            Assert.Contains(Play.ServerLog, l => l.Contains("market_buy_booster") && l.Contains("booster_04") && l.Contains("RET_OK"));
            Assert.Equal(0, player.cash);
            Assert.Single(player.user_inven_list, i => i["inven_type"] == "12");
            Assert.Contains(Play.ServerLog, l => l.Contains("user_tutorial") && l.Contains("RET_OK"));
            Assert.Equal(1, CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear));
            Assert.True(CustomPlayerPrefs.GetBoolData(TutorialKey.Act06_NoticeComplete));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

using System.Linq;
using LANVAREX;
using UnityEngine;
using Xunit;

// The tutorial (chapter-0 stages with UITutorialInGamePanel's tip cards, UITutorialPanel's finger guide over
// Table_Tutorial), the first-start cartoon and the mini game during the patch download; the promotion.
public class TutorialTests
{
    static string Words()
    {
        return Play.Label("UITutorial/chsunTalkWords");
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

    // The finger's step, then the next line.
    static void Point(string button, string next)
    {
        TapPointed(button);
        Play.Until(() => Words() == next, 10f, next);
    }

    static void GameStart()
    {
        TalkUntil("Tap Game Start.");
        TapPointed("UITutorial/gameStartButton(Clone)");
    }

    static void Back(string next)
    {
        TalkUntil("Tap Back.");
        Point("UITutorial/revertButton(Clone)", next);
    }

    // A chapter-0 stage from stage select: Start under the finger, Lorrovio's lines, the tip cards closed one by one,
    // the run to the flag beating the stage's bandits (Stage0_N_MonsterInfo), then Main under the finger back to the lobby.
    static void TutorialStage(int bandits, string startLine, string lastLine, params string[] cards)
    {
        TutorialRun(startLine, lastLine, cards);
        ToResultAndLobby(bandits);
    }

    static void TutorialRun(string startLine, string lastLine, params string[] cards)
    {
        TalkUntil(startLine);
        TapPointed("UITutorial/stageSelectStartButton");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME && Words() != null, 30f, "the stage");
        TalkUntil(lastLine);
        EngineHost.Run(0.6f);
        Play.Tap("UITutorial/tutorialBackGround");
        foreach (string card in cards)
            Play.Tap("UITutorialInGamePanel/" + card + "/CloseButton");
    }

    // Each bandit beaten scores 100 (Table_NPCStat).
    static void ToResultAndLobby(int bandits)
    {
        Play.Fight(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 60f, "result");
        Assert.Equal(bandits * 100, UnitySingleton<InGamePlayManager>.instance.Score);
        TapPointed("UITutorial/resultMainMoveButton(Clone)");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_LOBBY && Words() != null, 30f, "lobby");
    }

    // Stage 0-1 (Stage0_1_FieldInfo, Stage0_1_MonsterInfo): a jump as the pit (14 to 15.5 in the field) is just ahead, an attack as the
    // bandit after it comes near.
    static void OverThePitAndTheBandit()
    {
        Transform player = JumpThePit();
        Play.Until(() => EngineHost.FindActive("Bandit") != null && EngineHost.FindActive("Bandit").transform.position.x - player.position.x < 2.5f, 20f, "the bandit near");
        Play.Hold("attackButton");
    }

    static Transform JumpThePit()
    {
        Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
        Transform ground = EngineHost.FindActive("Stage0_1_FieldInfo/Ground").transform;
        Play.Until(() => ground.position.x + 9.5f - player.position.x < 0.6f, 20f, "the pit ahead");
        Play.Hold("jumpButton");
        return player;
    }

    // Stage 0-3 (Stage0_3_BarricadeInfo2): a jump as the trap on the way (at 8 in the field) is just ahead; a hit would fail the stage.
    static void JumpTheTrap()
    {
        Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
        Play.Until(() => Play.Shows("BARRICADEGroup/Trap") && EngineHost.FindActive("BARRICADEGroup/Trap").transform.position.x - player.position.x < 1.2f, 20f, "the trap ahead");
        Play.Hold("jumpButton");
    }

    // The fall takes all the health, the bandit's hit only its damage (Table_NPCStat).
    static void Failed(bool fell)
    {
        Play.Until(() => Play.Shows("UITutorialInGamePanel/failRoot/failXMarkSprite"), 30f, "the fail");
        Assert.Equal(fell, UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth == 0);
        Assert.False(Play.Shows("UIPopUpPanel"));
        Play.Tap("UITutorialInGamePanel/tutorial1_1/CloseButton", 10f);
        Assert.True(EngineHost.FindActive("PCGroup/Joun").transform.position.x < 1f);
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
            Assert.Equal("Stop", Play.Label("UIMiniGamePanel/startButton/startButtonLabel"));
            EngineHost.Run(19.95f);
            Assert.Equal("??.??", Play.Label("UIMiniGamePanel/miniGameTime"));
            Play.Tap("UIMiniGamePanel/startButton");
            Assert.Equal("X 2", Play.Label("UIMiniGamePanel/miniManduLifeLabel"));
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

    // Stage 0-1 failed twice: a fall into the pit, then the bandit's hit after it, each show the tutorial's fail (no continue offer);
    // the stage is reset (player back at the start, the bandit back), its tip card shows again, and the next try clears it.
    [Fact]
    public void AFailedTutorialStageIsResetAndTriedAgain()
    {
        string prefs = Play.Start();
        try
        {
            Play.NewUserToLobby("Hero");
            GameStart();
            TutorialRun("Tap Start to begin the first stage.", "Read these tips first.", "tutorial1_1");
            Failed(true);
            JumpThePit();
            Failed(false);
            OverThePitAndTheBandit();
            ToResultAndLobby(1);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // A new user from the start through the whole tutorial: three chapter-0 stages, the armor made and worn and the weapon
    // upgraded (all local: no server key), two more stages, then the card gacha through market_buy_booster (unpaid while
    // the record's tutorial is 0), the card equipped, the balloons, and user_tutorial ends it.
    [Fact]
    public void ANewUserGoesThroughTheWholeTutorialToItsEnd()
    {
        string prefs = Play.Start();
        try
        {
            Play.NewUserToLobby("Hero");
            GameStart();
            TutorialRun("Tap Start to begin the first stage.", "Read these tips first.", "tutorial1_1");
            OverThePitAndTheBandit();
            ToResultAndLobby(1);
            GameStart();
            // A line with the digit 0 in it is shown like any other (only the text "0" marks a step with no line).
            TutorialStage(2, "Tap Start.", "Here are the tips for stage 0-2.", "tutorial2_1", "tutorial2_2");
            GameStart();
            TutorialRun("Tap Start.", "Here are the tips.", "tutorial3_1", "tutorial3_2", "tutorial3_3");
            JumpTheTrap();
            ToResultAndLobby(2);
            TalkUntil("Tap Smithy.");
            Point("UITutorial/smityButton(Clone)", "Tap the Armor tab.");
            Point("UITutorial/createEquipmentArmor(Clone)", "Tap Create.");
            Point("UITutorial/createItemButton(Clone)", "Tap OK.");
            Point("UITutorial/OKButton(Clone)", "Your armor is ready! Tap OK.");
            Point("UITutorial/okButton(Clone)", "Made with your own materials!");
            Back("Armor is kept in the bag.");
            TalkUntil("Tap Bag.");
            Point("UITutorial/inventoryButton(Clone)", "Tap the armor.");
            Point("UITutorial/1", "Tap Equip.");
            Point("UITutorial/equipButton", "The armor is on!");
            Back("Let's test your new armor.");
            GameStart();
            TutorialStage(1, "Tap Start.", "Here are the tips.", "tutorial4_1");
            TalkUntil("Tap Bag.");
            Point("UITutorial/inventoryButton(Clone)", "Tap your weapon.");
            Point("UITutorial/0", "Tap Upgrade.");
            Point("UITutorial/upGradeButton", "Tap OK.");
            TapPointed("UITutorial/okButton(Clone)");
            // The result closes with a tap once it has played (4 s after the gauge fills).
            Play.Until(() => { EngineHost.Tap("UIInventoryUpGradePanel/BlurTexture(Clone)"); return Words() == "Your weapon is stronger!"; }, 15f, "the upgrade");
            Back("Let's try your new weapon.");
            GameStart();
            TutorialStage(2, "Tap Start.", "Here are the tips.", "tutorial5_1", "tutorial5_2");
            Play.Until(() => Words() == "You are getting stronger! Now let's get a skill card.", 5f, "act 6");
            Assert.DoesNotContain(Play.ServerLog, l => l.Contains("armor_create") || l.Contains("_levelup") || l.Contains("stage_start"));
            TalkUntil("Tap Summon.");
            Point("UITutorial/gachaButton(Clone)", "Summon a special card with your jewels.");
            Point("UITutorial/button04Parent/buttonCardSpecial", "Tap OK.");
            TapPointed("UITutorial/OKButton(Clone)");
            Play.Tap("UICardPickResultPanel/BlurTexture");
            Play.Until(() => Words() == "You got a card! Tap Close.", 10f, "the card");
            Point("UITutorial/closeButton(Clone)", "Now close the summon screen.");
            Point("UITutorial/buttonClose(Clone)", "Let's equip the card you got.");
            TalkUntil("Tap Bag.");
            Point("UITutorial/inventoryButton(Clone)", "Tap the card.");
            Point("UITutorial/1", "Tap Equip.");
            Point("UITutorial/equipButton(Clone)", "Well done! The card is equipped.");
            TalkUntil("One last thing...");
            TapPointed("UITutorial/tutorialBackGround");
            Play.Until(() => Play.Shows("UITutorial/balloon1"), 5f, "balloon 1");
            TapPointed("UITutorial/tutorialNoTouchGround");
            Play.Until(() => Play.Shows("UITutorial/balloon2"), 5f, "balloon 2");
            TapPointed("UITutorial/tutorialNoTouchGround");
            Play.Until(() => !Play.Shows("UITutorial/tutorialNoTouchGround"), 5f, "the balloons closed");
            TapPointed("UITutorial/tutorialBackGround");
            Play.Until(() => !Play.Shows("UITutorial"), 10f, "the tutorial's end");
            GameServer.Player player = Play.Server.Record.players.Single();
            Assert.Equal(1, player.tutorial);
            Assert.Contains(Play.ServerLog, l => l.Contains("market_buy_booster") && l.Contains("booster_04") && l.Contains("RET_OK"));
            Assert.Single(player.user_inven_list, i => i["inven_type"] == "12");
            Assert.Contains(Play.ServerLog, l => l.Contains("user_tutorial") && l.Contains("RET_OK"));
            Assert.Equal(1, CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear));
            Assert.False(Play.Shows("UIVPrecaPromotionPanel"));
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The promotion user_login hands out opens as the tutorial ends. The device was left at the tutorial's last
    // line (act 6's steps done), so the next start resumes there and ends it; the serial goes to the clipboard and the
    // page to the browser.
    [Fact]
    public void ThePromotionOpensAtTheTutorialsEnd()
    {
        string prefs = Play.Start();
        try
        {
            Play.Server.Record.vpreca = new System.Collections.Generic.Dictionary<string, string> { { "serial", "VP-1234" }, { "url", Play.Server.Url + "vpreca.html" } };
            Play.NewUserToLobby("Hero");
            foreach (string key in new[] { TutorialKey.Act01_TutorialLobbyComplete, TutorialKey.Act02_TutorialLobbyComplete, TutorialKey.Act03_TutorialLobbyComplete,
                TutorialKey.Act04_TutorialLobbyComplete, TutorialKey.Act05_TutorialLobbyComplete, TutorialKey.Act05_TutorialWeaponUpgradeComplete, TutorialKey.Act05_TutorialGameComplete,
                TutorialKey.Act06_TutorialCardGachaComplete, TutorialKey.Act06_TutorialCardEquipComplete, TutorialKey.Act06_TutorialLobbyComplete })
                CustomPlayerPrefs.SetBool(key, true);
            Play.Restart(prefs);
            Play.LoginToLobby();
            Play.Until(() => Play.Shows("UIVPrecaPromotionPanel"), 30f, "the promotion");
            Assert.Contains(Play.ServerLog, l => l.Contains("user_tutorial") && l.Contains("RET_OK"));
            Assert.Equal("VP-1234", Play.Label("UIVPrecaPromotionPanel/vPrecaSerial"));
            Play.Tap("UIVPrecaPromotionPanel/vPrecaCopyButton");
            Assert.Equal("VP-1234", SangokushirushAndroid.instance.ClipboardText);
            Assert.True(Play.Shows("UIVPrecaPromotionPanel/vPrecaCopyCompleteLabel"));
            Play.Tap("UIVPrecaPromotionPanel/vPrecaWebViewButton");
            Assert.Equal(Play.Server.Url + "vpreca.html", EngineHost.OpenedURL);
            Play.Tap("UIVPrecaPromotionPanel/vPrecaCloseEvent");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => !Play.Shows("UIVPrecaPromotionPanel"), 5f, "the promotion closed");
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

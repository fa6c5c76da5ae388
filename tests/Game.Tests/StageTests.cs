using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Stage select and the start of a normal stage. A normal stage needs a player past the tutorial; the way
// the title offers is a returning Facebook account (user_chk "1" for its oauth id marks every tutorial passed), so the
// player signs up with Facebook, then starts on a new device and signs in again.
public class StageTests
{
    // Signs up with Facebook (a new account), lets setup change the server record, then signs in again from a fresh
    // device and taps Game start in the lobby until stage select shows.
    internal static GameServer.Player ReturningUserToStageSelect(ref string prefs, Action<GameServer.Player> setup)
    {
        FacebookTitle();
        Play.Until(() => Play.Shows("nickNameInput"), 15f, "nickname panel");
        Play.Type("nickNameInput", "Hero");
        Play.Tap("nickNameOkButton");
        Play.ToLobby();
        GameServer.Player player = Play.Server.Record.players.Single();
        setup(player);
        Scene0.End(prefs);
        prefs = Scene0.Start();
        FacebookTitle();
        Play.ToLobby();
        LobbyToStageSelect();
        return player;
    }

    // In the lobby: taps Game start until stage select shows.
    internal static void LobbyToStageSelect()
    {
        float next = 0;
        Play.Until(() =>
        {
            if (Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Play.Shows("UIStageSelectDisplayPanel"))
                return true;
            if (Time.time > next && Play.Takes("gameStartButton"))
            {
                EngineHost.Tap("gameStartButton");
                next = Time.time + 0.5f;
            }
            return false;
        }, 15f, "stage select");
    }

    static void FacebookTitle()
    {
        Play.Tap("gameLabel", 15f);
        Play.Tap("technoOkButton");
        Play.Tap("faceBookLogin");
        // The first tap starts the Facebook SDK; the button comes back for the sign-in after the 3 s tap guard.
        EngineHost.RunUntil(() => !Play.Takes("faceBookLogin") || Play.Shows("nickNameInput"), 1f);
        if (Play.Takes("faceBookLogin"))
        {
            EngineHost.Run(3.1f);
            Play.Tap("faceBookLogin");
        }
    }

    [Fact]
    public void StageSelectShowsChaptersAndStarsAndRefusesALockedStage()
    {
        string prefs = Play.Start();
        try
        {
            ReturningUserToStageSelect(ref prefs, p => p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", "18000001", "star", "2")));

            // Stage 1-1 (from the record's stage_list, star "2") is open and selected, with its star; 1-2 is locked.
            Assert.Contains("[tap toggle on]", Play.Line("1 - 1"));
            Assert.NotNull(EngineHost.FindActive("StageBar1/StageButton/1 - 1/Stars/Star2"));
            Assert.Null(EngineHost.FindActive("StageBar1/StageButton/1 - 1/Lock"));
            Assert.NotNull(EngineHost.FindActive("StageBar1/StageButton/1 - 2/Lock"));
            Assert.Contains("\"Chapter 1 1-1\"", Play.Line("stageNameLabel"));

            // A tap on a locked stage shows the locked-stage popup for a second and selects nothing.
            Play.Tap("StageBar1/StageButton/1 - 2/Lock");
            Assert.True(Play.Shows("UIMiniPopUpPanel"));
            Assert.Equal(1, UnitySingleton<DataManager>.instance.Stage);
            Play.Until(() => !Play.Shows("UIMiniPopUpPanel"), 2f, "popup hides");

            // The right arrow scrolls to chapter 2, whose first stage is locked: Start is refused with the same popup.
            Play.Tap("rightButton");
            Play.Until(() => UnitySingleton<DataManager>.instance.Chapter == 2, 3f, "chapter 2");
            Assert.Contains("\"Chapter 2 2-1\"", Play.Line("stageNameLabel"));
            Play.Tap("stageSelectStartButton");
            Assert.True(Play.Shows("UIMiniPopUpPanel"));
            Assert.False(Play.Shows("UIStageSelectBoosterPanel"));
            Assert.False(Play.Logged("stage_start"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void StartSendsTheChosenBoostersAndLeavesForTheMapName()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ReturningUserToStageSelect(ref prefs, p => { p.money = 5000; p.coin = 0; });

            // Start on the selected stage 1-1 opens the boosters (with their Table_Market prices) and the friend ranking.
            Play.Tap("stageSelectStartButton");
            Assert.Contains("\"Attack x2\"", Play.Line("StageItem002/ItemName") ?? EngineHost.Screen());
            Play.Until(() => Play.Logged("stage_friend_ranking", "\"stage_idx\":\"18000001\""), 5f, "friend ranking");
            Play.Tap("StageItem001");
            Assert.NotNull(EngineHost.FindActive("StageItem001/Selector"));

            // No mandu: the server refuses and the game offers the mandu shop.
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.Shows("UIPopUpPanel"), 5f, "no-mandu popup");
            Assert.True(Play.Logged("stage_start", "RET_FAIL E_COIN_LACK"));
            Assert.Contains("\"Not enough mandu\"", Play.Line("TitleLabel"));
            Play.Tap("UIPopUpPanel/CancelButton");

            // With mandu again the start goes through: one mandu and the booster's gold are spent, the state moves on.
            player.coin = 6;
            EngineHost.Run(3.1f);
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAPNAME, 5f, "map name");
            Assert.True(Play.Logged("stage_start", "\"indexs\":{\"index1\":\"StageItem001\"}", "RET_OK"));
            Assert.Equal(5, player.coin);
            Assert.Equal(4000, player.money);
            Assert.Contains(LANVAREX.ThumBoosterType.StageItem001, UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList);

            // The map-name screen builds the run (map, player and weapon, the managers) and the game begins; the horse start rides
            // over the pit of 1-1 (on its HorseEventRoot's road) to the field's end, where the boss fields come.
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
            Play.Until(() => Play.Shows("MapGroup/BossField_1"), 15f, "the field's end on the horse");
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The run of stage 1-1, from the start to the result.
public class RunTests
{
    // A returning player with mandu (and setup's changes to the record) starts stage 1-1 with no booster and waits for the main game.
    internal static GameServer.Player ToMainGame(ref string prefs, Action<GameServer.Player> setup = null)
    {
        GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => { p.coin = 5; setup?.Invoke(p); });
        Play.Tap("stageSelectStartButton");
        Play.Tap("stageSelectStartButton");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
        return player;
    }

    // From the main game of 1-1: over the pit to the flag, the result's chain (score, money, exp bar, stars, rewards) up to its buttons.
    static void ClearToButtons()
    {
        JumpThePit();
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 60f, "result");
        Play.Until(() => Play.Takes("resultMainMoveButton") && Play.Takes("resultReplayButton") && Play.Takes("resultNextStageButton"), 20f, "result buttons");
    }

    // The ground of 1-1 has a pit from 14 to 15.5 in the field: jumps (press and release of the jump button) when its edge is just ahead.
    internal static void JumpThePit()
    {
        Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
        Transform ground = EngineHost.FindActive("Stage1_1_FieldInfo/Ground").transform;
        Play.Until(() => ground.position.x + 9.5f - player.position.x < 0.6f, 20f, "the pit ahead");
        Play.Hold("jumpButton", 0.1f);
    }

    // Running to the field's end, the player cuts the enemy flag, the result is sent (stage_end) and recorded; the result shows the
    // score, money, the exp bar's level-up, the stars and the rewards that stage_end put in the bag, and Main goes back to the lobby,
    // which shows the money and exp stage_end added.
    [Fact]
    public void AClearedStageIsRecordedAndShowsTheResult()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToMainGame(ref prefs, p => { p.money = 50; p.user_char_list[0]["exp"] = "98"; });
            ClearToButtons();
            Assert.Contains(player.stage_list, e => e["stage_idx"] == "18000001");
            Assert.Contains(Play.ServerLog, l => l.Contains("stage_end") && l.Contains("\"flag\":\"1\"") && l.Contains("RET_OK"));
            Assert.Equal(60, player.money); // the gold on the way (Table_Item Gold)
            Assert.Equal("103", player.user_char_list[0]["exp"]); // the bandit's exp (Table_NPCStat)
            Assert.Equal("100", Play.Label("data/keyScore/value"));
            Assert.Equal("10", Play.Label("data/keyMoney/value"));
            Assert.Equal("Lv. 2", Play.Label("data/exp/expLevel")); // Table_PCStat: level 2 from 100 exp
            Assert.True(Play.Shows("data/star3/Star"));
            // The clear reward (ClearReward: 10 stones) and the won Reward1 (gold ore, 30%), as many shown as put in the bag.
            Assert.Contains(player.user_inven_list, i => i["item_id"] == "5000001" && i["amount"] == "10");
            Assert.Equal(player.user_inven_list.Count(i => i["inven_type"] == "13"), EngineHost.FindActive("rewards/itemGrid").transform.childCount);
            Assert.Equal("Stone", Play.Label("itemGrid/Result_RewardItem/name"));
            Play.Tap("resultMainMoveButton");
            Play.ToLobby(30f);
            Play.Until(() => Play.Label("UIGoodsPanel/money") == "60", 5f, "lobby money");
            Assert.Equal("Lv. 2", Play.Label("nickNameLevel"));
            Assert.Equal(3f / 200f, EngineHost.FindActive("nickNameExpBar").GetComponent<UISlider>().value, 3);
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Replay opens the stage select on the same stage with its boosters, and Start plays it again; Next opens it on the next stage, and Start plays
    // that; 1-2 cleared, Next goes on to 1-3 (Table_NormalStage's row and its map data) and Start plays it.
    [Fact]
    public void ReplayPlaysTheStageAgainAndNextPlaysTheNextStages()
    {
        string prefs = Play.Start();
        try
        {
            ToMainGame(ref prefs);
            ClearToButtons();
            Play.Tap("resultReplayButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Play.Shows("UIStageSelectBoosterPanel"), 20f, "boosters");
            Assert.Contains("toggle on", Play.Line("1 - 1"));
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game again");
            Assert.Equal(2, Play.ServerLog.Count(l => l.Contains("stage_start") && l.Contains("18000001") && l.Contains("RET_OK")));
            Assert.False(Play.Shows("UIStageSelectPanel")); // the stage select's panels are gone in the run
            ClearToButtons();
            Play.Tap("resultNextStageButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Play.Shows("UIStageSelectBoosterPanel"), 20f, "boosters");
            Assert.Contains("toggle on", Play.Line("1 - 2"));
            Assert.DoesNotContain("toggle on", Play.Line("1 - 1"));
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME && Play.Takes("attackButton"), 20f, "the next stage's run");
            Assert.Contains(Play.ServerLog, l => l.Contains("stage_start") && l.Contains("18000002") && l.Contains("RET_OK"));
            ClearToButtons();
            Play.Tap("resultNextStageButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_STAGESELECT && Play.Shows("UIStageSelectBoosterPanel"), 20f, "boosters");
            Assert.Contains("toggle on", Play.Line("1 - 3"));
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME && Play.Takes("attackButton"), 20f, "the run of 1-3");
            Assert.True(Play.Logged("stage_start", "18000003", "RET_OK"));
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // In the run of 1-3 (1-2 cleared, setup's changes to the record): over the pit, an attack as the barrel comes near breaks it.
    internal static void BreakTheBarrelOf1_3(ref string prefs, Action<GameServer.Player> setup = null, string booster = null)
    {
        StageTests.ReturningUserToStageSelect(ref prefs, p => { p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", "18000002", "star", "3")); setup?.Invoke(p); });
        BossTests.StartStage(1, 3, booster);
        JumpThePit();
        Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
        Play.Until(() => Play.Shows("BARRICADEGroup/BarricadeBarrel") && EngineHost.FindActive("BarricadeBarrel").transform.position.x - player.position.x < 1.5f, 20f, "the barrel near");
        Play.Hold("attackButton");
        Play.Until(() => !Play.Shows("BARRICADEGroup/BarricadeBarrel"), 1f, "the barrel broken");
    }

    // From stage 1-3 on a barrel stands on the way (BarricadeManager places it from the stage's BarricadeInfo2 layout); it would push the
    // player back off the screen, and an attack as it comes near breaks it. With the quests before it done, the current quest is the
    // barrel quest (Table_Quest 24000010, QuestManager.QuestKey), and the break counts on the run's quest display.
    [Fact]
    public void ABarrelOnTheWayOfStage1_3IsBrokenByAnAttack()
    {
        string prefs = Play.Start();
        try
        {
            BreakTheBarrelOf1_3(ref prefs, p => p.quests.user_end_quest.AddRange(Enumerable.Range(24000001, 5).Select(id => GameServer.Server.Strings("user_idx", p.user_idx, "quest_id", id.ToString()))));
            Assert.Equal("Break barrels", Play.Label("questTextInfo"));
            Assert.Equal("1", Play.Label("questAchieveCurrent"));
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // With no jump the player falls into the pit, dies and is offered a continue; giving it up ends the run as failed (stage_end flag 2).
    [Fact]
    public void AFallEndsInTheContinueOfferAndGivingUpFails()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToMainGame(ref prefs);
            Play.Until(() => Play.Shows("UIPopUpPanel/CancelButton"), 30f, "continue offer");
            Play.Tap("UIPopUpPanel/CancelButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 20f, "result");
            Play.Until(() => Play.ServerLog.Exists(l => l.Contains("stage_end") && l.Contains("RET_OK")), 10f, "stage_end");
            Assert.Contains(Play.ServerLog, l => l.Contains("stage_end") && l.Contains("\"flag\":\"2\""));
            Assert.DoesNotContain(player.stage_list, e => e["stage_idx"] == "18000001");
            Play.MainToLobby();
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // A player with a jewel falls, takes the continue (confirmed twice; stage_resurrection takes the jewel), comes back and clears.
    [Fact]
    public void AContinueForAJewelBringsThePlayerBack()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToMainGame(ref prefs, p => p.cash = 1);
            Play.Until(() => Play.Shows("UIPopUpPanel/OKButton"), 30f, "continue offer");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.ServerLog.Exists(l => l.Contains("stage_resurrection") && l.Contains("RET_OK")), 10f, "stage_resurrection");
            Assert.Equal(0, player.cash);
            // The player comes back under the game's one pause menu, with Replay alone, and play goes on through it.
            Play.Until(() => Play.Takes("UIMainGamePausePanel/rePlayButton"), 10f, "replay");
            Assert.False(Play.Shows("exitButton"));
            Play.Tap("UIMainGamePausePanel/rePlayButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 60f, "result");
            Play.Until(() => player.stage_list.Exists(e => e["stage_idx"] == "18000001"), 10f, "stage_end recorded");
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The ad continue: the offer's ad button, its confirm, the ad (the stand-in plays it to its end), free_stage_resurrection starts its
    // cooldown, the player comes back and clears.
    [Fact]
    public void AnAdContinueBringsThePlayerBack()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToMainGame(ref prefs);
            Play.Tap("UIPopUpPanel/AdvertisingButton", 30f);
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.ServerLog.Exists(l => l.Contains("free_stage_resurrection") && l.Contains("RET_OK")), 10f, "free_stage_resurrection");
            Assert.True(player.free_until["2"] > 0);
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 60f, "result");
            Play.Until(() => player.stage_list.Exists(e => e["stage_idx"] == "18000001"), 10f, "stage_end recorded");
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The bandit after the pit (Stage1_1_MonsterInfo) runs in; an attack (press and release) as it comes near kills it before it touches the player, and its score (Table_NPCStat) counts.
    [Fact]
    public void AnAttackKillsTheMonster()
    {
        string prefs = Play.Start();
        try
        {
            ToMainGame(ref prefs);
            JumpThePit();
            Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
            Play.Until(() => EngineHost.FindActive("Bandit") != null, 20f, "the bandit");
            NPCBehavior bandit = EngineHost.FindActive("Bandit").GetComponent<NPCBehavior>();
            Play.Until(() => bandit.transform.position.x - player.position.x < 2.5f, 20f, "the bandit near");
            int score = UnitySingleton<InGamePlayManager>.instance.Score;
            int health = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth;
            Play.Hold("attackButton");
            Play.Until(() => bandit.DieConfirm(), 1f, "the bandit dead");
            Assert.Equal(score + 100, UnitySingleton<InGamePlayManager>.instance.Score);
            Assert.Equal(health, UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth); // killed before it touched him
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The Attack x2 booster (StageItem002) doubles the attack from the map name on; a second doubling meanwhile (a rush bonus
    // calls ItemManager.AttackX2 too) restarts its time and keeps the attack doubled.
    [Fact]
    public void ASecondAttackX2KeepsTheAttackDoubled()
    {
        string prefs = Play.Start();
        try
        {
            StageTests.ReturningUserToStageSelect(ref prefs, p => { p.coin = 5; p.money = 5000; });
            BossTests.StartStage(1, 1, "StageItem002");
            Play.Until(() => UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2, 10f, "attack x2");
            UnitySingleton<ItemManager>.instance.AttackX2(false, 5f);
            Assert.True(UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2);
            Assert.NotNull(EngineHost.FindActive("PCGroup/Joun/Red_Aura"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Pause stops the world (time scale 0); Replay counts down and play goes on; Exit leaves for the lobby with nothing sent.
    [Fact]
    public void PauseResumesAfterTheCountdownAndExitGoesToTheLobby()
    {
        string prefs = Play.Start();
        try
        {
            ToMainGame(ref prefs);
            Play.Until(() => UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun, 10f, "run");
            Transform field = EngineHost.FindActive("Stage1_1_FieldInfo").transform;
            Play.Tap("pauseButton");
            Assert.Equal(0f, Time.timeScale);
            float x = field.position.x;
            EngineHost.Run(1f);
            Assert.Equal(x, field.position.x);
            Play.Tap("rePlayButton");
            Assert.True(Play.Shows("countLabel"));
            Play.Until(() => Time.timeScale == 1f, 5f, "countdown over");
            Assert.False(Play.Shows("countLabel"));
            EngineHost.Run(0.5f);
            Assert.True(field.position.x < x);
            JumpThePit();
            EngineHost.Run(1f);
            Play.Tap("pauseButton");
            Play.Tap("exitButton");
            Play.ToLobby(30f);
            Assert.DoesNotContain(Play.ServerLog, l => l.Contains("stage_end"));
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

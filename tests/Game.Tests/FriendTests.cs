using System;
using System.IO;
using UnityEngine;
using Xunit;

// Friends, the social reward and the Halloween event, through taps as players past the tutorial make them.
public class FriendTests
{
    // A second device making its own account, the first device's account kept in the server's record.
    static string SecondUser(string nick)
    {
        string prefs = Scene0.Start();
        CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
        Play.NewUserToLobby(nick);
        return prefs;
    }

    static void Befriend(GameServer.Player a, GameServer.Player b)
    {
        a.social.friends.Add(b.user_idx);
        b.social.friends.Add(a.user_idx);
    }

    // Ben finds Ann by her user ID and asks; Ann, back on her device, sees the request's new mark and accepts it on the
    // Requests tab; each lists the other.
    [Fact]
    public void TwoAccountsBefriendBySearchSendAndAccept()
    {
        string ann = Play.Start(), ben = null;
        try
        {
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann");
            ben = SecondUser("Ben");

            Play.Tap("friendButton");
            Play.Tap("friendAdd");
            Play.Type("friendIDInput", Play.Player("Ann").user_idx);
            Play.Tap("friendIDSearchButton");
            Play.Says("Ann");
            Play.Tap("LobbyFriend_Item/rightFriendButton");
            Play.Says("Friend request sent.");
            Assert.Contains(Play.Player("Ben").user_idx, Play.Player("Ann").social.requests);
            Play.Restart(ann);
            Play.LoginToLobby();
            Play.Until(() => Play.Shows("friendButton/New"), 5f, "the new mark of the request");
            Play.Tap("friendButton");
            Assert.True(Play.Shows("friendAccept/friendPanelNewMark"));
            Play.Tap("friendAccept");
            Play.Says("Ben");
            Play.Tap("LobbyFriend_Item/leftFriendButton");
            Play.Says("You are now friends.");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("friendList");
            Play.Until(() => Play.Takes("LobbyFriend_Item/leftFriendButton"), 5f, "Ben on the friend list");
            Assert.Contains("friendNickName [label \"Ben\"]", EngineHost.Screen());
            Assert.Contains(Play.Player("Ann").user_idx, Play.Player("Ben").social.friends);
        }
        finally
        {
            if (ben != null)
                File.Delete(ben);
            Play.End(ann);
        }
    }

    // Ben gives his friend Ann a mandu: the game's popup, and the mandu waits in Ann's mailbox.
    [Fact]
    public void FriendGetsAManduGift()
    {
        string ann = Play.Start(), ben = null;
        try
        {
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann");
            ben = SecondUser("Ben");
            Befriend(Play.Player("Ann"), Play.Player("Ben"));

            Play.Tap("friendButton");
            Play.Tap("LobbyFriend_Item/leftFriendButton");
            Play.Says("You sent your friend a mandu.");
            Assert.Contains(Play.Player("Ann").quests.msg_list, m => m["subject"] == "A mandu from Ben" && m["inven_type"] == "3" && m["amount"] == "1");
        }
        finally
        {
            if (ben != null)
                File.Delete(ben);
            Play.End(ann);
        }
    }

    // A second mandu to the same friend on the same day: E_DAY_FULL, and the game's popup for it.
    [Fact]
    public void SecondGiftOfTheDayTakesTheDayFullPopup()
    {
        string ann = Play.Start(), ben = null;
        try
        {
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann");
            ben = SecondUser("Ben");
            Befriend(Play.Player("Ann"), Play.Player("Ben"));
            Play.Player("Ben").social.gifted.Add(Play.Player("Ann").user_idx);
            Play.Player("Ben").social.day = GameServer.Server.ServerTime().ToString("yyyy-MM-dd");

            Play.Tap("friendButton");
            Play.Tap("LobbyFriend_Item/leftFriendButton");
            Play.Says("You already sent this friend a mandu today.");
            Assert.Contains(Play.ServerLog, l => l.Contains("user_friend_prize") && l.Contains("RET_FAIL E_DAY_FULL"));
        }
        finally
        {
            if (ben != null)
                File.Delete(ben);
            Play.End(ann);
        }
    }

    // No ID takes the game's popup before any request; an ID no one has lists no one (the search reply is an empty list, for
    // which the game has no popup); one's own ID takes E_IDX_MATCHING and its popup.
    [Fact]
    public void SearchOfNoOneListsNoneAndOwnIdTakesItsPopup()
    {
        string prefs = Play.Start();
        try
        {
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann");
            Play.Tap("friendButton");
            Play.Tap("friendAdd");
            Play.Tap("friendIDSearchButton");
            Play.Says("Please enter a user ID.");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Type("friendIDInput", "99");
            Play.Tap("friendIDSearchButton");
            Play.Says("Results for ID 99");
            Assert.False(Play.Shows("LobbyFriend_Item"));

            Play.Type("friendIDInput", Play.Player("Ann").user_idx);
            Play.Tap("friendIDSearchButton");
            Play.Tap("LobbyFriend_Item/rightFriendButton");
            Play.Says("That is your own ID.");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // A tweet of one's user ID from the Social tab: the post, back in the game, user_sns_reward "2" and the reward popup.
    [Fact]
    public void TweetEarnsTheSocialReward()
    {
        string prefs = Play.Start();
        try
        {
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann");
            Play.Tap("friendButton");
            Play.Tap("friendSocial");
            Play.Tap("socialTwitterButton");
            Play.Tap("socialOk");
            Play.Says("A mandu for your post is in your mailbox.");
            Assert.Contains(Play.ServerLog, l => l.Contains("user_sns_reward") && l.Contains("\"flag\":\"2\"") && l.Contains("RET_OK"));
            Assert.Contains(Play.Player("Ann").quests.msg_list, m => m["subject"] == "Thank you for your post");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // With HalloweenEvent "On" the lobby shows the event button; 60 points fill the gauge 60/200 and the 50-point box gives gold.
    [Fact]
    public void HalloweenBoxOpensWhenTheEventIsOn()
    {
        string prefs = Play.Start();
        try
        {
            Play.Server.Record.event_switch["HalloweenEvent"] = "On";
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann");
            Play.Player("Ann").social.hallow_point = 60;

            Play.Tap("halloweenButton");
            Play.Says("60/200");
            Play.Tap("LobbyHalloweenItem/getButton");
            Play.Says("You received a Halloween reward!");
            string screen = EngineHost.Screen();
            Assert.Contains("rewardAmountLabel [label \"1000\"]", screen);
            Assert.Contains("money [label \"1,000\"]", screen);
            Assert.Equal(1000, Play.Player("Ann").money);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // A won run during the event sends its pumpkins (event_hallow_game), and the lobby's gauge counts them. A crushed barrel drops its
    // mandu (Table_BarricadeProbability, Table_ItemCount), a pumpkin during the event (ItemManager), which the player picks up
    // (HPItemStatInfo).
    [Fact]
    public void HalloweenRunsPumpkinsRaiseTheGauge()
    {
        string prefs = Play.Start();
        try
        {
            Play.Server.Record.event_switch["HalloweenEvent"] = "On";
            // With the Magnet booster (StageItem004) the drop gets no random launch (ItemManager.Force) and is pulled to the player.
            RunTests.BreakTheBarrelOf1_3(ref prefs, p => p.money = 800, "StageItem004");
            Play.Until(() => Play.Label("halloweenPumpkinAmount") == "1", 60f, "the result's pumpkins");
            Play.Until(() => Play.Logged("event_hallow_game", "RET_OK"), 10f, "event_hallow_game");
            Play.MainToLobby();
            Play.Tap("halloweenButton");
            Play.Says("1/200");
        }
        finally
        {
            Play.End(prefs);
        }
    }
}

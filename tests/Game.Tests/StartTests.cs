using UnityEngine;
using Xunit;

// Scene 0 (the intro panel) fades its logos, then creates UIManager and UIStateManager, whose FSM opens the
// title; a new user's first tap on the title shows the terms box.
public class StartTests
{
    [Fact]
    public void IntroLeadsToTheTitleAndItsTerms()
    {
        string prefs = Scene0.Start();
        try
        {
            EngineHost.Frame();
            Assert.Contains("companyTexture [sprite tblogo]", EngineHost.Screen());

            Assert.True(EngineHost.RunUntil(() => EngineHost.Screen().Contains("gameLabel [tap]"), 10f));
            Assert.Equal(UIStateManager.UI_STATE.STATE_TITLE, UnitySingleton<UIStateManager>.instance.GETCurrentState());
            Assert.Null(EngineHost.FindActive("UIIntroPanel"));
            Assert.Contains("gameVersion [label \"Version : 1.0.0\"]", EngineHost.Screen());

            Assert.True(EngineHost.Tap("gameLabel"));
            string terms = EngineHost.Screen();
            Assert.DoesNotContain("gameLabel", terms);
            foreach (string button in new[] { "technoOkButton", "technoCancelButton", "technoCenterButton" })
                Assert.Contains(button + " [tap]", terms);
        }
        finally
        {
            Scene0.End(prefs);
        }
    }
}

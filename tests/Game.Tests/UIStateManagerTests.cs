using System.IO;
using UnityEngine;
using Xunit;

// UIStateManager's screen FSM moves along the events Init_FSM registers, leaving one
// state (OnLeave) before entering the next (OnEnter). Uses the local resources UIRoot, UINoticePanel,
// UITitlePanel and UILittleLoadingPanel (Assets/Resources).
public class UIStateManagerTests
{
    [Fact]
    public void TitleGoesToTheLobby()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        try
        {
            EngineHost.Reset(prefs);
            UIStateManager manager = UnitySingleton<UIStateManager>.instance;
            EngineHost.Frame();
            Assert.Equal(UIStateManager.UI_STATE.STATE_TITLE, manager.GETCurrentState());

            // The title's OnEnter loads LoginScene, then shows the title panel.
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("UITitlePanel") != null, 2f));
            Assert.Equal("LoginScene", Application.loadedLevelName);

            manager.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
            Assert.Equal(UIStateManager.UI_STATE.STATE_LOBBY, manager.GETCurrentState());
            // The lobby's OnEnter asks for the event switches behind the little loading panel, and
            // the title's OnLeave closed the title panel (destroyed at the end of the frame).
            Assert.NotNull(EngineHost.FindActive("UILittleLoadingPanel"));
            EngineHost.Frame();
            Assert.Null(EngineHost.FindActive("UITitlePanel"));

            // No event leaves the lobby on ACTION_NEXT_LOBBY.
            manager.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
            Assert.Equal(UIStateManager.UI_STATE.STATE_LOBBY, manager.GETCurrentState());
        }
        finally
        {
            EngineHost.Reset(prefs);
            File.Delete(prefs);
        }
    }
}

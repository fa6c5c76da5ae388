/// <summary>
/// Calls NewMarkFlush on the stored lobby panel, then returns the base Excute result; with a null
/// panel only the base call runs.
/// </summary>
public class UILobbyPanelNewMarkFlushCommand : Command
{    
    private UILobbyPanelNew lobbyPanel;
    public UILobbyPanelNewMarkFlushCommand(UILobbyPanelNew panelLobby)
    {
        if (panelLobby != null)
        {
            lobbyPanel = panelLobby;
        }
    }

    public override bool Excute()
    {
        if (lobbyPanel != null)
        {
            lobbyPanel.NewMarkFlush();
        }
        return base.Excute();
    }
}

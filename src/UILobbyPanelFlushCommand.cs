/// <summary>
/// Asks a held lobby panel to update its lobby info, passing the given callback, or null from the
/// parameterless call; a null panel skips the update, and the base Excute result is returned either
/// way.
/// </summary>
public class UILobbyPanelFlushCommand : Command
{    
    private UILobbyPanelNew lobbyPanel;
    public UILobbyPanelFlushCommand(UILobbyPanelNew panelLobby)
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
            lobbyPanel.UpdateLobbyInfo(null);
        }
        return base.Excute();
    }

    public override bool Excute( System.Action action )
    {
        if (lobbyPanel != null)
        {
            lobbyPanel.UpdateLobbyInfo(action);
        }
        return base.Excute(action);
    }
}

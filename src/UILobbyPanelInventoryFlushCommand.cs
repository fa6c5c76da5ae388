/// <summary>
/// Asks the lobby panel to update its inventory item list, forwarding the callback from
/// Excute(action) or null from Excute(); a null panel skips the update, while the base Excute
/// result is still returned.
/// </summary>
public class UILobbyPanelInventoryFlushCommand : Command
{    
    private UILobbyPanelNew lobbyPanel;
    public UILobbyPanelInventoryFlushCommand(UILobbyPanelNew panelLobby)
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
            lobbyPanel.UpdateInventoryItemList(null);
        }
        return base.Excute();
    }

    public override bool Excute( System.Action action )
    {
        if (lobbyPanel != null)
        {
            lobbyPanel.UpdateInventoryItemList(action);
        }
        return base.Excute(action);
    }
}

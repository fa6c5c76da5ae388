/// <summary>
/// Calls FriendNewMarkFlush on the lobby panel given at construction, then returns the base Excute
/// result; a null panel skips only that call.
/// </summary>
public class UILobbyPanelFriendNewMarkFlushCommand : Command
{    
    private UILobbyPanelNew lobbyPanel;
    public UILobbyPanelFriendNewMarkFlushCommand(UILobbyPanelNew panelLobby)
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
            lobbyPanel.FriendNewMarkFlush();
        }
        return base.Excute();
    }
}

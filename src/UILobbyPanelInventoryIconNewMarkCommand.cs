/// <summary>
/// Calls InventoryIconNewMarkActivate on the lobby panel held since construction and returns the
/// base Excute result; with a null panel the call is skipped.
/// </summary>
public class UILobbyPanelInventoryIconNewMarkCommand : Command
{    
    private UILobbyPanelNew lobbyPanel;
    public UILobbyPanelInventoryIconNewMarkCommand(UILobbyPanelNew panelLobby)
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
            lobbyPanel.InventoryIconNewMarkActivate();
        }
        return base.Excute();
    }
}

/// <summary>
/// Has the lobby panel's nickNamePanel run SetNickNameInfo, skipping it when either the panel or
/// its nickNamePanel is null, then returns the base Excute result.
/// </summary>
public class UILobbyPanelNickNameCommand : Command
{    
    private UILobbyPanelNew lobbyPanel;
    public UILobbyPanelNickNameCommand(UILobbyPanelNew panelLobby)
    {
        if (panelLobby != null)
        {
            lobbyPanel = panelLobby;
        }
    }

    public override bool Excute()
    {
        if (lobbyPanel != null && lobbyPanel.nickNamePanel != null)
        {
            lobbyPanel.nickNamePanel.SetNickNameInfo();
        }
        return base.Excute();
    }
}

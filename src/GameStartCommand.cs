/// <summary>
/// Starts a normal game on the stage select panel it was given, and returns false when that panel
/// is null.
/// </summary>
public class GameStartCommand : Command
{
    private UIStageSelectPanel mPanel;
    public GameStartCommand(UIStageSelectPanel panel)
    {
        mPanel = panel;
    }
     
    public override bool Excute()
    {
        if (mPanel == null)
        {
            return false;
        }

        mPanel.StartNormalGame(null);
        return true;
    }
}

/*
 * Starts the guerrilla event dungeon from the stage select screen. ShowPanel opens the shared
 * event panel in guerrilla mode and makes GameStart the play button handler. GameStart asks the
 * server to start the stored guerrilla stage index. A RET_OK reply stops the music, logs the
 * chapter and stage, moves the UI to the guerrilla game and closes the panel.
 */
using UnityEngine;

public class GuerillaDungeon : MonoBehaviour, IStageSelectAction
{
    void Start()
    {
    }

    public void ShowPanel()
    {
        UIStageSelectEventPanel panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.STAGESELECT_EVENT_PANEL) as UIStageSelectEventPanel;
        panel.SetEventPanel(LANVAREX.GameMode.Guerrilla);
        // HidePanel clears this again, so the play button stops calling GameStart once the panel
        // closes.
        Singleton<LobbyController>.instance.GETStageSelectPanel.playGameCallBack = GameStart;
    }
    public void HidePanel()
    {
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.STAGESELECT_EVENT_PANEL);
        Singleton<LobbyController>.instance.GETStageSelectPanel.playGameCallBack = null;
    }

    public void GameStart(GameObject go)
    {
        Singleton<NetworkTableController>.instance.EventDungeonStart(UnitySingleton<DataManager>.instance.GETGuerillaDungeonStageIndex.ToString(), GuerrillaStartGameCallBack);
    }

    public void GuerrillaStartGameCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            UnitySingleton<AudioManager>.instance.StopBGM();
            UnitySingleton<AnalyticsController>.instance.CallGuerrilla(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage);
            UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_GUERRILLA);
            this.HidePanel();
            return;
        }

        // Any other reply code leaves the panel open and hands the server data to GamePlayFail.
        Singleton<LobbyController>.instance.GETStageSelectPanel.GamePlayFail(data);
    }
}

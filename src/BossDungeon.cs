/*
 * Starts the boss event dungeon from the stage select screen. ShowPanel opens the shared event
 * panel in boss mode and makes GameStart the play button handler. GameStart asks the server to
 * start the stored boss stage index. A RET_OK reply stops the music, logs the chapter and stage,
 * moves the UI to the boss game and closes the panel.
 */
using UnityEngine;

public class BossDungeon : MonoBehaviour, IStageSelectAction
{
    void Start () {
	}
	

	public void ShowPanel()
    {
        UIStageSelectEventPanel panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.STAGESELECT_EVENT_PANEL) as UIStageSelectEventPanel;
        panel.SetEventPanel(LANVAREX.GameMode.Boss);
        // HidePanel sets this back to null, so the play button stops routing here once the panel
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
        Singleton<NetworkTableController>.instance.EventDungeonStart(UnitySingleton<DataManager>.instance.GETBossDungeonStageIndex.ToString(), BossStartGameCallBack);
    }

    public void BossStartGameCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            UnitySingleton<AudioManager>.instance.StopBGM();
            UnitySingleton<AnalyticsController>.instance.CallBossDungeon(UnitySingleton<DataManager>.instance.GETBossDungeonChapter, UnitySingleton<DataManager>.instance.GETBossDungeonStage);
            UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_BOSS);
            this.HidePanel();
            return;
        }

        // Any reply code other than RET_OK hands the server data to GamePlayFail and leaves the
        // panel open.
        Singleton<LobbyController>.instance.GETStageSelectPanel.GamePlayFail(data);
    }
}

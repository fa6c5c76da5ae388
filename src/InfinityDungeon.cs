/*
 * Starts an infinity dungeon run from the stage select screen. ShowPanel opens the booster and
 * infinity panels together and makes GameStart the play button handler. GameStart sends the stored
 * infinity difficulty to the server. On RET_OK it updates quest state, stops the music, logs the
 * difficulty, moves the UI to the infinity game and closes both panels.
 */
using UnityEngine;

public class InfinityDungeon : MonoBehaviour, IStageSelectAction
{
    void Start () {
	}
	
	public void ShowPanel()
    {
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.STAGESELECT_BOOSTER_PANEL);
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.STAGESELECT_INFINITY_PANEL);
        // HidePanel hides the same two panels and sets the callback back to null.
        Singleton<LobbyController>.instance.GETStageSelectPanel.playGameCallBack = GameStart;
    }
    public void HidePanel()
    {
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.STAGESELECT_BOOSTER_PANEL);
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.STAGESELECT_INFINITY_PANEL);
        Singleton<LobbyController>.instance.GETStageSelectPanel.playGameCallBack = null;
    }

    public void GameStart(GameObject go)
    {
        Singleton<NetworkTableController>.instance.InfinityStageStart(UnitySingleton<DataManager>.instance.GETInfinityDifficulty.ToString(), InfinityGameCallBack);
    }

    public void InfinityGameCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            // Quest state is updated only after the server accepts the start, never on failure.
            UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000001, 1);
            UnitySingleton<AudioManager>.instance.StopBGM();
            UnitySingleton<AnalyticsController>.instance.CallInfinity(UnitySingleton<DataManager>.instance.GETInfinityDifficulty);
            UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_INFINITY);
            this.HidePanel();
            return;
        }

        // Any reply code other than RET_OK passes the data to GamePlayFail, and the panels stay
        // open.
        Singleton<LobbyController>.instance.GETStageSelectPanel.GamePlayFail(data);
    }
}

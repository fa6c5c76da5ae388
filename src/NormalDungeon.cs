///////////////////////////////////////////////////////////////////////////////
//
// ファイル名	: NormalDungeon.cs
//
//				  ノーマルダンジョンの処理クラス(IStageSelectAction
//				  インターフェースを継承)
//
///////////////////////////////////////////////////////////////////////////////
using UnityEngine;

/// <summary>
/// ノーマルダンジョンの処理クラス(IStageSelectAction
/// インターフェースを継承)
/// </summary>
public class NormalDungeon : MonoBehaviour, IStageSelectAction {

	/// <summary>
	/// Kept from ShowPanel so that GameStart and BaseStartGameCallBack can read the chosen
	/// boosters; ShowPanel must run first.
	/// </summary>
	private UIStageSelectThumBoosterPanel boosterPanel;

	void Start () {}

	/// <summary>
	/// ノーマルダンジョンのブースター選択パネル、
	/// ノーマルダンジョンのステージセレクトパネルを描画する。
	/// </summary>
	public void ShowPanel()
	{
		// The booster component is taken from the object the UI manager returns, so that panel
		// must carry UIStageSelectThumBoosterPanel.
		boosterPanel = UnitySingleton<UIManager>.instance.ShowPanel(
			UI_PANEL.STAGESELECT_BOOSTER_PANEL, true
		).GetComponent<UIStageSelectThumBoosterPanel>();

		UnitySingleton<UIManager>.instance.ShowPanel(
			UI_PANEL.STAGESELECT_NORMAL_PANEL, true
		);

		// Registers GameStart as the play button's handler; HidePanel clears it again.
		Singleton<LobbyController>.instance.GETStageSelectPanel.playGameCallBack =
			GameStart;
	}

	/// <summary>
	///  ノーマルダンジョンのブースター選択パネル、
	/// ノーマルダンジョンのステージセレクトパネルを非表示にする。
	/// </summary>
	public void HidePanel()
	{
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.STAGESELECT_BOOSTER_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.STAGESELECT_NORMAL_PANEL);

		// Clearing the callback stops the shared stage-select panel from invoking this dungeon's
		// GameStart.
		Singleton<LobbyController>.instance.GETStageSelectPanel.playGameCallBack = null;
	}

	/// <summary>
	/// ノーマルダンジョンのプレイを開始する処理。
	/// </summary>
	/// <param name="go"> ボタンのゲームオブジェクト</param>
	public void GameStart(GameObject go)
	{
		// Converts the current chapter and stage into the single stage index that the network
		// request uses.
		int value = UnitySingleton <DataManager>.instance.GetChangedStageIndex(
			UnitySingleton <DataManager>.instance.Chapter,
			UnitySingleton <DataManager>.instance.Stage
		);

		// The booster names are sent as an array, and the result arrives in BaseStartGameCallBack.
		Singleton<NetworkTableController>.instance.StageStart(
			value,
			boosterPanel.GETBoosterItemBuyList.ToArray(),
			BaseStartGameCallBack
		);
	}

	/// <summary>
	/// ネットワーク通信関連の処理。
	/// </summary>
	/// <param name="ret_code">ネットワーク通信エラー番号</param>
	/// <param name="data">ネットワーク通信のデータ</param>
	public void BaseStartGameCallBack(string ret_code, string data)
	{
		// On RET_OK, quests, analytics and boosters are recorded first; then the BGM stops, the UI
		// state advances, and HidePanel clears the play callback. Any other code counts as a
		// failed start, and its data goes to the stage-select panel.
		if(ret_code == "RET_OK")
		{
			// クエスト処理
			UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
				25000001,
				1);

			UnitySingleton<AnalyticsController>.instance.CallStage(
				UnitySingleton<DataManager>.instance.Chapter,
				UnitySingleton<DataManager>.instance.Stage
			);

			// Each purchased booster name is parsed to its enum, appended to the in-game booster
			// list and counted toward that type's quest. The six StageItem types each map to their
			// own quest ID; other types are only added to the list.
			for (int i = 0; i < boosterPanel.GETBoosterItemBuyList.Count; i++)
			{
				LANVAREX.ThumBoosterType seletedThumsType =
					UtilManager.StringToEnum<LANVAREX.ThumBoosterType>(
						boosterPanel.GETBoosterItemBuyList[i]);

				UnitySingleton<InGamePlayManager>.instance.GETThumBoosterList.Add(
					seletedThumsType
				);

				switch(seletedThumsType)
				{
					case LANVAREX.ThumBoosterType.StageItem001:
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
							25000012,
							1
						);
						break;
					case LANVAREX.ThumBoosterType.StageItem002:
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
							25000013,
							1
						);
						break;
					case LANVAREX.ThumBoosterType.StageItem003:
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
							25000014,
							1
						);
						break;
					case LANVAREX.ThumBoosterType.StageItem004:
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
							25000015,
							1
						);
						break;
					case LANVAREX.ThumBoosterType.StageItem005:
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
							25000016,
							1
						);
						break;
					case LANVAREX.ThumBoosterType.StageItem006:
						UnitySingleton<TodayQuestController>.instance.QuestStateCheck(
							25000017,
							1
						);
						break;
				}
			}

			// サウンド関連
			UnitySingleton<AudioManager>.instance.StopBGM();

			// UIの状態遷移を行う
			UnitySingleton<UIStateManager>.instance.ActionEvent(
				UIStateManager.UI_ACTION.ACTION_NEXT);

			// UIの描画を消す
			HidePanel();
		}
		else
		{
			// プレイ失敗
			Singleton<LobbyController>.instance.GETStageSelectPanel.GamePlayFail(data);
		}
	}
}

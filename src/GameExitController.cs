/*
 * Turns the Escape and Backspace keys on Android and Windows player builds into back navigation.
 * It ignores the key while the pause panel reports paused. After the tutorial is cleared, it
 * closes the first open popup from a fixed priority list; otherwise it acts by UI state: the lobby
 * shows a quit confirmation, stage select closes panels or reverts the goods panel, and the main
 * game requests a pause. isShowState is shared by Update, the ExitOk and ExitCancel popup
 * callbacks and Reset. It marks a shown quit dialog in the lobby or a pending pause in the main
 * game. Unity also calls a method named Reset in the editor when the component is added or reset.
 */
using UnityEngine;

public class GameExitController : MonoBehaviour
{
    //現在表示状態
    private bool isShowState = false;

    /// <summary>
    /// ロビーからeixtで終了メソッド
    /// </summary>
    public void Reset()
    {
        //表示状態をリセットする
        isShowState = false;
    }

    /// <summary>
    /// Runs every frame but acts only on the frame a key goes down. Every branch returns or breaks
    /// after a single action, so one press closes at most one panel, shows one dialog or requests
    /// one pause.
    /// </summary>
    void Update()
    {
        //Android、またはWindowsだけ判別するように
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.WindowsPlayer))
        {
            //戻るボタンが押された時
            if ((Input.GetKeyDown(KeyCode.Escape)) || (Input.GetKeyDown(KeyCode.Backspace)))
            {
                //ポーズパネルが生きてるなら終了
                //ポーズの状態も確認
                Transform pausePanel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.MAINGAME_PAUSE_PANEL);
                // Transform's bool conversion is Unity's null-or-destroyed test. While the pause
                // panel is up and reports IsPaused, the key is ignored here, before any tutorial
                // or state check.
                if(pausePanel)
                {
                    UIGamePausePanel panel = pausePanel.GetComponent<UIGamePausePanel>();
                    // GetComponent returns null when the panel object has no UIGamePausePanel, and
                    // the press then goes on as if not paused.
                    if (panel != null)
                    {
                        if(panel.IsPaused)
                        {
                            //スルー
                            return;
                        }
                    }
                }
                
                //チュートリアルをクリアしてたら
                if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
                {
                    //キャラ詳細画面が開かれていたら
                    Transform panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.POPUP_GACHA_SPECIAL_CARD_PANEL);
                    // Reached only when the tutorial-clear value is exactly 1. These seven panel
                    // checks run in fixed order whatever the UI state, so a card detail panel
                    // closes before a stuff detail panel, and so on down to the option panel.
                    // Destroy takes effect at the end of the frame, and the early return keeps the
                    // same press from reaching the panels further down.
                    if (panel)
                    {
                        //キャラ詳細画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //道具詳細画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.POPUP_GACHA_SPECIAL_STUFF_PANEL);
                    if (panel)
                    {
                        //道具詳細画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //Facebook連携画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.FACEBOOK_CONNECT_PANEL);
                    if (panel)
                    {
                        //Facebook連携画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //お知らせ画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.NOTICE_PANEL);
                    if (panel)
                    {
                        //お知らせ画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //エンドロール画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.STAFF_ROLL_PANEL);
                    if (panel)
                    {
                        //エンドロール画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //コード入力画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CODE_INPUT_PANEL);
                    if (panel)
                    {
                        //コード入力画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //機種変更画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.DEVICE_CHANGE_PANEL);
                    if (panel)
                    {
                        //機種変更画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        return;
                    }
                    //オプション画面が開かれていたら
                    panel = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.OPTION_PANEL);
                    if (panel)
                    {
                        //オプション画面を閉じる
                        GameObject.Destroy(panel.gameObject);
                        // The state switch below runs only when none of the seven panels is open;
                        // states other than lobby, stage select and main game do nothing.
                        return;
                    }
                    //現在の状態(UI)
                    switch (UnitySingleton<UIStateManager>.instance.GETCurrentState())
                    {
                        //ロビーの時
                        case UIStateManager.UI_STATE.STATE_LOBBY:
                            //半透明画像が表示されていたら
                            if (isShowState)
                            {
                                //完全に閉じる
                                ExitCancel(null);
                            }
                            else
                            {
                                //ロビースクリプト
                                LobbyController lobby = Singleton<LobbyController>.instance;
                                //装備作成状態
                                if (lobby.GETIsCreateEquipState)
                                {
                                    //スルー
                                    return;
                                }
                                //強化状態
                                else if (lobby.GETIsUpgradeState)
                                {
                                    //スルー
                                    return;
                                }
                                //ガチャ状態
                                else if (lobby.GETIsGachaState)
                                {
                                    //スルー
                                    return;
                                }
                                else
                                {
                                    //ポップアップ画面が開かれていたら
                                    Transform panel2 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.POPUP_PANEL);
                                    // Lobby path: a press while isShowState is set calls
                                    // ExitCancel(null), which only clears the flag. Otherwise the
                                    // equipment-creation, upgrade and gacha states swallow the
                                    // key. Past those, six panels are tried in this order: popup,
                                    // pick result, equipment info, cash shop, character info and
                                    // inventory popup. Each one is destroyed on its own press.
                                    if (panel2)
                                    {
                                        //ポップアップ画面を閉じる
                                        GameObject.Destroy(panel2.gameObject);
                                        return;
                                    }
                                    //ガチャ結果演出で再生されていたら
                                    panel2 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.PICK_RESULT_PANEL);
                                    if (panel2)
                                    {
                                        //画面を閉じる
                                        GameObject.Destroy(panel2.gameObject);
                                        return;
                                    }
                                    //アイテム詳細画面が開かれたら
                                    panel2 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.EQUIPINFO_PANEL);
                                    if (panel2)
                                    {
                                        //閉じる
                                        GameObject.Destroy(panel2.gameObject);
                                        return;
                                    }
                                    //金策画面が開かれていたら
                                    panel2 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CASH_SHOP_PANEL);
                                    if (panel2)
                                    {
                                        //閉じる
                                        GameObject.Destroy(panel2.gameObject);
                                        return;
                                    }
                                    //キャラクター情報画面が開かれていたら
                                    panel2 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CHARACTERINFO_PANEL);
                                    if (panel2)
                                    {
                                        //閉じる
                                        GameObject.Destroy(panel2.gameObject);
                                        return;
                                    }
                                    //データを削除しようとしていたら
                                    panel2 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.INVENTORY_POPUP_PANEL);
                                    // This is the last panel checked. With none of them open,
                                    // HidePanel is called, and only when it returns false is the
                                    // two-button quit confirmation shown, with ExitOk and
                                    // ExitCancel as callbacks and isShowState set.
                                    if (panel2)
                                    {
                                        //閉じる
                                        GameObject.Destroy(panel2.gameObject);
                                        return;
                                    }
                                    //何も見当たらなかったら
                                    if (!UnitySingleton<UIManager>.instance.HidePanel())
                                    {
                                        //半透明フラグをオンに
                                        isShowState = true;
                                        //ポップアップ画面を表示
                                        UnitySingleton<PopupController>.instance.ShowPopup(
                                            POPUP_BUTTON_TYPE.DOUBLE,           //ボタンタイプ(DOUBLE)
                                            ExitOk,                             //OKメソッド
                                            ExitCancel,                         //CANCELメソッド
                                            13001367,                       //タイトルID
                                            13001368                        //詳細ID
                                        );
                                    }
                                }
                            }
                            // isShowState stays set while the confirmation is up, so the next
                            // lobby press goes to ExitCancel instead of showing a second dialog.
                            break;

                        //ステージ選択の時
                        case UIStateManager.UI_STATE.STATE_STAGESELECT:
                            //ポップアップ画面が開かれていたら
                            Transform panel3 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.POPUP_PANEL);
                            // Stage select does not use isShowState. It closes the popup panel
                            // first, then the cash shop panel, one per press.
                            if (panel3)
                            {
                                //ポップアップ画面を閉じる
                                GameObject.Destroy(panel3.gameObject);
                                return;
                            }
                            //金策画面が開かれていたら
                            panel3 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CASH_SHOP_PANEL);
                            if (panel3)
                            {
                                //閉じる
                                GameObject.Destroy(panel3.gameObject);
                                return;
                            }
                            panel3 = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.GOODS_PANEL);
                            // The goods panel is not destroyed; ExternalCallRevertLobbyButton is
                            // called on its UIGoodsPanel instead, and nothing happens if the
                            // object lacks that component.
                            if (panel3)
                            {
                                //グッズパネル
                                UIGoodsPanel goodsPanel = panel3.GetComponent<UIGoodsPanel>();
                                if (goodsPanel != null)
                                {
                                    goodsPanel.ExternalCallRevertLobbyButton();
                                }
                            }
                            // When none of these three panels is open, the press has no effect in
                            // stage select.
                            break;

                        //ゲーム中だったら
                        case UIStateManager.UI_STATE.STATE_MAINGAME:
                            //既に押された時
                            if (isShowState)
                            {
                                //スルー
                                return;
                            }
                            //半透明フラグをオンに
                            isShowState = true;
                            //どのパネルも表示されていなかったら
                            if ((!UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.RESULT_PANEL)) &&
                                (!UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.MAPNAME_PANEL)) &&
                                (!UnitySingleton<InGamePlayManager>.instance.GETIsPlayerFlagEvent))
                            {
                                //ポーズ
                                UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.GETPausePanel.PauseExternCall();
                            }
                            //どれか出ているなら
                            else
                            {
                                //半透明フラグをオフに
                                isShowState = false;
                            }
                            // Main game: isShowState is set before the check and cleared again
                            // only when a result panel, a map name panel or a player flag event
                            // blocks the pause. After a pause request, later presses are therefore
                            // ignored until Reset, ExitOk or ExitCancel clears the flag. The
                            // tutorial-not-cleared branch below repeats this logic, and it is the
                            // only thing a press does before the tutorial is cleared.
                            break;
                    }
                }
                //チュートリアル未クリア状態の時
                else
                {
                    //状態がゲーム中だったら
                    if(UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_MAINGAME)
                    {
                        //既に押された時
                        if (isShowState)
                        {
                            //スルー
                            return;
                        }
                        //半透明フラグをオン
                        isShowState = true;
                        //どのパネルも表示されていなかったら
                        if ((!UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.RESULT_PANEL)) &&
                            (!UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.MAPNAME_PANEL)) &&
                            (!UnitySingleton<InGamePlayManager>.instance.GETIsPlayerFlagEvent))
                        {
                            //ポーズ
                            UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.GETPausePanel.PauseExternCall();
                        }
                        //どれか出ているなら
                        else
                        {
                            //半透明フラグをオフに
                            isShowState = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// OK callback of the quit confirmation; the GameObject argument is unused. Application.Quit
    /// closes a player build and is ignored in the editor.
    /// </summary>
    private void ExitOk(GameObject go)
    {
        isShowState = false;

        //ゲーム終了させます
        Application.Quit();
    }

    /// <summary>
    /// ゲーム終了確認にてエクスイットキーが押された時
    /// </summary>
    private void ExitCancel(GameObject go)
    {
        // Cancel callback, also called directly with null from the lobby path. It only clears the
        // flag, so the next lobby press can show the confirmation again.
        isShowState = false;
    }

    /// <summary>
    /// アプリケーションが終了する直前に呼ばれるメソッド
    /// </summary>
    private void OnApplicationQuit()
    {
    }
}

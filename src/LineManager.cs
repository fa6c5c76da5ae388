using UnityEngine;
using System;
using LANVAREX;

/// <summary>
/// Line manager.
/// </summary>
public class LineManager : UnitySingleton<LineManager> {
    /// <summary>
    /// Set by LineRequestAndroid and cleared on the next focus gain.
    /// </summary>
    private bool isLineFeeding = false;
    private InfinitySNSInfo infinitySnsInfo;
    /// <summary>
    /// Set by LineFromInfinityRequest and cleared on the next focus gain, unless isLineFeeding is
    /// handled first.
    /// </summary>
    private bool isInfinityLineFeeding = false;

    protected override void AwakeInit ()
    {
        base.AwakeInit ();
    }
    
    protected override void Init()
    {
        base.Init();
    } 
    

    /// <summary>
    /// 線のリクエスト
    /// </summary>

    public void LineRequestAndroid(){
        isLineFeeding = true;
       string text1 = "爽快アクションRPG『三国志RUSH』！                                                        ";
       string text2 = "ユーザーID【{0}】に友達申請して一緒にプレイしよう！              ";
       string text4 = "公式サイト：http://official-site.example             ";
       string text5 = "公式Twitter：https://social.example/official_account                                                    ";
       string text6 = "#三国志RUSH                           ";
       // The {0} in text2 is filled with the stored user index. The pieces are joined with padding
       // spaces rather than line breaks.
       string uri   = "line://msg/text/?" + text1 + string.Format(text2, CustomPlayerPrefs.GetStringData(NetworkDataKey.user_idx))
           + text4
           + text5 + text6;
       Application.OpenURL(uri );
    }

    /// <summary>
    /// 無限モードのリクエスト
    /// </summary>
    /// <param name="url">URL.</param>
    public void LineFromInfinityRequest(string url, Texture2D texture2D, System.Action<bool> callBack = null){
        isInfinityLineFeeding = true;
        this.infinitySnsInfo.callBack = callBack;
        this.infinitySnsInfo.url = url;
        this.infinitySnsInfo.texture2D = texture2D;
        // The texture is stored but only the URL text goes into the LINE message.
        Application.OpenURL("line://msg/text/?" + url );
    }
    
    void OnApplicationFocus(bool isFocus)
    {
        // Any return of focus counts as a finished share; nothing confirms that a message was
        // actually sent.
        if (isFocus) {
            if(isLineFeeding){
                isLineFeeding = false;
                Singleton<NetworkTableController>.instance.UserSnsReward("3",FeedComplete);
            }else if(isInfinityLineFeeding){
                isInfinityLineFeeding = false;
                if(infinitySnsInfo.callBack != null){
                    infinitySnsInfo.callBack(true);
                }
            }
        }
    }

    /// <summary>
    /// OK
    /// </summary>
    /// <param name="go">Go.</param>
    void Ok(GameObject go)
    {
    }


    /// <summary>
    /// Feeds the complete.
    /// </summary>
    /// <param name="ret_code">Ret_code.</param>
    /// <param name="data">Data.</param>
    private void FeedComplete(string ret_code, string data)
    {
        // "RET_OK" shows the reward popup; any other code shows the failure popup. The goods panel
        // is refreshed in both cases.
        if (ret_code == "RET_OK")
        {   // 報酬を獲得しました
            UnitySingleton<PopupController>.instance.
                ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 13001372, 13001373, string.Empty, string.Empty);
        }
        else
        {
            UnitySingleton<PopupController>.instance.
                ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 0, 13000110, string.Empty, string.Empty);
        }
        // 所持金更新
        Singleton<CommandManager>.instance.Excute(UIGoodsPanel.goodsPanelFlush);
    }


    /// <summary>
    /// Rewards the get yes.
    /// </summary>
    /// <param name="go">Go.</param>
    private void RewardGetYes(GameObject go)
    {

    }


    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

}

/*
 * Wraps the Facebook Unity SDK in one game-wide singleton. It covers initialization, login, a text
 * feed post that earns an SNS reward, and a photo post of a score image from the Infinity mode.
 * Public entry points store the caller's callbacks in fields and start an FB call; the SDK's
 * completion handler runs them and then clears them, so each init or login request reports at most
 * once. The Infinity share chains Init, Login and the photo upload only as far as each is still
 * needed, carrying the URL, texture and callback in one shared field. Around login the code forces
 * time scale 1 and portrait, then restores landscape from the accelerometer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using LANVAREX;

/// <summary>
/// Facebook manager.
/// </summary>
public class FacebookManager : UnitySingleton <FacebookManager>
{
    /// <summary>
    /// FB初期化成功時
    /// </summary>
    #region FACEBOOK_INIT_FILED
    private System.Action facebookInitSuccessComplete;
    /// <summary>
    /// FB初期化失敗時
    /// </summary>
    private System.Action facebookInitFailComplete;
    
    /// <summary>
    /// FBログイン成功時
    /// </summary>
    private System.Action facebookLoginSuccessCallBack;
    /// <summary>
    /// FBログイン失敗時
    /// </summary>
    private System.Action facebookLoginFailCallBack;
    #endregion
    #region FACEBOOK_USER_DATA
    /// <summary>
    /// Holds the URL, texture and result callback for the Infinity share from the moment
    /// FacebookFeedFromInfinity stores them until SendInfinityScore and the completion handlers
    /// read them. A second share overwrites the first.
    /// </summary>
    private LANVAREX.InfinitySNSInfo infinitySnsInfo;
    #endregion


    /// <summary>
    /// 正常ログイン状態
    /// </summary>
    #region FACEBOOK_STATUS
    public bool IsLoginState {
        // Reads the SDK's login flag on every call, so it reflects the latest login or logout.
        get{ return FB.IsLoggedIn; }
    }
    
    #endregion


    /// <summary>
    /// FB Object初期化
    /// </summary>
    public bool IsInitilized {
        get { return FB.IsInitialized; }
    }

    /// <summary>
    /// FacebookユーザーID取得
    /// </summary>
    /// <value>The user id.</value>
    public string GETAouth {
        // Returns the SDK's user id; this is empty or null until a login has completed.
        get { return FB.UserId;}
    }


    protected override void AwakeInit()
    {
        base.AwakeInit();
    } 
    
    
    #region Public Interface
    /// <summary>
    /// 元の位置に戻る
    /// </summary>
    public void RevertOriginalPos(){
        // Time scale goes back to 1 here, so any pause set during a dialog ends; the orientation
        // then follows how the phone is held.
        Time.timeScale = 1;
        AutoOrientToLandScape();
    }    
    
    /// <summary>
    /// Facebook初期化
    /// </summary>
    /// <param name="successCallBack">Success call back.</param>
    /// <param name="failCallBack">Fail call back.</param>
    public void FaceBookInit(System.Action successCallBack, System.Action failCallBack){
        // A null argument leaves the stored callback in place. Because FacebookInitComplete clears
        // both callbacks, that normally means no callback is run.
        if(successCallBack != null)
        {
            facebookInitSuccessComplete = null;
            facebookInitSuccessComplete = successCallBack;
        }
        
        if (failCallBack != null) {
            facebookInitFailComplete = null;
            facebookInitFailComplete = failCallBack;
        }
        // The SDK calls FacebookInitComplete when init finishes. It calls OnHideUnity with false
        // when it covers the game and with true when it returns.
        FB.Init (FacebookInitComplete, OnHideUnity);
    }

    /// <summary>
    /// Init complete.
    /// </summary>
    private void FacebookInitComplete() {
        Time.timeScale = 1;
        // Success or failure is read from FB.IsInitialized, not from any argument. Exactly one of
        // the two stored callbacks runs.
        if (IsInitilized) {
            if(facebookInitSuccessComplete != null)
            {
                facebookInitSuccessComplete();
                facebookInitSuccessComplete = null;
            }
        } else {
            //初始化失败
            if (facebookInitFailComplete != null) {
                facebookInitFailComplete();
                facebookInitFailComplete = null;
            }
        }    
        // Both callbacks are cleared whatever branch ran, so a later FaceBookInit starts with no
        // leftover handlers.
        facebookInitSuccessComplete = null;
        facebookInitFailComplete = null;
    }

    /// <summary>
    /// Unity表示切替時の画面向き
    /// </summary>
    /// <param name="isGameShown">If set to <c>true</c> is game shown.</param>
    private void OnHideUnity(bool isGameShown) {
        // While the SDK hides the game, the screen is locked to portrait; when the game is shown
        // again it may rotate freely.
        if (isGameShown) {
            Screen.orientation = ScreenOrientation.AutoRotation;
        } else {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }
    /// <summary>
    /// FacebookにLoginの要求を行います
    /// </summary>
    public void FaceBookLoginRequest(System.Action successCallBack = null, System.Action failCallBack = null){
        Time.timeScale = 1;
        // Portrait is forced before the login dialog. FacebookLoginComplete switches back to
        // landscape afterwards.
        Screen.orientation = ScreenOrientation.Portrait;
        if(successCallBack != null){
            facebookLoginSuccessCallBack = successCallBack;
        }
        if(failCallBack != null){
            facebookLoginFailCallBack = failCallBack;
        }
        // Requests the email and publish_actions permissions; the result arrives in
        // FacebookLoginComplete.
        FB.Login ("email,publish_actions", FacebookLoginComplete);
    }

    private void FacebookLoginComplete(FBResult result){   
        Time.timeScale = 1;
        AutoOrientToLandScape();
        // There are three outcomes. An SDK error runs the fail callback. A result with no error
        // while still logged out is treated as a cancel and also runs the fail callback. A
        // logged-in state runs the success callback.
        if (result.Error != null) {
            UnityEngine.Debug.Log("Facebook Login Error is = " + result.Error);
            if(facebookLoginFailCallBack != null){
                facebookLoginFailCallBack();
            }
        } else if (!IsLoginState) {
           //ログインをキャンセル
            if(facebookLoginFailCallBack != null){
                facebookLoginFailCallBack();
                facebookLoginFailCallBack = null;
            }
        } else if (IsLoginState) {
            //ログイン成功
            if(facebookLoginSuccessCallBack != null){
                facebookLoginSuccessCallBack();
                facebookLoginSuccessCallBack = null;
            }
        }
        // Both login callbacks are always cleared at the end, including after the error branch, so
        // the next FaceBookLoginRequest starts fresh.
        facebookLoginFailCallBack = null;
        facebookLoginSuccessCallBack = null;
    }
    
    /// <summary>
    /// フィード投稿の要求を行います
    /// </summary>
    public void FacebookFeedRequest() {   
        Dictionary<string, string> facebookPost = new Dictionary<string, string>();
        facebookPost.Clear();
        string facebookShareMessage1 = "三国志RUSHで遊ぼう！\n";
        string facebookShareMessage2 = "三国志の武将が疾走する爽快アクションRPG！\n";
        string facebookShareMessage3 = "招待コードを入力して友だちに差をつけよう！\n";
        // The stored user index is used as the invite code shown in the post.
        string facebookShareMessage4 = "■招待コード【" + CustomPlayerPrefs.GetStringData(NetworkDataKey.user_idx) + "】\n";
        string facebookShareOfficialWeb = "公式サイト：http://official-site.example \n";
        string facebookShareTwitter = "公式Twitter：https://social.example/official_account \n";
        Debug.Log("User Idx is = " + CustomPlayerPrefs.GetStringData(NetworkDataKey.user_idx));
        string message = facebookShareMessage1 + facebookShareMessage2 + facebookShareMessage3 + facebookShareMessage4  + facebookShareOfficialWeb + facebookShareTwitter;
        // Turns any two-character backslash-n sequence into a real line break. The fixed lines
        // above already end in real newlines.
        message = message.Replace("\\n","\n");
        facebookPost.Add("message", message);
        facebookPost.Add("picture", "http://www.official-site.example/images/pre/fb_img.jpg");
        // Posts the message and picture link to the user's feed; FeedCallBack handles the result.
        // There is no login check here.
        FB.API ("me/feed", HttpMethod.POST, FeedCallBack, facebookPost);
    }


    /// <summary>
    /// 爽快アクションモードから　ポスターからSNS共有
    /// </summary>
    /// <param name="texture2D">Texture2 d.</param>
    public void FacebookFeedFromInfinity(string url, Texture2D texture2D, System.Action<bool> infinitySNSCallBack = null){
        // The share data is stored before the branches because every path, direct or through init
        // or login, ends in SendInfinityScore, which reads it.
        this.infinitySnsInfo.url = url;
        this.infinitySnsInfo.texture2D = texture2D;
        this.infinitySnsInfo.callBack = infinitySNSCallBack;
        // Only the missing steps run. If initialized and logged in, the post goes straight out. If
        // initialized but logged out, login runs first. If not initialized, init runs, then the
        // init handler decides.
        if (IsInitilized) {
            if (IsLoginState) {
                SendInfinityScore();
            } else {
                FB.Login ("email,publish_actions", FacebookLoginFromInfinityComplete);
            }
        } else {
            FB.Init (FacebookInitFromInfinityComplete, OnHideUnity);
        }
    }

    #endregion



    /// <summary>
    /// Init complete.
    /// </summary>
    private void FacebookInitFromInfinityComplete() {
        Time.timeScale = 1;
        // The init result itself is not checked; only the login state chooses between posting now
        // and asking for login.
        if (IsLoginState) {
            SendInfinityScore();
        } else {
            FB.Login ("email,publish_actions", FacebookLoginFromInfinityComplete);
        }
    }
    
    /// <summary>
    /// Login complete.
    /// </summary>
    /// <param name="result">Result.</param>
    private void FacebookLoginFromInfinityComplete(FBResult result) {
        // Only a non-null error counts as failure here. Any other result goes straight on to the
        // photo upload.
        if (result.Error != null) {
            UnityEngine.Debug.Log("Facebook Login Error is = " + result.Error);
            if(infinitySnsInfo.callBack != null){
                infinitySnsInfo.callBack(false);
            }
        } else {
            SendInfinityScore();
        }
    }

    
    /// <summary>
    /// 爽快モードのスコア画像を投稿する
    /// </summary>
    private void SendInfinityScore() {
        // EncodeToPNG needs a readable texture. The PNG bytes become the image part of a multipart
        // form, with the stored URL as the photo caption.
        byte [] byteImage = this.infinitySnsInfo.texture2D.EncodeToPNG();
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("message", this.infinitySnsInfo.url);
        wwwForm.AddBinaryData("image", byteImage, "InfinityResult.png");
        FB.API("me/photos", HttpMethod.POST, FeedCallBackFromInfinity, wwwForm);
    }

    /// <summary>
    /// 爽快モードからの投稿結果
    /// </summary>
    /// <param name="result">Result.</param>
    private void FeedCallBackFromInfinity(FBResult result) {
        // An error that is null or empty counts as success and reports true. Otherwise the screen
        // state is restored and false is reported.
        if (!String.IsNullOrEmpty (result.Error)) {
            RevertOriginalPos();
            if(infinitySnsInfo.callBack != null){
                infinitySnsInfo.callBack(false);
            }
        } else {
            if(infinitySnsInfo.callBack != null){
                infinitySnsInfo.callBack(true);
            }
        }
    }

    
    /// <summary>
    /// はい
    /// </summary>
    /// <param name="go">Go.</param>
    private void Ok(GameObject go)
    {
    }
   
    /// <summary>
    /// シェアリング
    /// </summary>
    /// <param name="result"></param>
    void FeedCallBack(FBResult result) {
        if (!String.IsNullOrEmpty (result.Error)) {
            RevertOriginalPos();
            // On failure the token's expiry time is logged next to the error, and no reward is
            // requested.
            Debug.Log("Access token expire is = " + FB.AccessTokenExpiresAt);
            Debug.Log ("result.Error is = " + result.Error);
            return;
        } else {
            // A successful post asks the server for SNS reward type "1"; FeedComplete receives the
            // reply.
            Singleton<NetworkTableController>.instance.UserSnsReward("1",FeedComplete);
        }
    }

    /// <summary>
    /// Feeds the complete.
    /// </summary>
    /// <param name="ret_code">Ret_code.</param>
    /// <param name="data">Data.</param>
    private void FeedComplete(string ret_code, string data)
    {
        // Only the "RET_OK" return code shows the reward popup (title 6, message 7). Any other
        // code shows the popup with 0 and 8.
        if (ret_code == "RET_OK")
        {   // 報酬を獲得しました
            UnitySingleton<PopupController>.instance.
                ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 6, 7);
        }
        else
        {
            UnitySingleton<PopupController>.instance.
                ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 0, 8);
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
    /// Facebookアウト
    /// </summary>
    public void FacebookLogOut(){
        // Ends the SDK session, so IsLoginState becomes false.
        FB.Logout();
    }


    /// <summary>
    /// スマホの側面の位置に応じてオリエンテーション
    /// </summary>
    void AutoOrientToLandScape ()
    {
        // Right-Hand Side Currently Parallel Or Perpendicular To Ground Plane
        if (Vector3.Dot (Input.acceleration.normalized, Vector3.right) > 0.45f)
            Screen.orientation = ScreenOrientation.LandscapeRight;
        
        // Left-Hand Side Currently Parallel Or Perpendicular To Ground Plane
        else if (Vector3.Dot (Input.acceleration.normalized, Vector3.left) > 0.45f)
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        
        // Default To LandscapeLeft
        else
            Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// フォーカスを合わせる
    /// </summary>
    /// <param name="isFocus">If set to <c>true</c> is focus.</param>
    void OnApplicationFocus (bool isFocus)
    {
        // On regaining focus the landscape side is picked again, because the phone may have been
        // turned while the app was in the background.
        if (isFocus) {
            AutoOrientToLandScape ();
        }
    }

    
    /// <summary>
    /// デストロイ
    /// </summary>
    protected override void OnDestroy ()
    {
        // Restores normal time and free rotation before the base class tears the singleton down.
        Time.timeScale = 1;
        Screen.orientation = ScreenOrientation.AutoRotation;
        base.OnDestroy ();
    }
}

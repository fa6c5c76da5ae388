/*
 * Runs the title screen from the first tap to the lobby handoff. Init wires every button and shows
 * the version. A tap on the title leads to the terms popup or straight to login, and login goes
 * through Facebook, a saved guest flag, or a new-game or device-change choice. All routes meet in
 * GetSRushGameInfoStart, which checks the user and then joins (after asking for a nickname) or
 * logs in. A successful login starts a chain of callbacks: asset bundle patching and loading,
 * audio init, patch list check, table load, new-mark cleanup and quest state rebuild. Last come
 * the notice, saving the login type, and moving on to the lobby, cartoon or tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NetworkPacketProtocol;

public class UITitlePanel : UIPanelBase
{
    /// <summary>
    /// Tapping this sprite is the start trigger; it is hidden while Init runs and again after the
    /// first tap.
    /// </summary>
    public UISprite gameLabel;
    public UIButton faceBookLogin;
    /// <summary>
    /// Guest login button; its click handler is GalreLorLoginRequest, assigned only when no login
    /// session is saved.
    /// </summary>
    public UIButton joinGalreLor;
    public UILabel stateMessage;

    /// <summary>
    /// Root of the terms-agreement popup, shown on a first tap until promiseConfirm has been saved.
    /// </summary>
    public GameObject technoPromiseParent;
    public UIButton technoOkButton;
    public UIButton technoCancelButton;
    public UIButton technoCenterButton;
    public UILabel technoCenterInfo;
    public UISprite technoPromiseBaseSprite;

    /// <summary>
    /// Set on every guest path and written to the loginGalrelor pref in ShowNoticePanelComplete,
    /// unless isFacebookLogin is also set.
    /// </summary>
    private bool isGalrelorLogin = false;
    /// <summary>
    /// Cached device ID sent with every user check, join, login and device-change request; filled
    /// from prefs or GenerateDeviceKey when empty.
    /// </summary>
    string userDeviceID = "";

    bool isFacebookLogin = false;
    /// <summary>
    /// Facebook user ID for this session; cleared on the guest and device-change paths, while
    /// requests read the saved pref value instead.
    /// </summary>
    string facebookOauth = string.Empty;

    /// <summary>
    /// Kept so later steps can end or hide the web view that GalreLorPromiseCenter or QuestInfoInit
    /// opened.
    /// </summary>
    UINoticePanel noticePanel = null;

    /// <summary>
    /// Blocks repeat Facebook button presses; Update clears it once facebookClickRevertTimeMax
    /// seconds have passed since the press.
    /// </summary>
    bool isFacebookButtonClickDelay = false;
    float facebookClickRevertTimeMax = 3f;
    float facebookClickRevertTimeCurrent = 0f;

    /// <summary>
    /// Never reset here, so only the first title tap in this panel's lifetime is handled.
    /// </summary>
    private bool isGameStartClicked = false;

    public GameObject nickNamePanelRoot;
    public UILabel nickNamePanelInfo1;
    public UILabel nickNamePanelInfo2;
    public UIButton nickNameOkButton;
    public UIButton nickNameCancelButton;
    public UILabel nickNameLabel;
    public UIInput nickNameInput;

    /// <summary>
    /// Holds the first-game and device-change start buttons, shown when guest login is chosen
    /// without a saved guest session.
    /// </summary>
    public GameObject changeDeviceSelectRoot;
    public GameObject firstGameStartButton;
    public UILabel firstGameButtonLabel;
    public GameObject flowGameStartButton;
    public UILabel flowGameButtonLabel;
    public UILabel changeDeviceSelectDescription;

    /// <summary>
    /// Code-entry popup for moving an account from another device; ChangeDeviceOk reads its label.
    /// </summary>
    public GameObject changeDevicePanelRoot;
    public UILabel changeDevicePanelInfo1;
    public UILabel changeDevicePanelInfo2;
    public UIButton changeDeviceOkButton;
    public UIButton changeDeviceCancelButton;
    public UILabel changeDeviceLabel;
    public UIInput changeDeviceInput;

    //게임버전 표시.
    public UILabel gameVersion;
    //디바이스 키값 생성을 위한 변수.
    string[] randDeviceKey = new string[]
                { "a","b","c","d","e",
                  "f","g","h","i","j",
                  "k","l","n","m","o",
                  "p","q","r","s"};
    /// <summary>
    /// Prepares the title screen: version text, first-run stage pref, BGM, every button handler,
    /// the status-message tween and localized texts. It must run before any tap is handled, because
    /// the click handlers are only assigned here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        //스테이지 인덱스 초기화.
        UnitySingleton<DataManager>.instance.StageIndexConverter();

        //게임버전 표출.
        string ver = string.Empty;
        // The version comes from a bundled JSON text asset; if the asset is missing, the label
        // ends up as the bare prefix with an empty version.
        TextAsset gameTableString = Resources.Load("GameVersion_Table", typeof(TextAsset)) as TextAsset;
        if (gameTableString == null)
        {
            Debug.LogError("Couldn't not be find from your table path");
        }
        else
        {
            AssetBundleJson.GameVersionOriginal textValue = XJsonHelper.Deserialize<AssetBundleJson.GameVersionOriginal>(gameTableString.text);
            ver = textValue.rows.row.androidGameVersion;
        }
        gameVersion.text = "Version : " + ver;
        // Saves the version without its display prefix so other code can read the bare value.
        CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.gameVersion, gameVersion.text.Replace("Version : ", string.Empty));

        //최종 챕터 체크.
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.finalClearStageSetting) == false)
        {
            // Runs only the first time: it seeds the final-clear-stage pref and sets a flag so
            // later launches load the saved value through DataManager.
            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, 17000001);
            CustomPlayerPrefs.SetBool(LANVAREX.DataKey.finalClearStageSetting, true);
        }
        else
        {
            UnitySingleton<DataManager>.instance.GetFinalClearStageInfo();
        }

        UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();        
        UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.TITLE, false);
        // Runs after the title BGM starts, to release assets that nothing references any more.
        Resources.UnloadUnusedAssets();

        UIEventListener.Get(gameLabel.gameObject).onClick = GameStartClick;

        //닉네임 생성 팝업.
        UIEventListener.Get(nickNameOkButton.gameObject).onClick = UserJoinNickNameOk;
        UIEventListener.Get(nickNameCancelButton.gameObject).onClick = UserJoinNickNameCancel;

        //galreLor 약관 동의 팝업.
        UIEventListener.Get(technoOkButton.gameObject).onClick = GalreLorPromiseOk;
        UIEventListener.Get(technoCancelButton.gameObject).onClick = GalreLorPromiseCancel;
        UIEventListener.Get(technoCenterButton.gameObject).onClick = GalreLorPromiseCenter;

        //디바이스 변경 처리.
        UIEventListener.Get(changeDeviceOkButton.gameObject).onClick = ChangeDeviceOk;
        UIEventListener.Get(changeDeviceCancelButton.gameObject).onClick = ChangeDeviceCancel;

        //시작버튼 콜백.
        UIEventListener.Get(firstGameStartButton).onClick = FirstGameStartClicked;
        UIEventListener.Get(flowGameStartButton).onClick = FlowGameStartClicked;

        // Hidden until all handlers and texts below are set, then shown again at the end of Init.
        gameLabel.gameObject.SetActive(false);

        // Reuses a TweenAlpha if the label has one, otherwise adds one. It fades 0 to 1 and back
        // every 0.8 s, and GetSRushGameInfoStart restarts it.
        TweenAlpha tween = stateMessage.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = stateMessage.gameObject.AddComponent<TweenAlpha>();
        }
        tween.from = 0;
        tween.to = 1;
        tween.duration = 0.8f;
        tween.ignoreTimeScale = false;
        tween.style = UITweener.Style.PingPong;
        stateMessage.gameObject.SetActive(false);

        //로컬라이징.
        UnitySingleton<DataManager>.instance.SetTitleText(nickNamePanelInfo1, 13001338);
        UnitySingleton<DataManager>.instance.SetTitleText(nickNamePanelInfo2, 13001311);
        UnitySingleton<DataManager>.instance.SetTitleText(firstGameButtonLabel, 13001425);
        UnitySingleton<DataManager>.instance.SetTitleText(flowGameButtonLabel, 13001426);
        UnitySingleton<DataManager>.instance.SetTitleText(changeDeviceSelectDescription, 13001427);
        UnitySingleton<DataManager>.instance.SetTitleText(changeDevicePanelInfo1, 13001428);
        UnitySingleton<DataManager>.instance.SetTitleText(changeDevicePanelInfo2, 13001380);

        gameLabel.gameObject.SetActive(true);

        //anaylics 초기화.
        UnitySingleton<AnalyticsController>.instance.AnalyticsInit();
    }

    /// <summary>
    /// 게임시작 터치.
    /// </summary>
    private void GameStartClick(GameObject go)
    {
        if(isGameStartClicked)
        {
            return;
        }

        isGameStartClicked = true;

        gameLabel.gameObject.SetActive(false);

        //galreLor 약관 처리.
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.promiseConfirm) == false)
        {
            faceBookLogin.gameObject.SetActive(false);
            joinGalreLor.gameObject.SetActive(false);
            technoPromiseParent.SetActive(true);
        }
        else
        {
            GalreLorPromiseOk(null);
        }
    }
    #region [테크노블러드 사전약속]
    /// <summary>
    /// Records acceptance of the terms and chooses the login route. A saved Facebook session wins
    /// over a saved guest session, and with neither saved both login buttons are shown and given
    /// their handlers. go may be null when it is called from GameStartClick.
    /// </summary>
    private void GalreLorPromiseOk(GameObject go)
    {
        if (noticePanel != null)
        {
            // Closes the terms web view if the player opened it through the centre button.
            noticePanel.AnimationEndSuccess();
        }

        technoPromiseParent.SetActive(false);

        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.promiseConfirm, true);
        //로그인 세션이 있을경우 기존 로그인으로 진행.
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginFacebook)
            || CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginGalrelor))
        {
            faceBookLogin.gameObject.SetActive(false);
            joinGalreLor.gameObject.SetActive(false);

            if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginFacebook))
            {
                GetSRushGameInfoStart();
            }
            else if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginGalrelor))
            {
                // Passing the guest button lets GalreLorLoginRequest hide it; the saved guest flag
                // leads straight to the info request.
                GalreLorLoginRequest(joinGalreLor.gameObject);
            }
        }
        //세션이 없으면 로그인 선택화면 출력.
        else
        {
            faceBookLogin.gameObject.SetActive(true);
            UIEventListener.Get(faceBookLogin.gameObject).onClick = FaceBookLoginRequest;
            joinGalreLor.gameObject.SetActive(true);
            UIEventListener.Get(joinGalreLor.gameObject).onClick = GalreLorLoginRequest;
        }
    }

    /// <summary>
    /// Declining the terms offers a quit popup; OK exits the app and Cancel brings the terms popup
    /// back.
    /// </summary>
    private void GalreLorPromiseCancel(GameObject go)
    {
        technoPromiseParent.SetActive(false);
        //webView 사용시 팝업을 출력하기 전에 처리해주어야함.
        if (noticePanel != null)
        {
            noticePanel.HideWebView();
        }

        //종료팝업 출력.
        UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, CancelEventPromiseOk, CancelEventPromiseCancel, 20, 21);
    }

    private void CancelEventPromiseOk(GameObject go)
    {
        Application.Quit();
    }

    private void CancelEventPromiseCancel(GameObject go)
    {
        technoPromiseParent.SetActive(true);
    }

    /// <summary>
    /// Opens the notice panel as a web view on the terms URL and keeps a reference so accept or
    /// decline can close it.
    /// </summary>
    private void GalreLorPromiseCenter(GameObject go)
    {
        UIPanelBase uiPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL);
        if (uiPanel)
        {
            noticePanel = uiPanel as UINoticePanel;
            if (noticePanel)
            {
                noticePanel.ShowWebView(UINoticePanel.NoticeWindowType.Promise, LANVAREX.NetworkEventUrl.PromiseUrl);
            }
        }
    }
    #endregion

    #region [기존 facebook 로그인]
    /// <summary>
    /// 로그인 버튼.
    /// </summary>
    private void GalreLorLoginRequest(GameObject go)
    {
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginGalrelor))
        {
            //galrelor 프로파일 처리.
            isGalrelorLogin = true;

            if (go != null)
            {
                go.SetActive(false);
            }

            //facebook 프로파일 처리.
            facebookOauth = string.Empty;
            isFacebookLogin = false;
            faceBookLogin.gameObject.SetActive(false);

            GetSRushGameInfoStart();
        }
        else
        {
            go.SetActive(false);
            faceBookLogin.gameObject.SetActive(false);
            changeDeviceSelectRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the small loading panel, then either continues at once when Facebook is already
    /// initialised or asks FacebookManager to initialise with success and failure callbacks.
    /// </summary>
    private void FaceBookInit()
    {
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL);
        //facebook 초기화 되었는지 체크.
        if (UnitySingleton<FacebookManager>.instance.IsInitilized)
        {
            FacebookInitSuccess();
        }
        else
        {
            UnitySingleton<FacebookManager>.instance.FaceBookInit(FacebookInitSuccess, FacebookInitFail);
        }
    }

    /// <summary>
    /// After init it continues the login only when a Facebook session was saved; otherwise it just
    /// shows the Facebook button.
    /// </summary>
    private void FacebookInitSuccess()
    {
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.loginFacebook))
        {
            FaceBookLoginRequest(faceBookLogin.gameObject);
        }
        else
        {
            faceBookLogin.gameObject.SetActive(true);
        }
    }

    private void FacebookInitFail()
    {
        // Offers a retry popup: OK runs FaceBookInit again and Cancel quits the app.
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        //재시도 할껀지 안할건지.
        UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, RepeatLoginOk, RepeatLoginCancel, 0, 15);
    }

    private void RepeatLoginOk(GameObject go)
    {
        FaceBookInit();
    }

    private void RepeatLoginCancel(GameObject go)
    {
        Application.Quit();
    }

    /// <summary>
    /// Debounced for 3 s by isFacebookButtonClickDelay. If the SDK is not initialised it goes
    /// through FaceBookInit; if it is already logged in it skips the SDK login request.
    /// </summary>
    private void FaceBookLoginRequest(GameObject go)
    {
        if (isFacebookButtonClickDelay)
        {
            return;
        }

        isFacebookButtonClickDelay = true;
        facebookClickRevertTimeCurrent = Time.time;

        //facebook 초기화 되었는지 체크.
        if (UnitySingleton<FacebookManager>.instance.IsInitilized)
        {
            //로그인 상태인지 체크.
            if (UnitySingleton<FacebookManager>.instance.IsLoginState)
            {
                FacebookLoginSuccess();
            }
            else
            {
                UnitySingleton<FacebookManager>.instance.FaceBookLoginRequest(FacebookLoginSuccess, FacebookLoginFail);
                // The collider stays off while the SDK login is pending, and FacebookLoginFail
                // turns it back on.
                faceBookLogin.GetComponent<BoxCollider>().enabled = false;//ui 연타시 패드가 안먹는 현상 처리.
            }
        }
        else
        {
            FaceBookInit();
        }
    }

    /// <summary>
    /// Creates and saves a device ID if none is stored, saves the Facebook user ID, then asks the
    /// server whether this device and Facebook account already have a user.
    /// </summary>
    private void FacebookLoginSuccess()
    {
        userDeviceID = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.devices_id);
        if (UtilManager.StringNullCheck(userDeviceID) == true)
        {
            GenerateDeviceKey();
            CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.devices_id, userDeviceID);
        }

        facebookOauth = FB.UserId;
        CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.facebookOauth, facebookOauth);

        isFacebookLogin = true;
        Singleton<NetworkTableController>.instance.UserChk(userDeviceID, facebookOauth, FacebookUserChkCallBack);
    }

    private void FacebookUserChkCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            // Any '1' in the returned data counts as an existing account, so all tutorials are
            // marked done before fetching game info.
            if (data.Contains("1"))
            {
                //튜토리얼 패스 처리.
                TutorialPass();
            }

            faceBookLogin.gameObject.SetActive(false);
            joinGalreLor.gameObject.SetActive(false);
            isGalrelorLogin = false;
            GetSRushGameInfoStart();
        }
        else
        {
            // Errors other than a connection failure show nothing here.
            if (data.Contains("E_TB_CONNECTION"))
            {
                //테크노블러드 서버 연결실패 팝업 출력.
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 22, 23);
            }
        }
    }

    private void FacebookLoginFail()
    {
        faceBookLogin.GetComponent<BoxCollider>().enabled = true;//ui 연타시 패드가 안먹는 현상 처리.
    }

    /// <summary>
    /// Marks every tutorial step as complete, gives one star on a fixed list of stages, and sets
    /// the final clear stage. This overwrites the value seeded in Init.
    /// </summary>
    private void TutorialPass()
    {
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act01_TutorialGameComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act01_TutorialLobbyComplete, true);

        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act02_TutorialGameComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act02_TutorialLobbyComplete, true);

        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act03_TutorialGameComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act03_TutorialLobbyComplete, true);

        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act04_TutorialGameComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorCreateComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act04_TutorialLobbyComplete, true);

        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act05_TutorialGameComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act05_TutorialLobbyComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act05_TutorialWeaponUpgradeComplete, true);

        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act06_NoticeComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act06_TutorialCardEquipComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act06_TutorialCardGachaComplete, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.Act06_TutorialLobbyComplete, true);

        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.tutorialArmor, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.tutorialSkillCard, true);
        CustomPlayerPrefs.SetBool(LANVAREX.TutorialKey.tutorialWeapon, true);

        CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);

        // Only the first star slot is true, so each listed stage is recorded with one star.
        bool[] starList = { true, false, false, false, false };
        UnitySingleton<DataManager>.instance.StageClearStarAdd("17000001", starList);
        UnitySingleton<DataManager>.instance.StageClearStarAdd("17000002", starList);
        UnitySingleton<DataManager>.instance.StageClearStarAdd("17000003", starList);
        UnitySingleton<DataManager>.instance.StageClearStarAdd("17000004", starList);
        UnitySingleton<DataManager>.instance.StageClearStarAdd("17000005", starList);
        UnitySingleton<DataManager>.instance.StageClearStarAdd("18000001", starList);

        CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.FinalClearStage, 18000001);
    }
    #endregion

    #region [테크노블러드 신규약속]
    /// <summary>
    /// Like isGameStartClicked, never reset, so the new-game button works once per panel lifetime.
    /// </summary>
    bool isDauCalled = false;
    private void FirstGameStartClicked(GameObject go)
    {
        if(isDauCalled)
        {
            return;
        }
        isDauCalled = true;

        // Started by name, so renaming DAUAction would break this call without any compile error.
        StartCoroutine("DAUAction");
    }


    /// <summary>
    /// Waits one frame and shows a status message for 0.5 s, then closes both device-change views
    /// and continues as a guest into the game-info request.
    /// </summary>
    IEnumerator DAUAction()
    {
        yield return new WaitForEndOfFrame();
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL);

        UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 13001413);
        stateMessage.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        changeDevicePanelRoot.SetActive(false);
        changeDeviceSelectRoot.SetActive(false);
        isGalrelorLogin = true;
        GetSRushGameInfoStart();
    }

    /// <summary>
    /// Sets the deviceChange pref, which stays set until ShowNoticePanelComplete or
    /// OnApplicationQuit clears it. It also hides both start buttons (go is the flow button) and
    /// opens the code-entry popup.
    /// </summary>
    private void FlowGameStartClicked(GameObject go)
    {
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.deviceChange, true);
        firstGameStartButton.SetActive(false);
        go.SetActive(false);
        changeDevicePanelRoot.SetActive(true);
    }

    /// <summary>
    /// Reads the transfer code, keeps the raw text in savedAs, trims it with SubGap and strips
    /// backslashes. An empty code returns without sending anything. A fresh device ID is generated
    /// on every press, and it is saved only when the server accepts the code.
    /// </summary>
    private void ChangeDeviceOk(GameObject go)
    {
        if (changeDeviceInput != null)
        {
            if (!UtilManager.StringNullCheck(changeDeviceLabel.text))
            {
                changeDeviceInput.savedAs = changeDeviceLabel.text;
                changeDeviceLabel.text = UtilManager.SubGap(changeDeviceLabel.text);

                //역슬래시 제거.
                changeDeviceLabel.text = changeDeviceLabel.text.Replace("\\", string.Empty);
            }
            else
            {
                return;
            }
        }

        GenerateDeviceKey();
        Singleton<NetworkTableController>.instance.UserDeviceChangeCodeInput(userDeviceID, changeDeviceLabel.text, ChangeDeviceCallBack);
        // Disabled until the callback; only a failed response turns it back on.
        changeDeviceOkButton.collider.enabled = false;
    }

    /// <summary>
    /// On success it switches to guest mode, marks all tutorials as done, saves the new device ID
    /// and logs in directly, skipping the user check.
    /// </summary>
    private void ChangeDeviceCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            facebookOauth = string.Empty;
            isGalrelorLogin = true;
            technoOkButton.gameObject.SetActive(false);
            isFacebookLogin = false;
            faceBookLogin.gameObject.SetActive(false);
            changeDevicePanelRoot.SetActive(false);
            changeDeviceSelectRoot.SetActive(false);

            //튜토리얼 패스.
            TutorialPass();
            CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.devices_id, userDeviceID);
            Singleton<NetworkTableController>.instance.UserLogin(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), UserLoginCallBack);
        }
        else
        {
            changeDeviceOkButton.collider.enabled = true;
            if (data.Contains("E_TB_CONNECTION"))
            {
                //테크노블러드 서버 연결실패 팝업 출력.
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 22, 23);
            }
        }
    }

    /// <summary>
    /// Backs out of the code entry to the two start buttons.
    /// </summary>
    private void ChangeDeviceCancel(GameObject go)
    {
        firstGameStartButton.SetActive(true);
        flowGameStartButton.SetActive(true);
        changeDevicePanelRoot.SetActive(false);
    }

    /// <summary>
    /// Closes the code-entry popup and brings back both login buttons instead of the start buttons.
    /// </summary>
    public void ChangeDeviceRealCancel(GameObject go)
    {
        changeDevicePanelRoot.SetActive(false);
        joinGalreLor.gameObject.SetActive(true);
        faceBookLogin.gameObject.SetActive(true);
    }
    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    #region [계정별 게임 정보 조회]
    /// <summary>
    /// 계정별 게임 정보 조회.
    /// </summary>
    void GetSRushGameInfoStart()
    {
        stateMessage.gameObject.SetActive(true);
        stateMessage.text = UnitySingleton<DataManager>.instance.GetTitleText(37);
        NGUIHelper.ResetUITween(stateMessage.GetComponent<TweenAlpha>(), true);

        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL);

        //연출을 위한 딜레이 처리.
        if (IsInvoking("NetworkProtocolStart"))
        {
            CancelInvoke("NetworkProtocolStart");
        }
        Invoke("NetworkProtocolStart", 1f);
    }

    /// <summary>
    /// Picks the device ID in this order: the cached field, then the saved pref, then a newly
    /// generated one. A generated ID is not saved here; UserJoinCallBack saves it after a
    /// successful join.
    /// </summary>
    void NetworkProtocolStart()
    {
        UnitySingleton<UIManager>.instance.LoadingPanelHide();

        stateMessage.gameObject.SetActive(true);
        UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 13000267);

        if (UtilManager.StringNullCheck(userDeviceID) == true)
        {
            userDeviceID = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.devices_id);
            if (UtilManager.StringNullCheck(userDeviceID) == true)
            {
                GenerateDeviceKey();
            }
        }

        Singleton<NetworkTableController>.instance.UserChk(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), UserChkCallBack);
    }

    /// <summary>
    /// Builds the ID as the Unity device identifier plus a random suffix with one letter per entry
    /// in randDeviceKey, so 19 letters. A failed pick adds "a" instead, which keeps the length the
    /// same. It also overwrites userDeviceID as a side effect.
    /// </summary>
    private string GenerateDeviceKey()
    {
        string key1 = string.Empty;
        for (int i = 0; i < randDeviceKey.Length; i++)
        {
            try
            {
                key1 += randDeviceKey[MathHelper.GetProbability(0, randDeviceKey.Length - 1)];
            }
            catch
            {
                key1 += "a";
            }
        }

        userDeviceID = string.Empty;
        userDeviceID = SystemInfo.deviceUniqueIdentifier;
        userDeviceID += key1;

        return userDeviceID;
    }

    /// <summary>
    /// A successful check with a '1' in the data leads to login; any other successful result opens
    /// nickname creation. Of the failures, E_NULL_POST is also treated as a new user, a connection
    /// failure offers retry or quit, and any other error does nothing.
    /// </summary>
    private void UserChkCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            if (data.Contains("1"))
            {
                Singleton<NetworkTableController>.instance.UserLogin(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), UserLoginCallBack);
            }
            else
            {
                UserJoinCreateNickName();
            }
        }
        else
        {
            if (data.Contains("E_NULL_POST"))
            {
                UserJoinCreateNickName();
                return;
            }
            if (data.Contains("E_TB_CONNECTION"))
            {
                //테크노블러드 서버 연결실패 팝업 출력.
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, NetworkErrorOk, NetworkErrorCancel, 10, 24);
            }
        }
    }

    /// <summary>
    /// Repeats the same user check with the cached device ID.
    /// </summary>
    private void NetworkErrorOk(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserChk(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), UserChkCallBack);
    }

    private void NetworkErrorCancel(GameObject go)
    {
        Application.Quit();
    }

    /// <summary>
    /// A successful login starts asset bundle patching; DownloadStart hides the status text and
    /// DownloadComplete carries the chain on. E_NO_USER falls back to nickname creation.
    /// </summary>
    private void UserLoginCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            UnitySingleton<AssetBundleController>.instance.AssetBundlePatchStart(DownloadStart, DownloadComplete);
        }
        else
        {
            if (data.Contains("E_NO_USER"))
            {
                UserJoinCreateNickName();
                return;
            }
            if (data.Contains("E_TB_CONNECTION"))
            {
                //테크노블러드 서버 연결실패 팝업 출력.
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, LoginNetworkErrorOk, LoginNetworkErrorCancel, 0, 24);
            }
        }
    }

    private void LoginNetworkErrorOk(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserLogin(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), UserLoginCallBack);
    }

    private void LoginNetworkErrorCancel(GameObject go)
    {
        Application.Quit();
    }

    /// <summary>
    /// A successful join saves the device ID and runs the user check again, which then leads to
    /// login. Each of the three join errors shows the same popup, and its OK reopens the nickname
    /// entry through UserJoinError.
    /// </summary>
    private void UserJoinCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 13000265);
            nickNamePanelRoot.SetActive(false);

            CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.devices_id, userDeviceID);
            Singleton<NetworkTableController>.instance.UserChk(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), UserChkCallBack);
        }
        else
        {
            if (data.Contains("E_PLAY_USER"))
            {
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, UserJoinError, null, 0, 25);
            }
            if (data.Contains("E_NO_NICKNAME"))
            {
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, UserJoinError, null, 0, 25);
            }
            if (data.Contains("E_NO_USER_KEY"))
            {
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, UserJoinError, null, 0, 25);
            }
            if (data.Contains("E_TB_CONNECTION"))
            {
                //테크노블러드 서버 연결실패 팝업 출력.
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 22, 23);
            }
        }
    }

    private void UserJoinError(GameObject go)
    {
        UserJoinCreateNickName();
        UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 25);
    }

    /// <summary>
    /// Hides loading, opens the nickname panel with an empty label, and turns the OK button back on
    /// after a failed join.
    /// </summary>
    private void UserJoinCreateNickName()
    {
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        nickNamePanelRoot.SetActive(true);

        nickNameLabel.text = string.Empty;
        nickNameOkButton.collider.enabled = true;
    }

    /// <summary>
    /// Ignores an empty name after SubGap. Otherwise it strips backslashes, newlines, tabs and
    /// spaces, generates a fresh device ID and sends the join request, with OK disabled until
    /// UserJoinCreateNickName turns it back on.
    /// </summary>
    private void UserJoinNickNameOk(GameObject go)
    {
        nickNameLabel.text = UtilManager.SubGap(nickNameLabel.text);
        if (UtilManager.StringNullCheck(nickNameLabel.text) == true)
        {
            return;
        }
        
        //뉴라인 제거.
        nickNameLabel.text = nickNameLabel.text.Replace("\\", string.Empty);
        nickNameLabel.text = nickNameLabel.text.Replace(@"\n", string.Empty);
        nickNameLabel.text = nickNameLabel.text.Replace("\n", string.Empty);

        //탭 제거.
        nickNameLabel.text = nickNameLabel.text.Replace(@"\t", string.Empty);
        nickNameLabel.text = nickNameLabel.text.Replace(@"	", string.Empty);
        //띄어 쓰기 제거.
        nickNameLabel.text = nickNameLabel.text.Replace(@" ", string.Empty);

        GenerateDeviceKey();
        Singleton<NetworkTableController>.instance.UserJoin(userDeviceID, CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.facebookOauth), nickNameLabel.text, UserJoinCallBack);
        nickNameOkButton.collider.enabled = false;
    }

    /// <summary>
    /// Declining to enter a nickname quits the application.
    /// </summary>
    private void UserJoinNickNameCancel(GameObject go)
    {
        Application.Quit();
        return;
    }

    private void NetMessageOk(GameObject go)
    {

    }
    #endregion

    /// <summary>
    /// Example: a press at Time.time 10 blocks further presses until Time.time passes 13, with the
    /// 3 s maximum.
    /// </summary>
    void Update()
    {
        //소셜버튼 딜레이 처리.
        if (isFacebookButtonClickDelay)
        {
            if((Time.time - facebookClickRevertTimeCurrent) > facebookClickRevertTimeMax)
            {
                isFacebookButtonClickDelay = false;
            }
        }
    }

    #region [Assetbundle Function]
    private void DownloadStart()
    {
        stateMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the sound and game-table bundles by scene load, then hands off to AudioManagerStart.
    /// </summary>
    private void DownloadComplete()
    {
        List<LANVAREX.AssetBundleFromSceneInfo> infos = new List<LANVAREX.AssetBundleFromSceneInfo>();
        LANVAREX.AssetBundleFromSceneInfo info;

        info = new LANVAREX.AssetBundleFromSceneInfo();
        info.bundleName = LANVAREX.AssetBundleID.SoundResources;
        info.loadType = 0;
        infos.Add(info);

        info.bundleName = LANVAREX.AssetBundleID.GameTables;
        info.loadType = 0;
        infos.Add(info);

        UnitySingleton<AssetBundleController>.instance.AssetBundleLoadFromScene(infos.ToArray(), AudioManagerStart);
    }

    private void AudioManagerStart()
    {
        UnitySingleton<AudioManager>.instance.AudioManagerInitialize(AudioInitComplete);
    }

    /// <summary>
    /// After audio is ready it shows a status text and checks the patch file list, then continues
    /// to TablesLoad.
    /// </summary>
    private void AudioInitComplete()
    {
        stateMessage.gameObject.SetActive(true);
        UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 13001469);
        UnitySingleton<AssetBundleController>.instance.PatchFileListCheck(TablesLoad);
    }
    #endregion

    /// <summary>
    /// Starts the coroutine by name, as TableLoadComplete does, so the string must match the method
    /// name.
    /// </summary>
    void TablesLoad()
    {
        StartCoroutine("TableInfoLoad");
    }

    /// <summary>
    /// Adds two 0.5 s pauses around the reload message, then asks DataManager to load the tables
    /// and report back through TableLoadComplete.
    /// </summary>
    IEnumerator TableInfoLoad()
    {
        yield return new WaitForSeconds(0.5f);
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL);

        //리로딩 메세지.
        stateMessage.gameObject.SetActive(true);
        UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 13001413);
        
        yield return new WaitForSeconds(0.5f);

        UnitySingleton<DataManager>.instance.TableLoadFromTitle(TableLoadComplete);
    }

    void TableLoadComplete()
    {
        StartCoroutine("TableInfoLoadComplete");
    }

    /// <summary>
    /// Shows a completion message for 0.5 s, runs a one-time new-mark cleanup, then rebuilds quest
    /// state.
    /// </summary>
    IEnumerator TableInfoLoadComplete()
    {
        UnitySingleton<DataManager>.instance.SetTitleText(stateMessage, 13001414);
        yield return new WaitForSeconds(0.5f);

        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        stateMessage.gameObject.SetActive(false);
		
		// Runs once per install, guarded by OnlyOnceNewMarkRemoveConfirm: it clears inventory new
		// marks and the skill new marks each owned character has already unlocked.
		if(CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.OnlyOnceNewMarkRemoveConfirm) == false)
		{
            CustomPlayerPrefs.SetBool(LANVAREX.DataKey.OnlyOnceNewMarkRemoveConfirm, true);
            UnitySingleton<NewMarkController>.instance.CloseInventoryPanelNewMark();

			List<CUserCharList> characterList = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();
			if(characterList != null && characterList.Count > 0)
			{
                List<LANVAREX.SkillInfo> skillInfoList = new List<LANVAREX.SkillInfo>();
                skillInfoList.Clear();
                for (int i = 0; i < characterList.Count; i++)
                {
					switch(characterList[i].char_id)
					{
						case "3010001":
							skillInfoList = UnitySingleton<DataManager>.instance.GetSkillInfoList(LANVAREX.PlayerCharacterType.joun);
						break;
						case "3020001":
							skillInfoList = UnitySingleton<DataManager>.instance.GetSkillInfoList(LANVAREX.PlayerCharacterType.kuwan);
						break;
						case "3030001":
							skillInfoList = UnitySingleton<DataManager>.instance.GetSkillInfoList(LANVAREX.PlayerCharacterType.jangbi);
						break;
						case "3040001":
                            skillInfoList = UnitySingleton<DataManager>.instance.GetSkillInfoList(LANVAREX.PlayerCharacterType.jangbi);
                        break;
					}
                    
					// Example: with a level 12 character and skills unlocked at 5, 10 and 15,
					// marks are closed for the levels 5 and 10 entries.
					int characterLevel = int.Parse(characterList[i].level);
					for(int loopIndex = 0; loopIndex < skillInfoList.Count; loopIndex ++)
					{
						if(characterLevel >= skillInfoList[loopIndex].CharacterLevel)
						{
                            UnitySingleton<NewMarkController>.instance.CloseSkillPanelNewMark(characterList[i].char_id, skillInfoList[loopIndex].CharacterLevel);
						}
					}
                }
            }
        }

        StartCoroutine("QuestInfoInit");
    }

    /// <summary>
    /// Rebuilds quest prefs from the quest table and the server's completed list. Completed quests
    /// are stored as complete. Quests with an obtained item saved are flagged as new and dropped.
    /// The lowest remaining ID becomes the current quest and the rest become waiting quests.
    /// Example: table {1,2,3,4}, completed {2}, item saved for 3: current 1, waiting 4.
    /// </summary>
    IEnumerator QuestInfoInit()
    {
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL);

        DataManager dataManager = UnitySingleton<DataManager>.instance;
        List<int> keyList = new List<int>();
        foreach(int questID in dataManager.GETQuestTable.Keys)
        {
            keyList.Add(questID);
        }
        //오름차순.
        keyList.Sort();

        //완료한 퀘스트가 어느 위치까지인지 검사.
        List<CUserEndQuest> completeQuestList = UnitySingleton<NetworkTableHelper>.instance.GetEndQuestList();
        if (completeQuestList != null && completeQuestList.Count > 0)
        {
            for (int complteQuestIndex = 0; complteQuestIndex < completeQuestList.Count; complteQuestIndex++)
            {
                int completeQuestID = int.Parse(completeQuestList[complteQuestIndex].quest_id);
                CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.QuestCompleteID, completeQuestID), completeQuestID);
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.DataKey.QuestWaitID, completeQuestID));

                keyList.Remove(completeQuestID);
            }
        }

        // Removing from keyList steps the index back so the element that slides into the
        // removed slot is still checked.
        for (int remainderQuestIndex = 0; remainderQuestIndex < keyList.Count; remainderQuestIndex++)
        {
            int optainItemID = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.DataKey.QuestCompleteObtainedItem, keyList[remainderQuestIndex]));
            if (optainItemID != 0)
            {
                CustomPlayerPrefs.SetBool(LANVAREX.DataKey.QuestNew, true);

                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.DataKey.QuestWaitID, keyList[remainderQuestIndex]));

                keyList.RemoveAt(remainderQuestIndex);
                remainderQuestIndex--;
            }
        }

        //퀘스트 완료 리스트에서 할당이 안됐을 경우 현재 진행해야 하는 퀘스트가 없는 것이기때문에 초기화 시켜줌.
        CustomPlayerPrefs.DeleteRegistKey(LANVAREX.DataKey.QuestCurrentID);

        //남은 퀘스트 리스트가 존재할 경우 첫번째 값 현재진행중인 퀘스트로, 그외 리스트에 남아있는 값 진행해야하는 퀘스트로 변경.
        if (keyList != null && keyList.Count != 0)
        {
            int firstQuestID = keyList[0];
            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.QuestCurrentID, firstQuestID);
            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent, 0);
            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveMax, dataManager.GETQuestTable[firstQuestID].questAchieveMax);
            CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.QuestCurrentRewardID, dataManager.GETQuestTable[firstQuestID].questReward);
            keyList.Remove(firstQuestID);

            for (int remainderQuestIndex = 0; remainderQuestIndex < keyList.Count; remainderQuestIndex++)
            {
                CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.QuestWaitID, keyList[remainderQuestIndex]), keyList[remainderQuestIndex]);
                CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.QuestWaitAchieveCurrent, keyList[remainderQuestIndex]), 0);
                CustomPlayerPrefs.SetIntData(string.Format(LANVAREX.DataKey.QuestWaitAchieveMax, keyList[remainderQuestIndex]), dataManager.GETQuestTable[keyList[remainderQuestIndex]].questAchieveMax);

                // Waits one frame per waiting quest so the pref writes are spread over frames.
                yield return null;
            }
        }

        UnitySingleton<UIManager>.instance.LoadingPanelHide();

        //공지 팝업 스킵 처리.
        bool isChecking = CustomPlayerPrefs.GetBoolData("NoticePanelShowConfirm");
        if (isChecking == false)
        {
            UIPanelBase uiPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL);
            if (uiPanel)
            {
                noticePanel = uiPanel as UINoticePanel;
                if (noticePanel)
                {
                    noticePanel.ShowWebView(UINoticePanel.NoticeWindowType.Notice_Title, LANVAREX.NetworkEventUrl.AndroidNoticeUrl, ShowNoticePanelComplete);
                }
            }
        }
        else
        {
            ShowNoticePanelComplete();
        }
    }

    /// <summary>
    /// Final step: it saves which login was used (Facebook wins if both flags are set; a flag is
    /// only ever set true here), clears deviceChange and sets the friend limit. It then goes to the
    /// lobby, the tutorial save-point check, or the cartoon if it was never shown.
    /// </summary>
    private void ShowNoticePanelComplete()
    {
        UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();

        if(isFacebookLogin == true)
        {
            CustomPlayerPrefs.SetBool(LANVAREX.DataKey.loginFacebook, isFacebookLogin);
        }
        else if(isGalrelorLogin == true)
        {
            CustomPlayerPrefs.SetBool(LANVAREX.DataKey.loginGalrelor, isGalrelorLogin);
        }
        //디바이스 변경 로직을 타면 로그인 계정을 판단해야하기에 초기화시켜준다.
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.deviceChange, false);
        
        stateMessage.gameObject.SetActive(false);

        //친구 목록 수 제한을 상향.
        int maxCount = 30 + (UnitySingleton<NetworkTableHelper>.instance.GetUseCharacterCount() - 1) * 10;
        CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.friendMaxSize, maxCount);

        if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.DisplayedCartoons))
        {
            if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
            {
                UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
            }
            else
            {
                UnitySingleton<TutorialSavePointController>.instance.TutorialCompleteComnfirm();
            }
        }
        else
        {
            UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_CARTOON);
        }
    }

    /// <summary>
    /// Clears deviceChange so an unfinished device change is not carried over to the next launch.
    /// </summary>
    private void OnApplicationQuit()
    {
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.deviceChange, false);
    }
}

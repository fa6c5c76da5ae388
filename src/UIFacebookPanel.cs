/*
 * Facebook connect popup. Awake_Init wires the close and connect buttons and fills the labels from
 * text ids. Connect shows a notice when Facebook login is already stored. Otherwise it requests a
 * login, first initializing the Facebook manager if needed. On success it stores the login flags
 * and token and shows a popup whose button quits the application. On init or login failure it
 * calls RevertOriginalPos.
 */
using UnityEngine;
using LANVAREX;
public class UIFacebookPanel : UIPanelBase {
    public UILabel title;
    public UILabel info;
    public GameObject popupCloseBtn;
    public GameObject icon;
    public GameObject facebookConnectBtn;
    public UILabel facebookConnectLabel;

    /// <summary>
    /// True while connect presses are ignored. It is set by an accepted press and cleared by Update
    /// after maxStopTime, or by OnEnable.
    /// </summary>
    bool isButtonEnable;

    /// <summary>
    /// Time.time of the last accepted press, measured against maxStopTime seconds.
    /// </summary>
    float currentStopTime = 0.0f;
    float maxStopTime = 5.0f;

    protected override void PopupClose(GameObject go) { }

    /// <summary>
    /// Reopening the panel clears any pending press lock at once.
    /// </summary>
    void OnEnable() {
        isButtonEnable = false;
        currentStopTime = 0.0f;
    }

    public override void Awake_Init()
	{
		base.Awake_Init();
        UIEventListener.Get(popupCloseBtn).onClick = PopupCloseBtnClicked;
        UIEventListener.Get(facebookConnectBtn).onClick = FacebookConnect;
        
        UnitySingleton<DataManager>.instance.SetText(title, 13001385);
        string textString = UnitySingleton<DataManager>.instance.GetText(13001386);
        // The info label shows two text entries joined together.
        textString += UnitySingleton<DataManager>.instance.GetText(13001387);
        UnitySingleton<DataManager>.instance.SetText(info, textString);
        UnitySingleton<DataManager>.instance.SetText(facebookConnectLabel, 13001388);
    }

    public override void Init()
    {
        base.Init();
    }

    private void PopupCloseBtnClicked(GameObject go) {
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.FACEBOOK_CONNECT_PANEL);
    }

    private void FacebookConnect(GameObject go) {
        if (isButtonEnable) {
            return;
        }
        // For example, a press at 10.0 seconds makes further presses do nothing until Time.time
        // passes 15.0.
        currentStopTime = Time.time;
        isButtonEnable = true;
        if (CustomPlayerPrefs.GetBoolData(DataKey.loginFacebook) == true) {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, null, null,
             UnitySingleton<DataManager>.instance.GetText(13001417), UnitySingleton<DataManager>.instance.GetText(13001418));
        }
        else {
            // Login is requested directly when the manager is initialized, and otherwise only
            // after FacebookInitSuccess.
            if (UnitySingleton<FacebookManager>.instance.IsInitilized) {
                UnitySingleton<FacebookManager>.instance.FaceBookLoginRequest(FacebookLoginSuccess, FacebookLoginFail);
            }
            else {
                UnitySingleton<FacebookManager>.instance.FaceBookInit(FacebookInitSuccess, FacebookInitFail);
            }
        }
    }

    private void FacebookInitSuccess() {
        UnitySingleton<FacebookManager>.instance.FaceBookLoginRequest(FacebookLoginSuccess, FacebookLoginFail);
    }

    private void FacebookInitFail() {
        UnitySingleton<FacebookManager>.instance.RevertOriginalPos();
    }

    private void FacebookLoginSuccess() {
        // Swaps the stored login type from the other provider to Facebook and saves the token from
        // the manager.
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.loginGalrelor, false);
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.loginFacebook, true);
        CustomPlayerPrefs.SetStringData(LANVAREX.DataKey.facebookOauth, UnitySingleton<FacebookManager>.instance.GETAouth);
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.facebookLoginState, true);
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, FacebookLoginSuccessGameQuit, null,
             UnitySingleton<DataManager>.instance.GetText(13001417), UnitySingleton<DataManager>.instance.GetText(13001419));
    }

    private void FacebookLoginSuccessGameQuit(GameObject go) {
        Application.Quit();    
    }

    private void FacebookLoginFail() {
        UnitySingleton<FacebookManager>.instance.RevertOriginalPos();
    }

    void Update() {
        // Releases the press lock once more than maxStopTime seconds have passed since the
        // accepted press.
        if (isButtonEnable && Time.time - currentStopTime > maxStopTime) {
            isButtonEnable = false;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

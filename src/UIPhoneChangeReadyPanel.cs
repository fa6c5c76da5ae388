/*
 * Asks the user to agree to a device change, sends the request to the server and hands the
 * returned one-time code to the callback set through SetActionResult. On success it records the
 * change in prefs and destroys itself; other return codes leave it open.
 */
using System;
using UnityEngine;

/// <summary>
/// 기기 변경 약속 팝업.
/// </summary>
public class UIPhoneChangeReadyPanel : UIPanelBase
{
    public UILabel title; //약속 타이틀

    public UILabel info; //약속 내용

    public UILabel promiseButtonLabel; //약속 글 텍스트

    public UIButton promiseButton; //약속하고 계약 버튼

    public Action<bool, string> response;

    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();

        UIEventListener.Get(promiseButton.gameObject).onClick = OnPromiseClicked;

        // 타이틀
        UnitySingleton<DataManager>.instance.SetText(title, 13001376);

        // 약속 내용 텍스트 
        String phoneChangePromiseMessage = UnitySingleton<DataManager>.instance.GetText(13001377);
        // The body text is three text entries joined with no separator.
        phoneChangePromiseMessage += UnitySingleton<DataManager>.instance.GetText(13001378);
        phoneChangePromiseMessage += UnitySingleton<DataManager>.instance.GetText(13001379);

        UnitySingleton<DataManager>.instance.SetText(info, phoneChangePromiseMessage);

        UnitySingleton<DataManager>.instance.SetText(promiseButtonLabel, 13001380);

    }

    /// <summary>
    /// A null argument leaves any earlier callback in place.
    /// </summary>
    public void SetActionResult(Action<bool, string> callback = null)
    {
        if (callback != null)
        {
            response = callback;
        }
    }

    void OnPromiseClicked(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserDeviceChange(PhoneChangePromiseCallBack);

    }

    void PhoneChangePromiseCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            //기기변경을 성공하였을때 서버에서 디바이스 오티피 받아서 외부로 내보냄
            if (response != null)
            {
                response(true, UnitySingleton<NetworkTableHelper>.instance.GetDeviceOtp());
                // The callback is cleared after one call, so the code is delivered only once.
                response = null;
            }
            // This flag is saved even when no callback was set.
            CustomPlayerPrefs.SetBool(LANVAREX.DataKey.deviceChangeSuccess, true);
			Destroy(gameObject);
        }
    }

    public override void Init()
    {
        base.Init();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

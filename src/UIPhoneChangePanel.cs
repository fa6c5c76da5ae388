using UnityEngine;

/// <summary>
/// 기기 변경 팝업.
/// </summary>
public class UIPhoneChangePanel : UIPanelBase
{
    // 휴대폰 변경 준비 화면.
    public UIPhoneChangeReadyPanel phoneChangeReadyPanel;

    // 일회용 패스워드 표시 화면
    public UIPhoneChangeDisplayPanel phoneChangeDisplayPanel;

    // 닫기 버튼
    public GameObject closeButton;

    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();

        UIEventListener.Get(closeButton).onClick = OnCloseButtonClicked;

        // Only the ready page is shown at first; the code page turns on after the server confirms
        // the transfer.
        phoneChangeReadyPanel.gameObject.SetActive(true);

        phoneChangeReadyPanel.SetActionResult(OnPhoneChangePopupCallBack); //약속하기 버튼 결과 값 콜백메서드 위임

    }

    private void OnCloseButtonClicked(GameObject go)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// A true result shows the one-time code; false closes the whole transfer popup.
    /// </summary>
    void OnPhoneChangePopupCallBack(bool isResult, string code)
    {
        if (isResult) //콜백 결과값 체크
        {
            phoneChangeDisplayPanel.gameObject.SetActive(true);
            phoneChangeDisplayPanel.SetDisplayOtpCode(code);
        }
        else
        {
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

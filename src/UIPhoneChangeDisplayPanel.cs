/*
 * Shows the one-time code for a device change and copies it to the clipboard on request. The
 * parent device change panel activates it and passes the code through SetDisplayOtpCode, while
 * Awake_Init fills the fixed texts and wires the copy button.
 */
using UnityEngine;

/// <summary>
/// 기기 변경 인증번호 표시 팝업.
/// </summary>
public class UIPhoneChangeDisplayPanel : UIPanelBase
{
    public UILabel codeLabel; //인증번호 라벨
    public UILabel title; //타이틀
    public UILabel info; //소개
    public UILabel clipBoardConfirmLabel; //클립보드 확인

    public GameObject copyButton; //클립보드 복사버튼

    protected override void PopupClose(GameObject go)
    {
    }

    public override void Awake_Init()
    {
        base.Awake_Init();

        UnitySingleton<DataManager>.instance.SetText(title, 13001423);
        UnitySingleton<DataManager>.instance.SetText(info, 13001381);
        UnitySingleton<DataManager>.instance.SetText(clipBoardConfirmLabel, 13001453);

        UIEventListener.Get(copyButton).onClick = CopyButtonClicked;
    }

    public override void Init()
    {
        base.Init();
    }

    void CopyButtonClicked(GameObject go)
    {
        // While the confirm label is active and not yet faded to alpha 0, further taps are
        // ignored, so its tween is not restarted mid-play.
        if (clipBoardConfirmLabel.gameObject.activeSelf)
        {
            if (clipBoardConfirmLabel.color.a > 0.0f)
            {
                return;
            }
        }

        SangokushirushAndroid.instance.ClipboardSetText(codeLabel.text);

        NGUIHelper.ResetUITween(clipBoardConfirmLabel.GetComponent<UITweener>(), true);
        clipBoardConfirmLabel.gameObject.SetActive(true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy(); 
    }

    public void SetDisplayOtpCode(string code)
    {
        codeLabel.text = code;
    }
}

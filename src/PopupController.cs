/*
 * Shows the popup panel from UIManager and fills it through UIPopUpPanel.SetData. Header and body
 * texts come either from DataManager by index (GetText, or GetTitleText for the title variants) or
 * straight from the caller. SINGLE gives a Message popup with only an OK handler, while DOUBLE
 * adds a cancel handler. Each show stores the panel in the popup field, which SetDepth later
 * changes. The overload without handler parameters wires OK to a method that does nothing and
 * cancel to one that quits the application.
 */
using UnityEngine;

public class PopupController : UnitySingleton<PopupController>
{
    // 캐싱 팝업
    private UIPopUpPanel popup;

    /// <summary>
    /// Acts only on the most recently shown popup. Before any show call the field is null and
    /// nothing happens. In NGUI, a panel with a higher depth is drawn above panels with lower
    /// depth.
    /// </summary>
    public void SetDepth(int depth)
    {
        // 팝업이 열려있을 경우
        if (popup != null)
        {
            // 팝업의 Panel 정보를 불러와
            UIPanel panel = popup.GetComponent<UIPanel>();

            // Depth를 Controller에서 지정해 준 값으로 변경해 줍니다.
            panel.depth = depth;
        }
    }

    /// <summary>
    /// 인게임 외에서 팝업 출력
    /// </summary>
    /// <param name="popupButtonType"></param>
    public void ShowPopup(POPUP_BUTTON_TYPE popupButtonType, int headerTextIndex, int bodyTextIndex, string goodsIconName = "", string goodsValue = "")
    {
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);

        if (panel)
        {
            // The cast uses as, so a panel of another type leaves popup null and nothing is set on
            // it.
            popup = panel as UIPopUpPanel;

            if (popup)
            {
                DataManager data = UnitySingleton<DataManager>.instance;
                string headerText = data.GetText(headerTextIndex);
                string bodyText = data.GetText(bodyTextIndex);

                switch (popupButtonType)
                {
                    case POPUP_BUTTON_TYPE.SINGLE:
                        // An empty goodsIconName, which is the default, selects the Cancel panel
                        // type, and any other value selects Force. A null name does not equal
                        // string.Empty, so it also gives Force.
                        popup.SetData(UIPopUpPanel.PopUpType.Message, (goodsIconName == string.Empty) ? UIPopUpPanel.PopupPanelType.Cancel : UIPopUpPanel.PopupPanelType.Force, PopupPanelOK, null, null, headerText, bodyText, goodsIconName, goodsValue);
                        break;
                    case POPUP_BUTTON_TYPE.DOUBLE:
                        // DOUBLE wires PopupPanelCancel here, so pressing cancel on this popup
                        // quits the application.
                        popup.SetData(UIPopUpPanel.PopUpType.None, (goodsIconName == string.Empty) ? UIPopUpPanel.PopupPanelType.Cancel : UIPopUpPanel.PopupPanelType.Force, PopupPanelOK, PopupPanelCancel, null, headerText, bodyText, goodsIconName, goodsValue);
                        break;
                }
            }
        }
    }

    public void ShowPopup(POPUP_BUTTON_TYPE popupButtonType, UIEventListener.VoidDelegate ok, UIEventListener.VoidDelegate cancel, int headerTextIndex, int bodyTextIndex, string goodsIconName = "", string goodsValue = "")
    {
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);

        if (panel)
        {
            popup = panel as UIPopUpPanel;

            if (popup)
            {
                DataManager data = UnitySingleton<DataManager>.instance;
                string headerText = data.GetText(headerTextIndex);
                string bodyText = data.GetText(bodyTextIndex);

                // A value other than SINGLE or DOUBLE matches no case, so the panel is shown but
                // SetData is never called.
                switch (popupButtonType)
                {
                    case POPUP_BUTTON_TYPE.SINGLE:
                        popup.SetData(UIPopUpPanel.PopUpType.Message, (goodsIconName == string.Empty) ? UIPopUpPanel.PopupPanelType.Cancel : UIPopUpPanel.PopupPanelType.Force, ok, null, null, headerText, bodyText, goodsIconName, goodsValue);
                        break;
                    case POPUP_BUTTON_TYPE.DOUBLE:
                        popup.SetData(UIPopUpPanel.PopUpType.None, (goodsIconName == string.Empty) ? UIPopUpPanel.PopupPanelType.Cancel : UIPopUpPanel.PopupPanelType.Force, ok, cancel, null, headerText, bodyText, goodsIconName, goodsValue);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Same flow as the index overload, but the header and body strings are used as given instead
    /// of being looked up.
    /// </summary>
    public void ShowPopup(POPUP_BUTTON_TYPE popupButtonType, UIEventListener.VoidDelegate ok, UIEventListener.VoidDelegate cancel, string headerText, string bodyText, string goodsIconName = "", string goodsValue = "")
    {
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);

        if (panel)
        {
            popup = panel as UIPopUpPanel;

            if (popup)
            {
                switch (popupButtonType)
                {
                    case POPUP_BUTTON_TYPE.SINGLE:
                        popup.SetData(UIPopUpPanel.PopUpType.Message, (goodsIconName == string.Empty) ? UIPopUpPanel.PopupPanelType.Cancel : UIPopUpPanel.PopupPanelType.Force, ok, null, null, headerText, bodyText, goodsIconName, goodsValue);
                        break;
                    case POPUP_BUTTON_TYPE.DOUBLE:
                        popup.SetData(UIPopUpPanel.PopUpType.None, (goodsIconName == string.Empty) ? UIPopUpPanel.PopupPanelType.Cancel : UIPopUpPanel.PopupPanelType.Force, ok, cancel, null, headerText, bodyText, goodsIconName, goodsValue);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 타이틀에서만 사용되는 팝업 스트링 테이블 3번
    /// </summary>
    /// <param name="popupButtonType"></param>
    /// <param name="ok"></param>
    /// <param name="cancel"></param>
    /// <param name="headerTextIndex"></param>
    /// <param name="bodyTextIndex"></param>
    public void ShowPopupFromTitle(POPUP_BUTTON_TYPE popupButtonType, UIEventListener.VoidDelegate ok, UIEventListener.VoidDelegate cancel, int headerTextIndex, int bodyTextIndex)
    {
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);

        if (panel)
        {
            popup = panel as UIPopUpPanel;

            if (popup)
            {
                DataManager data = UnitySingleton<DataManager>.instance;
                // Texts are read with GetTitleText rather than GetText. The panel type is Network
                // in both cases, and no goods icon or value is passed.
                string headerText = data.GetTitleText(headerTextIndex);
                string bodyText = data.GetTitleText(bodyTextIndex);

                switch (popupButtonType)
                {
                    case POPUP_BUTTON_TYPE.SINGLE:
                        popup.SetData(UIPopUpPanel.PopUpType.Message, UIPopUpPanel.PopupPanelType.Network, ok, null, null, headerText, bodyText, string.Empty, string.Empty);
                        break;
                    case POPUP_BUTTON_TYPE.DOUBLE:
                        popup.SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.Network, ok, cancel, null, headerText, bodyText, string.Empty, string.Empty);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// String variant of the title popup; the texts go to SetData unchanged.
    /// </summary>
    public void ShowPopupFromTitle(POPUP_BUTTON_TYPE popupButtonType, UIEventListener.VoidDelegate ok, UIEventListener.VoidDelegate cancel, string headerText, string bodyText)
    {
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);

        if (panel)
        {
            popup = panel as UIPopUpPanel;

            if (popup)
            {
                switch (popupButtonType)
                {
                    case POPUP_BUTTON_TYPE.SINGLE:
                        popup.SetData(UIPopUpPanel.PopUpType.Message, UIPopUpPanel.PopupPanelType.Network, ok, null, null, headerText, bodyText, string.Empty, string.Empty);
                        break;
                    case POPUP_BUTTON_TYPE.DOUBLE:
                        popup.SetData(UIPopUpPanel.PopUpType.None, UIPopUpPanel.PopupPanelType.Network, ok, cancel, null, headerText, bodyText, string.Empty, string.Empty);
                        break;
                }
            }
        }
    }

    // 팝업 예
    private void PopupPanelOK(GameObject go)
    {
    }

    private void PopupPanelCancel(GameObject go)
    {
        // Application.Quit has no effect in the Unity editor; in a built player it closes the
        // application.
        Application.Quit();
    }
}

/*
 * Confirmation popup for a special item draw, built like the card popup but without label
 * repositioning or a jewel line. SetData fills the title, three explanation labels and a cost icon
 * and amount, and stores the two callbacks. Each button runs its callback, if set, then
 * AnimationEndSuccess. OnEnable registers the popup with LobbyController as the cached stuff
 * popup.
 */
using UnityEngine;

public class UIGachaSpecialStuffPopupPanel : UIPanelBase
{
    public UIButton OKButton;
    public UIButton CancelButton;
    
    public UILabel TitleLabel;
    public UILabel ExplanationTop;
    public UILabel ExplanationLeft;
    public UILabel ExplanationRight;
    
    public UISprite iconGoods;
    public UILabel goodsValue;
    
    private UIEventListener.VoidDelegate mEvent;
    private UIEventListener.VoidDelegate mCancelEvent;
    
    void OnEnable()
    {
        Singleton<LobbyController>.instance.SetGachaStuffPopupPanelCache(this);
    }
    
    public override void Awake_Init ()
    {
        base.Awake_Init ();
        
        UIEventListener.Get(OKButton.gameObject).onClick = ClickEvent;
        UIEventListener.Get(CancelButton.gameObject).onClick = CancelClickEvent;
    }
    
    protected override void PopupClose (GameObject go)
    {
        
    }
    
    /// <summary>
    /// info must hold at least three strings. goodsNumber is shown exactly as passed.
    /// </summary>
    public void SetData (string titleLabel, string[] info, string goodsName, string goodsNumber, UIEventListener.VoidDelegate _event, UIEventListener.VoidDelegate _cancelEvnet, params object[] popupInfo)
    {
        TitleLabel.text = titleLabel;
        ExplanationTop.text = info[0];
        ExplanationLeft.text = info[1];
        ExplanationRight.text = info[2];
        iconGoods.spriteName = goodsName;
        goodsValue.text = string.Format("{0}", goodsNumber); 
        
        mEvent = _event;
        mCancelEvent = _cancelEvnet;
    }
    
    void ClickEvent (GameObject go)
    {
        if (mEvent != null)
        {
            mEvent (go);
        }
        AnimationEndSuccess ();
    }
    
    void CancelClickEvent (GameObject go)
    {
        if (mCancelEvent != null)
        {
            mCancelEvent (go);
        }
        AnimationEndSuccess ();
    }
    
}

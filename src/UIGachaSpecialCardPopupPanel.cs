/*
 * Confirmation popup for a special card draw. SetData fills the title, three explanation labels, a
 * cost icon and amount, and the player's jewel line, and stores the OK and cancel callbacks. Each
 * button runs its stored callback, if any, then AnimationEndSuccess. On enable the popup registers
 * itself with LobbyController as the cached card popup.
 */
using UnityEngine;

public class UIGachaSpecialCardPopupPanel : UIPanelBase 
{
    public enum PopUpType
    {
        None,
        Message,
    };

    public UIButton OKButton;
    public UIButton CancelButton;

    public UILabel TitleLabel;
    public UILabel ExplanationTop;
    public UILabel ExplanationLeft;
    public UILabel ExplanationRight;

    public UISprite iconGoods;
    public UILabel goodsValue;

    public UILabel remainderJewel;  //보유한잼

    public const string money = "image_gold";
    public const string jewel = "image_jewel";
    public const string mandu = "image_mandu";
    public const string upstone = "image_upstone";
    public const string yen = "icon_yen";

    /// <summary>
    /// Replaced on every SetData call; when null, the button only runs AnimationEndSuccess.
    /// </summary>
    private UIEventListener.VoidDelegate mEvent;
    private UIEventListener.VoidDelegate mCancelEvent;
    
    void OnEnable()
    {
        Singleton<LobbyController>.instance.SetGachaCardPopupPanelCache(this);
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
    /// info needs at least three entries, for the top, left and right labels, or the indexing
    /// throws. The left and right labels are moved to x = -105 and x = 52, with y and z reset to 0.
    /// </summary>
    public void SetData (string titleLabel, string[] info, string goodsName, string goodsNumber, UIEventListener.VoidDelegate _event, UIEventListener.VoidDelegate _cancelEvnet, params object[] popupInfo)
    {
        TitleLabel.text = titleLabel;
        ExplanationTop.text = info[0];
        ExplanationLeft.text = info[1];
        ExplanationLeft.transform.localPosition = Vector3.right * -105f;
        ExplanationRight.text = info[2];
        ExplanationRight.transform.localPosition = Vector3.right * 52f;
        iconGoods.spriteName = goodsName;
        goodsValue.text = string.Format("{0}", goodsNumber); 
        
        // Until the tutorial-all-clear flag is nonzero, the line shows a fixed 5 instead of the
        // cash value from NetworkTableHelper.
        if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
        {
            remainderJewel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001350), 5);  
        }
        else
        {
            remainderJewel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001350), UnitySingleton<NetworkTableHelper>.instance.GetGoods().cash);  
        }
        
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

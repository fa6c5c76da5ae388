/*
 * Small loading overlay whose label text comes from title text 13001443. Callers can show or hide
 * its black backdrop and its label separately.
 */
using UnityEngine;

public class UILittleLoadingPanel : UIPanelBase 
{
    public UILabel label;
    public GameObject deepBlack;
    
    void OnEnable()
    {
        // The text is reset on every enable, so label text set elsewhere does not carry over.
        UnitySingleton<DataManager>.instance.SetTitleText (label, 13001443 );
    }
    
    public override void Awake_Init ()
    {
        base.Awake_Init();
        
    }
    public override void Init ()
    {
        base.Init ();
    }
    
    public void SetDeepBlackActive(bool isActive)
    {
        deepBlack.SetActive (isActive);
    }
    
    public void SetLabelActivate(bool isActive)
    {
        label.gameObject.SetActive (isActive);
    }
    
    protected override void PopupClose (GameObject go)
    {
        
    }
    
    void Update()
    {

    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

/*
 * Runs the gacha box-opening animation and then hands off to the pick result panel. SetQuality
 * picks the closed box sprite for the grade and schedules SetInfo one second later. SetInfo plays
 * a sound and shakes the box, and ScaleAnimtaionStart then swaps the sprite to its open form and
 * replays the light tween. ChangeView fills the icon and amount from the booster log, shows the
 * result panel and arms a click on the box background. That click fades the light to black,
 * ShowInfo hides the animations and fades back, and EndEvent destroys the panel.
 */
using UnityEngine;
using LANVAREX;


public class UIEquipItemPickResultPanel : UIPanelBase
{
    public UISprite m_BGSprite;
    public GameObject m_ThreeLight;
    public UISprite m_BoxSprite;
    public TweenScale m_LightObject;
    /// <summary>
    /// Only assigned in SetQuality, so SetQuality must run before the background click reaches
    /// WaitShowInfo or ShowInfo.
    /// </summary>
    private TweenColor m_LightColor;

    public GameObject m_AnimationObject;
    public GameObject m_Animation2Object;

    public UISprite stuffResultIcon;
    public UILabel stuffResultAmount;
    public UISprite m_GradeText;

    LANVAREX.GachaType gachaType = GachaType.NONE;

    /// <summary>
    /// When true, ChangeView gives the result panel a close button instead of a repick button.
    /// </summary>
    bool isExternalCall;
    /// <summary>
    /// Lets only the first background click start the fade; it is reset only in Awake_Init.
    /// </summary>
    bool isLightClicked;

    /// <summary>
    /// The delay between shake steps, and how long the shake lasts before it is stopped and the box
    /// opens.
    /// </summary>
    public float m_fShakeIntervalTime = 0.1f;
    public float m_fShakeFullTime = 3.0f;

    public override void Awake_Init()
    {
        base.Awake_Init();

        isLightClicked = false;
        isExternalCall = false;
    }

    public override void Init()
    {
        base.Init();
    }

    public void SetExternalCall(bool isexternalCall)
    {
        isExternalCall = isexternalCall;
    }

    public void SetGachaType(LANVAREX.GachaType type)
    {
        gachaType = type;
    }

    public void SetQuality(LANVAREX.GachaType gachaGrade)
    {
        m_LightColor = m_LightObject.GetComponent<TweenColor>();

        switch(gachaGrade)
        {
            // Any other grade leaves the box sprite unchanged.
            case LANVAREX.GachaType.STUFF_BASE: m_BoxSprite.spriteName = "gacha_nomal_close"; break;
            case LANVAREX.GachaType.STUFF_SPECIAL: m_BoxSprite.spriteName = "gacha_rare_close"; break;
        }

        // Cancels a pending SetInfo, so several calls within one second still start only one
        // shake.
        if (IsInvoking("SetInfo"))
        {
            CancelInvoke("SetInfo");
        }

        Invoke("SetInfo", 1.0f);
    }

    protected override void PopupClose(GameObject go) { }

    public void SetInfo()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("TakeCardSoundEffects", false, 0.0f);

        // Adds a new RollingShake component on each call; it is stopped by AllStopShake after
        // m_fShakeFullTime.
        RollingShake iconShakeObject = m_BoxSprite.gameObject.AddComponent<RollingShake>();
        iconShakeObject.revertShakeScaling = 0.3f;
        iconShakeObject.isRevertBasePos = true;
        iconShakeObject.SETShakeDelay = m_fShakeIntervalTime;
        iconShakeObject.StartShake(iconShakeObject, true);
        iconShakeObject.Invoke("AllStopShake", m_fShakeFullTime);

        // With the defaults, the shake stops at 3.0 seconds and the box opens at 3.1 seconds, just
        // after it.
        Invoke("ScaleAnimtaionStart", m_fShakeFullTime + 0.1f);
    }

    private void ScaleAnimtaionStart()
    {
        // Turns the closed sprite name into its open counterpart, for example "gacha_rare_close"
        // becomes "gacha_rare_open".
        m_BoxSprite.spriteName = m_BoxSprite.spriteName.Replace("close", "open");

        NGUIHelper.ResetUITween(m_LightObject, true, false, 0.0f, true);
    }

    public void ChangeView()
    {
        m_Animation2Object.SetActive(true);

        LANVAREX.TableStuff stuffInfo = UnitySingleton<DataManager>.instance.GetStuffInfo(UnitySingleton<NetworkTableHelper>.instance.GetBoosterLog().item_id);

        stuffResultIcon.spriteName = stuffInfo.iconName;
        stuffResultAmount.text = UnitySingleton<NetworkTableHelper>.instance.GetBoosterLog().amount;

        // The grade sprite is set only for a stuff entry with a non-zero id; otherwise it is left
        // as it was.
        if(stuffInfo.id != 0)
        {

            if (stuffInfo.itemGrade != string.Empty || stuffInfo.itemGrade != "0" || stuffInfo.itemGrade != null)
            {
                string itemGrade = stuffInfo.itemGrade;

                // A grade such as "3" selects sprite "grade_3", while an empty grade or "0" hides
                // the grade sprite.
                if (!string.IsNullOrEmpty(itemGrade) && itemGrade != "0")
                {
                    m_GradeText.spriteName = string.Format("grade_{0}", itemGrade);
                }
                else
                {
                    m_GradeText.gameObject.SetActive(false);
                }
            }
            
        }
		
        // If the result panel is already active, it is hidden before ShowPanel below brings it up
        // again.
        if (UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.PICK_RESULT_PANEL))
        {
            UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.PICK_RESULT_PANEL);
        }

        UIGachaResultPanel tPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.PICK_RESULT_PANEL, false) as UIGachaResultPanel;
        if (tPanel)
        {
            if (isExternalCall) tPanel.SetButtonState(GachaButtonType.CLOSE);
            else tPanel.SetButtonState(GachaButtonType.REPICK);

            // Sets a fixed depth of 1005 on the result panel.
            tPanel.SetPanelDepth(1005);

            // If any text lookup or the string handling throws, the catch fills the panel with a
            // fixed icon name and fixed text ids instead. Literal "\n" sequences in the
            // description become real line breaks.
            try
            {
                tPanel.SetGachaResultInfo(this.gachaType, stuffInfo.iconName, string.Empty, 
                    string.Empty, string.Empty, 
                    UnitySingleton<DataManager>.instance.GetStufftxtInfo(stuffInfo.text1).nameText,
                    UnitySingleton<DataManager>.instance.GetStufftxtInfo(stuffInfo.text2).hanText.Replace("\\n", "\n"), UnitySingleton<DataManager>.instance.GetStufftxtInfo(stuffInfo.text1).hanText, string.Empty, string.Empty, string.Empty, 0);
            }
            catch
            {
                tPanel.SetGachaResultInfo(this.gachaType, "icon_upgradestone", string.Empty,
                    string.Empty, string.Empty,
                    UnitySingleton<DataManager>.instance.GetStufftxtInfo(27000029).nameText,
                    UnitySingleton<DataManager>.instance.GetStufftxtInfo(27000030).hanText.Replace("\\n", "\n"), UnitySingleton<DataManager>.instance.GetStufftxtInfo(27000029).hanText, string.Empty, string.Empty, string.Empty, 0);
            }
        }

        // Looks for a child named "BG" under the box sprite's parent; if there is none, no click
        // is wired and the closing fade never starts.
        Transform boxBackGround = m_BoxSprite.transform.parent.FindChild("BG");

        if (boxBackGround)
        {
            UIEventListener.SetOnClickEvent(boxBackGround.gameObject, new UIEventListener.VoidDelegate(WaitShowInfo));
        }
    }

    private void WaitShowInfo(GameObject go)
    {
        if (isLightClicked) return;

        isLightClicked = true;

        // When the tween ends, it calls the named method on this gameObject. This chains
        // WaitShowInfo to ShowInfo and then to EndEvent.
        m_LightColor.eventReceiver = gameObject;
        m_LightColor.callWhenFinished = "ShowInfo";

        NGUIHelper.SetTweenColor(m_LightColor, Color.clear, Color.black, 0.5f);
    }

    public void ShowInfo()
    {
        m_AnimationObject.SetActive(false);
        m_Animation2Object.SetActive(false);
        
        m_LightColor.eventReceiver = gameObject;
        m_LightColor.callWhenFinished = "EndEvent";

        NGUIHelper.SetTweenColor(m_LightColor, Color.black, Color.clear, 0.5f);
    }

    public void EndEvent()
    {
        Destroy(gameObject);
    }

    public override void OnDestroy()
    {
        // Clears the lobby's gacha flag however the panel is destroyed, whether through EndEvent
        // or otherwise.
        Singleton<LobbyController>.instance.GETIsGachaState = false;
        base.OnDestroy();
    }
}

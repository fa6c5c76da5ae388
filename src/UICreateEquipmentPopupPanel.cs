using UnityEngine;
using LANVAREX;

/// <summary>
/// Popup that shows the newly crafted item, with a background glow effect.
/// </summary>
public class UICreateEquipmentPopupPanel : UIPanelBase {

    public UISprite itemIcon;


    /////// 아이템 기본 정보
    // 아이템 등급
    public UISprite itemGradeStar;
    public UISprite itemGrade;
    // 아이템 레벨
    public UILabel itemLevel;
    // 아이템 이름
    public UILabel itemName;
    // 아이템 정보
    public UILabel itemInfo;

    // 확인 버튼
    public GameObject okButton;
    public UILabel okButtonName;

    public GameObject particleShineAura;    // 배경 이펙트

    protected override void PopupClose(GameObject go) {
    }

    void OnEnable() {
        // Registers itself with LobbyController every time it is enabled, so the controller
        // reaches the current instance.
        Singleton<LobbyController>.instance.SetCreateEquipPopupPanelCache(this);
        UnitySingleton<DataManager>.instance.SetText(okButtonName, (int)TEXT_LOBBY.OK);
    }

    public override void Awake_Init() {
        base.Awake_Init();
    }

    public override void Init() {
        base.Init();
        // The glow is created once in Init and destroyed in OnDestroy; SetItem only turns it back
        // on.
        shineAura = UnitySingleton<ResourceManager>.instance.LoadPrefap(particleShineAura, this.gameObject, Vector3.zero, Vector3.zero);
        shineAura.transform.parent = transform;
        // Placed 135 units above the panel's centre.
        shineAura.transform.localPosition = Vector3.up * 135;
        shineAura.SetActive(true);

        UIEventListener.Get(okButton.gameObject).onClick = OkButtonClick;
    }


    private GameObject shineAura;           // 제작 버튼 눌렀을때 나오는 빛 효과

    void OkButtonClick(GameObject go) {
        // Closes the event panel first, then goes on with the tutorial step and the success
        // animation.
        Singleton<CommandManager>.instance.Excute( UICreateEquipmentEventPanel.eventPanelClose );
        // 설명서 체크
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
        AnimationEndSuccess();
    }

    /// <summary>
    /// 장비팝업 창 설정 (무기는 데이지 수치를 설정하고, 방어구는 hp나 ap 같은 스텟을 설정함)
    /// </summary>
    public void SetItem(string iconName, string gradeStar, string grade, string level, string name, string info, int damage) {
        // 아이템 팝업 레이아웃
        itemIcon.spriteName = iconName;
        itemGradeStar.spriteName = string.Format("star_{0}", gradeStar);
        itemGrade.spriteName = string.Format("grade_{0}", grade);
        itemName.text = name;
        itemLevel.text = string.Format("{0}", level);
        // The info text is a format string; here {0} is filled with the damage value.
        itemInfo.text = string.Format( info, damage );
        if ( shineAura != null ) {
            shineAura.SetActive(true);
        }
    }

    /// <summary>
    /// 장비팝업 창 설정 (무기는 데이지 수치를 설정하고, 방어구는 hp나 ap 같은 스텟을 설정함)
    /// </summary>
    public void SetItem(string iconName, string gradeStar, string grade, string level, string name, string info, string[] infoValues) {
        // 아이템 팝업 레이아웃
        itemIcon.spriteName = iconName;
        itemGradeStar.spriteName = string.Format("star_{0}", gradeStar);
        itemGrade.spriteName = string.Format("grade_{0}", grade);
        itemName.text = name;
        itemLevel.text = string.Format("{0}", level);
        // For armour, each info value fills {0}, {1}... in order; any placeholder without a value
        // makes string.Format throw.
        itemInfo.text = string.Format(info, infoValues);
        if (shineAura != null) {
            shineAura.SetActive(true);
        }
    }

    public override void OnDestroy() {
        if ( shineAura != null ) {
            Destroy(shineAura);
        }
        base.OnDestroy();
    }

}

/*
 * Runs the item upgrade presentation: a gauge fills for about three seconds, then a success or
 * failure sequence plays, chosen by the flag passed to SetIcon. After that the item's level is
 * written back to the inventory, and the panel is set to close on a click four seconds later.
 * OnEnable resets the widgets and spawns particle objects, and OnDisable destroys them, so each
 * showing starts from the same state. SetIcon starts the repeating UpGradeGageBarUpdate, which
 * drives the rest of the flow. Success and failure each show two result labels 0.3 s apart, and
 * their animation-finished callbacks are handled by UIInventoryUpgradeTween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 
/// UI 인벤토리 강화 패널
/// 강화 이펙트 효과 연출
/// 
/// </summary>

public class UIInventoryUpgradePanel : UIPanelBase 
{

    /// <summary>
    /// Scene references wired in the inspector; every one is dereferenced without null checks in
    /// OnEnable or the sequence methods.
    /// </summary>
    public UISprite itemIcon;
    public UISprite itemGrade;
    public UISprite itemStarGrade;
    public UnityEngine.GameObject particleMagicRingAura;
    public UnityEngine.GameObject particleShineAura;
    public UnityEngine.GameObject particleFireWorks;
    public UnityEngine.GameObject upgradeFireWorksGroup;
    public UISprite itemEffect;
    public UnityEngine.GameObject failBlackLight;
    public UISprite itemPopup;
    public UILabel itemLevel;
    public UILabel resultValueBegin;
    public UILabel resultValueEnd;
    public UILabel itemPopupInfo;
    public UISprite leftItemOutLiner;
    public UISprite rightItemOutLiner;
    public UISlider upGradeGage;

    /// <summary>
    /// Instances spawned in OnEnable and destroyed in OnDisable; they are separate from the prefab
    /// fields above.
    /// </summary>
    private GameObject shineAura;
    private GameObject magicAura;
    private GameObject fireWorks;
    /// <summary>
    /// Start positions for the two result labels, assigned in OnEnable before any sequence can read
    /// them.
    /// </summary>
    private Vector3 successFromBeginPos;
    private Vector3 successFromEndPos;
    private Vector3 failFromBeginPos;
    private Vector3 failFromEndPos;
    private int itemId;
    private int itemIndex;
    /// <summary>
    /// Set by SetIcon; true selects the success sequence when the gauge fills.
    /// </summary>
    private bool isResult;
    /// <summary>
    /// Suffixes appended to "UpgradeComplete" to build callback message names, e.g.
    /// "UpgradeComplete" + keyFailEnd gives UpgradeCompleteFailEnd, which UIInventoryUpgradeTween
    /// defines.
    /// </summary>
    public readonly string keySuccessBegin = "SuccessBegin";
    public readonly string keySuccessEnd = "SuccessEnd";
    public readonly string keyFailBegin = "FailBegin";
    public readonly string keyFailEnd = "FailEnd";
    /// <summary>
    /// Becomes true once the gauge has filled, so that any later gauge tick cancels itself instead
    /// of running the result twice.
    /// </summary>
    private bool isUpgradeActionState;
    private InventoryType inventoryType;
    /// <summary>
    /// One firework instance per child of upgradeFireWorksGroup, index-matched to those children.
    /// </summary>
    private List<GameObject> fireWorksList = new List<GameObject>();

    /// <summary>
    /// 인벤토리 강화 패널 닫기
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
        
    }

    /// <summary>
    /// Resets every widget touched by the previous run, so a re-enabled panel does not show an old
    /// result or a full gauge.
    /// </summary>
    private void OnEnable()
    {
        failBlackLight.SetActive(false);
        itemPopup.gameObject.SetActive(false);
        itemPopup.GetComponent<TweenScale>().enabled = false;
        itemEffect.gameObject.SetActive(true);
        NGUIHelper.ResetUITween(itemEffect.GetComponent<UITweener>(), true, false, 0, true);
        // Both the slider value and the foreground's local position are reset, so the bar is drawn
        // empty from the first frame.
        upGradeGage.value = 0;
        upGradeGage.transform.FindChild("Foreground").localPosition = Vector3.zero;
        upGradeGage.gameObject.SetActive(true);
        resultValueBegin.gameObject.SetActive(false);
        resultValueEnd.gameObject.SetActive(false);
        isUpgradeActionState = false;
        // Success labels start at (-250, 224) and (250, 224); failure labels start at the same x
        // values at y = -8.5.
        successFromBeginPos = Vector3.right * -250 + Vector3.up * 224;
        successFromEndPos = Vector3.right * 250 + Vector3.up * 224;
        failFromBeginPos = Vector3.right * -250 + Vector3.up * -8.5f;
        failFromEndPos = Vector3.right * 250 + Vector3.up * -8.5f;
        //강화 슈퍼이펙트(흩뿌려지는 파티클)
        shineAura = UnitySingleton<ResourceManager>.instance.LoadPrefap(
            particleShineAura, gameObject);
        // Each spawned effect is reparented to this panel, so it moves with the panel and is shown
        // at its origin.
        shineAura.transform.parent = transform;
        shineAura.transform.localPosition = Vector3.zero;
        shineAura.SetActive(false);
        //강화 배경 이펙트(마법진)
        magicAura = UnitySingleton<ResourceManager>.instance.LoadPrefap(
                    particleMagicRingAura, gameObject);
        magicAura.transform.parent = transform;
        magicAura.transform.localPosition = Vector3.zero;
        magicAura.SetActive(true);
        // Loaded by resource path rather than from an inspector reference, then placed 315 units
        // below the panel center with its scale reset to one.
        fireWorks = UnitySingleton<ResourceManager>.instance.LoadPrefap(
            ParticlesPath.MainGameParicles + "MainGame_Fireworks_RocketBurningTwinkle2");
        fireWorks.transform.parent = transform;
        fireWorks.transform.localPosition = Vector3.up * -315;
        fireWorks.transform.localScale = Vector3.one;
        fireWorks.SetActive(false);
        // OnDisable destroys these objects but does not empty the list, so clearing here keeps
        // index i pointing at the instance just added.
        fireWorksList.Clear();
        for (int i = 0; i < upgradeFireWorksGroup.transform.childCount; i++)
        {
            fireWorksList.Add(UnitySingleton<ResourceManager>.instance.LoadPrefap(particleFireWorks, gameObject));
            fireWorksList[i].transform.parent = transform;
            // World position is copied from the matching group child after reparenting, e.g. four
            // children give four fireworks at those four spots.
            fireWorksList[i].transform.position = upgradeFireWorksGroup.transform.GetChild(i).position;
            fireWorksList[i].SetActive(false);
        }

        //인벤토리 강화 튜토리얼
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
        {
            // Runs only while the tutorial-clear value is 0, on every enable of the panel.
            CustomPlayerPrefs.SetStringData(TutorialKey.tutorialUpstone, 0.ToString());

            //강화 돌 골드 소비량 변경
            Singleton<LobbyController>.instance.SetGoodsFlushInfo("0", "0", "6", "0");
        }
    }

    /// <summary>
    /// Undoes OnEnable: the click handler is released and every spawned effect is destroyed;
    /// PanelClose reaches this by deactivating the object.
    /// </summary>
    private void OnDisable()
    {
        failBlackLight.SetActive(false);
        //팝업 블랙 텍스쳐 이벤트 해제
        UIEventListener.ReleaseListener(popUpBlackTexture);
        //동적 할당된 오브젝트 파괴
        if (shineAura != null) { Destroy(shineAura); }
        if (fireWorksList != null && fireWorksList.Count > 0)
        {
            for (int i = 0; i < fireWorksList.Count; i++)
            {
                if (fireWorksList[i] != null) { Destroy(fireWorksList[i]); }
            }
        }
        if (magicAura != null) { Destroy(magicAura); }
        if (fireWorks != null) { Destroy(fireWorks); }
    }

    /// <summary>
    /// 인벤토리 강화 초기화
    /// </summary>
    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    /// <summary>
    /// 인벤토리 강화 업데이트
    /// </summary>
    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// 강화 성공 이벤트
    /// </summary>
    private void UpgradeSuccess()
    {
        // A stored counter is kept per item index; success overwrites it with 0 whatever it held.
        int _cheatValue = CustomPlayerPrefs.GetIntData(string.Format(DataKey.UpgradeItem, itemIndex));

        //현재 해당 아이템의 강화에 실패한 누적 확률 초기화
        _cheatValue = 0;
        CustomPlayerPrefs.SetIntData(string.Format(DataKey.UpgradeItem, itemIndex), _cheatValue);

        itemPopupInfo.text = UnitySingleton<DataManager>.instance.GetText(13100049);
        // Started by name; it lights the fireworks in the list one at a time while the rest of the
        // success effects switch on below.
        StartCoroutine("SuccessFireWorksEvent");
        //강화 게이지 비활성화
        upGradeGage.gameObject.SetActive(false);
        //강화 배경 이펙트 비활성화
        magicAura.SetActive(false);
        //강화 성공 이펙트 활성화
        shineAura.SetActive(true);
        //폭죽 이펙트 활성화
        fireWorks.SetActive(true);

        // The result text animation starts only after the gauge is hidden and the success effects
        // are switched on.
        SuccessEventBegin();
    }

    /// <summary>
    ///  성공 연출 처음
    /// </summary>
    private void SuccessEventBegin()
    {
        resultValueBegin.gradientTop = CustomColor.NguiUpgradeSuccessTop;
        resultValueBegin.gradientBottom = CustomColor.NguiUpgradeSuccessBottom;
        resultValueBegin.text = UnitySingleton<DataManager>.instance.GetText(13100050);
        resultValueBegin.transform.localPosition = successFromBeginPos;
        resultValueBegin.gameObject.SetActive(true);
        resultValueBegin.GetComponent<iTweenPath>().enabled = true;
        NGUIHelper.ResetUITween(resultValueBegin.GetComponent<TweenRotation>(), true, false, 0, true);
        resultValueBegin.GetComponent<TweenRotation>().enabled = true;
        // Scales the label from 15 times its size down to normal over 0.4 s, while it travels
        // along the path.
        NGUIHelper.SetTweenScale(resultValueBegin.GetComponent<TweenScale>(), Vector3.one * 15, Vector3.one, 0.4f);
        NGUIHelper.ResetUITween(resultValueBegin.GetComponent<TweenAlpha>(), true, false, 0, true);
        resultValueBegin.GetComponent<TweenAlpha>().enabled = true;

        // Moves the label along the named iTween path at 80 units per second. When it arrives,
        // iTween sends UpgradeCompleteSuccessBegin to the label's object.
        iTween.MoveTo(resultValueBegin.gameObject, iTween.Hash("path", iTweenPath.GetPath("Succes_Begin"),
            "speed", 80f, "easetype", iTween.EaseType.linear, "oncomplete", "UpgradeComplete" + keySuccessBegin));

        // Cancelling a pending call first prevents a second end label from being scheduled if this
        // runs again within 0.3 s.
        if (IsInvoking("SuccessEventEnd"))
        {
            CancelInvoke("SuccessEventEnd");
        }
        Invoke("SuccessEventEnd", 0.3f);
    }

    /// <summary>
    /// 성공 연출 끝
    /// </summary>
    private void SuccessEventEnd()
    {
        // Mirrors SuccessEventBegin for the second label, using the "Succes_End" path and the
        // SuccessEnd callback name.
        resultValueEnd.gradientTop = CustomColor.NguiUpgradeSuccessTop;
        resultValueEnd.gradientBottom = CustomColor.NguiUpgradeSuccessBottom;
        resultValueEnd.text = UnitySingleton<DataManager>.instance.GetText(13100051);
        resultValueEnd.transform.localPosition = successFromEndPos;
        resultValueEnd.gameObject.SetActive(true);
        resultValueEnd.GetComponent<iTweenPath>().enabled = true;
        NGUIHelper.ResetUITween(resultValueEnd.GetComponent<TweenAlpha>(), true, false, 0, true);
        resultValueEnd.GetComponent<TweenRotation>().enabled = true;
        NGUIHelper.SetTweenScale(resultValueEnd.GetComponent<TweenScale>(), Vector3.one * 15, Vector3.one, 0.4f);
        NGUIHelper.ResetUITween(resultValueEnd.GetComponent<TweenAlpha>(), true, false, 0, true);
        resultValueEnd.GetComponent<TweenAlpha>().enabled = true;

        iTween.MoveTo(resultValueEnd.gameObject, iTween.Hash("path", iTweenPath.GetPath("Succes_End"),
            "speed", 80f, "easetype", iTween.EaseType.linear, "oncomplete", "UpgradeComplete" + keySuccessEnd));
    }

    /// <summary>
    /// Activates one firework every 0.5 s, so with four group children the last one lights 1.5 s
    /// after the first. An empty list ends at once.
    /// </summary>
    private IEnumerator SuccessFireWorksEvent()
    {
        int currentIndex = 0;
        while(currentIndex < fireWorksList.Count)
        {
            fireWorksList[currentIndex].SetActive(true);
            currentIndex++;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 강화 실패 이벤트
    /// </summary>
    private void UpgradeFail()
    {

        // Each failure adds 5 to the stored counter for this item index, e.g. three failures in a
        // row store 15, until a success resets it.
        int _cheatValue = CustomPlayerPrefs.GetIntData(string.Format(DataKey.UpgradeItem, itemIndex));

        //아이템에 강화 실패하면 해당 아이템에 대한 누적 성공 확률이 5% 씩 상승한다.
        _cheatValue += 5;
        CustomPlayerPrefs.SetIntData(string.Format(DataKey.UpgradeItem, itemIndex), _cheatValue);

        // Removing only "Lv" leaves a leading space, e.g. "Lv 7" gives " 7"; Convert.ToInt32
        // accepts surrounding whitespace, so this parses to 7.
        string _itemLevel = itemLevel.text.Replace("Lv", string.Empty);
        int _itemLevelInt = System.Convert.ToInt32(_itemLevel);
        int _upgradeValue = 0;
        // The base probability comes from the data table for the item's type and current level;
        // any other inventory type leaves it at 0.
        switch (inventoryType)
        {
            case InventoryType.WEAPON:
                _upgradeValue = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemId, _itemLevelInt).levelUpProbability;
                // For weapons under the event, the probability is multiplied by
                // LorrovioEventInfo.equipUp and truncated. For example, with a multiplier of 1.5,
                // 25 becomes 37.
                if (Singleton<LobbyController>.instance.LorrovioEventConfirm(DataKey.LorrovioThumEventEquipUpgrade, itemIndex))
                {
                    float _value = _upgradeValue * LorrovioEventInfo.equipUp;
                    _upgradeValue = (int)_value;
                }
                
                break;
            case InventoryType.ARMOR:
                _upgradeValue = UnitySingleton<DataManager>.instance.GetArmorInfo(itemId, _itemLevelInt).levelUpProbability;
                break;
            case InventoryType.CARD:
                _upgradeValue = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemId, _itemLevelInt).levelUpProbability;
                break;
        }
        // The failure text is filled with the base probability and the already-updated counter
        // value.
        itemPopupInfo.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13100048), _upgradeValue, _cheatValue);
        failBlackLight.SetActive(true);
        magicAura.SetActive(false);
        // Each tween is reset to its start before being enabled, so the dark overlay replays from
        // the beginning on every failure.
        NGUIHelper.ResetUITween(failBlackLight.GetComponent<TweenPosition>(), true, false, 0, true);
        failBlackLight.GetComponent<TweenPosition>().enabled = true;
        NGUIHelper.ResetUITween(failBlackLight.GetComponent<TweenAlpha>(), true, false, 0, true);
        failBlackLight.GetComponent<TweenAlpha>().enabled = true;
        FailEventBegin();
    }

    /// <summary>
    /// 실패 연출 처음
    /// </summary>
    private void FailEventBegin()
    {
        // Uses a scale tween instead of an iTween path: the label shrinks from 5 times its size to
        // normal at a fixed position.
        resultValueBegin.gradientTop = CustomColor.NguiUpgradeFailTop;
        resultValueBegin.gradientBottom = CustomColor.NguiUpgradeFailBottom;
        resultValueBegin.text = UnitySingleton<DataManager>.instance.GetText(13100052);
        resultValueBegin.transform.localPosition = failFromBeginPos;
        resultValueBegin.GetComponent<TweenScale>().from = Vector3.one * 5;
        resultValueBegin.GetComponent<TweenScale>().to = Vector3.one;
        // When the tween finishes, NGUI calls UpgradeCompleteFailBegin on the label's own object.
        // There, UIInventoryUpgradeTween disables the tween and shakes the label.
        resultValueBegin.GetComponent<TweenScale>().eventReceiver = resultValueBegin.gameObject;
        resultValueBegin.GetComponent<TweenScale>().callWhenFinished = "UpgradeComplete" + keyFailBegin;
        resultValueBegin.gameObject.SetActive(true);
        // The reset runs after from, to and the callback are set, so the replay uses these values.
        NGUIHelper.ResetUITween(resultValueBegin.GetComponent<TweenScale>(), true, false, 0, true);
        resultValueBegin.GetComponent<TweenScale>().enabled = true;
       
        if (IsInvoking("FailEventEnd"))
        {
            CancelInvoke("FailEventEnd");
        }
        // The second failure label follows 0.3 s later; any pending call is cancelled first, so
        // only one end label is scheduled.
        Invoke("FailEventEnd", 0.3f);
    }

    /// <summary>
    /// 실패 연출 끝
    /// </summary>
    private void FailEventEnd()
    {
        // Mirrors FailEventBegin for the second label, with the FailEnd callback name.
        resultValueEnd.gradientTop = CustomColor.NguiUpgradeFailTop;
        resultValueEnd.gradientBottom = CustomColor.NguiUpgradeFailBottom;
        resultValueEnd.text = UnitySingleton<DataManager>.instance.GetText(13100053);
        resultValueEnd.transform.localPosition = failFromEndPos;
        resultValueEnd.GetComponent<TweenScale>().from = Vector3.one * 5;
        resultValueEnd.GetComponent<TweenScale>().to = Vector3.one;
        resultValueEnd.GetComponent<TweenScale>().eventReceiver = resultValueEnd.gameObject;
        resultValueEnd.GetComponent<TweenScale>().callWhenFinished = "UpgradeComplete" + keyFailEnd;
        resultValueEnd.gameObject.SetActive(true);
        NGUIHelper.ResetUITween(resultValueEnd.GetComponent<TweenScale>(), true, false, 0, true);
        resultValueEnd.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// 인벤토리 강화 아이템 정보 셋팅
    /// </summary>
    public void SetIcon(bool isUpgradeState, InventoryType invenType, int itemIdx, int id, string itemIconName, string itemIconGrade, string starGrade, string level)
    {
        // Stores the item identity that the result methods later use for data lookups, the stored
        // counter key and inventory commands.
        inventoryType = invenType;
        isResult = isUpgradeState;
        itemIndex = itemIdx;
        itemId = id;
        itemIcon.spriteName = itemIconName;
        itemIcon.width = 140;
        itemIcon.height = 140;
        // Switching each widget off and back on after changing its sprite and size makes it go
        // through its disable and enable handlers again.
        itemIcon.gameObject.SetActive(false);
        itemIcon.gameObject.SetActive(true);
        itemGrade.spriteName = itemIconGrade;
        itemGrade.width = 140;
        itemGrade.height = 140;
        itemGrade.gameObject.SetActive(false);
        itemGrade.gameObject.SetActive(true);
        itemStarGrade.spriteName = starGrade;
        itemStarGrade.width = 140;
        itemStarGrade.height = 25;
        itemStarGrade.gameObject.SetActive(false);
        itemStarGrade.gameObject.SetActive(true);
        itemLevel.text = level;
        itemLevel.gameObject.SetActive(false);
        itemLevel.gameObject.SetActive(true);
        // Cancelling first keeps a second SetIcon call from running two gauge loops, which would
        // fill the bar twice as fast.
        if (IsInvoking("UpGradeGageBarUpdate"))
        {
            CancelInvoke("UpGradeGageBarUpdate");
        }
        // Ticks every 0.01 s starting at once; the loop ends when the gauge fills.
        InvokeRepeating("UpGradeGageBarUpdate", 0, 0.01f);

        // The loop sound started here is stopped when the gauge reaches 1.
        UnitySingleton<AudioManager>.instance.PlaySound("No14", false, 0f);
    }

    /// <summary>
    /// 강화 게이지바 업데이트
    /// </summary>
    private void UpGradeGageBarUpdate()
    {
        // Stops leftover ticks after the result has been shown, without replaying it.
        if (isUpgradeActionState)
        {
            CancelInvoke("UpGradeGageBarUpdate");
            return;
        }

        // The float sum may pass 1 slightly, so it is clamped to exactly 1 before the result runs.
        if (upGradeGage.value >= 1)
        {
            upGradeGage.value = 1;
            UnitySingleton<AudioManager>.instance.StopSound("No14");
            isUpgradeActionState = true;
            itemEffect.gameObject.SetActive(false);
            itemPopup.gameObject.SetActive(true);
            NGUIHelper.ResetUITween(itemPopup.GetComponent<TweenScale>(), true, false, 0, true);

            // Removing "Lv " with its space turns "Lv 4" into "4". On success the level goes up by
            // one, so the label then reads "Lv 5"; on failure it is rewritten unchanged.
            string _itemLevel = itemLevel.text.Replace("Lv ", string.Empty);
            int _itemLevelInt = System.Convert.ToInt32(_itemLevel);
            // UpgradeSuccess runs before the increment, and UpgradeFail reads the level text
            // itself, so neither sees the new level.
            if (isResult)
            {
                UnitySingleton<AudioManager>.instance.PlaySound("No15", false, 0f);
                UpgradeSuccess();
                _itemLevelInt++;
            }
            else
            {
                UnitySingleton<AudioManager>.instance.PlaySound("No16", false, 0f);
                UpgradeFail();
            }

            string _level = _itemLevelInt.ToString();
            itemLevel.text = string.Format("Lv {0}", _level);

            //선택 인벤토리 아이템 정보를 변경한다.
            InventoryItem _changeItemInfo = Singleton<CommandManager>.instance.Excute<InventoryItem>(UIInventoryPanel.getInventoryItem, itemIndex.ToString()) as InventoryItem;
            if (_changeItemInfo != null)
            {
                _changeItemInfo.ItemLevelUp(string.Format("Lv {0}", _level));
            }
            //인벤토리 장착 아이템 정보를 변경한다.
            Singleton<CommandManager>.instance.Excute(UIInventoryEquipInfoPanel.inventoryEquipItemFlush, string.Format("Lv {0}", _level), itemId, inventoryType);

            //강화 연출 이펙트가 보여진 후에
            if (IsInvoking("DelayPanelClose"))
            {
                CancelInvoke("DelayPanelClose");
            }
            // After 4 s the close-click handler is attached, giving the result animations time to
            // play before a click can close the panel.
            Invoke("DelayPanelClose", 4);

            //게이지 바 업데이트를 캔슬
            CancelInvoke("UpGradeGageBarUpdate");

            //인벤토리 튜토리얼 일 경우에는 정렬을 재조정 한다. 
            if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0&&
                Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel)
            {
                Singleton<LobbyController>.instance.GETLobbyPanel.inventoryPanel.inventorySlotTable.isUseAscendingSort = true;
            }

            //인벤토리 정렬을 재구성한다.
            Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventorySortFlush);
            Singleton<CommandManager>.instance.Excute(UIInventoryEquipInfoPanel.inventoryCardUpgradeActivate);
        }
        else
        {
            //게이지 바를 0에서 1로 누적 시킨다.
            upGradeGage.value += 0.0033333333f;
        }

        // Runs on every tick, including the one that shows the result, and puts back the fixed
        // sizes on the icon, gauge and outline widgets.
        itemIcon.width = 140;
        itemIcon.height = 140;
        itemIcon.gameObject.SetActive(false);
        itemIcon.gameObject.SetActive(true);
        itemGrade.width = 140;
        itemGrade.height = 140;
        itemGrade.gameObject.SetActive(false);
        itemGrade.gameObject.SetActive(true);
        itemStarGrade.width = 140;
        itemStarGrade.height = 25;
        itemStarGrade.gameObject.SetActive(false);
        itemStarGrade.gameObject.SetActive(true);
        itemLevel.gameObject.SetActive(false);
        itemLevel.gameObject.SetActive(true);
        upGradeGage.backgroundWidget.width = 256;
        upGradeGage.backgroundWidget.height = 30;
        upGradeGage.backgroundWidget.gameObject.SetActive(false);
        upGradeGage.backgroundWidget.gameObject.SetActive(true);
        upGradeGage.foregroundWidget.width = 256;
        upGradeGage.foregroundWidget.height = 30;
        upGradeGage.foregroundWidget.gameObject.SetActive(false);
        upGradeGage.foregroundWidget.gameObject.SetActive(true);
        leftItemOutLiner.width = 13;
        leftItemOutLiner.height = 32;
        leftItemOutLiner.gameObject.SetActive(false);
        leftItemOutLiner.gameObject.SetActive(true);
        rightItemOutLiner.width = 13;
        rightItemOutLiner.height = 32;
        rightItemOutLiner.gameObject.SetActive(false);
        rightItemOutLiner.gameObject.SetActive(true);
    }

    /// <summary>
    /// 패널(강화)을 닫는다.
    /// </summary>
    private void PanelClose(GameObject go)
    {
        //인벤토리 강화 튜토리얼 중일 경우 튜토리얼 패널을 활성화 시킨다.
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0)
        {
            // While the tutorial is not cleared, closing hands control back to the tutorial panel.
            Singleton<LobbyController>.instance.GETTutorialPanel.gameObject.SetActive(true);
            Singleton<LobbyController>.instance.GETTutorialPanel.ExternalCall();
        }

        // Clears the lobby's upgrade flag before deactivating; deactivation then runs OnDisable,
        // which removes the spawned effects.
        Singleton<LobbyController>.instance.GETIsUpgradeState = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 일정시간 이후에 강화 패널을 닫는다.
    /// </summary>
    private void DelayPanelClose()
    {
        // Assigns rather than adds the handler, so only PanelClose responds to the click;
        // OnDisable releases it again.
        UIEventListener.Get(popUpBlackTexture).onClick = PanelClose;
    }
}

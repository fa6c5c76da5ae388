#region Header
/**
 * UIInventoryEquipInfoPanel.cs
 *   장비 아이템 정보를 보여주는 UI 패널 스크립트.
 */
#endregion //Header

#region Head Inclusion
using UnityEngine;
using System.Collections.Generic;
#endregion //Head Inclusion

//-------------------------------------------------------------------------------------
/**
 * @brief
 *   장비 아이템 정보를 보여주는 UI 패널 클래스.
 */
public class UIInventoryEquipInfoPanel : UIPanelBase
{
#region Constant or Readonly Field
#region Public Fields
    /** 장착 버튼. */
    public UIButton equipButton;
    /** 판매 버튼. */
    public UIButton sellButton;
    /** 승급 버튼. */
    public UIButton upGradeButton;
    /** 닫기(X 표시) 버튼. */
    public UIButton close;
    /** 카드 확대 버튼. */
    public UIButton scaleItem;
    /** 아이템 아이콘 Sprite UI. */
    public UISprite itemIcon;
    /** 아이템 등급(아아템 자체의 고유 등급) Sprite UI. */
    public UISprite itemGrade;
    /** 아이템 강화 등급(몇성 짜리인지) Sprite UI. */
    public UISprite itemStarGrade;
    /** 아이템 이름 Label UI. */
    public UILabel itemName;
    /** 아이템 부가 정보 항목명 Label UI. */
    public UILabel itemSmall1Info;
    /** 아이템 부가 정보 수치 Label UI. */
    public UILabel itemSmall1Value;
    /** 아이템 부가 정보 항목명 Label UI. */
    public UILabel itemSmall2Info;
    /** 아이템 부가 정보 수치 Label UI. */
    public UILabel itemSmall2Value;
    /** 아이템 정보 Label UI. */
    public UILabel itemInfo;
    /** 아이템 레벨 Text */
    public UILabel itemLevel;
    /** 강화 관련 패널 */
    private UIInventoryUpgradePanel upgradePanel;
    /** 선택된 장비 아이템 타입 */
    private LANVAREX.InventoryType itemInvenType;
    /** 선택된 인벤토리 장비 아이템(인벤토리 리스트에 있는 그 장비) */
    private string itemIndex;
    /** 선택된 인벤토리 장비 아이템(어떤 무기인지) */
    private int itemId;

    /** 스킬카드 아이콘 Texture UI. */
    public UITexture cardTexture;
    /** 스킬카드 아이템 이름 Label UI. */
    public UILabel cardIamageName;
    /** 스킬카드 아이템 레벨 Label UI. */
    public UILabel cardLevel;
    /** 스킬카드 확대 화면의 닫기 버튼 방지용 UI */
    public GameObject blackImage;
    /** 스킬카드 애니메이션 Time */
    public float cardMoveTime;
    /** 카드 애니메이션 스크립트 컴포넌트 */
    private UITweener[] cardImageTweens;
    /** 전진 애니메이션 여부 */
    private bool cardTweenForward;

    /// <summary>
    /// Label on the upgrade button. SetItemSetting and ExternalCardUpgradeButtonActive switch its
    /// text between ids 13000271 and 13000222, matching whichever click handler they assign to
    /// upGradeButton.
    /// </summary>
    public UILabel upGradeButtonLabel;
    /// <summary>
    /// Its text is set to id 13000061 in OnEnable, so it is reapplied every time the panel is
    /// enabled, not just once.
    /// </summary>
    public UILabel sellButtonLabel;
    /// <summary>
    /// Set to id 13000209 in OnEnable. Elsewhere the equip text is written through a child lookup
    /// by the name "Item_Equip_Label" on equipButton, not through this field.
    /// </summary>
    public UILabel equipButtonLabel;

    /// <summary>
    /// Shown only for weapons, and only when LobbyController's event check returns true for the
    /// weapon's numeric inventory index. The armor and card branches of SetItemSetting always hide
    /// it.
    /// </summary>
    public GameObject feelMark;

    /** 카드 캐싱 */
    private Dictionary<string, Texture2D> cardTables = new Dictionary<string, Texture2D>();

    /** 카드 승급 버튼 활성화 command key값 */
    public static string inventoryCardUpgradeActivate = "inventoryCardUpgradeActivate";

    /** 장비 착용 정보 반영 */
    public static string inventoryEquipItemFlush = "inventoryEquipItemFlush";

    /** Equip Flag 에 따른 착용 button 설정 */
    private int equipFlag;

#endregion Public Fields
#endregion Constant or Readonly Field

#region Method
#region Unity Basis
    /**
     * @brief
     *   컴포넌트가 활성화되면 호출. (다이얼로그 표시)
     */
    void OnEnable()
    {
        // Hands this instance to LobbyController on every enable, so the lobby side gets the panel
        // that was enabled most recently.
        Singleton<LobbyController>.instance.SetInventoryEquipPanelCache(this);

        // Button texts are pulled from DataManager by id on each enable. For the selected item,
        // SetItemSetting then overwrites the equip text through the "Item_Equip_Label" child.
        UnitySingleton<DataManager>.instance.SetText(this.sellButtonLabel, 13000061);
        UnitySingleton<DataManager>.instance.SetText(this.equipButtonLabel, 13000209);
    }
#endregion Unity Basis

#region UIPanelBase Method
    /**
    * @brief
    *   초기화 함수. 한번만 호출됨.
    */
    public override void Awake_Init()
    {
        // Base initialisation runs first, before this panel caches its own components.
        base.Awake_Init();

        // Caches every tweener on the card texture object once. CardClick later replays each one
        // in the direction held by cardTweenForward. If the object has no tweeners, the array is
        // empty and CardClick only toggles blackImage.
        this.cardImageTweens = this.cardTexture.GetComponents<UITweener>();
    }

    /**
     * @brief
     *   초기화 함수.
     */
    public override void Init()
    {
        base.Init();

        // Handlers are assigned with '=' rather than '+=', so calling Init again replaces them
        // instead of stacking them. upGradeButton is not wired here, because SetItemSetting and
        // ExternalCardUpgradeButtonActive choose its handler per item.
        UIEventListener.Get(this.close.gameObject).onClick = CloseClick;
        UIEventListener.Get(this.sellButton.gameObject).onClick = SellButtonClick;
        UIEventListener.Get(this.equipButton.gameObject).onClick = EquipButtonClick;
        UIEventListener.Get(this.scaleItem.gameObject).onClick = ScaleItemClick;
        UIEventListener.Get(this.cardTexture.gameObject).onClick = CardClick;

        // Registers command objects bound to this panel under the two static keys, so other code
        // can reach it through CommandManager. OnDestroy removes them by the same keys.
        Singleton<CommandManager>.instance.Add(inventoryCardUpgradeActivate, new InventoryCardUpgradeButtonActiveCommand(this));
        Singleton<CommandManager>.instance.Add(inventoryEquipItemFlush, new EquipPanelEquipLevelUpCommand(this));

        // A stored value of 0 for the tutorial-complete key means the tutorial is still running.
        // In that case, opening the panel advances the tutorial finger pointer one step.
        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
            == 0)
        {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
    }

    /**
     * @brief
     *   캐싱한 모든 카드 텍스쳐 및 UI 클래스 반환.
     */
    public override void OnDestroy()
    {
        base.OnDestroy();

        // Keys are copied into an array first, because removing entries from a Dictionary while
        // enumerating its Keys collection throws InvalidOperationException.
        string[] keys = new string[cardTables.Count];
        cardTables.Keys.CopyTo(keys, 0);
        
        for (int i=0; i<keys.Length; ++i)
        {
            // Only entries holding a texture are unloaded and removed; entries whose value is
            // already null stay in the dictionary.
            if (cardTables[keys[i]] != null)
            {
                // Resources.UnloadAsset frees the texture loaded for this card icon name in
                // SetItemSetting.
                Resources.UnloadAsset(cardTables[keys[i]]);
                cardTables[keys[i]] = null;
                Destroy(cardTables[keys[i]]);
                cardTables.Remove(keys[i]);
            }
        }

        // Unregisters the commands added in Init so CommandManager no longer holds objects bound
        // to this destroyed panel.
        Singleton<CommandManager>.instance.Remove(inventoryCardUpgradeActivate);
        Singleton<CommandManager>.instance.Remove(inventoryEquipItemFlush);
    }
#endregion UIPanelBase Method

#region UIOnlyUsed
    /**
     * @brief
     *   닫기 버튼 클릭 이벤트.
     *
     * @param go : 클릭된 Button 컴포넌트가 부착된 GameObject
     */
    void CloseClick(GameObject go)
    {
        // Closing does not hide this panel directly. It runs UIInventoryPanel's
        // revertCharacterInfoPanel command and leaves the switch back to that command.
        Singleton<CommandManager>.instance.Excute(UIInventoryPanel.revertCharacterInfoPanel);
    }

    /// <summary>
    /// Expects args[0] as a level text in the form "Lv N", args[1] as a boxed int item id and
    /// args[2] as a boxed int inventory type. Unboxing a different numeric type, such as a long,
    /// throws InvalidCastException.
    /// </summary>
    public void ItemLevelUp(params object[] args)
    {
        itemLevel.text = args[0] as string;
        // The level number is taken back out of the label text. For example, "Lv 12" becomes "12"
        // and then 12. Any other format makes Convert.ToInt32 throw FormatException.
        string checkLevelString = itemLevel.text.Replace("Lv ", string.Empty);
        int levelChecker = System.Convert.ToInt32(checkLevelString);
        int itemIdParam = (int)args[1];

        string tempBoardCountString = string.Empty;
        string tempDelayTimeString = string.Empty;

        // args[2] is unboxed to int and then converted to the enum, so the caller must box the
        // type as an int.
        LANVAREX.InventoryType tempInvenType
            = (LANVAREX.InventoryType)(int)args[2];

        string tempItemInfo = string.Empty;
        switch (tempInvenType)
        {
            case LANVAREX.InventoryType.WEAPON:

                // The weapon row for this id and new level supplies the description template (text
                // id text1) and damage1 as the first value. The second value stays empty.
                LANVAREX.TableWeapon weaponInfo 
                    = UnitySingleton<DataManager>.instance.GetWeaponInfo(itemIdParam, levelChecker);

                tempItemInfo 
                    = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weaponInfo.text1).hanText;

                tempBoardCountString = weaponInfo.damage1.ToString();
                tempDelayTimeString = string.Empty;

                break;
            case LANVAREX.InventoryType.ARMOR:
                LANVAREX.TableArmor armorInfo 
                    = UnitySingleton<DataManager>.instance.GetArmorInfo(itemIdParam, levelChecker);

                tempItemInfo 
                    = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armorInfo.text1).hanText;

                // A text2 or text3 id of 0 means that stat line is absent. A non-zero id is
                // resolved by EquipItemManager into the stat value string for this armor row.
                if (armorInfo.text2 != 0)
                {
                    tempBoardCountString 
                        = UnitySingleton<EquipItemManager>.instance.GetArmorStatValue(armorInfo, armorInfo.text2.ToString());
                }
                else
                {
                    tempBoardCountString = string.Empty;
                }

                if (armorInfo.text3 != 0)
                {
                    tempDelayTimeString 
                        = UnitySingleton<EquipItemManager>.instance.GetArmorStatValue(armorInfo, armorInfo.text3.ToString());
                }
                else
                {
                    tempDelayTimeString = string.Empty;
                }
                break;
            case LANVAREX.InventoryType.CARD:
                // For cards, InventoryController builds the full description from the card row,
                // and the method returns early. Card text therefore skips the "\n" replacement and
                // String.Format steps below.
                LANVAREX.TableSkillCard skillCardInfo 
                    = UnitySingleton<DataManager>.instance.GetSkillCardInfo(itemIdParam, levelChecker);

                tempItemInfo = Singleton<InventoryController>.instance.SetSkillCardStatInfo(skillCardInfo);

                /* 설명문 처리 */
                itemInfo.text = tempItemInfo;

                // max_Tresure_Value and use_SP fill the two small value labels for cards.
                tempBoardCountString = skillCardInfo.max_Tresure_Value.ToString();
                tempDelayTimeString = skillCardInfo.use_SP.ToString();

                itemSmall1Value.text = tempBoardCountString;
                itemSmall2Value.text = tempDelayTimeString;

                return;
        }

        // Reached only for weapon and armor, or for a type matching no case, in which case the
        // template is empty and every value blank.
        itemSmall1Value.text = tempBoardCountString;
        itemSmall2Value.text = tempDelayTimeString;
        /* 설명문 처리 */
        tempItemInfo 
            = tempItemInfo.Replace("\\n", "\n");
        // Literal backslash-n pairs in the table text become real newlines, then {0} and {1} are
        // filled. For example, a template "{0} dmg\n" with damage1 30 gives "30 dmg" followed by a
        // line break.
        itemInfo.text = System.String.Format(tempItemInfo, tempBoardCountString, tempDelayTimeString);
    }
#endregion UIOnlyUsed

#region EquipAndSell
    /**
     * @brief
     *   장비 아이템 장착 버튼 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void EquipButtonClick(GameObject go)
    {
        // While the tutorial is running, armor is toggled locally without a server call and cards
        // go straight to CardEquip. A weapon click matches neither branch and does nothing.
        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
            == 0)
        {
            if (this.itemInvenType == LANVAREX.InventoryType.ARMOR)
            {
                // The tutorial armor path fakes the equip result on the client, so no ArmorEquip
                // request is sent.
                TutorialArmorOrCardEquipmentEquipped();
            }
            else if (this.itemInvenType == LANVAREX.InventoryType.CARD)
            {
                if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
                {
                    Singleton<NetworkTableController>.instance.CardEquip(
                        UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id
                        , this.itemIndex
                        , this.equipFlag
                        , ArmorOrCardEquipmentEquippedCallBack);
                }
                else
                {
                    if (UnitySingleton<EquipItemManager>.instance.UseSPCheck(this.itemIndex) == true)
                    {                        
                        Singleton<NetworkTableController>.instance.CardEquip(
                            UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id
                            , this.itemIndex
                            , this.equipFlag
                            , ArmorOrCardEquipmentEquippedCallBack);
                    }
                }
            }
        }
        else
        {
            // Once the tutorial is complete, each type sends its own server request, and each
            // result comes back through a type-specific callback.
            switch (this.itemInvenType)
            {
                case LANVAREX.InventoryType.WEAPON:
                    // If the weapon's inventory record is already marked as used, a popup is shown
                    // instead of a request. Note that WeaponEquip takes no character id and no
                    // equipFlag.
                    if (UnitySingleton<NetworkTableHelper>.instance.GetInventoryItemUsedCheck(this.itemIndex) == true)
                    {
                        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                            , PopupOk, null, 13100036, 13000208);
                    }
                    else
                    {
                        Singleton<NetworkTableController>.instance.WeaponEquip(this.itemIndex, WeaponEquipmentEquippedCallBack);
                    }
                    
                    break;
                case LANVAREX.InventoryType.ARMOR:         
                    // Sends the current character's id, this inventory index and equipFlag.
                    // SetItemSetting sets the flag to 1 when this armor is the character's current
                    // armor and 0 otherwise.
                    Singleton<NetworkTableController>.instance.ArmorEquip(
                        UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id
                        , this.itemIndex
                        , this.equipFlag
                        , ArmorOrCardEquipmentEquippedCallBack);

                    break;
                case LANVAREX.InventoryType.CARD:
                    // A card is only sent when EquipItemManager's SP check passes for this
                    // inventory index. A failed check shows nothing.
                    if (UnitySingleton<EquipItemManager>.instance.UseSPCheck(this.itemIndex) == true)
                    {
                        Singleton<NetworkTableController>.instance.CardEquip(
                            UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id
                            , this.itemIndex 
                            , this.equipFlag
                            , ArmorOrCardEquipmentEquippedCallBack);
                    }
                    break;
            }
        }
    }

    private void TutorialArmorOrCardEquipmentEquipped()
    {
        // The tutorial save point decides the direction. If it is already recorded, the flag is 1.
        // Otherwise the point is recorded now and the flag is 0, so the first tutorial click
        // always equips.
        if (UnitySingleton<TutorialSavePointController>.instance.
            GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete)
            == true)
        {
            this.equipFlag = 1;
        }
        else
        {
            UnitySingleton<TutorialSavePointController>.instance.
                SetSavePoint(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete, true);

            this.equipFlag = 0;
        }

        string InvenTypeString = UtilManager.EnumToString(this.itemInvenType);
        // Mirrors the success path of ArmorOrCardEquipmentEquippedCallBack. It first runs
        // equipmentEquipingChange with only the type string.
        Singleton<CommandManager>.instance.Excute(UIInventoryPanel.equipmentEquipingChange, InvenTypeString);

        // When equipping (flag 0), the list item for itemIndex is fetched through a command, its
        // equipping marker is shown, and the command runs again with that marker.
        if (this.equipFlag == 0)
        {
            InventoryItem tempFindInven =
                Singleton<CommandManager>.instance.Excute<InventoryItem>(UIInventoryPanel.getInventoryItem, this.itemIndex) as InventoryItem;
            if (tempFindInven != null)
            {
                tempFindInven.GETItemEquiping.gameObject.SetActive(true);
                InvenTypeString = UtilManager.EnumToString(tempFindInven.GETItemInventoryType);
            }

            Singleton<CommandManager>.instance.Excute(UIInventoryPanel.equipmentEquipingChange, InvenTypeString, tempFindInven.GETItemEquiping);
        }

        // The flag is inverted after acting, so the next click does the opposite. Example: the
        // save point is not yet set, so the flag goes 0 to 1 and the label becomes text 13000210.
        // The next click sees the recorded point, sets 1, and flips to 0, giving label 13000209.
        this.equipFlag = (this.equipFlag == 0) ? 1 : 0;

        if (this.equipFlag == 0)
        {
            this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text = UnitySingleton<DataManager>.instance.GetText(13000209);    
        }
        else
        {
            this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text = UnitySingleton<DataManager>.instance.GetText(13000210);    
        }

        // Advances the tutorial pointer after the simulated equip, matching the server callback's
        // behaviour.
        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
            == 0)
        {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
    }

    /**
     * @brief
     *   장비 아이템 장착 요청 콜백 이벤트.
     * @param ret_code
     *   요청 결과를 표시하는 코드.
     * @param data
     *   서버로 부터 받은 요청 결과(결과 코드가 이 함수로 오므로 여기서 처리함)
     */
    void ArmorOrCardEquipmentEquippedCallBack(string ret_code, string data)
    {
        // On success this records the card-equip tutorial save point, for armor results as well as
        // card results, and then updates the list markers the same way the tutorial armor path
        // does.
        if (ret_code == "RET_OK")
        {
            UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(
                LANVAREX.TutorialKey.Act06_TutorialCardEquipComplete, true);

            string InvenTypeString = UtilManager.EnumToString(this.itemInvenType);
            Singleton<CommandManager>.instance.Excute(UIInventoryPanel.equipmentEquipingChange, InvenTypeString);

            if (this.equipFlag == 0)
            {
                InventoryItem tempFindInven =
                    Singleton<CommandManager>.instance.Excute<InventoryItem>(UIInventoryPanel.getInventoryItem, this.itemIndex) as InventoryItem;
                if (tempFindInven != null)
                {
                    tempFindInven.GETItemEquiping.gameObject.SetActive(true);
                    InvenTypeString = UtilManager.EnumToString(tempFindInven.GETItemInventoryType);
                }

                Singleton<CommandManager>.instance.Excute(UIInventoryPanel.equipmentEquipingChange, InvenTypeString, tempFindInven.GETItemEquiping);
            }

            // The flag is flipped only after a confirmed result, and the button text follows it: 0
            // shows text 13000209 and 1 shows 13000210.
            this.equipFlag = (this.equipFlag == 0) ? 1 : 0;

            if (this.equipFlag == 0)
            {
                this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text = UnitySingleton<DataManager>.instance.GetText(13000209);                                
            }
            else
            {
                this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text = UnitySingleton<DataManager>.instance.GetText(13000210);                
            } 

            if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
                == 0)
            {
                Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
            }

            // Stats are recomputed from the new equipment only after the list and button have been
            // updated.
            UnitySingleton<EquipItemManager>.instance.UpdateEquipInfo(LANVAREX.StatusCalcType.BASE);
        }
        else
        {
            // On failure, the error string in data is matched against "E_USE_" or "E_NO_" plus the
            // type name, for example "E_USE_CARD". Any other error shows no popup. For a type
            // other than armor or card, the suffix is empty and only the bare prefix is matched.
            string paramItemType = string.Empty;

            if (this.itemInvenType == LANVAREX.InventoryType.ARMOR)
            {
                paramItemType = "ARMOR";
            }

            if (this.itemInvenType == LANVAREX.InventoryType.CARD)
            {
                paramItemType = "CARD";
            }

            if (data.Contains(string.Format("E_USE_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100037);
            }
            else if (data.Contains(string.Format("E_NO_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100038);
            }
        }
    }

    void WeaponEquipmentEquippedCallBack(string ret_code, string data)
    {
        // Weapon success has no equipFlag toggle. The equip button is instead disabled and greyed,
        // because an equipped weapon cannot be equipped again; SetItemSetting does the same for a
        // weapon held by any character.
        if (ret_code == "RET_OK")
        {
            string InvenTypeString = UtilManager.EnumToString(this.itemInvenType);
            Singleton<CommandManager>.instance.Excute(UIInventoryPanel.equipmentEquipingChange, InvenTypeString);

			// The list item is looked up by inventory index, and its equipping marker is only
			// touched when the item is found.
			InventoryItem tempFindInven =
				Singleton<CommandManager>.instance.Excute<InventoryItem>(UIInventoryPanel.getInventoryItem, this.itemIndex) as InventoryItem;

			if (tempFindInven != null)
			{
				tempFindInven.GETItemEquiping.gameObject.SetActive(true);
				InvenTypeString = UtilManager.EnumToString(tempFindInven.GETItemInventoryType);

				Singleton<CommandManager>.instance.Excute(UIInventoryPanel.equipmentEquipingChange, InvenTypeString, tempFindInven.GETItemEquiping);
			}			

            this.EquipmentEquippedPossibleConfirm(false, CustomColor.NguiItemNoEquip);

            // Recalculates stats for the new weapon after the UI state has been updated.
            UnitySingleton<EquipItemManager>.instance.UpdateEquipInfo(LANVAREX.StatusCalcType.BASE);
        }
        else
        {
            // Uses the same error matching as the armor and card callback, with the suffix fixed
            // to "WEAPON".
            string paramItemType = "WEAPON";
            
            if (data.Contains(string.Format("E_USE_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100037);
            }
            else if (data.Contains(string.Format("E_NO_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100038);
            }
        }
    }

    /**
     * @brief
     *   시스템 메시지 팝업 창의 확인 버튼 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void PopupOk(GameObject go)
    {

    }

    /**
     * @brief
     *   아이템 판매 버튼 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void SellButtonClick(GameObject go)
    {
        // Selling is refused when any of the account's characters has this inventory index as its
        // weapon, armor or card. The strings are compared directly, and the first match shows a
        // popup and stops.
        List<NetworkPacketProtocol.CUserCharList> characterList
            = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();

        for (int i = 0; i < characterList.Count; i++)
        {
            if (characterList[i].weapon_idx == this.itemIndex
                || characterList[i].armor_idx == this.itemIndex
                || characterList[i].card_idx == this.itemIndex)
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100039);

                return;
            }
        }

        // The sale price comes from the table row for the record's item id and current level, not
        // from the panel's itemId field.
        NetworkPacketProtocol.CUserInvenList userInventoryItem
            = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(this.itemIndex);

        // If the type matches no case, the price stays 0 and is still shown in the confirm popup.
        int itemSellAmount = 0;
        switch (this.itemInvenType)
        {
            case LANVAREX.InventoryType.WEAPON:
                LANVAREX.TableWeapon weaponInfo =
                    UnitySingleton<DataManager>.instance.GetWeaponInfo(userInventoryItem.item_id, userInventoryItem.level);
                itemSellAmount = weaponInfo.sell;
                break;
            case LANVAREX.InventoryType.ARMOR:
                LANVAREX.TableArmor armorInfo
                    = UnitySingleton<DataManager>.instance.GetArmorInfo(userInventoryItem.item_id, userInventoryItem.level);

                itemSellAmount = armorInfo.sell;

                break;
            case LANVAREX.InventoryType.CARD:
                LANVAREX.TableSkillCard skillCardInfo =
                    UnitySingleton<DataManager>.instance.GetSkillCardInfo(userInventoryItem.item_id, userInventoryItem.level);
                itemSellAmount = skillCardInfo.sell;
                break;
        }

        // Only a confirm popup is shown here, with the gold icon name and the price as extra
        // arguments. The actual sale request goes out from EquipmentSellOk, and cancelling does
        // nothing.
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE
            , EquipmentSellOk, EquipmentSellCancel, 13000061, 13000075, "image_gold", itemSellAmount.ToString());
    }

    /**
     * @brief
     *   확인 프럼프트 창에서 확인 버튼 클릭시 동작하는 처리 함수.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void EquipmentSellOk(GameObject go)
    {
        // Sends the type and string inventory index. The reply goes to EquipmentSellCallBack.
        Singleton<NetworkTableController>.instance.EquipmentSell(this.itemInvenType, this.itemIndex, EquipmentSellCallBack);
    }

    /**
     * @brief
     *   확인 프럼프트 창에서 취소 버튼 클릭시 동작하는 처리 함수.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void EquipmentSellCancel(GameObject go)
    {
    }

    /**
     * @brief
     *   아이템 판매 요청 콜백 함수.
     * @param ret_code
     *   요청 결과를 표시하는 코드.
     * @param data
     *   서버로부터 받은 요청 결과(결과 코드가 이 함수로 옴. 여기서 처리함)
     */
    void EquipmentSellCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            // Success only removes the item from the inventory list through a command keyed by
            // itemIndex. This panel is not closed or reset here.
            Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventoryItemRemove, this.itemIndex);
        }
        else
        {
            // The error strings are matched with separate if statements rather than else-if. If
            // data contained both "E_NO_" and "E_USE_" for the type, both popups would be shown.
            string paramItemType = string.Empty;
            if (this.itemInvenType == LANVAREX.InventoryType.WEAPON)
            {
                paramItemType = "WEAPON";
            }
            else if (this.itemInvenType == LANVAREX.InventoryType.ARMOR)
            {
                paramItemType = "ARMOR";
            }
            else if (this.itemInvenType == LANVAREX.InventoryType.CARD)
            {
                paramItemType = "CARD";
            }

            if (data.Contains(string.Format("E_NO_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100038);
            }

            if (data.Contains(string.Format("E_USE_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE
                    , PopupOk, null, 13100036, 13100039);
            }
        }
    }

#endregion EquipAndSell

#region LevelUp
    /**
     * @brief
     *   장비 아이템 승급 버튼 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    private void UpGradeButtonClick(GameObject go)
    {
        // The current level is read back from the level label, so the label must hold the "Lv N"
        // text set by SetItemSetting or ItemLevelUp.
        string tempLevelString = this.itemLevel.text.Replace("Lv ", string.Empty);
        int checkItemWeaponLevel = System.Convert.ToInt32(tempLevelString);

        // Each type is checked against its own DataManager cap. For example, with a weapon cap of
        // 10 and the label "Lv 10", the max-level popup is shown and no upgrade popup opens.
        if ((checkItemWeaponLevel >= UnitySingleton<DataManager>.instance.weaponMaxLevel
            && this.itemInvenType == LANVAREX.InventoryType.WEAPON)
            || (checkItemWeaponLevel >= UnitySingleton<DataManager>.instance.armorMaxLevel
            && this.itemInvenType == LANVAREX.InventoryType.ARMOR)
            || (checkItemWeaponLevel >= UnitySingleton<DataManager>.instance.skillCardMaxLevel
            && this.itemInvenType == LANVAREX.InventoryType.CARD))
        {
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                                                                FailOK, null, 0, 13100044);

            return;
        }

        // UnityEngine.Object's bool conversion is false for both a null reference and a destroyed
        // object. A missing popup component therefore skips the whole upgrade setup.
        UIPanelBase tempPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.INVENTORY_POPUP_PANEL).GetComponent<UIInventoryPopupPanel>();

        if ((bool)tempPanel)
        {
            UIInventoryPopupPanel tempObject = tempPanel as UIInventoryPopupPanel;
            if ((bool)tempObject)
            {
                // A per-item bonus percentage is stored in CustomPlayerPrefs under the UpgradeItem
                // key formatted with the inventory index. It is added to the table probability for
                // every type.
                int percentageUped 
                    = CustomPlayerPrefs.GetIntData(string.Format(LANVAREX.DataKey.UpgradeItem, this.itemIndex));
                switch (this.itemInvenType)
                {
                    case LANVAREX.InventoryType.WEAPON:
                        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
                            == 0)
                        {
                            // During the tutorial, fixed values are passed in the probability,
                            // mana stone and coin positions used by the normal calls below.
                            tempObject.SetUpGradePopup(this.itemIndex
                                , 100
                                , 1
                                , 0, UpGradeOk);
                            
                            if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
                                == 0)
                            {
                                Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
                            }
                        }
                        else
                        {
                            int upgradeProbability = 0;

                            int tempItemTableInfoProbability =
                                UnitySingleton<DataManager>.instance.GetWeaponInfo(this.itemId, checkItemWeaponLevel).levelUpProbability;

                            // The inventory index is parsed as an int for the event check.
                            // int.Parse throws if the index is not numeric.
                            int tempItemIndex = int.Parse(this.itemIndex);

                            // When the event applies, only the table probability is scaled by
                            // equipUp and truncated, then the stored bonus is added. For example,
                            // table 40 with factor 1.5 gives 60, and a bonus of 5 makes 65.
                            if (Singleton<LobbyController>.instance.LorrovioEventConfirm(
                                LANVAREX.DataKey.LorrovioThumEventEquipUpgrade, tempItemIndex))
                            {
                                float tempfloat = tempItemTableInfoProbability * LANVAREX.LorrovioEventInfo.equipUp;

                                upgradeProbability = (int)tempfloat + percentageUped;
                            }
                            else
                            {
                                // Without the event, the probability is simply bonus plus table
                                // value.
                                upgradeProbability = percentageUped + tempItemTableInfoProbability;
                            }

                            LANVAREX.TableWeapon weaponInfo = 
                                UnitySingleton<DataManager>.instance.GetWeaponInfo(this.itemId, checkItemWeaponLevel);

                            tempObject.SetUpGradePopup(this.itemIndex
                                                    , upgradeProbability
                                                    , weaponInfo.manaStone
                                                    , weaponInfo.levelUpCoin
                                                    , UpGradeOk);
                        }

                        break;
                    case LANVAREX.InventoryType.ARMOR:
                        // Armor has no event scaling and no tutorial branch: the bonus plus the
                        // table probability for the current level.
                        int tempAmorPercentage = percentageUped
                            + UnitySingleton<DataManager>.instance.GetArmorInfo(this.itemId, checkItemWeaponLevel).levelUpProbability;

                        LANVAREX.TableArmor armorTable =
                            UnitySingleton<DataManager>.instance.GetArmorInfo(this.itemId, checkItemWeaponLevel);

                        tempObject.SetUpGradePopup(this.itemIndex
                                                    , tempAmorPercentage
                                                    , armorTable.manaStone
                                                    , armorTable.levelUpCoin
                                                    , UpGradeOk);
                        break;
                    case LANVAREX.InventoryType.CARD:
                        // Cards use the same sum as armor, taken from the skill card row for the
                        // current level.
                        int tempCardPercentage = percentageUped
                            + UnitySingleton<DataManager>.instance.GetSkillCardInfo(this.itemId, checkItemWeaponLevel).levelUpProbability;

                        LANVAREX.TableSkillCard cardTable =
                            UnitySingleton<DataManager>.instance.GetSkillCardInfo(this.itemId, checkItemWeaponLevel);

                        tempObject.SetUpGradePopup(this.itemIndex
                                                    , tempCardPercentage
                                                    , cardTable.manaStone
                                                    , cardTable.levelUpCoin
                                                    , UpGradeOk);
                        break;
                }
            }
        }
    }

    /**
     * @brief
     *   승급 확인 팝업 창에서 확인 버튼 클릭시 동작하는 처리 함수.
     * @param isAds
     *   광고 시청을 통한 승급 여부.
     */
    void UpGradeOk(bool isAds)
    {
        // The confirm popup is hidden before any path runs, whether the upgrade is real, ad-based
        // or tutorial.
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.INVENTORY_POPUP_PANEL);

        // The tutorial path sends no request. It records the weapon-upgrade save point and opens
        // the result panel directly with a forced success.
        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
            == 0)
        {
            UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(
                LANVAREX.TutorialKey.Act05_TutorialWeaponUpgradeComplete, true);

            TutorialWeaponLevelUp();
        }
        else
        {
            if (isAds)
            {
                // Ad-based upgrades use a per-type endpoint that takes the index as an int. The
                // regular path below passes the type and the string index to a single endpoint.
                // Both paths report to EquipmentLevelUpCallBack.
                int inventoryIndex = int.Parse(this.itemIndex);
                switch (this.itemInvenType)
                {
                    case LANVAREX.InventoryType.WEAPON:
                        Singleton<NetworkTableController>.instance.AdsFreeWeaponLevelUp(inventoryIndex, EquipmentLevelUpCallBack);
                        break;
                    case LANVAREX.InventoryType.ARMOR:
                        Singleton<NetworkTableController>.instance.AdsFreeArmorLevelUp(inventoryIndex, EquipmentLevelUpCallBack);
                        break;
                    case LANVAREX.InventoryType.CARD:
                        Singleton<NetworkTableController>.instance.AdsFreeCardLevelUp(inventoryIndex, EquipmentLevelUpCallBack);
                        break;
                }
            }
            else
            {
                Singleton<NetworkTableController>.instance.EquipmentLevelup(this.itemInvenType, this.itemIndex, EquipmentLevelUpCallBack);
            }
        }
    }

    private void TutorialWeaponLevelUp()
    {
        // The upgrade panel is created once with ShowPanel(..., false) and afterwards only
        // reactivated. InventoryPanelFlushComplete shares the same cached reference.
        if (this.upgradePanel == null)
        {
            this.upgradePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.UPGRADE_PANEL, false) as UIInventoryUpgradePanel;
        }
        else
        {
            this.upgradePanel.gameObject.SetActive(true);
        }

        if ((bool)this.upgradePanel)
        {
            // The first argument is passed as a literal true where the real path passes the
            // server's level-up result. The current sprite names and level text are handed over
            // before any level change.
            this.upgradePanel.SetIcon(true
                , this.itemInvenType
                , System.Convert.ToInt32(this.itemIndex)
                , this.itemId
                , this.itemIcon.spriteName
                , this.itemGrade.spriteName
                , this.itemStarGrade.spriteName
                , this.itemLevel.text);
        }

        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
            == 0)
        {
            Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
        }
    }

    /// <summary>
    /// Passed as the completion action of the lobby flush in EquipmentLevelUpCallBack, so the
    /// result panel opens only once the flush invokes it.
    /// </summary>
    void InventoryPanelFlushComplete()
    {
        if (this.upgradePanel == null)
        {
            // On first creation this path uses ShowPanel(..., true), whereas the tutorial path
            // passes false.
            this.upgradePanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.UPGRADE_PANEL, true) as UIInventoryUpgradePanel;
        }
        else
        {
            this.upgradePanel.gameObject.SetActive(true);
        }

        if ((bool)this.upgradePanel)
        {
            // The first argument is the server's level-up result as held by NetworkTableHelper, so
            // a failed roll also opens the panel, with false.
            this.upgradePanel.SetIcon(UnitySingleton<NetworkTableHelper>.instance.GetEquipmentLevelUpResult()
                , this.itemInvenType
                , System.Convert.ToInt32(this.itemIndex)
                , this.itemId
                , this.itemIcon.spriteName
                , this.itemGrade.spriteName
                , this.itemStarGrade.spriteName
                , this.itemLevel.text);
        }
    }

    /**
     * @brief
     *   장비아이템 승급 요청 콜백 이벤트.
     * @param ret_code
     *   요청 결과를 표시하는 코드.
     * @param data
     *   서버로 부터 받은 요청 결과(결과 코드가 이 함수로 오므로 여기서 처리함)
     */
    void EquipmentLevelUpCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            // Any successful reply clears the per-item ads-confirm flag. The UpgradeItem bonus key
            // is left in place here.
            CustomPlayerPrefs.SetBool(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, this.itemIndex)
                , false);

            // The daily quest counter is advanced by 1 only when the level-up actually succeeded,
            // and each type has its own quest id.
            if (UnitySingleton<NetworkTableHelper>.instance.GetEquipmentLevelUpResult() == true)
            {
                switch (this.itemInvenType)
                {
                    case LANVAREX.InventoryType.WEAPON:
                        UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000008, 1);
                        break;
                    case LANVAREX.InventoryType.ARMOR:
                        UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000010, 1);
                        break;
                    case LANVAREX.InventoryType.CARD:
                        UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000009, 1);
                        break;
                }
            }

            // The lobby flush runs for both a succeeded and a failed roll.
            // InventoryPanelFlushComplete is handed over as the action that shows the result.
            Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelFlush, new System.Action(this.InventoryPanelFlushComplete));
        }
        else
        {
            // Errors are checked in a fixed order and the first match returns. A max-level error
            // also deletes both per-item keys, so the stored bonus and ads flag do not outlive the
            // item's upgrades.
            if (data.Contains("E_MAX_LEVEL"))
            {
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.DataKey.UpgradeItem, this.itemIndex));
                CustomPlayerPrefs.DeleteRegistKey(string.Format(LANVAREX.DataKey.UpgradeItemAdsConfirm, this.itemIndex));
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                                                                    FailOK, null, 0, 13100044);

                return;
            }

            // A shortage of upgrade stones or money offers a jump to the matching cash shop tab.
            // Cancelling does nothing.
            if (data.Contains("E_UP_STONE_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE,
                    GoUpStoneCashShopOk, GoCashShopCancel, 13005100, 13000102);

                return;
            }

            if (data.Contains("E_MONEY_LACK"))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE,
                    GoMoneyCashShopOk, GoCashShopCancel, 13000054, 13000013);

                return;
            }

            string paramItemType = string.Empty;
            if (this.itemInvenType == LANVAREX.InventoryType.WEAPON)
            {
                paramItemType = "WEAPON";
            }
            else if (this.itemInvenType == LANVAREX.InventoryType.ARMOR)
            {
                paramItemType = "ARMOR";
            }
            else if (this.itemInvenType == LANVAREX.InventoryType.CARD)
            {
                paramItemType = "CARD";
            }

            // A missing item uses the same "E_NO_" plus type-name match as the other callbacks. An
            // unmatched error shows no popup.
            if (data.Contains(string.Format("E_NO_{0}", paramItemType)))
            {
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                                                                FailOK, null, 0, 13100047);

                return;
            }
        }
    }

    /**
     * @brief
     *   업스톤 네비게이션 버튼 클릭시 호출되는 함수.
     * @param go
     *   클릭된 네비게이션 버튼의 GameObject.
     */
    void GoUpStoneCashShopOk(GameObject go)
    {
        // Opens the cash shop on the UPSTONE item type.
        Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.UPSTONE);
    }

    /**
     * @brief
     *   골드(포커스 동전) 네비게이션 버튼 클릭시 호출되는 함수.
     * @param go
     *   클릭된 네비게이션 버튼의 GameObject.
     */
    void GoMoneyCashShopOk(GameObject go)
    {
        // Opens the cash shop on the MONEY item type.
        Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.MONEY);
    }

    /**
     * @brief
     *   장비 승급 요청 실패 후 네비게이션창 닫기 버튼 클릭시 동작하는 처리 함수.
     * @param go
     *   클릭된 버튼의 GameObject.
     */
    void GoCashShopCancel(GameObject go)
    {

    }
#endregion LevelUp

#region CardUpgrade
    /**
     * @brief
     *   카드 승급 버튼 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    public void CardUpgradeButtonClick(GameObject go)
    {
        // This panel makes no checks of its own. The card upgrade is handed to UIInventoryPanel's
        // inventoryCardUpgrade command with the inventory index.
        Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventoryCardUpgrade, this.itemIndex);
    }

    /**
     * @brief
     *   요청 실패시 강화 재료가 없다는 창에서 확인 버튼을 클릭시 동작하는 처리 함수.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void FailCharge(GameObject go)
    {
    }

    /**
     * @brief
     *   실패 안내 창에서 OK 버튼 클릭시 동작하는 처리 함수.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void FailOK(GameObject go)
    {
    }
#endregion CardUpgrad

#region Card
    /**
     * @brief
     *   카드 확대 이미지 버튼 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void ScaleItemClick(GameObject go)
    {
        // CardClick ignores its argument, so passing null gives the scale button exactly the same
        // toggle as tapping the card.
        this.CardClick(null);
    }

    /**
     * @brief
     *   카드 이미지 확대 보기 전환 클릭 이벤트.
     * @param go
     *   클릭된 Button 컴포넌트가 부착된 GameObject.
     */
    void CardClick(GameObject go)
    {
        // Each click flips the direction. blackImage is visible exactly while the toggle is
        // forward. For example, false becomes true, blackImage shows and the tweens play forward;
        // the next click hides it and plays them back.
        this.cardTweenForward = !this.cardTweenForward;
        this.blackImage.SetActive(this.cardTweenForward);

        int i = 0;
        int count = this.cardImageTweens.Length;
        for (i = 0; i < count; ++i)
        {
            // Each cached tweener is reset and replayed in the current direction over
            // cardMoveTime.
            NGUIHelper.ResetUITween(this.cardImageTweens[i],
                                    this.cardTweenForward,
                                    false,
                                    this.cardMoveTime);
        }
    }

    public void ExternalCardUpgradeButtonActive()
    {
        // Only card selections are touched, using the same rule as the card branch of
        // SetItemSetting. Card upgrade is chosen when NetworkTableHelper allows it and the upgrade
        // row's beforeID is not null, not empty and not "0"; a beforeID of "0" falls back to the
        // regular level-up.
        if (this.itemInvenType == LANVAREX.InventoryType.CARD)
        {
            LANVAREX.TableSkillCardUpgrade skillCardUpgradeInfo 
                = UnitySingleton<DataManager>.instance.GetSkillCardUpgradeInfo(this.itemId.ToString());

            if (UnitySingleton<NetworkTableHelper>.instance.IsCardUpgradePossible(this.itemIndex)
                && skillCardUpgradeInfo.beforeID != null && skillCardUpgradeInfo.beforeID != string.Empty
                && skillCardUpgradeInfo.beforeID != "0")
            {
                UIEventListener.Get(this.upGradeButton.gameObject).onClick = CardUpgradeButtonClick;
                UnitySingleton<DataManager>.instance.SetText(this.upGradeButtonLabel, 13000271);    
            }
            else
            {
                UIEventListener.Get(this.upGradeButton.gameObject).onClick = UpGradeButtonClick;
                UnitySingleton<DataManager>.instance.SetText(this.upGradeButtonLabel, 13000222);    
            }

            // Switching the label object off and on makes Unity run its OnDisable and OnEnable
            // again after the text change.
            this.upGradeButtonLabel.gameObject.SetActive(false);
            this.upGradeButtonLabel.gameObject.SetActive(true);
        }
    }
#endregion Card

#region Equipment
    /**
     * @brief
     *   장비 아이템 설정.
     * @param invenType
     *   장비 타입.
     * @param id
     *   장비 아이디.
     * @param isDisable
     *   착용 가능 상태.
     * @param itemIdx
     *   고유 인벤토리 인덱스.
     * @param itemIconName
     *   장비 아이템 아이콘 이름.
     * @param level
     *   장비 아이템 레벨.
     * @param grade
     *   장비 아이템 등급.
     * @param starGrade
     *   장비 아이템 강화 별 등급.
     * @param name
     *   장비 아이템 이름.
     * @param info
     *   장비 아이템 정보.
     * @param smallInfo1
     *   장비 아이템 부가정보 항목명 1.
     * @param smallInfo1Value
     *   장비 아이템 부가정보 수치 1.
     * @param smallInfo2
     *   장비 아이템 부가정보 항목명 2.
     * @param smallInfo2Value
     *   장비 아이템 부가정보 수치 2.
     */
    public void SetItemSetting(LANVAREX.InventoryType invenType
        , string id, string isDisable, string itemIdx, string itemIconName
        , string level, string grade, string starGrade, string name
        , string info, string smallInfo1, string smallInfo1Value, string smallInfo2, string smallInfo2Value)
    {
        // The item id is parsed with Convert.ToInt32, which throws on non-numeric text. The
        // inventory index is kept as a string because it is compared as a string against character
        // records.
        this.itemId = System.Convert.ToInt32(id);
        this.itemIndex = itemIdx;
        this.itemInvenType = invenType;

        bool isEquipedItem = false;
        // Every branch reassigns the upgrade button handler and label, so nothing from a
        // previously shown item carries over.
        switch (invenType)
        {
            case LANVAREX.InventoryType.WEAPON:
                UIEventListener.Get(this.upGradeButton.gameObject).onClick = UpGradeButtonClick;
                this.scaleItem.gameObject.SetActive(false);
                this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                    = UnitySingleton<DataManager>.instance.GetText(13000209);
                UIEventListener.Get(this.upGradeButton.gameObject).onClick = UpGradeButtonClick;
                UnitySingleton<DataManager>.instance.SetText(this.upGradeButtonLabel, 13000222);

                List<NetworkPacketProtocol.CUserCharList> characterList
                    = UnitySingleton<NetworkTableHelper>.instance.GetAllUseCharacter();

                // Only weapons check every character. isEquipedItem disables the equip button at
                // the end, and equipFlag is not changed for weapons.
                for (int i = 0; i < characterList.Count; i++)
                {
                    if (characterList[i].weapon_idx == itemIdx)
                    {
                        isEquipedItem = true;

                        break;
                    }
                }
                // The equip button and its label are switched off and on so their OnDisable and
                // OnEnable run again for the new weapon.
                this.equipButton.gameObject.SetActive(false);
                this.equipButton.gameObject.SetActive(true);

                this.equipButtonLabel.gameObject.SetActive(false);
                this.equipButtonLabel.gameObject.SetActive(true);

                // int.Parse throws if the weapon's inventory index is not numeric.
                int tempItemIndex = int.Parse(itemIdx);

                this.feelMark.SetActive(Singleton<LobbyController>.instance.LorrovioEventConfirm(
                    LANVAREX.DataKey.LorrovioThumEventEquipUpgrade, tempItemIndex));
                break;
            case LANVAREX.InventoryType.ARMOR:
                this.feelMark.SetActive(false);
                UIEventListener.Get(this.upGradeButton.gameObject).onClick = UpGradeButtonClick;

                // During the tutorial, the armor's equipped state comes from the save point rather
                // than the server. Flag 1 with text 13000210 means the tutorial equip is already
                // recorded.
                if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear)
                    == 0)
                {
                    if (UnitySingleton<TutorialSavePointController>.instance.
                        GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete)
                        == true)
                    {
                    
                        this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                            = UnitySingleton<DataManager>.instance.GetText(13000210);

                        this.equipFlag = 1;
                    }
                    else
                    {
                        this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                            = UnitySingleton<DataManager>.instance.GetText(13000209);

                        this.equipFlag = 0;
                    }
                }
                else
                {
                    // After the tutorial, flag 1 means this armor is the current character's
                    // armor. Armor never sets isEquipedItem, so the button stays clickable and
                    // sends flag 1 on the next click.
                    if (UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().armor_idx == itemIdx)
                    {
                        this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                        = UnitySingleton<DataManager>.instance.GetText(13000210);

                        this.equipFlag = 1;
                    }
                    else
                    {
                        this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                            = UnitySingleton<DataManager>.instance.GetText(13000209);

                        this.equipFlag = 0;
                    }
                }

                this.scaleItem.gameObject.SetActive(false);
                UIEventListener.Get(this.upGradeButton.gameObject).onClick = UpGradeButtonClick;
                UnitySingleton<DataManager>.instance.SetText(this.upGradeButtonLabel, 13000222);
                break;
            case LANVAREX.InventoryType.CARD:
                this.feelMark.SetActive(false);

                // Cards follow the same rule as armor against the current character's card_idx: 1
                // with text 13000210 when it matches, otherwise 0 with text 13000209.
                if (UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().card_idx == itemIdx)
                {
                    this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                    = UnitySingleton<DataManager>.instance.GetText(13000210);

                    this.equipFlag = 1;
                }
                else
                {
                    this.equipButton.transform.FindChild("Item_Equip_Label").GetComponent<UILabel>().text
                        = UnitySingleton<DataManager>.instance.GetText(13000209);

                    this.equipFlag = 0;
                }

                // Only cards show the enlarge button, and the enlarged view gets its own copy of
                // the name and level.
                this.scaleItem.gameObject.SetActive(true);
                this.cardIamageName.text = name;
                this.cardLevel.text = level;
                                
                // Textures are cached by icon name and loaded only on a miss. A failed load is not
                // cached, so it is retried the next time that card is shown.
                if (cardTables.ContainsKey(itemIconName))
                {
                    this.cardTexture.mainTexture = cardTables[itemIconName];
                }
                else
                {
                    Texture2D targetTexture
                        = Singleton<LobbyController>.instance.GetCardFromPath(string.Format("{0}{1}", LANVAREX.NGUIResourcesPath.NGUICardPath, itemIconName));
                    
                    // Texture2D converts to false when the load returned nothing, leaving the
                    // previous card texture in place.
                    if (targetTexture)
                    {
                        cardTables.Add(itemIconName, targetTexture);
                        this.cardTexture.mainTexture = cardTables[itemIconName];
                    }
                }

                // Decides whether the upgrade button goes to card upgrade or to the regular
                // level-up. The rule is the same one ExternalCardUpgradeButtonActive applies.
                LANVAREX.TableSkillCardUpgrade skillCardUpgradeInfo 
                    = UnitySingleton<DataManager>.instance.GetSkillCardUpgradeInfo(this.itemId.ToString());

                if (UnitySingleton<NetworkTableHelper>.instance.IsCardUpgradePossible(this.itemIndex)
                    && skillCardUpgradeInfo.beforeID != null && skillCardUpgradeInfo.beforeID != string.Empty 
                    && skillCardUpgradeInfo.beforeID != "0")
                {
                    UIEventListener.Get(this.upGradeButton.gameObject).onClick = CardUpgradeButtonClick;
                    UnitySingleton<DataManager>.instance.SetText(this.upGradeButtonLabel, 13000271);    
                }
                else
                {
                    UIEventListener.Get(this.upGradeButton.gameObject).onClick = UpGradeButtonClick;
                    UnitySingleton<DataManager>.instance.SetText(this.upGradeButtonLabel, 13000222);    
                }
                break;
        }

        // The common fields are applied after the type-specific setup. For example, a starGrade of
        // "3" gives the sprite name "star_3".
        this.itemIcon.GetComponent<UISprite>().spriteName = itemIconName;
        this.itemGrade.spriteName = grade;
        this.itemStarGrade.spriteName = string.Format("star_{0}", starGrade);
        // This text is later parsed back into the level by ItemLevelUp and UpGradeButtonClick, so
        // callers must pass it as "Lv N".
        this.itemLevel.text = level;
        this.itemName.text = name;
        
        this.itemInfo.text = info;
        this.itemSmall1Info.text = smallInfo1;
        this.itemSmall1Value.text = smallInfo1Value;
        this.itemSmall2Info.text = smallInfo2;
        this.itemSmall2Value.text = smallInfo2Value;

        // The equip button is disabled and greyed either when the caller passes "1" or when this
        // weapon is held by any character. Any other isDisable value re-enables it in white.
        if (isDisable == "1" || isEquipedItem == true)
        {
            // 해당 컨셉중인 캐릭터이다.
            this.EquipmentEquippedPossibleConfirm(false, CustomColor.NguiItemNoEquip);
        }
        else
        {
            this.EquipmentEquippedPossibleConfirm(true, Color.white);
        }
    }

    /**
     * @brief
     *   장비 아이템 착용 불가능할때 변경하는 함수.
     * @param isActivate
     *   사용가능(버튼On 상태)인지 여부.
     * @param setEquipLabelColor
     *   장비장착 버튼 라벨 컬러값.
     */
    private void EquipmentEquippedPossibleConfirm(bool isActivate, Color setEquipLabelColor)
    {
        if (isActivate == false)
        {
            // The visual state is set to Disabled or Normal, with isActivate passed through as the
            // second argument.
            this.equipButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, isActivate);
        }
        else
        {
            this.equipButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, isActivate);
        }

        // Turning off the BoxCollider stops the button from receiving clicks at all. equipButton
        // must carry a BoxCollider, or GetComponent returns null here.
        this.equipButton.GetComponent<BoxCollider>().enabled = isActivate;
        // The label is found by child name. If no child called "Item_Equip_Label" exists, only the
        // colour step is skipped.
        Transform tempEquipButtonLabel = this.equipButton.transform.FindChild("Item_Equip_Label");

        if ((bool)tempEquipButtonLabel)
        {
            tempEquipButtonLabel.GetComponent<UILabel>().color = setEquipLabelColor;
        }        
    }
#endregion Equipment
#endregion Method
}

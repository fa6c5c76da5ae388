/*
 * Builds a panel that lists candidate weapons or armor, one row per table entry, each showing the
 * player's current stats beside the stats they would have with that item and an element or
 * armor-effect description. On enable the panel is made invisible and the small loading panel is
 * shown. A SetItemList overload fills the grid, then hands SubPanelComplete to the sub-panel
 * controller. Complete reveals the panel half a second after the last such callback. SetItem fills
 * the header icons and name separately, and the close button hides the panel through UIManager.
 */
using UnityEngine;

using LANVAREX;

public class UIEquipInfoPanel : UIPanelBase
{
    public GameObject closeButton;

    public UISprite itemIcon;
    public UISprite itemIconGrade;
    public UISprite itemStarIcon;
    public UILabel itemName;

    public Transform itemGrid;

    public UISubPanelController subPanelController;

    protected override void PopupClose (GameObject go)
    {
    }

    void OnEnable()
    {
        // The panel stays invisible until Complete sets alpha back to 1, so rows are not seen
        // while they are being built.
        gameObject.GetComponent<UIPanel> ().alpha = 0;
        // Complete later hides this small loading panel with LoadingPanelHide.
        UnitySingleton<UIManager>.instance.ShowPanel (UI_PANEL.LITTLE_LOADING_PANEL, false);
    }

    public override void Awake_Init ()
    {
        base.Awake_Init ();

        // Assigning onClick, rather than adding to it, replaces any earlier handler on the close
        // button.
        UIEventListener.Get (closeButton).onClick = CloseButtonClicked;
    }

    public override void Init ()
    {
        base.Init ();
    }

    void CloseButtonClicked (GameObject go)
    {
        int _screenWidth = UnityEngine.Screen.width;
        int _screenHeight = UnityEngine.Screen.height;
        
        // Reduces the screen size to its aspect ratio: 1024x768 has GCD 256, giving 4 and 3, while
        // 1920x1080 gives 16 and 9. The ratio only chooses a branch, and both branches hide
        // EQUIP_INFO_PANEL.
        int _gcd = MathHelper.GCD (_screenWidth, _screenHeight);
        
        int _x = _screenWidth / _gcd;
        int _y = _screenHeight / _gcd; 

        if (_x == 4 && _y == 3 || _x == 3 && _y == 2)
        {
            UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.EQUIP_INFO_PANEL);
        }
        else
        {
            UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.EQUIP_INFO_PANEL);
        }
    }

    /// <summary>
    /// Sets only the header widgets; each sprite argument is an NGUI sprite name looked up in that
    /// widget's atlas.
    /// </summary>
    public void SetItem (string equipName, string equipIconName, string equipIconGradeName, string equipIconStarGrade)
    {
        itemName.text = equipName;
        itemIcon.spriteName = equipIconName;
        itemIconGrade.spriteName = equipIconGradeName;
        itemStarIcon.spriteName = equipIconStarGrade;
    }

    /// <summary>
    /// Instantiates one EquipInfo_Item row under itemGrid per weapon and fills it with summary
    /// text, colored stat comparisons, an element description and the making probability. This
    /// method adds rows without removing any already under itemGrid.
    /// </summary>
    public void SetItemList (LANVAREX.TableWeapon[] weaponTable)
    {
        // Vertical offset of the next row. It drops by 60 after each loaded row, so rows sit at y
        // = 0, -60, -120 and so on.
        float spacing = 0;
        for(int i=0; i< weaponTable.Length; i++)
        {
            GameObject obj = UnitySingleton<ResourceManager>.instance.LoadPrefap (LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath + "EquipInfo_Item", itemGrid.gameObject, Vector3.zero, Vector3.zero);

            // A failed load skips both the row and its spacing step, so no gap is left. A row
            // whose prefab lacks UIEquipInfoPanelItem still takes a slot but stays unfilled.
            if (obj)
            {
                obj.transform.localPosition = Vector3.up * spacing;
                UIEquipInfoPanelItem item = obj.GetComponent<UIEquipInfoPanelItem> ();
                if(item)
                {
                    // Summary block: title text 34 is formatted with the weapon's damage, then
                    // title text 35 with health, mana and chritical as its {0}, {1} and {2}.
                    string itemText =  "\n\n" + string.Format(UnitySingleton<DataManager>.instance.GetTitleText(34), weaponTable[i].damage1) 
                            + "\n\n" + string.Format(UnitySingleton<DataManager>.instance.GetTitleText(35) + "\n\n", weaponTable[i].health, weaponTable[i].mana, weaponTable[i].chritical);

                    string statusText = UnitySingleton<DataManager>.instance.GetText (13001473);
                    // The baseline is the player's total stats with the currently equipped weapon
                    // subtracted. NextEquip adds the candidate weapon onto that baseline in place
                    // of the equipped one.
                    LANVAREX.PCStat beehindEquiped = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus - UnitySingleton<EquipItemManager>.instance.GetEquipingWeapon ();
                    LANVAREX.PCStat NextEquip = beehindEquiped + weaponTable[i];
                    // 공격력
                    int beehindDamage = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.damage1;
                    // Worked case: current damage is 100, the baseline after subtraction is 70 and
                    // the candidate has 25, so next is 95. Since 100 > 95, the value is wrapped in
                    // the [2181db] color tag with a down arrow. A rise would use [f36128] with an
                    // up arrow, and equality prints the plain number. [-] closes NGUI's color tag.
                    // Health and mana below follow the same pattern.
                    int nextDamage = beehindEquiped.damage1 + weaponTable [i].damage1;
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001462) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001463) + " : {1}\n", beehindDamage, (beehindDamage > nextDamage ? "[2181db]" + nextDamage + "▼[-]" : (beehindDamage == nextDamage ? nextDamage.ToString() : "[f36128]" + nextDamage + "▲[-]")));
                    // 체력
                    int beehindHealth = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.health;
                    int nextHealth = beehindEquiped.health + weaponTable[i].health;
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001464) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001465) + " : {1}\n", beehindHealth, (beehindHealth > nextHealth ? "[2181db]" + nextHealth + "▼[-]" : (beehindHealth == nextHealth ? nextHealth.ToString() : "[f36128]" + nextHealth + "▲[-]")));
                    // 마나
                    int beehindMana = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.mana;
                    int nextMana = beehindEquiped.mana + weaponTable[i].mana;
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001466) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001467) + " : {1}\n", beehindMana, (beehindMana > nextMana ? "[2181db]" + nextMana + "▼[-]" : (beehindMana == nextMana ? nextMana.ToString() : "[f36128]" + nextMana + "▲[-]")));
                    // 치명타 확률
                    int beehindCritical = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.Critical;
                    int nextCritical = beehindEquiped.Critical + weaponTable[i].chritical;
                    // Compares the player's Critical with the baseline Critical plus the table's
                    // chritical field. This line ends with a blank line before the element block.
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001468) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001469) + " : {1}\n\n", beehindCritical, (beehindCritical > nextCritical ? "[2181db]" + nextCritical + "▼[-]" : (beehindCritical == nextCritical ? nextCritical.ToString() : "[f36128]" + nextCritical + "▲[-]")));

                    string weaponElementsText = UnitySingleton<DataManager>.instance.GetText(13001470);
                    ItemElementsType weaponElementsType = UnitySingleton<EquipItemManager>.instance.GetElement(weaponTable[i].type);
                    int beehindHealthForElement = NextEquip.health;
                    // The element health bonus is the extra tenth of the projected health,
                    // truncated: NextEquip.health 505 gives 555.5, which casts to 555, minus 505
                    // leaves 50.
                    int nextHealthForElement = (int)(NextEquip.health * 1.1f);
                    nextHealthForElement -= beehindHealthForElement;
                    // Text 13001471 takes an element name and two effect lines, each using either
                    // the health bonus or the fixed value 10. Wind passes two fixed-10 lines and
                    // no health bonus. None appends a single text. Any other enum value appends
                    // nothing after the header text.
                    switch(weaponElementsType)
                    {
                        case ItemElementsType.Fire:
                        weaponElementsText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001471), UnitySingleton<DataManager>.instance.GetText(13001474), string.Format(UnitySingleton<DataManager>.instance.GetText(13001479), nextHealthForElement), string.Format(UnitySingleton<DataManager>.instance.GetText(13001480), 10));
                        break;
                        case ItemElementsType.Ice:
                        weaponElementsText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001471), UnitySingleton<DataManager>.instance.GetText(13001478), string.Format(UnitySingleton<DataManager>.instance.GetText(13001479), nextHealthForElement), string.Format(UnitySingleton<DataManager>.instance.GetText(13001481), 10));
                        break;
                        case ItemElementsType.Lightning:
                        weaponElementsText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001471), UnitySingleton<DataManager>.instance.GetText(13001475), string.Format(UnitySingleton<DataManager>.instance.GetText(13001479), nextHealthForElement), string.Format(UnitySingleton<DataManager>.instance.GetText(13001482), 10));
                        break;
                        case ItemElementsType.Wind:
                        weaponElementsText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001471), UnitySingleton<DataManager>.instance.GetText(13001476), string.Format(UnitySingleton<DataManager>.instance.GetText(13001480), 10), string.Format(UnitySingleton<DataManager>.instance.GetText(13001482), 10));
                        break;
                        case ItemElementsType.Earth:
                        weaponElementsText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001471), UnitySingleton<DataManager>.instance.GetText(13001477), string.Format(UnitySingleton<DataManager>.instance.GetText(13001479), nextHealthForElement), string.Format(UnitySingleton<DataManager>.instance.GetText(13001481), 10));
                        break;
                        case ItemElementsType.None:
                        weaponElementsText += UnitySingleton<DataManager>.instance.GetText(13001483);
                        break;
                    }

                    string weaponName = UnitySingleton<DataManager>.instance.GetWeapontxtInfo(weaponTable[i].text1).nameText;
                    string itemInfo = itemText + statusText + weaponElementsText;

                    // The row receives the weapon's display name, text 13001502 formatted with its
                    // making probability, and the combined detail text.
                    item.SetEquipItem (weaponName, string.Format(UnitySingleton<DataManager>.instance.GetText(13001502), UnitySingleton<DataManager>.instance.GetWeaponProbability(weaponTable[i].id).makingProbability), itemInfo);
                }
            
                spacing -= 60;
            }
        }

        // Called once after the loop, with SubPanelComplete as the callback that leads to the
        // panel being revealed.
        subPanelController.ExternalSetPanelOne ();
        subPanelController.ExternalSetPanel (SubPanelComplete);
    }

    /// <summary>
    /// Armor counterpart of the weapon overload. It uses the same row layout and colored
    /// comparisons, but has no critical line, and the effect text comes from EquipItemManager
    /// instead of an element switch.
    /// </summary>
    public void SetItemList (LANVAREX.TableArmor[] armorTable)
    {
        float spacing = 0;
        for(int i=0; i< armorTable.Length; i++)
        {
            GameObject obj = UnitySingleton<ResourceManager>.instance.LoadPrefap (LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath + "EquipInfo_Item", itemGrid.gameObject, Vector3.zero, Vector3.zero);
            
            if (obj)
            {
                obj.transform.localPosition = Vector3.up * spacing;
                UIEquipInfoPanelItem item = obj.GetComponent<UIEquipInfoPanelItem> ();
                if(item)
                {
                    // Title text 36 takes the armor's damage, health and mana as {0}, {1} and {2}.
                    string itemText =  "\n\n" + string.Format(UnitySingleton<DataManager>.instance.GetTitleText(36) + "\n\n", armorTable[i].damage1, armorTable[i].health, armorTable[i].mana);

                    string statusText = UnitySingleton<DataManager>.instance.GetText (13001473);
                    // Here the baseline removes the equipped armor rather than the equipped
                    // weapon.
                    LANVAREX.PCStat beehindEquiped = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus - UnitySingleton<EquipItemManager>.instance.GetEquipingArmor();
                    LANVAREX.PCStat NextEquip = beehindEquiped + armorTable[i];
                    // 공격력
                    int beehindDamage = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.damage1;
                    int nextDamage = beehindEquiped.damage1 + armorTable [i].damage1;
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001462) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001463) + " : {1}\n", beehindDamage, (beehindDamage > nextDamage ? "[2181db]" + nextDamage + "▼[-]" : (beehindDamage == nextDamage ? nextDamage.ToString() : "[f36128]" + nextDamage + "▲[-]")));
                    // 체력
                    int beehindHealth = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.health;
                    int nextHealth = beehindEquiped.health + armorTable[i].health;
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001464) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001465) + " : {1}\n", beehindHealth, (beehindHealth > nextHealth ? "[2181db]" + nextHealth + "▼[-]" : (beehindHealth == nextHealth ? nextHealth.ToString() : "[f36128]" + nextHealth + "▲[-]")));
                    // 마나
                    int beehindMana = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.mana;
                    int nextMana = beehindEquiped.mana + armorTable[i].mana;
                    // The mana line is last for armor, so it carries the blank line before the
                    // effect block.
                    statusText += string.Format(UnitySingleton<DataManager>.instance.GetText(13001466) + " : {0} / " + UnitySingleton<DataManager>.instance.GetText(13001467) + " : {1}\n\n", beehindMana, (beehindMana > nextMana ? "[2181db]" + nextMana + "▼[-]" : (beehindMana == nextMana ? nextMana.ToString() : "[f36128]" + nextMana + "▲[-]")));

                    string armorEffectText = UnitySingleton<DataManager>.instance.GetText(13001472);
                    // SetDisplayArmorEffect gets the projected stats and the candidate armor and
                    // can replace armorEffectText through the ref parameter. Whatever text it
                    // leaves there follows the stat lines.
                    UnitySingleton<EquipItemManager>.instance.SetDisplayArmorEffect(NextEquip, armorTable[i], ref armorEffectText);

                    string weaponName = UnitySingleton<DataManager>.instance.GetArmorTxtInfo(armorTable[i].text1).nameText;
                    string itemInfo = itemText + statusText + armorEffectText;
                    
                    item.SetEquipItem (weaponName, string.Format(UnitySingleton<DataManager>.instance.GetText(13001502), UnitySingleton<DataManager>.instance.GetArmorProbability(armorTable[i].id).makingProbability), itemInfo);
                }
                
                spacing -= 60;
            }
        }

        subPanelController.ExternalSetPanelOne ();
        subPanelController.ExternalSetPanel (SubPanelComplete);
    }

    /// <summary>
    /// Debounces the reveal: each call cancels a pending Complete and schedules a new one 0.5 s
    /// later. Several callbacks in quick succession therefore reveal the panel once, half a second
    /// after the last. Invoke finds Complete by its name string, so renaming the method stops the
    /// reveal.
    /// </summary>
    void SubPanelComplete()
    {
        if (IsInvoking ("Complete"))
        {
            CancelInvoke ("Complete");
        }
        Invoke ("Complete", 0.5f);
    }

    /// <summary>
    /// Undoes OnEnable: hides the loading panel and makes this panel visible.
    /// </summary>
    void Complete ()
    {
        UnitySingleton<UIManager>.instance.LoadingPanelHide ();
        gameObject.GetComponent<UIPanel> ().alpha = 1;
    }

    public override void OnDestroy ()
    {
        base.OnDestroy ();
    }
}

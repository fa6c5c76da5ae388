/*
 * Displays the active character's name, level, equipped weapon, armor and skill card, and a stat
 * breakdown. Each time the panel is enabled it hides itself, sets the slot name texts, and runs
 * the inventory list flush command with UpdateEquipingEquipmentInfo as its argument. That method
 * reads the equipped character and item tables, writes total, base, per-item and element stats
 * into InfoLabel, then asks uiSubPanelController to lay out its sub panels, passing
 * SubPanelComplete, which makes the panel visible again and hides the loading panel. Closing goes
 * only through closeButton, whose handler Init wires.
 */
using UnityEngine;

public class UIBuyCharacterInfoPanel : UIPanelBase
{
	public UILabel characterLevel;
	public UILabel characterName;
	
	
	public GameObject closeButton;
	
	public UISprite equipingWeapon;
	public UISprite equipingWeaponGrade;
	public UISprite equipingWeaponStarGrade;
	public UILabel equipingWeaponLevel;
	public UILabel equipingWeaponName;
	
	
	public UISprite equipingArmor;
	public UISprite equipingArmorGrade;
	public UISprite equipingArmorStarGrade;
	public UILabel equipingArmorLevel;
	public UILabel equipingArmorName;
	
	
	public UISprite equipingSkillCard;
	public UISprite equipingSkillCardGrade;
	public UISprite equipingSkillCardStarGrade;
	public UILabel equipingSkillCardLevel;
	public UILabel equipingSkillCardName;

	/// <summary>
	/// Indexed 0 to 12, so it needs at least 13 labels; entries 1, 4, 6, 8, 10 and 12 hold stat
	/// rows built from title text 27, and the others hold title texts 26 and 28 to 33.
	/// </summary>
	public UILabel[]		InfoLabel;

	/// <summary>
	/// Left empty, so a PopupClose call does nothing on this panel; it closes only through Close.
	/// </summary>
	protected override void PopupClose( GameObject go )
	{
	}
	
	public UISubPanelController uiSubPanelController;
	
	void OnEnable ()
	{
		// Kept invisible until SubPanelComplete sets alpha back to 1, so the labels are not seen
		// before they are filled and laid out.
		this.gameObject.GetComponent<UIPanel>().alpha = 0;
		
		UnitySingleton<DataManager>.instance.SetText( equipingWeaponName, 13000228 );
		UnitySingleton<DataManager>.instance.SetText( equipingArmorName, 13000229 );
		UnitySingleton<DataManager>.instance.SetText( equipingSkillCardName, 13000230 );
		
		
		// Passes the refresh method as the command argument; nothing else here calls
		// UpdateEquipingEquipmentInfo, so the panel is only filled if that command invokes it.
		Singleton<CommandManager>.instance.Excute( UILobbyPanelNew.lobbyPanelInventoryListFlush, UpdateEquipingEquipmentInfo );
	}
	
	public override void Init ()
	{
		base.Init();
		
		// Assigns rather than adds the handler, so repeated Init calls leave a single close
		// handler.
		UIEventListener.Get( closeButton ).onClick = Close;
	}
	
	/// <summary>
	/// Expects the active character to have a user record and the equip manager to return weapon,
	/// armor and card tables and element stats, since their fields are read without null checks.
	/// </summary>
	void UpdateEquipingEquipmentInfo()
	{

		//입고 있는 장비를 가져와서 뿌려줌
		NetworkPacketProtocol.CUserCharList equipingUserCharacter = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter( Singleton<PlayerAccountManager>.instance.GETCharacterID );
		characterName.text = UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName( Singleton<PlayerAccountManager>.instance.GETCharacterID );
		characterLevel.text = string.Format( "Lv {0}", equipingUserCharacter.level );
		
		
		// An index of "0" or an empty string both mean the slot is empty and show the placeholder
		// icon instead; the same test repeats for armor and card.
		if( equipingUserCharacter.weapon_idx != "0" && equipingUserCharacter.weapon_idx != string.Empty )
		{
			Singleton<NGUIHelper>.instance.EquipmentEquip( LANVAREX.InventoryType.WEAPON, ref equipingWeapon,
			                                ref equipingWeaponGrade, ref equipingWeaponStarGrade, ref equipingWeaponLevel );
		}
		else
		{
			Singleton<NGUIHelper>.instance.EquipmentNoEquip("icon_mini_weapon", ref equipingWeapon,
			                               ref equipingWeaponGrade, ref equipingWeaponStarGrade,ref equipingWeaponLevel );
		}
		
		
		if( equipingUserCharacter.armor_idx != "0" && equipingUserCharacter.armor_idx != string.Empty)
		{
			
			Singleton<NGUIHelper>.instance.EquipmentEquip( LANVAREX.InventoryType.ARMOR, ref equipingArmor,
			                                ref equipingArmorGrade, ref equipingArmorStarGrade,ref equipingArmorLevel);
		}
		else
		{
			Singleton<NGUIHelper>.instance.EquipmentNoEquip("icon_mini_defense", ref equipingArmor,
			                               ref equipingArmorGrade, ref equipingArmorStarGrade, ref equipingArmorLevel );
		}
		
		if( equipingUserCharacter.card_idx != "0" && equipingUserCharacter.card_idx != string.Empty )
		{
			
			Singleton<NGUIHelper>.instance.EquipmentEquip( LANVAREX.InventoryType.CARD, ref equipingSkillCard,
			                                ref equipingSkillCardGrade, ref equipingSkillCardStarGrade,ref equipingSkillCardLevel);
		}
		else
		{
			Singleton<NGUIHelper>.instance.EquipmentNoEquip( "icon_mini_card", ref equipingSkillCard, 
			                               ref equipingSkillCardGrade, ref equipingSkillCardStarGrade, ref equipingSkillCardLevel );
		}


	

		LANVAREX.PCStat 				_baseStat;
		LANVAREX.PCStat 				_totalStat;

		LANVAREX.TableWeapon 			_tableWeapon;
		LANVAREX.TableArmor 			_tableArmor;
		LANVAREX.TableSkillCard 		_tableCard;
		LANVAREX.ElementStatInfo 		_elementStatInfo;
		
		
		int 										baseAttalckPower;		
		int 										baseHp;
		int											baseMana;
		int											baseCritical;
		int 										WeaponAttalckPower;			
		int 										WeaponHp;
		int											WeaponMana;
		int 										WeaponCritical;
		
		int 										armorAttalckPower;			
		int 										armorHp;
		int											armorMana;
		int 										armorCritical;
		
		int 										CardAttalckPower;			
		int 										CardHp;
		int											CardMana;
		int 										CardCritical;

		
		int 										ElementAttalckPower;			
		int 										ElementHp;
		int											ElementMana;
		int 										ElementCritical;
		
		
		int 										TotalAttalckPower;			
		int 										TotalHp;
		int											TotalMana;
		int 										TotalCritical;
		
		
		
		_elementStatInfo = UnitySingleton<EquipItemManager>.instance.GetElementStatInfo();
		
		_totalStat 		= Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus;
		_baseStat 		= Singleton<PlayerAccountManager>.instance.GetPlayerBaseStatus;
		
		
		_tableWeapon 	= UnitySingleton<EquipItemManager>.instance.GetEquipingWeapon();
		_tableArmor 	= UnitySingleton<EquipItemManager>.instance.GetEquipingArmor();
		_tableCard		= UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
				
		// Totals are read from the account's combined status rather than summed from the rows
		// below, so the first row need not equal their sum.
		TotalAttalckPower = _totalStat.damage1;
		TotalHp = _totalStat.health;
		TotalMana = _totalStat.mana;
		TotalCritical = _totalStat.Critical;
		
		baseAttalckPower = _baseStat.damage1;
		baseHp = _baseStat.health;
		baseMana = _baseStat.mana;
		baseCritical = _baseStat.Critical;
		
		WeaponAttalckPower = _tableWeapon.damage1;
		WeaponHp = _tableWeapon.health;
		WeaponMana = _tableWeapon.mana;
		WeaponCritical = _tableWeapon.chritical;
		
		armorAttalckPower = _tableArmor.damage1;
		armorHp = _tableArmor.health;
		armorMana = _tableArmor.mana;
		// Armor contributes no critical here; the armor row always shows 0 for it.
		armorCritical = 0;
		
		
		CardAttalckPower = _tableCard.damage1;
		CardHp = _tableCard.health;
		CardMana = _tableCard.mana;
		CardCritical = _tableCard.critical;
		
		
		ElementAttalckPower = _elementStatInfo.attack;
		ElementHp = _elementStatInfo.health;
		ElementMana = _elementStatInfo.mana;
		ElementCritical = _elementStatInfo.chritical;
		
		InfoLabel[0].text = UnitySingleton<DataManager>.instance.GetTitleText( 26 );
		InfoLabel[0].MakePixelPerfect();

		NetworkPacketProtocol.CCharacterBooster charBooster = UnitySingleton<NetworkTableHelper>.instance.GetCharacterBooster();

		// Marking happens only when a booster record with a char_id exists and matches the
		// equipped character; otherwise the plain totals row is written.
		if( charBooster != null && charBooster.char_id != null )
		{
			if( equipingUserCharacter.char_id == charBooster.char_id )
			{
				// Each effect appends a coloured ▲ to one total, and [-] ends the colour; for
				// example, a total attack of 120 with effect "1" fills {0} with "120", the yellow
				// colour code and "▲[-]". Any other effect value for the matching character leaves
				// InfoLabel[1] with its previous text.
				if( charBooster.effect == "1" ) // 공격력 강화
				{
					InfoLabel[1].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
					                                  TotalAttalckPower + CustomColor.CharacterBoosterColorYellow + "▲[-]",
					                                  TotalHp, TotalMana, TotalCritical );
				}
				else if( charBooster.effect == "2" ) // HP 강화
				{
					InfoLabel[1].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
					                                  TotalAttalckPower,
					                                  TotalHp + CustomColor.CharacterBoosterColorRed + "▲[-]", TotalMana, TotalCritical );
				}
				else if( charBooster.effect == "3" ) // MP 강화
				{
					InfoLabel[1].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
					                                  TotalAttalckPower,
					                                  TotalHp,
					                                  TotalMana + CustomColor.CharacterBoosterColorBlue + "▲[-]", TotalCritical );
				}
			}
			else
			{
				InfoLabel[1].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
				                                  TotalAttalckPower, TotalHp, TotalMana, TotalCritical );
			}
		}
		else
		{
			InfoLabel[1].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
			                                  TotalAttalckPower, TotalHp, TotalMana, TotalCritical );
		}
		
		// Called after each text change so the label resizes to fit its new content.
		InfoLabel[1].MakePixelPerfect();
		
		
		InfoLabel[2].text = UnitySingleton<DataManager>.instance.GetTitleText( 28 );
		InfoLabel[2].MakePixelPerfect();
		InfoLabel[3].text = UnitySingleton<DataManager>.instance.GetTitleText( 29 );
		InfoLabel[3].MakePixelPerfect();
		
		
		InfoLabel[4].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
		                                  baseAttalckPower, baseHp, baseMana, baseCritical );
		InfoLabel[4].MakePixelPerfect();
		
		InfoLabel[5].text = UnitySingleton<DataManager>.instance.GetTitleText( 30 );
		InfoLabel[5].MakePixelPerfect();
		InfoLabel[6].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
		                                  WeaponAttalckPower, WeaponHp, WeaponMana, WeaponCritical );
		InfoLabel[6].MakePixelPerfect();
		InfoLabel[7].text = UnitySingleton<DataManager>.instance.GetTitleText( 31 );
		InfoLabel[7].MakePixelPerfect();
		InfoLabel[8].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
		                                  armorAttalckPower, armorHp, armorMana, armorCritical );
		InfoLabel[8].MakePixelPerfect();
		InfoLabel[9].text = UnitySingleton<DataManager>.instance.GetTitleText( 32 );
		InfoLabel[9].MakePixelPerfect();
		InfoLabel[10].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
		                                   CardAttalckPower, CardHp, CardMana, CardCritical );
		InfoLabel[10].MakePixelPerfect();
		InfoLabel[11].text = UnitySingleton<DataManager>.instance.GetTitleText( 33 );
		InfoLabel[11].MakePixelPerfect();
		InfoLabel[12].text = string.Format( UnitySingleton<DataManager>.instance.GetTitleText( 27 ),
		                                  ElementAttalckPower, ElementHp, ElementMana, ElementCritical );
		InfoLabel[12].MakePixelPerfect();
		
		// Sub panels are set up only after every label is filled; SubPanelComplete then reveals
		// the panel.
		uiSubPanelController.ExternalSetPanelOne();
		uiSubPanelController.ExternalSetPanel( SubPanelComplete );
	}
	
	void SubPanelComplete()
	{
		this.gameObject.GetComponent<UIPanel>().alpha = 1;
	
		// Ends the loading display at the moment the filled panel becomes visible.
		UnitySingleton<UIManager>.instance.LoadingPanelHide();	
	}
	
	void Close( GameObject go )
	{
		// Closing only runs AnimationEndSuccess; no state is reset here, and reopening refills
		// everything through OnEnable.
		AnimationEndSuccess();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}

}

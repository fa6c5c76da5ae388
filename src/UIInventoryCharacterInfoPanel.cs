/*
 * Refreshes the lobby character summary every time the panel is enabled. It localizes the labels
 * and builds the name and level line and the experience bar from the character in use. It then
 * fills the weapon, armor and card slots, marks a boosted stat, and finally asks the character
 * control panel to pose the lobby model and hides the experience controller. Its info button opens
 * the character info panel unless it is already showing.
 */
using System;
using UnityEngine;

public class UIInventoryCharacterInfoPanel : UIPanelBase 
{
	private const string playAttackAni = "PlayAttackAni";
	public UILabel characterName;
	public UISlider currentExp;
	public UIButton characterResultInfoButton;
	public UISprite equipingWeapon;
	public UISprite equipingWeaponGrade;
	public UISprite equipingWeaponStarGrade;
	public UILabel equipingWeaponLevel;
	public UISprite equipingArmor;
	public UISprite equipingArmorGrade;
	public UISprite equipingArmorStarGrade;
	public UILabel equipingArmorLevel;
	public UISprite equipingSkillCard;
	public UISprite equipingSkillCardGrade;
	public UISprite equipingSkillCardStarGrade;
	public UILabel equipingSkillCardLevel;
	public UILabel resultAttack;
	public UILabel resultHp;
	public UILabel resultSp;
	public GameObject characters;
	/// <summary>
	/// Copied from the character's weapon_idx on every update and passed on to CharacterActivate to
	/// equip the lobby model.
	/// </summary>
	string weaponIdx;
	public GameObject characterInfoButton;
	public UILabel labelAttack;
	public UILabel labelHealth;
	public UILabel labelSp;
	public UILabel characterInfoButtonName;
	public UILabel weaponLabel, armorLabel, skillLabel;

	void OnEnable()
	{
		UnitySingleton<DataManager>.instance.SetText(labelAttack, 13000231);
		UnitySingleton<DataManager>.instance.SetText(labelHealth, 13000232);
		UnitySingleton<DataManager>.instance.SetText(labelSp, 13000233);
		UnitySingleton<DataManager>.instance.SetText(characterInfoButtonName, 13001321);
		UnitySingleton<DataManager>.instance.SetText(weaponLabel, 13000228);
		UnitySingleton<DataManager>.instance.SetText(armorLabel, 13000229);
		UnitySingleton<DataManager>.instance.SetText(skillLabel, 13000230);

		// Rebuilding on each enable makes reopened panels show current equipment and stats.
		UpdateCharacterInfo();
	}

	public override void Init ()
	{
		base.Init ();
		UIEventListener.Get(characterInfoButton).onClick = CharacterInfo;
	}

	void UpdateCharacterInfo()
	{
		NetworkPacketProtocol.CUserCharList userCharacter = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();
		// For example, level "12" gives "Lv 12 " followed by the character's name.
		characterName.text = string.Format("Lv {0} {1}", userCharacter.level, UnitySingleton<NetworkTableHelper>.instance.GetCharacterHanName(userCharacter.char_id));
        // The level arrives as a string; Convert.ToInt32 throws if it is not numeric.
        int userCharLvNumber = Convert.ToInt32(userCharacter.level);
        float cumulativeExp = UnitySingleton<DataManager>.instance.GETPCCumulativeExp(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id, userCharLvNumber);
        float nextExp = UnitySingleton<DataManager>.instance.GETPCNextExp(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id, userCharLvNumber);
		// With cumulative 1000, character exp 850 and next 200, this gives 150 and then 200 - 150
		// = 50, so the bar is set to 50 / 200 = 0.25.
		float currentExpValue = (cumulativeExp - Singleton<PlayerAccountManager>.instance.GETCharacterExp);
		float currentNextExpValue = nextExp - currentExpValue;
        float currentExpRate = currentNextExpValue / nextExp;
		currentExp.value = currentExpRate;

				
        // A weapon_idx of "0" or an empty string means no weapon, so a placeholder icon is shown;
        // both branches still copy the index.
        if (userCharacter.weapon_idx != "0" && userCharacter.weapon_idx != string.Empty)
		{
			Singleton<NGUIHelper>.instance.EquipmentEquip(LANVAREX.InventoryType.WEAPON, ref equipingWeapon, ref equipingWeaponGrade, ref equipingWeaponStarGrade, ref equipingWeaponLevel);
            // Follows the weapon currently equipped.
            weaponIdx = userCharacter.weapon_idx;
        }
        else
        {
            Singleton<NGUIHelper>.instance.EquipmentNoEquip("icon_mini_weapon", ref equipingWeapon, ref equipingWeaponGrade, ref equipingWeaponStarGrade, ref equipingWeaponLevel);
            weaponIdx = userCharacter.weapon_idx;
        }


        if (userCharacter.armor_idx != "0" && userCharacter.armor_idx != string.Empty)
        {
			//tutorial case (complete armor flag check)
			if(CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
			{
				// While the tutorial is unfinished, equipped armor is drawn only after the
				// armor-equip save point has been reached; before that the slot shows the empty
				// placeholder.
				if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete))
				{
					Singleton<NGUIHelper>.instance.EquipmentEquip(LANVAREX.InventoryType.ARMOR, ref equipingArmor, ref equipingArmorGrade, ref equipingArmorStarGrade, ref equipingArmorLevel);
				}
				else
				{
					Singleton<NGUIHelper>.instance.EquipmentNoEquip("icon_mini_defense", ref equipingArmor, ref equipingArmorGrade, ref equipingArmorStarGrade, ref equipingArmorLevel);
				}
			}
			else
			{
				Singleton<NGUIHelper>.instance.EquipmentEquip(LANVAREX.InventoryType.ARMOR, ref equipingArmor, ref equipingArmorGrade, ref equipingArmorStarGrade, ref equipingArmorLevel);
			}
		}
		else
		{
			Singleton<NGUIHelper>.instance.EquipmentNoEquip("icon_mini_defense", ref equipingArmor, ref equipingArmorGrade, ref equipingArmorStarGrade, ref equipingArmorLevel);
		}

        // Same "0" or empty rule as the weapon, for the skill card slot.
        if (userCharacter.card_idx != "0" && userCharacter.card_idx != string.Empty)
		{
			Singleton<NGUIHelper>.instance.EquipmentEquip(LANVAREX.InventoryType.CARD, ref equipingSkillCard, ref equipingSkillCardGrade, ref equipingSkillCardStarGrade, ref equipingSkillCardLevel);
        }
        else
        {
            Singleton<NGUIHelper>.instance.EquipmentNoEquip("icon_mini_card", ref equipingSkillCard, ref equipingSkillCardGrade, ref equipingSkillCardStarGrade, ref equipingSkillCardLevel);
        }


		LANVAREX.PCStat playerStat = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus;
		// Stat array slots 0, 1 and 2 are read as attack, health and SP.
		string attack = playerStat.GetValue(0).ToString();
		string hp = playerStat.GetValue(1).ToString();
		string sp = playerStat.GetValue(2).ToString();		

		NetworkPacketProtocol.CCharacterBooster charBoost = UnitySingleton<NetworkTableHelper>.instance.GetCharacterBooster();
		
		// The booster arrow is shown only when a booster exists and belongs to the character in
		// use.
		if(charBoost != null && charBoost.char_id != null)
		{
			if(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id != null && 
			   UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id == charBoost.char_id)
			{
				// Effect "1" marks attack, "2" health and "3" SP, each with a coloured ▲ closed by
				// NGUI's [-]. Any other effect calls no SetStat, so the labels keep their previous
				// text.
				if(charBoost.effect == "1")
				{
					SetStat(attack + CustomColor.CharacterBoosterColorYellow + "▲[-]", hp.ToString(), sp.ToString());
				}
				else if(charBoost.effect == "2")
				{
					SetStat(attack, hp + CustomColor.CharacterBoosterColorRed +"▲[-]", sp);
				}
				else if(charBoost.effect == "3")
				{
					SetStat(attack, hp, sp + CustomColor.CharacterBoosterColorBlue + "▲[-]");
				}
			}
			else
			{
				SetStat(attack, hp, sp);
			}
		}
		else
		{
			SetStat(attack, hp, sp);
		}

		CharacterActivate(true, weaponIdx);
	}

	void SetStat(string attack, string hp, string sp)
	{
		resultAttack.text = attack;
		resultHp.text = hp;
		resultSp.text = sp;
	}

	void CharacterActivate(bool isActivate, string weaponIdx)
	{
		if(isActivate)
		{
			// The arguments are the character root, a position 290 units left, the run state and
			// the weapon index.
			Singleton<CommandManager>.instance.Excute(UICharacterControllPanel.characterEquipmentChange, new object[]{characters, Vector3.right * -290 + Vector3.up * 0,
				LANVAREX.CharacterLobbyState.STATE_RUN, weaponIdx});
		}
		// The experience controller is fetched through its command and hidden while this panel
		// shows the character.
		GameObject expController = Singleton<CommandManager>.instance.Excute<GameObject>(UILobbyExpController.expControllerActivate) as GameObject;
		if(expController != null)
		{
			expController.SetActive(false);
		}
	}

	void CharacterInfo(GameObject go)
	{
		bool isExistPanel = UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.CHARACTERINFO_PANEL);
		// Returns early when the info panel is already active, so it is never opened twice.
		if(isExistPanel)
		{
			return;
		}

		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERINFO_PANEL);
	}

	public override void Awake_Init ()
	{
		base.Awake_Init ();
	}
}

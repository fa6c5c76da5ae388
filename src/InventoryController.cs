/*
 * Shared helper for the lobby inventory. It fills an InventoryItem's display, click action,
 * equipped marker and disabled state, applying tutorial overrides. It keeps one selector object,
 * loaded lazily from a prefab path and moved between slots. It also builds a skill card's
 * description by filling a localized format string with the card's values.
 */
using System.Collections.Generic;
using LANVAREX;
using UnityEngine;

public class InventoryController : Singleton<InventoryController>
{
	private GameObject inventorySelector;

	private string invenSelectorPath = string.Format("{0}{1}", NGUIResourcesPath.NGUILobbyPanelPath, "LobbyInven_Slot_Selector");

	/// <summary>
	/// The prefab loads on first access and again only if the cached object has been destroyed or
	/// is null, so every slot shares the one selector instance.
	/// </summary>
	public GameObject GETInventorySelector
	{
		get
		{
			if (inventorySelector == null)
			{
				inventorySelector = UnitySingleton<ResourceManager>.instance.LoadPrefap(invenSelectorPath);
			}
			return inventorySelector;
		}
	}

	public void SetInventoryItem(InventoryItem itemComponent, LANVAREX.InventoryType itemInvenType, int itemId, int itemIndex, int itemLevelOrNumber, int itemIconGradeStar, string itemIconName, string itemIconGrade, System.Action<GameObject, LANVAREX.InventoryType, Dictionary<string, string>> callBack, bool isEquiping, bool isDisable, string equipingLabel = "", Color equipingColor = default(Color))
	{
		// Unity's object-to-bool test also catches a destroyed component, in which case nothing is
		// set.
		if (!itemComponent)
		{
			return;
		}
		itemComponent.SetItem(itemInvenType, itemId, itemIndex, itemLevelOrNumber, itemIconGradeStar, itemIconName, itemIconGrade);
		itemComponent.SetItemClickAction(callBack);
		// While the tutorial is not fully cleared, the caller's isEquiping is overridden for ARMOR
		// and CARD by that type's tutorial save point. Every other type keeps the passed value.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
		{
			if (itemInvenType == LANVAREX.InventoryType.ARMOR)
			{
				if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete))
				{
					isEquiping = true;
				}
				else
				{
					isEquiping = false;
				}
			}
			else if (itemInvenType == LANVAREX.InventoryType.CARD)
			{
				if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialCardEquipComplete))
				{
					isEquiping = true;
				}
				else
				{
					isEquiping = false;
				}
			}
			itemComponent.SetItemEquiping(isEquiping, equipingLabel, equipingColor);
		}
		else
		{
			itemComponent.SetItemEquiping(isEquiping, equipingLabel, equipingColor);
		}
		itemComponent.SetItemDisable(isDisable);
	}

	public void SetSelectorActivate(GameObject parent = null, bool isActivate = false, System.Action callBack = null)
	{
		if (parent != null)
		{
			// A non-null parent reattaches the shared selector under that slot before it is shown
			// or hidden. A null parent leaves it where it was.
			NGUITools.NotInstantiateAddChild(parent, GETInventorySelector, Vector3.zero, 1f);
		}
		GETInventorySelector.SetActive(isActivate);
		if (callBack != null)
		{
			callBack();
		}
	}

	/// <summary>
	/// Format argument {0} is always a treasure value. The nonzero stats follow in the fixed order
	/// health, mana, damage1, critical. For example, health 100, mana 0, damage1 20 and critical 0
	/// give {treasure, "100", "20"}.
	/// </summary>
	public string SetSkillCardStatInfo(TableSkillCard skillCardTable)
	{
		string text = string.Empty;
		float num = 0f;
		if (skillCardTable.referenceText1.Contains("Tresure_Value1"))
		{
			num = skillCardTable.tresure_Value1;
		}
		else
		{
			num = skillCardTable.max_Tresure_Value;
		}
		// The count starts at 1 to reserve the treasure slot, then grows by one for each nonzero
		// stat, so the argument array has no empty entries.
		int num2 = 1;
		int[] array = new int[4];
		if (skillCardTable.health != 0)
		{
			array[0] = skillCardTable.health;
			num2++;
		}
		if (skillCardTable.mana != 0)
		{
			array[1] = skillCardTable.mana;
			num2++;
		}
		if (skillCardTable.damage1 != 0)
		{
			array[2] = skillCardTable.damage1;
			num2++;
		}
		if (skillCardTable.critical != 0)
		{
			array[3] = skillCardTable.critical;
			num2++;
		}
		string[] array2 = new string[num2];
		num2 = 0;
		array2[num2] = num.ToString();
		num2 = 1;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] != 0)
			{
				array2[num2] = array[i].ToString();
				num2++;
			}
		}
		text = UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(skillCardTable.text1).hanText;
		// The stored text holds a literal backslash-n, which is turned into a real line break
		// here.
		text = text.Replace("\\n", "\n");
		// If the format string uses a placeholder index beyond the argument count, string.Format
		// throws a FormatException.
		return string.Format(text, array2);
	}
}

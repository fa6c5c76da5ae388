/*
 * Shows one reward entry on the game result screen. SetItem stores the inventory type, fills the
 * icon, grade, star and name sprites, and shows either the level label or the amount label; the
 * getters expose those widgets and the stored type.
 */
using UnityEngine;
using LANVAREX;

public class UIGameResultItem : MonoBehaviour
{
	public UILabel equipLevel;					
	public UILabel stuffAmount;					
	public UISprite iconName;
	public UISprite iconGrade;					
	public UISprite iconGradeStar;				
	public UILabel itemNameLebel;				
	private InventoryType itemInventoryType = InventoryType.NONE;

	public UILabel GETEquipLevel {
		get { return equipLevel; }
	}

	public UILabel GETStuffAmount {
		get { return stuffAmount; }
	}

	public UISprite GETIconName {
		get { return iconName; }
	}

	public UISprite GETIconGrade {
		get { return iconGrade; }
	}

	public UISprite GETIconGradeStar {
		get { return iconGradeStar; }
	}

	public UILabel GETItemNameLabel {
		get { return itemNameLebel; }
	}

	public InventoryType GETInvenType {
		get { return itemInventoryType; }
	}

	public void SetItem (InventoryType invenType, string icon, string grade, string gradeStar, string levelOrAmount, string itemName)
	{
		this.itemInventoryType = invenType;

		// Both labels get the same text, and only the visibility below decides which one the
		// player sees.
		equipLevel.text = levelOrAmount;
		stuffAmount.text = levelOrAmount;

		// WEAPON, ARMOR and CARD show the level label. Every other type, including NONE, shows the
		// amount label.
		if (invenType == InventoryType.WEAPON || invenType == InventoryType.ARMOR || invenType == InventoryType.CARD) {
			stuffAmount.gameObject.SetActive (false);
			equipLevel.gameObject.SetActive (true);
		} else {
			stuffAmount.gameObject.SetActive (true);
			equipLevel.gameObject.SetActive (false);
		}

		iconName.spriteName = icon;
		iconGrade.spriteName = grade;
		iconGradeStar.spriteName = gradeStar;
		itemNameLebel.text = itemName;
	}
}

/*
 * Holds the values for one game result entry as plain strings plus an inventory type.
 * SetResultItemData stores them in the same parameter order that UIGameResultItem.SetItem takes,
 * so the getters can be passed straight into that method. Until it is called, the strings are null
 * and the type is NONE.
 */
using UnityEngine;
using LANVAREX;

public class UIGameResultItemData : MonoBehaviour
{
	private string itemLevelOrAmount;
	private string iconName;
	private string iconGrade;
	private string iconGradeStar;
	private string itemLabelName;
	private InventoryType itemInventoryType = InventoryType.NONE;

	public string GETLevelOrAmount {
		get { return itemLevelOrAmount; }
	}
	
	public string GETIconName {
		get { return iconName; }
	}
	
	public string GETIconGrade {
		get { return iconGrade; }
	}
	
	public string GETIconGradeStar {
		get { return iconGradeStar; }
	}
	
	public string GETItemName {
		get { return itemLabelName; }
	}
	
	public InventoryType GETInvenType {
		get { return itemInventoryType; }
	}

	#region Set Data Method

	/// <param name="invenType">Inven type.</param>
	/// <param name="icon">Icon.</param>
	/// <param name="grade">Grade.</param>
	/// <param name="gradeStar">Grade star.</param>
	/// <param name="levelOrAmount">Level or amount.</param>
	/// <param name="itemName">Item name.</param>
	public void SetResultItemData (InventoryType invenType, string icon, string grade, string gradeStar, string levelOrAmount, string itemName)
	{
		itemInventoryType = invenType;
		iconName = icon;
		iconGrade = grade;
		iconGradeStar = gradeStar;
		itemLevelOrAmount = levelOrAmount;
		itemLabelName = itemName;
	}
	#endregion
}

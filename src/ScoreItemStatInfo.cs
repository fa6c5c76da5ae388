/// <summary>
/// Score item stat info.
/// </summary>

using UnityEngine;
using LANVAREX;


public class ScoreItemStatInfo : ItemBaseStatInfo 
{
	/// <summary>
	/// 점수 획득 아이템 처리
	/// </summary>
	protected override void GetItem()
	{
		base.GetItem();
		
		// Adds the item's table value to the score, at the item's position.
		UnitySingleton<ItemManager>.instance.AcquisitionItem(InGameItemType.IncreaseScore, m_iAddValue,Position);
	}
}

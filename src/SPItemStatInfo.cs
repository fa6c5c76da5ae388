/// <summary>
/// SP item stat info.
/// </summary>

using UnityEngine;
using LANVAREX;


public class SPItemStatInfo : ItemBaseStatInfo 
{
	/// <summary>
	/// SP 획득 아이템 처리
	/// </summary>
	protected override void GetItem()
	{
		base.GetItem();
		
		// Restores SP by the value from the item table.
		UnitySingleton<ItemManager>.instance.AcquisitionItem(InGameItemType.RecoverySP, m_iAddValue);
	}
	
}

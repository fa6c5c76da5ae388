/// <summary>
/// HP item stat info.
/// HP 획득 아이템 처리
/// </summary>

using UnityEngine;

using LANVAREX;


public class HPItemStatInfo : ItemBaseStatInfo 
{
	/// <summary>
	/// 아이템 획득 처리
	/// </summary>
	protected override void GetItem()
	{
		base.GetItem();
		
		if(CustomPlayerPrefs.GetBoolData(DataKey.HalloweenEventing))
		{
			// During the Halloween event only, the two pumpkin items also add to the pumpkin count
			// before health is restored.
			if(name == "Item_Pumpkin" || name == "Item_Pumpkins" )
			{
				UnitySingleton<InGamePlayManager>.instance.GETPumpkinCount++;
			}
		}
		
		UnitySingleton<ItemManager>.instance.AcquisitionItem(InGameItemType.RecoveryHP, m_iAddValue);
	}
}

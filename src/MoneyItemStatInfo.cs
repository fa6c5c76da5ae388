/// <summary>
/// Money item stat info.
/// MONEY item stat info.
/// </summary>

using UnityEngine;
using System;
using LANVAREX;

public class MoneyItemStatInfo : ItemBaseStatInfo
{
	private string GCoinStr		= "GCoin";
	private string SCoinStr		= "SCoin";
	private string GoldStr		= "Gold";
	
	/// <summary>
	/// 아이템 획득시
	/// </summary>
	protected override void GetItem()
	{
		base.GetItem();
		
		// Names are checked for GCoin, then SCoin, then Gold, and only the first match plays a
		// sound. A name containing none of them plays no sound.
		if( name.Contains(GCoinStr))
		{
			PlaySound(UnitySingleton<AudioManager>.instance.GetSound( "ItemGCoin" ) );
		}
		else if( name.Contains(SCoinStr))
		{
			PlaySound(UnitySingleton<AudioManager>.instance.GetSound( "ItemSCoin" ) );
		}
		else if( name.Contains(GoldStr))
		{
			PlaySound(UnitySingleton<AudioManager>.instance.GetSound( "ItemGold" ) );
		}
		
		// Money is granted even when no sound matched. It passes the value read in Initialize
		// together with the item's Position.
		UnitySingleton<ItemManager>.instance.AcquisitionItem(InGameItemType.IncreaseMoney, m_iAddValue, Position);
	}
}

/// <summary>
/// Multiple state item stat info.
/// 공격력 배수 아이템 처리
/// </summary>

using UnityEngine;
using LANVAREX;


public class MultipleStateItemStatInfo : ItemBaseStatInfo 
{
	/// <summary>
	/// 배수
	/// </summary>
	public float mfMultiple;
	
	/// <summary>
	/// 공격력 배수 아이템 처리
	/// </summary>
	protected override void GetItem()
	{
		base.GetItem();
		
		// The value from the item table is passed as the second argument.
		UnitySingleton<ItemManager>.instance.AttackX2(false, m_iAddValue);
	}
}

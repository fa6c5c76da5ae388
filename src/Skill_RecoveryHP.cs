/*
 * On show, grants an HP recovery item worth the card's base value, then hides at once.
 */
using LANVAREX;

public class Skill_RecoveryHP : Skill_Base 
{

	public override void ShowEffect()
	{
		base.ShowEffect() ;
		
		UnitySingleton<ItemManager>.instance.AcquisitionItem( InGameItemType.RecoveryHP, (int)m_iBaseValue ) ;		
		
		HideEffect() ;
	}
}

/*
 * Doubles attack while shown: it swaps the thumb-booster multiplier for the skill multiplier,
 * passes the card's base value to ItemManager.AttackX2, and cancels any pending invoked
 * HideEffect.
 */
using LANVAREX;
using UnityEngine ;

public class Skill_Buff : Skill_Base 
{
	public bool isUseParent	= false ;
	
	public override void ShowEffect(  )
	{
        base.ShowEffect();
        
        UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = false ;
		UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 	= true ;
		UnitySingleton<ItemManager>.instance.AttackX2( true, m_iBaseValue ) ;	

		CancelInvoke( "HideEffect" ) ;
	}
	
	public override void HideEffect ()
	{
		base.HideEffect () ;
	}
}

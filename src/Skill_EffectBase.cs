/*
 * Effect that clears both attack-doubling flags, replays its child tweens and sprite fades,
 * follows the player each frame and draws above the weapon sprite. While shown it sets the
 * player's isDamagedSwitch, and two named cards also make the player invincible. Hiding clears the
 * switch, then either stops the super-attack panel for cut-in cards or, for other cards with ids
 * below 6000029, executes the command that shows Skill_Base.
 */
using LANVAREX;
using UnityEngine; 

public class Skill_EffectBase : EffectBase 
{
	public float	m_AlphaTime		= 1.0f;
    protected bool isBase = true;
    public bool isUsePlayerPosFixed = true;
    public override void ShowEffect()
	{		
		base.ShowEffect() ;
		
		UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = false ;
		UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2		  = false ;
        
        if ( isBase )
        {
			UITweener[] tweenerList = GetComponentsInChildren<UITweener>() ;
			int tweenLength = tweenerList.Length ;
			for(int i = 0; i < tweenLength ; ++i)
			{
				NGUIHelper.ResetUITween( tweenerList[ i ] ) ;				
			}

			// A zero fade time is replaced by 1 before use.
			if ( m_AlphaTime == 0.0f )
			{
				m_AlphaTime = 1.0f;
			}
			
			Transform thisTransform = transform ;
			tweenLength = thisTransform.childCount ;
			
			for ( int i = 0 ; i < tweenLength; ++i )
			{
				// Every direct child must carry a tk2dSprite; each is reset to opaque white, then
				// passed to SpriteSubAlpha with m_AlphaTime.
				tk2dSprite spriteComponent  = thisTransform.GetChild( i ).GetComponent<tk2dSprite>() ;
				spriteComponent.color		= Color.white ;
				TK2DHelper.SpriteSubAlpha( spriteComponent, m_AlphaTime ) ;				
			}
        }
		
		TableSkillCard skillCardInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard() ;
		
		// A card id of 0 skips the invincibility check.
		if ( skillCardInfo.id != 0 )
		{
			if( skillCardInfo.name == "EnergyGuard" || skillCardInfo.name == "BronzeGiant" )
			{
				UnitySingleton<InGamePlayManager>.instance.GetPlayer.isInvincibilityBySuperAttack = true ;
			}
		}
		
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = true ;
	}
	
	protected override void Update ()
	{
	    base.Update() ;
        // While isUsePlayerPosFixed is set, the effect is moved to the player's position every
        // frame.
        if( isUsePlayerPosFixed )
        {
	        Position = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position ;
        }
		if( UnitySingleton<InGamePlayManager>.instance.GetPlayer != null && UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite != null && Sprite != null  )
		{		
			Sprite.SortingOrder= UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1 ;
		}
	}
	
	public override void HideEffect ()
	{
	    base.HideEffect();
		
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false ;
		
		TableSkillCard skillCardInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard() ;
		
		if ( skillCardInfo.cutin )
		{
			UIPanelBase superAttackPanel = UnitySingleton<UIManager>.instance.GetPanel( UI_PANEL.SUPERATTACK_PANEL ) ;
			if ( superAttackPanel != null )
			{
				superAttackPanel.PanelEventStop() ;
			}
		}
		else if( skillCardInfo.id < 6000029 ) 
		{
			Singleton<CommandManager>.instance.Excute( Common.PCSuperAttackCommandString ) ;
		}
	}
}

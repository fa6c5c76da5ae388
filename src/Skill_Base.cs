/*
 * Base for skill-card effects: on awake it registers a command that shows this effect and copies
 * the equipped card's values. Showing plays the animation and centres the effect on the camera;
 * for cards flagged gamePlaying, play also resumes at once, otherwise it resumes when the effect
 * hides. While active, trigger contacts damage NPC bodies or check barricades, each collider once
 * until the hit list is cleared by a trigger exit, an animation event or the animation's end. The
 * animation's end also tells the boss the super attack finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic ;
using LANVAREX;

public class Skill_Base : EffectBase 
{
	public Vector2 m_Velocity = Vector2.zero ;
	public bool	m_isNotCenterPostion = false ;
	
	protected float m_iBaseValue		= 0.0f;
	protected float m_fSubValue			= 0.0f;
	protected float m_fMaxValue			= 0.0f;
	protected TableSkillCard 	m_TresureInfo ;
	private   BossBehavior		m_Boss = null ;
    public bool isStopSkill = true ;
    
    /// <summary>
    /// Fetched from the play manager on first read and cached; a null result is fetched again on
    /// the next read.
    /// </summary>
    protected BossBehavior BossObject
    {
        get {
            
            if ( m_Boss == null )
            {
                m_Boss = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior ;
            }
        
        
            return m_Boss ;
        }
    }
    
    protected List<Collider2D> m_Colliider2DList	= new List<Collider2D>() ;

	public override tk2dSpriteAnimator Animator
	{
        get {
		       
			// The event callbacks are assigned only when a non-null animator is first obtained and
			// cached.
			if (mAnimator == null)
			{
                mAnimator = base.Animator;
			    if (mAnimator != null)
			    {
			            mAnimator.AnimationEventTriggered = EffectTriggered ;
			            mAnimator.AnimationCompleted	= endAnimation ;
			    }
			}

			return mAnimator;			
        }
    }

    protected override void AwakeInit()
	{
        base.AwakeInit();		

		Singleton<CommandManager>.instance.Add( Common.PCSuperAttackCommandString, new Skill_Effectcommand( this )) ;

		m_TresureInfo	= UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard() ;

		// The first value is truncated toward zero before being stored as a float, so 2.7 becomes
		// 2.0; hits send it with EffectAttackDamaged.
		m_iBaseValue	= (int)m_TresureInfo.tresure_Value1 ;
		m_fSubValue		= 		m_TresureInfo.tresure_Value2 ;
		m_fMaxValue		= 		m_TresureInfo.max_Tresure_Value ;
	}
	
		
	public override void ShowEffect()
	{
        base.ShowEffect();
		
		// gamePlaying decides when RePlayGame runs: here on show when true, or in HideEffect when
		// false, so it runs once per show and hide pair.
		if( m_TresureInfo.gamePlaying )
		{
			RePlayGame() ;
		}
					
		
		if ( Animator )
		{
			Animator.Play( ) ;
		}
		
		
		if ( m_isNotCenterPostion )
		{
			return ;
		}
		
		Vector3	cameraPos = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position ;
		// Depth is zeroed so the effect sits on the 2D plane instead of at the camera's z.
		cameraPos.z = 0.0f ;
		
		Position = cameraPos ;
	}
	
	public override void HideEffect ()
	{
        base.HideEffect();
	
		if( m_TresureInfo.gamePlaying == false )
		{
			RePlayGame() ;
		}
		
		gameObject.SetActive( false ) ;
	}


	/// <summary>
	/// Ends the super-attack pause. It runs the stop command that Skill_ShowBlackTextureEvent
	/// registers to hide its overlay, clears the super-attack state and restarts monster and item
	/// animations, and barricade animations too in Infinity mode. It then restarts the background
	/// flow when allowed and returns the player to running.
	/// </summary>
	private void RePlayGame()
	{	
		Singleton<CommandManager>.instance.Excute( Common.PCStopSuperAttackEffectCommandString );			
		UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState = false ;

		UnitySingleton<MonsterMananger>.instance.AllAnimationStart();
		UnitySingleton<ItemManager>.instance.AllAnimationStart () ;

		switch ( UnitySingleton<DataManager>.instance.GETGameMode )
		{
			case GameMode.Infinity:
			UnitySingleton<BarricadeManager>.instance.AllAnimationStart() ;		
			break ;
		}	



		if ( UnitySingleton<InGamePlayManager>.instance.GETBoss )
		{	
			if ( m_TresureInfo.cutin )
			{
				UtilManager.CallFunctionFromTarget( UnitySingleton<InGamePlayManager>.instance.GETBoss, "ReceiveSuperAttackEnd", isStopSkill ) ;
			}
			
			BossBehavior bossBehavior = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior ;
			
			// With a boss present, the background restarts only while both boss and player are
			// alive; without a boss it is skipped during a player flag event.
			if ( bossBehavior && bossBehavior.DieConfirm() == false && UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() ==false )
			{
				UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f ) ;
			}
		}
		else
		{
			if ( UnitySingleton<InGamePlayManager>.instance.GETIsPlayerFlagEvent == false )
			{
				UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f ) ;
			}
		}

				
		PCBehavior player				= UnitySingleton<InGamePlayManager>.instance.GetPlayer ;
		
		// Only a player still in the super-attack state is switched to running, so a state set in
		// the meantime is kept.
		if ( player.GETCurrentState == CharacterState.STATE_SUPERATTACK )
		{		
			player.Action(CharacterAction.ACTION_RUN, null, null) ;
		}
		
		if ( m_TresureInfo.cutin )
		{
			player.StartInvincibility() ;
		}
	}
	
	
	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
        if (other == null)
        {
            return;
        }
		// The hit list makes each collider count once; the target is the collider's parent, whose
		// Rigidbody2D velocity is set to m_Velocity.
		if( other.gameObject.layer == LayerNumber.NPCBodyLayer && m_Colliider2DList.Contains( other ) == false )
		{			
			Transform	targetTransform		= other.transform.parent ;	
			targetTransform.rigidbody2D.velocity	= m_Velocity ;	
				
			BossBehavior bossBehavior			= targetTransform.GetComponent<BossBehavior>() ;		
			if ( bossBehavior )
			{
				// A boss records which named collider was struck; other targets get
				// SetSnowBallMustDie, ignored when nothing receives it.
				bossBehavior.HitRegion			= other.name ;	
			}
			else
			{
				targetTransform.SendMessage("SetSnowBallMustDie", SendMessageOptions.DontRequireReceiver );
			}
			targetTransform.SendMessage("EffectAttackDamaged", m_iBaseValue, SendMessageOptions.DontRequireReceiver) ;	

			GameObject effectPunch			= UnitySingleton<EffectManager>.instance.ShowEffect( "Public_Punch", targetTransform.position ) ;
			// The punch effect draws one order above the target's sprite, or above this effect's
			// sprite when the target has none.
			effectPunch.GetComponent<tk2dSprite>().SortingOrder 	= ( targetTransform.GetComponent<tk2dSprite>() )
                                                                    ? targetTransform.GetComponent<tk2dSprite>().SortingOrder + 1
                                                                    : Sprite.SortingOrder + 1 ;	
			m_Colliider2DList.Add( other );
		}
		else if( other.gameObject.layer == LayerNumber.BARRICADELayer && m_Colliider2DList.Contains( other ) == false) 
		{
			UnitySingleton<InGamePlayManager>.instance.BarricadeNameCheck( transform, other.transform ) ;
			
			m_Colliider2DList.Add( other );
		}
	}
	
	void OnTriggerExit2D (Collider2D other)
	{
		// Any exit empties the whole list, so colliders still overlapping can be hit again on
		// their next enter.
		m_Colliider2DList.Clear();
	}	
	
	protected virtual void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3 )
	{			
		// Each animation event opens a new hit window by forgetting earlier targets.
		m_Colliider2DList.Clear();
	}
	
	protected virtual void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		if( m_isAnimationEndHide )
		{
			HideEffect() ;
		}
		
		m_Colliider2DList.Clear();
        
	    // Sent to the boss on every animation end, whereas RePlayGame sends it only for cut-in
	    // cards.
	    UtilManager.CallFunctionFromTarget( UnitySingleton<InGamePlayManager>.instance.GETBoss, "ReceiveSuperAttackEnd", isStopSkill ) ;
    }
	
	// 이펙트 사라짐
	protected void SpriteFadeAfterHide( float waitTime, System.Action response )
	{
		StartCoroutine( SpriteFadeInOutHide( waitTime, response) ) ; 
	}
	
	/// <summary>
	/// After waitTime the sprite blinks between clear and white every 0.025 s. The counter rises
	/// only on white steps, so six blinks take twelve steps, about 0.3 s, and end visible. Physics
	/// is then re-enabled and response is called once.
	/// </summary>
	IEnumerator SpriteFadeInOutHide( float waitTime, System.Action response )
	{
		float	fDelay				= 0.025f ;
		int		fadeCounter			= 0 ;
		bool	isClear				= true ;
		
		

		yield return new WaitForSeconds( waitTime ) ;
		
		while( fadeCounter < 6 )
		{
			if( isClear )
			{
				UnitySingleton<TK2DHelper>.instance
                .SetColor( Sprite, Color.clear) ;
			}
			else					
			{
				UnitySingleton<TK2DHelper>.instance
                .SetColor( Sprite, Color.white ) ;
				++fadeCounter ;
			}
			
			isClear = !isClear ;
			yield return new WaitForSeconds(fDelay) ;
		}
        rigidbody2D.isKinematic = false ;
        
        if ( response != null )
        { 
            response() ;
            response = null ;
        }
        
		yield break ;
	}
}

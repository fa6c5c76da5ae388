/*
 * Drives a sprite-animated object with frame events. A "Pos" event snaps it to a fixed height,
 * shakes the camera and plays a crash sound. A "CreateFinder" event spawns a damage effect that
 * carries the boss's current attack damage and is drawn above the player's weapon. InitFinderInfo
 * must run first, because it starts the animation, wires both handlers and caches the boss stat
 * info that the damage step reads. When the clip completes, the object deactivates itself.
 */
using UnityEngine;


using LANVAREX;


public class FinderBehavior : MonoBehaviour
{
	//----------------------------------------------------------------
	readonly string CREATE_FINER = "CreateFinder";
	readonly string FINDER_SHOW = "Pos";
	//----------------------------------------------------------------
	tk2dSpriteAnimator finderAnimator		= null;
	BOSSStatInfo	   bossStatInfo			= null;
	//----------------------------------------------------------------
	public void InitFinderInfo()
	{
		finderAnimator		 = GetComponent<tk2dSpriteAnimator>();
		finderAnimator.Play();

		// Setting both delegates to null before subscribing stops repeated InitFinderInfo calls
		// from stacking duplicate handlers. It also drops any other subscribers.
		finderAnimator.AnimationCompleted			= null;
		finderAnimator.AnimationEventTriggered		= null;
		
		finderAnimator.AnimationCompleted			+= FinderAnimationComplete;
		finderAnimator.AnimationEventTriggered		+= FinderAnimationTrigger;
	
		bossStatInfo		 = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo;
	}
	//----------------------------------------------------------------
	void FinderAnimationComplete( tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2 )
	{
		gameObject.SetActive( false );
	}

	//----------------------------------------------------------------
	void FinderAnimationTrigger( tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3 )
	{
		if( arg2.frames[ arg3 ].eventInfo == FINDER_SHOW )
		{
			// This keeps x, forces y to 1.745 and sets z to 0. For example, (3.2, 5, 1) becomes
			// (3.2, 1.745, 0).
			transform.position			= ( Vector3.right * transform.position.x ) + ( Vector3.up * 1.745f );

			UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStart( CameraShakeType.Vertical, false );
			UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStop( 0.2f );

			UnitySingleton<AudioManager>.instance.PlaySound( "DongTackMKFlindersCrash" );
		}
		else if( arg2.frames[ arg3 ].eventInfo == CREATE_FINER )
		{
			// The damage value comes from the stat info cached in InitFinderInfo, so this would
			// fail if that call had not run.
			int	damage						= bossStatInfo.GETAttackDamage();
			EffectDamageBase effectDamage 	= UnitySingleton<EffectManager>.instance.ShowDamageEffect ( "DongTakMK_Finder" , transform.position	 , 1.0f );
			
			if( effectDamage )
			{
				effectDamage.SetDamage( damage );

				tk2dSprite sprite	= effectDamage.GetComponent<tk2dSprite>();
				
				if( sprite )
				{
					// The effect is drawn one sorting layer above the player's weapon sprite.
					sprite.SortingOrder	= UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
	
				}
			}

			// This stops the camera shake almost at once after the damage effect spawns.
			UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStop( 0.01f );
		}
	}
}

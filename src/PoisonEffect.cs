/*
 * Poison damage-over-time effect that stays on the player and damages the player's stats on a
 * repeating timer. ShowEffect resets the tick count and restarts the timer. Each SendDotDamage
 * tick ends the effect through HideEffect once the tick limit is passed, the boss is confirmed
 * dead or the player dies; otherwise it plays hit feedback and applies dotDamage.
 */
using UnityEngine;

public class PoisonEffect : EffectBase 
{
	public int dotDamage;
	int currentTimeCount = 0;

	public int dotDamageCount = 10;
	public float nextDamageBetweenTime = 1.0f;

	protected override void AwakeInit ()
	{
		base.AwakeInit ();
	}

	protected override void Init ()
	{
		base.Init ();
	}

	public override void ShowEffect ()
	{
		base.ShowEffect ();
		
		Sprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
		
		currentTimeCount = 0;
		
		// Cancelling first keeps repeated ShowEffect calls from stacking two schedules, which
		// would double the tick rate.
		if( IsInvoking( "SendDotDamage" ) )
			CancelInvoke( "SendDotDamage" );
		
		InvokeRepeating( "SendDotDamage", 0.0f, nextDamageBetweenTime );
	}
	
	public override void HideEffect ()
	{
		if( IsInvoking( "SendDotDamage" ) )
			CancelInvoke( "SendDotDamage" );
		
		base.HideEffect ();
	}
	
	void SendDotDamage()
	{
		currentTimeCount++;

		// Example: with dotDamageCount 10 and 1 s spacing, ticks at 0 s through 9 s can deal
		// damage, and the eleventh tick at 10 s hides the effect.
		if( currentTimeCount > dotDamageCount )
			HideEffect();
		else if( UnitySingleton<InGamePlayManager>.instance.GETBoss != null && UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.DieConfirm() )
		{
			HideEffect();
		}
		else
		{
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.ShowDamageTexture();
			
			UnitySingleton<AudioManager>.instance.PlaySound("Cut04", false, 0.0f);
			
			UtilManager.CallFunctionFromTarget( UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "TakeDamagedSound" );
			
			if( UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() )
				HideEffect();
			else
			{
				if( UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState )
				{
					UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.Damage( dotDamage );
				}
				else
				{
                    var player = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
                    if(player != null)
                        player.GETStatInfo.Damage(dotDamage);
				}
			}
		}
	}

	void Update()
	{
		if (gameObject.activeSelf) {
			// Moves the effect to the player's position every frame.
			transform.position = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position;
		}
	}
}

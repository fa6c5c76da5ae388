/*
 * Timed wind-fairy skill: showing sets the player's charge-attack flag and schedules HideEffect
 * after the card's max value in seconds. It also spawns a Public_WindFairy effect that follows the
 * player above the weapon sprite. After the base sound plays, a looping Wind2 sound starts once
 * Wind stops, if the player is alive. Hiding stops the sound, the follower and the fairy and
 * clears the flag.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class Skill_WindTreasure : Skill_Base
{
    private GameObject windFairyBarrier;

	public override void ShowEffect()
	{
        base.ShowEffect();
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.isChargeAttackBySuperAttack = true ;		
		
		Invoke ("HideEffect", m_fMaxValue) ;

		windFairyBarrier = UnitySingleton<EffectManager>.instance.ShowEffect( "Public_WindFairy"
                                                              , UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position
                                                              , 1.0f
                                                              , false );
        if (windFairyBarrier.GetComponent<tk2dSprite>() != null)
        {
            windFairyBarrier.GetComponent<tk2dSprite>().SortingOrder
             = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
        }
        // The follower relaunches itself by name every frame, so one StopCoroutine by that name in
        // HideEffect ends the chain.
        StartCoroutine("WindFairtyPositionFlush");
    }

    protected override void PlaySound(AudioClip sound)
    {
        base.PlaySound(sound);

        StartCoroutine("PlayLoopWindSound","Wind");
    }

    private IEnumerator PlayLoopWindSound(string soundName)
    {
        // Waits for the one-shot Wind sound to end before starting the loop.
        while (UnitySingleton<AudioManager>.instance.IsPlaying(soundName))
        {
            yield return null;
        }

        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
        {
            UnitySingleton<AudioManager>.instance.PlaySound("Wind2", true);
        }
    }

    private IEnumerator WindFairtyPositionFlush()
    {
        yield return null;

        // A dead player cancels the scheduled hide and hides now, so the timer cannot call
        // HideEffect again later.
        if( UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() )
        {
            CancelInvoke("HideEffect");
            HideEffect();
            yield break;
        }

        if (windFairyBarrier)
        {
            windFairyBarrier.transform.position
                = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position;

            if (windFairyBarrier.GetComponent<tk2dSprite>() != null)
            {
                windFairyBarrier.GetComponent<tk2dSprite>().SortingOrder
                 = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
            }
        }
        
        
        StartCoroutine("WindFairtyPositionFlush");
        
    }

    public override void HideEffect()
    {
		base.HideEffect() ;
    
        StopCoroutine("PlayLoopWindSound");
        UnitySingleton<AudioManager>.instance.StopSound("Wind2");
        UnitySingleton<EffectManager>.instance.HideEffect( "Public_WindFairy" );
        
        StopCoroutine("WindFairtyPositionFlush");
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.isChargeAttackBySuperAttack = false ;
    }
}

/*
 * Handles a poison arrow projectile. Its first contact with a player weapon breaks it with a sound
 * and effects, then deactivates it. Its first contact with the player's body deals the boss's
 * attack damage. isArrowTrigger allows one reaction per activation and is cleared in OnDisable, so
 * a reused arrow reacts again. Update deactivates the arrow once x reaches -3 or less.
 */
using UnityEngine;
using LANVAREX;

public class PoisonArrowBehavior : MonoBehaviour {

	bool isArrowTrigger = false;

	void OnDisable() {
		isArrowTrigger = false;
	}

	void OnTriggerEnter2D( Collider2D other ) {
		if ( other == null ) return;

		int layerNum = other.gameObject.layer;

		if (layerNum == LayerNumber.PCWeapoLayer) {
			if ( isArrowTrigger ) return;
			isArrowTrigger = true;	
			AudioManager.instance.PlaySound ( "Hit02", false);
			EffectManager.instance.ShowEffect( "Public_Punch", transform.localPosition, 1, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>) null, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>) null);
			EffectManager.instance.ShowEffect("Zhurong_Broken", transform.localPosition, 1, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>) null, AnimationComplete);
				gameObject.SetActive ( false );
		}else if (layerNum == LayerNumber.PCBodyLayer) {
			// After a body hit the arrow stays active and keeps flying, but the flag blocks
			// further hits until it is disabled.
			if (isArrowTrigger)
				return;
			isArrowTrigger = true;
			InGamePlayManager.instance.GetPlayer.TakeDamagedRwap ( InGamePlayManager.instance.GETBossBehavior.GETStatInfo.GETAttackDamage () );
		}
		
	}
	/// <summary>
	/// Hides the broken effect when its animation ends.
	/// </summary>
	void AnimationComplete(tk2dSpriteAnimator arg1,tk2dSpriteAnimationClip arg2) {
		arg1.gameObject.SetActive ( false );
	}
	
	void Update () {
		if ( gameObject.activeSelf ) {
			if ( transform.position.x <= -3f ) {
				gameObject.SetActive ( false );	
			} 
		}
	}
}

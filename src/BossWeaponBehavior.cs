/*
 * Serves as a base for boss weapon colliders. It reacts only when the player's body enters during
 * one of the three boss dash attack states, and only while the player is alive and not in
 * GETIsResullectionState. When all of that holds, the virtual SuccessTriggerCollision runs; the
 * base version turns off all lock-on effects. Subclasses get helpers to start and end a hold on
 * the player, branch on the player's health, and check for the dark background effect. Start calls
 * the Init hook once.
 */
using UnityEngine;
using LANVAREX;

public class BossWeaponBehavior : MonoBehaviour {

	public Vector3 holdingPosition;
	public int holdDamage = 0;
	public int holdingDotDamage = 0;

	protected PCBehavior mPCBehavior;
	/// <summary>
	/// Fetches the player from InGamePlayManager on first use and caches it.
	/// </summary>
	protected PCBehavior GETPCBehavior {
		get {
			if ( mPCBehavior == null ) {
				mPCBehavior = InGamePlayManager.instance.GetPlayer;
			}
			return mPCBehavior;
		}
	}

	void Start() {
		Init ();
	}

	protected virtual void Init() {}

	void OnTriggerEnter2D( Collider2D other ) {
		BossBehavior objBossBehavior = InGamePlayManager.instance.GETBossBehavior;
		if ( other.gameObject.layer == LayerNumber.PCBodyLayer && objBossBehavior && GETPCBehavior != null && !GETPCBehavior.DieConfirm () && !GETPCBehavior.GETIsResullectionState ) {
			if( objBossBehavior.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_BEGIN || objBossBehavior.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_ING || objBossBehavior.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_END ){
				SuccessTriggerCollision ();
			}
		}			
	}

	protected virtual void PCResullectionTriggerEvent() {}

	protected virtual void SuccessTriggerCollision() {
		LockOnEffectInfo loe = UnitySingleton<LockOnEffectInfo>.instance;
		loe.LockOnEffectsAllDeActive ();
	}

	/// <summary>
	/// Returns false while the "PC_DarkBackground" effect is active, and true otherwise.
	/// </summary>
	protected bool SuperAttackShadowConfirm () {
		bool returnCheck = true;
		if ( EffectManager.instance.GetEffect("PC_DarkBackground", true).activeSelf ) {
			returnCheck = false;

		}
		return returnCheck;
	}

	/// <summary>
	/// Runs action while the player's health is above 0 and actionDie otherwise; a null delegate is
	/// skipped.
	/// </summary>
	protected void WhliePCAlive ( System.Action action, System.Action actionDie ){
		if( InGamePlayManager.instance.GetPlayerInfo.GetHealth > 0 ) {
			if ( action != null )
				action();
		} else {
			if ( actionDie != null )
				actionDie();
		}
	}

	protected void PCHoldBegin ( bool isDeactive ) {
		InGamePlayManager.instance.GETCamera.CameraShakeStart ( LANVAREX.CameraShakeType.Roll, false );
		GETPCBehavior.ShowDamageTexture ();
		// Passes holdingPosition and holdDamage from the Inspector to the player's hold animation.
		GETPCBehavior.PlayHoldAnimationBegin ( holdingPosition, isDeactive, holdDamage );
	}

	protected void PCHoldEnd () {
		GETPCBehavior.PlayHoldAnimationEnd ();
		// Pairs with PCHoldBegin: it ends the player's hold and then calls
		// DashAttackSuccessReceive on a parent by name.
		UtilManager.CallParentFunctionFromTarget( gameObject, "DashAttackSuccessReceive" );
	}


}

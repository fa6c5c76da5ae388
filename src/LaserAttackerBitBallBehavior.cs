/*
 * Fires a missile from the red bit ball. Each Action flashes redBall and spawns a missile damage
 * effect chosen by the current chapter and stage, then sets its damage to the ball's attack.
 * Update keeps the missile at the ball's position while it is held. When the effect's animation
 * ends, LaserComplete plays a sound, releases the hold and pushes the missile left.
 */
using UnityEngine;
using LANVAREX;

public class LaserAttackerBitBallBehavior : BitBallBaseBehavior {
	public tk2dSprite redBall;
	EffectDamageBase laserMesile = null;
	bool isLaserMesileHold = false;
	public float throwForceValue = 1000f;

	protected override void Action () {
		redBall.gameObject.SetActive ( true );
		redBall.color = Color.white;
		TK2DHelper.SpriteSubAlpha ( redBall, 1f, null, false, null );
		// Laser Mesile
		if ( DataManager.instance.Chapter == Common.MaxChapter ) {
			if ( DataManager.instance.Stage == Common.MaxStage ) {
				laserMesile = EffectManager.instance.ShowDamageEffect ( "DongTakMK_BitBallMesile", transform.position, 1f, false, null, LaserComplete );
			} else if ( DataManager.instance.Stage == Common.MaxStageHalf ) {
				laserMesile = EffectManager.instance.ShowDamageEffect ( "DongTak_BitBallMesile", transform.position, 1f, false, null, LaserComplete );
			}
		}
		laserMesile.SetDamage ( GETBitBallStatInfo.GetAttack );
		isLaserMesileHold = true;
	}

	/// <summary>
	/// arg1 is the missile's animator. The force goes to its Rigidbody2D, so a larger
	/// throwForceValue launches the missile faster to the left.
	/// </summary>
	void LaserComplete( tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2 ) {
		AudioManager.instance.PlaySound ( "ChargeAttackFire", false );
		isLaserMesileHold = false;
		arg1.gameObject.rigidbody2D.AddForce(Vector3.left * throwForceValue );
	}

	protected override void BitBallDieEvent() {
		base.BitBallDieEvent ();
		if ( redBall != null )	redBall.color = CustomColor.ZeroAlpha;
	}

	protected override void OnTriggerEnter2D (Collider2D coll)
	{
		base.OnTriggerEnter2D (coll);

		// 캐릭터 보스 공격 닿으면 파괴
		if ( coll == null )	return;

		int layerNum = coll.gameObject.layer;

		if( layerNum == LayerNumber.PCGEffectLayer ) {
			TakeDamage ( InGamePlayManager.instance.GetPlayer.GETStatInfo.GetChargeAttack );
		} else if( layerNum == LayerNumber.PCWeapoLayer ) {
			TakeDamage ( InGamePlayManager.instance.GetPlayer.GETStatInfo.GetAttack );
		}
	}

	protected override void Update() {
		base.Update ();

		// While isLaserMesileHold is true, the missile stays on the ball as the ball rolls or
		// bobs, until LaserComplete releases it.
		if ( bossTransform != null && laserMesile != null && isLaserMesileHold ) {
			laserMesile.transform.position = transform.position;
		}
	}
}

/*
 * Heals the boss from a green bit ball. Each Action adds 20% of the boss's max health, truncated
 * to an int, shows a "HP +n" text, flashes greenBall and spawns a recovery effect. OnEnable looks
 * up the boss's "Body" attach point, and Update keeps the effect on that point, or on the boss
 * position when the point is missing. Player weapon and charge effects damage the ball through the
 * base TakeDamage.
 */
using UnityEngine;
using LANVAREX;

public class HealerBitBallBehavior : BitBallBaseBehavior {

	public tk2dSprite greenBall;
	GameObject recovery = null;
	Transform attachPointBody = null;

	/// <summary>
	/// Runs each time the manager activates the ball. It keeps the first attach point named "Body",
	/// and leaves the field null when no such point is found.
	/// </summary>
	void OnEnable() {
		tk2dSpriteAttachPoint bossAttachPoint =  InGamePlayManager.instance.GETBoss.GetComponent<tk2dSpriteAttachPoint>();
		if( bossAttachPoint ) {
			for( int i = 0 ; i < bossAttachPoint.attachPoints.Count ; ++i ) {
				if( bossAttachPoint.attachPoints[i].name == "Body" ) {
					attachPointBody = bossAttachPoint.attachPoints[i];
					break;
				}
			}
		}
	}

	protected override void Action () {
		float maxHealth = bossBehavior.GETStatInfo.GetMaxHealth;
		float recoveryHPValue = maxHealth * 0.2f;
		// The cast truncates: a max health of 1234 gives 246.8, so 246 HP is healed and shown.
		int recoveryHPValueInt = (int)recoveryHPValue;
		bossBehavior.GETStatInfo.RecoveryHPInfo ( recoveryHPValueInt );
		bossBehavior.GetDisplayDamaged.GetText.Add(string.Format("HP +{0}", recoveryHPValueInt), Color.green, 1f,new Color(),new Color());
		greenBall.gameObject.SetActive ( true );
		greenBall.color = Color.white;
		// greenBall is reset to opaque white and then faded out over 1 s, once per heal.
		TK2DHelper.SpriteSubAlpha ( greenBall, 1f, null, false, null );
		if ( attachPointBody != null ) {
			recovery = EffectManager.instance.ShowEffect ( "Public_HPRecovery", attachPointBody.position, 1f, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>) null, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>) null );
		} else {
			recovery = EffectManager.instance.ShowEffect ( "Public_HPRecovery", InGamePlayManager.instance.GETBoss.transform.position, 1f, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>) null, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>) null );
		}
		if ( recovery != null ) recovery.SetActive ( true );
	}

	protected override void BitBallDieEvent() {
		base.BitBallDieEvent ();
		// Hides greenBall as well, so nothing of the dead ball stays visible.
		if ( greenBall != null )	greenBall.color = CustomColor.ZeroAlpha;
	}

	protected override void OnTriggerEnter2D (Collider2D coll)
	{
		base.OnTriggerEnter2D (coll);

		// 캐릭터 보스 공격 닿으면 파괴
		if ( coll == null )	return;

		int layerNum = coll.gameObject.layer;

		// Charge attack effects deal the player's ChargeAttack value, weapon hits deal Attack, and
		// any other layer is ignored.
		if ( layerNum == LayerNumber.PCGEffectLayer ) {
			TakeDamage ( InGamePlayManager.instance.GetPlayer.GETStatInfo.GetChargeAttack );
		} else if ( layerNum  == LayerNumber.PCWeapoLayer ) {
			TakeDamage ( InGamePlayManager.instance.GetPlayer.GETStatInfo.GetAttack );
		}
	}

	protected override void Update() {
		base.Update ();
		// bossBehavior is set only after the first ActionCycle check and recovery only after the
		// first heal, so the effect starts following the body point from the first heal on.
		if ( bossTransform != null && bossBehavior != null && recovery != null ) {
			if ( attachPointBody != null ){
				recovery.transform.position = attachPointBody.position;
			}else{
				recovery.transform.position = InGamePlayManager.instance.GETBoss.transform.position;
			}
		}
	}
}

/*
 * Runs one boss bit ball from spawn to death and hands each timed attack to a subclass. SetInit
 * must run first, because it sets bossTransform, which ActionCycle and Update read. StartAndReset
 * then turns the collider off, restores the first stats snapshot and starts DisableWhiteBall.
 * DisableWhiteBall flashes whiteBall and fades the sprite in. When the fade ends,
 * AlphaEventComplete turns the collider back on, starts the UpDown tween and starts ActionCycle,
 * which calls the virtual Action once per cycleTime. TakeDamage ends the sequence on death, and
 * BossDie tears the ball down for good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class BitBallBaseBehavior : MonoBehaviour {

	public enum BitBallMovePattern { UpDown, Rolling, None };
	public BitBallMovePattern bitBallMovePattern = BitBallMovePattern.None;

	public enum BitBallType { Healer, LaserAttacker, None };
	public BitBallType bitBallType = BitBallType.None;

	public float whiteBallActiveTime = 0.5f;
	public float bitBallAlphaTime = 1f;
	public float cycleTime = 10f;

	public float rotateAngleSpeed;

	/// <summary>
	/// Holds the stats snapshot taken on the first StartAndReset; every later StartAndReset writes
	/// it back, so a revived ball starts again with its first stats.
	/// </summary>
	NPCStat originalStatInfo = new NPCStat ();
	NPCStatInfo bitBallStatInfo;
	/// <summary>
	/// Stays null until the first StartAndReset reads the NPCStatInfo component.
	/// </summary>
	public NPCStatInfo GETBitBallStatInfo {
		get {
			if ( bitBallStatInfo != null ) return bitBallStatInfo;
			return null;
		}
	}

	protected Transform bossTransform;
	public GameObject whiteBall;
	TweenPosition bitBallTweenPosition;
	public Vector3 beginPos, endPos;
	public float tweenBetweenMoveTime;
	Vector3 baseStartPos;
	protected BossBehavior bossBehavior;

	/// <summary>
	/// With isParent false, the current local position is saved, the parent is cleared (Unity keeps
	/// the world position), and the saved value is written back. The ball therefore sits at world
	/// coordinates equal to its old local offset. For example, a local offset of (2,1,0) becomes a
	/// world position of (2,1,0).
	/// </summary>
	public void SetInit ( Transform bossTM, bool isParent ) {

		bossTransform = bossTM;
		if ( isParent ) {
			transform.parent = bossTransform;
		} else {
			baseStartPos = transform.localPosition;
			transform.parent = null;
			transform.localPosition = baseStartPos;
		}

		if ( bitBallMovePattern == BitBallMovePattern.UpDown ) {
			bitBallTweenPosition = GetComponent<TweenPosition>();
			if ( bitBallTweenPosition == null ) {
				// An added tween starts disabled, so the ball does not move until
				// AlphaEventComplete sets its range and style.
				bitBallTweenPosition = gameObject.AddComponent<TweenPosition>();
				bitBallTweenPosition.enabled = false;
			}
		}
	}

	public void StartAndReset(){
		// The collider stays off while the ball flashes and fades in, so it cannot be hit until
		// AlphaEventComplete turns it back on.
		GetComponent<CircleCollider2D> ().enabled = false;
		if ( bitBallStatInfo == null ) {
			bitBallStatInfo = GetComponent<NPCStatInfo> ();
			originalStatInfo = bitBallStatInfo.GetStatsInfo ();
		}
		bitBallStatInfo.SetStatsInfo ( originalStatInfo );
		// The coroutine is started by its string name so that TakeDamage and BossDie can stop it
		// by that name.
		StartCoroutine ("DisableWhiteBall");
	}

	IEnumerator DisableWhiteBall() {

		AudioManager.instance.PlaySound ("SamaYeonCreateShields", false);
		whiteBall.SetActive ( true );

		yield return new WaitForSeconds ( whiteBallActiveTime );

		whiteBall.SetActive ( false );

		// The string names AlphaEventComplete as the next step of the spawn sequence, so the two
		// names must stay the same.
		TK2DHelper.SpriteAddAlpha ( GetComponent<tk2dSprite>(), bitBallAlphaTime, "AlphaEventComplete" );

		yield break;
	}

	void AlphaEventComplete() {
		
		GetComponent<CircleCollider2D> ().enabled = true;

		// Reads bitBallTweenPosition, which SetInit sets for UpDown, reusing an existing tween
		// or adding one.
		if ( bitBallMovePattern == BitBallMovePattern.UpDown && !bitBallTweenPosition.enabled ) {
			bitBallTweenPosition.enabled = true;
			bitBallTweenPosition.ignoreTimeScale = false;
			bitBallTweenPosition.method = UITweener.Method.Linear;
			bitBallTweenPosition.style = UITweener.Style.PingPong;
			NGUIHelper.SetTweenPosition (bitBallTweenPosition, beginPos, endPos, tweenBetweenMoveTime );	
		}

		// TakeDamage and BossDie stop this coroutine by name, so a revive after death starts a
		// fresh single loop.
		StartCoroutine ("ActionCycle");	
	}

	IEnumerator ActionCycle() {
		
		yield return null;
		// The timer starts one frame after the fade-in ends. With cycleTime 10, the first Action
		// comes about 10 s after the ball becomes hittable.
		float actionCycleStartTime = Time.time;
		while ( true ) {
			if ( Time.time - actionCycleStartTime >= cycleTime ) {
				// The timer resets even when the checks below skip Action, so a skipped turn waits
				// one more full cycleTime.
				actionCycleStartTime = Time.time;
				// The boss component is fetched again each cycle and stays in the field, where
				// subclass Action and Update read it.
				bossBehavior = bossTransform.GetComponent<BossBehavior>();
				if ( !bossBehavior.DieConfirm () && !InGamePlayManager.instance.GetPlayer.DieConfirm () && LANVAREX.FlowSpeed.flowSpeedMultiple >= 1f ) {
					Action();
				}
			}
			yield return null;
		}
	}

	protected virtual void Action() {
		// 행동 패턴
	}

	public void TakeDamage( int damage ) {
		bitBallStatInfo.Damage ( damage );
		EffectManager.instance.ShowEffect( "Public_Punch", transform.position, 1, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> )null, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> )null);
		if ( (bool)GETBitBallStatInfo && GETBitBallStatInfo.IsDie ) {
			GetComponent<CircleCollider2D> ().enabled = false;
			StopCoroutine ("DisableWhiteBall");
			StopCoroutine ("ActionCycle");
			EffectManager.instance.ShowEffect( "Public_NewExplosion", transform.position, 1, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>) null, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>) null);
			// The sprite is made almost invisible but left active, so BitBallManager can still see
			// IsDie and revive this same object with StartAndReset.
			GetComponent<tk2dSprite> ().color = new Color ( 1f, 1f, 1f, 0.001f );
			BitBallDieEvent();
		}
	}

	protected virtual void BitBallDieEvent() {
		// Bit ball die
	}

	protected virtual void OnTriggerEnter2D( Collider2D coll ) {


		// The subclasses repeat these checks and then apply damage by layer.
		if ( coll == null )	return;
		if ( (bool)GETBitBallStatInfo && GETBitBallStatInfo.IsDie ) return;
	}

	public void BossDie() {
		StopCoroutine ("DisableWhiteBall");
		StopCoroutine ("ActionCycle");
		GetComponent<tk2dSprite> ().color = CustomColor.ZeroAlpha;
		// The explosion shows only while the object is still active; the object is then
		// deactivated and destroyed, so it cannot be revived.
		if ( gameObject.activeSelf ) EffectManager.instance.ShowEffect( "Public_NewExplosion", transform.position, 1, false, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>) null, (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>) null);
		gameObject.SetActive ( false );
		Destroy ( gameObject );
	}

	/// <summary>
	/// Does nothing when no tween exists, which is the case for patterns other than UpDown or
	/// before SetInit.
	/// </summary>
	public void SetTweenPosition ( bool isMove ) {
		if ( isMove ) {
			if ( bitBallTweenPosition != null && !bitBallTweenPosition.enabled ) {
				bitBallTweenPosition.enabled = true;	
			}
		} else {
			if ( bitBallTweenPosition != null && bitBallTweenPosition.enabled ) {
				bitBallTweenPosition.enabled = false;
			}
		}
	}

	protected virtual void Update() {
		if ( bossTransform != null ) {
			switch ( bitBallMovePattern ) {
			// Orbits the boss around the Z axis at rotateAngleSpeed degrees per second; at 90 the
			// ball makes a quarter turn each second. UpDown moves by tween and None stays still.
			case BitBallMovePattern.Rolling:
				if ( LANVAREX.FlowSpeed.flowSpeedMultiple >= 1f ) {
					transform.RotateAround (bossTransform.position, Vector3.forward, rotateAngleSpeed * Time.deltaTime);
				}
				break;
			}
		}
	}

}

/*
 * Schedules a boss's red laser bit ball and green healer bit ball, revives each one after it dies,
 * and clears both away when the boss dies. BitBallManagerStart stores the references and timings,
 * then uses Invoke to spawn each ball after its own first delay. Each spawn activates the ball,
 * calls SetInit and then StartAndReset, and starts a watcher coroutine for that ball. Each frame
 * the watcher checks IsDie, notes when the ball died, and calls StartAndReset again once the regen
 * time has passed. Update watches for the boss's death, stops the watchers, calls BossDie on both
 * balls and destroys this manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class BitBallManager : UnitySingleton<BitBallManager> {

	LaserAttackerBitBallBehavior redBitBall;
	public LaserAttackerBitBallBehavior GETRedBitBall {
		get {
			if ( redBitBall != null ) return redBitBall;
			return null;
		}
	}
	HealerBitBallBehavior greenBitBall;
	public HealerBitBallBehavior GETGreenBitBall {
		get {
			if ( greenBitBall != null ) return greenBitBall;
			return null;
		}
	}
	Transform bossTransform;
	bool isParentSwitch = false;
	/// <summary>
	/// These defaults are replaced by the regen times passed to BitBallManagerStart.
	/// </summary>
	float redBitBallRegenTime = 20f;
	float greenBitBallRegenTime = 20f;

	public void BitBallManagerStart ( bool isParent, Transform bossTM, LaserAttackerBitBallBehavior redBitBallBehavior, HealerBitBallBehavior greenBitBallBehavior, float redFirstRegenTime, float greenFirstRegenTime, float redRegenTime, float greenRegenTime ) {
		isParentSwitch = isParent;
		bossTransform = bossTM;
		redBitBall = redBitBallBehavior;
		greenBitBall = greenBitBallBehavior;
		redBitBallRegenTime = redRegenTime;
		greenBitBallRegenTime = greenRegenTime;
		// The two delays are separate, so either ball may appear first.
		Invoke ("LaserAttackerStart", redFirstRegenTime);
		Invoke ("HealerStart", greenFirstRegenTime);
	}

	void LaserAttackerStart() {
		redBitBall.gameObject.SetActive ( true );
		redBitBall.SetInit ( bossTransform, isParentSwitch );
		redBitBall.StartAndReset ();
		StartCoroutine ( "BitBallLaserAttackerManager" );
	}

	void HealerStart() {
		greenBitBall.gameObject.SetActive ( true );
		greenBitBall.SetInit ( bossTransform, isParentSwitch );
		greenBitBall.StartAndReset ();
		StartCoroutine ( "BitBallHealerManager" );
	}

	IEnumerator BitBallLaserAttackerManager() {
		bool isRegPossible = false;
		float bitBallRegenTime = 0f;
		while ( true ) {
			// The isRegPossible latch records the death time once. Without it the timestamp would
			// move forward every frame and the regen time would never pass. For example, a death
			// at t=50 with regen 20 leads to StartAndReset on the first frame where t>=70.
			if ( redBitBall != null && redBitBall.GETBitBallStatInfo != null && redBitBall.GETBitBallStatInfo.IsDie && !isRegPossible ) {
				isRegPossible = true;
				bitBallRegenTime = Time.time;
			}

			if ( isRegPossible && ( Time.time - bitBallRegenTime >= redBitBallRegenTime ) ) {
				// The Unity object bool check also fails for a destroyed ball.
				if ( redBitBall ) {
					redBitBall.StartAndReset ();
					isRegPossible = false;	
				}
			}
			yield return null;
		}
	}

	IEnumerator BitBallHealerManager() {
		bool isRegPossible = false;
		float bitBallRegenTime = 0f;
		while ( true ) {
			if ( greenBitBall != null && greenBitBall.GETBitBallStatInfo != null && greenBitBall.GETBitBallStatInfo.IsDie && !isRegPossible ) {
				isRegPossible = true;
				bitBallRegenTime = Time.time;
			}

			if ( isRegPossible && ( Time.time - bitBallRegenTime >= greenBitBallRegenTime ) ) {
				if ( greenBitBall ) {
					greenBitBall.StartAndReset ();
					isRegPossible = false;	
				}
			}
			yield return null;
		}
	}

	void Update() {
		if ( !gameObject.activeSelf ) return;
		if ( InGamePlayManager.instance.GETBossBehavior != null && InGamePlayManager.instance.GETBossBehavior.GETStatInfo != null && InGamePlayManager.instance.GETBossBehavior.GETStatInfo.IsDie) {
			// The watchers are stopped before BossDie destroys the balls, so they cannot call
			// StartAndReset on them.
			StopAllCoroutines ();
			if ( redBitBall != null )redBitBall.BossDie ();
			if ( greenBitBall != null )greenBitBall.BossDie ();
			gameObject.SetActive ( false );
			Destroy ( gameObject );
		}
	}
}

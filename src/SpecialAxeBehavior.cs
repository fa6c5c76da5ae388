/*
 * Throws an axe object toward endPos and resolves the first thing it hits. StartAction resets the
 * hit flag and starts a coroutine that spins the axe ever faster while moving it toward endPos at
 * axeMoveSpeed, waiting whenever timeScale is 0 or less. A hit on the player's body stops the axe,
 * hides it and damages the player. A hit on either boss flow layer hides the axe and spawns a
 * "SpecialAxe" damage effect that drifts left through SpecialFlowAxeBehavior.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class SpecialAxeBehavior : MonoBehaviour {

	Transform axeTransform;
	public Vector3 endPos = Vector3.zero;

	EffectDamageBase flowAxe = null;

	float axeMoveSpeed = 17f;
	bool isCollisionState = false;

	public void StartAction( GameObject axe, Vector3 actionEndPos ) {
		isCollisionState = false;
		endPos = actionEndPos;
		Debug.Log ("endPos is = " + endPos);
		StartCoroutine ("AxeMoveTowards", axe);
	}

	IEnumerator AxeMoveTowards( GameObject axe ) {
		axe.transform.localEulerAngles = Vector3.forward * 45f;
		while ( Time.timeScale <= 0f ) { yield return null; }
		axeTransform = axe.transform;
		float AxeAngleSpeed = 0f;
		// MoveTowards never overshoots, so the loop ends once the axe reaches endPos. If endPos is
		// not below the start, the loop does not run at all.
		while ( axeTransform.position.y > endPos.y ) {
			while ( Time.timeScale <= 0f ) { yield return null; }
			// The spin step grows by 120 degrees for each second of travel and is applied each
			// frame: after 1 s the axe turns about 120 degrees per frame.
			AxeAngleSpeed += 60f * Time.deltaTime * 2f;
			axeTransform.Rotate ( Vector3.forward, AxeAngleSpeed );
			Vector3 Start = axeTransform.position;
			Vector3 End = Vector3.MoveTowards( Start, endPos, axeMoveSpeed * Time.deltaTime );
			axeTransform.position = End;
			yield return null;
		}
		yield break;
	}

	void OnTriggerEnter2D( Collider2D other ) {
		if ( other == null ) return;
		if ( other.gameObject == null ) return;
		// Only the first qualifying hit after StartAction counts.
		if ( isCollisionState ) return;

		int layerNum = other.gameObject.layer;
		if ( layerNum == LayerNumber.PCBodyLayer ) {
			StopCoroutine ("AxeMoveTowards");
			isCollisionState = true;
			PCBodyCollision ();
		} else if ( layerNum == LayerNumber.BOSSFLOWGroupLayer1 || layerNum == LayerNumber.BOSSFLOWGroupLayer2 )	{
			StopCoroutine ("AxeMoveTowards");
			isCollisionState = true;
			BOSSFlowCollision ();
		}

	}

	void PCBodyCollision() {
		axeTransform.gameObject.SetActive ( false );
		InGamePlayManager.instance.GetPlayer.TakeDamagedRwap( InGamePlayManager.instance.GETBossBehavior.GETStatInfo.GETAttackDamage () );
	}

	void BOSSFlowCollision() {
		AudioManager.instance.PlaySound ( "MaengHoekFlowAxe", false );
		axeTransform.gameObject.SetActive ( false );
		// The effect spawns at this object's local x and a fixed height of 1.91.
		flowAxe = EffectManager.instance.ShowDamageEffect ( "SpecialAxe", Vector3.right * transform.localPosition.x + Vector3.up * 1.91f, 1f, false, null, null );
		if ( flowAxe != null ) {
			SpecialFlowAxeBehavior booerangBehavior = flowAxe.GetComponent<SpecialFlowAxeBehavior> ();
			// The component is added only when missing, so a pooled effect does not get a second
			// copy.
			if ( booerangBehavior == null ) {
				booerangBehavior = flowAxe.gameObject.AddComponent<SpecialFlowAxeBehavior> ();
			}
			flowAxe.SetDamage ( InGamePlayManager.instance.GETBossBehavior.GETStatInfo.GETAttackDamage(), true );
		}
	}
}

/*
 * While active and while flowSpeedMultiple is at least 1, moves the object left at
 * FlowSpeed.flowTranslateSpeed units per second; at a speed of 5 it moves 5 units each second.
 */
using UnityEngine;
using LANVAREX;

public class SpecialFlowAxeBehavior : MonoBehaviour {

	void Update() {
		if ( gameObject.activeSelf && LANVAREX.FlowSpeed.flowSpeedMultiple >= 1f ) {
			transform.position += Vector3.left * FlowSpeed.flowTranslateSpeed * Time.deltaTime;
		}
	}
}

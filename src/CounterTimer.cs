/*
 * Shows a countdown on a tk2d text mesh and fires a named event when it runs out. StartTimer
 * resets currentCounterTime and starts CounterStartPosCheck. That coroutine waits until this
 * object's x is at or below setDistance, then starts CountDown, which re-launches itself every
 * half second.
 */
using UnityEngine;
using System.Collections;

public class CounterTimer : MonoBehaviour {

	public string CounterEndEvent = "BombManTimeOverEvent";
	
	public float setDistance = 3.0f;
	
	public float counterTime = 5.0f;
	
	public bool isParentCall = true;
	
	private float currentCounterTime;
	
	private tk2dTextMesh textMesh;
	
	public tk2dTextMesh GETTextMesh { 
		get {
			return textMesh;
		}
	}
	
	// Use this for initialization
	void Awake () {
		textMesh = GetComponent<tk2dTextMesh>();
		if(textMesh == null) {
			textMesh = GetComponentInChildren<tk2dTextMesh>();
		}
	}
	
	
	public void StartTimer() {
		
		if(textMesh == null) {
			
			// With no text mesh found in Awake, a spawned effect supplies one and is parented here
			// so it follows this object.
			GameObject effect = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Count", 
																transform.position, 1.0f, false);
			if(effect) {
				textMesh = effect.GetComponent<tk2dTextMesh>();
				textMesh.transform.parent = transform;
				textMesh.text = Mathf.FloorToInt(counterTime).ToString();
			}
		} else {
			textMesh.text = Mathf.FloorToInt(counterTime).ToString();
		}
		currentCounterTime = counterTime;
		StartCoroutine("CounterStartPosCheck");
	}
	
	IEnumerator CounterStartPosCheck() {
		while(transform.position.x > setDistance) {
			yield return null;
		}
		if(textMesh) {
			if(textMesh.gameObject.activeSelf == false) {
				textMesh.gameObject.SetActive(true);
			}
			textMesh.text = Mathf.FloorToInt(counterTime).ToString();
		}
		StartCoroutine("CountDown");
	}
	
	IEnumerator CountDown() {
		// Each pass shows the floored count, then subtracts one. A counterTime of 5 shows 5, 4, 3,
		// 2, 1, 0, and the seventh pass, at -1, clears the text, sends CounterEndEvent, and resets
		// the count.
		if(currentCounterTime <= -1) {
			if(textMesh) {
				textMesh.text = string.Empty;
			}
			if(UtilManager.StringNullCheck(CounterEndEvent) == false) {
				if(isParentCall) {
					UtilManager.CallParentFunctionFromTarget(gameObject, CounterEndEvent);
				} else {
					UtilManager.CallFunctionFromTarget(gameObject, CounterEndEvent);
				}
			}
			currentCounterTime = counterTime;
			StopCoroutine("CountDown");
		} else {
			if(textMesh) {
				textMesh.text = Mathf.FloorToInt(currentCounterTime).ToString();
			}
			currentCounterTime--;
		}
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("CountDown");
	}
	
}

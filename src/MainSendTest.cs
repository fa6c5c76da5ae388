/*
 * Caches parentGO's direct children once in Start, then each frame activates the ones near the
 * camera on the x axis; nothing here deactivates them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 카메라에 가까워진 자식 오브젝트 활성화
/// </summary>
public class MainSendTest : MonoBehaviour {
	public GameObject cameraGO;
	public GameObject parentGO;

	List<Transform> childList = new List<Transform>();


	void Start()
	{
		for (int i = 0; i < parentGO.transform.childCount; i++) 
		{
			childList.Add (parentGO.transform.GetChild(i));
		}

	}

	void Update()
	{
		for (int i = 0; i < childList.Count; i++) {
			float dif = childList[i].position.x - cameraGO.transform.position.x;
			// Example: with the camera at x 10, a child at x 25 (dif 15) activates but one at x 26
			// does not; children behind the camera give a negative dif and activate too.
			if(dif <= 15.0f)
				childList[i].gameObject.SetActive(true);
		}
	}
}

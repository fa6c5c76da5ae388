/*
 * Resets a staff roll: when a collider tagged StaffRoll enters this trigger, its parent is moved
 * to local position (0, -170, 0).
 */
using UnityEngine;

public class UIScrollEventHelper : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
	{
		if (collider != null && collider.tag == "StaffRoll")
		{
			Transform parentTransform = collider.transform.parent;

			if (parentTransform)
			{
				parentTransform.localPosition = Vector3.down*170.0f;
			}
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}

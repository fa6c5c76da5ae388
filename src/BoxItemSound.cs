using UnityEngine;

public class BoxItemSound : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		// Plays the box-open sound every time the object is activated, not only the first time.
		AudioManager.instance.PlaySound ("ResultBoxOpen", false, 0f);
	}

	void Start ()
	{
	
	}
}

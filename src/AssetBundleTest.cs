/*
 * A component with an Inspector-set endPos field whose Start method does nothing.
 */
using UnityEngine;

public class AssetBundleTest : MonoBehaviour {
	public Vector3 endPos;

	void Start () {
	
	}

}

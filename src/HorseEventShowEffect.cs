/*
 * Horse trigger that hits enemy bodies, enemy weapons and barricades. It freezes the target's
 * physics, sends TakeDamaged and ShowCoins with HorseDamage, and attaches a HorseCollisionEvent
 * that carries the target toward the point computed in Start. On its first contact with the horse
 * die layer, it instead disables the sibling GroundCollider.
 */
using UnityEngine;

public class HorseEventShowEffect : MonoBehaviour {

	public static int HorseDamage = 10000000;

	Vector2 cameraResolution;

	bool isOnlyOnceInit;

	void Start()
	{
		float cameraX	= UnitySingleton<InGamePlayManager>.instance.GETCamera.
			GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X);
		float cameraY	= UnitySingleton<InGamePlayManager>.instance.GETCamera.
			GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_Y);

		// Doubles the camera's half lengths into full extents; for example, halves of 5 and 3 give
		// (10, 6), which becomes the end point.
		cameraResolution	= (Vector2.right * cameraX + Vector2.up * cameraY) * 2;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		int otherLayer = other.gameObject.layer;
		if(otherLayer == LANVAREX.LayerNumber.HORSEDieLayer && !isOnlyOnceInit)
		{
			// Hide
			isOnlyOnceInit = true;
			Transform groundColliderTran
				= transform.parent.FindChild("GroundCollider");

			if(groundColliderTran != null &&
				groundColliderTran.gameObject != null)
			{
				groundColliderTran.gameObject.SetActive(false);
			}

			return;
		}

		if(
			otherLayer == LANVAREX.LayerNumber.NPCBodyLayer ||
			otherLayer == LANVAREX.LayerNumber.NPCWeaponLayer ||
			otherLayer == LANVAREX.LayerNumber.BARRICADELayer
		) {
			GameObject targetObj = other.transform.parent.gameObject;

			// Layer barricadeは少し文法が異なる
			if(otherLayer == LANVAREX.LayerNumber.BARRICADELayer)
			{
				// Barricade colliders sit on the target object itself, while enemy colliders are
				// children of the target.
				targetObj = other.gameObject;
			}

			if(
				targetObj.name == "Bunker" ||
				targetObj.name == "Trap" ||
				targetObj.name == "ZombieHand"
			) {
				return;
			}

			if(targetObj.rigidbody2D)
			{
				// Made kinematic so physics no longer moves the body while HorseCollisionEvent
				// drives it.
				targetObj.rigidbody2D.isKinematic = true;
			}

			// Horse event is begin
			HorseBeginEvent(targetObj);
		}
	}

	private void HorseBeginEvent(GameObject go)
	{
		HorseCollisionEvent targetCollider
			= go.GetComponent<HorseCollisionEvent>();

		// A target that is already being carried off is not damaged again.
		if(targetCollider != null && targetCollider.GetIsPlaying)
		{
			return;
		}

		// Damaged
		go.SendMessage(
			"TakeDamaged",
			HorseDamage,
			SendMessageOptions.DontRequireReceiver
		);

		go.SendMessage(
			"ShowCoins",
			HorseDamage,
			SendMessageOptions.DontRequireReceiver
		);

		if(targetCollider == null)
		{
			targetCollider 
				= go.AddComponent<HorseCollisionEvent>();
		}

		targetCollider.HorseCollisionEventStart(go.transform, cameraResolution);
	}
}

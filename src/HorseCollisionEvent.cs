/*
 * Added to an object struck by the horse. It plays a punch effect and a hit sound, then each frame
 * pushes the object 0.5 units toward the end point while spinning it faster and faster. Once the
 * object is within one unit of the end x, or when the component is disabled, it hides the object
 * through its PoolItem or by deactivation, then destroys itself.
 */
using UnityEngine;

public class HorseCollisionEvent : MonoBehaviour {
	
	bool		isPlaying;
	Transform	targetObject;
	Vector2		cameraResolution;
	float		rotateSpeed = 1.0f;

	public bool GetIsPlaying
	{
		get { return isPlaying; }
	}

	public void HorseCollisionEventStart(Transform target, Vector2 endPos)
	{
		// すでに再生中なら何もしない
		if(isPlaying)
		{
			return;
		}

		rotateSpeed = 1.0f;

		UnitySingleton<EffectManager>.instance.ShowEffect(
			"Public_Punch",
			target.transform.position,
			1f,
			false,
			null,null);

		UnitySingleton<AudioManager>.instance.PlaySound("Hit01",false,0);

		// Init
		cameraResolution = endPos;
		targetObject	 = target;
		isPlaying		 = true;
	}

	void Update()
	{
		if(isPlaying)
		{
			if(targetObject.position.x < cameraResolution.x - 1)
			{
				// Oriental vector
				Vector3 dir = targetObject.position;
				targetObject.position = Vector3.MoveTowards(
					dir, cameraResolution, 0.5f
				);
				// The spin step grows by 3 degrees each frame, giving 4, 7, 10 and so on.
				rotateSpeed += 3.0f;
				targetObject.Rotate(Vector3.forward, rotateSpeed);
			}
			else
			{
				HorseEventStop();
			}
		}
	}

	// コンポーネントが非アクティブになった時も実行される
	void OnDisable()
	{
		HorseEventStop();
	}

	private void HorseEventStop()
	{
		isPlaying = false;

		if(targetObject != null)
		{
			PoolItem targetPoolItem = targetObject.GetComponent<PoolItem>();

			if(targetPoolItem != null)
			{
				targetPoolItem.ActiveObject = false;
			}
			else
			{
				if(targetObject != null)
				{
					targetObject.gameObject.SetActive(false);
				}
			}
		}

		Destroy(this);
	}
}

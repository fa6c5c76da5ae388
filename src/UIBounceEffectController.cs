/*
 * Makes an object hop along its forward direction under simple gravity: on enable it records its
 * local height as ground and picks a random forward speed of 0.5 to 1.5, then after bounceDelay it
 * bounces until nearly still and starts over.
 */
using UnityEngine;
using System.Collections;

public class UIBounceEffectController : MonoBehaviour {

	private float groundPos;

	public Vector3 velocity = Vector3.zero;

	private float sleepThreshold = 0.0025f;
	
	private float bounceCooef = 0.6f;

	private float gravity = -9.8f;

	private Vector3 randVelocity = Vector3.zero;

	public float bounceDelay = 3;

	void OnEnable()
	{
		groundPos = transform.localPosition.y;

		randVelocity = transform.forward * Random.Range(0.5f, 1.5f);

		Bouncy ();
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	void ResetBouncy()
	{
		Bouncy ();
	}

	void Bouncy ()
	{
		
		velocity = randVelocity;
		
		velocity.y = 1.5f;
		
		StartCoroutine ("BouncyEffect");
	}
	
	
	IEnumerator BouncyEffect ()
	{
		// wait for start
		yield return new WaitForSeconds(bounceDelay);

		// Stops once squared speed is 0.0025 or less, that is a speed of 0.05 or less.
		while (velocity.sqrMagnitude > sleepThreshold)
		{
			// apply gravity
			if(transform.localPosition.y > groundPos)
			{
				velocity.y += gravity * Time.deltaTime;
			}
			
			// apply velocity
			transform.position += velocity * Time.deltaTime;
			
			// if we hit the ground an we are still falling
			if(transform.localPosition.y <= groundPos)
			{
				// reset pos
				transform.transform.localPosition = Vector3.right * transform.transform.localPosition.x + Vector3.up * groundPos;
				
				// invert velocity
				velocity.y = -velocity.y;
				
				// multiply cooeficent
				velocity *= bounceCooef;
			}
			
			
			// wait for next iteration
			yield return null;
		}
		
		// Restarts with the same randVelocity, so the hopping repeats until the object is
		// disabled.
		ResetBouncy ();
	}
}

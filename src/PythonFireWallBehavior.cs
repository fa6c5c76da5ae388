/*
 * Pooled fire wall effect that slides left each frame at the speed copied from its python owner,
 * and stops its loop sound once past x = -2. If the owner is missing or DieConfirm reports death,
 * it stops the sound, replays its animator, deactivates itself and frees its pool item. The set
 * flag then makes Update return at once. PythonFireWallInit must run before the first Update,
 * because a null owner hides the wall immediately.
 */
using UnityEngine;

public class PythonFireWallBehavior : MonoBehaviour
{
	private PythonBehavior pythonBehavior;

	private float fireWallMoveSpeed;

	private bool isPythonDie;

	public void PythonFireWallInit(PythonBehavior pythonBehavior)
	{
		this.pythonBehavior = pythonBehavior;
		isPythonDie = false;
		fireWallMoveSpeed = pythonBehavior.fireWallMoveSpeed;
	}

	private void Update()
	{
		if (isPythonDie)
		{
			return;
		}
		if (pythonBehavior != null)
		{
			if (pythonBehavior.DieConfirm())
			{
				HideEffect();
				return;
			}
			if (transform.position.x < -2f)
			{
				UnitySingleton<AudioManager>.instance.StopSound("PythonFireWall");
			}
			transform.position += Vector3.left * fireWallMoveSpeed * Time.deltaTime;
		}
		else
		{
			HideEffect();
		}
	}

	public void HideEffect()
	{
		UnitySingleton<AudioManager>.instance.StopSound("PythonFireWall");
		if (!(gameObject == null))
		{
			isPythonDie = true;
			GetComponent<tk2dSpriteAnimator>().Play();
			gameObject.SetActive(false);
			GetComponent<PoolItem>().ActiveObject = false;
		}
	}
}

/*
 * Pooled lightning effect that moves each frame along the direction given at init, at the owner's
 * lightning speed. If the owner is missing or DieConfirm reports death, it replays its animator,
 * deactivates itself and frees its pool item. After that, Update does nothing until
 * PythonLightningInit clears the flag.
 */
using UnityEngine;

public class PythonLightningBehavior : MonoBehaviour
{
	private PythonBehavior pythonBehavior;

	private float lightningMoveSpeed;

	private bool isPythonDie;

	private Vector3 moveDir;

	public void PythonLightningInit(PythonBehavior pythonBehavior, Vector3 dir)
	{
		this.pythonBehavior = pythonBehavior;
		isPythonDie = false;
		lightningMoveSpeed = pythonBehavior.lightningMoveSpeed;
		moveDir = dir;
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
			}
			else
			{
				transform.position += moveDir * lightningMoveSpeed * Time.deltaTime;
			}
		}
		else
		{
			HideEffect();
		}
	}

	public void HideEffect()
	{
		if (!(gameObject == null))
		{
			isPythonDie = true;
			GetComponent<tk2dSpriteAnimator>().Play();
			gameObject.SetActive(false);
			GetComponent<PoolItem>().ActiveObject = false;
		}
	}
}

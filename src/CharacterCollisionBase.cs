/*
 * Base class for trigger-driven colliders: Awake calls AwakeInit, Start calls Initialize, and each
 * non-null 2D trigger entry passes its GameObject to TriggerEnterEvent.
 */
using UnityEngine;

public abstract class CharacterCollisionBase : MonoBehaviour
{
	void Awake()
	{
		AwakeInit();
	}

	void Start()
	{
		Initialize();
	}

	protected virtual void AwakeInit()
	{
	}

	protected virtual void Initialize()
	{
	}
	
	void OnTriggerEnter2D(Collider2D target)
	{
		if (target != null)
		{
			TriggerEnterEvent(target.gameObject);
		}
	}
	
	protected virtual void TriggerEnterEvent(GameObject character)
	{
	}
}

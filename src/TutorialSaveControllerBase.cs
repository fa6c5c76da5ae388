/*
 * Base behaviour for the per-act tutorial routers. TutorialCompleteConfirm is an empty override
 * point. Awake and Start forward to the AwakeInit and Init hooks, and the child objects are
 * destroyed along with this object.
 */
using UnityEngine;

public class TutorialSaveControllerBase : MonoBehaviour
{
	public virtual void TutorialCompleteConfirm()
	{
	}
	
	public void DestroyGameObject()
	{
		Destroy(gameObject);
	}
	
	private void Awake()
	{
		AwakeInit();
	}
	
	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	protected virtual void AwakeInit()
	{
	}
	
	protected virtual void Init()
	{
	}
	
	private void OnDestroy()
	{
		// Destroying a child here is deferred to the end of the frame, so childCount and the
		// indices stay stable for the whole loop.
		for(int i=0; i<transform.childCount; i++)
		{
			if(transform.GetChild(i) != null)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}
	}
}

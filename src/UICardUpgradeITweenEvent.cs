/*
 * Moves its object along the iTween path named "Path" at linear speed 15.
 */
using UnityEngine;

public class UICardUpgradeITweenEvent : MonoBehaviour
{
	public void TweenEventStart()
	{
		iTweenPath it = GetComponent<iTweenPath>();
		
		if (it)
		{
			it.enabled = true;
		}
		
		iTween.MoveTo(gameObject, 
			iTween.Hash("path", iTweenPath.GetPath("Path"), "speed", 15f, "easetype", iTween.EaseType.linear) );
	}
}

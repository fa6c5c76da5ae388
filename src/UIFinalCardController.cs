/*
 * Watches the second upgrade card. Once armed, its first 2D trigger slows time to 0.65 and reports
 * the collision. When it reaches local x -50 or less, it restores normal speed and reports the end
 * of the move.
 */
using UnityEngine;

public class UIFinalCardController : MonoBehaviour
{
	bool isCollision;
	bool isPosition;
	
	public bool GETIsCollision
	{
		set{isCollision = value;}
	}
	
	void OnEnable()
	{
		isCollision = false;
		isPosition = false;
	}
	
	void OnDisable()
	{
		// A disable mid-move would skip the end-of-move reset in Update, so normal speed is restored here.
		if (isPosition)
		{
			Time.timeScale = 1.0f;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
    {
		if (isCollision)
		{
			Time.timeScale = 0.65f;
			Singleton<CommandManager>.instance.Excute(UICardUpgradePanel.upgradePanelAlphaComplete, CollisionComplete);
			// The flags are set after the command call, so the panel's disable and re-enable of
			// this object, which clears them in OnEnable, cannot undo them.
			isCollision = false;
			isPosition = true;
		}
    }
	
	private void CollisionComplete()
	{
	}
	
	public void CompleteITweenMove()
	{
		Singleton<CommandManager>.instance.Excute(UICardUpgradePanel.upgradePanelAlphaComplete);
	}
	
	void Update()
	{
		if (isPosition)
		{
			if (transform.localPosition.x <= -50.0f)
			{
				Time.timeScale = 1.0f;
				CompleteITweenMove();
				isPosition = false;
			}
		}
	}
}

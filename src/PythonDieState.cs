/*
 * Python boss death sequence built on the shared boss death state. Entering knocks the boss to the
 * right at the configured after-death velocity and starts the MaxPositionLine coroutine. The bomb
 * event shakes the camera and starts coin throwing from its ordering callback. When the bombs
 * finish, the body and head sprites fade out. The end of the head fade destroys the body and
 * starts the player's victory.
 */
using UnityEngine;

public class PythonDieState : BossDieState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		UtilManager.TakeKnockBack(gameObject, LANVAREX.KnockBackDir.KnockBack_Right, UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertVelocityX, 0f);
		StartCoroutine("MaxPositionLine");
	}

	protected override void BossDieEventStart()
	{
		base.BossDieEventStart();
		UnitySingleton<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, true);
		// Bombs are sorted one order above the boss sprite, and BombEventOrderEvent is handed over
		// as the callback that starts coin throwing.
		BossBombSortSelect(UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder + 1, 23, 28, BombEventOrderEvent);
		PlayBossBombEvent(Vector3.right * 4.5f + Vector3.up * 1.006392f, -5, 0.2f, 0.1f, false, BombEventComplete);
	}

	private void BombEventOrderEvent()
	{
		StartCoroutine("ThrowCoins");
	}

	private void BombEventComplete()
	{
		if (UnitySingleton<InGamePlayManager>.instance.GETBoss != null)
		{
			TK2DHelper.SpriteSubAlpha(UnitySingleton<InGamePlayManager>.instance.GETBoss.GetComponent<PythonBehavior>().pythonBody.GetComponent<tk2dSprite>(), 1f, null, false, null);
			// Only the head fade names AlphaEventEnd, so the body fade carries no end handler.
			TK2DHelper.SpriteSubAlpha(UnitySingleton<InGamePlayManager>.instance.GETBoss.GetComponent<tk2dSprite>(), 1f, "AlphaEventEnd", false, null);
		}
	}

	protected override void AlphaEventEnd()
	{
		if (UnitySingleton<InGamePlayManager>.instance.GETBoss != null)
		{
			Object.Destroy(UnitySingleton<InGamePlayManager>.instance.GETBoss.GetComponent<PythonBehavior>().pythonBody);
		}
		UnitySingleton<CameraController>.instance.CameraShakeStop(0.01f);
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent(0f, false);
	}

	/// <summary>
	/// Empty override, so the base move to the next stage does not run from here.
	/// </summary>
	protected override void NextStageMove()
	{
	}

	protected override void BossCoinTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

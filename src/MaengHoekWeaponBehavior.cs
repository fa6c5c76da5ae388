/*
 * Handles hits from the rolling dash. On a confirmed hit, it stops the rolling sound, knocks the
 * player left by the parent's rollingAttackKnockBack, and sets timeScale to zero. Update restores
 * time after rollingAttackStopTime of real time and restarts the looping sound. The parent
 * behavior is looked up lazily from the transform's parent.
 */
using UnityEngine;
using LANVAREX;

public class MaengHoekWeaponBehavior : BossWeaponBehavior
{
	private MaengHoekBehavior mParentBehavior;
	
	private MaengHoekBehavior GETParentBehavior
	{
		get
		{
			if (mParentBehavior == null) {
				mParentBehavior = transform.parent.gameObject.GetComponent<MaengHoekBehavior>();
			}
			return mParentBehavior;
		}
	}

	private bool isMaengHoekDashSuccess;
	private float maengHoekDashSuccessTime;

	protected override void SuccessTriggerCollision ()
	{
		if(SuperAttackShadowConfirm() && !isMaengHoekDashSuccess)
		{
			UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");

			UtilManager.TakeKnockBack(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject,
			                          KnockBackDir.KnockBack_Left, GETParentBehavior.rollingAttackKnockBack, 0f);

			// Uses real time because scaled time stops while timeScale is zero.
			maengHoekDashSuccessTime = Time.realtimeSinceStartup;

			// The flag blocks a repeat hit from restarting the freeze.
			isMaengHoekDashSuccess = true;

			Time.timeScale = 0f;
		}
	}

	void Update() 
	{
		if (isMaengHoekDashSuccess && Time.realtimeSinceStartup - maengHoekDashSuccessTime >= GETParentBehavior.rollingAttackStopTime) {

			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);

			Time.timeScale = 1f;

			isMaengHoekDashSuccess = false;
		}
	}
}

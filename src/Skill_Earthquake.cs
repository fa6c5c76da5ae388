/*
 * Plays a sound and places the effect at the player's ground position, offset vertically by
 * m_CorrectionPosY. It also starts a roll camera shake that is stopped m_ShakeTime seconds later.
 */
using UnityEngine;
using LANVAREX;

public class Skill_Earthquake : Skill_Base
{
    public float m_ShakeTime = 1.0f;
	public float m_CorrectionPosY = -1.0f;
	
	public override void ShowEffect ()
	{
		base.ShowEffect ();

		// sound setup
		UnitySingleton<AudioManager>.instance.PlaySound("EarthSuperAttack", false, 0.0f);
		
		// position setup 
		Position = InGamePlayManager.instance.GetPlayer.GroundPosition;
		Position += Vector3.up * m_CorrectionPosY;
		
		// shake setup
		UnitySingleton<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll);
		Invoke("StopCameraShake", m_ShakeTime);
	}
	
    void StopCameraShake()
    {
        UnitySingleton<CameraController>.instance.CameraShakeStop(0.01f);
    }
	
	public override void HideEffect ()
    {
		// Cancelling first keeps a pending stop from firing after the hide, and the shake is then
		// stopped at once.
		CancelInvoke("StopCameraShake");
		StopCameraShake();
        base.HideEffect();
	}
}

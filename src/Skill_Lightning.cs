/*
 * A lightning skill. ShowEffect starts the search, a sound and a roll camera shake that StopShake
 * ends after m_ShakeTime. On the animation event it plays a white damage flash and damages the
 * boss, aiming at the head for "DTank" and "Python" and at the body otherwise. In the last chapter
 * it also hits any living green and red bit balls for m_iBaseValue each.
 */
using UnityEngine;
using LANVAREX;

public class Skill_Lightning : Skill_StopSceneSkill
{
	public float m_ShakeTime;
	
	public override void ShowEffect ()
	{
		base.ShowEffect ();
		ActiveSearch ();
		UnitySingleton<AudioManager>.instance.PlaySound("ElectricalSuperAttack", false, 0.0f);
		InGamePlayManager.instance.GETCamera.CameraShakeStart(CameraShakeType.Roll);
		Invoke("StopShake", m_ShakeTime);
	}
	
	protected override void EffectTriggered (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.EffectTriggered (arg1, arg2, arg3);
		DamageAnimation(Color.white);
        if (BossObject != null)
        {
            if (BossObject.name == "DTank" || BossObject.name == "Python")
            {
                BossObject.HitRegion = "Head";
            }
            else
            {
                BossObject.HitRegion = "Body";
            }
        }
		// The hit sound plays only when BossSendDamage returns true.
		if (BossSendDamage ())
        {
            UnitySingleton<AudioManager>.instance.PlaySound("Cut03", false, 0f);
        }


        if (UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter)
        {
            if (UnitySingleton<BitBallManager>.instance.GETGreenBitBall != null && !UnitySingleton<BitBallManager>.instance.GETGreenBitBall.GETBitBallStatInfo.IsDie)
            {
                UnitySingleton<AudioManager>.instance.PlaySound("Cut03", false, 0f);
                UnitySingleton<BitBallManager>.instance.GETGreenBitBall.TakeDamage((int)m_iBaseValue);
            }
            if (UnitySingleton<BitBallManager>.instance.GETRedBitBall != null && !UnitySingleton<BitBallManager>.instance.GETRedBitBall.GETBitBallStatInfo.IsDie)
            {
                UnitySingleton<AudioManager>.instance.PlaySound("Cut02", false, 0f);
                UnitySingleton<BitBallManager>.instance.GETRedBitBall.TakeDamage((int)m_iBaseValue);
            }
        }
	}
	
	protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		base.endAnimation (arg1, arg2);
	}
	
    void StopShake()
    {
        InGamePlayManager.instance.GETCamera.CameraShakeStop(0.01f);
    }

    /// <summary>
    /// The empty override means colliders deal no damage; hits come from the animation event.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D other)
    {
    }

    public override void HideEffect()
    {
        // Cancelling first keeps a pending StopShake from firing after the hide, and the shake is
        // then stopped at once.
        CancelInvoke("StopShake");
        StopShake();
        base.HideEffect();
    }
}

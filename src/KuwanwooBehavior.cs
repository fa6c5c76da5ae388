/*
 * Gives the Kuwanwoo hero its sounds and effect attacks. The jump-2 attack spawns a damaging
 * charge effect at the ground position. On the selected skill's frames, "wind_01" spawns a wind
 * effect pushed to the right, and "wind_02" spawns a second wind effect that hides itself when its
 * animation completes. Both wind effects get event handlers that switch off their own
 * BoxCollider2D on a frame tagged with eventInt 10.
 */
using UnityEngine;

public class KuwanwooBehavior : PCBehavior 
{
	public float skill02ChargeMoveSpeed;
	/// <summary>
	/// Offset from m_GroundPos where the jump-2 charge effect appears.
	/// </summary>
	public Vector3 m_Jump2AttackEffectAddPostion = new Vector3(0f, 0.5f, 0f);
	/// <summary>
	/// Velocity handed to the charge effect along with its damage.
	/// </summary>
	public Vector2 m_Jump2AttackEffectVelocity = Vector2.zero;
	
	protected override void TakeDamagedSound()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoiceDamage", false, 0);
	}
	
	protected override void DieEventStart()
	{
		base.DieEventStart();
		UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoiceDeath", false, 0);
	}
	
	protected override void PlayDeathSound()
	{
		// Skips the clip if it is already playing, so it is not doubled after DieEventStart.
		if(UnitySingleton<AudioManager>.instance.IsPlaying("KuwanwooVoiceDeath"))
		{
			return;
		}
		UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoiceDeath", false, 0);
	}
	
	protected override void Jump2AttackOfBehavior()
	{
		base.Jump2AttackOfBehavior();
		EffectDamageBase damage = UnitySingleton<EffectManager>.instance.ShowDamageEffect("PC_KuwanwooChargeAttack", m_GroundPos + m_Jump2AttackEffectAddPostion);
		if (damage)
		{   
			// Deals the plain attack stat with no multiplier.
			damage.SetDamage(GETStatInfo.GetAttack, false, m_Jump2AttackEffectVelocity);	
		}
	}
	
	protected override void ShowSkillEffectAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.ShowSkillEffectAttackTrigger(arg1, arg2, arg3);	
		for(int i=0; i<m_SkillInfo.Count; i++)
		{
			// SelectSkill is 1-based, so m_SkillInfo[i] is chosen when i + 1 equals it.
			if (i+1 == Singleton<PlayerAccountManager>.instance.SelectSkill)
			{
				if(m_SkillInfo[i].isEffectAttack && arg2.frames[arg3].eventInfo.Contains("wind_01"))
				{
					// The format yields "Skill2_EffectAttack_Wind01", regardless of which skill is
					// selected.
					EffectDamageBase damage = UnitySingleton<EffectManager>.instance.ShowDamageEffect(string.Format("Skill2_EffectAttack_Wind{0}", "01"), Position + AddSkillPos);
					if (damage)
					{   
						damage.SetDamage((int)(GETStatInfo.GetAttack*m_SkillInfo[i].DamageMultiply), false);		
						damage.rigidbody2D.AddForce(Vector2.right*skill02ChargeMoveSpeed);
						
						tk2dSpriteAnimator animator = damage.GetComponent<tk2dSpriteAnimator>();
						if (animator)
						{
							// Clears any completion handler and replaces the event handler on the
							// effect's animator.
							animator.AnimationCompleted = null;
							animator.AnimationEventTriggered = Wind01AnimationTrigger;
						}
					}
				}
				else if (m_SkillInfo[i].isEffectAttack && arg2.frames[arg3].eventInfo.Contains("wind_02"))
				{
					EffectDamageBase damage = UnitySingleton<EffectManager>.instance.ShowDamageEffect(string.Format("Skill2_EffectAttack_Wind{0}", "02"), Position + AddSkillPos);
					if (damage)
					{   
						damage.SetDamage((int)(GETStatInfo.GetAttack*m_SkillInfo[i].DamageMultiply), false);		
						tk2dSpriteAnimator animator = damage.GetComponent<tk2dSpriteAnimator>();
						if (animator)
						{
							animator.AnimationCompleted = null;
							animator.AnimationCompleted = Wind02AnimationComplete;
							animator.AnimationEventTriggered = Wind02AnimationTrigger;
						}
					}
				}
				break;
			}
		}
	}
	
	void Wind01AnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		NextAttackSealOff(arg1, arg2, arg3);
	}
	
	void Wind02AnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		NextAttackSealOff(arg1, arg2, arg3);
	}
	
	void NextAttackSealOff(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		// Only frames whose eventInt is 10 disable the effect's BoxCollider2D. Every other frame
		// changes nothing.
		if (arg2.frames[arg3].eventInt == 10)
		{
			BoxCollider2D box = arg1.GetComponent<BoxCollider2D>();
			if (box)
				box.enabled = false;
		}
	}
	
	void Wind02AnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		// Hides the effect by the same name that ShowDamageEffect used for it.
		UnitySingleton<EffectManager>.instance.HideEffect(string.Format("Skill2_EffectAttack_Wind{0}", "02"));
	}
	
	public override void AttackSound()
	{
		base.AttackSound();
		switch (currentPlaySoundIndex)
		{
		case 0:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice01", false, 0);
            break;
		
		case 1:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice01", false, 0);
            break;
		
		case 2:
			// If either case-2 clip is still playing, both are skipped. This keeps rapid repeats
			// of this step from stacking.
			if (UnitySingleton<AudioManager>.instance.IsPlaying("KuwanwooVoice02") || 
					UnitySingleton<AudioManager>.instance.IsPlaying("Sword02"))
			{
				return;	
			}
			UnitySingleton<AudioManager>.instance.PlaySound("Sword02", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice02", false, 0);
			break;
		
		case 3:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice01", false, 0);
            break;
		
		case 4:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword03", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice03", false, 0);
            break;
		case 5:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice03", false, 0);
            break;
		}
	}
}

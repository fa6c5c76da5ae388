/*
 * Gives the Jangbi hero its own voice and hit sounds, camera shakes on heavy hits, and jump-attack
 * physics on top of PCBehavior's hooks. A second jump asked for during the first jump attack waits
 * until that attack's clip finishes. The jump-2 attack sets a fixed velocity and can queue a shake
 * for when the hero lands. The selected skill's "Fire" frames spawn a damage effect that is pushed
 * to the right.
 */
using UnityEngine;

public class JangbiBehavior : PCBehavior 
{
	/// <summary>
	/// Force applied along Vector2.right to the spawned skill effect. A value of 0 leaves the
	/// effect unpushed.
	/// </summary>
	public float skill02ChargeMoveSpeed;
	/// <summary>
	/// Velocity assigned outright when the jump-2 attack starts. The default of zero stops the body
	/// in place instead of adding to its motion.
	/// </summary>
	public Vector2 m_DownVelocity = Vector2.zero;
	/// <summary>
	/// When false, the jump-2 attack queues no ground-contact camera shake.
	/// </summary>
	public bool m_isJump2AttackShake = true;
	
	protected override void TakeDamagedSound()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoiceDamage", false, 0);
	}
	
	protected override void DieEventStart()
	{
		base.DieEventStart();
		UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoiceDeath", false, 0);
	}
	
	protected override void PlayDeathSound()
	{
		// Returns early so the clip already started by DieEventStart is not layered a second time.
		if(UnitySingleton<AudioManager>.instance.IsPlaying("JangbiVoiceDeath"))
		{
			return;
		}
		UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoiceDeath", false, 0);
	}
	
	protected override void PlayJump2Action()
	{
		if (GETCurrentState == LANVAREX.CharacterState.STATE_JUMP1ATTACK)
		{
			// Assigning replaces any completion handler on the animator. The base jump then runs
			// only once the current jump-1 attack clip ends.
			GETAnimator.AnimationCompleted = JumpAttack1Complete;
		}
		else
		{
			base.PlayJump2Action();
		}
	}
	
	void JumpAttack1Complete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		base.PlayJump2Action();
	}
	
	protected override void LastAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.LastAttackTrigger(arg1, arg2, arg3);
		AttackShake();
	}
	
	protected override void Jump2AttackOfBehavior()
	{
		base.Jump2AttackOfBehavior();
		// Runs after the base call, so this velocity overrides whatever the base set.
		rigidbody2D.velocity = m_DownVelocity;
		
		if (m_isJump2AttackShake)
		{
			// The target is named by string, so renaming AttackShake also requires changing this
			// literal.
			GroundCheckInvoke("AttackShake");
		}
	}
	
	void AttackShake()
	{
		UnitySingleton<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, false);
	}
	
	protected override void ShowChargeAttack(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.ShowChargeAttack(arg1, arg2, arg3);
		// Matches any clip whose name contains the character 3 anywhere. Every other charge clip
		// gets no shake.
		if (arg2.name.Contains("3"))
		{
			AttackShake();
		}
	}
	
	public override void AttackSound()
	{
		base.AttackSound();
		// Indices 0 to 5 each pick one voice and hit pair. Any other index plays only the base
		// sound.
		switch (currentPlaySoundIndex)
		{
		case 0:
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch01", false, 0);
            break;
		
		case 1:
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch02", false, 0);
            break;
		
		case 2:
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice02", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch03", false, 0);
            break;
		
		case 3:
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch02", false, 0);
            break;
		
		case 4:
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice03", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch03", false, 0);
            break;
		case 5:
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice03", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false, 0);
            break;
		}
	}
	
	protected override void ShowSkillEffectAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.ShowSkillEffectAttackTrigger(arg1, arg2, arg3);	
		for(int i=0; i<m_SkillInfo.Count; i++)
		{
			// SelectSkill is 1-based. For example, SelectSkill 2 selects m_SkillInfo[1]. A value
			// of 0 or one beyond the list count matches no entry.
			if (i+1 == Singleton<PlayerAccountManager>.instance.SelectSkill)
			{
				if(m_SkillInfo[i].isEffectAttack && arg2.frames[arg3].eventInfo.Contains("Fire"))
				{
					EffectDamageBase damage = UnitySingleton<EffectManager>.instance.ShowDamageEffect(m_SkillInfo[i].Name + "_EffectAttack", Position + AddSkillPos);
					if (damage)
					{   
						// The product is truncated toward zero. For example, attack 101 × 1.5
						// gives 151.5, which becomes 151.
						damage.SetDamage((int)(GETStatInfo.GetAttack*m_SkillInfo[i].DamageMultiply), false);		
						damage.rigidbody2D.AddForce(Vector2.right*skill02ChargeMoveSpeed);
					}
				}
				// Stops at the selected entry whether or not this frame spawned an effect.
				break;
			}
		}
	}
}

/*
 * Supplies the Jo-un hero's damage voice, its death voice and a voice-and-sword pair for each
 * combo step.
 */
using UnityEngine;

public class JounBehavior : PCBehavior 
{
	protected override void TakeDamagedSound()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("JounVoiceDamage", false, 0);
	}
	
	protected override void DieEventStart()
	{
		base.DieEventStart();
		UnitySingleton<AudioManager>.instance.PlaySound("JounVoiceDeath", false, 0);
	}
	
	protected override void PlayDeathSound()
	{
		// Skips when the death clip is already playing, such as the one DieEventStart starts, so
		// it never overlaps itself.
		if(UnitySingleton<AudioManager>.instance.IsPlaying("JounVoiceDeath"))
		{
			return;
		}
		UnitySingleton<AudioManager>.instance.PlaySound("JounVoiceDeath", false, 0);
	}
	
	public override void AttackSound()
	{
		base.AttackSound();
		// currentPlaySoundIndex 0 to 5 chooses the sword and voice clips. Any other value plays
		// only the base sound.
		switch (currentPlaySoundIndex)
		{
		case 0:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice01", false, 0);
            break;
		
		case 1:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice01", false, 0);
            break;
		
		case 2:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword02", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice02", false, 0);
            break;
		
		case 3:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword02", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice03", false, 0);
            break;
		
		case 4:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice01", false, 0);
            break;
		case 5:
			UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice04", false, 0);
            break;
		}
	}
}

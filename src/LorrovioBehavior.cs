/*
 * Plays this hero's damage and death voices, using the clips named SoheeVoice, plus a
 * voice-and-hit pair for each combo step.
 */
using UnityEngine;

public class LorrovioBehavior : PCBehavior 
{
	protected override void TakeDamagedSound()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoiceDamage", false, 0);
	}
	
	protected override void DieEventStart()
	{
		base.DieEventStart();
		UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoiceDeath", false, 0);
	}
	
	protected override void PlayDeathSound()
	{
		// Returns early while the death clip is still playing, so DieEventStart's clip is not
		// doubled.
		if(UnitySingleton<AudioManager>.instance.IsPlaying("SoheeVoiceDeath"))
		{
			return;
		}
		UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoiceDeath", false, 0);
	}
	
	public override void AttackSound()
	{
		base.AttackSound();
		// Indices 0 to 5 choose the clips. Any other index leaves only the base sound.
		switch (currentPlaySoundIndex)
		{
		case 0:
			UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch01", false, 0);
            break;
		
		case 1:
			UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch02", false, 0);
            break;
		
		case 2:
			UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice02", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch03", false, 0);
            break;
		
		case 3:
			UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice03", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch02", false, 0);
            break;
		
		case 4:
			UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice01", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Punch03", false, 0);
            break;
		case 5:
			UnitySingleton<AudioManager>.instance.PlaySound("SoheeVoice04", false, 0);
			UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false, 0);
            break;
        }
	}
}

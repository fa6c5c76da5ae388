/*
 * A command that starts a hero's super attack action if the hero is alive and shows the
 * "PC_SuperAttack" effect at the hero's position. It passes SuperAttackTrgger as the action's
 * animation callback, so the voice and sword sounds play from the animation.
 */
using UnityEngine;

public class StartSuperAttackEffectCommand : Command
{
	PCBehavior	mPC;
	
	public StartSuperAttackEffectCommand(PCBehavior pc)
	{
		mPC = pc;
	}
	
	public override bool Excute ()
	{
		// Returns false only when no hero was given.
		if (mPC == null)
		{
			return false;
		}
		
		if (!mPC.DieConfirm())
		{
			mPC.Action(LANVAREX.CharacterAction.ACTION_SUPERATTACK, null, SuperAttackTrgger);
		}
		
		// The effect appears and true is returned even when the hero is dead.
		UnitySingleton<EffectManager>.instance.ShowEffect("PC_SuperAttack", mPC.Position);	
		return true;
	}
	
	protected virtual void SuperAttackTrgger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		// The voice depends on the hero type; other heroes such as Lorrovio get only the sword
		// sound.
		if (mPC is JounBehavior)
		{
			UnitySingleton<AudioManager>.instance.PlaySound("JounVoice03", false, 0);
		}
		else if (mPC is KuwanwooBehavior)
		{
			UnitySingleton<AudioManager>.instance.PlaySound("KuwanwooVoice03", false, 0);
		}
		else if (mPC is JangbiBehavior)
		{
			UnitySingleton<AudioManager>.instance.PlaySound("JangbiVoice03", false, 0);
		}
		// Every hero gets Sword04, after the voice if one matched.
		UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false, 0);
	}
}

/*
 * Darkened overlay used during a super attack: showing tints its sprite black at BaseAlpha, and
 * hiding passes Time to SpriteSubAlpha. On awake it registers a stop command that hides it, which
 * RePlayGame in Skill_Base executes. The command is removed when the overlay is destroyed.
 */
using UnityEngine;
using LANVAREX; 

public class ShowBlackTextureEventEffectCommand : Command
{
    private Skill_ShowBlackTextureEvent mEffect = null;
    public ShowBlackTextureEventEffectCommand(Skill_ShowBlackTextureEvent effect)
    {
        mEffect = effect;
    }

    public override bool Excute()
    {
        if (mEffect == null)
        {
            return false;
        }
        

        mEffect.HideEffect();
        
        return true;
    }
}

public class Skill_ShowBlackTextureEvent : EffectBase 
{
	public	float	Time = 0.0f ;
	public  float   BaseAlpha = 0.7f ;
	
	protected override void AwakeInit()
	{
		base.AwakeInit() ;
		
		Singleton<CommandManager>.instance.Add( Common.PCStopSuperAttackEffectCommandString, new ShowBlackTextureEventEffectCommand( this ))  ;
	}
	
	public override void ShowEffect ()
	{
		base.ShowEffect () ;

		// Stops any coroutine still running on the sprite so it does not alter the new colour.
		Sprite.StopAllCoroutines() ;
		// Multiplying scales alpha too, so a BaseAlpha of 0.7 gives (0, 0, 0, 0.7).
		Sprite.color = Color.black * BaseAlpha;
	}
	
	public override void HideEffect ()
	{
		base.HideEffect () ;
		
		TK2DHelper.SpriteSubAlpha( Sprite, Time ) ;		
	}
	
	void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove( Common.PCStopSuperAttackEffectCommandString ) ;
	}
}

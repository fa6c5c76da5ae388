/*
 * Animation states for the boss's state machine. Each OnEnter runs the base logic and then plays
 * one named tk2d clip on the same object, and every OnLeave only defers to the base.
 * MaengHoekBehavior.InitFsm adds the SuperAxe, Howl, ThrowAxeAttack and IdleLoop states.
 */
using UnityEngine;

/// <summary>
/// Adds nothing to BossDieState; both overrides only call the base.
/// </summary>
public class MaengHoekDieState : BossDieState
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback); 
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}


public class MaengHoekCounterDamagedState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);
		
		TK2DHelper.PlayAnimation(gameObject, "CounterAttack");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class MaengHoekDamagedState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);
		
		TK2DHelper.PlayAnimation(gameObject, "Damaged");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class MaengHoekSummonState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);

		TK2DHelper.PlayAnimation(gameObject, "Summon");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class MaengHoekBeginBallState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);

		TK2DHelper.PlayAnimation(gameObject, "BallBegin");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class MaengHoekEndBallState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);
		
		TK2DHelper.PlayAnimation(gameObject, "BallEnd");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class MaengHoekRightRunState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);
		
		TK2DHelper.PlayAnimation(gameObject, "Run");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class MaengHoekIdleState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);

		TK2DHelper.PlayAnimation(gameObject, "Idle");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}


/// <summary>
/// Added in InitFsm alongside ACTION_MAENGHOEK_IDLELOOP, which CustomActionFromFinalBossPanel
/// requests.
/// </summary>
public class MaengHoekIdleLoopState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);
		
		TK2DHelper.PlayAnimation(gameObject, "IdleLoop");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

/// <summary>
/// Added with ACTION_MAENGHOEK_HOWL; any frame event in the clip being played triggers
/// HowlAnimationTrigger.
/// </summary>
public class MaengHoekHowlState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);
		
		TK2DHelper.PlayAnimation(gameObject, "Howl");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

/// <summary>
/// Added with ACTION_MAENGHOEK_SPECIAL_THROW_AXES. SpecialThrowAxesTrigger reads the frame events
/// of the clip being played: the BeginSound and EndSound texts, and eventInt as a 1-based index.
/// </summary>
public class MaengHoekSpecialThrowFairAxesAttackState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);		
		TK2DHelper.PlayAnimation(gameObject, "SuperAxe");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

/// <summary>
/// Added with ACTION_MAENGHOEK_THROWAXEATTACK; frame events with "AxeR" throw right axes and all
/// others throw left ones.
/// </summary>
public class MaengHoekThrowFairAxesAttackState : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{			
		base.OnEnter(callback);		
		TK2DHelper.PlayAnimation(gameObject, "ThrowAxeAttack");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

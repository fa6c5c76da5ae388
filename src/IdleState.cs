/*
 * Hold and idle states that add nothing to CharacterStateRoot; entering either one only schedules
 * its assigned sound and voice after SoundDealyTime.
 */
using LANVAREX;
using System;
using UnityEngine;

//대기 상태.
public class HoldState : CharacterStateRoot
{
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
	}
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}

//일반 상태.
public class IdleState : CharacterStateRoot
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
    }
    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

/*
 * Five character states (death, damage, final damage, running away and a rarely used inactive
 * state) that forward OnEnter and OnLeave to CharacterStateRoot, so entering any of them only
 * schedules its assigned sound and voice after SoundDealyTime.
 */
using LANVAREX;
using System;
using UnityEngine;

//죽음 상태.
public class DieState : CharacterStateRoot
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
//데미지 상태.
public class DamagedState : CharacterStateRoot
{
    /// <summary>
    /// Clips are null unless RootCharacterState assigned them when this state was set up.
    /// </summary>
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}
//마지막 데미지 상태.
public class LastDamagedState : CharacterStateRoot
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
//도망 상태.
public class RunAwayState : CharacterStateRoot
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
//왠만하면 안 쓰는 상태.
public class ActiveFalseState : CharacterStateRoot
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

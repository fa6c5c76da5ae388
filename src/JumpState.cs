/*
 * Six jump-related states (jump, upper jump, the two matching jump attacks, falling and fall
 * complete), each forwarding OnEnter and OnLeave straight to CharacterStateRoot. They share
 * identical code, so any behavior that differs between them comes from how they are registered and
 * which clips are assigned.
 */
using LANVAREX;
using System;
using UnityEngine;

//점프 상태.
public class Jump1State : CharacterStateRoot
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

//점프 상태(상단).
public class Jump2State : CharacterStateRoot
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

//점프 어택.
public class Jump1AttackState : CharacterStateRoot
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

//점프 어택(상단)
public class Jump2AttackState : CharacterStateRoot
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

//추락 상태.
public class JumpDownState : CharacterStateRoot
{
    /// <summary>
    /// Entering the falling state schedules its clips through the root after SoundDealyTime, the
    /// same as the other states here.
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

//추락 완료 상태.
public class JumpDownCompleteState : CharacterStateRoot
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

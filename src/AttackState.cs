/*
 * Three attack states (plain, lower and upper) that add no behavior of their own: OnEnter and
 * OnLeave only forward to CharacterStateRoot, so entering any of them schedules the state's
 * assigned sound and voice after SoundDealyTime.
 */
using LANVAREX;
using System;
using UnityEngine;

//일반 공격 상태.
public class Attack1State : CharacterStateRoot {
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}

//일반 공격 상태(하단).
public class Attack2State : CharacterStateRoot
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

//일반 공격 상태(상단).
public class Attack3State : CharacterStateRoot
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

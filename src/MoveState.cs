/*
 * Movement state whose OnEnter and OnLeave only forward to CharacterStateRoot.
 */
using LANVAREX;
using System;
using UnityEngine;


//이동 상태.
public class MoveState : CharacterStateRoot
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

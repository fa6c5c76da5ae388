/*
 * Supplies the three extra boss states as components. Each plays one named sprite clip on entry
 * and otherwise defers to the base class, while the boss behavior's callbacks handle frame events
 * and clip completion.
 */
using UnityEngine;
using LANVAREX;

/****************************************************************
 * Stand_Summon Mini.Mandoo.
 * @real type source 만두왕 Mini Mandoo 소환.
 * **************************************************************/
public class ManduKingSummonBeginAttackState : CharacterStateRoot
{
    /// <summary>
    /// The base entry runs with the callback before the clip starts, so its work happens first.
    /// </summary>
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "SummonBegin");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class ManduKingSummonEndAttackState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "SummonEnd");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class ManduKingEarthQuakeAttackState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "Earthquake");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

/// <summary>
/// Entering this state plays the boss's "DashAttackEnd" animation after base handling; leaving only
/// defers to the base.
/// </summary>
public class BossDashAttackEndState : CharacterStateRoot
{
    public BossDashAttackEndState(){}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashAttackEnd");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

}

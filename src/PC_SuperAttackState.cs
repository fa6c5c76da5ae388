/// <summary>
/// Entering runs the damaged state's base logic, then plays the player's SuperAttack animation.
/// </summary>
public class PC_SuperAttackState : DamagedState {

  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "SuperAttack");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

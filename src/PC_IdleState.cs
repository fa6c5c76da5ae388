/// <summary>
/// Entering the idle state runs the base idle logic, then plays the player's Idle animation.
/// </summary>
public class PC_IdleState : IdleState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Idle");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

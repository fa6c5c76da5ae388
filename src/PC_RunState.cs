/// <summary>
/// Entering the move state runs the base move logic, then plays the player's Run animation.
/// </summary>
public class PC_RunState : MoveState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);

    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Run");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

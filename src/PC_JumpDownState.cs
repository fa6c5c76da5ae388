/// <summary>
/// Entering the falling state runs the base falling logic, then plays the player's JumpDown
/// animation.
/// </summary>
public class PC_JumpDownState : JumpDownState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "JumpDown");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

/// <summary>
/// Entering the second jump state runs the base jump logic, then plays the player's Jump2
/// animation.
/// </summary>
public class PC_Jump2State : Jump2State {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Jump2");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

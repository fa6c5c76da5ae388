/// <summary>
/// Entering the second ground attack runs the base entry logic, then plays the player's Attack2
/// animation.
/// </summary>
public class PC_Attack2State : Attack2State {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Attack2");
  }  

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

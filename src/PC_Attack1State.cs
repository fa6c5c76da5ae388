/// <summary>
/// Entering the first ground attack runs the base entry logic, then plays the player's Attack1
/// animation.
/// </summary>
public class PC_Attack1State : Attack1State {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);    
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Attack1");
  }
 
  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

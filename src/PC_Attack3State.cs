/// <summary>
/// Entering the third ground attack runs the base entry logic, then plays the player's Attack3
/// animation.
/// </summary>
public class PC_Attack3State : Attack3State {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Attack3");
  }
 
  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

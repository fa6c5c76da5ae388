/// <summary>
/// Entering the second jump attack runs the base entry logic, then plays the player's Jump2Attack
/// animation.
/// </summary>
public class PC_Jump2AttackState : Jump2AttackState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Jump2Attack");
  }
 
  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

/// <summary>
/// Entering the first jump attack runs the base entry logic, then plays the player's Jump1Attack
/// animation.
/// </summary>
public class PC_Jump1AttackState : Jump1AttackState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Jump1Attack");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

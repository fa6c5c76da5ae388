/// <summary>
/// Entering the death state runs the base death logic, then plays the player's Die animation.
/// </summary>
public class PC_DieState : DieState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Die");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

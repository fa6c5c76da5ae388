/// <summary>
/// Entering the damaged state runs the base damaged logic, then plays the player's Damaged
/// animation.
/// </summary>
public class PC_DamagedState : DamagedState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Damaged");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

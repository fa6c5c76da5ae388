/// <summary>
/// Entering this damaged state runs the base damaged logic, then plays the player's DamagedB
/// animation instead of Damaged.
/// </summary>
public class PC_DamagedNotShadowState : DamagedState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "DamagedB");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

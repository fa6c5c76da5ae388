/// <summary>
/// Entering the hold state runs the base logic, then plays the player's Hold animation.
/// </summary>
public class PC_HoldState : HoldState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Hold");
  }
   
  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

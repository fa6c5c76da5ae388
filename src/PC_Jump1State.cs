/// <summary>
/// Entering the first jump state runs the base jump logic, then plays the player's Jump1 animation.
/// </summary>
public class PC_Jump1State : Jump1State {

  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "Jump1");
  }
  
  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

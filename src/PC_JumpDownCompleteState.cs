/// <summary>
/// Entering the landing state runs the base landing logic, then plays the player's JumpComplete
/// animation.
/// </summary>
public class PC_JumpDownCompleteState : JumpDownCompleteState {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
     
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "JumpComplete");
  }
  
  public override void OnLeave(System.Action callback){
    base.OnLeave(callback);
  }
}

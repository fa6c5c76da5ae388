/// <summary>
/// Entering the mounted jump stops both looping hoof sounds, then plays the horse's Jump clip and
/// the player's HorseJump clip. Leaving only runs the base state's exit logic.
/// </summary>
public class PC_HorseJump : CharacterStateRoot {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
    //점프소리와 말발굽소리가 겹치는 오류를 FIX
    UnitySingleton<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
    UnitySingleton<AudioManager>.instance.StopSound("HorseHoofSound");
    TK2DHelper.PlayAnimation(UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETHorse, "Jump");
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "HorseJump");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

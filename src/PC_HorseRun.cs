/// <summary>
/// Entering the mounted run starts the looping hoof sound only if the player is alive and neither
/// hoof sound is already playing, so entering again does not stack loops. It then plays the horse's
/// Run clip and the player's HorseRun clip.
/// </summary>
public class PC_HorseRun : CharacterStateRoot {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);
    if(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() &&
      !UnitySingleton<AudioManager>.instance.IsPlaying("HorseHoofSound") &&
      !UnitySingleton<AudioManager>.instance.IsPlaying("HorseHoofNoWindSound")) {
      UnitySingleton<AudioManager>.instance.PlaySound("HorseHoofSound", true);
    }

    TK2DHelper.PlayAnimation(UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETHorse, "Run");
    TK2DHelper.PlayOnlyPCAnimation(gameObject, "HorseRun");
  }

  public override void OnLeave(System.Action callback) {
    base.OnLeave(callback);
  }
}

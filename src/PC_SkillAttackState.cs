/// <summary>
/// Entering plays the clip named "Skill0" plus SelectSkill, so SelectSkill 2 plays Skill02.
/// </summary>
public class PC_SkillAttackState : CharacterStateRoot {
  public override void OnEnter(System.Action callback) {
    base.OnEnter(callback);    
    TK2DHelper.PlayOnlyPCAnimation(gameObject, string.Format("Skill0{0}", Singleton<PlayerAccountManager>.instance.SelectSkill));
  }  
}

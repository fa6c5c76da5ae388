/// <summary>
/// Command that shows the given Skill_Base effect when executed, returning false and doing nothing
/// when it holds no effect.
/// </summary>
public class Skill_Effectcommand : Command
{
    private Skill_Base baseEffect = null;
    public Skill_Effectcommand(Skill_Base effect)
    {
        baseEffect = effect;
    }

    public override bool Excute()
    {
        if (baseEffect == null)
        {
            return false;
        }
        baseEffect.ShowEffect();
        return true;

    }
}

/*
 * Sets one of two sprites according to MathHelper.GetProbability(0, 1), leaving it unchanged on
 * any other result, then runs the Skill_Mandoo show.
 */
using UnityEngine;

using LANVAREX;

public class Skill_JipiYopi : Skill_Mandoo
{
    public override void ShowEffect()
    {
        int random = MathHelper.GetProbability(0, 1);
        switch (random)
        {
            case 0:
                gameObject.GetComponent<tk2dSprite>().SetSprite("yuppy");
                break;
            case 1:
                gameObject.GetComponent<tk2dSprite>().SetSprite("jippy");
                break;
        }
        base.ShowEffect();
    }
}

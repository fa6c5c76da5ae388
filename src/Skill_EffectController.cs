/*
 * Shows a shared hit effect at a position, choosing the cut or punch effect from the requested
 * selection. Each case first asks EffectManager for the named effect. Only if that gives no object
 * does it load the prefab from the public effect path instead.
 */
using UnityEngine;
using LANVAREX;

public class Skill_EffectController : MonoBehaviour {

    public void ShowEffect(Skill_MonsterWeapon.EffectSelect selectEffect, Vector3 showPos)
    {
        switch(selectEffect)
        {
            case Skill_MonsterWeapon.EffectSelect.CUT_EFFECT:
                {
                    GameObject obj = EffectManager.instance.ShowEffect ("Public_Cut", showPos);
                    // The cut fallback is parented under this object, while the punch fallbacks go
                    // under EffectManager's object.
                    if(obj == null)
                        ResourceManager.instance.LoadPrefap (LANVAREX.TK2DResourcesPath.PublicEffectPath + "Public_Cut", gameObject, showPos);
                }
                break;
            case Skill_MonsterWeapon.EffectSelect.PUNCH_EFFECT:
                {
                    GameObject obj = EffectManager.instance.ShowEffect ("Public_Punch", showPos);
                    if(obj == null)
                        ResourceManager.instance.LoadPrefap (LANVAREX.TK2DResourcesPath.PublicEffectPath + "Public_Punch", EffectManager.instance.gameObject, showPos);
                }
                break;
            // NONE and any unlisted selection both use the punch effect.
            case Skill_MonsterWeapon.EffectSelect.NONE:
            default:
                {
                    GameObject obj = EffectManager.instance.ShowEffect ("Public_Punch", showPos);
                    if(obj == null)
                        ResourceManager.instance.LoadPrefap (LANVAREX.TK2DResourcesPath.PublicEffectPath + "Public_Punch", EffectManager.instance.gameObject, showPos);
                }
                break;
        }
    }
}

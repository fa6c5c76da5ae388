/*
 * Plays the super-attack cut-in. Init picks the cut-in sprite, freezes monster and item animations
 * and, outside Infinity mode, barricade animations. It then sets the super-attack flag, notifies
 * the boss, and stretches the panel open and shut horizontally. When the shrink finishes,
 * TweenEndComplete runs the super-attack command and ends the panel.
 * NotUseSuperAttacAnimationEndSuccess instead restarts those animations and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class UICutInPanel : UIPanelBase
{

    UISprite cutInSprite;
	// Use this for initialization
	public override void Init () 
    {
        base.Init();

        cutInSprite = GetComponent<UISprite>();
        if(cutInSprite)
        {
            cutInSprite.color = Color.white;
        }

        // Three equipped skill card IDs select their own cut-in sprites; any other card uses the
        // selected character's sprite name with a _cutin suffix.
        if (UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().id == 6000059)
        {
            cutInSprite.spriteName = "mandu_cutin";
        }
        else if(UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().id == 6000060)
        {
            cutInSprite.spriteName = "pumpkin_cutin";
        }
        else if (UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard().id == 6000061)
        {
            cutInSprite.spriteName = "spaceCreate_cutin";
        }
        else
        {
            cutInSprite.spriteName = string.Format("{0}_cutin", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName);
        }
        UnitySingleton<MonsterMananger>.instance.AllAnimationStop();
        if(UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
        {
            UnitySingleton<BarricadeManager>.instance.AllAnimationStop();
        }
        UnitySingleton<ItemManager>.instance.AllAnimationStop();

        UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState = true;

        if (UnitySingleton<InGamePlayManager>.instance.GETBoss)
        {
            // The boss is notified by method name through UtilManager.CallFunctionFromTarget.
            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETBoss, "ReceiveSuperAttackBegin");
        }

        // Width starts at zero with full height, so the panel is hidden until the stretch begins.
        transform.localScale = Vector3.right * 0.0f + Vector3.up * 1.0f;

        //エフェクト読みに行かせるのが先
        Singleton<CommandManager>.instance.Excute(Common.PCStartSuperAttackEffectCommandString);

        // Opening holds 0.3 seconds at full width before the closing stretch; closing waits zero
        // seconds.
        StartTweenScale(true, transform, 0.01f, 1.0f,0.3f, TweenBeginComplete);
	}

    void TweenBeginComplete()
    {
        StartTweenScale(false, transform, 1.0f, 0.01f,0.0f, TweenEndComplete);
    }

    void TweenEndComplete()
    {
        Singleton<CommandManager>.instance.Excute(Common.PCSuperAttackCommandString);

        base.AnimationEndSuccess();
    }

    public void StartTweenScale(bool forward, Transform target, float beginScale, float endScale, float waitTime, System.Action response = null)
    {
        StartCoroutine(TweenScaleEvent(forward, target, beginScale, endScale, waitTime,response));
    }
    
    /// <summary>
    /// Only the x scale is animated, and y stays 1. Opening from 0.01 at 0.055 per frame takes
    /// about 18 frames to reach 1.0. Closing from 1.0 at 0.075 per frame takes 14 frames and ends
    /// at -0.05, with the sprite's alpha set to the current scale so it fades as it narrows.
    /// </summary>
    IEnumerator TweenScaleEvent(bool forward, Transform target, float beginScale, float endScale,float waitTime, System.Action response = null)
    {
        if (target == null)
        {
            yield break;
        }

        float scale = beginScale;
        target.transform.localScale = Vector3.right * scale + Vector3.up * 1.0f;

        if (forward)
        {
            while (target.transform.localScale.x < endScale)
            {
                scale += 0.055f;
                target.transform.localScale = Vector3.right * scale + Vector3.up * 1.0f;

                yield return null;
            }
        }
        else
        {
            while (target.transform.localScale.x > endScale)
            {
                scale -= 0.075f;
                target.transform.localScale = Vector3.right * scale + Vector3.up * 1.0f;

                if (cutInSprite)
                {
                    cutInSprite.color = new Color(1f, 1f, 1f, scale);
                }

                yield return null;
            }
        }

        yield return new WaitForSeconds(waitTime);

        if(response != null)
        {
            response();
            response = null;
        }
    }

	
    /// <summary>
    /// Undoes the freezes and the flag set in Init, with the same Infinity-mode check on
    /// barricades, then ends the panel without running the super-attack command.
    /// </summary>
    public void NotUseSuperAttacAnimationEndSuccess()
    {
        UnitySingleton<MonsterMananger>.instance.AllAnimationStart();
        if(UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
        {
            UnitySingleton<BarricadeManager>.instance.AllAnimationStart();
        }
        UnitySingleton<ItemManager>.instance.AllAnimationStart();
        UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState = false;
        base.AnimationEndSuccess();
    }
}

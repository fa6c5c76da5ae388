/*
 * Turns the Yupo boss's dash attack into a grab. When the weapon's trigger succeeds, the player is
 * pinned at holdingPosition, locked and made kinematic while the boss plays its dash-attack-end
 * clip. Frame events on that clip, handled in HoldingTrigger, deal repeated and final damage with
 * sounds and flashes. HoldingComplete then releases the player and reports back to the parent
 * YupoBehavior. isSuccessTriggerIn and the InGamePlayManager dash-attack flag mark the grab as
 * running between those callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class YupoWeaponBehavior : BossWeaponBehavior {

    #region Variant

    bool isSuccessTriggerIn;
    YupoBehavior mParentBehavior;
    /// <summary>
    /// Found lazily on the direct parent object, so this weapon must be a child of the
    /// YupoBehavior.
    /// </summary>
    YupoBehavior GETParentBehavior 
    {
        get 
        {
            if(mParentBehavior == null)
            {
                mParentBehavior = transform.parent.gameObject.GetComponent<YupoBehavior>();
            }
            return mParentBehavior;
        }
    }

    public List<string> dashAttackSoundClips = new List<string>();

    #endregion

    #region Override Function

    protected override void Init()
    {
        base.Init();
        // The three default clips are used only when the inspector list is empty; a null list is
        // left as is.
        if(dashAttackSoundClips != null && dashAttackSoundClips.Count == 0)
        {
            dashAttackSoundClips.Add("Sword01");
            dashAttackSoundClips.Add("Sword02");
            dashAttackSoundClips.Add("Sword03");
        }
        // Attack damage slot 2 is dealt on each repeated grab hit and slot 3 on the final hit.
        holdingDotDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(2);
        holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(3);
    }

    protected override void SuccessTriggerCollision()
    {
        // A failed shadow check, or a player protected by a super attack, ends the dash without a
        // grab.
        if(!SuperAttackShadowConfirm() || GETPCBehavior.isInvincibilityBySuperAttack)
        {
            GETParentBehavior.DashAttackSuccessReceive();
            return;
        }
        if(!GETParentBehavior.GETIsCounterAttackSuccess && !isSuccessTriggerIn)
        {
            if(GETParentBehavior.GETIsCounterAttackSuccess)
            {
                return;
            }
            // Set first so that further trigger contacts during the grab are ignored until
            // HoldingComplete or the second action in HoldingTrigger clears it.
            isSuccessTriggerIn = true;
            UnitySingleton<InGamePlayManager>.instance.GETIsYupoDashAttackState = true;
            GETPCBehavior.GETIsDamagedSwitch = false;
            GETPCBehavior.SetIsActionSwitch = false;
            GETPCBehavior.rigidbody2D.isKinematic = true;
            GETPCBehavior.transform.position = holdingPosition;
            GETPCBehavior.Action(LANVAREX.CharacterAction.ACTION_DAMAGED_B, null, null);
            UtilManager.CallFunctionFromTarget(GETPCBehavior.gameObject, "ResetAttack");
            GETParentBehavior.Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_END, HoldingComplete, HoldingTrigger);
            // Draws the boss one order above the player's weapon sprite so the grab renders over
            // the player.
            GETParentBehavior.GETSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
            GETPCBehavior.isInvincibilityBySuperAttack = false;   
        }
    }
    #endregion

    void HoldingTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // WhliePCAlive receives two actions. The first handles the current frame event; the second
        // clears the grab flags and releases the player through PCHoldEnd.
        WhliePCAlive
        (
            ()=>
            {
                // Player damage, action and invincibility flags are reapplied on every event,
                // keeping the player locked for the whole clip.
                GETPCBehavior.GETIsDamagedSwitch = false;
                GETPCBehavior.SetIsActionSwitch = false;
                GETPCBehavior.isInvincibilityBySuperAttack = false;
                switch(arg2.frames[arg3].eventInt)
                {
                    // Event 0 is a repeated hit: an impact sound plus a randomly picked sword
                    // clip, a single white flash, and holdingDotDamage.
                    case 0:
                        UnitySingleton<AudioManager>.instance.PlaySound("Boom01");
                        int soundIndex = MathHelper.GetProbability(0, dashAttackSoundClips.Count - 1);
                        UnitySingleton<AudioManager>.instance.PlaySound(dashAttackSoundClips[soundIndex]);
                        GETParentBehavior.GETWhiteTexture.SortingOrder = 100;
                        UnitySingleton<TK2DHelper>.instance.SetChangeColor(GETParentBehavior.GETWhiteTexture, Color.white, Color.clear, 0.1f, 1);
                        GETPCBehavior.TakeDamagedRwap(holdingDotDamage);
                        break;
                    case 1:
                        UnitySingleton<AudioManager>.instance.PlaySound("YuPoVoice02");
                        break;
                    // Event 2 is the finisher: it clears the dash-attack flag, shakes the camera,
                    // flashes twice and deals holdDamage.
                    case 2:
                        UnitySingleton<InGamePlayManager>.instance.GETIsYupoDashAttackState = false;
                        UnitySingleton<AudioManager>.instance.PlaySound("Boom01");
                        GETParentBehavior.PlayBossCameraShake(LANVAREX.CameraShakeType.Roll);
                        UnitySingleton<TK2DHelper>.instance.SetChangeColor(GETParentBehavior.GETWhiteTexture, Color.white, Color.clear, 0.075f, 2);
                        GETPCBehavior.DamageTextureShowConfirm(true);
                        GETPCBehavior.TakeDamagedRwap(holdDamage);
                        break;
                }
            },
            ()=>
            {
                UnitySingleton<InGamePlayManager>.instance.GETIsYupoDashAttackState = false;
                GETParentBehavior.GETIsCounterAttackSuccess = false;
                isSuccessTriggerIn = false;
                PCHoldEnd();
            }
        );
    }

    void HoldingComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        UnitySingleton<InGamePlayManager>.instance.GETIsYupoDashAttackState = false;
        isSuccessTriggerIn = false;
        // Physics is restored even if the player died, but control is handed back only to a living
        // player.
        GETPCBehavior.rigidbody2D.isKinematic = false;
        if(!GETPCBehavior.DieConfirm())
        {
            GETPCBehavior.GETIsDamagedSwitch = false;
            GETPCBehavior.SetIsActionSwitch = true;
        }
        GETParentBehavior.DashAttackSuccessReceive();
    }
}

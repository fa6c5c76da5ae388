/*
 * Handles the boss's dash hitbox, which lives on a child object of the boss. On a trigger hit it
 * grabs the player once per dash by setting the parent's dash flag, holds the player and plays the
 * dash-attack action. That action's frame callback deals hold damage and keeps the hold while the
 * player lives, and its completion callback releases the hold.
 */
using UnityEngine;
using LANVAREX;

public class JangGakWeaponBehavior : BossWeaponBehavior
{
    #region private value

    private JangGakBehavior mParentBehavior;

    #endregion

    #region Custom Property
    
    /// <summary>
    /// Looked up once from the parent transform and cached; the weapon must be a direct child of
    /// the boss object.
    /// </summary>
    private JangGakBehavior GETParentBehavior
    {
        get
        {
            if(mParentBehavior == null)
            {
                mParentBehavior = transform.parent.gameObject.GetComponent<JangGakBehavior>();
            }

            return mParentBehavior;
        }
    }

    #endregion

    #region override base Function
    
    protected override void SuccessTriggerCollision()
    {
        // Skips the grab if the dash already succeeded or a counter succeeded, so one dash grabs
        // only once.
        if(SuperAttackShadowConfirm() && !GETParentBehavior.GETIsDashAttackSuccess && !GETParentBehavior.GETIsCounterAttackSuccess)
        {
            InGamePlayManager.instance.GetPlayer.GETIsDamagedSwitch = true;

            UtilManager.CallFunctionFromTarget(InGamePlayManager.instance.GetPlayer.gameObject, "ResetAttack");
            
            // Set before starting the action so later collisions in the same dash fail the check
            // above.
            GETParentBehavior.GETIsDashAttackSuccess = true;

            // The first hold deals no damage; damage is applied on the dash animation's trigger
            // frames.
            holdDamage = 0;

            TK2DHelper.instance.AttackLayerSort(gameObject, TK2DHelper.SortType.PC_DAMAGED);

            PCHoldBegin(true);
            
            GETParentBehavior.Action(CharacterAction.ACTION_BOSS_DASHATTACK_ING,
                                     DashAttackComplete,
                                     DashAttackTrigger);
        }
    }

    protected override void Init()
    {
        base.Init();

        holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(2);
    }
    #endregion

    #region Custom Function

    void DashAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // On each trigger frame a living player is hit again with fresh hold damage; otherwise the
        // hold is released and the damaged switch cleared.
        WhliePCAlive
        (
            () =>
            {
                AudioManager.instance.PlaySound("JangGackKissTime");
                UtilManager.CallFunctionFromTarget(InGamePlayManager.instance.GetPlayer.gameObject, "TakeDamagedSound");
                
                holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(2);
                
                PCHoldBegin(true);
            },
            () =>
            {
                PCHoldEnd();

                InGamePlayManager.instance.GetPlayer.GETIsDamagedSwitch = false;
            }
        );
    }

    void DashAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Releases the hold when the dash ends; the damaged switch is cleared only on the first
        // branch.
        WhliePCAlive
            (
                () =>
                {
                    PCHoldEnd();

                    InGamePlayManager.instance.GetPlayer.GETIsDamagedSwitch = false;
                },
                PCHoldEnd
            );
    }

    #endregion
}

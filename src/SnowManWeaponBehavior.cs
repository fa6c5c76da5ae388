/*
 * Weapon collider of the snowman boss that grabs the player. Init reads the hold damage and the
 * per-tick hold damage from the parent boss's stat table. SuccessTriggerCollision starts a grab at
 * most once per hold: it shows the parent's push button at the camera position, begins the player
 * hold, and switches the boss to its dash-attack-ing action with HoldingTrigger as the animation
 * event callback. Each event frame of that clip then deals holdingDotDamage until the hold ends.
 */
using UnityEngine;
using LANVAREX;

public class SnowManWeaponBehavior : BossWeaponBehavior
{
    //************************************************************************************************************************
    // 캐릭터 참조
    //************************************************************************************************************************

    // 보스 참조
    SnowManBehavior mParentBehavior;
    /// <summary>
    /// Finds the SnowManBehavior on the parent transform on first use and caches it, so this object
    /// must be a child of the snowman.
    /// </summary>
    SnowManBehavior GETParentBehavior
    {
        get
        {
            if (mParentBehavior == null)
                mParentBehavior = transform.parent.gameObject.GetComponent<SnowManBehavior>();
            return mParentBehavior;
        }
    }

    //************************************************************************************************************************
    // 이벤트
    //************************************************************************************************************************

    // 초기화
    protected override void Init()
    {
        base.Init();

        // 데미지값 세팅
        holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(0);
        // holdingDotDamage is the amount that HoldingTrigger applies on every event frame of the
        // holding clip.
        holdingDotDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(3);
    }

    //************************************************************************************************************************
    // 콜리젼 이벤트
    //************************************************************************************************************************

    // 잡기 성공 트리거
    protected override void SuccessTriggerCollision()
    {
        if (SuperAttackShadowConfirm() && GETParentBehavior.GETIsHoldSuccess == false && InGamePlayManager.instance.GetPlayer.DieConfirm() == false)
        {
            GETParentBehavior.GETPushButton.transform.position = InGamePlayManager.instance.GETCamera.transform.position;
            GETParentBehavior.GETPushButton.SetActive(true);

            TK2DHelper.instance.AttackLayerSort(gameObject, TK2DHelper.SortType.PC_DAMAGED);

            PCHoldBegin(false);

            GETParentBehavior.Action(CharacterAction.ACTION_BOSS_DASHATTACK_ING, null, HoldingTrigger);
            GETParentBehavior.GETHoldingStartTime = Time.time;
            // This flag is set last, so the guard above rejects further trigger hits while this
            // hold is active.
            GETParentBehavior.GETIsHoldSuccess = true;
        }
    }

    // 잡기중 트리거
    void HoldingTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Passes two callbacks to WhliePCAlive: one applies holdingDotDamage and plays the hit
        // sounds, and the other releases the hold through PCHoldEnd.
        WhliePCAlive(() => 
        {
            // 눈사람 잡기 상태 도트 데미지
            InGamePlayManager.instance.GetPlayerInfo.Damage(holdingDotDamage);
            UtilManager.CallFunctionFromTarget(InGamePlayManager.instance.GetPlayer.gameObject, "TakeDamagedSound");
            AudioManager.instance.PlaySound("Cut04", false, 0f);

        }, () => 
        {
            PCHoldEnd();
        });
    }

    //************************************************************************************************************************
}

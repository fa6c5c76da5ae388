/*
 * Attached to each energy ball. The first time the ball touches a collider on the player body
 * layer, it shows an explosion at its position and deactivates itself. The explosion effect hides
 * itself when its clip completes.
 */
using UnityEngine;

public class YupoEnergyBallBehavior : MonoBehaviour
{
    //************************************************************************************************************************
    // 유포 에너지 볼 이벤트
    //************************************************************************************************************************

    bool isPCCollision;

    // 초기화
    void Awake()
    {
        isPCCollision = false;
    }

    // 트리거 엔터
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer && isPCCollision == false)
        {
            // Set before deactivating, so a second trigger in the same step cannot explode the
            // ball twice.
            isPCCollision = true;      

            // 폭팔 파티클
            UnitySingleton<EffectManager>.instance.ShowEffect("YuPo_Explosion", transform.position, null, ExplosionCompleteAction);
            gameObject.SetActive(false);
        }
    }

    void ExplosionCompleteAction(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        arg1.gameObject.SetActive(false);
    }
}

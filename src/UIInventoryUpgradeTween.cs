using UnityEngine;
using LANVAREX;

/// <summary>
/// 
/// UI 인벤토리 강화 여신 이펙트 Tween
/// 
/// </summary>

public class UIInventoryUpgradeTween : MonoBehaviour
{

    /// <summary>
    /// Sits on a result label and receives the UpgradeComplete* messages sent by
    /// UIInventoryUpgradePanel's tweens.
    /// </summary>
    public UISprite whiteShine;
    private TweenAlpha tweenAlpha;
    public GameObject successStarParticle;

    private GameObject beginParticle;
    private GameObject endParticle;
    private Transform successBegin;
    private Transform successEnd;

    private void OnEnable()
    {
        whiteShine.gameObject.SetActive(true);
        tweenAlpha = whiteShine.GetComponent<TweenAlpha>();
        // Which label this component sits on is found from its child: "ResultValue_1_Shine" for
        // the begin label, "ResultValue_2_Shine" for the end label. Only the matching particle is
        // created.
        successBegin = transform.FindChild("ResultValue_1_Shine");
        if (successBegin)
        {
            //별파티클 강화 효과 활성화
            beginParticle = UnitySingleton<ResourceManager>.instance.LoadPrefap(
                successStarParticle, gameObject);
            // Sorting layer "4" with orders 1 and 4 keeps the star particles drawn in front of the
            // NGUI panel.
            beginParticle.renderer.sortingLayerName = "4";
            beginParticle.renderer.sortingOrder = 1;
            for (int i = 0; i < beginParticle.transform.childCount; i++)
            {
                beginParticle.transform.GetChild(i).renderer.sortingLayerName = "4";
                beginParticle.transform.GetChild(i).renderer.sortingOrder = 4;
            }
            beginParticle.SetActive(false);
            // Only the begin label plays the white flash when it is enabled.
            NGUIHelper.SetTweenAlpha(tweenAlpha, 1, 0, 0.6f);
        }
        else
        {
            successEnd = transform.FindChild("ResultValue_2_Shine");
            if (successEnd)
            {
                //별파티클 강화 효과 활성화
                endParticle = UnitySingleton<ResourceManager>.instance.LoadPrefap(
                                successStarParticle, gameObject);
                endParticle.transform.localPosition = Vector3.zero;
                endParticle.renderer.sortingLayerName = "4";
                endParticle.renderer.sortingOrder = 1;
                for (int i = 0; i < endParticle.transform.childCount; i++)
                {
                    endParticle.transform.GetChild(i).renderer.sortingLayerName = "4";
                    endParticle.transform.GetChild(i).renderer.sortingOrder = 4;
                }
                endParticle.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        if (beginParticle != null) { Destroy(beginParticle); }
        if (endParticle != null) { Destroy(endParticle); }
        whiteShine.gameObject.SetActive(false);
    }

    /// <summary>
    /// 강화 성공 최초 이벤트 
    /// </summary>
    private void UpgradeCompleteSuccessBegin()
    {
        // A label's success callback uses only the particle created for that label. Calling it on
        // the other label would pass null.
        UpgradeSuccessEvent(beginParticle);
    }

    /// <summary>
    /// 강화 성공 이펙트 맨 끝 이벤트 
    /// </summary>
    private void UpgradeCompleteSuccessEnd()
    {
        UpgradeSuccessEvent(endParticle);
    }

    /// <summary>
    /// 강화 성공 이펙트 이벤트
    /// </summary>
    private void UpgradeSuccessEvent(GameObject targetParticleActive)
    {
        //화이트 글림 효과
        NGUIHelper.SetTweenAlpha(tweenAlpha, 1, 0, 0.6f);

        //별파티클 강화 효과 활성화
        targetParticleActive.transform.localPosition = Vector3.zero;
        targetParticleActive.SetActive(true);

        //쉐이크 이벤트 활성화
        ShakeEvent();  
    }

    /// <summary>
    /// 강화 실패 최초 이벤트
    /// </summary>
    private void UpgradeCompleteFailBegin()
    {
        UpgradeFailEvent();
    }

    /// <summary>
    /// 강화 실패 이펙트 맨 끝 이벤트 
    /// </summary>
    private void UpgradeCompleteFailEnd()
    {
        UpgradeFailEvent();
    }

    /// <summary>
    /// 강화 실폐 이펙트 이벤트
    /// </summary>
    private void UpgradeFailEvent()
    {
        // Stops the scale tween so its finish callback does not fire again.
        GetComponent<TweenScale>().enabled = false;

        //쉐이크 이벤트 활성화
        ShakeEvent();
    }

    /// <summary>
    /// 쉐이크 이벤트 
    /// </summary>
    private void ShakeEvent()
    {
        //쉐이크 이벤트 활성화
        if (successBegin)
        {
            Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, successBegin, null, false);
        }
        else
        {
            Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, successEnd, null, false);
        }
    }
}

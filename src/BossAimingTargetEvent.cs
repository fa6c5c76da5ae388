/*
 * Plays a short boss "aiming" cutscene before the boss fight starts. InitEvent loads the prefab
 * and caches its three sprites with the base and light hidden and the background transparent, so
 * it must run before EventStart. EventStart looks on the boss's attach points for one whose name
 * contains "Aiming"; if none is found it ends at once, otherwise Update runs a flag-driven
 * sequence. The background fades in to 0.5 alpha, the light pulses over the base for
 * aimMaxPlayTime seconds, then the background fades out. StartBossGame then tells the boss
 * "BossAimEventEnd" and destroys the prefab and this component.
 */
using UnityEngine;

public class BossAimingTargetEvent : MonoBehaviour
{
    const float CONST_COLOR = 1.0f;
    GameObject rootGo = null;
    tk2dSprite weaknessAimingBg;
    tk2dSprite weaknessAimingBase;
    tk2dSprite weaknessAimingLight;
    /// <summary>
    /// Background alpha shared by the fade-in and fade-out steps. Each step moves it by 0.025 per
    /// frame, so from 0.01 it reaches 0.5 after about 20 frames.
    /// </summary>
    float bgAlpha = 0.01f;
    float aimMaxPlayTime = 0f;
    float aimPlaySetTime = 0f;

    float lightAlpha = 0f;
    bool isBackGroundAddAlphaEvent = false;
    bool isBackGroundSubAlphaEvent = false;
    bool isWeakNessAimingEvent = false;
    bool isLightAlphaAdd = true;
    bool isLightAlphaSub = false;
    bool isAimingConfirm = false;

    public void InitEvent()
    {
        isAimingConfirm = false;
        // The aiming phase lasts 1.5 seconds, counted from aimPlaySetTime, which is set when the
        // background fade-in finishes.
        aimMaxPlayTime = 1.5f;

        GameObject baseTarget = null;
        GameObject lightTarget = null;
        GameObject bgTarget = null;
        
        rootGo = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + "StageAll_BossTargetEvent");

        
        baseTarget = rootGo.transform.FindChild("weaknessAimingBase").gameObject;
        lightTarget = rootGo.transform.FindChild("weaknessAimingLight").gameObject;
        bgTarget = rootGo.transform.FindChild("weaknessAimingBg").gameObject;

        weaknessAimingBase = baseTarget.GetComponent<tk2dSprite>();
        weaknessAimingLight = lightTarget.GetComponent<tk2dSprite>();
        weaknessAimingBg = bgTarget.GetComponent<tk2dSprite>();

        weaknessAimingBase.gameObject.SetActive(false);

        weaknessAimingBg.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, 0f);

        weaknessAimingLight.gameObject.SetActive(false);

        weaknessAimingLight.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, 0f);

        Resources.UnloadUnusedAssets();

    }

    public void EventStart()
    {
        if (UnitySingleton<InGamePlayManager>.instance.GETBoss != null)
        {
            tk2dSpriteAttachPoint attackPoint = UnitySingleton<InGamePlayManager>.instance.GETBoss.GetComponent<tk2dSpriteAttachPoint>();

            if(attackPoint)
            {
                // The loop does not break, so if several attach points match "Aiming", the last
                // one decides where the markers go.
                for (int i = 0; i < attackPoint.attachPoints.Count; i++)
                {
                    if (attackPoint.attachPoints[i].name.Contains("Aiming"))
                    {
                        isAimingConfirm = true;

                        // The base and the light share the attach point's world position, so the
                        // pulsing light sits exactly over the base.
                        weaknessAimingBase.transform.position = weaknessAimingLight.transform.position = attackPoint.attachPoints[i].position;
                    }
                }
            }
        }

        if(isAimingConfirm)
        {
            // The flag is cleared at once so a later EventStart must find the attach point again.
            isAimingConfirm = false;
            isBackGroundAddAlphaEvent = true;
        }
        else
        {
            // With no boss, no tk2dSpriteAttachPoint, or no matching point, the cutscene is
            // skipped and the boss is notified right away.
            StartBossGame();
        }
        
    }

    void StartBossGame()
    {
        UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GETBoss, "BossAimEventEnd");
        GameObject.Destroy(rootGo);
        // Destroy(this) removes only this component; the prefab instance is removed separately
        // through rootGo.
        GameObject.Destroy(this);
    }

    void Update()
    {
        // The fade-out is checked first in Update, so when the aiming phase hands over later in a
        // frame, the fade-out begins on the next frame.
        if(isBackGroundSubAlphaEvent == true)
        {
            bgAlpha -= 0.025f;
            weaknessAimingBg.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, bgAlpha);

            if(weaknessAimingBg.color.a <= 0f)
            {
                isBackGroundSubAlphaEvent = false;
                StartBossGame();
            }
        }

        if(isBackGroundAddAlphaEvent == true)
        {
            bgAlpha += 0.025f;
            weaknessAimingBg.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, bgAlpha);

            // Once the background reaches half alpha, the base and light appear and the aiming
            // timer starts.
            if(weaknessAimingBg.color.a >= 0.5f)
            {
                isBackGroundAddAlphaEvent = false;
                weaknessAimingBase.gameObject.SetActive(true);
                weaknessAimingLight.gameObject.SetActive(true); 
                aimPlaySetTime = Time.time;
                isWeakNessAimingEvent = true;
            }
        }

        if(isWeakNessAimingEvent == true)
        {
            // The timeout takes priority over the pulse: both light flags are cleared and the
            // sprites hidden, wherever the pulse was.
            if(Time.time - aimPlaySetTime >= aimMaxPlayTime)
            {
                isLightAlphaAdd = false;
                isLightAlphaSub = false;
                isWeakNessAimingEvent = false;
                weaknessAimingBase.gameObject.SetActive(false);
                weaknessAimingLight.gameObject.SetActive(false);
                isBackGroundSubAlphaEvent = true;
            }
            else
            {
                // The light rises in 0.1 steps, so it takes about 10 frames from 0 to 1. The fall
                // block below runs in the same frame the peak is reached, so that frame shows
                // about 0.9.
                if(isLightAlphaAdd == true)
                {
                    lightAlpha += 0.1f;
                    weaknessAimingLight.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, lightAlpha);

                    if (weaknessAimingLight.color.a >= CONST_COLOR)
                    {
                        isLightAlphaSub = true;
                        isLightAlphaAdd = false;
                    }
                }

                if(isLightAlphaSub == true)
                {
                    lightAlpha -= 0.1f;
                    weaknessAimingLight.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, lightAlpha);

                    // On reaching 0 the light switches back to rising; the rise block ran earlier
                    // in this frame, so rising resumes next frame.
                    if(weaknessAimingLight.color.a <= 0f)
                    {
                        isLightAlphaSub = false;
                        isLightAlphaAdd = true;
                    }
                }
            }
        }
    }
}

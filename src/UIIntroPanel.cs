/*
 * Runs the startup sequence: loads tables, writes first-run defaults, optionally verifies the user
 * with the server, then plays a chain of logo fades. At the end it recreates the UIManager and
 * UIStateManager objects. The fades are coroutines started by name, each starting the next:
 * GalrelorFadeOut, EvlenoFadeIn, EvlenoFadeOut, then IntroFadeOut. IntroFadeOut is launched
 * partway through EvlenoFadeOut, so the two fades overlap. When the stored session-error or
 * device-change flag is set, the chain starts only after UserCheckCallBack accepts the server
 * reply.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LANVAREX;

public class UIIntroPanel : UIPanelBase
{
    public UISprite whiteTextures;
    public UISprite companyTexture;

    /// <summary>
    /// Index 1 is the sprite swapped in after the first logo has faded out.
    /// </summary>
    private string[] logoName = { "tblogo", "boteci" };
    private float alphaSpeedFaceIn = 0.03f;
    /// <summary>
    /// Per-frame alpha steps: index 0 for the first logo, index 1 for the second logo and the white
    /// overlay. At 0.03 per frame, a fully opaque sprite needs about 34 frames to reach zero.
    /// </summary>
    private float[] alphaSpeedFaceOut = { 0.03f, 0.025f };
    
    private bool isDeviceChange;
    
	private void Start()
    {
        UnitySingleton<DataManager>.instance.TableLoadFromIntro();

        // Sound defaults are written once behind their own flag, separately from the tutorial
        // block below.
        if (CustomPlayerPrefs.GetIntData (DataKey.AllGameInfoOnlyOnceInit) == 0)
        {
            CustomPlayerPrefs.SetIntData(DataKey.AllGameInfoOnlyOnceInit, 1);
            CustomPlayerPrefs.SetFloatData(DataKey.BGM, 0.8f);
            CustomPlayerPrefs.SetFloatData(DataKey.SFXVOICE, 1f);
        }

        // SOUND 수치 관련 기본값 설정
        
        if (!CustomPlayerPrefs.GetBoolData (TutorialKey.tutorialOnlyOnceInit))
        {
            // Runs once per install. It stores starting goods as strings, enables the weapon
            // tutorial, and disables the armor and skill-card tutorials.
            CustomPlayerPrefs.SetBool (TutorialKey.tutorialOnlyOnceInit, true);          
            
            //  보유 자원 기본값 설정
            CustomPlayerPrefs.SetStringData (DataKey.goodsPanelMoney, "0");
            CustomPlayerPrefs.SetStringData (DataKey.goodsPanelJewel, "0");
            CustomPlayerPrefs.SetStringData (DataKey.goodsPanelMandu, "6");
            CustomPlayerPrefs.SetStringData (DataKey.goodsPanelManduTime, "0:00");
            CustomPlayerPrefs.SetStringData (DataKey.goodsPanelUpstone, "0");
            
            CustomPlayerPrefs.SetStringData (TutorialKey.tutorialMandu, "6");
            CustomPlayerPrefs.SetStringData (TutorialKey.tutorialMoney, "0");
            CustomPlayerPrefs.SetStringData (TutorialKey.tutorialJewel, "0");
            CustomPlayerPrefs.SetStringData (TutorialKey.tutorialUpstone, "0");
            
            // 튜토리얼 플로우 기초 설정
            CustomPlayerPrefs.SetBool (TutorialKey.tutorialWeapon, true);
            CustomPlayerPrefs.SetBool (TutorialKey.tutorialArmor, false);
            CustomPlayerPrefs.SetBool (TutorialKey.tutorialSkillCard, false);
        }

        // Read here because UserCheckCallBack clears the stored flag before it needs to know
        // whether a device change happened.
        isDeviceChange = CustomPlayerPrefs.GetBoolData (DataKey.deviceChangeSuccess);

        if (CustomPlayerPrefs.GetBoolData (DataKey.invalidSessionError) || isDeviceChange)
        {
            Singleton<NetworkTableController>.instance.UserChk(CustomPlayerPrefs.GetStringData(NetworkDataKey.devices_id), CustomPlayerPrefs.GetStringData(DataKey.facebookOauth), UserCheckCallBack);
        }
        else
        {
            StartCoroutine("GalrelorFadeOut");
        }
    }

    /// <summary>
    /// Both flags are cleared first, whatever the reply. With RET_OK, Contains is a substring test,
    /// so data containing "0" takes the reset branch even if it also contains "1". Data with
    /// neither digit starts nothing. Any other code shows a two-button popup whose OK retries
    /// UserChk and whose cancel quits the app.
    /// </summary>
    void UserCheckCallBack(string ret_cdoe, string data)
    {
        CustomPlayerPrefs.SetBool(DataKey.invalidSessionError, false);
        CustomPlayerPrefs.SetBool (DataKey.deviceChangeSuccess, false);
        if (ret_cdoe.Contains("RET_OK"))
        {
            if (data.Contains("0"))
            {
                // 데이터 초기화
                CustomPlayerPrefs.AllRegistDestroy();

                Caching.CleanCache();

                // PlayerPrefs설정
                CustomPlayerPrefs.SetFloatData(DataKey.BGM, 0.8f);
                CustomPlayerPrefs.SetFloatData(DataKey.SFXVOICE, 1f);

                if (isDeviceChange)
                {
                    // After a device change, the fades start only once the user dismisses this
                    // popup through NextFlowAction.
                    UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, NextFlowAction, null, 16, 17);
                }
                else
                {
                    StartCoroutine("GalrelorFadeOut");
                }
            }
            else if (data.Contains("1"))
            {
                StartCoroutine("GalrelorFadeOut");
            }
        }
        else
        {
            UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, NetworkErrorOk, NetworkErrorCancel, 10, 18);
        }
    }

    /// <summary>
    /// Retries with the same stored device id and oauth values, routing the reply back to
    /// UserCheckCallBack.
    /// </summary>
    void NetworkErrorOk(GameObject go)
    {
        Singleton<NetworkTableController>.instance.UserChk(CustomPlayerPrefs.GetStringData(NetworkDataKey.devices_id), CustomPlayerPrefs.GetStringData(DataKey.facebookOauth), UserCheckCallBack);
    }

    void NetworkErrorCancel(GameObject go)
    {
        Application.Quit();
    }

    void NextFlowAction(GameObject go)
    {
        StartCoroutine("GalrelorFadeOut");
    }
    
    /// <summary>
    /// StartCoroutine calls these methods by name string, so renaming any of them breaks the chain.
    /// </summary>
    IEnumerator GalrelorFadeOut()
    {
        // Holds the first logo on screen for 2 seconds before fading it.
        yield return new WaitForSeconds(2f);

        while(this.companyTexture.alpha > 0f)
        {
            yield return null;
            this.companyTexture.alpha -= this.alphaSpeedFaceOut[0];
        }
        
        // Swaps to the second logo once the first is transparent. MakePixelPerfect resizes the
        // widget to the new sprite.
        this.companyTexture.spriteName = this.logoName[1];
        this.companyTexture.MakePixelPerfect();
        StartCoroutine("EvlenoFadeIn");
    }
    
    IEnumerator EvlenoFadeIn()
    {
        while(this.companyTexture.alpha <= 1f)
        {
            yield return null;
            this.companyTexture.alpha += this.alphaSpeedFaceIn;
        }
        StartCoroutine("EvlenoFadeOut");
    }
    
    IEnumerator EvlenoFadeOut()
    {
        yield return new WaitForSeconds(0.5f);
        bool isOnlyOnceStartCoroutine = false;
        while(this.companyTexture.alpha > 0f)
        {
            yield return null;
            // Starts IntroFadeOut once, at alpha 0.2 or below, so the white overlay begins fading
            // while the second logo finishes. The flag blocks repeat starts on later frames.
            if(this.companyTexture.alpha <= 0.2f && !isOnlyOnceStartCoroutine)
            {
                isOnlyOnceStartCoroutine = true;
                StartCoroutine("IntroFadeOut");
            }
            this.companyTexture.alpha -= this.alphaSpeedFaceOut[1];
        }
        yield break;
    }

    IEnumerator IntroFadeOut()
    {
        while(this.whiteTextures.alpha > 0f)
        {
            yield return null;
            this.whiteTextures.alpha -= this.alphaSpeedFaceOut[1];
        }
        
        // Existing UIManager and UIStateManager objects are replaced with fresh ones. Unity's
        // Destroy takes effect at the end of the frame, so old and new objects briefly share the
        // same name.
        GameObject uiManager = GameObject.Find("UIManager");
        if(uiManager != null)
        {
            Destroy(uiManager);
        }
        GameObject goUIManager = new GameObject("UIManager");
        goUIManager.AddComponent<UIManager>();

        GameObject findStateManager = GameObject.Find("UIStateManager");
        if(findStateManager != null)
        {
            Destroy(findStateManager);
        }
        GameObject goStateManager = new GameObject("UIStateManager");
        goStateManager.AddComponent<UIStateManager>();
        AnimationEndSuccess();
    }
}

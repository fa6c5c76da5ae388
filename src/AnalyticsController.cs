/*
 * Sets up and reports to the Adjust attribution SDK from a Unity singleton that survives scene
 * loads. AnalyticsInit builds the SDK configuration and starts the session, and the other public
 * methods send one tracked event each. Every event call follows the same path: take the platform
 * name, append a suffix such as "_Patch" or "_Stage3-5", and resolve that description to an SDK
 * token through DataManager.AnalyticsFindToken. The runTimePlatform field is the only state the
 * methods share, and it holds Android both at construction and after each CheckPlatform call.
 */
using UnityEngine;

public class AnalyticsController : UnitySingleton<AnalyticsController> 
{
    RuntimePlatform runTimePlatform = RuntimePlatform.Android;

    public AnalyticsController() 
    {
    }

    protected override void AwakeInit() 
    {
        // The flag is set ahead of base.AwakeInit so that the base call already sees it as true.
        isUseDontDestroyOption = true;

        base.AwakeInit();
    }

    protected override void Init () 
    {
        base.Init();
    }

    void CheckPlatform()
    {
        // Every path gives Android, so token descriptions always start with the Android platform
        // name, whatever platform is actually running.
        runTimePlatform = RuntimePlatform.Android;
    }

    // 아답트 Init
    public void AnalyticsInit()
    {
        CheckPlatform();

        // 토큰가져오기.
        string analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Dau";

        // This starting value is always overwritten by the if/else just below.
        com.adjust.sdk.AdjustEnvironment adjustEnv = com.adjust.sdk.AdjustEnvironment.Production;
        // Sandbox is used when the network address equals one fixed server address, or when
        // running in the Windows or macOS editor. Every other case reports to Production.
        if (LANVAREX.NetworkUrl.IpAddress == "http://203.0.113.10/" ||
            ((UnityEngine.Application.platform == RuntimePlatform.WindowsEditor) ||
                (UnityEngine.Application.platform == RuntimePlatform.OSXEditor)))
            adjustEnv = com.adjust.sdk.AdjustEnvironment.Sandbox;
        else adjustEnv = com.adjust.sdk.AdjustEnvironment.Production;
        // The app token comes from the same DataManager lookup that the event methods use, under
        // the "_Dau" description.
        com.adjust.sdk.AdjustConfig adjustConfig = new com.adjust.sdk.AdjustConfig(
            UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc),
            adjustEnv);
        adjustConfig.setStartAutomatically(true);
        adjustConfig.setLogLevel(com.adjust.sdk.AdjustLogLevel.Info);
        // Registers the method below, so attribution updates from the SDK are routed back into
        // this class.
        adjustConfig.setAttributionChangedDelegate(AttributionChangedDelegate, "Adjust");
        com.adjust.sdk.Adjust.start(adjustConfig);
    }

    /// <summary>
    /// Logs a header line, then logs each attribution field that is not null and skips the null
    /// ones, so the set of log lines varies from one update to the next.
    /// </summary>
    public void AttributionChangedDelegate(com.adjust.sdk.AdjustAttribution attribution)
    {
        Debug.Log("Attribution changed");

        if (attribution.trackerName != null)
        {
            Debug.Log("trackerName " + attribution.trackerName);
        }

        if (attribution.trackerToken != null)
        {
            Debug.Log("trackerToken " + attribution.trackerToken);
        }

        if (attribution.network != null)
        {
            Debug.Log("network " + attribution.network);
        }

        if (attribution.campaign != null)
        {
            Debug.Log("campaign " + attribution.campaign);
        }

        if (attribution.adgroup != null)
        {
            Debug.Log("adgroup " + attribution.adgroup);
        }

        if (attribution.creative != null)
        {
            Debug.Log("creative " + attribution.creative);
        }
    }

    // 패치 완료
    public void CallPatchComplete()
    {
        CheckPlatform();

        // Token 검색.
        string analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Patch";

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
            UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    // 튜토리얼 완료
    public void CallTutorialComplete()
    {
        CheckPlatform();

        // Token 검색.
        string analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Tutorial";

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
            UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    // 보석 과금 호출
    public void CallJewel(LANVAREX.JewelNumber jewelNumber)
    {
        // Calls CheckPlatform first, which sets the platform before it is used in the description
        // string.
        CheckPlatform();

        string analyticsTokenDesc = string.Empty;
        int revenueValue = 0;
        // Each pack gets its own token description and a fixed revenue amount. A jewelNumber that
        // matches no case leaves the description empty and the revenue at 0, and both are still
        // sent.
        switch (jewelNumber)
        {
            case LANVAREX.JewelNumber.JEWEL_1:
                analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Jewel1";
                revenueValue = 120;
                break;
            case LANVAREX.JewelNumber.JEWEL_6:
                // The discount flag only changes which token is looked up, for example
                // "_JewelDiscount6" instead of "_Jewel6". The 600 revenue is the same either way.
                // JEWEL_1 has no discount variant.
                if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_JewelDiscount6";
                else
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Jewel6";
                revenueValue = 600;
                break;
            case LANVAREX.JewelNumber.JEWEL_12:
                if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_JewelDiscount12";
                else
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Jewel12";
                revenueValue = 1080;
                break;
            case LANVAREX.JewelNumber.JEWEL_30:
                if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_JewelDiscount30";
                else
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Jewel30";
                revenueValue = 2400;
                break;
            case LANVAREX.JewelNumber.JEWEL_60:
                if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_JewelDiscount60";
                else
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Jewel60";
                revenueValue = 4600;
                break;
            case LANVAREX.JewelNumber.JEWEL_85:
                if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_JewelDiscount85";
                else
                    analyticsTokenDesc = UtilManager.EnumToString(runTimePlatform) + "_Jewel85";
                revenueValue = 6000;
                break;
        }

        // API
        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
            UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
        // The revenue is sent as the whole number from the switch, tagged with the JPY currency
        // code.
        adjustEvent.setRevenue(revenueValue, "JPY");
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    //스테이지 이벤트
    public void CallStage(int chapter, int stage)
    {
        CheckPlatform();

        // Token 검색.
        string analyticsTokenDesc = string.Format("{0}_{1}{2}-{3}",
            UtilManager.EnumToString(runTimePlatform),
            "Stage", chapter,
                stage);

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
            UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    // 정글 이벤트
    public void CallInfinity(int difficulty)
    {
        // Only 0 (Normal) and 1 (Hard) send an event. Any other difficulty returns without
        // tracking anything. This method does not call CheckPlatform and relies on the field's
        // current value.
        if(difficulty == 0)
        {
            // Token 검색.
            string analyticsTokenDesc = string.Format("{0}_InfinityNormal",
            UtilManager.EnumToString(runTimePlatform));

            com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
                UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
        }
        else if(difficulty == 1)
        {
            // Token 검색.
            string analyticsTokenDesc = string.Format("{0}_InfinityHard",
                UtilManager.EnumToString(runTimePlatform));

            com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
                UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
        }
    }

    /// <summary>
    /// Chapter 2, stage 4 formats to "&lt;platform&gt;_Guerrilla2_4". Like CallInfinity, this
    /// method does not call CheckPlatform.
    /// </summary>
    public void CallGuerrilla(int guerrillaChapter, int guerrillaStage)
    {
        // Token 검색.
        string analyticsTokenDesc = string.Format("{0}_Guerrilla{1}_{2}",
            UtilManager.EnumToString(runTimePlatform), guerrillaChapter, guerrillaStage);

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
                UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// Chapter 1, stage 2 formats to "&lt;platform&gt;_BOSS1_2", with "BOSS" in capitals, unlike
    /// the other suffixes.
    /// </summary>
    public void CallBossDungeon(int bossChapter, int bossStage)
    {
        // Token 검색.
        string analyticsTokenDesc = string.Format("{0}_BOSS{1}_{2}",
                UtilManager.EnumToString(runTimePlatform), bossChapter, bossStage);

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(
                UnitySingleton<DataManager>.instance.AnalyticsFindToken(analyticsTokenDesc));
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// Only forwards to the base teardown.
    /// </summary>
    protected override void OnDestroy() 
    {
        base.OnDestroy();
    }
}

/*
 * A shared helper singleton that runs scene loads with a post-load callback and tears down scene
 * objects apart from a set kept by name. It also ramps the background flow-speed multiplier
 * between stopped and moving, and applies 2D knockback velocities. Static helpers cover strings,
 * enums, chapters, server time and SendMessage calls. LoadLevel stores the level name and
 * callback, and Update polls each frame until loading has finished, when LoadComplete runs the
 * callback once and clears both. The two flow methods share one coroutine guarded by
 * isIEnumerator, so only one ramp runs at a time. The daily check keeps the last seen server date
 * in CustomPlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class UtilManager : UnitySingleton<UtilManager>
{
    #region Initialize    
    
    /// <summary>
    /// Name of the level whose load is pending; set by LoadLevel and cleared by LoadComplete, and
    /// Update uses it to tell whether a load is waiting.
    /// </summary>
    private string LoadLevelName = string.Empty;
    /// <summary>
    /// Callback for the pending load; a second LoadLevel before completion replaces it, so only the
    /// latest callback runs.
    /// </summary>
    private Action LoadEndFunc = null;

    protected override void AwakeInit()
    {
        base.AwakeInit();        
    }

    private void Update()
    {
        // Does nothing while a level is still loading; once loading is over and a load is pending,
        // the callback runs on that frame.
        if(Application.isLoadingLevel) {}
        else if(LoadLevelName != string.Empty) LoadComplete();
    }
    #endregion

    #region Level Loader
    public void LoadLevel(string LevelName, Action LoadEnd = null)
    {
        // Frees UI draw calls and unused assets first, then clears everything outside the kept
        // objects before the new level is requested.
        UIDrawCall.ReleaseAll();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        GameReset();
        

        Application.LoadLevel(LevelName);
        // Recorded after the load is requested, so Update starts polling only from this point.
        LoadLevelName = LevelName;
        LoadEndFunc = LoadEnd;
    }

    private void LoadComplete()
    {
        // The callback is optional; clearing both fields afterwards makes it run only once per
        // load.
        if(LoadEndFunc != null)
            LoadEndFunc();

        LoadLevelName = string.Empty;
        LoadEndFunc = null;
    }

    public static void ObjectCloneDestroy(GameObject go)
    {
        if(go == null) return;
        // Strips the suffix Unity adds to instantiated copies, in both casings; for example,
        // "Enemy(Clone)" becomes "Enemy". The object itself is not destroyed.
        go.name = go.name.Replace("(Clone)", string.Empty);
        go.name = go.name.Replace("(clone)", string.Empty);
    }
    #endregion

    public void GameReset() // 관리용 오브젝트들을 제외한 모든 오브젝트들을 날린다.
    {
        // FindObjectsOfType returns only active objects, so inactive objects are left alone.
        GameObject[] FindAllObject = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        for(int i = 0; i < FindAllObject.Length; i++)
        {
            if(FindAllObject[i].GetType() == typeof(AudioClip)) continue;
            if (FindAllObject[i].GetType() == typeof(GoogleIAB) ||
                FindAllObject[i].GetType() == typeof(GoogleIABManager) ||
                FindAllObject[i].GetType() == typeof(GoogleIABEventListener) ||
                FindAllObject[i].GetType() == typeof(InAppBillingManager)) continue; // 구글 관련 리루프 담당은 잠시중단.
            // An object survives only when its own name exactly matches one listed here,
            // case-sensitive. A child of a kept object is therefore still destroyed unless its own
            // name is listed too, and destroying a parent also takes its children.
            if(FindAllObject[i].name != "UIStateManager" &&
                FindAllObject[i].name != "UIManager" &&
                FindAllObject[i].name != "UtilManager" &&
                FindAllObject[i].name != "QuestManager" &&
                FindAllObject[i].name != "UIRoot" &&
                FindAllObject[i].name != "UICamera" &&
                FindAllObject[i].name != "PlayerAccountManager" &&
                FindAllObject[i].name != "DataManager" &&
                FindAllObject[i].name != "UITutorialStateManager" &&
                FindAllObject[i].name != "NetworkManager" &&
                FindAllObject[i].name != "NetworkTableData" &&
                FindAllObject[i].name != "NetworkTableHelper" &&
                FindAllObject[i].name != "AssetBundleController" &&
                FindAllObject[i].name != "DataManager" &&
                FindAllObject[i].name != "StageSelectController" &&
                FindAllObject[i].name != "AnalyticsController" &&
                FindAllObject[i].name != "PushNotificateIOS" &&
                FindAllObject[i].name != "PushNotificateAndroid" &&
                FindAllObject[i].name != "prime[31]" &&
                FindAllObject[i].name != "AbstractManager" &&
                FindAllObject[i].name != "GoogleIABManager" &&
                FindAllObject[i].name != "InAppBillingIOSManager" &&
                FindAllObject[i].name != "InAppBillingManager" &&
                FindAllObject[i].name != "GoogleIABEventListener" &&
                FindAllObject[i].name != "GoogleIAB" &&
                FindAllObject[i].name != "StoreKitEventListener" &&
                FindAllObject[i].name != "StoreKitManager")
            {
                Destroy(FindAllObject[i]);
            }
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// True while a FlowSpeedControl ramp runs; a ramp started meanwhile exits at once, so a stop
    /// call during a start ramp is dropped unless isMust is set.
    /// </summary>
    bool isIEnumerator;
    public void GameBackGroundFlowStop(bool fastStop = false, float StopSpeed = 1f, bool isMust = false)
    { // 배경이 천천히 멈춘다.
        // isMust stops every coroutine on this component, including a running ramp, and clears the
        // guard so the stop ramp below begins from the current multiplier.
        if (isMust)
        {
            StopAllCoroutines();
            isIEnumerator = false;
        }
        StartCoroutine(FlowSpeedControl(false, fastStop, StopSpeed));
    }

    public void GameBackGroundFlowStart(bool fastStart = false, float StartSpeed = 1f)
    { // 멈춰있던 배경이 다시 흐른다.
        // The game-run flag is set at once, before the ramp, whereas the stop path clears it only
        // after the multiplier reaches zero.
        UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = true;
        StartCoroutine(FlowSpeedControl(true, fastStart, StartSpeed));
    }

    /// <summary>
    /// Ramps flowSpeedMultiple toward 1 when isMove, or toward 0, using real time so Time.timeScale
    /// has no effect; each frame adds or removes the elapsed seconds divided by Speed. Example:
    /// with Speed 2 and frames 0.5 s apart, it changes by 0.25 per frame, so a full ramp takes
    /// about 2 s. Speed 0 gives an infinite step and ends after one frame.
    /// </summary>
    IEnumerator FlowSpeedControl(bool isMove, bool isFast, float Speed)
    {
        if(isIEnumerator) yield break;
        // && binds tighter than ||, so the ramp is skipped when starting while already at 1 or
        // stopping while already at 0, and in that case the game-run flag is not touched here.
        if(isMove && LANVAREX.FlowSpeed.flowSpeedMultiple == 1 || !isMove && LANVAREX.FlowSpeed.flowSpeedMultiple == 0) yield break;

        isIEnumerator = true;
        if(!isFast)
        {
            float preTime = Time.realtimeSinceStartup;
            float afterTIme = 0;
            while(true)
            {
                yield return null;
                afterTIme = Time.realtimeSinceStartup;
                float interval = (afterTIme - preTime) / Speed;
                LANVAREX.FlowSpeed.flowSpeedMultiple += (isMove ? interval : -interval);
                // The multiplier can overshoot past 0 or 1 on the last frame; the assignment after
                // the loop snaps it.
                if(LANVAREX.FlowSpeed.flowSpeedMultiple >= 1f || LANVAREX.FlowSpeed.flowSpeedMultiple <= 0f) break;
                preTime = afterTIme;
            }
        }
        // This is also the whole effect of isFast, which skips the loop and jumps straight to the
        // target.
        LANVAREX.FlowSpeed.flowSpeedMultiple = (isMove ? 1 : 0);

        if (!isMove)
        {
            UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = false;
        }

        // The guard is released only here, so a ramp halted midway by StopAllCoroutines leaves it
        // set until a stop call with isMust resets it.
        isIEnumerator = false;
        yield break;
    }

    /// <summary>
    /// Replaces the object's 2D velocity with a push in the given direction, with X values driving
    /// the horizontal part and Y the vertical. Example: KnockBack_LeftDiagonal with X 3 and Y 5
    /// gives (-3, 5). A missing Rigidbody2D is added with rotation locked, and a direction not
    /// handled below leaves the velocity at zero.
    /// </summary>
    public static void TakeKnockBack(GameObject go, LANVAREX.KnockBackDir knockBackType, float knockBackValueX = 0f, float knockBackValueY = 0f)
    {
        if(go)
        {
            if(go.rigidbody2D == null) go.AddComponent<Rigidbody2D>().fixedAngle = true;
            // Zeroed first so the push replaces any existing motion instead of adding to it.
            go.rigidbody2D.velocity = Vector2.zero;

            switch(knockBackType)
            {
                case LANVAREX.KnockBackDir.KnockBack_Left : go.rigidbody2D.velocity = (Vector2)(Vector3.left * knockBackValueX);
                    break;
                case LANVAREX.KnockBackDir.KnockBack_Right : go.rigidbody2D.velocity = (Vector2)(Vector3.right * knockBackValueX);
                    break;
                case LANVAREX.KnockBackDir.KnockBack_Up : go.rigidbody2D.velocity = (Vector2)(Vector3.up * knockBackValueY);
                    break;
                case LANVAREX.KnockBackDir.KnockBack_RightDiagonal : go.rigidbody2D.velocity = (Vector2)(Vector3.right * knockBackValueX + Vector3.up * knockBackValueY);
                    break;
                case LANVAREX.KnockBackDir.KnockBack_LeftDiagonal : go.rigidbody2D.velocity = (Vector2)(Vector3.left * knockBackValueX + Vector3.up * knockBackValueY);
                    break;
                case LANVAREX.KnockBackDir.KnockBack_RightDown : go.rigidbody2D.velocity = (Vector2)(Vector3.right * knockBackValueX + Vector3.down * knockBackValueY);
                    break;
            }
        }
    }

    #region Util Function!!!

    /// <summary>
    /// Removes every space by rejoining the text around its first space until none is left; for
    /// example, "a b c" becomes "ab c" and then "abc". Only the space character counts, not tabs,
    /// and a null argument throws.
    /// </summary>
    public static string SubGap(string _str)
    {
        int start = 0;
        int end = 0;
        string result = _str;

        while(result.IndexOf(" ") >= 0)
        {
            end = result.IndexOf(" ");
            string _value = result.Substring(0, end);
            start = end +1;
            _value += result.Substring(start);
            result = _value;
        }

        return result;
    }

    /// <summary>
    /// Parses comma-separated text into ints appended to the caller's list; for example, "1, 2,,3"
    /// adds 1, 2 and 3. Empty entries are skipped, and a non-numeric entry makes Convert.ToInt32
    /// throw FormatException.
    /// </summary>
    public static void GetSplitToInt(string text, List<int> list)
    {
        if(list == null) list = new List<int>();

        string[] arySplit = text.Split(',');

        int count = arySplit.Length;
        for (int i = 0; i < count; i++) {
            string str = arySplit[i];    
            if (!StringNullCheck(str)) {
                list.Add(Convert.ToInt32(str.Trim()));
            }
        }
    }

    /// <summary>
    /// Appends trimmed entries whose untrimmed length is over two characters, so leading spaces
    /// count toward the length; for example, "ab, cde" skips "ab" and adds "cde" because " cde" is
    /// four characters long.
    /// </summary>
    public static void GetSplitToString(string text, List<string> list)
    {
        if(list == null) list = new List<string>();

        string[] arySplit = text.Split(',');

        int count = arySplit.Length;
        for (int i = 0; i < count; i++) 
        {
            string str = arySplit[i];    
            if (!StringNullCheck(str) && str.Length > 2) 
            {
                list.Add(str.Trim());
            }
        }
    }
    
    /// <summary>
    /// Each trimmed entry must name a member of T exactly as declared, or Enum.Parse throws; T must
    /// be an enum type.
    /// </summary>
    public static void GetSplitToEnum<T>(string text, List<T> list)  
    {
        if (list == null) list = new List<T>();

        string[] arySplit = text.Split(',');

        int count = arySplit.Length;
        for (int i = 0; i < count; i++) 
        {
            string str = arySplit[i];    

            if (!StringNullCheck(str)) 
            {
                list.Add(StringToEnum<T>(str.Trim()));
            }
        }
    }

    public static String[] EnumToStringArray<T>()
    { return Enum.GetNames(typeof(T)); }

    /// <summary>
    /// Enum.GetName returns null when the value matches no declared member.
    /// </summary>
    public static String EnumToString(object value)
    { return Enum.GetName(value.GetType(), value); }

    /// <summary>
    /// ChangeType to the value's own type keeps it boxed as the enum, so the (int) unboxing
    /// succeeds only for enums whose underlying type is int; other types throw
    /// InvalidCastException.
    /// </summary>
    public static int EnumToInt(object value)
    { 
        object temp = Convert.ChangeType(value, value.GetType());
        return (int)temp;
    }
    public static String EnumToString<T>(object value)
    { return Enum.GetName(typeof(T), value); }

    public static T StringToEnum<T>(string value)
    { return (T)Enum.Parse(typeof(T), value); }    

    /// <summary>
    /// Returns true when the string is null or empty; a string of spaces counts as present.
    /// </summary>
    public static bool StringNullCheck(string targetString)
    { // str검사해주는거 (True면 null나옴.)
        if (string.IsNullOrEmpty(targetString)) return true;
        return false;
    }

    /// <summary>
    /// Returns true as soon as any argument is null or empty, and false for no arguments; a call
    /// with a single string binds to the overload above instead.
    /// </summary>
    public static bool StringNullCheck(params string[] targetStrings)
    {
        for(int i=0; i<targetStrings.Length;i++)
        {
            if(string.IsNullOrEmpty(targetStrings[i])) return true;
        }
        return false;
    }

    /// <summary>
    /// Folds the current DataManager chapter into the range below MaxChapterHalf, the same way as
    /// the overload below.
    /// </summary>
    public static int ChapterConverter()
    {
        int result = 0;

        if (UnitySingleton<DataManager>.instance.Chapter < LANVAREX.Common.MaxChapterHalf)
        {
            result = UnitySingleton<DataManager>.instance.Chapter;
        }
        else
        {
            result = UnitySingleton<DataManager>.instance.Chapter;
            while(result >= LANVAREX.Common.MaxChapterHalf)
            {
                result -= (LANVAREX.Common.MaxChapterHalf - 1);
            }
        }
        return result;
    }

    /// <summary>
    /// With MaxChapterHalf as H, chapters below H are returned unchanged, and larger ones have H-1
    /// subtracted until they fall below H. So H maps to 1, 2H-2 maps to H-1, and 2H-1 maps back to
    /// 1.
    /// </summary>
    public static int ChapterConverter(int chapter)
    {
        int result = 0;

        if (chapter < LANVAREX.Common.MaxChapterHalf)
        {
            result = chapter;
        }
        else
        {
            result = chapter;
            while (result >= LANVAREX.Common.MaxChapterHalf)
            {
                result -= (LANVAREX.Common.MaxChapterHalf - 1);
            }
        }
        return result;
    }


    public static DateTime ConvertFromUnixTimestamp(double timestamp)
    {
        // The fixed epoch built here carries a 9-hour time of day, so results read nine hours
        // later than the UTC time for the same timestamp, with Unspecified kind.
        DateTime origin = new DateTime(1970, 1, 1, 9, 0, 0, 0);
        return origin.AddSeconds(timestamp);
    }

    public static DateTime ReturnServerDateTime()
    {
        // db_time is read from the goods data on each call and parsed with double.Parse, which
        // throws on non-numeric text and follows the current culture.
        return ConvertFromUnixTimestamp(double.Parse(UnitySingleton<NetworkTableHelper>.instance.GetGoods().db_time));
    }

    public static double ReturnServerTimeStamp()
    {
        return double.Parse(UnitySingleton<NetworkTableHelper>.instance.GetGoods().db_time);
    }

    // 저장된 날짜와 서버 날짜가 같은 날인지 확인한다
    public static bool IsDayBeforeAndTodaySameConfirm()
    {
        // Returns true only when a date was stored earlier and equals today's server date;
        // otherwise it stores today's date and returns false. So the first call of each new day
        // gives false, and later calls that day give true.
        bool ret = false;
        DateTime nowTime = ReturnServerDateTime();
        int nowYear = nowTime.Year;
        int nowMonth = nowTime.Month;
        int nowDay = nowTime.Day;

        // The flag marks that a date has ever been saved; until it exists, the date is stored and
        // false is returned.
        if (CustomPlayerPrefs.GetBoolData(LANVAREX.TodayQuestKey.todayQuestOnlyOnceInit))
        {
            int tempYear = CustomPlayerPrefs.GetIntData(LANVAREX.TodayQuestKey.dayBeforeYear);
            int tempMonth = CustomPlayerPrefs.GetIntData(LANVAREX.TodayQuestKey.dayBeforeMonth);
            int tempDay = CustomPlayerPrefs.GetIntData(LANVAREX.TodayQuestKey.dayBeforeDay);

            if (tempYear == nowYear && tempMonth == nowMonth && tempDay == nowDay)
            {
                ret = true;
            }
            else
            {
                CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.dayBeforeYear, nowYear);
                CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.dayBeforeMonth, nowMonth);
                CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.dayBeforeDay, nowDay);
                ret = false;
            }
        }
        else
        {
            CustomPlayerPrefs.SetBool(LANVAREX.TodayQuestKey.todayQuestOnlyOnceInit, true);
            CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.dayBeforeYear, nowYear);
            CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.dayBeforeMonth, nowMonth);
            CustomPlayerPrefs.SetIntData(LANVAREX.TodayQuestKey.dayBeforeDay, nowDay);
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// In each of the SendMessage helpers below, a null or destroyed target does nothing, and
    /// DontRequireReceiver keeps a missing method from raising an error; the call reaches every
    /// component on the object that has a method of that name.
    /// </summary>
    public static void CallFunctionFromTarget(Transform target, string targetFunction)
    {
        if(target) target.gameObject.SendMessage(targetFunction, SendMessageOptions.DontRequireReceiver);
    }

    public static void CallFunctionFromTarget(Transform target, string targetFunction, System.Object sendValue)
    {
        if(target) target.gameObject.SendMessage(targetFunction, sendValue, SendMessageOptions.DontRequireReceiver);
    }

    public static void CallFunctionFromTarget(GameObject target, string targetFunction, System.Object sendValue)
    {
        if(target) target.SendMessage(targetFunction, sendValue, SendMessageOptions.DontRequireReceiver);
    }

    public static void CallFunctionFromTarget(GameObject target, string targetFunction)
    {
        if(target) target.SendMessage(targetFunction, SendMessageOptions.DontRequireReceiver);
    }

    public static void CallParentFunctionFromTarget(GameObject target, string targetFunction, System.Object sendValue)
    {
        // SendMessageUpwards calls the method on the target first and then on each of its parents.
        if (target) target.SendMessageUpwards(targetFunction, sendValue, SendMessageOptions.DontRequireReceiver);
    }

    public static void CallParentFunctionFromTarget(GameObject target, string targetFunction)
    {
        if (target) target.SendMessageUpwards(targetFunction, SendMessageOptions.DontRequireReceiver);
    }

    #endregion
}

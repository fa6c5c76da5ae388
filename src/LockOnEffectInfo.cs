/*
 * A scene singleton that plays a three-part lock-on marker. LockOut and LockIn appear together
 * while LockOut shrinks from scale 1.5 to 0.35. When the shrink ends, LockOn is shown at LockOut's
 * position for a set time and then everything is hidden. The three objects are made lazily by the
 * lockIn, lockOut and lockOn getters through CreatePoolLockOn. One overload tweens the markers
 * between two positions. The other attaches a LockOnEffectObject to a target so the markers follow
 * it. LockOnEffectsAllDeActive resets the flags, hides the markers and stops the coroutines.
 */
using UnityEngine;
using System.Collections;

public class LockOnEffectInfo : UnitySingleton<LockOnEffectInfo>
{
    /// <summary>
    /// LockOut scale endpoints in x and y. Reaching LOCKOUT_DEACTIVE is the signal LockOnScaling
    /// waits for.
    /// </summary>
    const float LOCKOUT_ACTIVE = 1.5f;
    const float LOCKOUT_DEACTIVE = 0.35f;
    public const float LOCKON_BREAK_OUT_LINER_SECOND = 0.4f;
    float lockOnLiveTime = 0f;
    bool isLockOnActive = false;
    TweenPosition tweenPositionLockOut = null;
    TweenPosition tweenPositionLockIn = null;
    TweenScale tweenScaleLockOut = null;
    GameObject mON = null;
    GameObject mOut = null;
    GameObject mIN = null;
    LockOnEffectObject lockOnFollower = null;

    #region Property
    public TweenPosition GETTweenPositionLockOut
    {
        get
        {
            // The tween is fetched once and cached. Reading lockOut here can itself create the
            // effect objects.
            if (tweenPositionLockOut == null && lockOut != null)
            {
                tweenPositionLockOut = lockOut.GetComponent<TweenPosition>();
            }

            return tweenPositionLockOut;
        }
    }
    
    public TweenPosition GETTweenPositionLockIn
    {
        get
        {
            if (tweenPositionLockIn == null && lockIn != null)
            {
                tweenPositionLockIn = lockIn.GetComponent<TweenPosition>();
            }

            return tweenPositionLockIn;
        }
    }

    public TweenScale GETTweenScaleLockOut
    {
        get
        {
            if (tweenScaleLockOut == null && lockOut != null)
            {
                tweenScaleLockOut = lockOut.GetComponent<TweenScale>();
            }

            return tweenScaleLockOut;
        }
    }

    public GameObject lockIn
    {
        get
        {
            // If the object is missing, CreatePoolLockOn runs and reassigns all three fields, not
            // only this one.
            if (mIN == null)
            {
                CreatePoolLockOn();
            }

            return mIN;
        }

        set
        {
            mIN = value;
        }
    }
    
    public GameObject lockOut
    {
        get
        {
            if (mOut == null)
            {
                CreatePoolLockOn();
            }

            return mOut;
        }

        set
        {
            mOut = value;
        }
    }

    public GameObject lockOn
    {
        get
        {
            if (mON == null)
            {
                CreatePoolLockOn();
            }

            return mON;
        }

        set
        {
            mON = value;
        }
    }
    #endregion

    #region LifeCycle
    protected override void AwakeInit()
    {
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }
    
    void CreatePoolLockOn()
    {
        UnitySingleton<EffectManager>.instance.LockOnEffectCreate();
        mON = UnitySingleton<EffectManager>.instance.ShowEffect("Public_LockOn", Vector3.zero, 1f, false);
        
        // Each effect's PoolItem is flagged with isNoneInActive, and the object is hidden until a
        // lock-on plays.
        SetNoneActivePool(mON);

        mON.SetActive(false);

        mOut = UnitySingleton<EffectManager>.instance.ShowEffect("Public_LockOut", Vector3.zero, 1f, false);

        SetNoneActivePool(mOut);

        // LockOut gets both a position and a scale tween, while LockIn gets only a position tween.
        // With ignoreTimeScale off, all of them follow Time.timeScale.
        TweenPosition tweenPos = mOut.AddComponent<TweenPosition>();
        tweenPos.ignoreTimeScale = false;
        
        TweenScale tweenScale = mOut.AddComponent<TweenScale>();
        tweenScale.ignoreTimeScale = false;

        mOut.SetActive(false);

        mIN = UnitySingleton<EffectManager>.instance.ShowEffect("Public_LockIn", Vector3.zero, 1f, false);

        SetNoneActivePool(mIN);

        tweenPos = mIN.AddComponent<TweenPosition>();
        tweenPos.ignoreTimeScale = false;

        mIN.SetActive(false);
    }

    void SetNoneActivePool(GameObject go)
    {
        PoolItem poolItem = go.GetComponent<PoolItem>();

        if(poolItem)
        {
            poolItem.isNoneInActive = true;
        }
    }

    protected override void Init()
    {
        base.Init();

        lockOnLiveTime = 1f;
    }
    #endregion

    #region CustomFunc
    public void LockOnPlayTranslate(Vector3 beginPos, Vector3 endPos ,float moveSetTime = 1f, float scaleSetTime = 1f, float livingTime = 1f)
    {
        // The playing flag is set even when the call returns early below.
        UnitySingleton<InGamePlayManager>.instance.GETIsLockOnPlaying = true;

        // While a sequence is active, further calls with positions are ignored.
        if(isLockOnActive == true)
        {
             return;
        }
        
        

        isLockOnActive = true;
        LockOutScaleInitialize();
        LockOnEffectsActive();
        lockOnLiveTime = livingTime;

        // A duration of zero or less falls back to 1 second.
        if (moveSetTime <= 0f)
        {
            moveSetTime = 1f;
        }

        if (scaleSetTime <= 0f)
        {
            scaleSetTime = 1f;
        }

        if (livingTime <= 0f)
        {
            livingTime = 1f;
        }

        NGUIHelper.SetTweenPosition(GETTweenPositionLockOut, beginPos, endPos, moveSetTime);
        NGUIHelper.SetTweenPosition(GETTweenPositionLockIn, beginPos, endPos, moveSetTime);

        // Shrinks LockOut from (1.5, 1.5, 0) to (0.35, 0.35, 0) over scaleSetTime. For example,
        // with 1 second, LockOn appears about 1 second later.
        NGUIHelper.SetTweenScale(GETTweenScaleLockOut, Vector3.right * LOCKOUT_ACTIVE + Vector3.up * LOCKOUT_ACTIVE,
                                                       Vector3.right * LOCKOUT_DEACTIVE + Vector3.up * LOCKOUT_DEACTIVE, scaleSetTime);

        StartCoroutine("LockOnScaling", lockOnLiveTime);
    }

    /// <summary>
    /// Follows a target instead of tweening positions. If the target already has a
    /// LockOnEffectObject the call does nothing. This overload does not check isLockOnActive and
    /// does not set GETIsLockOnPlaying.
    /// </summary>
    public void LockOnPlayTranslate(GameObject go, Vector3 beginPos, float scaleSetTime = 1f, float livingTime = 1f)
    {
        if (!go.GetComponent<LockOnEffectObject>())
        {
            // Only the most recent follower is remembered, and only it is destroyed by
            // LockOnEffectsAllDeActive.
            lockOnFollower = go.AddComponent<LockOnEffectObject>();
            lockOnFollower.ReceiveLockOnOutIn(lockIn, lockOut);
        }
        else
        {
            return;
        }

        // beginPos only places the markers for the first frame; after that, the follower moves
        // them each frame.
        LockOnShowPosSettting(ref beginPos);
        isLockOnActive = true;
        LockOutScaleInitialize();
        LockOnEffectsActive();
        lockOnLiveTime = livingTime;

        if (scaleSetTime <= 0f)
        {
            scaleSetTime = 1f;
        }

        if (livingTime <= 0f)
        {
            livingTime = 1f;
        }

        NGUIHelper.SetTweenScale(GETTweenScaleLockOut, Vector3.right * LOCKOUT_ACTIVE + Vector3.up * LOCKOUT_ACTIVE,
                                                       Vector3.right * LOCKOUT_DEACTIVE + Vector3.up * LOCKOUT_DEACTIVE, scaleSetTime);

        StartCoroutine("LockOnScaling", lockOnLiveTime);
    }

    public bool LockOnActiveConfirm()
    {
        // Reading lockOn may create the effects, which start inactive, so the first call returns
        // false.
        if (lockOn.gameObject.activeSelf)
        {
            return true;
        }

        return false;
    }

    public Vector3 LockOnActivePosition()
    {
        return lockOn.transform.position;
    }

    public void LockOnEffectsAllDeActive()
    {
        UnitySingleton<InGamePlayManager>.instance.GETIsLockOnPlaying = false;
        isLockOnActive = false;

        ToDeActiveFromActive(lockOut);
        ToDeActiveFromActive(lockIn);
        ToDeActiveFromActive(lockOn);

        if (lockOnFollower != null)
        {
            Destroy(lockOnFollower);
            lockOnFollower = null;
        }

        // Stops pending LockOnScaling and LockOnStop coroutines, so a cleared sequence cannot turn
        // LockOn back on.
        StopAllCoroutines();
    }

    // scale Mathod
    void LockOutScaleInitialize()
    {
        lockOut.transform.localScale = Vector3.right * LOCKOUT_ACTIVE + Vector3.up * LOCKOUT_ACTIVE;
    }
    
    // Active Method
    void LockOnEffectsActive()
    {
        ToActiveFromDeActive(lockOut);
        ToActiveFromDeActive(lockIn);
    }

    void LockOnEffectsDeActive()
    {
        ToDeActiveFromActive(lockOut);
        ToDeActiveFromActive(lockIn);
    }

    void ToActiveFromDeActive(GameObject efffect)
    {
        efffect.SetActive(true);
    }

    void ToDeActiveFromActive(GameObject efffect)
    {
        efffect.SetActive(false);
    }

    void LockOnShowPosSettting(ref Vector3 showPos)
    {
        lockOut.transform.position = showPos;
        lockIn.transform.position = showPos;
    }
    #endregion

    /// <summary>
    /// Polls one frame at a time by starting a fresh copy of itself each frame instead of looping.
    /// When LockOut's x scale reaches 0.35, LockOn takes LockOut's position and LockOut and LockIn
    /// are hidden. LockOnStop then hides everything after lockOnLiveTime seconds.
    /// </summary>
    IEnumerator LockOnScaling(float lockOnLiveTime)
    {
        yield return null;

        if (lockOut.transform.localScale.x <= LOCKOUT_DEACTIVE)
        {
            lockOn.transform.position = lockOut.transform.position;

            ToActiveFromDeActive(lockOn);
            LockOnEffectsDeActive();
            StartCoroutine("LockOnStop", lockOnLiveTime);
            StopCoroutine("LockOnScaling");
        }
        else
        {
            StartCoroutine("LockOnScaling", lockOnLiveTime);
        }
    }

    IEnumerator LockOnStop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        LockOnEffectsAllDeActive();
        UnitySingleton<InGamePlayManager>.instance.GETIsLockOnPlaying = false;
        StopCoroutine("LockOnStop");
    }
}

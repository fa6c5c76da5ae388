// Stand-in for NGUI's tweens and EventDelegate (NGUI not available): a tween moves its value frame by frame and at its end calls onFinished and eventReceiver's callWhenFinished.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName = "";
    public bool oneShot;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool isValid { get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        // Prefab data can only point at an object, so a target without the method hands on to the object's component that has it.
        MonoBehaviour receiver = target;
        MethodInfo m = Find(target.GetType());
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            if (m == null && (m = Find(mb.GetType())) != null) receiver = mb;
        if (m == null) { Debug.LogError("EventDelegate: " + target.name + " has no method " + methodName); return false; }
        try { m.Invoke(receiver, null); }
        catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        return true;
    }

    MethodInfo Find(System.Type type)
    {
        MethodInfo m = null;
        for (System.Type t = type; t != null && m == null; t = t.BaseType)
            m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
        return m;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate d = list[i];
            if (d == null) continue;
            d.Execute();
            if (d.oneShot && i < list.Count && list[i] == d) list.RemoveAt(i--);
        }
    }

    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
    public static void Add(List<EventDelegate> list, Callback call) { list.Add(new EventDelegate(call)); }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay, duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [HideInInspector] public GameObject eventReceiver;
    public string callWhenFinished = "";

    bool mStarted;
    float mStartTime, mFactor, mDirection = 1f;

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected virtual void Start() { Update(); }

    void Update()
    {
        float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!mStarted) { mStarted = true; mStartTime = now + delay; }
        if (now < mStartTime) return;
        float step = (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * (duration > 0f ? 1f / duration : 1000f) * mDirection;
        mFactor += step;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
        }
        if (style == Style.Once && (duration == 0f || (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                    eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            finally { current = previous; }
        }
        else Sample(Mathf.Clamp01(mFactor), false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float t = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: t = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - t)); break;
            case Method.EaseOut: t = Mathf.Sin(0.5f * Mathf.PI * t); break;
            case Method.EaseInOut: t = t - Mathf.Sin(t * 2f * Mathf.PI) / (2f * Mathf.PI); break;
            case Method.BounceIn: t = 1f - Bounce(1f - t); break;
            case Method.BounceOut: t = Bounce(t); break;
        }
        // NGUI also runs the eased value through the tween's animationCurve before OnUpdate; this
        // stub has no curve, so the eased value goes straight to OnUpdate.
        OnUpdate(t, isFinished);
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    UIRect Rect { get { UIRect r = GetComponent<UIRect>(); return r != null ? r : GetComponentInChildren<UIRect>(); } }
    public float value { get { return Rect != null ? Rect.alpha : 1f; } set { if (Rect != null) Rect.alpha = value; } }
    protected override void OnUpdate(float f, bool done) { value = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    public Color value { get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; } set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; } }
    protected override void OnUpdate(float f, bool done) { value = Color.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool done) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool done) { value = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
    protected override void OnUpdate(float f, bool done) { value = Quaternion.Euler(from * (1f - f) + to * f); }
}

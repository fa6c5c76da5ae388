// Stand-in for NGUI's input side (UIEventListener with the game's additions, UIButtonColor, UIButton, UIImageButton, UIToggle, UIProgressBar, UISlider, UIScrollBar, UIInput; NGUI not available): they answer the OnPress/OnClick messages that a tap sends.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null && NGUITools.Hittable(gameObject)) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null && NGUITools.Hittable(gameObject)) onPress(gameObject, isPressed); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    // The game's additions: set the click handler, drop all handlers, and hand a copy the original's handlers.
    public static void SetOnClickEvent(GameObject go, VoidDelegate handler) { Get(go).onClick = handler; }

    public static void ReleaseListener(GameObject go)
    {
        UIEventListener listener = go != null ? go.GetComponent<UIEventListener>() : null;
        if (listener != null) { listener.onClick = null; listener.onPress = null; }
    }

    public static void CopyAndPasteEventListener(GameObject from, GameObject to)
    {
        UIEventListener source = from != null ? from.GetComponent<UIEventListener>() : null;
        if (source == null || to == null) return;
        UIEventListener target = Get(to);
        target.onClick = source.onClick;
        target.onPress = source.onPress;
    }

    internal bool HasHandler { get { return onClick != null || onPress != null; } }
    internal override string ScreenText() { return HasHandler && NGUITools.Hittable(gameObject) ? "tap" : null; }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    [HideInInspector] public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 0.78f, 0.59f), pressed = new Color(0.72f, 0.64f, 0.48f), disabledColor = new Color(0.5f, 0.5f, 0.5f);
    protected State mState;
    Color mDefault;
    bool mInit;

    public State state { get { return mState; } set { SetState(value, false); } }
    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    UIWidget Target
    {
        get
        {
            GameObject g = tweenTarget != null ? tweenTarget : gameObject;
            UIWidget w = g.GetComponent<UIWidget>();
            if (!mInit && w != null) { mInit = true; mDefault = w.color; }
            return w;
        }
    }

    public virtual void SetState(State s, bool instant) { mState = s; UpdateColor(instant); }

    public void UpdateColor(bool instant)
    {
        UIWidget w = Target;
        if (w == null) return;
        w.color = mState == State.Hover ? hover : mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefault;
    }

    protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public override bool isEnabled
    {
        get { return enabled && NGUITools.Hittable(gameObject); }
        set
        {
            Collider c = collider;
            if (c != null) c.enabled = value;
            Collider2D c2 = collider2D;
            if (c2 != null) c2.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); } finally { current = null; }
    }

    internal override string ScreenText()
    {
        if (!isEnabled) return null;
        UIEventListener l = GetComponent<UIEventListener>();
        return onClick.Count > 0 || l == null || !l.HasHandler ? "tap" : null;
    }
}

/// <summary>
/// NGUI's UIImageButton also swaps to hover and pressed sprites as the pointer moves over it or
/// presses it; this stub has only the normal and disabled sprites and changes the sprite only when
/// isEnabled is set.
/// </summary>
public class UIImageButton : MonoBehaviour
{
    [HideInInspector] public UISprite target;
    public string normalSprite = "", disabledSprite = "";

    public bool isEnabled
    {
        get { Collider c = collider; return c == null || c.enabled; }
        set
        {
            Collider c = collider;
            if (c != null) c.enabled = value;
            UISprite s = target != null ? target : GetComponent<UISprite>();
            string n = value ? normalSprite : disabledSprite;
            if (s != null && !string.IsNullOrEmpty(n)) s.spriteName = n;
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [System.NonSerialized] bool mValue, mStarted;

    public bool value
    {
        get { return mStarted ? mValue : startsActive; }
        set { if (!mStarted) { mStarted = true; mValue = !value; } Set(value); }
    }

    void Start() { if (!mStarted) { mStarted = true; mValue = !startsActive; Set(startsActive); } }

    void OnClick() { if (enabled && NGUITools.Hittable(gameObject) && (group == 0 || !mValue)) value = !value; }

    void Set(bool state)
    {
        if (state == mValue) return;
        mValue = state;
        if (state && group != 0)
            foreach (UIToggle t in FindObjectsOfType<UIToggle>())
                if (t != this && t.group == group && t.value) t.Set(false);
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        UIToggle previous = current;
        current = this;
        try { EventDelegate.Execute(onChange); } finally { current = previous; }
    }

    internal override string ScreenText() { return NGUITools.Hittable(gameObject) ? (value ? "tap toggle on" : "tap toggle off") : null; }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    [SerializeField] protected UIWidget mFG, mBG;
    [SerializeField] protected float mValue = 1f;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
    public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            UIProgressBar previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = previous; }
        }
    }

    internal override string ScreenText() { return "bar " + mValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

/// <summary>
/// NGUI's UIInput takes typed text and submits when the return key is pressed; this stub reads no
/// keyboard input, so its text changes only through the value setter and onSubmit runs only when
/// Submit is called directly.
/// </summary>
public class UIInput : MonoBehaviour
{
    public static UIInput current;
    [HideInInspector] public UILabel label;
    public string savedAs = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
            if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue);
        }
    }

    void Start() { if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs); }

    public void Submit()
    {
        current = this;
        try { EventDelegate.Execute(onSubmit); } finally { current = null; }
    }

    internal override string ScreenText() { return "input"; }
}

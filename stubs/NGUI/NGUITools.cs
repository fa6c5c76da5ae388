// Stand-in for NGUITools and the small NGUI scripts the game uses (UISpriteAnimation, TypewriterEffect, UIFollowTarget, ChatInput; NGUI not available), with the game's own additions.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Place(parent, go, Vector3.zero, 1f);
        // A null parent throws here in this stub, while NGUI's AddChild leaves the copy unparented
        // in that case.
        go.layer = parent.layer;
        return go;
    }

    // The game's additions. NotInstantiateAddChild moves the object itself (no copy) under parent at a local position and scale;
    // AddChildCustomPos is AddChild at a local position; ParentAddChild only parents it, as setting transform.parent does.
    public static GameObject NotInstantiateAddChild(GameObject parent, GameObject go) { return NotInstantiateAddChild(parent, go, Vector3.zero, 1f); }
    public static GameObject NotInstantiateAddChild(GameObject parent, GameObject go, Vector3 localPos) { return NotInstantiateAddChild(parent, go, localPos, 1f); }

    public static GameObject NotInstantiateAddChild(GameObject parent, GameObject go, Vector3 localPos, float scale)
    {
        if (go == null) return null;
        Place(parent, go, localPos, scale);
        return go;
    }

    public static GameObject AddChildCustomPos(GameObject parent, GameObject prefab, Vector3 localPos)
    {
        GameObject go = AddChild(parent, prefab);
        go.transform.localPosition = localPos;
        return go;
    }

    public static GameObject ParentAddChild(GameObject parent, GameObject child)
    {
        if (child == null) return null;
        child.transform.parent = parent != null ? parent.transform : null;
        return child;
    }

    static void Place(GameObject parent, GameObject go, Vector3 localPos, float scale)
    {
        Transform t = go.transform;
        if (parent != null) t.parent = parent.transform;
        t.localPosition = localPos;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one * scale;
    }

    // Both ends included for whole numbers, as NGUI's own overload; the float one is Random.Range's.
    public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
    public static float RandomRange(float min, float max) { return Random.Range(min, max); }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    // What NGUI's UICamera would hit: an active object whose collider, if it has one, is enabled.
    internal static bool Hittable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        if (c != null && !c.enabled) return false;
        Collider2D c2 = go.GetComponent<Collider2D>();
        return c2 == null || c2.enabled;
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    // The game's addition: Basic runs the frames in order, PingPong back and forth.
    public enum Style { Basic, PingPong }

    public Style style = Style.Basic;
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true, mSnap = true;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();
    int mStep = 1;
    object mListAtlas;

    public int frames { get { return mSpriteNames.Count; } }
    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value ?? ""; RebuildSpriteList(); } } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }
    public UISprite GetSprite { get { return GetComponent<UISprite>(); } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        UISprite sprite = GetSprite;
        if (sprite != null && (object)sprite.atlas != mListAtlas) RebuildSpriteList();
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
        mDelta += RealTime.deltaTime;
        float rate = 1f / mFPS;
        // This loop can advance several frames in one Update, while NGUI's advances at most one
        // frame per Update.
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            int last = mSpriteNames.Count - 1;
            if (style == Style.PingPong)
            {
                if (mIndex + mStep > last || mIndex + mStep < 0) mStep = -mStep;
                mIndex += mStep;
                if (!mLoop && mIndex == 0) Stop();
            }
            else if (++mIndex > last)
            {
                if (mLoop) mIndex = 0;
                else { mIndex = last; Stop(); }
            }
            ShowFrame();
        }
    }

    void Stop() { mActive = false; AnimationComplete(); }

    protected virtual void AnimationComplete() { }

    protected virtual void UseMakePixelPerfect() { if (mSnap && GetSprite != null) GetSprite.MakePixelPerfect(); }

    void ShowFrame()
    {
        UISprite sprite = GetSprite;
        if (sprite == null || mSpriteNames.Count == 0) return;
        sprite.spriteName = mSpriteNames[Mathf.Clamp(mIndex, 0, mSpriteNames.Count - 1)];
        UseMakePixelPerfect();
    }

    public void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        UIAtlas atlas = GetSprite != null ? GetSprite.atlas : null;
        mListAtlas = atlas;
        if (atlas != null)
            foreach (UISpriteData d in atlas.spriteList)
                if (string.IsNullOrEmpty(mPrefix) || d.name.StartsWith(mPrefix)) mSpriteNames.Add(d.name);
        mSpriteNames.Sort(string.CompareOrdinal);
    }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mStep = 1;
        mDelta = 0f;
        ShowFrame();
    }
}

public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    string mFull = "", mWritten;
    float mChars;
    int mOffset;
    bool mActive;

    public bool isActive { get { return mActive; } }
    UILabel mLabel { get { return GetComponent<UILabel>(); } }

    void OnEnable() { ResetToBeginning(); }

    // Types the label's current text again from its first character.
    public void ResetToBeginning()
    {
        mActive = true;
        mFull = mLabel != null ? mLabel.text : "";
        mOffset = 0;
        mChars = 0f;
        Write();
    }

    void Update()
    {
        if (!mActive || mLabel == null) return;
        if (mLabel.text != mWritten) { mFull = mLabel.text; mOffset = 0; mChars = 0f; }
        if (mFull.Length == 0) { Write(); return; }
        mChars += RealTime.deltaTime * Mathf.Max(1, charsPerSecond);
        int n = (int)mChars;
        mChars -= n;
        // This stub counts plain characters only, while NGUI's typewriter steps over colour tags
        // and symbols and pauses after periods and new lines.
        mOffset = Mathf.Min(mFull.Length, mOffset + n);
        Write();
        if (mOffset >= mFull.Length) Finish();
    }

    void Write() { if (mLabel != null) mLabel.text = mWritten = mFull.Substring(0, mOffset); }

    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        mOffset = mFull.Length;
        Write();
        current = this;
        try { EventDelegate.Execute(onFinished); } finally { current = null; }
    }
}

public class UIFollowTarget : MonoBehaviour
{
    [HideInInspector] public Transform target;

    /// <summary>
    /// This stub copies the world position as is, while NGUI's maps it through the game camera's
    /// viewport into the UI camera and can hide the object when it is off screen.
    /// </summary>
    void LateUpdate() { if (target != null) transform.position = target.position; }
}

// NGUI's example chat box; the game added AddText, which puts a line in it.
public class ChatInput : MonoBehaviour
{
    [HideInInspector] public UILabel label;
    public int maxLines = 50;
    readonly List<string> mLines = new List<string>();

    public void AddText(string text)
    {
        mLines.Add(text);
        if (mLines.Count > maxLines) mLines.RemoveAt(0);
        if (label != null) label.text = string.Join("\n", mLines);
    }
}

// The HUD Text add-on: HUDRoot marks the object HUD texts go under; HUDText keeps the texts it shows for their time.
public class HUDRoot : MonoBehaviour
{
    public static GameObject go;

    void Awake() { go = gameObject; }
    void OnDestroy() { if (go == gameObject) go = null; }
}

public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public string text;
        public Color color, gradientBottom, gradientTop;
        public float time, stay;
    }

    public float fadeTime = 1f;
    readonly List<Entry> mList = new List<Entry>();

    public List<Entry> entries { get { return mList; } }

    public void Add(object obj, Color c, float stayDuration) { Add(obj, c, stayDuration, c, c); }

    // The game's addition: the two gradient colours of the text.
    public void Add(object obj, Color c, float stayDuration, Color gradientBottom, Color gradientTop)
    {
        if (!enabled) return;
        mList.Add(new Entry { text = obj != null ? obj.ToString() : "", color = c, gradientBottom = gradientBottom, gradientTop = gradientTop, time = Time.realtimeSinceStartup, stay = stayDuration });
    }

    /// <summary>
    /// This stub only keeps entries and drops them after stay plus fadeTime, while the add-on's
    /// HUDText makes a label for each entry and moves, scales and fades it along curves.
    /// </summary>
    void Update() { float now = Time.realtimeSinceStartup; mList.RemoveAll(e => now - e.time > e.stay + fadeTime); }

    internal override string ScreenText()
    {
        List<string> shown = mList.FindAll(e => e.color.a > 0f).ConvertAll(e => "\"" + e.text.Replace("\n", "\\n") + "\"");
        return shown.Count > 0 ? "hud " + string.Join(" ", shown) : null;
    }
}

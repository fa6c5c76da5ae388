// Stand-in for NGUI's panels and layout (UIPanel, UIRoot, UICamera, UIDrawCall, RealTime, UIGrid, UIScrollView, UIDragScrollView, SpringPanel; NGUI not available): they keep their state and lay out children; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    /// <summary>
    /// Both methods are empty in this stub, unlike NGUI, where Refresh rebuilds the panel's draw
    /// calls and SetDirty marks them for a rebuild.
    /// </summary>
    public void Refresh() { }
    public void SetDirty() { }

    internal override string ScreenText() { return mAlpha < 1f ? "panel alpha " + mAlpha.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "panel"; }
}

public class UIRoot : MonoBehaviour { }

/// <summary>
/// NGUI's UICamera raycasts touches and the mouse and sends OnPress and OnClick to the object that
/// was hit; this stub sends no events.
/// </summary>
public class UICamera : MonoBehaviour
{
    public bool allowMultiTouch = true;
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }
}

public class UIDrawCall : MonoBehaviour
{
    /// <summary>
    /// This does nothing here, unlike NGUI, which destroys every draw call it has created.
    /// </summary>
    public static void ReleaseAll() { }
}

public class RealTime : MonoBehaviour
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool hideInactive = true;
    // The game's addition: lay the children out by name in ascending order (numbers by value).
    public bool isUseAscendingSort;
    public OnReposition onReposition;
    bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (isUseAscendingSort || sorting == Sorting.Alphabetic) list.Sort(ByName);
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    static int ByName(Transform a, Transform b)
    {
        if (int.TryParse(a.name, out int x) && int.TryParse(b.name, out int y)) return x.CompareTo(y);
        return string.CompareOrdinal(a.name, b.name);
    }

    void Start() { Reposition(); }

    void Update() { if (mReposition) Reposition(); }

    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
            int x = arrangement == Arrangement.Horizontal ? cell : line, y = arrangement == Arrangement.Horizontal ? line : cell;
            list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
        }
        if (onReposition != null) onReposition();
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    Vector3 mStart;
    bool mStarted;

    void Awake() { mStart = transform.localPosition; mStarted = true; }

    // Back to where the content started: the position it had when the view woke, with the clip offset undone.
    public void ResetPosition()
    {
        if (!mStarted) return;
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStart;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = Vector2.zero;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    [HideInInspector] public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;
    void Update()
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        float k = 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 after = before + (target - before) * k;
        if ((target - after).sqrMagnitude < 0.0001f) after = target;
        transform.localPosition = after;
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
        if (after == target)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture, UIAtlas; NGUI not available): they keep their state and draw nothing.
// [HideInInspector] on a reference that only the stand-in uses keeps the prefab loader from giving it a blank child when data leaves it unset.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // This rect's alpha times that of the rects above it, as NGUI combines them.
    public float finalAlpha
    {
        get
        {
            float a = alpha;
            for (Transform t = transform.parent; t != null; t = t.parent)
                foreach (UIRect r in t.GetComponents<UIRect>()) if (r.enabled) { a *= r.alpha; break; }
            return a;
        }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth, mWidth = 100, mHeight = 100;
    [SerializeField] protected Pivot mPivot = Pivot.Center;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = value < 2 ? 2 : value; } }
    public int height { get { return mHeight; } set { mHeight = value < 2 ? 2 : value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public virtual Texture mainTexture { get { return null; } set { } }
    /// <summary>
    /// This is empty on a plain widget here; NGUI also snaps the widget's size and position to
    /// whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    /// <summary>
    /// This does nothing in this stub, unlike NGUI, which marks the widget for a rebuild by its
    /// panel.
    /// </summary>
    public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public int fontSize = 16;
    public bool applyGradient;
    public Color gradientTop = Color.white, gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text { get { return mText; } set { mText = value ?? ""; } }

    internal override string ScreenText() { return finalAlpha > 0f && mText.Length > 0 ? "label \"" + mText.Replace("\n", "\\n") + "\"" : null; }
}

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

[System.Serializable]
public class UISpriteData
{
    public string name = "";
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    public Texture texture;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UISprite : UIBasicSprite
{
    [SerializeField, HideInInspector] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData d = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (d != null && d.width > 0 && d.height > 0) { width = d.width; height = d.height; }
    }

    internal override string ScreenText() { return finalAlpha > 0f && mSpriteName.Length > 0 ? "sprite " + mSpriteName : null; }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0) { width = mTexture.width; height = mTexture.height; }
    }

    internal override string ScreenText() { return finalAlpha > 0f && mTexture != null ? "texture " + mTexture.name : null; }
}

/*
 * Base NGUI panel behaviour: Unity's Awake runs Awake_Init, which gives pop-up panels a dark
 * background child whose click closes the panel, and Start runs the overridable Init. Subclasses
 * override the virtual hooks for opening, stopping and finishing animations. MomoryReset hides the
 * panel and unloads textures and atlases found under it, and AnimationEndSuccess destroys the
 * panel object.
 */
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    // Pop-up Window인지 ?
    public bool isPopUpPanel = false;
    public GameObject popUpBlackTexture;
    // 게임 퀄릿 시점을 알 수 있게
    public bool bQuit = false;
	// 윈도우 들어왔을때 뒤에 깔리는 배경 밝기
	public float baseBgAlpha = 0.6f;
	// 창의 뎁스 창들의 뎁스 정리
	public int baseDepth = -1;
	public bool bAllHide = true;
    private Transform mTran;
    
    public virtual void Awake_Init()
    {
        if (isPopUpPanel == true)
        {
            // Only pop-ups get the background, and a click on it calls PopupClose, so tapping
            // outside the window hides the panel.
            popUpBlackTexture = SetBG (baseBgAlpha, baseDepth);
            if (popUpBlackTexture != null)
            {
                UIEventListener.Get(popUpBlackTexture).onClick = PopupClose;
            }
        }
    }
    protected GameObject SetBG (float alpha = 0.6f, int depth = -1)
    {
        GameObject bgPlane = Resources.Load (LANVAREX.NGUIResourcesPath.NGUIBlurPath, typeof(GameObject)) as GameObject;
        GameObject unitRoot = NGUITools.AddChild (this.gameObject, bgPlane);
        UISprite blackTex = unitRoot.GetComponent<UISprite> ();
        // The default depth of -1 draws the background beneath widgets at depth 0 or higher.
        blackTex.depth = depth;
        // Every channel is scaled, so alpha 0.6 gives the colour (0, 0, 0, 0.6), a 60% black
        // overlay.
        blackTex.color = Color.black * alpha;
        Resources.UnloadUnusedAssets ();
        if (unitRoot != null)
        {
            return unitRoot;
        }
        return null;
    }

	/// <summary>
	/// Hides rather than destroys, so PanelEventStart can show the same panel again.
	/// </summary>
	protected virtual void PopupClose (GameObject go)
	{
        this.gameObject.SetActive (false);
	}

    void Awake()
    {
        Awake_Init();
    }
    void Start()
    {
        Init();
    }
   
    /// <summary>
    /// Reads base.transform once into mTran and hides the inherited property, so later reads return
    /// the cached value.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (mTran == null) mTran = base.transform;
            return mTran;
        }
    }

    public virtual void Init() { }
    public virtual void OnDestroy() { }
    public virtual void PanelEventStart()
    {
        this.gameObject.SetActive(true);
    }

    // 패널 창 열린거 한번 알리고 다시 꺼주는 이유 - 우선 한 프레임 동안만 보여만 줌. 그래야 패널 오픈 이펙트 메모리가 로딩됨 
    // 그 이후에 패널을 안보이게 만들어 버림.
    public virtual void MomoryReset()
    {
        this.gameObject.SetActive(false);
        // Passing true includes inactive children, which matters because the panel was deactivated
        // on the previous line.
        UISprite[] arrSprite = this.gameObject.GetComponentsInChildren<UISprite>(true);
        if (arrSprite != null)
        {
            for (int i = 0, iMax = arrSprite.Length; i < iMax; ++i)
            {
                UISprite t = arrSprite[i];
                if (t)
                {
                    Resources.UnloadAsset(t.mainTexture);
                    t = null;
                    Destroy(t);
                }
            }
        }
        UITexture[] arrTexture = this.gameObject.GetComponentsInChildren<UITexture>(true);
        if (arrTexture != null)
        {
            for (int i = 0, iMax = arrTexture.Length; i < iMax; ++i)
            {
                UITexture t = arrTexture[i];
                if (t)
                {
                    Resources.UnloadAsset(t.mainTexture);
                    t = null;
                    Destroy(t);
                }
            }
        }
        UIAtlas[] arrAtlas = this.gameObject.GetComponentsInChildren<UIAtlas>(true);
        if (arrAtlas != null)
        {
            for (int i = 0, iMax = arrAtlas.Length; i < iMax; ++i)
            {
                UIAtlas t = arrAtlas[i];
                if (t)
                {
                    Resources.UnloadAsset(t);
                    t = null;
                    Destroy(t);
                }
            }
        }
        // Runs after the explicit unloads so that assets left unreferenced by them, and managed
        // garbage, are freed too.
        Resources.UnloadUnusedAssets();
        System.GC.Collect ();
    }


    public virtual void PanelEventStop() { }
    /// <summary>
    /// Destroys the whole panel GameObject, not just this component.
    /// </summary>
    public virtual void AnimationEndSuccess()
    {
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    void ApplicationQuit()
    {
        bQuit = true;
    }
}

/*
 * Runs the boss entrance sequence. Init loads the chapter's boss atlases and sets the boss name
 * and sprites. SetFlashBossEffect flashes the second boss sprite and shows the text group when its
 * fade ends, and StartBossNameEffect shakes the name and then plays the walls, sprites and texts
 * back out. When the name's fade-out finishes, WallDisApperComplete hides the black cover, tells
 * the boss behaviour the panel is done, runs the callback stored by ShowBossAppearPanel and ends
 * the panel. Update plays the entrance sound on the first frame the text group is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LANVAREX;

public class UIBossAppearPanel : UIPanelBase
{
    public TweenPosition[]       m_tpWall;
    public Transform             m_tranBossParent;
    public Transform             m_tranTextParent;
    public UISprite              m_spriteBossName;
    public UISprite[]            m_BossSprite;
    public UISprite              blackTexture;
    public UITexture             staticText;

    private UIAtlas bossSpriteAtlas;
    private UIAtlas bossEffectSpriteAtlas;
    private UIAtlas bossNameAtlas;

    private System.Action m_Action;

    private string m_strBossName;
    private bool isOnlyOnceInit = false;

    public override void Init()
    {
        base.Init();

        // Atlases come from a per-chapter folder, Stage<chapter>/, under the final boss atlas
        // path.
        string bossDir            = "Stage" + UtilManager.ChapterConverter() + "/";
        bossEffectSpriteAtlas     = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<UIAtlas>(LANVAREX.NGUIResourcesPath.NGUIFinalBossAtlasPath + bossDir + string.Format("BossEffectSprite_Atlas")) as UIAtlas;
        bossSpriteAtlas           = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<UIAtlas>(LANVAREX.NGUIResourcesPath.NGUIFinalBossAtlasPath + bossDir + string.Format("BossSprite_Atlas")) as UIAtlas;
        bossNameAtlas             = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<UIAtlas>(LANVAREX.NGUIResourcesPath.NGUIFinalBossAtlasPath + bossDir + string.Format("BossName_Atlas")) as UIAtlas;

        staticText.MakePixelPerfect();

        // The boss name plus an underscore prefixes every sprite name, giving <name>_Name,
        // <name>_Sprite and <name>_EffectSprite.
        m_strBossName      = string.Format("{0}_", UnitySingleton<DataManager>.instance.GETBossName());
        m_spriteBossName.atlas = bossNameAtlas;
        m_spriteBossName.spriteName = m_strBossName + "Name";

        // m_BossSprite needs at least two entries. Both start on the normal sprite, and index 1 is
        // later swapped for the flash.
        for (int i = 0; i < 2; i++)
        {
            m_BossSprite[i].atlas      = bossSpriteAtlas;
            m_BossSprite[i].spriteName = string.Format("{0}Sprite",m_strBossName);
            m_BossSprite[i].MakePixelPerfect();
        }

        // The walls bounce in; WallDisApper switches them to Linear before playing them back.
        WallMethodOption(UITweener.Method.BounceIn);
    }

    /// <summary>
    /// ボス登場演出開始
    /// </summary>
    /// <param name="_action"></param>
	public static void ShowBossAppearPanel(System.Action _action)
    {
        // The callback is stored on the shown panel and runs from WallDisApperComplete once the
        // exit sequence finishes.
        UIPanelBase _panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.BOSSAPPEAR_PANEL);
        if(_panel)
        {
            UIBossAppearPanel appearPanel = _panel as UIBossAppearPanel;
            appearPanel.m_Action = _action;
        }
    }

    /// <summary>
    /// ボスの登場スプライトをセットする
    /// </summary>
    /// <param name="isFlash">フラッシュするスプライト時はtrue。</param>
    /// <returns></returns>
    UISprite SetBossEffectSprite(bool isFlash)
    {
        // Only m_BossSprite[1] changes atlas and sprite. The returned widget is the one
        // SetFlashBossEffect fades and BossSpriteDisApper restores.
        if (isFlash)
        {
            m_BossSprite[1].atlas = bossEffectSpriteAtlas;
            m_BossSprite[1].spriteName = m_strBossName + "EffectSprite";
        }
        else
        {
            m_BossSprite[1].atlas = bossSpriteAtlas;
            m_BossSprite[1].spriteName = m_strBossName + "Sprite";
        }

        return m_BossSprite[1];
    }

    IEnumerator BossEffectEnd(TweenAlpha twBoss)
    {
        // Polls once per frame until the tween disables itself at its end, then shows the text
        // group; Update watches for that activation.
        while (true)
        {
            yield return null;
            if (!twBoss.enabled) break;
        }

        m_tranTextParent.gameObject.SetActive(true);
    }

    void WallMethodOption(UITweener.Method methodType)
    {
        int wallLength = m_tpWall.Length;
        for (int i = 0; i < wallLength; i++)
        {
            m_tpWall[i].method = methodType;
        }
    }

    /// <summary>
    /// Plays the walls, boss sprites and texts back out in the same frame; only the name's fade
    /// carries the completion handler.
    /// </summary>
    void DisApperStart()
    {
        WallDisApper();
        BossSpriteDisApper();
        TextSpriteDisApper();
    }

    void WallDisApper()
    {
        WallMethodOption(UITweener.Method.Linear);
        int wallLength = m_tpWall.Length;

        for (int i = 0; i < wallLength; i++)
        {
            NGUIHelper.ResetUITween(m_tpWall[i],false,true,0);
        }
    }

    void BossSpriteDisApper()
    {
        UISprite uispr = SetBossEffectSprite(false);
        // The normal sprite is restored at full alpha before its tweens are reset.
        uispr.alpha = 1.0f;

        int childCount = m_tranBossParent.childCount;
        for(int i = 0; i < childCount; i++)
        {
            Transform target = m_tranBossParent.GetChild(i);
            TweenAlpha ta    = target.GetComponent<TweenAlpha>();
            TweenScale ts    = target.GetComponent<TweenScale>();
            // Children that lack either a TweenAlpha or a TweenScale are left untouched.
            if(ta != null && ts != null)
            {
                ta.ResetToBeginning();
                NGUIHelper.ResetUITween(ta, false, true, 0.0f, true);
                NGUIHelper.ResetUITween(ts, false, true, 0.0f, true);
            }
        }
    }

    void TextSpriteDisApper()
    {
        int childCount = m_tranTextParent.childCount;
        for(int i = 0; i < childCount; i++)
        {
            Transform target = m_tranTextParent.GetChild(i);
            TweenAlpha ta = target.GetComponent<TweenAlpha>();
            if(ta != null)
            {
                NGUIHelper.ResetUITween(ta, false, true,0.0f,true);
            }
        }

        // m_spriteBossName must carry a TweenAlpha. Its onFinished handler is bound by method
        // name, so renaming WallDisApperComplete stops the chain from completing.
        TweenAlpha ta2 = m_spriteBossName.GetComponent<TweenAlpha>();
        NGUIHelper.ResetUITween(ta2, false, true, 0.0f, true);
        ta2.onFinished.Add(new EventDelegate(this, "WallDisApperComplete"));
    }

    void WallDisApperComplete()
    {
        blackTexture.gameObject.SetActive(false);
        // The boss behaviour is told first, then the stored callback runs.
        UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.BossPanelEventComplete();

        if(m_Action != null)
        {
            m_Action();
        }

        // Runs a full collection and unloads unreferenced assets before telling the base panel the
        // animation has ended.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        AnimationEndSuccess();
    }
    /// <summary>
    /// フラッシュするBossエフェクトをセット
    /// </summary>
    public void SetFlashBossEffect()
    {
        UISprite uispr = SetBossEffectSprite(true);
        if (uispr != null)
        {
            TweenAlpha ta = uispr.GetComponent<TweenAlpha>();
            if (ta != null)
            {
                // Setting both value and to to 1 and playing in reverse fades the flash sprite
                // from full opacity toward the tween's from value.
                ta.value = 1.0f;
                ta.to    = 1.0f;
                ta.PlayReverse();
                StartCoroutine(BossEffectEnd(ta));
            }
        }
    }

    public void StartBossNameEffect()
    {
        StartCoroutine(BossNameShakeEvent());
    }

    /// <summary>
    /// 揺れるエフェクト
    /// </summary>
    IEnumerator BossNameShakeEvent()
    {
        yield return null;
        // X and Y are parallel 24-entry offset tables in world units, indexed together each frame.
        float[] X   = new float[]{0.0f,-0.011f,0.011f,0.0f,-0.011f,0.011f,0.0f,-0.011f,0.011f,0.0f,-0.011f
            ,0.011f,0.0f,-0.011f,0.011f,0.0f,-0.011f,0.011f,0.0f,-0.011f,0.011f,0.0f,-0.011f,0.011f};
        float[] Y   = new float[]{-0.007f,0.007f,0.0f,-0.005f,0.007f,0.0f,-0.007f,0.007f,0.0f,-0.007f,0.007f
            ,0.0f,-0.007f,0.007f,0.0f,-0.005f,0.007f,0.0f,-0.007f,0.007f,0.0f,-0.007f,0.007f,0.0f};

        int MaxReCount = 2;
        int reCount = 0;

        int MaxCount = X.Length;
        int count = 0;

	Transform textTran = m_spriteBossName.transform;
	Vector3 basePos = textTran.position;

	// Each pass writes indices 0 through 24, and 24 wraps to 0 through the modulo, so one pass
	// lasts 25 frames. The loop breaks when reCount reaches MaxReCount of 2, giving 50 frames of
	// shake.
	while(true)
	{
		textTran.position = basePos + Vector3.up * Y[count%MaxCount] + Vector3.right * X[count%MaxCount];

		yield return null;
		if(count++ == MaxCount)
		{
			if(MaxReCount == ++reCount) break;
			count = 0;
		}
	}
	
	// The name returns to its starting world position and holds for one second before the exit
	// sequence begins.
	textTran.position = basePos;
	yield return new WaitForSeconds(1.0f);
	DisApperStart();
    }

  

    public override void OnDestroy()
    {
        MomoryReset();
        base.OnDestroy();
    }


    void Update()
    {

        if (m_tranTextParent != null)
        {
            // isOnlyOnceInit keeps the sound to a single play even if the text group is toggled
            // again.
            if (m_tranTextParent.gameObject.activeSelf && isOnlyOnceInit == false)
            {
                isOnlyOnceInit = true;

                UnitySingleton<AudioManager>.instance.PlaySound ("BossApear");
            }
        }
        
    }
}

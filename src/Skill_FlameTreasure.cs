/*
 * Lays out a row of m_FireTotalCount fire-wall animations centred on the camera at the player's
 * ground height, while a flash sprite cycles colours and the camera shakes. AwakeInit builds the
 * wall list once from the template and loaded copies. Init places the walls and raises the
 * player's sorting order above them, and ShowEffect plays them all. The first wall's completion
 * hides the effect, which stops the flash coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class Skill_FlameTreasure : Skill_StopSceneSkill
{
    public GameObject m_FireWall;
    public tk2dSprite m_FlashSprite;
    public int m_FireTotalCount = 10;
    public float m_FireIntervalX = 4.0f;
    public float m_FireCorrectionY = -1.0f;
    public float m_FlashClipTime = 0.3f;
    private List<tk2dSpriteAnimator> m_FireWallList = new List<tk2dSpriteAnimator>();
	
    protected override void AwakeInit()
    {
        base.AwakeInit();
        ResourceManager resMgr = UnitySingleton<ResourceManager>.instance;
        // The template itself is entry 0, so only m_FireTotalCount - 1 copies are loaded.
        // AddWallList adds only objects that carry a tk2dSpriteAnimator.
        AddWallList(m_FireWall);
        for (int i = 1; i < m_FireTotalCount; i++)
        {
            GameObject go = resMgr.LoadPrefap(m_FireWall, null);
            go.transform.parent = this.transform;
            AddWallList(go);
        }
        // animation end setup
        m_FireWallList[0].AnimationCompleted = FireWallAnimationCompleted;
    }

    protected override void Init()
    {
        base.Init();
        // position setup
        Vector3 fireStartPos = InGamePlayManager.instance.GETCamera.transform.position;
        this.Position = fireStartPos;
        Vector3 firePos = fireStartPos;
        firePos.y = InGamePlayManager.instance.GetPlayer.GroundPosition.y;
        // The offset uses integer division. With 10 walls at interval 4, 10/2 = 5 gives a start 20
        // left of the camera, so walls sit at -20, -16 … +16. With 9 walls, 9/2 = 4 gives -16 …
        // +16.
        firePos.x -= (m_FireTotalCount / 2) * m_FireIntervalX;

        // wall positoin setup
        for (int i = 0; i < m_FireTotalCount; i++)
        {
            tk2dSpriteAnimator fireAnimator = m_FireWallList[i];
            fireAnimator.transform.parent = this.transform;
            fireAnimator.transform.position = firePos + Vector3.right * (m_FireIntervalX * i) + Vector3.up * m_FireCorrectionY;
        }

        if (InGamePlayManager.instance.GetPlayer != null && m_FireWallList[0] != null)
        {
            // The player sprite goes one order above the first wall and the weapon one above that,
            // so both draw over the fire.
            InGamePlayManager.instance.GetPlayer.GETSprite.SortingOrder = m_FireWallList[0].GetComponent<tk2dSprite>().SortingOrder + 1;
            InGamePlayManager.instance.GetPlayer.GETWeaponSprite.SortingOrder = InGamePlayManager.instance.GetPlayer.GETSprite.SortingOrder + 1;
        }
    }

    private void FireWallAnimationCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // A zero-delay Invoke runs HideEffect outside the animator's callback instead of inside
        // it.
        Invoke("HideEffect", 0.0f);
    }

    private void AddWallList(GameObject go)
    {
        tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
        if (animator)
        {
            m_FireWallList.Add(animator);
        }
    }

    public override void ShowEffect()
    {
        base.ShowEffect();
        // sound setup
        UnitySingleton<AudioManager>.instance.PlaySound("PillarOfFire", false, 0.0f);
        ActiveSearch();

        for (int i = 0; i < m_FireTotalCount; i++)
        {
            m_FireWallList[i].Play();
        }

        // shake setup
        InGamePlayManager.instance.GETCamera.CameraShakeStart(CameraShakeType.Roll, false);

        // flash start
        StartCoroutine(FlashIEnumerator());
    }

    private IEnumerator FlashIEnumerator()
    {
        int index = 0;
        // Every colour gets alpha 0.3, so Color.clear becomes translucent black.
        Color[] colors = new Color[] { Color.white, Color.red, Color.clear };
        int length = colors.Length;
        for (int i = 0; i < length; i++)
        {
            colors[i].a = 0.3f;
        }
        // Each colour shows for m_FlashClipTime / 3 seconds, which is 0.1 s with the default. The
        // loop only ends when HideEffect stops all coroutines.
        float intervalTime = m_FlashClipTime / length;
        while (true)
        {
            m_FlashSprite.color = colors[(index++) % length];
            yield return new WaitForSeconds(intervalTime);
        }
    }

    public override void HideEffect()
    {
        StopAllCoroutines();
        CameraInDamage();
        base.HideEffect();
    }
}

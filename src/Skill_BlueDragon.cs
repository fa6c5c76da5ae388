/*
 * Runs a staged dragon skill. The dragon grows in through tweens while pinned to frame 0, wobbles
 * vertically, plays its animation and breathes fire. It then sets off a chain of explosions with a
 * rolling camera shake before fading out and hiding. Each stage starts the next one from its own
 * end, using coroutines started by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_BlueDragon : Skill_StopSceneSkill {

    public TweenPosition mFire;                     // 블루 드래곤의 불 역활

    public tk2dSpriteAnimator mAnimatorBlueDragon;  // 블루 드래곤이 입에 머금은 붉은 기운
    private Transform mBlueDragonTran;              // 드래곤 모습의 캐릭터
    private TweenPosition mtpBlueDragon;            // 다구에서 커질떄 Tween
    private TweenRotation mtrBlueDragon;            // NGUI 회전

    public GameObject mFlashAnimator;               // 전체를 비추는 Eff
    public Transform mExplosionGroup;               // 폭발을 일으킬 자식 그룹
    /// <summary>
    /// Filled in AwakeInit from the children of mExplosionGroup, and each one stays inactive until
    /// its turn.
    /// </summary>
    private List<tk2dSpriteAnimator> m2dAniList;    // 폭발을 일으킬 자식들

    public float ApperTime = 1;                     // 드래곤 Tween 출력 시간
    public float DisApperTime = 1;                  // 드래곤 Tween 해체 시간
    public int mWaitingCount = 4;                   // 비추는 횟수
    /// <summary>
    /// DragonWaiting cycles through these as vertical offsets from the start position; the array
    /// length sets one cycle.
    /// </summary>
    public float[] shakePosY = new float[] { 0, -0.01f, -0.02f, -0.01f }; // 흔들림 값 설정
    public float mExplosionInterval = 0.1f;         // 폭발 딜레이

    protected override void AwakeInit()
    {
        base.AwakeInit();

        mBlueDragonTran = mAnimatorBlueDragon.transform;
        mtpBlueDragon = mAnimatorBlueDragon.GetComponent<TweenPosition>();
        mtrBlueDragon = mAnimatorBlueDragon.GetComponent<TweenRotation>();

        m2dAniList = new List<tk2dSpriteAnimator>();
        NGUIHelper.TransToTypeList(mExplosionGroup, m2dAniList);
        for (int i = 0; i < m2dAniList.Count; i++)
        {
            m2dAniList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>납작하게 애니메이션을 멈추고 확장하기 </summary>
    public override void ShowEffect()
    {
        base.ShowEffect();
        ActiveSearch();

        // Clears any coroutine stage left over from an earlier showing, so the sequence starts
        // from the beginning.
        StopAllCoroutines();

        mAnimatorBlueDragon.Sprite.color = Color.white;

        if (IsInvoking("BlueDragonAnimationStopInvoke"))
            CancelInvoke("BlueDragonAnimationStopInvoke");
        // Every 0.1 s the animator is set back to frame 0 and stopped, which holds the dragon
        // still while the tweens grow it over ApperTime.
        InvokeRepeating("BlueDragonAnimationStopInvoke", 0.1f, 0.1f);

        NGUIHelper.ResetUITween(mtpBlueDragon, true, false, ApperTime);
        NGUIHelper.ResetUITween(mtrBlueDragon, true, false, ApperTime);
    }

    /// <summary> 1프레임 씩 넘기면서 멈추기 </summary>
    void BlueDragonAnimationStopInvoke()
    {
        mAnimatorBlueDragon.SetFrame(0);
        mAnimatorBlueDragon.Stop();
    }

    /// <summary> 거대화 끝나고 4번 흔들린 후 출발하기 </summary>
    public void DragonAppearEventEnd()
    {
        StartCoroutine("DragonWaiting");
    }

    /// <summary> 주기별로 번갈아 가면서 흔들리기 </summary>
    IEnumerator DragonWaiting()
    {
        int count = 0;
        Vector3 pos = mBlueDragonTran.position;
        int MaxCount = shakePosY.Length;
        // With four cycles of four offsets, waitCount is 16. The loop breaks once count reaches
        // 17, after 17 moves (about 1.7 s); the last move uses index 0, which is the zero offset
        // by default.
        int waitCount = mWaitingCount * MaxCount;

        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            mBlueDragonTran.position = (pos + (Vector3.up * shakePosY[count % MaxCount]));
            ++count;

            if (count > waitCount)
                break;
        }

        StartCoroutine("FireAnimation");
    }

    /// <summary> 불 애니메이션 작동하기 </summary>
    IEnumerator FireAnimation()
    {
        // The pinning invoke must end first, or it would reset the animation to frame 0 during
        // playback.
        CancelInvoke("BlueDragonAnimationStopInvoke");
        mAnimatorBlueDragon.Play();
        while (mAnimatorBlueDragon.Playing)
            yield return null;

        mFire.gameObject.SetActive(true);
        NGUIHelper.ResetUITween(mFire, true, false, 0, true);
        mFlashAnimator.SetActive(true);
        // Waits for the fire tween's own duration before the explosions start.
        yield return new WaitForSeconds(mFire.duration);

        StartCoroutine("ExplosionEffectStart");
    }

    IEnumerator ExplosionEffectStart()
    {
        mFire.gameObject.SetActive(false);
        CameraController.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, true);

        // Green scaled by 0.6 plus blue gives the colour (0, 0.6, 1) with alpha 1.6.
        Color damageColor = Color.green * 0.6f + Color.blue;

        int count = m2dAniList.Count;
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(mExplosionInterval);
            AudioManager.instance.PlaySound("BlueDragonFireBoom", false);
            tk2dSpriteAnimator ani = m2dAniList[i];
            ani.gameObject.SetActive(true);
            // Each explosion runs in its own coroutine, so they overlap. The loop takes about
            // count × mExplosionInterval seconds, for example 0.5 s for five children at 0.1.
            StartCoroutine("Explosion", ani);
            DamageAnimation(damageColor);
        }

        yield return new WaitForSeconds(0.5f);

        // The shake was started in looping mode above, so it needs this explicit stop.
        CameraController.instance.CameraShakeStop(0.01f);
        blueDragonFadeOut();
    }

    IEnumerator Explosion(tk2dSpriteAnimator ani)
    {
        ani.Play();
        while (ani.Playing)
            yield return null;

        ani.gameObject.SetActive(false);
    }

    void blueDragonFadeOut()
    {
        NGUIHelper.ResetUITween(mtpBlueDragon, false, false, DisApperTime, true);
        NGUIHelper.ResetUITween(mtrBlueDragon, false, false, DisApperTime, true);
        mFlashAnimator.SetActive(false);

        mAnimatorBlueDragon.SetFrame(0);
        // The tweens play back over DisApperTime while the sprite fades, and HideEffect is passed
        // by name to the fade.
        TK2DHelper.SpriteSubAlpha(mAnimatorBlueDragon.Sprite, DisApperTime, "HideEffect", true);
    }

    public override void HideEffect()
    {
        // CameraInDamage runs before the base hide logic.
        CameraInDamage();
        base.HideEffect();
    }
}

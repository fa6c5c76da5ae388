/*
 * Event boss that drops in, walks right to a stop point, then calls down two waves of lightning
 * across the screen before blinking out. ShowEffect resets state and fills a pool of ten lightning
 * animators. Update handles landing and walking, then starts the "Lightning" clip. endAnimation
 * starts LightningEvent once that clip ends; LightningEvent places pooled bolts, applies damage
 * after each wave and schedules StartSpriteScaleHide. That coroutine blinks the sprite and calls
 * HideEffect. isAttacking is shared by Update and endAnimation: once set, it freezes movement and
 * lets clip completion start the lightning.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 스테이지 7_2 이벤트 보스
/// </summary>
public class Skill_Python : Skill_BossSkillBase
{
    public GameObject pythonLightning;                          // 낙뢰 효과.
    public float m_ShakeTime;                                   // 쉐이크 시간.    
    public float stopXPos = 0;                                  // 이 위치에 도달하면 정지.
    /// <summary>
    /// Pool of bolt animators, built on the first ShowEffect and reused afterwards; LightningEvent
    /// reads ten entries from it.
    /// </summary>
    private List<tk2dSpriteAnimator> pythonLightningAnimatorList = new List<tk2dSpriteAnimator>(); //낙뢰 Sprite Array.

    private bool isAttacking = false;
    /// <summary>
    /// Makes the switch to kinematic happen only on the first grounded frame of each run.
    /// </summary>
    private bool isOnlyOnceInit = false;

    public GameObject mFlashAnimator;
    
    public override void ShowEffect()
    {
        // base.ShowEffect();해줘야됨 안그러면 에러남!!
        base.ShowEffect();

        // The pool is filled only when it is empty, so repeated shows keep the same ten bolt
        // objects as children of this boss.
        if (pythonLightningAnimatorList != null && pythonLightningAnimatorList.Count <= 0)
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject cacheObj = ResourceManager.instance.LoadPrefap(pythonLightning, gameObject);
                cacheObj.SetActive (false);   
                pythonLightningAnimatorList.Add (cacheObj.GetComponent<tk2dSpriteAnimator> ());
            }
        }

        isAttacking = false;
        isOnlyOnceInit = false;

        // Non-kinematic so the boss falls from its start point until the ground check reports
        // contact.
        rigidbody2D.isKinematic = false;
        Position = new Vector3(-5,5,0);

        TK2DHelper.PlayAnimation(gameObject, "Revert");

        // Movement stays off until Update sees ground.
        isMovePossible = false;
    }


    
   
    
    protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Clip completions before the attack starts, such as the end of the Revert clip, are
        // ignored.
        if (isAttacking)
        {
            mFlashAnimator.SetActive(true);
            StartCoroutine("LightningEvent");
        }
    }




    /// <summary>
    /// 낙뢰 이벤트
    /// </summary>
    private IEnumerator LightningEvent()
    {
        CameraController.instance.CameraShakeStart (CameraShakeType.Roll, true);
        
        float cameraInXLength = InGamePlayManager.instance.GETCamera.GETLineLengthForResolution (CameraResolutionDir.Dir_X);
        
        
        // Bolts are spaced a quarter of the camera's X length apart. With a length of 8 the
        // spacing is 2, and a wave lands at x = -0.5, 1.5, 3.5, 5.5 and 7.5.
        float resultXPos = cameraInXLength / 4f;
        cameraInXLength = -0.5f;
        // Running pool index across both waves: entries 0-4 serve the first wave and 5-9 the
        // second, which is why the pool holds ten.
        int maxLightningCount = 0;  // 나온 Count.
        int maxShowCount = 0;   // 2번 나올꺼임.

        while(maxShowCount < 2) {
            int currentCount = 0;   // 현재 LightningCount.

            while (currentCount < 5) {
                
                // A null pool slot is skipped, but the position and index still advance, so the
                // spacing of the other bolts is kept.
                if (pythonLightningAnimatorList [maxLightningCount] != null) {
                    
                    // Each bolt takes the camera's current Y so it appears within the view.
                    pythonLightningAnimatorList [maxLightningCount].transform.position = new Vector3 (cameraInXLength, InGamePlayManager.instance.GETCamera.transform.position.y, 0f);

                    pythonLightningAnimatorList [maxLightningCount].gameObject.SetActive (true);
                    pythonLightningAnimatorList [maxLightningCount].AnimationCompleted = null;
                    pythonLightningAnimatorList [maxLightningCount].AnimationCompleted = LightningComplete;
                    pythonLightningAnimatorList [maxLightningCount].PlayFromFrame (0);
               
                    // 사운드 추가되었음.
                    AudioManager.instance.PlaySound("PythonThunderstroke");

                }
           
                cameraInXLength = cameraInXLength + resultXPos;
                currentCount++;
                maxLightningCount++;
            }

            // Damage is applied half a second after the bolts of a wave appear.
            yield return new WaitForSeconds(0.5f);

            CameraInDamage();

            cameraInXLength = -0.5f;
            maxShowCount ++;
        }

        CameraController.instance.CameraShakeStop(0.01f);

        mFlashAnimator.SetActive(false);

        // Cancelling first leaves only one pending hide if an earlier one is still queued.
        if (IsInvoking ("StartSpriteScaleHide"))
            CancelInvoke ("StartSpriteScaleHide");

        Invoke("StartSpriteScaleHide", 1.0f);
    }


    /// <summary>
    /// Turns each bolt off when its clip ends so the pool entry can be reused on the next run.
    /// </summary>
    private void LightningComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {        
        // 다 비활성화 시켜준다.
        arg1.gameObject.SetActive (false);
    }
    
    
// -----------------------------------------------------------------------------------------------
    
// ----------------------  보스 가림막 효과  -----------------------------------------------------
#region  공격 시작시 가림
    private void StartSpriteScaleHide()
    {
        StartCoroutine("SpriteScaleHide");
    }

    // Python Scele Hide
    private IEnumerator SpriteScaleHide()
    {
        // Blinks the sprite: steps alternate clear and white every 0.025 seconds, and only white
        // steps are counted. Six white steps make twelve steps, about 0.3 seconds, before
        // HideEffect runs.
        float fDelay = 0.025f;
        int fadeCounter = 0;
        bool isClear = true;
        while(fadeCounter < 6)
        {
            tk2dSprite pythonSprite = GetComponent<tk2dSprite>();
            if(isClear)
            {
                TK2DHelper.instance.SetColor(pythonSprite, Color.clear);
            }
            else
            {
                TK2DHelper.instance.SetColor(pythonSprite, Color.white);
                fadeCounter++;
            }
            isClear = !isClear;

            yield return new WaitForSeconds(fDelay);
        }

        HideEffect();
    }
#endregion

    // 낙뢰 효과이므로 불필요함.
    private void StopShake()
    {
        InGamePlayManager.instance.GETCamera.CameraShakeStop(0.01f);
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
    }
    
    
    public override void HideEffect()
    {
        base.HideEffect();
    }
    
    

    protected override void Update () {

        // Once attacking, the boss no longer moves or rechecks ground.
        if (isAttacking)
            return;
        
        if (gcInstance != null && gcInstance.isGrounded)
        {
            isMovePossible = true;

            if (!isOnlyOnceInit)
            {
                isOnlyOnceInit = true;
                rigidbody2D.isKinematic = true;
            }
        }
        
        if(isMovePossible)
        {
            // Walks right at moveSpeed per second until local X passes stopXPos, then starts the
            // "Lightning" clip if it is not already playing.
            if (transform.localPosition.x > stopXPos)
            {
                isAttacking = true;
                
                if (!TK2DHelper.IsPlaying (gameObject, "Lightning"))
                    TK2DHelper.PlayAnimation (gameObject, "Lightning");
            }
            else
            {
                transform.position += (Vector3.right * (moveSpeed * Time.deltaTime));
            }
        }
    }
}

/*
 * Runs the scripted end-of-stage flag sequence. Start polls the flag's screen position every 0.01
 * s, and once the flag reaches the camera a chain of StepN methods takes over: each polls the
 * player's x against the camera, then cancels itself and starts the next. Update moves the player
 * right while isPlayerMove is set. Separately, the first weapon hit on the flag starts a chain of
 * hit effects. After the last effect, the flag animator steps through damaged, show and idle clips
 * by reassigning its AnimationCompleted handler.
 */
using UnityEngine;
using LANVAREX;

public class FlagEvent : MonoBehaviour
{
    const int MAX_HIT_EFFECT_COUNT = 5;//피격이펙트 갯수.

    /// <summary>
    /// flagAnimator drives the flag's own clips; cutAnimator is the animator of the most recently
    /// spawned hit effect.
    /// </summary>
    tk2dSpriteAnimator flagAnimator;
    tk2dSpriteAnimator cutAnimator;
    tk2dSpriteAttachPoint flagAttachPoint;

    GameObject hitEffect;

    StageInfo stageInfo;
    StageSelectType mapType;//맵

    /// <summary>
    /// Counts effects shown after the first one; the chain stops when it reaches
    /// MAX_HIT_EFFECT_COUNT.
    /// </summary>
    int currentHitEffectCount;//현재 피격된 갯수.
    float preClipFps;//원래 사용하던 클립Fps

    /// <summary>
    /// Guards the BGM fade in Step1FlowStop so it runs once.
    /// </summary>
    bool isOnlyOnceIn;
    /// <summary>
    /// Set by the first qualifying weapon hit so later hits don't start a second effect chain.
    /// </summary>
    bool isFirstInit;
    bool isPlayerMove;

    /// <summary>
    /// While true, PcMove leaves the player's current animation alone so jump and attack clips
    /// aren't replaced by running.
    /// </summary>
    bool isPlayerAttack;

    bool isPlayerSlowMotion;

    /// <summary>
    /// Reads the stage's map type once. Both tk2d components are optional, so their fields stay
    /// null when absent.
    /// </summary>
    void Awake()
    {
        stageInfo = InGamePlayManager.instance.GETCurrentStageInfo;
        mapType = stageInfo.MapType;
        isFirstInit = false;
        if (GetComponent<tk2dSpriteAnimator>())
        {
            flagAnimator = GetComponent<tk2dSpriteAnimator>();
        }

        if (GetComponent<tk2dSpriteAttachPoint>())
        {
            flagAttachPoint = GetComponent<tk2dSpriteAttachPoint>();
        }
        currentHitEffectCount = 0;
        preClipFps = 0f;
    }

	// Use this for initialization
	void Start ()
    {
        const float INVOKE_UP_FLOW_STOP_UPADTE_SEC = 0.01f;
        InvokeRepeating("Step1FlowStop",INVOKE_UP_FLOW_STOP_UPADTE_SEC, INVOKE_UP_FLOW_STOP_UPADTE_SEC);

        // Only Episode1 starts the NPC idle clip; the other map types leave the flag animator as
        // it is.
        switch (mapType)
        {
            case StageSelectType.StageSelect_Episode1:
                flagAnimator.Play("Flag_NPC_Idle");
                break;

            case StageSelectType.StageSelect_Episode2:
                break;

            case StageSelectType.StageSelect_Special:
                break;
        }

      
	}
    
    void Update()
    {
        if (isPlayerMove)
        {
            PcMove();
        }
    }

    /// <summary>
    /// Moves the player right at 4 units per second, scaled by Time.deltaTime so the speed doesn't
    /// depend on frame rate.
    /// </summary>
    void PcMove()
    {
        if (!isPlayerAttack)
        {
            InGamePlayManager.instance.GetPlayer.Action(CharacterAction.ACTION_RUN);
        }
        InGamePlayManager.instance.GetPlayer.transform.position += Vector3.right * (4f * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects whose name contains "Weapon" and that are on the player-weapon layer count
        // as hits.
        if (other.gameObject.name.Contains("Weapon") && other.gameObject.layer == LayerNumber.PCWeapoLayer)
        {
            if (!isFirstInit)
            {
                isFirstInit = true;
                ShowHitEffect();
            }
        }
    }

    void ShowHitEffect()
    {
        // Spawns the effect at the flag's first attach point. HitEffectAnimationComplete is passed
        // as the completion callback, which is what keeps the chain going.
        hitEffect = EffectManager.instance.ShowEffect("PC_ATTACTEFFECT", flagAttachPoint.attachPoints[0].position, null, HitEffectAnimationComplete);
        hitEffect.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(0f, 90f);
        AudioManager.instance.PlaySound(InGamePlayManager.instance.GetPlayerWeapon.HitSound[MathHelper.GetProbability(0, 2)]);

        tk2dSpriteAnimator cutAnimator = hitEffect.GetComponent<tk2dSpriteAnimator>();//현재 컷 애니메이션.

        if (cutAnimator)
        {
            this.cutAnimator = cutAnimator;

            // Saves the clip's original rate before raising it to 200, so it can be put back
            // later.
            preClipFps = this.cutAnimator.ClipFps;//Fps를 기억해 놓고,

            this.cutAnimator.ClipFps = 200f;//Fps를 올림.
        }

    }

    void HitEffectAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Trace: the first hit shows one effect. The completions at counts 0 to 4 each show
        // another, so six effects play in all. The completion at count 5 goes to the else branch.
        if (currentHitEffectCount < MAX_HIT_EFFECT_COUNT)
        {
            if (hitEffect.GetComponent<tk2dSpriteAnimator>())
            {
                cutAnimator = hitEffect.GetComponent<tk2dSpriteAnimator>();
                cutAnimator.ClipFps = preClipFps;//다시 Fps 원복
            }

            ShowHitEffect();
            ++currentHitEffectCount;
        }
        else
        {
            // Restores the rate only if one was saved, so a zero preClipFps is never written back.
            if (cutAnimator != null)
            {
                if (preClipFps > 0f)
                {
                    cutAnimator.ClipFps = preClipFps;//다시 Fps 원복

                }
            }
            NPCFlagDamaged();
        }
    }

    void NPCFlagDamaged()
    {
        flagAnimator.Play("Flag_NPC_Damaged");
        // The damaged clip's completion leads to the PC flag show clip.
        flagAnimator.AnimationCompleted = NPCFlagAnimationComplete;
    }

    void NPCFlagAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        PCFlagShow();
        // PCFlagShow has already assigned this handler. Because it stays attached, any later
        // completion of the idle clip plays idle again.
        flagAnimator.AnimationCompleted = PCFlagShowAnimationComplete;
    }

    void PCFlagShow()
    {
        // Creates a SoundController object and loads the fireworks particle. Both get their volume
        // from the stored SFXVOICE setting.
        GameObject go = new GameObject("SoundControllManager");
		go.AddComponent ("SoundController");
        GameObject obj = ResourceManager.instance.LoadPrefap(ParticlesPath.MainGameParicles + "MainGame_Fireworks_RocketRainbowSparkle");

        UtilManager.CallFunctionFromTarget(go, "MusicVolumeControll", CustomPlayerPrefs.GetFloatData(DataKey.SFXVOICE));
        UtilManager.CallFunctionFromTarget(obj, "SetVolume", CustomPlayerPrefs.GetFloatData(DataKey.SFXVOICE));

        flagAnimator.Play("Flag_PC_Show");
        flagAnimator.AnimationCompleted = PCFlagShowAnimationComplete;
    }

    void PCFlagShowAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        PCFlagIdle();
    }

    void PCFlagIdle()
    {
        flagAnimator.Play("Flag_PC_Idle");
    }

    void Step1FlowStop()//첫번째 단계 플로우 스탑.
    {
        // Fades the BGM over 1 s once the flag is within 2 units to the right of the camera.
        if (transform.position.x <= InGamePlayManager.instance.GETCamera.transform.position.x + 2f)
        {
            if (!isOnlyOnceIn)//한번만 들어와서 게임플로우 사운드를 서서히 줄인다.
            {
                isOnlyOnceIn = true;
                AudioManager.instance.StopSoundBgmFadeOut(1f);
            }
        }

        // When the flag reaches the camera's x, the polling stops and the player loses control
        // while the scripted run begins.
        if (transform.position.x <= InGamePlayManager.instance.GETCamera.transform.position.x)
        {
            CancelInvoke("Step1FlowStop");

            // Resets the time scale to 1 so the steps that follow run at normal speed.
            Time.timeScale = 1f;//게임상 실제시간초로 변환.

            UtilManager.CallFunctionFromTarget(InGamePlayManager.instance.GetPlayer.gameObject, "ResetAttack");

            InGamePlayManager.instance.GetPlayer.SetIsActionSwitch = false;

            InGamePlayManager.instance.GETIsPlayerFlagEvent = true;//이벤트 끝날때까지 컨트롤 풀너야함.

            UtilManager.instance.GameBackGroundFlowStop(true, 0f);

            isPlayerAttack = false;

            isPlayerMove = true;

            // Each step polls at 0.01 s and cancels itself by name before starting the next one.
            InvokeRepeating("Step2FlowStopAfterPcMove", 0.01f, 0.01f);
        }
    }

    void Step2FlowStopAfterPcMove()//두번째 단계 플로우 스탑.
    {
        // The player runs until it is 2 units left of the camera, then is launched upward with a
        // knockback of 14 and jumps.
        if (InGamePlayManager.instance.GetPlayer.transform.position.x >= InGamePlayManager.instance.GETCamera.transform.position.x - 2f)
        {
            CancelInvoke("Step2FlowStopAfterPcMove");

            isPlayerAttack = true;

            UtilManager.TakeKnockBack(InGamePlayManager.instance.GetPlayer.gameObject, KnockBackDir.KnockBack_Up, 0f, 14f);

            InGamePlayManager.instance.GetPlayer.Action(CharacterAction.ACTION_JUMP1);

            InvokeRepeating("Step3JumpAttackPosCheck", 0.01f, 0.01f);
        }
    }

    void Step3JumpAttackPosCheck()
    {
        if (InGamePlayManager.instance.GetPlayer.transform.position.x >= InGamePlayManager.instance.GETCamera.transform.position.x - 1.5f)
        {
            if (!isPlayerSlowMotion)
            {
                // Slow motion is triggered once, at 1.5 units left of the camera. The jump attack
                // follows at 1 unit.
                isPlayerSlowMotion = true;

                DataManager manager = DataManager.instance;
                // For chapters 1, 5, 6 and 10, the TakeFire sound is stopped from stage 6 onward.
                switch (manager.Chapter)
                {
                    case 1:
                    case 5:
                    case 6:
                    case 10:
                        if (manager.Stage >= 6)
                        {
                            AudioManager.instance.StopSound("TakeFire");
                        }
                        break;
                }
                CustomTimeManager.instance.PlaySlowMotion(0f, 2f, 0.25f);

            }
        }

        if (InGamePlayManager.instance.GetPlayer.transform.position.x >= InGamePlayManager.instance.GETCamera.transform.position.x - 1f)
        {
            CancelInvoke("Step3JumpAttackPosCheck");

            InGamePlayManager.instance.GetPlayer.GETCurrentPlaySoundIndex = 3;
            InGamePlayManager.instance.GetPlayer.AttackSound();

            // The lambda runs when the jump-attack clip completes. It blocks NPC touches, removes
            // the barricade, plays the jump-down clip and starts Step4.
            InGamePlayManager.instance.GetPlayer.Action(CharacterAction.ACTION_JUMP1ATTACK, (animator, clip)=>
            {
                if (Groups.instance.GETNPCGroup)
                {
                    Groups.instance.GETNPCGroup.SetActive(false);//NPC터치 막기
                }

                if (BarricadeManager.instance)
                {
                    GameObject.Destroy(BarricadeManager.instance.gameObject);
                }


                InGamePlayManager.instance.GetPlayer.Action(CharacterAction.ACTION_JUMPDOWN);

                InvokeRepeating("Step4FlowStopAfterPcMove", 0.01f, 0.01f);
            });
        }


    }

    void Step4FlowStopAfterPcMove()//네번째 단계 플로우 스탑.
    {
        // Landing clears isPlayerAttack, so PcMove switches the player back to the run animation.
        if(InGamePlayManager.instance.GetPlayer.isGrounded)
        {
            isPlayerAttack = false;
        }

        // At 3 units right of the camera, the player stops and idles for 1 s.
        if (InGamePlayManager.instance.GetPlayer.transform.position.x >= InGamePlayManager.instance.GETCamera.transform.position.x + 3f) 
        {
            CancelInvoke("Step4FlowStopAfterPcMove");

            InGamePlayManager.instance.GetPlayer.Action(CharacterAction.ACTION_IDLE);

            InGamePlayManager.instance.GETGameClearEvent = true;
            isPlayerMove = false;

            Invoke("Step5WaitPreMyFlagShow", 1f);
        }
    }

    void Step5WaitPreMyFlagShow()
    {
        CancelInvoke("Step5WaitPreMyFlagShow");

        InGamePlayManager.instance.GETGameClearEvent = false;
        isPlayerAttack = false;
        isPlayerMove = true;

        // The player resumes running until Step6's threshold.
        InvokeRepeating("Step6VictoryEvent", 0.01f, 0.01f);
    }

    void Step6VictoryEvent()
    {
        // The threshold is the camera's half-length on the X axis plus 3.5, not the camera
        // position used in the earlier steps.
        if (InGamePlayManager.instance.GetPlayer.transform.position.x >= InGamePlayManager.instance.GETCamera.GETHalfLineLengthForResolution(CameraResolutionDir.Dir_X) + 3.5f)
        {
            CancelInvoke("Step6VictoryEvent");
            isPlayerMove = false;
            AudioManager.instance.StopSound("HorseHoofSound");
            AudioManager.instance.StopSound("HorseHoofNoWindSound");

            InGamePlayManager.instance.GetPlayer.GameClearVictoryEvent(0f);
            // Removes only this component; the flag object and its animator stay.
            Destroy(this);
        }
    }

}

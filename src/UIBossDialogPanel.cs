/*
 * Plays the boss-fight conversation as a chain of coroutines. StartDialog loads the lines for the
 * current character, stage and state, and the touch background fades in. For each line, the
 * speaker's face and dialog box pop in by scale before the text is typed out. A tap on the
 * background finishes the typing, or, once PCDialogFinish or BOSSDialogFinish has opened input,
 * moves to the next line. After the last line, the background fades out, the completion callback
 * runs and the panel reports its animation finished; OnDestroy runs a callback that is still
 * pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LANVAREX;


/// <summary>
/// ボス戦会話2.40
/// </summary>

public class UIBossDialogPanel : UIPanelBase 
{
    public GameObject               skipButton;

    public UISprite                 pcFace;
    public UISprite                 pcDialogBox;
    public GameObject               pcDialogText;
    
    TypewriterEffect                pcDialogTypeWriter;
    UILabel                         pcDialogLabel;
        
    public UISprite                 bossFace;
    public UISprite                 bossDialogBox;
    public GameObject               bossDialogText;

    TypewriterEffect                bossDialogTypeWriter;
    UILabel                         bossDialogLabel;
    //　経常表示スプライト。
    public UISprite                 touchBG;

    /// <summary>
    /// Lines for the current conversation. currentDialogCount indexes this list, and each entry's
    /// playing value picks the side: 0 uses the boss widgets, any other value the player widgets.
    /// </summary>
    List<BossDialogInfo>            bossDialogList = new List<BossDialogInfo>();

    /// <summary>
    /// Set by PCDialogFinish or BOSSDialogFinish and cleared by the next advancing tap, so a tap
    /// during a pop-in or during typing cannot move ahead.
    /// </summary>
    private bool                    isTouchPossible = false;
    private bool                    isOnlyOnceEventStart = false;
    private int                     currentDialogCount = 0;
    private System.Action           dialogComplete;

    protected override void PopupClose( GameObject go )
    {
    }

    
	// Use this for initialization
	public override void Awake_Init () {
        base.Awake_Init();
  
	}

    public override void Init()
    {
        base.Init();

    }

    void DialogSkip(GameObject go)
    {
        // A paused game is resumed before the panel is hidden.
        if(Time.timeScale == 0.0f)
        {
            Time.timeScale = 1.0f;
        }

        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.BOSSDIALOG_PANEL);
    }

   

    void TouchNextFlow(GameObject go)
    {
        try
        {
            if (Time.timeScale == 0.0f)
            {
                Time.timeScale = 1.0f;
            }

            if (isTouchPossible)
            {
                isTouchPossible = false;
                // Example: with 3 lines, taps move the index to 1 and then 2, and the tap that
                // makes it 3 starts the fade-out instead of showing a line.
                currentDialogCount++;

                if (bossDialogList.Count == currentDialogCount)
                {
                    StartCoroutine("DialogFaceOut");
                }
                else
                {
                    if (bossDialogList[currentDialogCount].playing == 0)
                    {
                        // A box wider than 0.5 has already popped in (the pop-in leaves it near
                        // 0.975), so only the face and text are swapped. Otherwise the full face
                        // and box pop-in runs for that side.
                        if (bossDialogBox.transform.localScale.x > 0.5f)
                        {
                            bossFace.spriteName = bossDialogList[currentDialogCount].imageName;
                            bossDialogLabel.text = bossDialogList[currentDialogCount].textInfo;
                            bossDialogTypeWriter.ResetToBeginning();
                        }
                        else
                        {
                            BOSSFaceScaleOut();
                        }
                    }
                    else
                    {
                        if (pcDialogBox.transform.localScale.x > 0.5f)
                        {
                            pcFace.spriteName = bossDialogList[currentDialogCount].imageName;
                            pcDialogLabel.text = bossDialogList[currentDialogCount].textInfo;
                            pcDialogTypeWriter.ResetToBeginning();
                        }
                        else
                        {
                            PCFaceScaleOut();
                        }
                    }
                }
            }
            // タパした時タイピング中だった場合、タイピングを止めて全てを表示する
            else
            {
                // An empty label means the box has not settled yet, so the tap does nothing.
                if (bossDialogList[currentDialogCount].playing == 0)
                {
                    if (bossDialogLabel.text.Length > 0)
                    {
                        bossDialogTypeWriter.Finish();
                    }

                }
                else
                {
                    if (pcDialogLabel.text.Length > 0)
                    {
                        pcDialogTypeWriter.Finish();
                    }
                }
            }
        }
        catch
        {
            // Any exception raised while handling a tap hides the panel instead of propagating.
            UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.BOSSDIALOG_PANEL);
        }
    }

    /// <summary>
    /// ボス会話開始
    /// </summary>
    /// <param name="playingState">
    /// 監督官かプレイヤーかを確認
    /// 1:プレイヤー 0:監督官</param>
    public void StartDialog(BossDialogPlayingState playingState, System.Action reponse = null)
    {
        // A new callback replaces the old one even on a repeated call, before the once-only guard
        // returns.
        if(reponse != null)
        {
            dialogComplete = null;
            dialogComplete = reponse;
        }

        if (isOnlyOnceEventStart == true)
        {
            return;
        }

        // Listeners and the line list are set up only on the first call; later calls only update
        // the callback.
        isOnlyOnceEventStart = true;

        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(touchBG.gameObject, TouchNextFlow);
        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(skipButton, DialogSkip);

        bossDialogList.Clear();
        // The character ID string must parse as an integer, and the stage key is built as
        // <chapter>_<stage>.
        int charID          = int.Parse(Singleton<PlayerAccountManager>.instance.GETCharacterID);
        string currentStage = string.Format("{0}_{1}", UnitySingleton<DataManager>.instance.Chapter, UnitySingleton<DataManager>.instance.Stage);

        bossDialogList.AddRange(UnitySingleton<DataManager>.instance.GetBossDialogInfo(charID, playingState, currentStage));
        // With no lines, no coroutine starts, and the callback runs at once and is cleared.
        if(bossDialogList.Count > 0)
        {
            pcDialogTypeWriter = pcDialogText.GetComponent<TypewriterEffect>();
            pcDialogLabel = pcDialogText.GetComponent<UILabel>();
            pcDialogLabel.text = string.Empty;

            bossDialogTypeWriter = bossDialogText.GetComponent<TypewriterEffect>();
            bossDialogLabel = bossDialogText.GetComponent<UILabel>();
            bossDialogLabel.text = string.Empty;

            // The background starts transparent and inactive so that DialogFaceIn can fade it up
            // from zero.
            touchBG.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            touchBG.gameObject.SetActive(false);

            StartCoroutine("DialogFaceIn");
        }
        else if (dialogComplete != null)
        {
            dialogComplete();
            dialogComplete = null;
        }
    }

    IEnumerator DialogFaceIn()
    {
        yield return new WaitForEndOfFrame();
        float colorA = 0.0f;
        touchBG.gameObject.SetActive(true);
        // Alpha rises by 0.1 per frame, so the fade takes about ten frames; after that, the first
        // line's side pops in.
        while(touchBG.color.a < 1.0f)
        {
            colorA += 0.1f;
            touchBG.color = new Color(1.0f, 1.0f, 1.0f, colorA);
            yield return null;
        }

        if(bossDialogList[0].playing != 0)
        {
            PCFaceScaleOut();
        }
        else
        {
            BOSSFaceScaleOut();
        }
    }

    IEnumerator DialogFaceOut()
    {
        yield return new WaitForEndOfFrame();
        float colorA = 1.0f;
        touchBG.gameObject.SetActive(true);
        while (touchBG.color.a > 0.0f)
        {
            colorA -= 0.1f;
            touchBG.color = new Color(1.0f, 1.0f, 1.0f, colorA);
            yield return null;
        }

        // The callback runs once and is cleared, so OnDestroy does not run it a second time.
        if (dialogComplete != null)
        {
            dialogComplete();
            dialogComplete = null;
        }

        base.AnimationEndSuccess();
    }

    void PCFaceScaleOut()
    {
        // Each side pops in as a chain: the face grows from 0.5 to 1.2 and settles to 1.0, then
        // the dialog box does the same, then the text is set and typing restarts.
        pcFace.spriteName = bossDialogList[currentDialogCount].imageName;
        TweenScaleStart(true, pcFace.transform, 0.50f, 1.2f, PCFaceScaleIn);        
    }

    void PCFaceScaleIn()
    {
        TweenScaleStart(false, pcFace.transform, 1.20f, 1.0f, PCFaceScaleComplete);
    }

    void PCFaceScaleComplete()
    {
       PCDialogScaleOut();
    }

    void PCDialogScaleOut()
    {
        TweenScaleStart(true, pcDialogBox.transform, 0.50f, 1.2f, PCDialogScaleIn);  
    }

    void PCDialogScaleIn()
    {
        TweenScaleStart(false, pcDialogBox.transform, 1.20f, 1.0f, PCDialogScaleComplete);
    }

    void PCDialogScaleComplete()
    {
        // Text is set only after the box has settled, and input stays closed until PCDialogFinish
        // is called.
        pcDialogLabel.text = bossDialogList[currentDialogCount].textInfo;
        pcDialogLabel.gameObject.SetActive(true);
        pcDialogTypeWriter.ResetToBeginning();
    }

    public void PCDialogFinish()
    {
        isTouchPossible = true;
    }

    void BOSSFaceScaleOut()
    {
        bossFace.spriteName = bossDialogList[currentDialogCount].imageName;
        TweenScaleStart(true, bossFace.transform, 0.50f, 1.2f, BOSSFaceScaleIn);
    }

    void BOSSFaceScaleIn()
    {
        TweenScaleStart(false, bossFace.transform, 1.20f, 1.0f, BOSSFaceScaleComplete);
    }

    void BOSSFaceScaleComplete()
    {
        BOSSDialogScaleOut();
    }

    void BOSSDialogScaleOut()
    {
        TweenScaleStart(true, bossDialogBox.transform, 0.50f, 1.2f, BOSSDialogScaleIn); 
    }

    void BOSSDialogScaleIn()
    {
        TweenScaleStart(false, bossDialogBox.transform, 1.20f, 1.0f, BOSSDialogScaleComplete);
    }

    void BOSSDialogScaleComplete()
    {
        bossDialogLabel.text = bossDialogList[currentDialogCount].textInfo;
        bossDialogLabel.gameObject.SetActive(true);
        bossDialogTypeWriter.ResetToBeginning();
    }

    public void BOSSDialogFinish()
    {
        isTouchPossible = true;
    }

    public void TweenScaleStart(bool forward, Transform target,float beginScale, float endScale, System.Action response = null)
    {
        StartCoroutine(TweenScaleEvent(forward, target, beginScale, endScale, response));
    }

    /// <summary>
    /// At 0.075 per frame, growing from 0.5 stops once x reaches 1.2, after 10 frames at 1.25.
    /// Shrinking from 1.2 stops below 1.0, after 3 frames at 0.975. Z scale is set to 0, and scale
    /// restarts at beginScale, so overshoot does not carry over.
    /// </summary>
    IEnumerator TweenScaleEvent(bool forward, Transform target,float beginScale, float endScale, System.Action response = null)
    {
        // A null target ends the chain here, and response is never called.
        if(target == null)
        {
            yield break;
        }

        float scale = beginScale;
	    target.gameObject.SetActive(true);
	    target.transform.localScale = Vector3.right * scale + Vector3.up * scale;
       
	
        if (forward)
        {
            while (target.transform.localScale.x < endScale)
            {
                scale += 0.075f;
                target.transform.localScale = Vector3.right * scale + Vector3.up * scale;
                yield return null;
            }
        }
        else
        {
            while (target.transform.localScale.x > endScale)
            {
                    scale -= 0.075f;
                    target.transform.localScale = Vector3.right * scale + Vector3.up * scale;
                    yield return null;
            }
        }

        if(response != null)
        {
            response();
            response = null;
        }
    }

     public override void OnDestroy()
    {
        MomoryReset();
        base.OnDestroy();

         // If the panel is destroyed before the fade-out has run the callback, the caller is still
         // notified here, after the base teardown.
         if (dialogComplete != null)
         {
             dialogComplete();
             dialogComplete = null;
         }
    }
     
}

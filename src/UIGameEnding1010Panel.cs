/*
 * Plays the 10-10 ending as a series of comic panels: StartEnding fades in a background, loads the
 * ending-scene rows from DataManager, and steps through them, showing and tweening named
 * UITextures and typing each row's caption. Each step is a chain. SetNextAction places the
 * textures and starts their effects, and the first effect's completion handler sets the caption.
 * TextWriteFinished, when called, schedules ActionComplete after the row's wait time, and
 * ActionComplete moves to the next row or ends. Shared flags make each row register only one
 * completion handler and make some music and durations happen once. Skipping or finishing the last
 * row calls GameEndComplete, which stops pending work, runs the caller's callback and hides the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LANVAREX;

public class UIGameEnding1010Panel : UIPanelBase
{
    public UITexture fadeInBackGround;
    public GameObject skipButton;
    public UITexture[] cartoonsSprites;
    public GameObject textGo;
	public Transform whiteLightCull;
    /// <summary>
    /// Callback supplied to StartEnding; GameEndComplete runs it at most once and then clears it.
    /// </summary>
    private System.Action endCallBack = null;

    #region private callback
    /// <summary>
    /// Index of the row being played; the effects and completion handlers read the current row
    /// through it.
    /// </summary>
    private int currentActionCount = 0;
    private TypewriterEffect textTypeWriteEffect = null;
    private UILabel textLabel = null;
    private List<TableEndingSceneInfo> endingSceneInfos = new List<TableEndingSceneInfo>();
    /// <summary>
    /// Maps each cartoon texture's GameObject name to the texture, so scene rows can refer to
    /// images by name; filled in BackGroundFadeInComplete.
    /// </summary>
    private Dictionary<string, UITexture> cartoonsSpriteTable = new Dictionary<string, UITexture>();
    /// <summary>
    /// Set by the first StartEnding call, so later calls return at once.
    /// </summary>
    private bool isOnlyOnceIn = false;
    /// <summary>
    /// Cleared at the start of each row; the first effect that finds it false sets it and owns the
    /// row's completion handler, so one row gives one caption update.
    /// </summary>
    private bool isOnlyOnceTween = false;
    private bool isOnlyOnceComic04 = false;
    private bool isOnlyOnceFinalMusic = false;
    /// <summary>
    /// Built from the used character's id when a CharacterSelectBegin row is reached; that image
    /// and text then stand in for the row's own.
    /// </summary>
    private string selectCharacterImageName = string.Empty;
    private string selectCharacterImageText = string.Empty;

    /// <summary>
    /// While either flag is set, SetNextAction drives only the character image, using the row's
    /// first position and first effect.
    /// </summary>
    private bool isSelectCharacterBegin = false;
    private bool isSelectCharacterEnd = false;
    /// <summary>
    /// Tells the first fade-out of comic_04 apart from later ones.
    /// </summary>
    private bool isOnlyOnceComic04Second = false;
    #endregion
    #region Open / Close
    protected override void PopupClose(GameObject go)
    {
    }
    #endregion

    public override void Awake_Init()
    {
        base.Awake_Init();
    }

    public override void Init()
    {
        base.Init();
    }

    #region fadeinBackGound
    IEnumerator FadeInBackGround()
    {
        UnitySingleton<AudioManager>.instance.InGameSoundOff();

        var currentAlpha = 0.0f;

        while (fadeInBackGround.alpha < 1f)
        {
            // Adding 0.004 per frame from 0 takes about 250 frames to reach full opacity.
            currentAlpha += 0.004f;
            fadeInBackGround.color = new Color(1f, 1f, 1f, currentAlpha);
            yield return null;
        }

        // After a 2-second hold the skip button is shown and wired to GameSkip, and only then does
        // the panel sequence start.
        yield return new WaitForSeconds(2f);
        skipButton.SetActive(true);

        Singleton<NGUIHelper>.instance.UIEventListenerConfirm(skipButton, GameSkip, false);
		BackGroundFadeInComplete ();

        yield break;
    }
    #endregion
    #region game over
    /// <summary>
    /// Reached from the skip button or after the last row. Stopping coroutines and cancelling
    /// invokes first keeps a running fade or a scheduled ActionComplete from firing after the
    /// ending has closed.
    /// </summary>
    void GameEndComplete()
    {
        StopAllCoroutines();
        CancelInvoke();

        UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();

        if (endCallBack != null)
        {
            endCallBack();
            endCallBack = null;
        }

        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.BOSSDIALOG_PANEL);
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.GAME_ENDING_1010_PANEL);
    }

    void GameSkip(GameObject go)
    {
        GameEndComplete();
    }
    #endregion

    #region Cartoon Play

    void BackGroundFadeInComplete()
    {
        // The table is rebuilt on each call; Dictionary.Add throws if two textures share a
        // GameObject name.
        cartoonsSpriteTable.Clear();

        for (int i = 0; i < cartoonsSprites.Length; i++)
        {
            cartoonsSpriteTable.Add(cartoonsSprites[i].gameObject.name, cartoonsSprites[i]);
        }

        // SetText and the fade-out branches use these components, so they are fetched before the
        // first row runs.
        textLabel = textGo.GetComponent<UILabel>();
        textTypeWriteEffect = textGo.GetComponent<TypewriterEffect>();

        endingSceneInfos.Clear();
        endingSceneInfos.AddRange(UnitySingleton<DataManager>.instance.GetEndingSceneInfoList(GameEndingType.EndingScene_10_10));

        currentActionCount = 0;
        SetNextAction(currentActionCount);
    }

    /// <summary>
    /// Runs once per panel instance. A null callback leaves any callback already stored in place.
    /// </summary>
    public void StartEnding(System.Action endingEndCallBack = null)
    {
        if (isOnlyOnceIn == true)
            return;

        isOnlyOnceIn = true;

        if (endingEndCallBack != null)
        {
            endCallBack = endingEndCallBack;
        }
        StartCoroutine("FadeInBackGround");
    }

    /// <summary>
    /// Shows and animates the textures for row currentCount. The try block only checks the first
    /// image slot for the marker names. An exception there, such as from an empty image list, is
    /// swallowed and leaves the flags as they were.
    /// </summary>
    public void SetNextAction(int currentCount)
    {
        try
        {
            if (endingSceneInfos[currentCount].imageNameList[0] == "CharacterSelectBegin")
            {
                isSelectCharacterBegin = true;
                // Example: a used character with char_id 3020001 gives image name
                // 10_10_comic_3020001 and text id 13001574. An id outside the four cases keeps the
                // previous text.
                selectCharacterImageName = "10_10_comic_" + UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id;

                switch (UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id)
                {
                    case "3010001":
                        selectCharacterImageText = UnitySingleton<DataManager>.instance.GetText(13001573);
                        break;
                        
                    case "3020001":
                        selectCharacterImageText = UnitySingleton<DataManager>.instance.GetText(13001574);
                        break;
                    
                    case "3030001":
                        selectCharacterImageText = UnitySingleton<DataManager>.instance.GetText(13001575);
                        break;
                    
                    case "3040001":
                        selectCharacterImageText = UnitySingleton<DataManager>.instance.GetText(13001576);
                        break;
                }
            }
            else if(endingSceneInfos[currentCount].imageNameList[0] == "CharacterSelectEnd")
            {
                isSelectCharacterEnd = true;
            }
        }
        catch
        {
        }

        if (isSelectCharacterBegin == true || isSelectCharacterEnd == true)
        {
            // Character path: only the character image is placed and shown, at the row's first
            // position.
            SetTexturePosition(selectCharacterImageName, endingSceneInfos[currentCount].imagePosList[0]);
            SetTexture(selectCharacterImageName);
        }
        else
        {
            // Ordinary path: imageNameList and imagePosList are read in parallel, so each name
            // needs a position at the same index.
            for (int i = 0; i < endingSceneInfos[currentCount].imageNameList.Count; i++)
            {
                SetTexturePosition(endingSceneInfos[currentCount].imageNameList[i], endingSceneInfos[currentCount].imagePosList[i]);
                SetTexture(endingSceneInfos[currentCount].imageNameList[i]);
            }
        }

        // Reset so that the first effect started below registers this row's completion handler.
        isOnlyOnceTween = false;

        if (isSelectCharacterBegin == true || isSelectCharacterEnd == true)
        {
            var textureEffectType = GameEndingEffectType.None;

            // An End row clears both flags before its effect runs. Its completion handler then
            // treats it as an ordinary row and uses the row's own text, and the next row returns
            // to the ordinary path.
            if (isSelectCharacterEnd == true)
            {
                isSelectCharacterBegin = isSelectCharacterEnd = false;
            }
            
            textureEffectType = UtilManager.StringToEnum<GameEndingEffectType>(endingSceneInfos[currentCount].effectList[0]);
            

            SetEffect(selectCharacterImageName, textureEffectType);
        }
        else
        {

        
            // Targets and effects are paired by index; a target can also be All or None, which
            // SetEffect handles.
            for (int i = 0; i < endingSceneInfos[currentCount].effectTargetList.Count; i++)
            {
                var textureEffectType = UtilManager.StringToEnum<GameEndingEffectType>(endingSceneInfos[currentCount].effectList[i]);
                SetEffect(endingSceneInfos[currentCount].effectTargetList[i], textureEffectType);
            }
        }
    }

    /// <summary>
    /// Does nothing while the text object is hidden. Otherwise it replaces the label and restarts
    /// the typewriter from the beginning, even for an empty string.
    /// </summary>
    void SetText(string text)
    {
        if (textGo != null && textGo.activeSelf == true)
        {
            textLabel.text = text;
            textTypeWriteEffect.ResetToBeginning();
        }
    }

    /// <summary>
    /// Runs from Invoke after the row's wait time, and does not advance while the text object is
    /// hidden. Example: with 5 rows, after row 4 the count becomes 5, equals the list size, and the
    /// ending closes.
    /// </summary>
    void ActionComplete()
    {
        if (textGo != null && textGo.activeSelf == true)
        {
            currentActionCount++;

            if (endingSceneInfos.Count == currentActionCount)
            {
                GameEndComplete();
            }
            else
            {
                SetNextAction(currentActionCount);
            }
        }
    }

    /// <summary>
    /// Schedules the move to the next row using the current row's waitTimePreNextAction; returns
    /// early before any rows are loaded.
    /// </summary>
    public void TextWriteFinished()
    {
        if (endingSceneInfos.Count == 0)
            return;

        SetWaitTimePreNextAction(endingSceneInfos[currentActionCount].waitTimePreNextAction);
    }
    #endregion

    #region common method
    /// <summary>
    /// Both helpers index the table directly, so an unknown name throws KeyNotFoundException; in
    /// SetNextAction that happens outside any try block.
    /// </summary>
    void SetTexture(string textureName)
    {
        cartoonsSpriteTable[textureName].gameObject.SetActive(true);
    }

    void SetTexturePosition(string textureName, Vector3 texturePos)
    {
        cartoonsSpriteTable[textureName].transform.localPosition = texturePos;
    }

    /// <summary>
    /// Applies one effect to one named texture, or to every image of the current row when the
    /// target is All; None does nothing. The All branch supports only 0.5-second fades and
    /// registers no completion handler.
    /// </summary>
    void SetEffect(string target, GameEndingEffectType effectType)
    {
        if (target == "None")
            return;

        if (target == "All")
        {
            for (int i = 0; i < endingSceneInfos[currentActionCount].imageNameList.Count; i++)
            {
                var targetName = endingSceneInfos[currentActionCount].imageNameList[i];

                switch (effectType)
                {
                    case GameEndingEffectType.FadeIn:
                        {
                            var tweenAlpha = cartoonsSpriteTable[targetName].GetComponent<TweenAlpha>();

                            if (tweenAlpha == null)
                            {
                                tweenAlpha = cartoonsSpriteTable[targetName].gameObject.AddComponent<TweenAlpha>();
                            }

                            tweenAlpha.from = 0f;
                            tweenAlpha.to = 1f;
                            tweenAlpha.duration = 0.5f;
                            tweenAlpha.ignoreTimeScale = false;

                            NGUIHelper.SetTweenAlpha(tweenAlpha, tweenAlpha.from, tweenAlpha.to, tweenAlpha.duration);
                        }
                        break;
                    case GameEndingEffectType.FadeOut:
                        {
                            // Fading out clears the caption at once.
                            textLabel.text = string.Empty;
                            var tweenAlpha = cartoonsSpriteTable[targetName].GetComponent<TweenAlpha>();

                            if (tweenAlpha == null)
                            {
                                tweenAlpha = cartoonsSpriteTable[targetName].gameObject.AddComponent<TweenAlpha>();
                            }

                            tweenAlpha.from = 1f;
                            tweenAlpha.to = 0f;
                            tweenAlpha.duration = 0.5f;
                            tweenAlpha.ignoreTimeScale = false;

                            NGUIHelper.SetTweenAlpha(tweenAlpha, tweenAlpha.from, tweenAlpha.to, tweenAlpha.duration);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            // Errors in the single-target branch, such as an unknown texture name, are logged and
            // swallowed, so the rest of the row's effects still run.
            try
            {
                switch (effectType)
                {
                    case GameEndingEffectType.FadeIn:
                        {
                            // The first comic_04 fade-in switches the BGM to OPENING.
                            // isOnlyOnceComic04 is only set further down, when the duration is
                            // chosen, so later comic_04 fade-ins skip this step.
                            if (target.Contains("10_10_comic_04") && isOnlyOnceComic04 == false)
                            {
                                UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
								UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.OPENING, true);
                            }
                            // The first comic_08 fade-in hides the skip button and starts the
                            // TITLE track, so the ending can no longer be skipped from here.
                            if (target.Contains("10_10_comic_08") && isOnlyOnceFinalMusic == false)
                            {
                                isOnlyOnceFinalMusic = true;
                                skipButton.SetActive(false);
                                UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
                                UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.TITLE, false);
                            }

                            var tweenAlpha = cartoonsSpriteTable[target].GetComponent<TweenAlpha>();

                            if (tweenAlpha == null)
                            {
                                tweenAlpha = cartoonsSpriteTable[target].gameObject.AddComponent<TweenAlpha>();
                            }

                            // Only the first effect of a row wires the finish message; the NGUI
                            // tweener then sends FadeInComplete to this panel's GameObject when
                            // the fade ends.
                            if (isOnlyOnceTween == false)
                            {
                                isOnlyOnceTween = true;
                                Debug.Log("In and target is = " + target);
                                
                                tweenAlpha.eventReceiver = null;
                                tweenAlpha.callWhenFinished = string.Empty;
                                tweenAlpha.eventReceiver = gameObject;
                                tweenAlpha.callWhenFinished = "FadeInComplete";

                                
                            }

                            tweenAlpha.from = 0f;
                            tweenAlpha.to = 1f;
                            // Durations: comic_04 takes 3 seconds the first time and 0.5 seconds
                            // after that; white_light is set to alpha 0 before a 1-second fade;
                            // all other targets take 1 second.
                            if (target.Contains("10_10_comic_04"))
                            {
                                if (isOnlyOnceComic04 == false)
                                {
                                    isOnlyOnceComic04 = true;
                                    tweenAlpha.duration = 3f;
                                }
                                else
                                {
                                    tweenAlpha.duration = 0.5f;
                                }
                            }
							else if (target.Contains("white_light"))
							{
								cartoonsSpriteTable [target].alpha = 0;
								tweenAlpha.duration = 1f;
							}
							else
							{
								tweenAlpha.duration = 1f;
							}

                            tweenAlpha.ignoreTimeScale = false;

                            tweenAlpha.style = UITweener.Style.Once;

                            NGUIHelper.SetTweenAlpha(tweenAlpha, tweenAlpha.from, tweenAlpha.to, tweenAlpha.duration);

                            // comic_07 and comic_01_1 also get a roll shake while fading in; the
                            // two calls differ only in the last Shake flag.
                            if (target.Contains("10_10_comic_07"))
                            {
                                Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, cartoonsSpriteTable[target].transform, null, false);
                            }

                            if (target.Contains("10_10_comic_01_1"))
                            {
                                Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, cartoonsSpriteTable[target].transform, null, true);
                            }
                        }
                        break;

                    case GameEndingEffectType.FadeOut:
                        {
                            textLabel.text = string.Empty;
                            var tweenAlpha = cartoonsSpriteTable[target].GetComponent<TweenAlpha>();

                            if (tweenAlpha == null)
                            {
                                tweenAlpha = cartoonsSpriteTable[target].gameObject.AddComponent<TweenAlpha>();
                            }

                            if (isOnlyOnceTween == false)
                            {
                                isOnlyOnceTween = true;

                                tweenAlpha.eventReceiver = null;
                                tweenAlpha.callWhenFinished = string.Empty;
                                tweenAlpha.eventReceiver = gameObject;
                                tweenAlpha.callWhenFinished = "FadeOutComplete";
                            }

                            tweenAlpha.from = 1f;
                            tweenAlpha.to = 0f;
                            // Example: the first comic_04 fade-out takes 0.5 seconds because the
                            // flag is set after the check; every later one takes 2 seconds.
                            if (target.Contains("10_10_comic_04"))
                            {
                                if (isOnlyOnceComic04Second == true)
                                {
                                    tweenAlpha.duration = 2f;
                                }
                                else
                                {
                                    tweenAlpha.duration = 0.5f;
                                }
                                
                                isOnlyOnceComic04Second = true;
                            }
                            else
                            {
                                tweenAlpha.duration = 0.5f;
                            }

                            tweenAlpha.ignoreTimeScale = false;

                            tweenAlpha.style = UITweener.Style.Once;

                            NGUIHelper.SetTweenAlpha(tweenAlpha, tweenAlpha.from, tweenAlpha.to, tweenAlpha.duration);
                        }
                        break;
                    case GameEndingEffectType.ScaleIn:
                        {
                            var tweenScale = cartoonsSpriteTable[target].GetComponent<TweenScale>();

                            if (tweenScale == null)
                            {
                                tweenScale = cartoonsSpriteTable[target].gameObject.AddComponent<TweenScale>();
                            }

                            if (isOnlyOnceTween == false)
                            {
                                isOnlyOnceTween = true;

                                tweenScale.eventReceiver = null;
                                tweenScale.callWhenFinished = string.Empty;
                                tweenScale.eventReceiver = gameObject;
                                tweenScale.callWhenFinished = "ScaleInComplete";
                            }

                            // comic_06_2 grows from zero to full size in 0.25 seconds and then
                            // shakes with SecondShake as the delegate; other targets zoom from 1
                            // to 10 times their size in 0.5 seconds.
                            if (target.Contains("10_10_comic_06_2"))
                            {
                                tweenScale.from = Vector3.zero;
                                tweenScale.to = Vector3.one;
                                tweenScale.duration = 0.25f;
                            }
                            else
                            {
                                tweenScale.from = Vector3.one;
                                tweenScale.to = Vector3.one * 10f;
                                tweenScale.duration = 0.5f;
                            }

                            tweenScale.ignoreTimeScale = false;

                            NGUIHelper.SetTweenScale(tweenScale, tweenScale.from, tweenScale.to, tweenScale.duration);

                            if (target.Contains("10_10_comic_06_2"))
                            {
                                Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, cartoonsSpriteTable[target].transform, SecondShake, false);
                            }
                        }
                        break;
                    // Active, DeActive and the shakes have no tween to wait for, so the first of
                    // them in a row calls its completion handler at once.
                    case GameEndingEffectType.Active:
                        cartoonsSpriteTable[target].gameObject.SetActive(true);
                        if (isOnlyOnceTween == false)
                        {
                            isOnlyOnceTween = true;

                            ActiveComplete();
                        }
                        break;
                    case GameEndingEffectType.DeActive:
                        cartoonsSpriteTable[target].gameObject.SetActive(false);

                        if (isOnlyOnceTween == false)
                        {
                            isOnlyOnceTween = true;

                            DeActiveComplete();
                        }
                        break;
                    case GameEndingEffectType.Shake_Rolling:
                    {
                        if (isOnlyOnceTween == false)
                        {
                            isOnlyOnceTween = true;

                            IgnoreComplete();
                        }

                        Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, cartoonsSpriteTable[target].transform, null, true);
                    }
                    break;
                    case GameEndingEffectType.Shake_Vertical:
                    {
                        if (isOnlyOnceTween == false)
                        {
                            isOnlyOnceTween = true;

                            IgnoreComplete();
                        }
                        Singleton<NGUIHelper>.instance.ShakeEnding(CameraShakeType.Vertical, cartoonsSpriteTable[target].transform, true, null, true);
                    }
                    break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.Log("exception is = " + e.Message);
            }
        }
    }

    /// <summary>
    /// Second roll shake on comic_06_2, passed to Shake as the delegate for its scale-in; it passes
    /// no delegate itself.
    /// </summary>
    void SecondShake()
    {
        Singleton<NGUIHelper>.instance.Shake(CameraShakeType.Roll, cartoonsSpriteTable["10_10_comic_06_2"].transform, null, false);
    }

    /// <summary>
    /// Finish message named in SetEffect. While the begin flag is set, the character's text is
    /// shown in place of the row's jpText.
    /// </summary>
    void FadeInComplete()
    {
        if (isSelectCharacterBegin == true)
        {
            SetText(selectCharacterImageText);
        }
        else
        {
            SetText(endingSceneInfos[currentActionCount].jpText);
        }
    }

    /// <summary>
    /// A fade-out during the character section clears the begin flag and empties the caption. A row
    /// that includes comic_08 also hides the skip button and stops the BGM when its fade-out ends.
    /// </summary>
    void FadeOutComplete()
    {
        if (isSelectCharacterBegin == true)
        {
            isSelectCharacterBegin = false;
            SetText(string.Empty);
        }
        else
        {
            SetText(endingSceneInfos[currentActionCount].jpText);
        }

        if (endingSceneInfos[currentActionCount].imageNameList.Contains("10_10_comic_08") == true)
        {
            skipButton.SetActive(false);
            UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
        }
    }

    /// <summary>
    /// ScaleIn and Active completions leave the caption empty while the begin flag is set.
    /// </summary>
    void ScaleInComplete()
    {
        if (isSelectCharacterBegin == true)
        {
            SetText(string.Empty);
        }
        else
        {
            SetText(endingSceneInfos[currentActionCount].jpText);
        }
    }

    void ActiveComplete()
    {
        if (isSelectCharacterBegin == true)
        {
            SetText(string.Empty);
        }
        else
        {
            SetText(endingSceneInfos[currentActionCount].jpText);
        }
    }

    /// <summary>
    /// DeActive and shake completions always use the row's own text, whatever the flags are.
    /// </summary>
    void DeActiveComplete()
    {
        SetText(endingSceneInfos[currentActionCount].jpText);
    }

    void IgnoreComplete()
    {
        SetText(endingSceneInfos[currentActionCount].jpText);
    }

    /// <summary>
    /// Cancelling first keeps at most one ActionComplete pending, so a second TextWriteFinished for
    /// the same row restarts the wait instead of advancing twice.
    /// </summary>
    void SetWaitTimePreNextAction(float waitTime)
    {
        if (IsInvoking("ActionComplete"))
        {
            CancelInvoke("ActionComplete");
        }

        Invoke("ActionComplete", waitTime);
    }
    #endregion
    #region Destroy
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion
}

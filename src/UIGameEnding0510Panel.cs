/*
 * Plays a comic-style ending one scene at a time. StartEnding fades in a background;
 * BackGroundFadeInComplete then loads the scene list, and SetNextAction shows and positions each
 * scene's images and runs its effects through SetEffect. The first effect of a scene hooks a
 * completion handler, either a tween finish callback or a direct call, that types the scene's text
 * through SetText. TextWriteFinished then schedules ActionComplete, which advances
 * currentActionCount until the list runs out and GameEndComplete hides the panel. One-shot flags
 * stop reparenting, positioning and shakes from repeating across scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGameEnding0510Panel : UIPanelBase {
	
	/// <summary>
	/// FadeInBackGround raises its alpha from 0 to 1 before any scene starts.
	/// </summary>
	public UITexture fadeInBackGround;
	/// <summary>
	/// Wired to GameSkip and shown only after the background fade and a 2-second wait. It is hidden
	/// again once the scene containing 5_10_comic_04_1 finishes fading out.
	/// </summary>
	public GameObject skipButton;
	/// <summary>
	/// Looked up by GameObject name through cartoonsSpriteTable, so names must be unique and must
	/// match the image and target names in the scene data.
	/// </summary>
	public UITexture[] cartoonsSprites;
	/// <summary>
	/// Holds the UILabel and the TypewriterEffect. While it is inactive, SetText and ActionComplete
	/// do nothing, so the sequence does not advance.
	/// </summary>
	public GameObject textGo;
	
	/// <summary>
	/// New parent given to any ScaleIn target before it scales.
	/// </summary>
	public Transform whiteLightCull;
	/// <summary>
	/// New parent given to 5_10_comic_03_4 when it fades in.
	/// </summary>
	public Transform faceCull;
	
	/// <summary>
	/// GameEndComplete calls this at most once and then clears it.
	/// </summary>
	System.Action endCallBack;
	
	/// <summary>
	/// Index into endingSceneInfos of the scene now playing. SetEffect and the completion handlers
	/// read this field rather than taking a parameter.
	/// </summary>
	int currentActionCount;
	
	List<LANVAREX.TableEndingSceneInfo> endingSceneInfos = new List<LANVAREX.TableEndingSceneInfo>();
	Dictionary<string, UITexture> cartoonsSpriteTable = new Dictionary<string, UITexture>();
	
	TypewriterEffect textTypeWriteEffect;
	UILabel textLabel;
	
	/// <summary>
	/// Makes StartEnding one-shot. The flag is never reset, so a second call on the same panel does
	/// nothing.
	/// </summary>
	bool isOnlyOnceIn = false;
    /// <summary>
    /// One guard for each named shake target. Once set, a guard stays set for the whole ending, so
    /// each named shake starts only once.
    /// </summary>
    bool isRollingComicText01 = false;
    bool isRollingComicText02 = false;
    bool isRollingComicText03 = false;
    bool isRollingComic03_3_2 = false;
    bool isRollingComic03_2 = false;
	/// <summary>
	/// Make SetTexturePosition move the parent of these two groups only the first time they appear.
	/// </summary>
	bool isOnlyOnceComic_03_3_2Init = false;
    bool isOnlyOnceComic_03_2Init = false;
    /// <summary>
    /// SetNextAction resets this for each scene. The first single-target SetEffect call that finds
    /// it false claims it, so only that effect hooks the handler that sets the scene's text.
    /// </summary>
    bool isOnlyOnceTween = false;
    
    /// <summary>
    /// Left empty so the generic popup-close path does nothing for this panel.
    /// </summary>
    protected override void PopupClose(GameObject go)
    {
    	
    }

    public override void Awake_Init()
    {
        base.Awake_Init();   
         		
    }

    public override void Init()
    {
		base.Init();		
    }
	
    /// <summary>
    /// Each frame adds 0.004 alpha, so the fade takes about 250 frames (1 / 0.004) before the
    /// 2-second wait.
    /// </summary>
    IEnumerator FadeInBackGround()
	{
		UnitySingleton<AudioManager>.instance.InGameSoundOff();
		
		float currentAlpha = 0.0f;
		
		while(fadeInBackGround.alpha < 1.0f)
		{
			currentAlpha += 0.004f;
			fadeInBackGround.color = new Color(1, 1, 1, currentAlpha);
			yield return null;
		}
		
		yield return new WaitForSeconds(2.0f);
		skipButton.SetActive(true);

		Singleton<NGUIHelper>.instance.UIEventListenerConfirm(skipButton, GameSkip, false);

		BackGroundFadeInComplete();
	}
	
	void GameEndComplete()
	{
		// Stops the fade coroutine and any pending ActionComplete, so nothing advances after the
		// ending closes, whether it ends normally or by skip.
		StopAllCoroutines();
		CancelInvoke();
		UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
		
		if(endCallBack != null)
		{
			endCallBack();
			endCallBack = null;
		}
		
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.BOSSDIALOG_PANEL);
		UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.GAME_ENDING_0510_PANEL);
	}
	
	void GameSkip(GameObject go)
	{
		GameEndComplete();
	}
		
	void BackGroundFadeInComplete()
	{
		// The table is rebuilt from scratch. Dictionary.Add throws if two sprites share a
		// GameObject name.
		cartoonsSpriteTable.Clear();
		
		for(int i = 0; i < cartoonsSprites.Length; ++i)
		{
			cartoonsSpriteTable.Add(cartoonsSprites[i].gameObject.name, cartoonsSprites[i]);
		}
		
		textLabel = textGo.GetComponent<UILabel>();
        textTypeWriteEffect = textGo.GetComponent<TypewriterEffect>();

		endingSceneInfos.Clear();
		endingSceneInfos.AddRange(UnitySingleton<DataManager>.instance.GetEndingSceneInfoList(LANVAREX.GameEndingType.EndingScene_5_10));
	
		UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
		// Opening music for the ending. It is replaced by TITLE music when 5_10_comic_04_1 fades
		// in.
		UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.OPENING, true);
			
		// Starts at the first scene. The list must hold at least one entry, or SetNextAction
		// indexes past its end.
		currentActionCount = 0;
		SetNextAction(currentActionCount);
	}
	
	/// <summary>
	/// Entry point. The callback is kept only when non-null, so a null argument never clears one.
	/// The coroutine is started by name.
	/// </summary>
	public void StartEnding(System.Action endingEndCallBack = null)
	{
		if(isOnlyOnceIn) 
		{
			return;
		}
		
		isOnlyOnceIn = true;
        if(endingEndCallBack != null)
		{
			endCallBack = endingEndCallBack;
		}
		
		StartCoroutine("FadeInBackGround");
	}
	
	/// <summary>
	/// Shows and positions every image of the scene, then runs each effect. imagePosList must be at
	/// least as long as imageNameList, and effectList at least as long as effectTargetList, because
	/// both pairs are read with the same index. Callers pass currentActionCount, which SetEffect
	/// reads directly.
	/// </summary>
	public void SetNextAction(int currentCount)
	{
	
		for(int i = 0, _max = endingSceneInfos[currentCount].imageNameList.Count; i < _max; ++i)
		{
			SetTexturePosition(endingSceneInfos[currentCount].imageNameList[i], endingSceneInfos[currentCount].imagePosList[i]);
			
			SetTexture(endingSceneInfos[currentCount].imageNameList[i]);
		}
		
		isOnlyOnceTween = false;
		
		for(int k = 0, _max = endingSceneInfos[currentCount].effectTargetList.Count; k < _max; ++k)
		{
			// Effect names in the scene data are strings and are parsed into the enum here.
			LANVAREX.GameEndingEffectType type = UtilManager.StringToEnum<LANVAREX.GameEndingEffectType>(endingSceneInfos[currentCount].effectList[k]);
			
			SetEffect(endingSceneInfos[currentCount].effectTargetList[k], type);
		}
	}
	
	/// <summary>
	/// Ignored while textGo is inactive. Otherwise replaces the label text and restarts the
	/// typewriter from the first character.
	/// </summary>
	void SetText(string text)
	{
		if(textGo != null && textGo.activeSelf)
		{
			textLabel.text = text;
			textTypeWriteEffect.ResetToBeginning();
		}
	}
	
	/// <summary>
	/// Runs through Invoke after the scene's wait. Example: with 3 scenes the count goes 1, then 2,
	/// then 3; 3 equals Count, so the ending closes instead of calling SetNextAction.
	/// </summary>
	void ActionComplete()
	{
		if(textGo != null && textGo.activeSelf)
		{
			currentActionCount++;
			
			if(endingSceneInfos.Count == currentActionCount)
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
	/// Public so outside code can report that the text finished typing. It schedules ActionComplete
	/// after the current scene's waitTimePreNextAction.
	/// </summary>
	public void TextWriteFinished()
	{
		if(endingSceneInfos.Count == 0) 
		{
			return;
		}
		
		SetWaitTimePreNextAction(endingSceneInfos[currentActionCount].waitTimePreNextAction);
	}
	
	/// <summary>
	/// Throws KeyNotFoundException if no sprite has that name.
	/// </summary>
	void SetTexture(string textureName)
    {
    	cartoonsSpriteTable[textureName].gameObject.SetActive(true);
    }
    
    /// <summary>
    /// For the 5_10_comic_03_3_2 and 5_10_comic_03_2 groups, the position applies to the parent
    /// transform, and only from the first scene that lists them; later positions for those names
    /// are ignored. Any other name moves the sprite itself.
    /// </summary>
    void SetTexturePosition(string textureName, Vector3 texturePos)
    {
		if (textureName.Contains("5_10_comic_03_3_2"))
		{
			if (!isOnlyOnceComic_03_3_2Init)
			{
				isOnlyOnceComic_03_3_2Init = true;
				cartoonsSpriteTable[textureName].transform.parent.transform.localPosition = texturePos;
			}
			return;
		}
		else if (textureName.Contains("5_10_comic_03_2"))
		{
			if (!isOnlyOnceComic_03_2Init)
			{
				isOnlyOnceComic_03_2Init = true;
				cartoonsSpriteTable[textureName].transform.parent.transform.localPosition = texturePos;
			}
			return;
		}
		
		cartoonsSpriteTable[textureName].transform.localPosition = texturePos;
    }
    
    /// <summary>
    /// Target None does nothing. Target All fades every image of the current scene and hooks no
    /// completion handler, so that scene's text comes only from another target's effect. Any other
    /// value names one sprite.
    /// </summary>
    void SetEffect(string target, LANVAREX.GameEndingEffectType effectType)
    {
		if(target == "None")
		{
			return;
		}
		else if(target == "All")
		{
			for(int j = 0, jMax = endingSceneInfos[currentActionCount].imageNameList.Count; j < jMax; ++j)
			{
				string textureName = endingSceneInfos[currentActionCount].imageNameList[j];
				
				switch(effectType)
				{
					case LANVAREX.GameEndingEffectType.FadeIn:
					{	
						
						// Reuses the sprite's TweenAlpha or adds one, then runs a 0.5-second fade
						// from 0 to 1.
						TweenAlpha alpha = cartoonsSpriteTable[textureName].GetComponent<TweenAlpha>();
						
						if(alpha == null) 
						{
							alpha = cartoonsSpriteTable[textureName].gameObject.AddComponent<TweenAlpha>();
						}
						
						alpha.from = 0.0f;
						alpha.to = 1.0f;
						alpha.duration = 0.5f;
						alpha.ignoreTimeScale = false;									
								
						NGUIHelper.SetTweenAlpha(alpha, alpha.from, alpha.to, alpha.duration);
					}
					break;
					
					case LANVAREX.GameEndingEffectType.FadeOut:
					{	
						// Clears the current text before the images fade out.
						textLabel.text = string.Empty;
						
						TweenAlpha alpha = cartoonsSpriteTable[textureName].GetComponent<TweenAlpha>();
						
						if(alpha == null) 
						{
							alpha = cartoonsSpriteTable[textureName].gameObject.AddComponent<TweenAlpha>();
						}
						
						alpha.from = 1.0f;
						alpha.to = 0.0f;
						alpha.duration = 0.5f;
						alpha.ignoreTimeScale = false;														
								
						NGUIHelper.SetTweenAlpha(alpha, alpha.from, alpha.to, alpha.duration);
					}
					break;
					
					case LANVAREX.GameEndingEffectType.None:
					break;
				}				
			}
		}
		else
		{
			// Exceptions in the single-target path, such as one from an unknown target name, are
			// caught and logged instead of propagating.
			try
			{
				switch(effectType)
				{
					case LANVAREX.GameEndingEffectType.FadeIn:
					{
		    			// Switches to TITLE music, passing false where the opening music passed
		    			// true.
		    			if(target.Contains("5_10_comic_04_1"))
		    			{
							UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
							UnitySingleton<AudioManager>.instance.PlayNoAssetBundleBGM(AudioManager.PlayBGMType.TITLE, false);
		    			}
						// These two blink: PingPong keeps fading between 0 and 1, and they never
						// claim the completion handler.
						if(target.Contains("5_10_comic_01_2") || target.Contains("5_10_comic_03_1"))
						{
							TweenAlpha alpha = cartoonsSpriteTable[target].GetComponent<TweenAlpha>();
						
							if(alpha == null) 
							{
								alpha = cartoonsSpriteTable[target].gameObject.AddComponent<TweenAlpha>();
							}
							
							alpha.from = 0.0f;
							alpha.to = 1.0f;
							alpha.duration = 0.5f;
							alpha.ignoreTimeScale = false;
							
							alpha.style = UITweener.Style.PingPong;
								
							NGUIHelper.SetTweenAlpha(alpha, alpha.from, alpha.to, alpha.duration);
						}
						else
						{
							TweenAlpha alpha = cartoonsSpriteTable[target].GetComponent<TweenAlpha>();
						
							if(alpha == null) 
							{
								alpha = cartoonsSpriteTable[target].gameObject.AddComponent<TweenAlpha>();
							}
							
						
							// Only the scene's first effect registers FadeInComplete. The handler
							// is named by string and sent to this GameObject when the tween
							// finishes.
							if(!isOnlyOnceTween)
							{
								isOnlyOnceTween = true;
								Debug.Log("In and target is = "+target);
								alpha.eventReceiver = null;
								alpha.callWhenFinished = string.Empty;
								alpha.eventReceiver = this.gameObject;
								alpha.callWhenFinished = "FadeInComplete";
							}
							
							alpha.from = 0.0f;
							alpha.to = 1.0f;
							alpha.duration = 1.0f;
							alpha.ignoreTimeScale = false;	
							alpha.style = UITweener.Style.Once;												
							
							// Moved under faceCull before the fade starts.
							if(target.Contains("5_10_comic_03_4"))
							{
								cartoonsSpriteTable[target].transform.parent = this.faceCull;
							}
							
							NGUIHelper.SetTweenAlpha(alpha, alpha.from, alpha.to, alpha.duration);
						}
					}
					break;
						
					case LANVAREX.GameEndingEffectType.FadeOut:
                    {
                        textLabel.text = string.Empty;

                        TweenAlpha alpha = cartoonsSpriteTable[target].GetComponent<TweenAlpha>();

                        if (alpha == null)
                        {
                            alpha = cartoonsSpriteTable[target].gameObject.AddComponent<TweenAlpha>();
                        }

                        if (!isOnlyOnceTween)
                        {
                            isOnlyOnceTween = true;
                            alpha.eventReceiver = null;
                            alpha.callWhenFinished = string.Empty;
                            alpha.eventReceiver = this.gameObject;
                            alpha.callWhenFinished = "FadeOutComplete";
                        }

                        alpha.from = 1.0f;
                        alpha.to = 0.0f;
                        // Example: 5_10_comic_04_1 fades out over 1 second; any other target fades
                        // out over 0.5 seconds.
                        if (target.Contains("5_10_comic_04_1"))
                        {
                            alpha.duration = 1.0f;
                        }
                        else
                        {
                            alpha.duration = 0.5f;
                        }
                        alpha.ignoreTimeScale = false;
                        alpha.style = UITweener.Style.Once;

                        NGUIHelper.SetTweenAlpha(alpha, alpha.from, alpha.to, alpha.duration);
                    }
					break;

					case LANVAREX.GameEndingEffectType.ScaleIn:
					{	
						TweenScale scale = cartoonsSpriteTable[target].GetComponent<TweenScale>();
						
						if(scale == null) 
						{
							scale = cartoonsSpriteTable[target].gameObject.AddComponent<TweenScale>();
						}
                        
                        if (!isOnlyOnceTween)
                        {
                            isOnlyOnceTween = true;
                            scale.eventReceiver = null;
                            scale.callWhenFinished = string.Empty;
                            scale.eventReceiver = this.gameObject;
                            scale.callWhenFinished = "ScaleInComplete";
                        }

						// Grows from 1x to 10x in 0.5 seconds after being moved under
						// whiteLightCull.
						scale.from = Vector3.one;
						scale.to = Vector3.one * 10.0f;
						scale.duration = 0.5f;
						scale.ignoreTimeScale = false;			
						
						cartoonsSpriteTable[target].transform.parent = this.whiteLightCull;
											
						NGUIHelper.SetTweenScale(scale, scale.from, scale.to, scale.duration);		
					}
					break;
						
					case LANVAREX.GameEndingEffectType.Active:
					{
						cartoonsSpriteTable[target].gameObject.SetActive(true);
                        // There is no tween to wait on, so the text is set at once.
                        if (!isOnlyOnceTween)
                        {
                            isOnlyOnceTween = true;
                            ActiveComplete();
                        }
					}
					break;
						
					case LANVAREX.GameEndingEffectType.DeActive:
					{
						cartoonsSpriteTable[target].gameObject.SetActive(false);
                        if (!isOnlyOnceTween)
                        {
                            isOnlyOnceTween = true;
                            DeActiveComplete();
                        }
					}
                    break;
                    case LANVAREX.GameEndingEffectType.Shake_Rolling:
                    {
                        // Shakes never wait. The text is set immediately and the shake runs
                        // alongside it.
                        if (!isOnlyOnceTween)
                        {
                            isOnlyOnceTween = true;
                            IgnoreComplete();
                        }
                        // A return in these checks leaves SetEffect entirely, so a repeated shake
                        // on the same name is skipped.
                        if(target.Contains("5_10_comictext_01"))
						{
							if(isRollingComicText01) return;
							isRollingComicText01 = true;
						}
						if(target.Contains("5_10_comictext_02"))
						{
							if(isRollingComicText02) return;
							isRollingComicText02 = true;
						}
						if(target.Contains("5_10_comictext_03"))
						{
							if(isRollingComicText03) return;
							isRollingComicText03 = true;
						}
						if(target.Contains("5_10_comic_03_3_2"))
						{
							if(isRollingComic03_3_2) return;
							isRollingComic03_3_2 = true;

							// Moves the "5_10_comictext_02" panel under the same parent as this panel
							// so both move together with it.
							cartoonsSpriteTable["5_10_comictext_02"].transform.parent = cartoonsSpriteTable[target].transform.parent;
						}
						Singleton<NGUIHelper>.instance.Shake(LANVAREX.CameraShakeType.Roll, cartoonsSpriteTable[target].transform, null, true);
						break;
                    }
                    case LANVAREX.GameEndingEffectType.Shake_Vertical:
                    {
                        if (!isOnlyOnceTween)
                        {
                            isOnlyOnceTween = true;
                            IgnoreComplete();
                        }
                        if (target.Contains("5_10_comic_03_2"))
						{
							if(isRollingComic03_2) return;
							isRollingComic03_2 = true;
							// Gives 5_10_comic_03_3 the same parent as 5_10_comic_03_2 before the
							// shake, so the two stay together.
							cartoonsSpriteTable["5_10_comic_03_3"].transform.parent = cartoonsSpriteTable[target].transform.parent;
						}
						Singleton<NGUIHelper>.instance.ShakeEnding(LANVAREX.CameraShakeType.Vertical, cartoonsSpriteTable[target].transform, true, null, true);
						break;
                    }
				}
			}
			catch(System.Exception ex)
			{
				Debug.Log("exception is = "+ex.Message);
			}
		}
    }
    
    /// <summary>
    /// Finish handler named in the FadeIn case. It reads currentActionCount when the tween
    /// finishes.
    /// </summary>
    void FadeInComplete()
    {
    	SetText(endingSceneInfos[currentActionCount].jpText);
    }
    
    void FadeOutComplete()
    {
    	SetText(endingSceneInfos[currentActionCount].jpText);
    	// After the scene containing 5_10_comic_04_1 fades out, the skip button is hidden and the
    	// music stops.
    	if(endingSceneInfos[currentActionCount].imageNameList.Contains("5_10_comic_04_1"))
    	{
    		skipButton.SetActive(false);
    		UnitySingleton<AudioManager>.instance.StopNoAssetBundleBGM();
    	}
    }
    
    void ScaleInComplete()
    {
    	SetText(endingSceneInfos[currentActionCount].jpText);
    }
    
    void ActiveComplete()
	{
		SetText(endingSceneInfos[currentActionCount].jpText);
	}
	
	void DeActiveComplete()
	{
		SetText(endingSceneInfos[currentActionCount].jpText);
	}
	
	void IgnoreComplete()
	{
		SetText(endingSceneInfos[currentActionCount].jpText);
	}
	
    /// <summary>
    /// Cancelling first keeps at most one pending ActionComplete. A repeated finish signal restarts
    /// the wait instead of advancing twice.
    /// </summary>
    void SetWaitTimePreNextAction(float waitTime)
    {
		if(IsInvoking("ActionComplete"))
		{
			CancelInvoke("ActionComplete");
		}
	
		Invoke("ActionComplete", waitTime); 
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }	
}

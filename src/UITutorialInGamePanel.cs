/*
 * Runs the in-game tutorial panel. It pages through instruction images, filling their text labels,
 * and plays the failure sequence. On failure, the X mark blinks, the screen fades to black, and
 * the monster, barricade and item managers are rebuilt under the fade before it fades back out.
 * Then the stage's instruction pages are shown again. The close button on each page advances the
 * paging. After the last page, the background scroll and the player's run animation resume.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// U.I tutorial in game panel.
/// </summary>
public class UITutorialInGamePanel : UIPanelBase
{
	/// <summary>
	/// The in game tutorial texture.
	/// </summary>
	public GameObject[] tutorialTextures = null;
	/// <summary>
	/// The pre textrue.
	/// </summary>
	private GameObject preTexture = null;
	/// <summary>
	/// The index of the count.
	/// </summary>
	private int currentTextureCount = 0;
	/// <summary>
	/// The max texture count.
	/// </summary>
	private int maxTextureCount = 0;
	
	/// <summary>
	/// Only page objects whose name is in this list can be shown by TextureShow.
	/// </summary>
	private string[] textures = {"tutorial1_1", "tutorial2_1", "tutorial2_2", "tutorial3_1", "tutorial3_2", "tutorial3_3", "tutorial4_1", "tutorial5_1", "tutorial5_2"};
	
	private string[] tutorialTexturesName = null;
	private string[] tutorialTexturesInfo = null;
	
	public GameObject failRoot;
	public GameObject failXMarkSprite = null;
    public GameObject failFadeSprite = null;
	
	/// <summary>
	/// Makes sure the special text for the tutorial2_2 page is applied only the first time it is
	/// shown after each GetTutorialTextureEvent.
	/// </summary>
	private bool isTutorial2_2 = false;
	/// <summary>
	/// A running index into the info strings, used for Text1 on tutorial3 and tutorial5 pages, so
	/// consecutive pages of those groups take consecutive entries.
	/// </summary>
	private int sumCount = 0;
	
	protected override void PopupClose (GameObject go)
	{
	}
	
	/// <summary>
	/// Pauses the music and shows the fail overlay. It drops the pause panel's depth to 0 so the
	/// overlay draws above it; FailFadeReverseComplete restores that depth later.
	/// </summary>
	public void TutorialGameFail()
	{	

		UnitySingleton<AudioManager>.instance.PauseBGM(true);
		UnitySingleton<InGamePlayManager>.instance.GETActionPossible = true;
		
		failRoot.SetActive(true);

		
		Transform mainGamePausePanelTransform = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.MAINGAME_PAUSE_PANEL);
		if(mainGamePausePanelTransform != null)
		{
			UIGamePausePanel uiMainGamePausePanel = mainGamePausePanelTransform.GetComponent<UIGamePausePanel>();
			if(uiMainGamePausePanel)
			{
				uiMainGamePausePanel.SetDepth(0);
			}
		}
		
		StartCoroutine("MarkXTwinkle");
		
	}
	
	/// <summary>
	/// The mark toggles 6 times at 0.1 second steps, starting from hidden, so it ends visible after
	/// about 0.6 seconds. Then the fade runs from alpha 0 to 1 over 0.5 seconds. NGUI calls
	/// FailFadeForwardComplete by name when the fade finishes.
	/// </summary>
	private IEnumerator MarkXTwinkle()
	{
		int twinkleCount = 0;
		bool isActivate = true;
		
		while(twinkleCount < 6)
		{
			isActivate = (!isActivate);
			failXMarkSprite.SetActive(isActivate);
			
			yield return new WaitForSeconds(0.1f);
			
			twinkleCount++;
		}
		
		failFadeSprite.SetActive(true);
		TweenAlpha failFadeSpriteTweenAlpha = failFadeSprite.GetComponent<TweenAlpha>();
		if(failFadeSpriteTweenAlpha)
		{
			failFadeSpriteTweenAlpha.eventReceiver = gameObject;
			failFadeSpriteTweenAlpha.callWhenFinished = "FailFadeForwardComplete";
			NGUIHelper.SetTweenAlpha(failFadeSpriteTweenAlpha, 0f, 1f, 0.5f);
		}
		
		// The player body becomes kinematic so physics stops moving it during the reset.
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.rigidbody2D.isKinematic = true;
		
		yield break;
	}
	
	/// <summary>
	/// Runs while the screen is fully faded. It clears score and money, destroys the three manager
	/// components, resets the map and player, then builds fresh root objects carrying new managers.
	/// Destroy is deferred to the end of the frame, so old and new managers coexist briefly.
	/// </summary>
	private void FailFadeForwardComplete()
	{
		UnitySingleton<InGamePlayManager>.instance.ScoreMoneyReset();
		UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.ResetScoreMoney();
		
		failXMarkSprite.SetActive(false);
		
		Destroy(UnitySingleton<MonsterMananger>.instance);
		Destroy(UnitySingleton<BarricadeManager>.instance);
		Destroy(UnitySingleton<ItemManager>.instance);
		
		UnitySingleton<MapManager>.instance.TutorialMapReset();
		
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.PCReset();
			
		GameObject barricadeRootNode = new GameObject("BARRICADEGroup");
		barricadeRootNode.AddComponent<BarricadeManager>();
		barricadeRootNode.AddComponent<FlowScroll>();
		
		UnitySingleton<UtilManager>.instance.GameBackGroundFlowStop(true, 0f,true);
		


		GameObject monsterRootNode = new GameObject("NPCGroup");
		monsterRootNode.AddComponent<MonsterMananger>();
		
		GameObject itemRootNode = new GameObject("ITEMGroup");
		itemRootNode.AddComponent<ItemManager>();
	
		// Any pending fade-out is cancelled first, so a repeated failure still leaves only one
		// scheduled fade-out, 2 seconds later.
		if(IsInvoking("FadeOutStart"))
			CancelInvoke("FadeOutStart");
		
		Invoke("FadeOutStart", 2f);
	}
	
	private void FadeOutStart()
	{
		TweenAlpha tweenAlpha = failFadeSprite.GetComponent<TweenAlpha>();
        if(tweenAlpha)
        {
            tweenAlpha.eventReceiver = gameObject;
            tweenAlpha.callWhenFinished = "FailFadeReverseComplete";
            // The fade runs from alpha 1 back to 0 over 0.5 seconds, and FailFadeReverseComplete
            // is then called by name.
            NGUIHelper.SetTweenAlpha(tweenAlpha, 1f, 0f, 0.5f);
        }
	}
	
	private void FailFadeReverseComplete()
	{
		Transform mainGamePausePanelTransform = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.MAINGAME_PAUSE_PANEL);
		if(mainGamePausePanelTransform != null)
		{
			UIGamePausePanel uiMainGamePausePanel = mainGamePausePanelTransform.GetComponent<UIGamePausePanel>();
			if(uiMainGamePausePanel)
			{
				uiMainGamePausePanel.SetRevertDepth();
			}
		}
		
        UnitySingleton<AudioManager>.instance.PlayBGM("Tutorial_Intro", "Tutorial_Loop",false);
		
		// The stage number selects the index passed to TutorialActionController. Example: stage 3
		// gives 35; stages outside 1 to 5 keep 0.
		int texturesIndex = 0;
		switch(UnitySingleton<DataManager>.instance.Stage)
		{
			case 1 : texturesIndex = 12; break;
			case 2 : texturesIndex = 23; break;
			case 3 : texturesIndex = 35; break;
			case 4 : texturesIndex = 62; break;
			case 5 : texturesIndex = 86; break;
		}
		
		GetTutorialTextureEvent(UnitySingleton<TutorialActionController>.instance.GetTutorialInGameTexture(texturesIndex), UnitySingleton<TutorialActionController>.instance.GetTutorialInGameTextureInfos(texturesIndex));

	}
	
	/// <summary>
	/// Resets paging to the first page, sets the page count from the names array, and clears both
	/// the 2_2 flag and the Text1 counter. A null names array throws at Length.
	/// </summary>
	public void GetTutorialTextureEvent(string[] textures, string[] texturesInfo)
	{
		tutorialTexturesName = textures;
		tutorialTexturesInfo = texturesInfo;
		sumCount = 0;
		
		currentTextureCount = 0;
		maxTextureCount = textures.Length;
		isTutorial2_2 = false;
		
		TextureShow();
	}
	
	public override void Awake_Init ()
	{
		base.Awake_Init ();
	}
	
	public override void Init ()
	{
		base.Init ();
	}
	
	/// <summary>
	/// While pages remain, this hides the current page and shows the next. Otherwise it resumes the
	/// background scroll over 1 second, restarts the player run animation and ends the panel's
	/// animation.
	/// </summary>
	private void CloseButtonClicked(GameObject go)
	{
		if(currentTextureCount < maxTextureCount)
		{
			if(preTexture != null)
			{
				preTexture.SetActive(false);
			}
			
			TextureShow();
		}
		else
		{
			UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(true, 1f);
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.PlayRunAnimation();
			
			AnimationEndSuccess();
		}
	}

	/// <summary>
	/// Finds the first page object whose name equals the next requested name. It shows that page
	/// only if the name is also in the whitelist; if not, nothing is shown and the page counter
	/// does not advance. The outer break stops the search after the first name match either way.
	/// </summary>
	private void TextureShow()
	{
		for(int i=0;i<tutorialTextures.Length;i++)
		{
			string texturesName = tutorialTextures[i].transform.name;
			if(texturesName == tutorialTexturesName[currentTextureCount])
			{
				for(int j=0; j<textures.Length; j++)
				{
					if(texturesName == textures[j])
					{
						preTexture = tutorialTextures[i];

						if(texturesName == "tutorial2_2")
						{
							if(!isTutorial2_2)
							{
								isTutorial2_2 = true;
								
								Transform tutorialText1Transform = tutorialTextures[i].transform.FindChild("Text1");
						        if(tutorialText1Transform)
						        {
						            // This page's Text1 comes from entry 4, so the info array
						            // needs at least 5 entries whenever tutorial2_2 is requested.
						            tutorialText1Transform.GetComponent<UILabel>().text = tutorialTexturesInfo[4];
						        }
							}
						}
						else if(texturesName.Contains("tutorial3"))
						{
							// Example: pages tutorial3_1, 3_2 and 3_3 shown in a row get entries
							// 0, 1 and 2 in their Text1 labels.
							TextNullCheck(i, sumCount);
							sumCount++;
						}
						else if(texturesName.Contains("tutorial5"))
						{
							TextNullCheck(i, sumCount);
							sumCount++;
						}
						else
						{
							TextNullCheck(i);
						}
						
						// Assigning onClick replaces any earlier handler, so reshowing a page does
						// not stack clicks.
						UIEventListener.Get(tutorialTextures[i].transform.FindChild("CloseButton").gameObject).onClick = CloseButtonClicked;
						tutorialTextures[i].SetActive(true);
						currentTextureCount++;
						break;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Each label is filled only if the page has that child. Text1 takes the given index, which
	/// defaults to entry 0, while Text2 to Text4 always take entries 1 to 3.
	/// </summary>
	private void TextNullCheck(int count, int sumIndex = 0)
	{
		Transform tutorialText1Transform = tutorialTextures[count].transform.FindChild("Text1");
        if(tutorialText1Transform)
        {
            tutorialText1Transform.GetComponent<UILabel>().text = tutorialTexturesInfo[sumIndex];
        }
			
		Transform tutorialText2Transform = tutorialTextures[count].transform.FindChild("Text2");
        if(tutorialText2Transform)
        {
            tutorialText2Transform.GetComponent<UILabel>().text = tutorialTexturesInfo[1];
        }
			
		Transform tutorialText3Transform = tutorialTextures[count].transform.FindChild("Text3");
        if(tutorialText3Transform)
        {
            tutorialText3Transform.GetComponent<UILabel>().text = tutorialTexturesInfo[2];
        }
			
		Transform tutorialText4Transform = tutorialTextures[count].transform.FindChild("Text4");
        if(tutorialText4Transform)
        {
            tutorialText4Transform.GetComponent<UILabel>().text = tutorialTexturesInfo[3];
        }
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}

/*
 * Runs the card upgrade effect. Two cards fade in, move along iTween paths until they collide,
 * flash white, and then reveal the upgraded card with four labels shown one after another. The
 * step methods are public and not called within this panel, so their order depends on their
 * callers. UICardUpgradeShowCompleteCommand, registered under upgradePanelAlphaComplete, lets
 * UIFinalCardController reach the panel: with a callback it reports the collision, and without one
 * it reports the end of the move. Closing runs a chain of inventory commands and then destroys the
 * panel.
 */
using UnityEngine;
using LANVAREX;

/// <summary>
/// Routes the two Excute overloads to different panel steps. A null panel is logged, and the base
/// result is still returned.
/// </summary>
public class UICardUpgradeShowCompleteCommand : Command
{
	private UICardUpgradePanel cardUpgradePanel;
	
	public UICardUpgradeShowCompleteCommand(UICardUpgradePanel upgradeCardPanel)
	{
		if (upgradeCardPanel != null)
		{
			cardUpgradePanel = upgradeCardPanel;
		}
	}
	
	public override bool Excute ()
	{
		if (cardUpgradePanel != null)
		{
			cardUpgradePanel.CardITweenMoveComplete();
		}
		else
		{
			Debug.LogError("cardUpgradePanel instance is null");
		}
		
		return base.Excute ();
	}
	
	/// <summary>
	/// Collision step: runs CardCollisionEvent, then the caller's action at once, then the base
	/// with the action now null, so the base never receives it.
	/// </summary>
	public override bool Excute (System.Action action)
	{
		if (cardUpgradePanel != null)
		{
			cardUpgradePanel.CardCollisionEvent();
		}
		else
		{
			Debug.LogError("cardUpgradePanel instance is null");
		}
		
		if (action != null)
		{
			action();
			action = null;
		}
		
		return base.Excute (action);
	}
}

[AddComponentMenu("UI/UICardUpgradePanel")]
public class UICardUpgradePanel : UIPanelBase
{
	public UITexture cardFirst;
	public UITexture cardSecond;
	
	public UILabel cardFirstName;
	public UILabel cardSecondName;
	
	public GameObject whiteScreen;
	public GameObject lightRotation;
	public GameObject spark;
	
	public UIPanel leftMaskPanel;
	public UIPanel rightMaskPanel;
	
	public GameObject gak;
	public GameObject sung1;
	public GameObject sung2;
	public GameObject gong;
	
	public static string upgradePanelAlphaComplete = "upgradePanelAlphaComplete";
	
	private string srcCardId;
	public UILabel firstCardLevel;
	
	protected override void PopupClose (GameObject go)
	{
	}
	
	public override void Awake_Init()
	{
		base.Awake_Init();
		
		Singleton<CommandManager>.instance.Add(upgradePanelAlphaComplete, new UICardUpgradeShowCompleteCommand(this));
	}

    public override void Init()
    {
        base.Init();
    }

	public override void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(upgradePanelAlphaComplete);
	
		base.OnDestroy();
    }
	
	/// <summary>
	/// Keeps the source id for WhiteScreenComplete's upgrade lookup, and sizes both textures to 460
	/// by 600 at depth 2 before showing the first card.
	/// </summary>
	public void SetCardEvent( string srcCardID, string srcCardLoadName, string srcCardName, string desCardLoadName, string desCardName)
	{
		srcCardId = srcCardID;
		
		Texture2D cardFirstTextrue = Singleton<LobbyController>.instance.GetCardFromPath( srcCardLoadName );
		Texture2D cardSecondTextrue = Singleton<LobbyController>.instance.GetCardFromPath( desCardLoadName );
		cardFirst.mainTexture = cardFirstTextrue;
		cardFirst.width = 460;
		cardFirst.height = 600;
		cardFirst.depth = 2;
		
		cardSecond.mainTexture = cardSecondTextrue;
		cardSecond.width = 460;
		cardSecond.height = 600;
		cardSecond.depth = 2;
		
		cardFirstName.text = srcCardName;
		cardSecondName.text = desCardName;
		
		PlayCardUpgrade();
	}
	
	public void PlayCardUpgrade()
	{
		cardFirst.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Each component is added only if missing, so replays do not stack duplicates. Then the second
	/// card is shown.
	/// </summary>
	public void CardFirstAlphaComplete()
	{
		if (cardFirst.GetComponent<UICardUpgradeITweenEvent>()== null)
			cardFirst.gameObject.AddComponent<UICardUpgradeITweenEvent>();
		
		if (cardSecond.GetComponent<UICardUpgradeITweenEvent>()== null)
			cardSecond.gameObject.AddComponent<UICardUpgradeITweenEvent>();
		
		if (cardSecond.GetComponent<UIFinalCardController>()== null)
			cardSecond.gameObject.AddComponent<UIFinalCardController>();
		
		cardSecond.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The position tweens are removed so they do not fight the path moves, and the second card's
	/// collision check is armed before both moves start.
	/// </summary>
	public void CardSecondAlphaComplete()
	{
		Destroy( cardFirst.GetComponent<TweenPosition>() );
		Destroy( cardSecond.GetComponent<TweenPosition>() );
		cardSecond.GetComponent<UIFinalCardController>().GETIsCollision = true;
		
		cardFirst.GetComponent<UICardUpgradeITweenEvent>().TweenEventStart();
		cardSecond.GetComponent<UICardUpgradeITweenEvent>().TweenEventStart();
	}
	
	public void CardCollisionEvent()
	{
        UnitySingleton<AudioManager>.instance.PlaySound( "No17", false, 0.0f);
		spark.SetActive(true);
		
		// Each card moves under its mask panel and is toggled off and on so its components run
		// their enable logic under the new parent. For the second card, this also clears
		// UIFinalCardController's flags through OnEnable.
		cardFirst.transform.parent = leftMaskPanel.transform;
		cardFirst.gameObject.SetActive(false);
		cardFirst.gameObject.SetActive(true);
		
		cardSecond.transform.parent = rightMaskPanel.transform;
		cardSecond.gameObject.SetActive(false);
		cardSecond.gameObject.SetActive(true);
	}
	
	public void CardITweenMoveComplete()
	{
        UnitySingleton<AudioManager>.instance.StopSound( "No17" );
		whiteScreen.SetActive(true);
	
		spark.SetActive(false);
	}
	
	public void WhiteScreenComplete()
	{
		whiteScreen.SetActive(false);
		
		TweenAlpha tAlpha = whiteScreen.GetComponent<TweenAlpha>();
		if (tAlpha)
			tAlpha.enabled = true;
		
		lightRotation.SetActive(true);
		
		// Stops any iTween movement left on the first card before it is reused for the upgraded
		// card.
		if (cardFirst.GetComponent<iTween>())
		{
			Destroy(cardFirst.GetComponent<iTween>());
		}
		
		// The upgrade table gives the resulting card id for srcCardId, and that card's icon and
		// name replace the first card's image and label.
		TableSkillCardUpgrade upgradeCardInfo = UnitySingleton<DataManager>.instance.GetSkillCardUpgradeInfo(srcCardId);
        TableSkillCard desCardInfo = UnitySingleton<DataManager>.instance.GetSkillCardInfo(upgradeCardInfo.afterID, "1");

        Texture2D tex = Singleton<LobbyController>.instance.GetCardFromPath(NGUIResourcesPath.NGUICardPath.ToString() + desCardInfo.iconName);
        cardFirst.mainTexture = tex;
        cardFirst.width = 460;
        cardFirst.height = 600;
        cardFirst.depth = 2;

        cardFirstName.text = UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(desCardInfo.text1).nameText;
		firstCardLevel.text = "LV  1";
        cardFirst.transform.parent = this.transform;
        cardFirst.transform.localPosition = Vector3.zero;
        cardFirst.transform.localScale = Vector3.one * 0.5f;

        cardFirst.gameObject.SetActive(false);
        cardFirst.gameObject.SetActive(true);
		
		// The reused card grows from half size to full over 0.35 seconds after a 0.15 second
		// delay. Its finish callback starts the label sequence at gak.
		TweenScale ts = cardFirst.GetComponent<TweenScale>();
		ts.eventReceiver = this.gameObject;
		ts.callWhenFinished = "ResultCardTweenScaleComplete";
		ts.delay = 0.15f;
		ts.from = Vector3.one * 0.5f;
		ts.to = Vector3.one;
		ts.duration = 0.35f;
		NGUIHelper.ResetUITween(ts, true, false, 0.0f, true);
		
		
		UnitySingleton<DataManager>.instance.SetText(gak.GetComponent<UILabel>(), 13001370);
        UnitySingleton<DataManager>.instance.SetText(sung1.GetComponent<UILabel>(), 13001371);
        UnitySingleton<DataManager>.instance.SetText(sung2.GetComponent<UILabel>(), 13100050);
        UnitySingleton<DataManager>.instance.SetText(gong.GetComponent<UILabel>(), 13100051);

        // Hiding the mask panels also hides the second card, which is still parented under
        // rightMaskPanel.
        leftMaskPanel.gameObject.SetActive(false);
		rightMaskPanel.gameObject.SetActive(false);
	}
	
	public void ResultCardTweenScaleComplete()
	{
		gak.SetActive(true);
	}
	
	public void GakComplete()
	{
		sung1.SetActive(true);
	}
	
	public void Sung1Complete()
	{
		sung2.SetActive(true);
	}
	
	public void Sung2Complete()
	{
		gong.SetActive(true);
	}
	
	public void GongComplete()
	{
		Transform t = transform.FindChild("BlurTexture");
        if (t)
        {
            UIEventListener.SetOnClickEvent(t.gameObject, CloseEvent);
        }
	}
	
	/// <summary>
	/// Chains three commands through callbacks: refresh the lobby inventory list, sort the
	/// inventory, and revert the character info panel. Only after the last step does it unload
	/// assets and destroy this panel.
	/// </summary>
	private void CloseEvent( GameObject go )
	{
		Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelInventoryListFlush, InventoryItemSort);
	}
	
	private void InventoryItemSort()
	{
		Singleton<CommandManager>.instance.Excute(UIInventoryPanel.inventorySortFlush, InventoryItemSortComplete);
	}
	
	private void InventoryItemSortComplete()
	{
		Singleton<CommandManager>.instance.Excute(UIInventoryPanel.revertCharacterInfoPanel);
		Resources.UnloadUnusedAssets();
		Destroy (gameObject);
	}
}

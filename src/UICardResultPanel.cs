/*
 * Plays the reveal of a pulled gacha card and then opens the gacha result panel. gachaType and
 * multiGachaCount must be set before Reset, which restores the reveal's objects, loads the card
 * through SetCardInfo and schedules StartShakeEvent one second later. That call starts the shake
 * and the splinter phase. Update then widens the clip region each frame until the splinter time
 * runs out, and Explode scatters the fragment rigidbodies and shows the grade. ShowInfo arms a
 * click on the BlurTexture child, and its CloseEvent opens the result panel for the current pull.
 */
using UnityEngine;
using LANVAREX;


[AddComponentMenu("UI/UICardResultPanel")]
public class UICardResultPanel : UIPanelBase
{
	/// <summary>
	/// 애니메이션 대상 오브젝트.
	/// </summary>
    public GameObject m_AniParent;

	/// <summary>
	/// 카드 이미지.
	/// </summary>
    public UITexture m_CardTexture;

	/// <summary>
	/// 카드 백이미지.
	/// </summary>
	public UISprite m_CardBackSprite;

	/// <summary>
	/// 원본 이미지 의 넓이.
	/// </summary>
    private float m_fSpriteWidth;

	/// <summary>
	/// 원본 이미지 의 놓이.
	/// </summary>
    private float m_fSpritelHeight;

    private RollingShake m_shake = null;

	/// <summary>
	/// 진동 딜레이.
	/// </summary>
	public float m_shakePeriod = 0.02f;

	/// <summary>
	/// 폭발 힘.
	/// </summary>
	public float m_PriceForce = 10f;
	
	/// <summary>
	/// 카드 레벨 표시 라벨
	/// </summary>
	public UILabel mCardLevel;

	/// <summary>
	/// 조각 나는 판넬.
	/// </summary>
    public UIPanel m_splinterPanel;

	/// <summary>
	/// 조각 나는 이미지.
	/// </summary>
    public GameObject m_m_splinterSprite = null;

	/// <summary>
	/// 원본의 가로크기.
	/// </summary>
    private float m_PanelBaseWidth;

	/// <summary>
	/// 원본의 세로크기.
	/// </summary>
    private float m_PanelBaseHight;

	/// <summary>
	/// 조각나는 연출 시간.
	/// </summary>
    public float m_splinterAnimtionTime;

	/// <summary>
	/// 조각나는 연출 갱신 시간.
	/// </summary>
    private float m_splinterTimer;

	/// <summary>
	/// 조각나는 연출 상태 확인 변수.
	/// </summary>
    private bool m_isSplinterAnimation;

	/// <summary>
	/// 라이트 효과 오브젝트.
	/// </summary>
    public GameObject m_LightObject;

	/// <summary>
	/// 라이트 효과 오브젝트 + 회전
	/// </summary>
	public GameObject m_LightRotateObject;
	
	/// <summary>
	/// 폭발후 조각 이미지 부모 오브젝트
	/// </summary>
	public GameObject m_PieceParnet;

	/// <summary>
	/// 등급 표시 텍스트 라벨
	/// </summary>
	public UILabel cardImageName;

	/// <summary>
	/// 등급 표시 텍스트 부모 오브젝트
	/// </summary>
	public GameObject gradeTextParent;

	/// <summary>
	/// 등급 표시 텍스트 sprite
	/// </summary>
	public UISprite	m_GradeText;

    /// <summary>
    /// SubPanelController 스크립트
    /// </summary>
    public UISubPanelController subPanelController;
    
    /// <summary>
    /// Local positions of the fragment rigidbodies, recorded by Explode before force is applied.
    /// Reset writes them back so a replay starts from the assembled card.
    /// </summary>
    private Vector3[] cardFragmentLocalPositions;
	
	public static readonly string MultipleRepickCommand = "MultipleRepickCommand";
	
	private GachaType gachaType = GachaType.NONE;
	
	/// <summary>
	/// Index into the multi-pick booster log for the card being shown. CloseEvent decrements it
	/// after each result, so a count of 2 shows entry 2 first and leaves 1 for the next pass.
	/// </summary>
	private int multiGachaCount = 0;

	/// <summary>
	/// Button mode forwarded to the result panel. OpenGachaResultPanel replaces it with REPICK for
	/// the card at index 0 unless it is CLOSE.
	/// </summary>
	private GachaButtonType gachaButtonType = GachaButtonType.NONE;

	public int GETMultiGachaCount
	{
		get{ return multiGachaCount; }
	}
	
	protected override void PopupClose (GameObject go)
	{
	}
	
    /// <summary>
    /// 초기화.
    /// </summary>
	public override void Awake_Init()
	{
		base.Awake_Init();
		
		if (mCardLevel != null)
			mCardLevel.text = "Lv 1";
		
		gachaButtonType = GachaButtonType.NONE;
		
		// Registers this panel under MultipleRepickCommand so other code can reach it through the
		// command manager. OnDestroy removes the same key.
		Singleton<CommandManager>.instance.Add(MultipleRepickCommand, new UICardResultPanelMultipleRepickCommand(this));
	}

    public override void Init()
    {
        base.Init();
    }

	public void SetMultipleGachaCount(int count)
	{
		multiGachaCount = count;
	}
	
	public void SetExternalCall(GachaButtonType buttonType)
	{
		gachaButtonType = buttonType;
	}

	public void SetGachaType( GachaType type )
	{
		gachaType = type;
	}

	/// <summary>
	/// Must run after gachaType and multiGachaCount are set, because it calls SetCardInfo, which
	/// reads them.
	/// </summary>
	public void Reset()
	{
		m_AniParent.transform.localPosition = Vector3.zero;
		m_m_splinterSprite.transform.localPosition = Vector3.zero;
		m_splinterTimer = 0;
		m_isSplinterAnimation = false;
		
		m_CardBackSprite.GetComponent<UISprite>().spriteName	= "card";
		
		m_CardBackSprite.GetComponent<UISprite>().color = Color.white;
		
		// The card back's alpha tween is rewound to fade from 1 to 0 and left disabled, so nothing
		// fades before the explosion.
		TweenAlpha t = m_CardBackSprite.GetComponent<TweenAlpha>();
		t.from = 1.0f;
		t.to	= 0.0f;
		t.enabled = false;
		
		// BlurTexture stays visible, but its click handler is released, so a click during the
		// reveal does nothing until ShowInfo attaches CloseEvent.
		Transform tBlurTexture = transform.FindChild("BlurTexture");
		if (tBlurTexture)
		{
			tBlurTexture.gameObject.SetActive(true);
			UIEventListener.ReleaseListener(tBlurTexture.gameObject);
		}
		
		// Positions exist only after an earlier Explode, so on the first reveal this block is
		// skipped.
		if (cardFragmentLocalPositions != null && cardFragmentLocalPositions.Length > 0)
		{
			for (int i = 0; i < m_PieceParnet.transform.childCount; i++)
			{
				Transform pieceTransform = m_PieceParnet.transform.GetChild (i);
				if (pieceTransform)
				{
					pieceTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
					pieceTransform.localEulerAngles = Vector3.zero;
					// Child i is paired with the i-th recorded position. Velocity and rotation are
					// cleared so a piece does not keep its last flight.
					pieceTransform.localPosition = cardFragmentLocalPositions[i];
				}
			}
		}
		
		m_PieceParnet.SetActive (false);
		
		m_m_splinterSprite.SetActive (true);
		
		m_LightRotateObject.SetActive (false);
		
		gradeTextParent.SetActive (false);
		
		m_LightObject.SetActive (false);
		
		m_GradeText.GetComponent<UISprite>().color = Color.white;
		m_GradeText.transform.localScale = Vector3.one * 3.0f;
		
		// The card back's size is the target that SetPanelSize grows the clip region toward.
		m_fSpriteWidth	= m_CardBackSprite.width;
		m_fSpritelHeight	= m_CardBackSprite.height;
		
		// The clip region restarts at 100 by 120 around its existing centre, and those sizes are
		// stored as the start of the blend.
		Vector4 tSplinterPanelRegion = m_splinterPanel.baseClipRegion;
		tSplinterPanelRegion.z = 100.0f;
		tSplinterPanelRegion.w = 120.0f;
		
		m_PanelBaseWidth = tSplinterPanelRegion.z;
		m_PanelBaseHight = tSplinterPanelRegion.w;
		
		m_splinterPanel.baseClipRegion = tSplinterPanelRegion;
		
		
		SetCardInfo ();
		
		m_splinterPanel.gameObject.SetActive(false);
		subPanelController.ExternalSetPanel(null);
		
		// Cancelling any pending call keeps only one StartShakeEvent queued if Reset runs again
		// within the one-second wait.
		if (IsInvoking ("StartShakeEvent"))
			CancelInvoke("StartShakeEvent");
		
		Invoke ("StartShakeEvent", 1.0f);
	}

	/// <summary>
	/// Setting m_isSplinterAnimation is what lets Update start counting. The shake component is
	/// added to m_AniParent once, reused on later reveals, and set to return to its base position.
	/// </summary>
	private void StartShakeEvent()
	{
		m_splinterPanel.gameObject.SetActive(true);
		
		m_isSplinterAnimation = true;
		
		if(m_AniParent.GetComponent<RollingShake>() == null)
		{
			m_shake = m_AniParent.AddComponent<RollingShake>();
		}
		
		m_shake.revertShakeScaling = 0.3f;
		m_shake.isRevertBasePos = true;
		m_shake.SETShakeDelay = m_shakePeriod;
		
		m_shake.enabled = true;
		
		m_shake.StartShake(m_shake, true);
		
		UnitySingleton<AudioManager>.instance.PlaySound("TakeCardSoundEffects",false,0.0f);
	}

	/// <summary>
	/// 슬라이스 패널의 크기를 구함.
	/// </summary>
	/// <param name="factor"></param>
    private void SetPanelSize(float factor)
    {
        float fScale = 1.0f - factor;
        Vector4 tSplinterPanelRegion = m_splinterPanel.baseClipRegion;
        tSplinterPanelRegion.z = m_PanelBaseWidth * fScale + m_fSpriteWidth * factor;
        tSplinterPanelRegion.w = m_PanelBaseHight * fScale + m_fSpritelHeight * factor;
        m_splinterPanel.baseClipRegion = tSplinterPanelRegion;
    }

    public void SetCardInfo()
    {
        // Stays at its default when gachaType is none of the four card cases, such as NONE.
        TableSkillCard tempSkillCard = default(TableSkillCard);
		
		switch (gachaType)
		{
		case GachaType.CARD_BASE:
		case GachaType.CARD_SPECIAL:
	        //서버에서 내려오는 카드정보
			NetworkPacketProtocol.CBoosterLog returnPacketLog = UnitySingleton<NetworkTableHelper>.instance.GetBoosterLog();
	        tempSkillCard = UnitySingleton<DataManager>.instance.GetSkillCardInfo(returnPacketLog.item_id, "0");
			break;
		case GachaType.CARD_BASE_MULTIPLEPICK:
        case GachaType.CARD_SPECIAL_MULTIPLEPICK:
			NetworkPacketProtocol.CMultiBoosterGacha returnPacketLogMulti = UnitySingleton<NetworkTableHelper>.instance.GetMultiBoosterLog();
	        // The multi-pick case reads the entry at multiGachaCount, so the count must be a valid
	        // index into booster_log.
	        tempSkillCard = UnitySingleton<DataManager>.instance.GetSkillCardInfo(returnPacketLogMulti.booster_log[multiGachaCount].item_id, "0");
			break;
		}
		
		Texture2D cardTextrue = Singleton<LobbyController>.instance.GetCardFromPath(NGUIResourcesPath.NGUICardPath.ToString() + tempSkillCard.iconName);
        m_CardTexture.mainTexture = cardTextrue;

        int SkillCardGrade = tempSkillCard.gradeStar;
        string gradeText = string.Empty;
        // Star grade maps to a letter: 1 or 2 give c, 3 gives b, 4 gives a, and 5 gives s. Any
        // other value leaves the text empty, so the sprite name becomes just grade_.
        if (SkillCardGrade == 1 || SkillCardGrade == 2)
        {
            gradeText = "c";
        }
        else if (SkillCardGrade == 3)
        {
            gradeText = "b";
        }
        else if (SkillCardGrade == 4)
        {
            gradeText = "a";
        }
        else if (SkillCardGrade == 5)
        {
            gradeText = "s";
        }
		
		m_GradeText.spriteName = string.Format("grade_{0}", gradeText);
		// Both grade tweens are rewound here so they replay when Explode shows gradeTextParent.
		NGUIHelper.ResetUITween(m_GradeText.GetComponent<TweenAlpha>(), true, false, 0.0f, true);
		NGUIHelper.ResetUITween(m_GradeText.GetComponent<TweenScale>(), true, false, 0.0f, true);
		
		cardImageName.text = UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(tempSkillCard.text1).nameText;
    }

	/// <summary>
	/// Replaces any open pick result panel with a fresh one filled from the given card. It receives
	/// the current multiGachaCount before CloseEvent decrements it.
	/// </summary>
	private void OpenGachaResultPanel( TableSkillCard skillCardInfo )
	{
		if (UnitySingleton<UIManager>.instance.PanelActiveSelf(UI_PANEL.PICK_RESULT_PANEL))
			UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.PICK_RESULT_PANEL);
		
		
		UIGachaResultPanel tPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.PICK_RESULT_PANEL, false) as UIGachaResultPanel;
		
		if (tPanel)
		{
			
			// A single pull or the multi-pick card at index 0 gets REPICK unless CLOSE was
			// requested. Other multi-pick cards use the stored button type as it is.
			if (multiGachaCount == 0)
			{
				if (gachaButtonType == GachaButtonType.CLOSE)
				{
					tPanel.SetButtonState(gachaButtonType);
				}
				else
				{
					tPanel.SetButtonState( GachaButtonType.REPICK );
				}
			}
			else
			{
				tPanel.SetButtonState(gachaButtonType);
			}
			
			tPanel.SetPanelDepth(1021);
			
			string starLevelImage = Singleton<InventoryController>.instance.SetSkillCardStatInfo( skillCardInfo );
			
			tPanel.SetGachaResultInfo( gachaType, skillCardInfo.iconName, "1", skillCardInfo.grade, skillCardInfo.gradeStar.ToString(), cardImageName.text,
                starLevelImage, UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(skillCardInfo.text2).hanText,
            	skillCardInfo.max_Tresure_Value.ToString(), UnitySingleton<DataManager>.instance.GetSkillCardTxtInfo(skillCardInfo.text3).hanText,
            	skillCardInfo.use_SP.ToString(), multiGachaCount );
		}
    }

    #region MonoBehaviour Event

	/// <summary>
	/// 갱신.
	/// </summary>
    void Update()
    {
        // The timer grows by frame time, and the ratio timer / m_splinterAnimtionTime drives the
        // clip size. With a 0.5 second setting, at 0.25 seconds the region sits halfway between
        // the start size and the card size.
        if (m_isSplinterAnimation)
        {
            m_m_splinterSprite.transform.localPosition = Vector3.zero;
            m_splinterTimer += Time.deltaTime;
            SetPanelSize(m_splinterTimer / m_splinterAnimtionTime);

            // Runs once: the flag is cleared before Explode so this block cannot repeat. The clip
            // region is then opened to 1136 by 640, and the shake is stopped and re-centred.
            if (m_splinterAnimtionTime <= m_splinterTimer)
            {
                m_PieceParnet.SetActive(true);
                m_isSplinterAnimation = false;
                Explode();
                Vector4 tSplinterPanelRegion = m_splinterPanel.baseClipRegion;
                tSplinterPanelRegion.z = 1136.0f;
                tSplinterPanelRegion.w = 640.0f;
                m_splinterPanel.baseClipRegion = tSplinterPanelRegion;

                m_m_splinterSprite.SetActive(false);
                m_shake.StopShake(0.0f);
                m_shake.transform.localPosition = Vector3.zero;
                m_shake.enabled = false;
            }
        }
    }

    /// <summary>
    /// 힘 추가
    /// </summary>
    private void Explode()
    {
        Rigidbody[] fragments = m_PieceParnet.GetComponentsInChildren<Rigidbody>();

		cardFragmentLocalPositions = new Vector3[fragments.Length];
		
        int length = fragments.Length;

        Vector3 explotionPosition = this.transform.position;

        for (int i = 0; i < length; i++)
        {
			cardFragmentLocalPositions[i] = fragments[i].transform.localPosition;
            fragments[i].AddExplosionForce(m_PriceForce, explotionPosition, 0);
        }

        m_CardBackSprite.spriteName = "card_white";
        NGUIHelper.ResetUITween(m_CardBackSprite.GetComponent<UITweener>(), true, false, 0.0f, true);

        m_LightRotateObject.SetActive(true);
        gradeTextParent.SetActive(true);
        m_LightObject.SetActive(false);

    }

    /// <summary>
    /// After Reset, BlurTexture has no click handler until this runs, so the reveal cannot be left
    /// before it.
    /// </summary>
    public void ShowInfo()
    {
        Transform t = transform.FindChild("BlurTexture");
        if (t)
        {
            t.gameObject.SetActive(true);
            UIEventListener.SetOnClickEvent(t.gameObject, CloseEvent);
        }
    }

    /// <summary>
    /// Reloads the current card from the matching booster log and opens its result. In multi-pick
    /// mode the count drops afterwards, so the next reveal reads the previous entry.
    /// </summary>
    void CloseEvent(GameObject go)
    {
        Transform t = transform.FindChild("BlurTexture");
        if (t)
        {
            t.gameObject.SetActive(false);
        }

        TableSkillCard tempSkillCard = default(TableSkillCard);
		
		if ( gachaType == GachaType.CARD_BASE_MULTIPLEPICK || gachaType == GachaType.CARD_SPECIAL_MULTIPLEPICK )
		{
			NetworkPacketProtocol.CMultiBoosterGacha returnPacketLogMulti = UnitySingleton<NetworkTableHelper>.instance.GetMultiBoosterLog();
	        tempSkillCard = UnitySingleton<DataManager>.instance.GetSkillCardInfo(returnPacketLogMulti.booster_log[multiGachaCount].item_id, "0");
			OpenGachaResultPanel( tempSkillCard );
			multiGachaCount--;
		}
		else
		{
			NetworkPacketProtocol.CBoosterLog returnPacketLog = UnitySingleton<NetworkTableHelper>.instance.GetBoosterLog();
        	tempSkillCard = UnitySingleton<DataManager>.instance.GetSkillCardInfo(returnPacketLog.item_id, "0");
			OpenGachaResultPanel( tempSkillCard );
		}
		
		// While the stored tutorial flag is 0, the lobby's tutorial panel is shown and notified
		// after the result opens.
		if (CustomPlayerPrefs.GetIntData( TutorialKey.TutorialAllClear )==0)
		{
			Singleton<LobbyController>.instance.GETTutorialPanel.gameObject.SetActive(true);
			Singleton<LobbyController>.instance.GETTutorialPanel.ExternalCall();
		}
	}
    #endregion MonoBehaviour Event

	/// <summary>
	/// Unregisters the repick command and clears the lobby's gacha flag. Only the UITexture
	/// component is destroyed, not the texture itself; UnloadUnusedAssets is then asked to free
	/// whatever is no longer referenced.
	/// </summary>
	public override void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(MultipleRepickCommand);
		
		Singleton<LobbyController>.instance.GETIsGachaState = false;
		
		if (m_CardTexture != null && m_CardTexture.mainTexture != null)
		{
			Destroy (m_CardTexture);
			m_CardTexture = null;
		}
		
		Resources.UnloadUnusedAssets();
		Destroy (gameObject);
		base.OnDestroy();
	}
}

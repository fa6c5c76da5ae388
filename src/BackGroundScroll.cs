/*
 * Scrolls a background layer left every frame and recycles its pieces by pushing them right once
 * they pass a left threshold, so a few sprites form an endless strip. Init runs once from the base
 * Start. It caches the tk2d sprites, adds a kinematic Rigidbody2D and can start alpha fades, a
 * blink loop or a timed hide/show cycle. Update either recycles each child by its own position or
 * recycles sprites in turn, counting steps in m_iCount, then moves the parent. When
 * isDongTakMkBgDeactive is set and the boss game has started, recycled pieces are deactivated
 * instead of moved. With isNotUseBackGroundScroll, Update stops after the base call and the layer
 * is offset only once, to the camera x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundScroll : BackGroundScrollBase
{

  public enum ScrollingType
  {
    Scrolling_Sprite,
    Scrolling_TiledSprite
  }

  /// <summary>
  /// Units per second before the global flow multiplier is applied; Init cuts it to a tenth in
  /// stage select.
  /// </summary>
  public float ScrollSpeed;
  /// <summary>
  /// Distance a recycled sprite or child is pushed to the right once it passes the left threshold.
  /// </summary>
  public float ScrollCreateRightOffset;
  /// <summary>
  /// Left threshold. In regular mode it is also the length of one recycle step of the parent.
  /// </summary>
  public float ScrollLeftOffset;

  public ScrollingType scrollingType = ScrollingType.Scrolling_TiledSprite;

  // Etc Option
  public bool isAlphaEvent;
  public bool isFromBottomToTopAlpha;
  public float m_AlphaEventTIme = 1f;
  public float waitAlphaEventBegin = 2f;
  public float waitAlphaEventEnd = 2f;
  /// <summary>
  /// When set, each child is checked and recycled by its own position instead of by fixed steps of
  /// the parent.
  /// </summary>
  public bool m_isNonRegularIntervals;
  public bool isNotUseBackGroundScroll;
  public bool isDongTakMkBgDeactive;
  public bool isNonRegularSame;
	public bool isBlinkEvent;
	public bool isHideEvent;

  private List<Transform> m_childTransList;
  private tk2dBaseSprite[] m_2dSprites;
  private int m_iSpriteCount;
  private int m_iChildCount;
  /// <summary>
  /// Number of recycles done in regular mode; it picks the next sprite by modulo and sets the next
  /// threshold.
  /// </summary>
  private int m_iCount;
  /// <summary>
  /// Hides the inherited transform property and stays null until Init assigns it.
  /// </summary>
  private Transform transform;
	/// <summary>
	/// Children captured by HideEvent and switched on and off together by ActiveDeactive.
	/// </summary>
	private List<GameObject> mistList = new List<GameObject>();

	void SelectSpriteInit()
	{
		switch (scrollingType)
		{
			case ScrollingType.Scrolling_TiledSprite:
				m_2dSprites = this.GetComponentsInChildren<tk2dTiledSprite>();
				break;

			case ScrollingType.Scrolling_Sprite:
				m_2dSprites = this.GetComponentsInChildren<tk2dSprite>();
				break;
		}
		// The order GetComponentsInChildren returns is the order in which sprites are recycled.
		m_iSpriteCount = m_2dSprites.Length;
	}

  protected override void Init()
  {
    base.Init();

		// Init runs once per Start, so the scaling does not compound: 5 becomes 0.5.
		if(UnitySingleton<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
		{
			ScrollSpeed = ScrollSpeed * 0.1f;
		}

    transform = gameObject.transform;
    if (isNotUseBackGroundScroll)
    {
      StartCoroutine(PositionSetFromNotScroll());
    }

    transform = gameObject.transform;
    // Kinematic, so physics does not move the layer; all movement comes from Update.
    Rigidbody2D rigid = gameObject.AddComponent<Rigidbody2D>();
    rigid.isKinematic = true;

    // This must run before the alpha and blink code, because both read m_2dSprites.
    SelectSpriteInit();

    if (isAlphaEvent)
    {
      // Starts opaque and fades out, otherwise transparent and fades in; each fade method names
      // the opposite one, so the fades alternate.
      if (isFromBottomToTopAlpha)
      {
        SetFirstAlphaValue(1f);
        AlphaFadeOut();
      }
      else
      {
        SetFirstAlphaValue(0f);
        AlphaFadeIn();
      }
    }

    if (m_isNonRegularIntervals)
    {
      m_childTransList = new List<Transform>();

      // Children are captured once here, so children added later are never recycled.
      m_iChildCount = transform.childCount;

      for (int i = 0; i < m_iChildCount; i++)
      {
        m_childTransList.Add(transform.GetChild(i));
      }
    }

		if(isHideEvent == true)
		{
			HideEvent();
		}

		if(isBlinkEvent == true)
		{
			StartCoroutine(BlinkEvent());
		}
  }

  IEnumerator PositionSetFromNotScroll()
  {
    // Checks once per frame until both the camera and the player exist.
    while (UnitySingleton<InGamePlayManager>.instance.GETCamera == null ||
      UnitySingleton<InGamePlayManager>.instance.GetPlayer == null)
    {
      yield return null;
    }

    // Applied once; the layer does not follow the camera afterwards.
    transform.localPosition += Vector3.right * UnitySingleton<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos.x;
  }

	void HideEvent()
	{
		if(gameObject.name == "Stage5_BackGround_Layer1")
		{
			int childCount = transform.childCount;
			for(int i = 0; i < childCount; ++i)
			{
				mistList.Add(transform.GetChild(i).gameObject);
			}

			// Hides the children after waitAlphaEventBegin seconds, shows them after the same
			// delay again, and repeats.
			Invoke("DeactiveGo", waitAlphaEventBegin);
		}
	}

	void ActiveDeactive(bool isActiveDeactive)
	{
		for(int i = 0; i < mistList.Count; ++i)
		{
			mistList[i].gameObject.SetActive(isActiveDeactive);
		}
	}

	void DeactiveGo()
	{
		// Clears any pending duplicate, so only one hide/show chain runs.
		CancelInvoke("DeactiveGo");

		ActiveDeactive(false);

		Invoke("ActiveGo", waitAlphaEventBegin);
	}

	void ActiveGo()
	{
		CancelInvoke("ActiveGo");

		ActiveDeactive(true);

		Invoke("DeactiveGo", waitAlphaEventBegin);
	}

	/// <summary>
	/// One pass is on 0.35 s, off 0.5 s, then three quick flickers, about 0.935 s in all.
	/// </summary>
	IEnumerator BlinkEvent()
	{
		BlinkObjectOnOff(true);
		yield return new WaitForSeconds(0.35f);

		BlinkObjectOnOff(false);
		yield return new WaitForSeconds(0.5f);

		BlinkObjectOnOff(true);
		yield return new WaitForSeconds(0.025f);

		BlinkObjectOnOff(false);
		yield return new WaitForSeconds(0.02f);

		BlinkObjectOnOff(true);
		yield return new WaitForSeconds(0.025f);

		BlinkObjectOnOff(false);
		yield return new WaitForSeconds(0.015f);

		// Starts a fresh run by name; this run then ends.
		StartCoroutine("BlinkEvent");
	}

	void BlinkObjectOnOff(bool isOnOff)
	{
		bool bActive = isOnOff;
		for (int i = 0; i < m_2dSprites.Length; i++)
		{
			m_2dSprites[i].gameObject.SetActive(bActive);
		}
	}

  void SetFirstAlphaValue(float alpha)
  {
    // White with the given alpha, so any earlier tint is replaced.
    Color color = Color.white;
    color.a = alpha;

    for (int i = 0; i < m_iSpriteCount; i++)
    {
      m_2dSprites[i].color = color;
    }
  }

  void AlphaFadeIn()
  {

    for (int i = 0; i < m_iSpriteCount; i++)
    {
      // Only the first sprite hands on the opposite fade's name, so the alternation is requested
      // once per cycle and not once per sprite.
      TK2DHelper.SpriteAddAlpha(m_2dSprites[i], m_AlphaEventTIme, i == 0 ? "AlphaFadeOut" : null);
    }
  }

  void AlphaFadeOut()
  {
    for (int i = 0; i < m_iSpriteCount; i++)
    {
      TK2DHelper.SpriteSubAlpha(m_2dSprites[i], m_AlphaEventTIme, i == 0 ? "AlphaFadeIn" : null);
    }
  }

  private bool FinalBossBackGroundCheck()
  {
    return isDongTakMkBgDeactive;
  }

  protected override void Update()
  {
    base.Update();

    if (isNotUseBackGroundScroll)
    {
      return;
    }

    if (m_isNonRegularIntervals)
    {
      for (int i = 0; i < m_iChildCount; i++)
      {
        // Child offset plus parent offset gives its scrolled x. With the parent at -30 and the
        // child at 20 the result is -10; with ScrollLeftOffset 8, -10 < -8, so the child is
        // recycled.
        if (m_childTransList[i].localPosition.x + transform.localPosition.x < -ScrollLeftOffset)
        {
          if (FinalBossBackGroundCheck() == true)
          {
            if(UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart == true)
            {
              // Game Start. Deactive.
							m_childTransList[i].gameObject.SetActive(false);
							// Removing the child and lowering the count together keeps the list
							// and the loop bound in step.
							m_childTransList.RemoveAt(i);
							--m_iChildCount;
            }
            else
            {
              // Not Game Start.
              m_childTransList[i].localPosition += Vector3.right * ScrollCreateRightOffset;
            }
          }
          else
          {
            m_childTransList[i].localPosition += Vector3.right * ScrollCreateRightOffset;
          }
        }
      }
    }
    else
    {
      // The parent x divided by -ScrollLeftOffset counts how many steps it has moved. With an
      // offset of 10 and m_iCount 0, a recycle happens once x < -10, and the next once x < -20.
      // There is at most one recycle per frame. With 3 sprites, counts 0, 1, 2, 3 pick sprites 0,
      // 1, 2, 0.
      if (transform.localPosition.x / -ScrollLeftOffset > m_iCount + 1)
      {
        if (FinalBossBackGroundCheck() == true)
        {
          if(UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart == true)
          {
            // Game Start. Deactive.
            m_2dSprites[m_iCount % m_iSpriteCount].gameObject.SetActive(false);
            // The count still advances, so later thresholds keep moving even though the sprite is
            // gone.
            ++m_iCount;
          }
          else
          {
            // Not Game Start.
            m_2dSprites[m_iCount % m_iSpriteCount].transform.localPosition += Vector3.right * ScrollCreateRightOffset;
            ++m_iCount;
          }
        }
        else
        {
          m_2dSprites[m_iCount % m_iSpriteCount].transform.localPosition += Vector3.right * ScrollCreateRightOffset;
          ++m_iCount;
        }
      }
    }

    // Speed 2, a frame of 0.02 s and a multiplier of 1 move the layer 0.04 units left.
    transform.localPosition += Vector3.left * ScrollSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;

  }
}

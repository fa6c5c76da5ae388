using System.Collections.Generic;
using LANVAREX;

using UnityEngine;
using System.Collections;

public class UIBannerPanel : UIPanelBase
{
	public GameObject clippingPanel;
	public GameObject bannersRoot;
	public GameObject radioButton;
	public GameObject leftArrowButton;
	public GameObject rightArrowButton;

	public float rollingTime;

	public float scrollSpeed;

    private int currentBannerCount = 0;
    private float correctionAddTime = 0;

    private Vector3 scrollTargetPos = Vector3.zero;

    public GameObject dontTouch;

	public class BannerJson
	{
		public string banner;
		public string url;
	}
	
	private List<UITexture> bannerTextureList = new List<UITexture>();

	private List<GameObject> bannerToggleList = new List<GameObject>();

	private BannerJson[] bannerJson;
    private bool isBannerMoving = false;
	protected override void PopupClose(GameObject go)
	{ }

	public override void Awake_Init()
	{
		base.Awake_Init();
        GetComponent<UIPanel>().alpha = 0;
        currentBannerCount = 0;
        correctionAddTime = 0;
		bannerTextureList.Clear ();
		bannerToggleList.Clear ();
		UIEventListener.Get (leftArrowButton).onClick = LeftArrowClicked;
		UIEventListener.Get (rightArrowButton).onClick = RightArrowClicked;
        UIEventListener.Get(dontTouch).onClick = DontTouch;
	}
	
	public override void Init()
	{
		base.Init();
		StartCoroutine ("ReceiveBannerJson");
	}
	private IEnumerator ReceiveBannerJson()
	{
		yield return null;

        string showUrl = string.Empty;
#if UNITY_ANDROID

        showUrl = NetworkEventUrl.AndroidBannerUrl;
#elif UNITY_IPHONE
		showUrl = NetworkEventUrl.IosBannerUrl;
#endif

		WWW www = new WWW (showUrl);
        
		yield return www;
	
		if (www.isDone) {

			if (www.error != null) {
				Debug.LogError (www.error);
				yield break;
			}
			bannerJson = XJsonHelper.Deserialize<BannerJson[]> (www.text);

			if(bannerJson.Length > 0)
			{
				UIEventListener.Get (radioButton).onClick = ClickedBannerToggle;

				bannerToggleList.Add(radioButton);

				for (int i = 0; i < bannerJson.Length ; i++)
				{
					if (i != bannerJson.Length - 1)
					{	
						GameObject radioBtn = Instantiate (radioButton) as GameObject;

						radioBtn.name = (i + 1).ToString ();
						radioBtn.transform.parent = transform;
						UtilManager.ObjectCloneDestroy (radioBtn);
						radioBtn.transform.localPosition = Vector3.zero;
						radioBtn.transform.localScale = Vector3.one;

						UIToggle uiToggle = radioBtn.GetComponent<UIToggle> ();

						UIEventListener.Get (radioBtn).onClick = ClickedBannerToggle;
						bannerToggleList.Add (radioBtn);
						if (uiToggle)
						{
							uiToggle.startsActive = false;
						}
					}
				}

				for (int i = 0; i < bannerJson.Length ; i++)
				{
					www = new WWW (bannerJson[i].banner);

					yield return www;

					if(www.isDone)
					{
						if (www.error != null)
						{
							Debug.LogError (www.error);

							yield break;
						}
						GameObject go = new GameObject(bannerJson[i].url);
                        go.transform.parent = bannersRoot.transform;
                        UITexture uiTex = go.AddComponent<UITexture>();
                        uiTex.width = 300;
                        uiTex.height = 80;

						uiTex.transform.localPosition = Vector3.right * 380 + Vector3.up * 203;
						
						uiTex.mainTexture = www.texture;
                        BoxCollider boxCol = uiTex.gameObject.AddComponent<BoxCollider>();
                        boxCol.size = Vector3.right * uiTex.width + Vector3.up * uiTex.height;
                        
                        UIEventListener.Get(uiTex.gameObject).onClick = ClickedBanner;
						
						uiTex.MakePixelPerfect ();

						bannerTextureList.Add(uiTex);
					}
				}
				SortedBannerToggles ();
				SortedBanners ();
                GetComponent<UIPanel>().alpha = 1;
                dontTouch.SetActive(false);

				StartCoroutine ("BannerRolling");
			}
			else
			{
				this.gameObject.SetActive(false);
				Destroy(this.gameObject);
			}

			yield break;
		}

	}
    public void ActivateState(bool isActive)
    {
        dontTouch.SetActive(!isActive);

        if (isActive)
        {
            this.GetComponent<UIPanel>().alpha = 1;
        }
        else
        {
            this.GetComponent<UIPanel>().alpha = 0;
        }
    }
    private void DontTouch(GameObject go)
    {

    }
	private void ClickedBannerToggle(GameObject go)
	{
        if (!isBannerMoving)
        {
            currentBannerCount = int.Parse(go.name);
            scrollTargetPos = Vector3.right * (currentBannerCount * -300);

            isBannerMoving = true;
        }
	}

	private void ClickedBanner(GameObject go)
	{
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL);
        if (panel)
        {
            UINoticePanel noticePanel = panel as UINoticePanel;

            if(noticePanel)
                noticePanel.ShowWebView(UINoticePanel.NoticeWindowType.Banner, go.name, null, null);
        }
	}
	
	private IEnumerator BannerRolling()
	{
        float currentTime = Time.time;

		while(true)
		{
            if (Time.time - currentTime >= rollingTime )
            {
                currentTime = Time.time;
                if (!isBannerMoving)
                {
                    currentBannerCount++;

                    if (currentBannerCount < bannerTextureList.Count)
                    {
                        scrollTargetPos += Vector3.right * -300;
                    }
                    else
                    {

                        scrollTargetPos = Vector3.zero;
                        currentBannerCount = 0;
                    }

                    bannerToggleList[currentBannerCount].GetComponent<UIToggle>().value = true;

                    isBannerMoving = true;
                }
            }

            yield return null;
		}
	}
	
	public void SortedBannerToggles()
	{
		float width = 300f / (bannerTextureList.Count);

		float half = width / 2;

		float start = -(width * (bannerTextureList.Count / 2));

		for (int i = 0; i < bannerTextureList.Count; i++) 
		{
			bannerToggleList[i].transform.localPosition = Vector3.right * (380 + half + start) + Vector3.up * 175;
			
			start += width;
		}
	
	}

	public void SortedBanners()
	{
		float start = 380;
		for (int i = 0; i < bannerTextureList.Count; i++)
		{

			bannerTextureList[i].transform.localPosition = Vector3.right * start + Vector3.up * 203;
			
			start += 300;
		}
	}
	
	void LeftArrowClicked(GameObject go)
	{
        if (isBannerMoving)
        {
            return;
        }

		if(currentBannerCount <= 0)
		{
			currentBannerCount = bannerTextureList.Count - 1;

            scrollTargetPos = Vector3.right * (currentBannerCount * -300);

            isBannerMoving = true;
		}
		else
		{
			currentBannerCount--;

			ArrowButtonEvent (ArrowSelectDirection.LEFT_ARROW_CLK);

		}

		bannerToggleList[currentBannerCount].GetComponent<UIToggle>().value = true;
	}
	
	void RightArrowClicked(GameObject go)
	{
        if (isBannerMoving)
        {
            return;
        }

		currentBannerCount++;

		if (currentBannerCount < bannerTextureList.Count)
		{
			ArrowButtonEvent (ArrowSelectDirection.RIGHT_ARROW_CLK);
		}
		else
		{
			currentBannerCount = 0;

			scrollTargetPos = Vector3.zero;
            currentBannerCount = 0;
            isBannerMoving = true;
		}

		bannerToggleList[currentBannerCount].GetComponent<UIToggle>().value = true;
	}

	void ArrowButtonEvent(ArrowSelectDirection arrowClickDir)
	{
		float addDistance = 0;

		switch (arrowClickDir)
		{
		    case ArrowSelectDirection.LEFT_ARROW_CLK:
                addDistance = 300;
			    break;
		    case ArrowSelectDirection.RIGHT_ARROW_CLK:
                addDistance = -300;
                break;
		}
        scrollTargetPos += Vector3.right * addDistance;

        isBannerMoving = true;
	}

    void Update()
    {

        if (isBannerMoving)
        {
            MoveScroll(ref isBannerMoving, scrollTargetPos);
        }
    }

    void MoveScroll(ref bool isMove, Vector3 targetPos)
    {
        correctionAddTime += Time.deltaTime;

        this.bannersRoot.transform.localPosition = Vector3.Lerp(this.bannersRoot.transform.localPosition,
                                                           targetPos,
                                                         correctionAddTime * scrollSpeed);
        if (Mathf.Abs(this.bannersRoot.transform.localPosition.x - targetPos.x) < 1.0f)
        {
            correctionAddTime = 0;
            isBannerMoving = false;
        }
    }
	
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}

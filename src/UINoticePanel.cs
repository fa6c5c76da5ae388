/*
 * Hosts a UniWebView page for notices, promotions, code input and the customer center, with close
 * and check buttons drawn over it. ShowWebView creates the web view and subscribes its events, and
 * OnLoadComplete reveals the buttons and the view once the page loads. HideWebView unsubscribes
 * and destroys the view, so a show after a hide builds a fresh one. The bottom inset comes from a
 * pixel height that OnlyOnceInitialize stores in preferences. Customer center pages close with a
 * popup if no successful load arrives within 10 seconds.
 */
using UnityEngine;

using System;

public class UINoticePanel : UIPanelBase
{
	/// <summary>
	/// Selects per-page behavior in OnLoadComplete; only Notice_Title shows the check button.
	/// </summary>
	public enum NoticeWindowType
	{
		Promise,					//프로모션
		Notice_Title,			//타이틀 공지사항
		Notice_Lobby,			//로비 공지사항
		Notice_Maintenance,//상단 점검 공지
		CodeInput,                  // 코드 입력
        CustomerCenter,             // 고객센터
        Vpreca, // 베리프리카
        Banner, // 배너
		None,						//확인 용도
	}

	#region Public Var

	public GameObject topSprite;
	public GameObject closeButton;
	public UILabel closeButtonLabel;
	public GameObject checkButton;
	public UILabel checkButtonLabel;

	/// <summary>
	/// Check toggle state, starting false for each panel; CheckClick flips and saves it.
	/// </summary>
	bool isCheckResult = false;

	#endregion

	#region Private Var

	UniWebView _webView;

	NoticeWindowType noticeWindowType = NoticeWindowType.Notice_Title;

	/// <summary>
	/// One-shot callbacks: closeResponse runs in HideWebView and loadedResponse after a successful
	/// load, and each is cleared after it runs.
	/// </summary>
	System.Action closeResponse;

	System.Action loadedResponse;

	/// <summary>
	/// Bottom inset for the web view, read from the "BottomSpriteSize" preference.
	/// </summary>
	int resultSize = 0;
	#endregion

	#region Public Method

	protected override void PopupClose(GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
		
		UnitySingleton<DataManager>.instance.SetTitleText(closeButtonLabel, 38);
		UnitySingleton<DataManager>.instance.SetTitleText(checkButtonLabel, 39);
	}

	public override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// Must be set through ShowToolBar before ShowWebView, which reads it once after loading
	/// starts.
	/// </summary>
	bool isShowToolBarActivate = false;

	public void ShowToolBar(bool isActive)
	{
		isShowToolBarActivate = isActive;
	}

	/// <summary>
	/// Stores the top sprite's screen y as "BottomSpriteSize" only when the saved value is 0, so
	/// later calls reuse the first measurement. Unity screen points count y from the bottom, so
	/// this is the sprite's height in pixels above the screen's bottom edge.
	/// </summary>
	public void OnlyOnceInitialize()
	{
		topSprite.SetActive(false);
		if (CustomPlayerPrefs.GetIntData("BottomSpriteSize") == 0)
		{
			//상단 스프라이트 위치값
			Vector3 worldToScreenVec3 = UnitySingleton<UIManager>.instance.GETCaemra.WorldToScreenPoint(topSprite.transform.position);

			Debug.Log("worldToScreenVec3 is = " + worldToScreenVec3);

			CustomPlayerPrefs.SetIntData("BottomSpriteSize", (int)worldToScreenVec3.y);
		}
		resultSize = CustomPlayerPrefs.GetIntData("BottomSpriteSize");
	}

	/// <summary>
	/// Runs 10 seconds after a customer center page is requested unless a successful load cancels
	/// it. It hides the loading panel, tears down the web view, closes this panel and shows a
	/// single-button popup.
	/// </summary>
	void TimeOut()
	{
		UnitySingleton<UIManager>.instance.LoadingPanelHide();
		HideWebView();
		AnimationEndSuccess();

		UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 0, 19);
	}


	/// <summary>
	/// Callbacks passed as null leave earlier ones in place. An existing web view on this object is
	/// reused, and events are subscribed only when the view is created, so subscriptions are not
	/// doubled.
	/// </summary>
	public void ShowWebView(NoticeWindowType showType, string url, System.Action destroyResponse = null, System.Action loadResponse = null)
	{
		if (showType == NoticeWindowType.CustomerCenter)
		{
			// Cancelling first keeps one pending TimeOut per request.
			if (IsInvoking("TimeOut")) { CancelInvoke("TimeOut"); }

			Invoke("TimeOut", 10f);
		}

		resultSize = CustomPlayerPrefs.GetIntData("BottomSpriteSize");

		noticeWindowType = showType;
		// The small loading panel stays up until OnLoadComplete or TimeOut hides it.
		UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);

		if (loadResponse != null)
			loadedResponse = loadResponse;

		if (destroyResponse != null)
		{
			closeResponse = destroyResponse;
		}
		
		closeButton.SetActive(false);
		topSprite.SetActive(false);
		checkButton.SetActive(false); 
		
		UIEventListener.Get(closeButton).onClick = CloseClick;
		UIEventListener.Get(checkButton).onClick = CheckClick;

		_webView = GetComponent<UniWebView>();
		if (_webView == null)
		{
			_webView = gameObject.AddComponent<UniWebView>();

			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		}

		// The bottom inset keeps the lowest resultSize pixels of the screen free of the page.
		_webView.insets = new UniWebViewEdgeInsets(0, 0, resultSize, 0);
		_webView.url = url;
		_webView.Load();

		if (_webView != null && isShowToolBarActivate)
		{
			_webView.ShowToolBar(true);
		}
	}

	/// <summary>
	/// Runs closeResponse first, then hides, unsubscribes and destroys the web view; with no web
	/// view it does nothing, so later calls have no effect.
	/// </summary>
	public void HideWebView()
	{
		if (_webView != null)
		{
			if (closeResponse != null)
			{
				closeResponse();
				closeResponse = null;
			}

			_webView.Hide();

			_webView.OnReceivedMessage -= OnReceivedMessage;
			_webView.OnLoadComplete -= OnLoadComplete;
			_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
			Destroy(_webView);
			_webView = null;
		}
	}

	void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
	{

		UnitySingleton<UIManager>.instance.LoadingPanelHide();
		if (success)
		{
			// Promise, CodeInput and CustomerCenter cancel the pending TimeOut; Notice_Title alone
			// shows the check button.
			switch (noticeWindowType)
			{
				case NoticeWindowType.Promise:
					{
						if (IsInvoking("TimeOut")) { CancelInvoke("TimeOut"); }

						checkButton.SetActive(false);
					}
					break;
				case NoticeWindowType.Notice_Title:
					{
						checkButton.SetActive(true);
					}
					break;
				case NoticeWindowType.Notice_Lobby:
					{
						checkButton.SetActive(false);
					}
					break;

				case NoticeWindowType.Notice_Maintenance:
					{
						checkButton.SetActive(false);
					}
					break;

				case NoticeWindowType.CodeInput:
					{
						if (IsInvoking("TimeOut")) { CancelInvoke("TimeOut"); }

						checkButton.SetActive(false);
					}
					break;
				case NoticeWindowType.CustomerCenter:
					{
						if (IsInvoking("TimeOut")) { CancelInvoke("TimeOut"); }

						checkButton.SetActive(false);
					}
					break;
			    case NoticeWindowType.Vpreca:
			        {
			            checkButton.SetActive(false);
			        }
                    break;
			    case NoticeWindowType.Banner:
			        {
			            checkButton.SetActive(false);
			        }
			        break;
			}


			closeButton.SetActive(true);
			topSprite.SetActive(true);
			// Buttons and view appear only on success; a failed load shows only the close button
			// (except for the customer center, whose timeout closes it) and hides the loading panel.
			webView.Show();


			if (loadedResponse != null)
			{
				loadedResponse();
				loadedResponse = null;
			}
		}
		else
		{
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			if (noticeWindowType != NoticeWindowType.CustomerCenter)
			{
				closeButton.SetActive(true);
				topSprite.SetActive(true);
			}
		}
	}

	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		if (webView != null)
		{
			Debug.Log("Is Not Null WebView");
		}
	}

	/// <summary>
	/// Returns true only for this panel's own view, after hiding the buttons and tearing the panel
	/// down; any other view gets false.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView)
	{
		if (webView == _webView)
		{
			closeButton.SetActive(false);
			topSprite.SetActive(false);
			checkButton.SetActive(false);
			HideWebView();
			AnimationEndSuccess();

			return true;
		}
		return false;
	}

	void CloseClick(GameObject go)
	{
		HideWebView();
		AnimationEndSuccess();
	}

	/// <summary>
	/// The first click saves true to "NoticePanelShowConfirm" and a second click saves false.
	/// </summary>
	void CheckClick(GameObject go)
	{
		isCheckResult = !isCheckResult;
		CustomPlayerPrefs.SetBool("NoticePanelShowConfirm", isCheckResult);
	}


	void OnEvalJavaScriptFinished(UniWebView webView, string result)
	{
		if (result != string.Empty)
		{
			Debug.Log("result is = " + result);
		}
	}

	/// <summary>
	/// Re-reads the stored inset on rotation, so the bottom gap stays the same in either
	/// orientation.
	/// </summary>
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
	{
		resultSize = CustomPlayerPrefs.GetIntData("BottomSpriteSize");
		return new UniWebViewEdgeInsets(0, 0, resultSize, 0);
	}

	#endregion 


	#region Private Method

	/// <summary>
	/// Cancels any pending TimeOut so it cannot run on a destroyed panel; HideWebView also fires
	/// closeResponse if it is still set.
	/// </summary>
	public override void OnDestroy()
	{
		if (IsInvoking("TimeOut")) { CancelInvoke("TimeOut"); }
		HideWebView();
		base.OnDestroy();
	}
	#endregion
}

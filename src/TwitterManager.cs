/*
 * Shares a post to Twitter through SPTwitter and SPShareUtility, then either requests an SNS
 * reward or reports the outcome to a caller's callback. Two flags record which kind of share is
 * pending: a reward share started by RequestPost, or an infinity share started by
 * TwitterFeedFromInfinity. The outcome arrives through the post callbacks, or through
 * OnApplicationFocus, which treats regaining focus as success. Each handler clears its flag before
 * acting, so a later callback or focus event does not repeat it.
 */
using System;
using UnityEngine;

public class TwitterManager : UnitySingleton<TwitterManager>
{
  public Texture2D ImageToShare;

  /// <summary>
  /// Set by OnAuth and cleared by LogOut; OnInit reads it to choose between authenticating and
  /// logging out.
  /// </summary>
  public bool IsAuntifivated;

  /// <summary>
  /// Makes the next authentication success go straight on to RequestPost.
  /// </summary>
  private bool isRequestLogin;
  private bool isTwitterFeeding;

  private bool isInfinitySns;

  private LANVAREX.InfinitySNSInfo infinitySnsInfo;

  private string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
  private string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

  private string infoDescription = string.Empty;

  protected override void AwakeInit()
  {
    base.AwakeInit();
    // OnInit and OnAuth run when SPTwitter raises these events.
    SPTwitter.instance.addEventListener("twitter_inited", OnInit);
    SPTwitter.instance.addEventListener("authentication_succeeded", OnAuth);

    SPTwitter.instance.Init(TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET);
  }

  public void RequestLogin()
  {
    isRequestLogin = true;
    SPTwitter.instance.AuthenticateUser();
  }

  public void RequestPost()
  {
		// Clearing the infinity flag makes the post callbacks and focus handling follow the reward
		// path.
		isInfinitySns = false;
    isTwitterFeeding = true;

    ImageToShare = Resources.Load("StartScreen", typeof(Texture2D)) as Texture2D;

    infoDescription = string.Empty;
    // The GetText(13001375) text is a format string, and the stored user_idx fills its first
    // placeholder.
    infoDescription = string.Format(UnitySingleton<DataManager>.instance.GetText(13001375), CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
    SPShareUtility.TwitterShare(infoDescription, ImageToShare);
  }

  public void TwitterFeedFromInfinity(string url, Texture2D texture2D, Action<bool> infinitySNSCallBack = null)
  {
    isInfinitySns = true;
    // Kept until the post outcome is known, so InfinityScoreSuccessfully or InfinityScoreFailed
    // can call back with this share's callback.
    infinitySnsInfo.url = url;
    infinitySnsInfo.texture2D = texture2D;
    infinitySnsInfo.callBack = infinitySNSCallBack;
    SPShareUtility.TwitterShare(url, texture2D);
  }

	private void LogOut()
  {
    IsAuntifivated = false;
    SPTwitter.instance.LogOut();
  }

  private void OnInit()
  {

    // Only acts on an already-authed session: it re-authenticates if this manager hasn't marked
    // it, otherwise logs out.
    if (SPTwitter.instance.IsAuthed)
    {
      if (!IsAuntifivated)
      {
        SPTwitter.instance.AuthenticateUser();
      }
      else
      {
        LogOut();
      }
    }
  }

  private void OnAuth()
  {
    if (isRequestLogin)
    {
      // Cleared before posting, so a later authentication event does not post again.
      isRequestLogin = false;
      RequestPost();
    }

    IsAuntifivated = true;
  }

  public void OnPostCallBackSuccessfully()
  {
    if (isInfinitySns)
    {
      isInfinitySns = false;
      InfinityScoreSuccessfully();
    }
    else
    {
      isTwitterFeeding = false;
      // TwitterFeedComplete receives the server's result code.
      Singleton<NetworkTableController>.instance.UserSnsReward("2", TwitterFeedComplete);
    }
  }

  public void OnPostCallBackFailed()
  {
    if (isInfinitySns)
    {
      isInfinitySns = false;
      InfinityScoreFailed();
    }
    else
    {
      isTwitterFeeding = false;
      UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 0, 13001460);
    }
  }

  private void TwitterFeedComplete(string ret_code, string data)
  {
    if (ret_code == "RET_OK")
    {
      UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 13001372, 13001373);
    }
    else
    {
      UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, RewardGetYes, null, 0, 13000110);
    }
    
    // The goods panel is refreshed whatever the result code.
    Singleton<CommandManager>.instance.Excute(UIGoodsPanel.goodsPanelFlush);
  }

  void RewardGetYes(GameObject go)
  {
    
  }

  void OnApplicationFocus(bool isFocus)
  {
    if (isFocus)
    {
      // A reward share is checked before an infinity share.
      if (isTwitterFeeding)
      {
        isTwitterFeeding = false;
        Singleton<NetworkTableController>.instance.UserSnsReward("2", TwitterFeedComplete);
      }
      else if (isInfinitySns)
      {
        isInfinitySns = false;
        Debug.Log("OnApplicationFocus from twitter");
        InfinityScoreSuccessfully();
      }
    }
  }

  void InfinityScoreSuccessfully()
  {
    Debug.Log("InfinityScoreSuccessfully from twitter");
    // The callback is optional, so a null one is skipped.
    if (infinitySnsInfo.callBack != null)
      infinitySnsInfo.callBack(true);
  }

  void InfinityScoreFailed()
  {
    Debug.Log("InfinityScoreFailed from twitter");
    if(infinitySnsInfo.callBack != null)
      infinitySnsInfo.callBack(false);
  }

  void Ok(GameObject go)
  {

  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
  }
}

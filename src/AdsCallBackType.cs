/// <summary>
/// What UnityAdsController.ShowAdvertising reports to its callback.
/// </summary>
public enum AdsCallBackType
{
    FINISHED,   // watched to the end
    NOFINISHED, // skipped or failed
    READYING,   // no ad ready yet
    SHOWING,    // the ad has started
}

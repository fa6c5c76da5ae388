/*
 * Starts the GrowthPush push service when its object wakes. It logs a launch event, turns push on
 * unless a stored flag is set, tags the device and clears the badge.
 */
using UnityEngine;

/**
 * ゲーム内からGrowthPush機能を呼び出すスクリプト
 */
public class GrowthPushComponent : UnityEngine.MonoBehaviour {
	/**
	 * Awakeのタイミングで呼ばれます
	 */
	void Awake ()
	{
		//	Growthpushの起動
		GrowthPush.Initialize (0, "YOUR_GROWTHPUSH_CREDENTIAL_ID", GrowthPush.Environment.Production, false, 
		                       "YOUR_SENDER_ID");		//オプション初期値
		//起動ログ
		GrowthPush.TrackEvent("Launch");
		if(!CustomPlayerPrefs.GetBoolData("PushNotificationSwitchFirst"))
		{	// PUSH通知をONに設定
			GrowthPush.SetTag("PushSwitch", "On");   
		}
		GrowthPush.SetDeviceTags ();
		GrowthPush.ClearBadge();
	}

	void Start ()
	{
	}
	
}

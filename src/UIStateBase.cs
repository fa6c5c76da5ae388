/// <summary>
/// UIStateManager에서 사용하는 상태 패턴 스테이트 틀
/// </summary>
using UnityEngine;
using LANVAREX;
using System.Collections;

/// <summary>
/// Base for UIStateManager states. It adds an event-switch download with a retry popup and a
/// texture-unload helper, while the FSM hooks only forward to the base class.
/// </summary>
public class UIStateBase : FSM.BaseState<UIStateManager>
{	
	/// <summary>
	/// 이벤트 스위치 상태 얻기
	/// </summary>
	public void RequestEventSwitchState(System.Action callBack = null)
	{
		// Starting the coroutine by name passes the single callback argument through, so the
		// string must match EventSwitchStateConfirm exactly.
		this.StartCoroutine("EventSwitchStateConfirm", callBack);
	}
	
	IEnumerator EventSwitchStateConfirm(System.Action callBack = null)
	{		
		// 리소스 받아 오기 위함
		UILittleLoadingPanel littleLoadingPaenl = UnitySingleton<UIManager>.instance.ShowPanel( UI_PANEL.LITTLE_LOADING_PANEL, false ) as UILittleLoadingPanel;
		if(littleLoadingPaenl != null)
		{
			littleLoadingPaenl.SetDeepBlackActive(true);
		}
		
		// The switch file is read from the CDN root plus NetworkCDNUrl.FileUrl and a patches/
		// folder.
		string patchPath = UnitySingleton<NetworkTableHelper>.instance.GetCDNUrl()
							+ LANVAREX.NetworkCDNUrl.FileUrl + "patches/";
		
		// 이벤트 스위치 파일 요청
		WWW www = new WWW(patchPath + "ThumEventSwitch.txt");
		
		yield return www;
		
		if(www.isDone)
		{
			// On a download error, the callback is parked in retryCallBack and a two-button popup
			// is shown at raised depth. Its RequestOk handler restarts the whole request.
			if(www.error != null)
			{
				UnitySingleton<UIManager>.instance.LoadingPanelHide();
				retryCallBack = callBack;
				UnitySingleton<PopupController>.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, RequestOk,  null, 0, 13001570, string.Empty, string.Empty );	
				UnitySingleton<PopupController>.instance.SetDepth(10001);	
			}
			else
			{
				UnitySingleton<UIManager>.instance.LoadingPanelHide();
				
				AssetBundleJson.EventSwitchOriginal eventSwitch = XJsonHelper.Deserialize<AssetBundleJson.EventSwitchOriginal>(www.text.Trim());	
					
				// Each switch counts as on only when its value is exactly the string On. Any other
				// text turns it off.
				string lorrovioEveningState = eventSwitch.rows.row.EventState;
				string upgradeSwitchState = eventSwitch.rows.row.EquipUpgrade;
				string expUpSwitchState = eventSwitch.rows.row.ExpUp;
				string lorrovioPackageSwitchState = eventSwitch.rows.row.LorrovioPackage;
				string halloweenSwitchState = eventSwitch.rows.row.HalloweenEvent;
				
				// 조선의 저녁 상태가 On 일때 처리
				if(lorrovioEveningState == "On")
				{
					CustomPlayerPrefs.SetBool(DataKey.LorrovioEvening, true);
					
					// 업그레이드 이벤트 설정
					if(upgradeSwitchState == "On")
					{
						CustomPlayerPrefs.SetBool(DataKey.LorrovioThumEventEquipUpgrade, true);
					}
					else
					{
						CustomPlayerPrefs.SetBool(DataKey.LorrovioThumEventEquipUpgrade, false);
					}
					
					// Exp 이벤트 설정
					if(expUpSwitchState == "On")
					{
						CustomPlayerPrefs.SetBool(DataKey.LorrovioThumEventExp, true);
					}
					else
					{
						CustomPlayerPrefs.SetBool(DataKey.LorrovioThumEventExp, false);
					}
				}
				// 조선의 저녁 상태가 On 이 아닐때 이벤트 모두 끔
				else
				{
					// With the evening switch off, the equipment-upgrade and exp flags are forced
					// off whatever the file says. The package and Halloween switches below do not
					// depend on it.
					CustomPlayerPrefs.SetBool(DataKey.LorrovioThumEventEquipUpgrade, false);
					CustomPlayerPrefs.SetBool(DataKey.LorrovioThumEventExp, false);
					CustomPlayerPrefs.SetBool(DataKey.LorrovioEvening, false);
				}
				
				// 조선의 저녁 패키지 상태가 ON 일때 처리
				if(lorrovioPackageSwitchState == "On")
				{
					CustomPlayerPrefs.SetBool(DataKey.LorrovioPackageBuying, true);
				}
				else
				{
					CustomPlayerPrefs.SetBool(DataKey.LorrovioPackageBuying, false);
				}
				
				// 핼러윈 이벤트 상태
				if(halloweenSwitchState == "On")
				{
					// HPItemStatInfo reads this flag to count pumpkin pickups.
					CustomPlayerPrefs.SetBool(DataKey.HalloweenEventing, true);
				}
				else
				{
					CustomPlayerPrefs.SetBool(DataKey.HalloweenEventing, false);
				}
				
				// 모든 로직 처리 완료 
				if(callBack != null)
				{
					// Runs only on success. A retry from the popup carries the same callback.
					callBack();
					callBack = null;
				}
			}
		}
		yield break;
	}
	
	void RequestOk(GameObject go)
	{		
		// Restores the popup depth that was raised to 10001 on failure, then retries with the
		// parked callback.
		UnitySingleton<PopupController>.instance.SetDepth(10000);
		RequestEventSwitchState(retryCallBack);
	}
	
	System.Action retryCallBack;
	
	/// <summary>
	/// UI 메모리 리셋
	/// </summary>
	public virtual void MomoryReset(UIPanelBase targetPanel)
	{
		if(targetPanel != null)
		{
			// Includes inactive children, so textures of hidden sprites are unloaded too.
			// Afterwards, unused assets are released and a full garbage collection is forced.
			UISprite[] sprites = targetPanel.GetComponentsInChildren<UISprite>(true);
			if(sprites != null)
			{
				for(int i = sprites.Length, j = 0; i > j; j++)
				{
					UISprite sp = sprites[j];
					if(sp)
					{
						Resources.UnloadAsset(sp.mainTexture);
						sp = null;
						Object.Destroy(sp);
					}
				}
			}
			
			targetPanel = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	/// <summary>
	/// These overrides only pass the callback through to FSM.BaseState.
	/// </summary>
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
	}
	
	public override void OnStay(System.Action callback)
	{
		base.OnStay(callback);
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

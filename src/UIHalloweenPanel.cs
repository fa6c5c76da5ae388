/*
 * Shows the halloween event's reward list and a pumpkin-point gauge. Init builds one item per
 * HalloweenInfo the first time, then asks the server for pumpkin info. Its callback enables the
 * claim buttons of the first items, one per prize, and scales the gauge against 200 points. Items
 * get this panel through SetParent, and OpenRewardBox shows the reward box; OnDestroy destroys the
 * spawned items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIHalloweenPanel : UIPanelBase 
{
	public UILabel	title;
	public UILabel	info;
	public UILabel	currentArchive;
	public GameObject gageBar;
	public GameObject closeButton;
	public UIGrid halloweenGrid;

	public HalloweenRewardBoxController halloweenRewardBoxController;


	/// <summary>
	/// Empty here. The panel closes through CloseButtonClicked, which only deactivates it.
	/// </summary>
	protected override void PopupClose(GameObject go)
	{
	}

	LANVAREX.HalloweenInfo[] halloweenInfos = null;
	List<UIHalloweenItemController> halloweenItemList = new  List<UIHalloweenItemController>();
	string halloweenItemPath = LANVAREX.NGUIResourcesPath.NGUILobbyPanelPath + "LobbyHalloweenItem";

	/// <summary>
	/// Points for a full gauge. For example, 50 points gives an x scale of 0.25.
	/// </summary>
	float maxHalloweenGagePoint = 200f;

	public override void Awake_Init()
	{
		base.Awake_Init();

		UnitySingleton<DataManager>.instance.SetText(title, 13001560);
		UnitySingleton<DataManager>.instance.SetText(info, 13001561);

		halloweenItemList.Clear();

		UIEventListener.Get(closeButton).onClick = CloseButtonClicked;
	}

	public override void Init()
	{
		base.Init();

		halloweenInfos = UnitySingleton<DataManager>.instance.GetHalloweenInfos();

		// Items are built only while the list is empty, so later Init calls reuse them and only
		// refresh the server data.
		if(halloweenItemList.Count <= 0)
		{
			halloweenItemList.Clear();
			
			
			for (int i=0; i<halloweenInfos.Length; i++)
			{
				GameObject go = UnitySingleton<ResourceManager>.instance.LoadPrefap(halloweenItemPath, halloweenGrid.gameObject);
				UIHalloweenItemController itemController = go.GetComponent<UIHalloweenItemController>();
				
				if(itemController)
				{
					string goodsItemIconName = Singleton<NGUIHelper>.instance.GetGoodsItemIconName(halloweenInfos[i].rewardType);
					// A reward type with no icon name falls back to a fixed item icon.
					if(UtilManager.StringNullCheck(goodsItemIconName))
					{
						goodsItemIconName = Singleton<NGUIHelper>.instance.GetItemIconName(6000060);
					}
					
					itemController.SetParent(this);
					itemController.SetHalloweenItem(goodsItemIconName, halloweenInfos[i].archive,
																									halloweenInfos[i].rewardAmount,
																									halloweenInfos[i].rewardAmountNoQTY);
					itemController.SetButtonState(false);

					halloweenItemList.Add(itemController);
				}
			}

			halloweenGrid.onReposition = SortComplete;

			halloweenGrid.repositionNow = true;
		}

		Singleton<NetworkTableController>.instance.HalloweenEventPumpkinInfo(HalloweenEventCallBack);
		
	}

	private void HalloweenEventCallBack(string ret_code, string data)
	{
		if(ret_code == "RET_OK") 
		{

			int rewardCountResult = UnitySingleton<NetworkTableHelper>.instance.GetHalloweenPrize().Length;

			// The first N items, where N is the prize count from the server, get their buttons
			// enabled.
			for(int i = 0 ; i < rewardCountResult ; i++)
			{
				halloweenItemList[i].SetButtonState(true);
				
			}
			
			
			float halloweenPoint = float.Parse(UnitySingleton<NetworkTableHelper>.instance.GetHalloweenPoint());
			float halloweenGagePoint = halloweenPoint / maxHalloweenGagePoint;
			
			if(halloweenGagePoint >= 1)
			{
				halloweenGagePoint = 1;
			}
			
			// The ratio is capped at 1 and only the x scale changes. For example, 300 points still
			// gives 1.
			gageBar.transform.localScale = Vector3.right * halloweenGagePoint + Vector3.up * 1;

			// The label value is capped at 200 and shown as "current/200".
			int curArchive = int.Parse(UnitySingleton<NetworkTableHelper>.instance.GetHalloweenPoint());

			if(curArchive >= 200)
			{
				curArchive = 200;
			}

			currentArchive.text = string.Format("{0}/{1}", curArchive, maxHalloweenGagePoint);
		}
	}
	
	private void SortComplete()
    {

    }
	
	private void CloseButtonClicked(GameObject go)
	{
		// The item objects stay in the list for reuse when the panel is shown again.
		gameObject.SetActive(false);
	}


	public void OpenRewardBox(string rewardInfo, string rewardIconName, string rewardAmount)
	{
		halloweenRewardBoxController.SetRewardInfo(rewardInfo, rewardIconName, rewardAmount);
		halloweenRewardBoxController.gameObject.SetActive(true);
	}

	public override void OnDestroy()
	{
		// Destroys every spawned item object, then empties the list.
		for(int i = 0 ; i < halloweenItemList.Count ; i++)
		{
			if(halloweenItemList[i].gameObject != null)
			{
				UnityEngine.Object.Destroy(halloweenItemList[i].gameObject);
			}
		}

		halloweenItemList.Clear();
		
		base.OnDestroy();
		
	}

	
}

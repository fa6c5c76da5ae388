/*
 * Shows the character package offers and whether they are already bought. Each time the panel is
 * enabled it registers itself with LobbyController and fills every slot from the CharacterPackage
 * market table. It marks all slots bought when the user owns character 3040001 or the saved
 * LorrovioPackageBuyComplete flag is set.
 */
using System;
using UnityEngine;

public class UILorrovioPackagePanel : UIPanelBase
{
	public LorrovioPackageItem[] lorrovioPackages;

	public GameObject closeButton;

	public UILorrovioPackagePanel()
	{
	}

	protected override void PopupClose(GameObject go)
	{
	}

	private void OnEnable()
	{
		Singleton<LobbyController>.instance.SetLorrovioPackagePanelCache(this);
		LANVAREX.TableMarket[] marketTablesInfo = UnitySingleton<DataManager>.instance.GetMarketTablesInfo(LANVAREX.MarketyType.CharacterPackage, false);
		// Slots are matched to table entries by index, so the table needs at least as many entries
		// as there are slots.
		for (int i = 0; i < this.lorrovioPackages.Length; i++)
		{
			// A literal backslash-n in a table name becomes a real line break in the label.
			string productName = marketTablesInfo[i].product_name.Replace("\\n", "\n");
			this.lorrovioPackages[i].SetItem(marketTablesInfo[i].product_code, marketTablesInfo[i].product_icon, productName, marketTablesInfo[i].cash);
		}
		
		if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3040001"))
		{
			this.LorrovioPackageItemBuyComplete(true);
		}
		else if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.LorrovioPackageBuyComplete))
		{
			this.LorrovioPackageItemBuyComplete(true);
		}
		else
		{
			this.LorrovioPackageItemBuyComplete(false);
		}
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
		UIEventListener.Get(this.closeButton).onClick = new UIEventListener.VoidDelegate(this.CloseClicked);
	}

	public override void Init()
	{
		base.Init();
	}

	private void CloseClicked(GameObject go)
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Applies the same bought state to every slot; no slot is set on its own.
	/// </summary>
	public void LorrovioPackageItemBuyComplete(bool isBuy)
	{
		for (int i = 0; i < this.lorrovioPackages.Length; i++)
		{
			this.lorrovioPackages[i].BuyComplete(isBuy);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}

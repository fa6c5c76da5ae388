/*
 * Drives one row of the cash shop: a product that is bought with real-money billing, with in-game
 * currency through the server, or a rewarded ad that grants coins. SetCashShopItem must run first,
 * because it stores the type, amount, price and product code that every click handler reads later.
 * A click goes through one or two confirmation popups and then splits by type. Jewels go to
 * platform billing and then to a server receipt check. Other goods go to a server market purchase.
 * Ads play through the ads controller and are credited by the server. Each server result comes
 * back as a return code plus a data string, which is scanned for error tokens to choose a popup.
 */
using UnityEngine;
using System;
using NetworkPacketProtocol;


public class CashShopItem : MonoBehaviour
{
	public UISprite saleSprite; //세일 할 때 나오는 스프라이트
	public UISprite itemIcon;
	public UILabel itemNameLabel;
	public UILabel itemAmountLabel; //실제 보유량 표시됨
	public UILabel itemBonusInfoLabel; //보너스 양
	public UILabel itemPriceLabel;
	/// <summary>
	/// Price shown on the confirmation popups; set only in SetCashShopItem, so until then it is 0.
	/// </summary>
	private int itemPrice;
	public GameObject buyRoot; //구매하기 버튼을 가지고 있는 루프
	public UISprite buyButtonItemIcon;
	public UILabel buyButtonItemAmount;
	public GameObject saleBuyRoot; //할인 구매 될 때 판매
	public UILabel preSalePrice;
	public UILabel afterSalePrice;
	public GameObject characterBuyCompleteRoot;
	public GameObject adsRoot; //광고 보기 루트
	public UILabel advertisingName;
	public UILabel advertisingRemainTime;
	private int adsMinute;
	private int adsSecond;

	public GameObject buyButton;
	/// <summary>
	/// Pack size; for jewels, ItemBuyOk maps it to a billing product code, so only 1, 6, 12, 30, 60
	/// and 85 get a mapping.
	/// </summary>
	private int itemAmount;
	/// <summary>
	/// None until SetCashShopItem runs, and ItemBuy has no case for None, so clicking an
	/// unconfigured row does nothing.
	/// </summary>
	private LANVAREX.MarketyType itemType = LANVAREX.MarketyType.None;
	/// <summary>
	/// Set by ItemBuyOk and read later by ReceiptVerifyCallBack, so analytics reports the pack that
	/// was actually sent to billing.
	/// </summary>
	private LANVAREX.JewelNumber jewelNumber = LANVAREX.JewelNumber.None;
	/// <summary>
	/// Seeded from SetCashShopItem's product_code; the jewel path overwrites it in ItemBuyOk before
	/// billing, and the receipt check sends that same value.
	/// </summary>
	private string itemProductCode = string.Empty;

	// Use this for initialization
	void OnDisable()
	{
		// Only ad rows start the shared ad timer (in SetCashShopItem), so only they stop it when
		// the row is disabled.
		if(itemType == LANVAREX.MarketyType.Advertising)
		{
			UnitySingleton<UnityAdsController>.instance.StopTimer();
		}
	}
	void Start()
	{
		advertisingName.text = UnitySingleton<DataManager>.instance.GetText(13001551); //광고 받기
		advertisingRemainTime.text = "00:00"; //초기 남은 시간
	}

	public void ItemAdvertising(GameObject go)
	{
		// "3" is the key that also starts and restarts the timer in SetCashShopItem and
		// AdvertisingCallBack; the same key must be used everywhere.
		if(UnitySingleton<UnityAdsController>.instance.GetAdsWaitComplete("3") ==true)
		{
			// Ad is available: ask to confirm, and play it only on OK.
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, AdvertisingOk, AdvertisingCancel, 13001509, 13001508);
		}
		else
		{
			// Still waiting: the message text is a format string filled with the controller's
			// current remaining time.
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13001520),UnitySingleton<UnityAdsController>.instance.GetCurrentTime()));
		}
	}

	void AdvertisingOk(GameObject go)
	{
		///광고 시작 하는 부분
		UnitySingleton<UnityAdsController>.instance.ShowAdvertising(AdvertisingComplete);

	}

	void AdvertisingCancel(GameObject go)
	{

	}

	///광고 받기 컴플리트 요기 컴플리트 되면서 재화 지급 해야 함
	void AdvertisingComplete(AdsCallBackType isResult)
	{
			
		// Time scale goes back to normal before any branch runs, so a failed or skipped ad also
		// resumes the game speed.
		Time.timeScale = 1;
		switch(isResult)
		{
		case AdsCallBackType.FINISHED:
			// The server, not the client, credits the reward, and only a fully watched ad gets
			// here.
			Singleton<NetworkTableController>.instance.AdsFreeBuyCoin(AdvertisingCallBack);
			break;
		case AdsCallBackType.NOFINISHED:
			// Not finished, still loading and already showing all produce the same notice and
			// grant nothing.
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001521);
			break;
		case AdsCallBackType.READYING:
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001521);
			break;
		case AdsCallBackType.SHOWING:
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001521);
			break;
		}
	}

	void AdvertisingCallBack(string ret_code, string data)
	{

		// Success restarts the countdown: stopping first keeps two timers for key "3" from running
		// at once on these labels.
		if(ret_code == "RET_OK")
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, 0, 13001519);
			UnitySingleton<UnityAdsController>.instance.StopTimer();
			UnitySingleton<UnityAdsController>.instance.RunTimer("3",advertisingName,advertisingRemainTime);
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, AdsOk, null, string.Empty, string.Format(UnitySingleton<DataManager>.instance.GetText(13001520),UnitySingleton<UnityAdsController>.instance.GetCurrentTime()));
		}
	}

	void AdsOk(GameObject go)
	{
	}
	public void ItemBuy(GameObject go)
	{
		// Every non-jewel type gets the same confirm popup priced in jewels; jewels need an extra
		// confirmation step first (ItemJewelBuyReady).
		switch (itemType)
		{
		case LANVAREX.MarketyType.Jewel: //구매 수량을 받아가야 함 , 영수증 검사를 하기 때문
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ItemJewelBuyReady, null, 13001429, 13001430); //플레이 스토어 계정이랑 물품 구입하겠다는 확인
			
			break;
		case LANVAREX.MarketyType.Money:
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, ItemBuyOk, ItemBuyCancel, 13001358, 13001359, "image_jewel", itemPrice.ToString());
			break;
		case LANVAREX.MarketyType.Mandu:
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, ItemBuyOk, ItemBuyCancel, 13001358, 13001359, "image_jewel", itemPrice.ToString());
			break;
		case LANVAREX.MarketyType.UpStone:
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, ItemBuyOk, ItemBuyCancel, 13001358, 13001359, "image_jewel", itemPrice.ToString());
			break;
			
		case LANVAREX.MarketyType.Character:
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, ItemBuyOk, ItemBuyCancel, 13001358, 13001359, "image_jewel", itemPrice.ToString());
			break;
		}
	}
	
	void ItemJewelBuyReady(GameObject go)
	{
		// Second jewel step: the popup shows the price with a yen icon, since jewels cost real
		// money, and OK leads to ItemBuyOk.
		UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, ItemBuyOk, ItemBuyCancel, 13001358, 13001359, "icon_yen", itemPrice.ToString());
	}

	public void ItemBuyOk(GameObject go)
	{
		// Jewels go through platform billing and then receipt checking; every other type is a
		// direct server purchase using the stored product code.
		if (itemType == LANVAREX.MarketyType.Jewel)
		{
			// Picks the billing product from the pack size, with a discounted code for every size
			// except 1. Example: amount 30 with a discount active gives "product_009" and
			// JEWEL_30; with none, "product_004". Any other amount leaves itemProductCode as
			// SetCashShopItem set it and jewelNumber unchanged.
			switch (itemAmount)
			{
			case 1: //1개
				itemProductCode = "product_001";
				jewelNumber = LANVAREX.JewelNumber.JEWEL_1;
				break;
			case 6: //6개
				// Checked again at click time, so the code follows the discount state now, not the
				// one shown when the row was built.
				if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount()) //할인 상품일 때
				{
					itemProductCode = "product_007"; //할인 상품 코드값으로 변경
				}
				else
				{
					itemProductCode = "product_002"; //일반 상품 코드 값으로 변경
				}
				jewelNumber = LANVAREX.JewelNumber.JEWEL_6;
				break;
			case 12: //12개
				if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
				{
					itemProductCode = "product_008";
				}
				else
				{
					itemProductCode = "product_003";
				}
				jewelNumber = LANVAREX.JewelNumber.JEWEL_12;
				break;
			case 30: //30개
				if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
				{
					itemProductCode = "product_009";
				}
				else {
					itemProductCode = "product_004";
				}
				jewelNumber = LANVAREX.JewelNumber.JEWEL_30;
				break;
			case 60: //60개
				if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
				{

					itemProductCode = "product_010";
				}
				else
				{
					itemProductCode = "product_005";
				}
				jewelNumber = LANVAREX.JewelNumber.JEWEL_60;
				break;
			case 85: //85개
				if (UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount())
				{
					itemProductCode = "product_011";
				}
				else
				{
					itemProductCode = "product_006";
				}
				
				jewelNumber = LANVAREX.JewelNumber.JEWEL_85;
				break;
			} //스위치

			Debug.Log("itemProductCode is = " + itemProductCode);
			// Billing result arrives in AndroidProductPurchaseComplete.
			UnitySingleton<InAppBillingManager>.instance.ProductPurchase(itemProductCode, AndroidProductPurchaseComplete);
		}
		else 
		{
			Singleton<NetworkTableController>.instance.MarketBuyItem(itemType,itemProductCode, MarketCallBack);
		}
		
	}

	private void AndroidProductPurchaseComplete(bool isResult, GooglePurchase result)
	{
		Debug.Log("AndroidProductPurchaseComplete in");
		// The loading panel is hidden whatever the outcome; a failed or cancelled billing then
		// ends here with no popup.
		UnitySingleton<UIManager>.instance.LoadingPanelHide();
		// On success, the raw purchase JSON and its signature are sent with the product code so
		// the server can verify the receipt before granting.
		if (isResult)
		{
			///영수증 검사 후 지급하기 위해 영수증 정보 및 상품코드를 담아서 서버에 보낸다.
			Singleton<NetworkTableController>.instance.MarketBuyGooglePlaySore
					(itemProductCode, result.originalJson, result.signature, ReceiptVerifyCallBack);

		}
	}

	private void ReceiptVerifyCallBack(string ret_code, string data)
	{		
		// Success is reported to analytics with the pack recorded in ItemBuyOk, then confirmed
		// with a popup.
		if (ret_code == "RET_OK")
		{
			UnitySingleton<AnalyticsController>.instance.CallJewel(jewelNumber);
			string title = UnitySingleton<DataManager>.instance.GetText(13001511);
			string message = UnitySingleton<DataManager>.instance.GetText(13001512);
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ProductPurchaseOk, null, title, message);
		}
		else
		{
				//에러 팝업창 띄우기, 재화 지급안함
			if (data.Contains("E_NOT_PRODUCT"))
			{
				// Error tokens are checked in order and the first match wins; an error containing
				// none of them shows no popup.
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ProductPurchaseOk, null, string.Empty, UnitySingleton<DataManager>.instance.GetText(13001513));
				//없는 마켓 아이템입니다.
				return;
			}
			if (data.Contains("E_SIGNATURE"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ProductPurchaseOk, null, string.Empty, UnitySingleton<DataManager>.instance.GetText(13001514));
				///서명이 올바르지 않습니다.
				return;
			}
			if (data.Contains("E_BUY_OVER"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ProductPurchaseOk, null, string.Empty, UnitySingleton<DataManager>.instance.GetText(13001515));
				///구매 가능 개수를 초과하였습니다.
				return;
			}
			if (data.Contains("E_MARKET_RECEIPT"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ProductPurchaseOk, null, string.Empty, UnitySingleton<DataManager>.instance.GetText(13001516));
				///영수증이 올바르지 않습니다.
				return;
			}

		}
	}

	private void ProductPurchaseOk(GameObject go)
	{
		UnitySingleton<UIManager>.instance.LoadingPanelHide();
	}

	public void ItemBuyCancel(GameObject go)
	{
		
	}

	private void MarketCallBack(string ret_code, string data)
	{
		// The success popup at the end appears for every type; only characters also change this
		// row and the lobby.
		if (ret_code == "RET_OK") //구입 성공
		{
			if(itemType == LANVAREX.MarketyType.Character)
			{
				// Shows the owned state and removes the click handler, the same as SetCashShopItem
				// does for an owned character.
				buyRoot.SetActive(false);
				characterBuyCompleteRoot.SetActive(true);
				UIEventListener.ReleaseListener(buyButton);

				// Once the "3040001" character is owned, a persistent flag is saved and the
				// lobby's Lorrovio package button, if present, is hidden.
				if(UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck("3040001") == true)
				{
					CustomPlayerPrefs.SetBool(LANVAREX.DataKey.LorrovioPackageBuyComplete, true);
					if(Singleton<LobbyController>.instance.GETLobbyPanel.GETLorrovioPackageButton)
					{
						Singleton<LobbyController>.instance.GETLobbyPanel.GETLorrovioPackageButton.SetActive(false);
					}
				}
			}
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ErrorOk, null, 0, 13001361);
		}
		else
		{
			//에러 코드를 파싱해서 적당한 팝업을 띄워줘야 한다
			if (data.Contains("E_MAX_MONEY"))
			{
				// The three max-amount tokens share one message; checked in this order, and the
				// first Contains match wins.
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ErrorOk, null, 0, 13001360);
			}
            else if (data.Contains("E_MAX_STAGE_COIN"))
			{
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ErrorOk, null, 0, 13001360);
			}
			else if (data.Contains("E_MAX_UP_STONE"))
            {
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ErrorOk, null, 0, 13001360);
			}
			else if (data.Contains("E_CASH_LACK"))
			{
				// Not enough jewels: OK jumps to the jewel tab of the cash shop so the player can
				// top up.
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk, GoCachShopCancel, 13100100, 13005102);
			}
			else if (data.Contains("E_NOT_PRODUCT"))
			{
				// Errors matching no token listed here show nothing.
				UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, ErrorOk, null, 0, 13001332);
				//데이터 오류
			}
		}
	}

	void GoJewelCashShopOk(GameObject go)
	{
		//CachShop으로 바로 가서 재화탭을 보여주며 바로 구매할 수 있게 여줘야 한다.
		Singleton<LobbyController>.instance.OpenCashShop(LANVAREX.MarketItemType.JEWEL, false);
		

	}
	void GoCachShopCancel(GameObject go)
	{

	}
	void ErrorOk(GameObject go)
	{
		
	}

	public void SetCashShopItem(LANVAREX.MarketyType type, string iconName, string name, int amount, string bonus, int price, string product_code, bool isCharacterBuy = false)
	{
		// Stored first, because the switch below and every later click read these.
		itemType = type;
		itemAmount = amount; ///구입할 수량, 구입하기 버튼을 누를 경우 보여줘야 한다면 필요할 수 있다.



		switch (itemType)
		{

		// Ad rows hide all price and buy roots and point the shared buy button at the ad flow
		// instead of ItemBuy.
		case LANVAREX.MarketyType.Advertising: //광고 일 때는 
			saleSprite.gameObject.SetActive(false);
			adsRoot.SetActive(true);
			saleBuyRoot.SetActive(false);
			buyRoot.SetActive(false);
			characterBuyCompleteRoot.SetActive(false);

			itemAmountLabel.gameObject.SetActive(true);
			itemBonusInfoLabel.gameObject.SetActive(false);
			UIEventListener.Get(buyButton).onClick = ItemAdvertising;
			UnitySingleton<UnityAdsController>.instance.RunTimer("3", advertisingName, advertisingRemainTime);
			break;

		case LANVAREX.MarketyType.Character: //영웅 구매 일 때는 
			saleSprite.gameObject.SetActive(false);
			adsRoot.SetActive(false);
			saleBuyRoot.SetActive(false);
			// An owned character keeps only the completed state and loses its click handler, so it
			// cannot be bought twice.
			if(isCharacterBuy == true) //이미 구매한 경우
			{
				buyRoot.SetActive(false);
				characterBuyCompleteRoot.SetActive(true);
				UIEventListener.ReleaseListener(buyButton);
			}
			else
			{
				buyRoot.SetActive(true);
				characterBuyCompleteRoot.SetActive(false);
				UIEventListener.Get(buyButton).onClick = ItemBuy;
			}

			itemAmountLabel.gameObject.SetActive(false);
			itemBonusInfoLabel.gameObject.SetActive(false);

			itemPrice = price;
			itemPriceLabel.text = NGUIHelper.ReturnNumberAddComma(itemPrice);
			itemPriceLabel.gameObject.SetActive(true);
			// In this branch type is always Character, so the icon resolves to "image_jewel".
			buyButtonItemIcon.spriteName = type == LANVAREX.MarketyType.Jewel ? "icon_whiteyen" : "image_jewel";
			buyButtonItemIcon.width = 27;
			buyButtonItemIcon.height = 28;
			break;


		default:
			adsRoot.SetActive(false);
			// Sale layout only for discounted jewel packs larger than 1; the single pack always
			// shows the normal price.
			if (type == LANVAREX.MarketyType.Jewel && UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount() && amount > 1) //할인 중일때는 1개 상품 제외 한 나머지는 할인된 금액으로 구매해야 한다.
			{
				saleSprite.gameObject.SetActive(true);

				saleBuyRoot.SetActive(true);
				buyRoot.SetActive(false);

			}
			else
			{
				saleSprite.gameObject.SetActive(false);
				saleBuyRoot.SetActive(false);
				buyRoot.SetActive(true);
			}
			characterBuyCompleteRoot.SetActive(false);

			itemAmountLabel.gameObject.SetActive(true);
			itemBonusInfoLabel.gameObject.SetActive(true);
			// A bonus of "0" is shown as blank rather than as a zero bonus.
			itemBonusInfoLabel.text = bonus == "0" ? string.Empty : bonus;
			
			UIEventListener.Get(buyButton).onClick = ItemBuy;

			itemPrice = price;
			if (type == LANVAREX.MarketyType.Jewel &&
			    UnitySingleton<NetworkTableHelper>.instance.GetJewelDiscount() && amount > 1) //할인 중일때는 1개 상품 제외 한 나머지는 할인된 금액으로 구매해야 한다.
			{
				// The crossed-out price comes from the market table's no-sale field, looked up by
				// product_code parsed as a MarketProductType name. So product_code must match an
				// enum name, and itemPriceLabel is not updated in this branch.
				preSalePrice.text = string.Format("￥ {0}",NGUIHelper.ReturnNumberAddComma(FindJewelSalePrice(UtilManager.StringToEnum<LANVAREX.MarketProductType>(product_code)))); //판매 전 가격
				preSalePrice.gameObject.SetActive(true);
				afterSalePrice.text = string.Format("￥ {0}", NGUIHelper.ReturnNumberAddComma(itemPrice));
				afterSalePrice.gameObject.SetActive(true);
			}
			else
			{
				itemPriceLabel.text = NGUIHelper.ReturnNumberAddComma(itemPrice);
				itemPriceLabel.gameObject.SetActive(true);
				buyButtonItemIcon.spriteName = type == LANVAREX.MarketyType.Jewel ? "icon_whiteyen" : "image_jewel";
				buyButtonItemIcon.width = 27;
				buyButtonItemIcon.height = 28;
			}
			break;
		}

		itemIcon.spriteName = iconName;
		itemIcon.MakePixelPerfect();
		itemNameLabel.text = name;

		// Money shows the amount through the comma formatter; other types show the amount followed
		// by a localized unit text.
		if(itemType == LANVAREX.MarketyType.Money)
		{
			itemAmountLabel.text = NGUIHelper.ReturnNumberAddComma(amount);

		}else
		{

			itemAmountLabel.text = string.Format("{0}{1}", amount, UnitySingleton<DataManager>.instance.GetText(13001412));
		}
		// Set last; ItemBuyOk uses it as-is for every type except jewels.
		itemProductCode = product_code;
	}

	public int FindJewelSalePrice(LANVAREX.MarketProductType productType)
	{
		// Returns the table's no-sale price, which is used only as the "before" price in the sale
		// layout.
		return UnitySingleton<DataManager>.instance.GetMarketTableInfo(productType).noSaleYen;
	}

}

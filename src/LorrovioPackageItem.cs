/*
 * Shows one purchasable package in a list and runs its purchase flow. SetItem fills the labels and
 * icon and stores the product code; a click on the item's own GameObject opens a confirmation
 * popup, and confirming sends the buy request with that code. CharacterBuyCallBack reads the
 * server reply, and on success or an already-owned result records the purchase in a persisted flag
 * and notifies the lobby's package panel. The same flag decides, on each click, whether a
 * confirmation or an already-bought popup appears, and BuyComplete rewrites it whenever the item's
 * bought or unbought look is set.
 */
using UnityEngine;

public class LorrovioPackageItem : MonoBehaviour {

	public UILabel packageNameLabel;
	public UILabel packagePriceLabel;
	public UISprite packageIamge;
	public GameObject BuyRoot;
	public GameObject BuyCompleteRoot;
	
	/// <summary>
	/// Set only by SetItem; if a purchase is confirmed before SetItem has run, the buy request is
	/// sent with null.
	/// </summary>
	private string productCode;

	


	void Start () {
		// Registers on the item's own GameObject, so the whole item is the click target;
		// BuyComplete(true) releases this listener again.
		UIEventListener.Get( gameObject ).onClick = PackageBuy;
	}

		
	void PackageBuy( GameObject go )
	{
		// The flag is persisted, so a purchase from an earlier session still routes clicks to the
		// already-bought popup, whose only handler is the no-op Ok.
		if( CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.LorrovioPackageBuyComplete) == true )
		{
			PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, Ok,
			                                   null, 13001556, 13001515, string.Empty, string.Empty );
		}
		else
		{
			PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, BuyOk,
			                                   BuyCancel, 13001556, 13001552, string.Empty, string.Empty );
		}

	}
	
	void BuyOk( GameObject go )
	{
		Singleton<NetworkTableController>.instance.UserCharacterBuy( productCode, CharacterBuyCallBack ); 
	}
	
	void BuyCancel( GameObject go )
	{
		
	}
	
	void CharacterBuyCallBack( string ret_code, string data )
	{
		// Any other code falls to the error branch, which tests substrings of data in the order
		// listed; the first match wins, and a reply matching none of them shows no popup at all.
		if( ret_code == "RET_OK" )
		{
			CustomPlayerPrefs.SetBool( LANVAREX.DataKey.LorrovioPackageBuyComplete, true );
			Singleton<LobbyController>.instance.GETLorrovioPackagePanel.LorrovioPackageItemBuyComplete( true );

			//// 로비에서 패키지 구매 이벤트 버튼 없앰.
			if( Singleton<LobbyController>.instance.GETLobbyPanel.GETLorrovioPackageButton )
			{
				Singleton<LobbyController>.instance.GETLobbyPanel.GETLorrovioPackageButton.SetActive( false );
			}

			PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, Ok,
			                                   null, 0, 13001361, string.Empty, string.Empty );
		}
		else
		{
			if( data.Contains( "E_NOT_PRODUCT" ) == true )
			{
				PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, Ok,
				                                   null, 0, 13001332, string.Empty, string.Empty );
			}
			else if( data.Contains( "E_HAVE_CHARACTER" ) == true )
			{

				// An already-owned result is recorded like a success, but unlike RET_OK it leaves
				// the lobby's package button visible.
				CustomPlayerPrefs.SetBool( LANVAREX.DataKey.LorrovioPackageBuyComplete, true );
				Singleton<LobbyController>.instance.GETLorrovioPackagePanel.LorrovioPackageItemBuyComplete( true );

				PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, Ok,
			                                   	   null, 0, 13001369, string.Empty, string.Empty );
			}
			else if( data.Contains( "E_CASH_LACK" ) == true )
			{
				//캐쉬 부족으로 인한 충전 요청			
				PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, GoJewelCashShopOk,
				                                   GoCachShopCancel, 13100100, 13005102, string.Empty, string.Empty );
			}
			else if( data.Contains( "E_MONEY_LACK" ) == true )
			{
				
				//골드 부족으로 인한 충전 요청
				PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk,
				                                   GoCachShopCancel, 13000054, 13000013, string.Empty, string.Empty );
			}
			else if( data.Contains( "E_UP_STONE_LACK" ) == true )
			{
				//강화석 부족으로 충전 요청
				PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.DOUBLE, GoUpStoneCashShopOk,
				                                   GoCachShopCancel, 13005100, 13005102, string.Empty, string.Empty );
			}
			else if( data.Contains( "E_MAX_INVEN" ) == true )
			{
				//인벤토리 공간이 없어 구매 위치 체크 해줌
				PopupController.instance.ShowPopup( POPUP_BUTTON_TYPE.SINGLE, Ok,
				                                   null, 0, 13000108, string.Empty, string.Empty );
			}
		}
	}
	
	void Ok( GameObject go )
	{

	}
	
	void GoJewelCashShopOk( GameObject go )
	{
		Singleton<LobbyController>.instance.OpenCashShop( LANVAREX.MarketItemType.JEWEL, false );
	}
	
	void GoMoneyCashShopOk( GameObject go )
	{
		Singleton<LobbyController>.instance.OpenCashShop( LANVAREX.MarketItemType.MONEY, false );
	}
	void GoUpStoneCashShopOk( GameObject go )
	{
		Singleton<LobbyController>.instance.OpenCashShop( LANVAREX.MarketItemType.UPSTONE, false );
	}
	
	void GoCachShopCancel( GameObject go )
	{
		
	}

	public void BuyComplete( bool isBuy )
	{
		if( isBuy == true )
		{
			BuyRoot.SetActive( false );
			BuyCompleteRoot.SetActive( true );

			// Stops further clicks from reaching PackageBuy once the item shows as bought.
			UIEventListener.ReleaseListener( gameObject );

			CustomPlayerPrefs.SetBool( LANVAREX.DataKey.LorrovioPackageBuyComplete, true );
		}
		else
		{
			BuyRoot.SetActive( true );
			BuyCompleteRoot.SetActive( false );
			
			CustomPlayerPrefs.SetBool( LANVAREX.DataKey.LorrovioPackageBuyComplete, false );
		}
	}

	public void SetItem( string packProductCode, string spriteName, string packageName, int packagePrice )
	{
		packageNameLabel.text = packageName;
		packagePriceLabel.text = packagePrice.ToString();

		packageIamge.spriteName = spriteName;
		// Resizes the sprite to the native size of the newly assigned sprite.
		packageIamge.MakePixelPerfect();

		productCode = packProductCode;
	}



}

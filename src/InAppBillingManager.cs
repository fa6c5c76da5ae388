/*
 * Runs one Google Play in-app purchase through the GoogleIAB plugin as a chain of events.
 * ProductPurchase resets state, builds a fresh listener wired to this class, starts a ten-second
 * timeout and initializes the plugin. When billing is supported, the inventory is queried; owned
 * items are consumed and the requested product is bought. A successful purchase is then consumed,
 * and only then does the caller's callback receive true and the purchase. buyRequestProductID,
 * purchaseComplete and inAppState are shared by these handlers, so one flow is tracked at a time.
 * Failures mostly hide the loading panel and show a popup.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Collections.Generic;

/// <summary>
/// インアップ請求書
/// </summary>
public class InAppBillingManager : UnitySingleton<InAppBillingManager>
{
    #region PARAM
	/// <summary>
	/// Gates ConsumePurchaseSucceededEvent. It is Initilize after InAppBillingInit, Purchase after
	/// a purchase succeeds, and None on destroy or quit.
	/// </summary>
	private InAppBillingState inAppState = InAppBillingState.None;
    /// <summary>
    /// The caller's result callback. It is invoked once, from the consume handler, and then
    /// cleared.
    /// </summary>
    private System.Action<bool, GooglePurchase> purchaseComplete;
	
	// 配布版
	private string googlePlayPublicKey = 
			"YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	/// <summary>
	/// Product ids sent to queryInventory. If the query fails, every one of them is consumed.
	/// </summary>
	private string[] googlePlayAndroidSkus = 
		{"product_001","product_002","product_003","product_004","product_005","product_006","product_007","product_008",
		"product_009","product_010","product_011"};
	/// <summary>
	/// The product id of the current request. The retry popup reuses it.
	/// </summary>
	private string buyRequestProductID = string.Empty;
	#endregion



	protected override void AwakeInit ()
	{
		base.AwakeInit ();
	}


	protected override void Init ()
	{
		base.Init ();
	}



	/// <summary>
	/// インプリメントPURCHより　初期化（オブジェクト一個のみ作成）
	/// </summary>
	public void InAppBillingInit ()
	{
        UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);
		GoogleIAB.setAutoVerifySignatures (true);
		inAppState = InAppBillingState.Initilize;
		buyRequestProductID = string.Empty;

		// The old callback is dropped here, so ProductPurchase must set its new one after calling
		// this method.
		if(purchaseComplete != null){
			purchaseComplete = null;
		}

        string name = "IABListener";

		// Any listener object left from an earlier run is destroyed and a new one is made, so a
		// single listener object is wired at a time.
		GameObject listener = GameObject.Find (name);
		if (GameObject.Find (name)) {
			GameObject.Destroy(listener);
		} 

		listener = new GameObject(name);
		GoogleIABEventListener goolgeEvent	= null;
		if(listener.GetComponent<GoogleIABEventListener>() == null ){
            Debug.Log("1");
			goolgeEvent = listener.AddComponent<GoogleIABEventListener>();
		}else{
            Debug.Log("2");
			goolgeEvent = listener.GetComponent<GoogleIABEventListener>();
		}
		
        // Each event is assigned with "=", which replaces any handler already there instead of
        // adding a second one.
        goolgeEvent.ExternalBillingSupportedEvent 	= null;
        goolgeEvent.ExternalBillingSupportedEvent 	= BillingSupportedEvent;
        goolgeEvent.ExternalBillingNotSupportedEvent = null;
        goolgeEvent.ExternalBillingNotSupportedEvent = BillingNotSupportedEvent;
        goolgeEvent.ExternalQueryInventorySucceededEvent = null;
        goolgeEvent.ExternalQueryInventorySucceededEvent = QueryInventorySucceededEvent;
        goolgeEvent.ExternalQueryInventoryFailedEvent 	= null;
        goolgeEvent.ExternalQueryInventoryFailedEvent 	= QueryInventoryFailedEvent;
        goolgeEvent.ExternalPurchaseCompleteAwaitingVerificationEvent = null;
        goolgeEvent.ExternalPurchaseCompleteAwaitingVerificationEvent = PurchaseCompleteAwaitingVerificationEvent;
        goolgeEvent.ExternalPurchaseSucceededEvent 	= null;
        goolgeEvent.ExternalPurchaseSucceededEvent 	= PurchaseSucceededEvent;
        goolgeEvent.ExternalPurchaseFailedEvent 	= null;
        goolgeEvent.ExternalPurchaseFailedEvent 	= PurchaseFailedEvent;
        goolgeEvent.ExternalConsumePurchaseSucceededEvent = null;
        goolgeEvent.ExternalConsumePurchaseSucceededEvent = ConsumePurchaseSucceededEvent;
        goolgeEvent.ExternalConsumePurchaseFailedEvent= null;
        goolgeEvent.ExternalConsumePurchaseFailedEvent = ConsumePurchaseFailedEvent;		
	}

	/// <summary>
	/// 適用2のリクエストに合わせれます
	/// </summary>
	public void ProductPurchase (string productID,Action<bool, GooglePurchase> response) {
		// Init runs first because it clears buyRequestProductID and purchaseComplete; the values
		// for this request are set after it.
		InAppBillingInit ();
	
		buyRequestProductID = productID;
        if (response != null) {
			purchaseComplete = null;
			purchaseComplete = response;
		}
        // Restarts the timeout. If no billing-supported or not-supported event arrives within 10
        // seconds, RequestPreWaitComplete shows an error popup.
        if (IsInvoking ("RequestPreWaitComplete")) {
            CancelInvoke ("RequestPreWaitComplete");
        }
        Invoke ("RequestPreWaitComplete", 10);
		GoogleIAB.init(googlePlayPublicKey);
	}


	/// <summary>
	/// プリ待機完了
	/// </summary>
    private void RequestPreWaitComplete(){
        // Cancels any repeat of itself, hides the loading panel and shows popup 0, 9.
        CancelInvoke ("RequestPreWaitComplete");
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, null, null, 0, 9);
	}

	/// <summary>
	/// 請求完了
	/// </summary>
	private void BillingSupportedEvent () {
        // Billing works, so the timeout is stopped and the owned items for every listed product id
        // are requested.
        CancelInvoke ("RequestPreWaitComplete");
		GoogleIAB.queryInventory( googlePlayAndroidSkus );
	}
	

	/// <summary>
	/// 請求失敗
	/// </summary>
	/// <param name="error">Error.</param>
	private void BillingNotSupportedEvent (string error) {
        CancelInvoke ("RequestPreWaitComplete");
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, 
                            SupportedConfirm, null, string.Empty, error, string.Empty, string.Empty);
	}
	
	/// <summary>
	/// 請求失敗後
	/// </summary>
	/// <param name="go">Go.</param>
	private void SupportedConfirm(GameObject go) {

	}

	/// <summary>
	/// 請求成功
	/// </summary>
	/// <param name="purchases">Purchases.</param>
	/// <param name="skus">Skus.</param>
	private void QueryInventorySucceededEvent (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus){
        // Collects the ids of purchases in the Purchased state. For example, one Purchased and one
        // Canceled entry give a list with one id. Consuming them first lets those products be
        // bought again.
        List <string> buyList = new List<string>();
        buyList.Clear ();
        for (int i =0; i< purchases.Count; i++) {
            if(purchases[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)      
                buyList.Add (purchases[i].productId);
        }
        GoogleIAB.consumeProducts(buyList.ToArray () );
		// The requested product is bought right after the consume request, without waiting for its
		// result.
		GoogleIAB.purchaseProduct(buyRequestProductID);
	}
    

	/// <summary>
	/// 請求失敗
	/// </summary>
	/// <param name="error">Error.</param>
	private void QueryInventoryFailedEvent (string error) {
        // Hides the loading panel and consumes every known product id, with no popup.
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        GoogleIAB.consumeProducts( googlePlayAndroidSkus );
	}
	
	/// <summary>
	/// 購入を確認する
	/// </summary>
	/// <param name="purchaseData">Purchase data.</param>
	/// <param name="signature">Signature.</param>
	private void PurchaseCompleteAwaitingVerificationEvent (string purchaseData, string signature) {
	}
	
	/// <summary>
	/// 購入が成功しました
	/// </summary>
	/// <param name="purchases">Purchases.</param>
	private void PurchaseSucceededEvent (GooglePurchase purchases) {
        // Marks that a real purchase finished, so the consume success that follows reports to the
        // caller.
        inAppState = InAppBillingState.Purchase; // 1：買う、2:使用する
		// Consumes the bought item so it can be bought again; the result arrives in
		// ConsumePurchaseSucceededEvent.
		GoogleIAB.consumeProduct(purchases.productId);
	}
	
	/// <summary>
	/// 購入に失敗しました
	/// </summary>
	/// <param name="error">Error.</param>
	/// <param name="response">Response.</param>
	private void PurchaseFailedEvent (string error, int response) {
        UnitySingleton<UIManager>.instance.LoadingPanelHide();
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, 
                    PurchaseFailedOk, null, "決済を取り消す", "決済が取り消されました。もう一度試みてください。", string.Empty, string.Empty);
	}

	/// <summary>
	/// 購入失敗ボタン
	/// </summary>
	/// <param name="go">Go.</param>
	private void PurchaseFailedOk(GameObject go){
        // A two-button follow-up popup. Its OK button retries the same product; its cancel button
        // does nothing.
        UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, 
                    NetworkErrorPurchaseOk, NetworkErrorPurchaseCancel, 13100022, 13100023,string.Empty, string.Empty);
	}

	/// <summary>
	/// 再度購入リクエスト
	/// </summary>
	/// <param name="go">Go.</param>
	private void NetworkErrorPurchaseOk(GameObject go){
		// Retries with the stored product id directly, without re-initializing and without a new
		// timeout.
		GoogleIAB.purchaseProduct(buyRequestProductID);
	}
	
	/// <summary>
	/// 購入キャンセル
	/// </summary>
	/// <param name="go">Go.</param>
	private void NetworkErrorPurchaseCancel(GameObject go){
	}

	/// <summary>
	/// コンシューム購入成功時
	/// エントリ：1：買う、2:使用する
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	private void ConsumePurchaseSucceededEvent (GooglePurchase purchase)
	{
        // Consumes that finish while the state is not Purchase, such as leftovers consumed during
        // the inventory step, do not call the callback. Clearing the callback afterwards stops a
        // second consume from reporting again.
        if (inAppState == InAppBillingState.Purchase) {
            if(purchaseComplete != null){
                purchaseComplete(true, purchase);
                purchaseComplete = null;
            }
            return;                         
        }      
	}

	/// <summary>
	/// コンシューム購入失敗
	/// </summary>
	/// <param name="error">Error.</param>
	private void ConsumePurchaseFailedEvent(string error) {
	}


	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy ()
	{
		inAppState = InAppBillingState.None;
		base.OnDestroy ();
	}


	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	public override void OnApplicationQuit()
	{
		inAppState = InAppBillingState.None;
		// Releases the plugin's billing service when the app quits.
		GoogleIAB.unbindService ();
		base.OnApplicationQuit ();
	}

	/// <summary>
	/// 課金状態
	/// </summary>
	private enum InAppBillingState
	{
		Initilize = 0,
		InventoryQuery = 1,
		Purchase = 2,
		Consume = 3,
		None = 4,
	}

}

// Stand-in for prime31's demo GoogleIABEventListener, with the game's External* hooks: receives each billing answer from GoogleIABManager, logs it and hands it to the hook the game set.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
    public Action ExternalBillingSupportedEvent;
    /// <summary>
    /// No handler in this stub raises this hook or
    /// ExternalPurchaseCompleteAwaitingVerificationEvent, though the plug-in's manager sends both
    /// events.
    /// </summary>
    public Action<string> ExternalBillingNotSupportedEvent;
    public Action<List<GooglePurchase>, List<GoogleSkuInfo>> ExternalQueryInventorySucceededEvent;
    public Action<string> ExternalQueryInventoryFailedEvent;
    public Action<string, string> ExternalPurchaseCompleteAwaitingVerificationEvent;
    public Action<GooglePurchase> ExternalPurchaseSucceededEvent;
    public Action<string, int> ExternalPurchaseFailedEvent;
    public Action<GooglePurchase> ExternalConsumePurchaseSucceededEvent;
    public Action<string> ExternalConsumePurchaseFailedEvent;

    internal void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        ExternalBillingSupportedEvent?.Invoke();
    }

    internal void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log("queryInventorySucceededEvent: purchases " + purchases.Count + ", skus " + skus.Count);
        ExternalQueryInventorySucceededEvent?.Invoke(purchases, skus);
    }

    internal void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
        ExternalQueryInventoryFailedEvent?.Invoke(error);
    }

    internal void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase.productId);
        ExternalPurchaseSucceededEvent?.Invoke(purchase);
    }

    internal void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response " + response);
        ExternalPurchaseFailedEvent?.Invoke(error, response);
    }

    internal void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase.productId);
        ExternalConsumePurchaseSucceededEvent?.Invoke(purchase);
    }

    internal void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
        ExternalConsumePurchaseFailedEvent?.Invoke(error);
    }
}

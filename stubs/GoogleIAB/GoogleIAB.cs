// Stand-in for prime31's Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): billing is not rebuilt; it answers unpaid, so a purchase ends as cancelled unless a test approves it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
    static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
    static readonly Queue<string> approvals = new Queue<string>();
    static bool bound, autoVerify;
    static int orders;

    // Test-only: the next purchaseProduct passes, its receipt carrying the given signature. The game never calls it.
    public static void ApproveNextPurchaseForTest(string signature)
    {
        approvals.Enqueue(signature ?? string.Empty);
    }

    /// <summary>
    /// The key is ignored, and billing is always reported as supported a frame later; the plug-in
    /// binds to Google Play and can answer with billingNotSupportedEvent instead.
    /// </summary>
    public static void init(string publicKey)
    {
        bound = true;
        GoogleIABManager.Later(l => l.billingSupportedEvent());
    }

    public static void setAutoVerifySignatures(bool shouldVerify)
    {
        // This stub only stores the flag and checks no signatures, unlike the plug-in, which
        // verifies each purchase against the key given to init while this is on.
        autoVerify = shouldVerify;
    }

    public static void unbindService()
    {
        bound = false;
    }

    public static void queryInventory(string[] skus)
    {
        if (!bound) { GoogleIABManager.Later(l => l.queryInventoryFailedEvent("billing service not bound")); return; }
        List<GooglePurchase> purchases = owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
        GoogleIABManager.Later(l => l.queryInventorySucceededEvent(purchases, new List<GoogleSkuInfo>()));
    }

    public static void purchaseProduct(string sku)
    {
        if (!bound || approvals.Count == 0)
        {
            Debug.Log("GoogleIAB: purchase of " + sku + " cancelled (no payment)");
            GoogleIABManager.Later(l => l.purchaseFailedEvent("User canceled", 1));
            return;
        }
        string order = "TEST." + (++orders);
        var p = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, signature = approvals.Dequeue() };
        p.originalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":"
            + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0,\"purchaseToken\":\"" + order + "\"}";
        owned.Add(p);
        GoogleIABManager.Later(l => l.purchaseSucceededEvent(p));
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase p = owned.Find(x => x.productId == sku);
        if (p == null) { GoogleIABManager.Later(l => l.consumePurchaseFailedEvent("item not owned: " + sku)); return; }
        owned.Remove(p);
        GoogleIABManager.Later(l => l.consumePurchaseSucceededEvent(p));
    }

    public static void consumeProducts(string[] skus)
    {
        foreach (string sku in skus)
            consumeProduct(sku);
    }
}

// The plug-in's event hub: each answer reaches the live listeners on a later frame, as the device's answers come back.
public class GoogleIABManager : MonoBehaviour
{
    static readonly List<KeyValuePair<int, Action<GoogleIABEventListener>>> pending = new List<KeyValuePair<int, Action<GoogleIABEventListener>>>();
    static GoogleIABManager instance;

    internal static void Later(Action<GoogleIABEventListener> raise)
    {
        if (instance == null)
        {
            pending.Clear();
            instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
            DontDestroyOnLoad(instance.gameObject);
        }
        pending.Add(new KeyValuePair<int, Action<GoogleIABEventListener>>(Time.frameCount, raise));
    }

    void Update()
    {
        var due = pending.FindAll(p => p.Key < Time.frameCount);
        pending.RemoveAll(p => p.Key < Time.frameCount);
        foreach (var p in due)
            foreach (GoogleIABEventListener listener in FindObjectsOfType<GoogleIABEventListener>())
                p.Value(listener);
    }
}

public class GooglePurchase
{
    public enum GooglePurchaseState { Purchased, Canceled, Refunded }

    public string productId { get; set; }
    public GooglePurchaseState purchaseState { get; set; }
    public string signature { get; set; }
    public string originalJson { get; set; }
}

public class GoogleSkuInfo
{
}

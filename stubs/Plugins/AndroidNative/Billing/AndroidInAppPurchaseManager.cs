// Stand-in for the Android native plug-in's billing manager: it answers unpaid, on the next frame, and logs so, as the store's sheet tells the player; only a test's CompletePurchase makes a purchase succeed (and its RefundPurchase refunds one).
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager : AndroidNativeSingleton<AndroidInAppPurchaseManager>
{
    public const int RESPONSE_OK = 0;
    public const int RESPONSE_USER_CANCELED = 1;
    public const int RESPONSE_ITEM_NOT_OWNED = 8;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    // The game's code uses both spellings.
    public static AndroidInAppPurchaseManager Instance { get { return instance; } }

    public readonly AndroidInventory inventory = new AndroidInventory();

    private readonly List<string> _skus = new List<string>();
    private int _orderCount;

    public void addProduct(string sku)
    {
        if (!_skus.Contains(sku)) _skus.Add(sku);
    }

    public void loadStore(string base64Key)
    {
        Raise(() => ActionBillingSetupFinished, new BillingResult(RESPONSE_OK, "Billing set up", null));
    }

    // Lists the added products; the store's prices are unknown here, so price stays empty.
    public void retrieveProducDetails()
    {
        foreach (string sku in _skus)
        {
            if (inventory.GetProductDetails(sku) == null)
                inventory.products.Add(new GoogleProductTemplate { SKU = sku, price = string.Empty });
        }
        Raise(() => ActionRetrieveProducsFinished, new BillingResult(RESPONSE_OK, "Inventory loaded", null));
    }

    public void purchase(string sku)
    {
        UnityEngine.Debug.Log("Google Play billing :: " + sku + " not paid");
        GooglePurchaseTemplate unpaid = new GooglePurchaseTemplate { SKU = sku, state = GooglePurchaseState.CANCELED };
        Raise(() => ActionProductPurchased, new BillingResult(RESPONSE_USER_CANCELED, "Not paid", unpaid));
    }

    public void consume(string sku)
    {
        GooglePurchaseTemplate owned = inventory.GetPurchaseDetails(sku);
        if (owned == null)
        {
            Raise(() => ActionProductConsumed, new BillingResult(RESPONSE_ITEM_NOT_OWNED, "Item not owned", new GooglePurchaseTemplate { SKU = sku }));
            return;
        }
        inventory.purchases.Remove(owned);
        Raise(() => ActionProductConsumed, new BillingResult(RESPONSE_OK, "Consumed", owned));
    }

    public void Consume(string sku)
    {
        consume(sku);
    }

    // Test hook (the game never calls it): the player paid for sku; the purchase joins the inventory and is reported on the next frame.
    public void CompletePurchase(string sku)
    {
        _orderCount++;
        GooglePurchaseTemplate paid = new GooglePurchaseTemplate
        {
            SKU = sku,
            orderId = "local." + _orderCount,
            packageName = string.Empty,
            developerPayload = string.Empty,
            signature = string.Empty,
            token = "local-token." + _orderCount,
            state = GooglePurchaseState.PURCHASED,
            time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
        };
        inventory.purchases.Add(paid);
        Raise(() => ActionProductPurchased, new BillingResult(RESPONSE_OK, "Purchased", paid));
    }

    // Test hook (the game never calls it): the store refunded the player's purchase of sku; the inventory that the next query reports lists it as refunded.
    public void RefundPurchase(string sku)
    {
        GooglePurchaseTemplate refunded = inventory.GetPurchaseDetails(sku);
        if (refunded == null)
        {
            refunded = new GooglePurchaseTemplate { SKU = sku, orderId = "local.refund." + sku };
            inventory.purchases.Add(refunded);
        }
        refunded.state = GooglePurchaseState.REFUNDED;
    }

    // The listeners go with the object (e.g. when the engine is reset).
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ActionBillingSetupFinished = null;
        ActionRetrieveProducsFinished = null;
        ActionProductPurchased = null;
        ActionProductConsumed = null;
    }

    // The handlers are read when the answer runs, as on a device.
    private void Raise(Func<Action<BillingResult>> action, BillingResult result)
    {
        Answer(() =>
        {
            Action<BillingResult> handlers = action();
            if (handlers != null) handlers(result);
        });
    }
}

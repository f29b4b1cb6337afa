// Stand-in for the Android native plug-in's billing inventory: the products listed and the purchases owned.
using System.Collections.Generic;

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    public readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

    public GoogleProductTemplate GetProductDetails(string sku)
    {
        return products.Find(p => p.SKU == sku);
    }

    public GooglePurchaseTemplate GetPurchaseDetails(string sku)
    {
        return purchases.Find(p => p.SKU == sku);
    }
}

/*
 * A store's billing as PurchaseContext uses it. Results come back through the events, each with
 * the product id (the product list with all ids).
 */
using System;
using System.Collections.Generic;

namespace CytaVan.Core.InAppPurchases
{
    public interface IPurchaseService
    {
        event Action<List<string>> OnReceiveProductsListEvent;
        event Action<string> OnUpdateSuccessPurchase;
        event Action<string> OnRestorePurchase;
        event Action<string> OnFairPurchase;
        event Action<string> OnRefundPurchase;

        bool IsPurchasing { get; }

        void Init();
        void PurchaseProduct(string productId, Action OnSuccess, Action OnFail, Action OnCancel);
        void RestorePurchases();
        string GetFormattedPrice(string productID);
        string GetCountryCode();
    }
}

/*
 * Bridges the game's purchase interface to the Android billing manager. Init registers every
 * product ID, subscribes to the manager's purchase, consume and setup callbacks, and starts the
 * store. Once setup succeeds, product details and owned purchases are requested, and the returned
 * inventory drives formatted prices, restored doll purchases and refund notifications. A purchase
 * keeps the caller's callbacks until a result arrives. Non-doll SKUs are reported as successful
 * only after their consume callback, while doll SKUs are reported as soon as the purchase
 * succeeds. The static init flag and the in-progress flag gate product requests so that only one
 * runs at a time.
 */
namespace CytaVan.Core.InAppPurchases {
    using System;
    using System.Collections.Generic;
    using Zendanor;
    using Zendanor.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using UnityEngine;
    using CytaVan.Utils;
    
    public class GoogleMarketStrategy_ANP : MonoBehaviour, IPurchaseService
    {
        public event Action<List<string>> OnReceiveProductsListEvent;
        public event Action<string> OnUpdateSuccessPurchase;
        public event Action<string> OnRestorePurchase;
        public event Action<string> OnFairPurchase;
        public event Action<string> OnRefundPurchase;

        /// <summary>
        /// Passed unchanged to loadStore in Init.
        /// </summary>
        public static string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        /// <summary>
        /// Static, so every instance shares it; it is set by a successful billing setup or product
        /// retrieval, and RequestProductData does nothing until it is true.
        /// </summary>
        private static bool _isInited = false;
        private bool _isPurchasing;
        private System.Action _OnSuccess;
        private System.Action _OnFail;
        private System.Action _OnCancel;
        private bool _isRestoringPurchase = false;
        /// <summary>
        /// Setting this to false also drops the stored success, fail and cancel callbacks, so any
        /// code that ends a purchase must invoke the callback it needs before clearing the flag.
        /// </summary>
        public bool IsPurchasing {
            get {
                return this._isPurchasing;
            }
            private set { 
                this._isPurchasing = value;
                if (!this._isPurchasing) {
                    _OnSuccess = null;
                    _OnFail = null;
                    _OnCancel = null;
                }
            }
        }
        [SerializeField] string _countryCode = "";
        private List<string> _alreadyPurchased = new List<string>();
        /// <summary>
        /// Prevents overlapping product-detail requests; it is cleared only when an inventory query
        /// succeeds.
        /// </summary>
        private bool _isRequestProductInProgress = false;
        /// <summary>
        /// Starts true and is set to false when an inventory query fails, after which
        /// GetFormattedPrice requests product data again instead of reading the inventory.
        /// </summary>
        private bool _isProductListRecieved = true;

        /// <summary>
        /// Registers each ID from Inapps.INAPP_IDS, attaches the handlers, then loads the store;
        /// the setup result arrives through OnBiilingSetupFinished, which starts the first product
        /// request.
        /// </summary>
        public void Init() {
            string[] ids = Inapps.INAPP_IDS();
            foreach (string id in ids) {
                AndroidInAppPurchaseManager.instance.addProduct(id);
            }
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBiilingSetupFinished;

            AndroidInAppPurchaseManager.instance.loadStore(key);
            _isRestoringPurchase = false;
        }

        /// <summary>
        /// Only one set of callbacks is held, so a second call made before the first result
        /// replaces the first caller's callbacks. The outcome arrives later through
        /// OnProductPurchased and, for non-doll SKUs, through OnProductConsumed.
        /// </summary>
        public void PurchaseProduct(string productId, System.Action OnSuccess, System.Action OnFail = null, System.Action OnCancel = null) {
            IsPurchasing = true;
            _OnSuccess = OnSuccess;
            _OnFail = OnFail;
            _OnCancel = OnCancel;

            AndroidInAppPurchaseManager.instance.purchase(productId);
        }

        /// <summary>
        /// Attaches the retrieval handler, which detaches itself once a result arrives, and
        /// requests product data; RequestProductData issues no request if billing setup has not
        /// succeeded or a request is already running.
        /// </summary>
        public void RestorePurchases() {
            _isRestoringPurchase = true;
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += this.OnRetriveProductsFinised;
            RequestProductData();
        }

        /// <summary>
        /// Returns the store's price string when the inventory is usable and knows the ID;
        /// otherwise it returns the ID itself, so an unknown ID "x" comes back as "x". If the last
        /// inventory query failed, it also starts a new product request.
        /// </summary>
        public string GetFormattedPrice(string productID) {
            if (this._isProductListRecieved) {
                GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(productID);
                if (product != null) {
                    return product.price;
                }
            }
            else {
                this.RequestProductData();
            }
            return productID;
        }
        
        public string GetCountryCode() {
            return _countryCode;
        }

        /// <summary>
        /// Raises the public success event first, then the stored per-purchase success callback, if
        /// there is one.
        /// </summary>
        public void UpdateSuccessPurchase(string productId) {
            if (OnUpdateSuccessPurchase != null) OnUpdateSuccessPurchase(productId);
            if (_OnSuccess != null) _OnSuccess();
        }

        public void UpdateSuccessRestore(string productId) {
            if (OnRestorePurchase != null) OnRestorePurchase(productId);
            if (_OnSuccess != null) _OnSuccess();
        }

        /// <summary>
        /// Both guards make this a no-op before billing setup and while a request is pending; the
        /// result comes back through ActionRetrieveProducsFinished.
        /// </summary>
        private void RequestProductData() {
            if(this._isRequestProductInProgress || !GoogleMarketStrategy_ANP._isInited){
                return;
            }
            this._isRequestProductInProgress = true;
            MonoLog.Log(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::RequestProductData ");
            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
        }

        /// <summary>
        /// A failure with response code 7 and a known SKU consumes that SKU and immediately issues
        /// the purchase again, leaving the stored callbacks in place for the retry; every other
        /// failure goes to OnPurchaseFailedEvent.
        /// </summary>
        private void OnProductPurchased(BillingResult result) {
            if (result.isSuccess) {
               OnPurchaseSucceededEvent(result.purchase);
            }
            else {
                MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnProductPurchased Failed " + result.response + " " + result.message);
                if (result.response == 7) {
                    if(!string.IsNullOrEmpty(result.purchase.SKU)){
                        AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);
                        AndroidInAppPurchaseManager.instance.purchase(result.purchase.SKU);
                    } else {
                        OnPurchaseFailedEvent(result.message);
                    }
                }
                else {
                    OnPurchaseFailedEvent(result.message);
                }
            }
        }

        /// <summary>
        /// SKUs starting with Inapps.DOLL_INAPP_FULL are reported as purchased immediately, while
        /// any other SKU is consumed first and its success is reported from
        /// OnConsumePurchaseSucceededEvent. A purchase with an empty SKU is ignored entirely.
        /// </summary>
        private void OnPurchaseSucceededEvent(GooglePurchaseTemplate purchase) {
           MonoLog.Log(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnPurchaseSucceededEvent  " + purchase);
           if(string.IsNullOrEmpty(purchase.SKU)){
                return;
            }

            if(purchase.SKU.StartsWith(Inapps.DOLL_INAPP_FULL)){
                UpdateSuccessPurchase(purchase.SKU);
                // The text after the prefix is the doll number, so the prefix followed by "3"
                // yields 3; if the text does not parse, TryParse leaves 0 and doll 0 is used.
                string purchasedDollNoStr = purchase.SKU.Substring(Inapps.DOLL_INAPP_FULL.Length);
                int purchasedDollNo = 0;
                Int32.TryParse(purchasedDollNoStr, out purchasedDollNo);
                // The third argument is whole minutes since the first start: a first start 90.6
                // minutes ago sends "90".
                StatisticsManager.Instance.OnEventNew(DollManager.Instance.GetDoll(purchasedDollNo).prefabName, "buy_doll", ((Int32)(DateTime.UtcNow - InsideDataController.Instance.insideDataModel.GetDateFirstStart()).TotalMinutes).ToString(), 0);
            }
            else{
                AndroidInAppPurchaseManager.Instance.Consume(purchase.SKU);
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("orderId", purchase.orderId);
            parameters.Add("packageName", purchase.packageName);
            parameters.Add("SKU", purchase.SKU);
            parameters.Add("developerPayload", purchase.developerPayload);
            parameters.Add("signature", purchase.signature);
            parameters.Add("token", purchase.token);
            // float.TryParse on the store's price string yields 0 when the text does not parse,
            // for example when it carries a currency symbol, and LogInApp then receives 0.
            float purchasePrice = 0f;
            if(this._isProductListRecieved 
                && AndroidInAppPurchaseManager.Instance.inventory != null){
                GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(purchase.SKU);
                if(product != null){
                    float.TryParse(product.price, out purchasePrice);
                }
            }
            if (OnFairPurchase != null) OnFairPurchase(purchase.SKU);
            StatisticsManager.Instance.OnEvent("BuyServerSuccess", "BuyServerSuccess", purchase.SKU, 0);
            StatisticsManager.Instance.LogInApp(purchase.orderId, purchase.packageName, purchase.SKU, purchasePrice, 1, "BuyServerSuccess", String.Empty);
            MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnPurchaseSucceededEvent LogInApp price " + purchasePrice + "; " + purchase);
        }

        /// <summary>
        /// The fail callback runs before IsPurchasing is cleared, because clearing the flag
        /// discards the stored callbacks.
        /// </summary>
        private void OnPurchaseFailedEvent(string error) {
            if (_OnFail != null) _OnFail();
            IsPurchasing = false;
            MonoLog.LogWarning(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnPurchaseFailedEvent  " + error);
        }

        /// <summary>
        /// Handles the result of a consume request: success reports the SKU as purchased and ends
        /// the purchase, while failure runs the fail callback.
        /// </summary>
        private void OnProductConsumed(BillingResult result) {
            if (result.isSuccess) {
                OnConsumePurchaseSucceededEvent(result.purchase);
            }
            else {
                OnConsumePurchaseFailedEvent(result.message);
            }
        }

        private void OnConsumePurchaseSucceededEvent(GooglePurchaseTemplate purchase) {
            MonoLog.Log(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnConsumePurchaseSucceededEvent  " + purchase);
            UpdateSuccessPurchase(purchase.SKU);
            IsPurchasing = false;
        }

        private void OnConsumePurchaseFailedEvent(string error) {
            MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnConsumePurchaseFailedEvent  " + error);
            if (_OnFail != null) _OnFail();
            IsPurchasing = false;
        }

        /// <summary>
        /// Detaches itself first, so each subscription made in RestorePurchases or
        /// OnBiilingSetupFinished handles one retrieval result.
        /// </summary>
        private void OnRetriveProductsFinised(BillingResult result) {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= this.OnRetriveProductsFinised;
            if (result.isSuccess) {
                _isInited = true;
                OnQueryInventorySucceededEvent(AndroidInAppPurchaseManager.instance.inventory.purchases);
            }
            else {
                MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnRetriveProductsFinised  Failed " + result.response + " " + result.message);
                OnQueryInventoryFailedEvent(result.message);
            }
        }

        /// <summary>
        /// A successful setup marks billing as ready before calling RequestProductData, whose guard
        /// would otherwise skip the request.
        /// </summary>
        private void OnBiilingSetupFinished(BillingResult result) {
            if (result.isSuccess) {
                _isInited = true;
                MonoLog.Log(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnBiilingSetupFinished ");
                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += this.OnRetriveProductsFinised;
                RequestProductData();
            }
            else {
                MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnBiilingSetupFinished  Failed " + result.response + " " + result.message);
            }
        }

        /// <summary>
        /// Walks every returned purchase: PURCHASED doll SKUs are reported through
        /// UpdateSuccessPurchase, REFUNDED ones raise OnRefundPurchase, and other states are
        /// ignored. Clearing the in-progress flag at the end lets later RequestProductData calls
        /// run again.
        /// </summary>
        private void OnQueryInventorySucceededEvent(List<GooglePurchaseTemplate> purchases) {
            this._isProductListRecieved = true;
            MonoLog.Log(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent  " + string.Format("total purchases: {0}", purchases.Count));
            int alreadyPurchasedCount = 0;
            for(Int32 i = 0; i < purchases.Count; i++){
                if(purchases[i].state == GooglePurchaseState.PURCHASED){
                    if(purchases[i].SKU != null && purchases[i].SKU.StartsWith(Inapps.DOLL_INAPP_FULL)){
                        MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent ConsumableSKU " + 
                                         purchases[i].SKU + " orderId: " + purchases[i].orderId + 
                                         " state: " + purchases[i].state +
                                         " time: " + purchases[i].time +
                                         " packageName: " + purchases[i].packageName);
                        UpdateSuccessPurchase(purchases[i].SKU);
                    }
                }else if(purchases[i].state == GooglePurchaseState.REFUNDED){
                    if (OnRefundPurchase != null) OnRefundPurchase(purchases[i].SKU);
                }
            }
            MonoLog.Log(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent Restored " + alreadyPurchasedCount);

            if (_isRestoringPurchase) {
                _isRestoringPurchase = false;
            }
            this._isRequestProductInProgress = false;
        }

        /// <summary>
        /// Marks the product list as missing so that the next GetFormattedPrice call requests it
        /// again.
        /// </summary>
        private void OnQueryInventoryFailedEvent(string error) {
            _isRestoringPurchase = false;

            MonoLog.LogError(MonoLog.Channel.Purchase, "GoogleMarketStrategy_ANP::OnQueryInventoryFailedEvent " + error);
            this._isProductListRecieved = false;
        }
               
	}


}

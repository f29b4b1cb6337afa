/*
 * Singleton front end for in-app purchases. On Awake it adds the Google strategy component to its
 * own GameObject, subscribes to the strategy's events and initialises it; afterwards it forwards
 * purchase, restore, price and country requests to the strategy. Purchase and restore
 * notifications are applied through InappsManager and, when processing returns 0, followed by a
 * cloud save. GetLocalizedInApp caches store prices in PlayerPrefs and formats them for display.
 */
namespace CytaVan.Core.InAppPurchases
{
	using System;
	using Zendanor.Core;
	using UnityEngine;
	using CytaVan.Utils;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	public class PurchaseContext : MonoSingleton<PurchaseContext>
	{
		IPurchaseService _strategy;

		bool isPurchasing;
		/// <summary>
		/// True only while this context has started a purchase and the strategy also reports one;
		/// the wrapped callbacks clear the context's own flag.
		/// </summary>
		public bool IsPurchasing2 {
			get { return isPurchasing && _strategy.IsPurchasing; }
			private set { isPurchasing = value; }
		}
		
		void Awake()
		{
            _strategy = this.gameObject.AddComponent<GoogleMarketStrategy_ANP>();
			Init();
		}

		/// <summary>
		/// Handlers are attached before the strategy's Init starts the store, so callbacks raised
		/// during setup reach them.
		/// </summary>
		public void Init()
		{
			_strategy.OnUpdateSuccessPurchase += UpdateSuccessPurchase;
			_strategy.OnRestorePurchase += UpdateSuccessRestore;

            _strategy.OnFairPurchase += OnFairPurchase;
            _strategy.OnRefundPurchase += OnRefundPurchase;
            
            _strategy.OnReceiveProductsListEvent += OnReceiveProductsList;
            _strategy.Init();
		}

		/// <summary>
		/// Each caller callback is wrapped so that the context's purchasing flag is cleared first;
		/// a failed purchase, for example, runs OnPurchaseFinished and then the caller's fail
		/// action, if one was given.
		/// </summary>
		public void PurchaseProduct(string productId, Action _OnSuccess = null, Action _OnFail = null, Action _OnCancel = null)
		{
			OnPurchaseStart();
			Action OnSuccess = () => 
			{ 
				OnPurchaseFinished();
				if (_OnSuccess != null)
				_OnSuccess();
			};
			Action OnFail = () => 
			{ 
				OnPurchaseFinished();
				if (_OnFail != null)
				_OnFail();
			};
			Action OnCancel = () => 
			{ 
				OnPurchaseFinished();
				if (_OnCancel != null)
				_OnCancel();
			};
			
			_strategy.PurchaseProduct(productId, OnSuccess, OnFail, OnCancel);
		}
		
		void OnPurchaseStart()
		{
			IsPurchasing2 = true;
		}
		
		void OnPurchaseFinished()
		{
			IsPurchasing2 = false;
		}

		public void RestorePurchases()
		{
			_strategy.RestorePurchases();
		}

		public string GetFormattedPrice(string productID)
		{
			return _strategy.GetFormattedPrice(productID);
		}
		
		public string GetCountryCode()
		{
			return _strategy.GetCountryCode();
		}
		
		/// <summary>
		/// Reports only the strategy's flag, unlike IsPurchasing2, which also requires this
		/// context's own flag.
		/// </summary>
		public bool IsPurchasing()
		{
			return _strategy.IsPurchasing;
		}

	    /// <summary>
	    /// A result of 0 is treated as success and triggers a cloud save; any other value is logged
	    /// as an error code and nothing is saved.
	    /// </summary>
	    private void UpdateSuccessPurchase(string productId){
            Int32 result = Zendanor.Core.InappsManager.Instance.ProcessPurchase(productId, false, false);
            if (result != 0)
            {
                Debug.LogError("UpdateSuccessPurchase: failed to process inapp " + productId + ", error code " + result);
            }
            else{
                MonoSingleton<SaveGameInCloudController>.Instance.SaveGame();
            }
	    }
   
	    /// <summary>
	    /// Same as UpdateSuccessPurchase, except that the third argument to ProcessPurchase is
	    /// true.
	    /// </summary>
	    private void UpdateSuccessRestore(string productId){
            Int32 result = Zendanor.Core.InappsManager.Instance.ProcessPurchase(productId, false, true);
            if (result != 0)
            {
                Debug.LogError("UpdateSuccessRestore: failed to process inapp " + productId + ", error code " + result);
            }
            else{
                MonoSingleton<SaveGameInCloudController>.Instance.SaveGame();
            }
	    }

        private void OnFairPurchase(string SKU)
        {
        }

        private void OnRefundPurchase(string SKU)
        {
                Zendanor.Core.InappsManager.Instance.ProcessRefund(SKU);
        }

        private void OnReceiveProductsList(List<string> inapps)
        {
            Debug.Log("OnReceiveProductsList");
        }

        /// <summary>
        /// Returns straight away from PlayerPrefs, so the online refresh in the coroutine only
        /// affects later calls. While productId + "_cache" is 0, each call starts an internet check
        /// whose success stores the formatted price under productId and sets the flag to 1. Until a
        /// price is stored, the localization default for the ID is used, and a stored value
        /// containing "com.cytavan" is also replaced by that default.
        /// </summary>
        public string GetLocalizedInApp(string productId){
            
            if(PlayerPrefs.GetInt(productId + "_cache", 0) == 0){
                StartCoroutine( NetworkService.CheckInternet(
                () => {
                    string formattedPrice = GetFormattedPrice(productId);
                    if(!String.IsNullOrEmpty(formattedPrice))
                    {
                        Debug.LogWarning("PurchaseContext :: GetLocalizedInApp, GetFormattedPrice inapp text = " + formattedPrice);
                        PlayerPrefs.SetString(productId, formattedPrice);
                        PlayerPrefs.SetInt(productId + "_cache", 1);
                        PlayerPrefs.Save();
                    }
                }, 
                null));
            }    
            var localizedPrice = PlayerPrefs.GetString(productId, Localization.Instance.GetValueByISO(productId));
            if (localizedPrice.Contains("com.cytavan")) {
                localizedPrice = Localization.Instance.GetValueByISO(productId); // get default price if an error		
            }
            return PrettyFormatPrice(localizedPrice);
        }

	    /// <summary>
	    /// Non-Russian example: "$1,299.00" contains neither "RUB" nor "руб", loses the thousands
	    /// comma to become "$1299.00", then loses the first ".00" to become "$1299". A dot between
	    /// a digit and three digits is also treated as a separator, so "12.999" becomes "12999".
	    /// </summary>
	    private string PrettyFormatPrice(string text) {

			if (Localization.Instance.CurrentSystemLanguage != SystemLanguage.Russian) {
				if (text.Contains ("RUB")) {
					text = text.Replace ("RUB", " RUB ");
				} else {
					text = text.Replace ("руб", " RUB ");
				}										
			} else if (Localization.Instance.CurrentSystemLanguage == SystemLanguage.Russian) {			
				text = text.Replace ("руб", " руб");
				}

		string pattern = "(\\d)(\\,)(\\d{3})";
		Regex rx = new Regex(pattern);
		text = rx.Replace(text, "$1$3");

		string pattern1 = "(\\d)(\\.)(\\d{3})";
		Regex rx1 = new Regex(pattern1);
		text = rx1.Replace(text, "$1$3");

		// Only the first ",00" is removed, or the first ".00" if there is no ",00", never both.
		if (text.IndexOf (",00") > -1) {
			text = text.Remove (text.IndexOf (",00"), 3);
		}  else if (text.IndexOf (".00") > -1) { 
			text = text.Remove (text.IndexOf (".00"), 3);
		}

		// Drops a trailing dot, such as the one left after "руб.".
		if (text.EndsWith (".")){
			text = text.Remove (text.Length - 1, 1);
		}

		return text;
	}
	}


}

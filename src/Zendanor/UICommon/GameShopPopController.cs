/*
 * Abstract tiered shop. On show it asks the subclass for parallel arrays of prices and product
 * counts. It fills each item view by index with its count, price text and the offer flags from
 * itemsData, and subscribes OnAddProduct to each view's click. Clicks arrive as (count, watchAds).
 * This base only plays a clap sound; subclasses add the purchase or the ad. OnClose unsubscribes
 * every view before the shared close runs.
 */
namespace Zendanor.UICommon
{
    using Zendanor.Core;
    using Zendanor.Data;
    using CytaVan.Core;

    using UnityEngine;
    
    public abstract class GameShopPopController : AbstractShopPopupController
    {
        private string BUY_BUTTON_TEXT_MASK = "Buy for {0}$";
        public ShopItemData[] itemsData;
        public GUIGameShopItemController[] itemsViews;

        protected abstract string[] GetPrices();
        protected abstract int[] GetProductCounts();

        protected virtual void OnAddProduct(int count, bool watchAds)
        {
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClap();
        }
        
        public override void OnShow()
        {
            base.OnShow();
            // The mask is replaced before any formatting, so each button shows only the price
            // string from GetPrices.
            this.BUY_BUTTON_TEXT_MASK = "{0}";
            
            string[] prices = this.GetPrices();
            int[] counts = this.GetProductCounts();
            
            // The loop is bounded by itemsViews, so counts, prices and itemsData each need at
            // least as many entries, or indexing throws.
            for (int i = 0; i < this.itemsViews.Length; i++)
            {
                int count = counts[i];
                string price = prices[i];
                GUIGameShopItemController itemController = this.itemsViews[i];

                // Added on every show and removed in OnClose. Each show must be paired with a
                // close, or OnAddProduct runs once per extra subscription on each click.
                itemController.OnItemClick += this.OnAddProduct;
                
                ShopItemData itemData = this.itemsData[i];
                
                itemController.SetModel(count, string.Format(this.BUY_BUTTON_TEXT_MASK, price), itemData.bestOffer,
                    itemData.discount, itemData.watchAndGet);
            }
            
            // Indexes the first view directly, so itemsViews must not be empty.
            this.itemsViews[0].PulseButton();
        }

        public override void OnClose()
        {
            foreach (var item in this.itemsViews)
            {
                item.OnItemClick -= this.OnAddProduct;
            }
            
            base.OnClose();
        }
        
        private void OnApplicationPause(bool paused)
        {
            if (paused == false)
            {
            }
        }
    }
}

/*
 * Gem store. It follows the same tier flow as the cookie shop, with gem counts from the shop
 * constants and product ids built from the gem count. A finished rewarded ad credits the cached
 * count straight to the player's crystals. When the shop closes in the map scene and the top popup
 * is the item-removal popup, that popup is asked to auto-buy, so a removal that lacked gems can
 * complete after a purchase.
 */
namespace Zendanor.UICommon
{
    using CytaVan.Core;
    using CytaVan.Core.InAppPurchases;
    
    using Zendanor.Core;
    using Zendanor.Debugging;

    using Msg = Zendanor.Debugging.MonoLog;
    
    public class GemsShopPopup : GameShopPopController
    {
        /// <summary>
        /// Gem count of the tier chosen for an ad, held until OnAdsShowResult runs.
        /// </summary>
        private int cachedCount;
        protected override string[] GetPrices()
        {
            int[] counts = this.GetProductCounts();

            // As in the cookie shop, slot 0 gets no store lookup, so gemsValue needs at least
            // eight entries.
            string[] productPrices = new string[] { 
                string.Empty, CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[1])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[2])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[3])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[4])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[5])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[6])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.gem_{0}", counts[7]))
             };
            
            Msg.Log(Msg.Channel.Purchase, "GemsShopPopup :: prices " + string.Join(",", productPrices));
            
            return productPrices;
        }

        protected override int[] GetProductCounts()
        {
            return Constants.ShopPrices.gemsValue;
        }
        
        protected override void OnAddProduct(int count, bool watchAds)
        {
            base.OnAddProduct(count, watchAds);
            if (watchAds)
            {
                this.cachedCount = count;
                ShowAds();
            }
            else
            {
                // A tier of 50 gems requests the id ending in gem_50. The purchase result is
                // handled outside this class.
                InappsManager.Instance.PurchaseProduct(string.Format("com.cytavan.zendanor.gem_{0}", count));
            }
        }
        
        public override void OnClose()
        {
            if (this.IsMainScene())
            {
                var topPopUp = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
                // Runs before base.OnClose. OnAutoBuy spends gems only if the balance now reaches
                // the removal cost; otherwise nothing happens.
                if (topPopUp != null && topPopUp is DelPopupController)
                {
                    ((DelPopupController)topPopUp).OnAutoBuy();
                }
            }
            
            base.OnClose();
        }
        
        private void ShowAds()
        {
            GameUtils.ShowAds(this.OnAdsShowResult, RewardForAdsSee.Gems);
        }

        private void OnAdsShowResult(AdsShowResult result)
        {
            switch (result)
            {
                case AdsShowResult.Finished:
                    // The event records the crystal balance before the reward is added on the next
                    // line.
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("add_1gems", "SHOW_ADS", Constants.Scenes.GetPrettySceneName(), MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals());
                    // Unlike the cookie shop, the reward is credited directly here and no popup is
                    // closed.
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCrystal(this.cachedCount);
                    this.cachedCount = 0;
                    break;
                // Nothing is credited, and cachedCount keeps the last chosen count until the next
                // ad click.
                case AdsShowResult.Failed:
                case AdsShowResult.Skipped:
                default:
                    break;
            }
        }
    }
}

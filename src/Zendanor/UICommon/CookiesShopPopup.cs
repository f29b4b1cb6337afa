/*
 * Cookie store. It supplies the tiered cookie counts from the shop constants and a localized store
 * price for each tier. A tier click goes either to an in-app purchase keyed by the cookie count or
 * to a rewarded ad. For an ad, the tier's count waits in cachedCount until the ad result arrives.
 * A finished ad closes the top popup and shows the gain popup with that count. When the popup
 * closes in the map scene during build mode, it asks the build controller to auto-buy before the
 * base close runs.
 */
namespace Zendanor.UICommon
{
    using Zendanor.Debugging;
    using Zendanor.Core;
    
    using Msg = Zendanor.Debugging.MonoLog;
    using CytaVan.Core;
    using CytaVan.Core.InAppPurchases;

    public class CookiesShopPopup : GameShopPopController
    {
        /// <summary>
        /// Count of the tier chosen for an ad. It is kept between OnAddProduct and the later ad
        /// result, and reset to 0 after a finished ad.
        /// </summary>
        private int cachedCount;
        protected override string[] GetPrices()
        {
            int[] counts = this.GetProductCounts();

            // Slot 0 gets an empty price and no store lookup; only slots 1 to 7 are looked up, so
            // cookiesValue needs at least eight entries. The base class pairs these prices with
            // the item views by index.
            string[] productPrices = new string[] { 
                string.Empty, CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[1])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[2])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[3])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[4])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[5])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[6])), 
                CytaVan.Core.MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(string.Format("com.cytavan.zendanor.cookies_{0}", counts[7]))
             };
            
            Msg.Log(Msg.Channel.Purchase, "CookiesShopPopup :: prices " + string.Join(",", productPrices));
            
            return productPrices;
        }
        protected override int[] GetProductCounts()
        {
            return Constants.ShopPrices.cookiesValue;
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
                // The product id is built from the count itself: a tier of 100 cookies requests
                // the id ending in cookies_100. Every count in cookiesValue must therefore match a
                // store product. The purchase result is not handled in this class.
                InappsManager.Instance.PurchaseProduct(string.Format("com.cytavan.zendanor.cookies_{0}", count));
            }
        }
        public override void OnClose()
        {
            if (this.IsMainScene())
            {
                // The auto-buy applies only in build mode. It runs before base.OnClose, so it
                // happens before the start callback fires.
                if (MainGameFacade.Instance.InputLogic.GetGUIState() == InputLogic.GUIStateEnum.BUILD)
                {
                    MainGameFacade.Instance.BuildModeController.OnAutoBuy();
                }
            }
            base.OnClose();
        }

        private void ShowAds()
        {
            GameUtils.ShowAds(this.OnAdsShowResult, RewardForAdsSee.Cookies);
        }

        private void OnAdsShowResult(AdsShowResult result)
        {
            switch (result)
            {
                case AdsShowResult.Finished:
                    // The event records the cookie balance read at this point, before the gain
                    // popup is shown.
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("add_10cookies", "SHOW_ADS", Constants.Scenes.GetPrettySceneName(), MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies());
                    if (MonoSingleton<PopUpManager>.Instance.TopPopUpController != null)
                    {
                        // Closes whichever popup is on top, which may be this shop itself, before
                        // the gain popup appears.
                        MonoSingleton<PopUpManager>.Instance.TopPopUpController.OnClose();
                    }
                    MonoSingleton<InsideDataController>.Instance.GUICommon.ShowGainResourcePopup(this.cachedCount);
                    this.cachedCount = 0;
                    break;
                // Failed or skipped ads grant nothing and leave cachedCount unchanged until the
                // next ad click overwrites it.
                case AdsShowResult.Failed:
                case AdsShowResult.Skipped:
                default:
                    break;
            }
        }
    }
}

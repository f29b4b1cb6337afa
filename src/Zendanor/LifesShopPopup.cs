/*
 * Life refill popup. On start it shows the current life count, fills the purchase button with a
 * localized label and the store price, and hooks the purchase and ad buttons; OnClose unhooks
 * them. Every frame, Update shows the countdown of the shared life restore timer and rewrites the
 * life label only when the count changes. A paid refill goes through the in-app manager. A
 * finished ad refills all lives through the life controller and closes the popup.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using CytaVan.Core.InAppPurchases;

    using Zendanor.Constants;
    using Zendanor.Core;
    using Zendanor.Data;
    using Zendanor.Debugging;
    using Zendanor.UICommon;

    using UnityEngine;
    using Msg = Zendanor.Debugging.MonoLog;
    
    public class LifesShopPopup : AbstractShopPopupController
    {
        /// <summary>
        /// Default label texts, replaced from localization in OnStart. The restore text is a format
        /// string whose {0} receives the store price.
        /// </summary>
        private string restore_lifes = "Restore all lifes for {0}";
        private string next_life_in = "next_life_in";
		[SerializeField]
        private tk2dTextMesh NoLifes;
        [SerializeField]
        private tk2dTextMesh Lifes;
        [SerializeField]
        private tk2dTextMesh TimerText;
        [SerializeField]
        private GUIButtonViewHolder purchaseButton;
		[SerializeField]
        private GUIButtonViewHolder adsButton;
        /// <summary>
        /// Last life count written to the label. It stays -1 until OnStart fills it.
        /// </summary>
        private int LifeCountCache = -1;
        private GameTimer lifeRestoreTimer;
        /// <summary>
        /// Cached in OnStart. Update reads it every frame, so Update depends on OnStart having run.
        /// </summary>
        private PlayerDataModel PlayerDataModel;

        protected override void OnStart(object args)
        {
            base.OnStart(args);
            this.PlayerDataModel = MonoSingleton<PlayerDataController>.Instance.playerDataModel;
            int count = this.PlayerDataModel.GetLifes();
            this.LifeCountCache = count;
            this.Lifes.text = this.LifeCountCache.ToString();
            this.Lifes.gameObject.SetActive(true);
            this.NoLifes.gameObject.SetActive(false);
            this.restore_lifes = MonoSingleton<Localization>.Instance.GetValueByKey("restore_lifes");
            this.next_life_in = MonoSingleton<Localization>.Instance.GetValueByKey("next_life_in");
            
            string restoreCost = null;
            
            restoreCost = MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp("com.cytavan.zendanor.restorelifes");
            this.purchaseButton.Text = string.Format(this.restore_lifes, restoreCost);
            this.purchaseButton.OnClick += this.AddLifes;
            this.adsButton.OnClick += this.WatchAdsAndAddLife;
            // Takes the life controller's existing timer instead of starting a new one, so this
            // popup only displays its state.
            this.lifeRestoreTimer = MonoSingleton<LifeController>.Instance.timerAddLife;
        }
        
        public override void OnClose()
        {
        	this.adsButton.OnClick -= this.WatchAdsAndAddLife;
            this.purchaseButton.OnClick -= this.AddLifes;
            
            base.OnClose();
        }

        private void Update()
        {
            // The countdown is hidden when there is no timer, when it is stopped, or when no time
            // remains.
            if (this.lifeRestoreTimer != null && this.lifeRestoreTimer.IsStopped == false)
            {
                if (this.lifeRestoreTimer.GetRemainingTime().TotalSeconds > 0)
                {
                    // Minutes and Seconds are TimeSpan components, so whole hours are dropped and
                    // seconds are zero-padded. For example, 1 h 5 min 7 s remaining shows as 5:07.
                    string timeString = string.Format("{0:0}:{1:00}", this.lifeRestoreTimer.GetRemainingTime().Minutes, this.lifeRestoreTimer.GetRemainingTime().Seconds);
                    // The localized next_life_in value is used as a format string, with the m:ss
                    // time as {0}.
                    this.SetTimeAddLife(string.Format(this.next_life_in, timeString));
                    this.TimerText.gameObject.SetActive(true);
                }
                else
                {
                    this.TimerText.gameObject.SetActive(false);
                }
            }
            else
            {
                this.TimerText.gameObject.SetActive(false);
            }
            
			int count = this.PlayerDataModel.GetLifes();
            // The label is written only on a change, so the text mesh is rebuilt only then.
            if (this.LifeCountCache != count)
            {
                this.LifeCountCache = count;
                this.Lifes.text = this.LifeCountCache.ToString();
            }
        }

        private void SetTimeAddLife(string text)
        {
            this.TimerText.text = text;
        }

		public void AddLifes()
        {
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClap();
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnBuyResources();
            // No lives are added here; this call only starts the store purchase.
            InappsManager.Instance.PurchaseProduct("com.cytavan.zendanor.restorelifes");
        }

		public void WatchAdsAndAddLife()
        {
			this.ShowAds();
        }
        
        private void ShowAds()
        {
            GameUtils.ShowAds(this.OnAdsShowResult, RewardForAdsSee.Life);
        }

        private void OnAdsShowResult(AdsShowResult result)
        {
            switch (result)
            {
                case AdsShowResult.Finished:
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("add_1life", "SHOW_ADS", Scenes.GetPrettySceneName(), MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes());
                    MonoSingleton<LifeController>.Instance.FillAllLife();
                    // Closing here also runs the base close, which unhooks both buttons and calls
                    // the start callback with true.
                    this.OnClose();
                    break;
                case AdsShowResult.Failed:
                case AdsShowResult.Skipped:
                default:
                    break;
            }
        }
    }
}

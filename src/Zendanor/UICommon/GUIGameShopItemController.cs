/*
 * Base class for one shop row. SetModel fills the count, the price or watch-ad text, the icon and
 * the offer flags. A press on the inner button reports the count and the watch-ad flag through
 * OnItemClick. Subclasses supply only the icon name pattern.
 */
using UnityEngine;
using System;
using Zendanor;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using CytaVan.Core;

namespace Zendanor.UICommon
{
    public abstract class GUIGameShopItemController : MonoBehaviour {

        protected const string WatchSprite = "icon_TV";

        [SerializeField]
        private tk2dTextMesh Counter;

        [SerializeField]
        private tk2dSprite Icon;    

        [SerializeField]
        private GameObject Discount;

        [SerializeField]
        private GameObject BestOffer;

        [SerializeField]
        private GUIButtonViewHolder Button;

        private bool WatchAndGet;

        private int count;

        public delegate void OnItemClickEvent(int count, bool watchAds);
        public OnItemClickEvent OnItemClick;

        /// <summary>
        /// Must return a format string containing {0}, which SetModel fills with the pack count.
        /// </summary>
        protected abstract string SpriteName();

        /// <summary>
        /// Static, so one localized watchandget string is shared by every row and fetched on the
        /// first Awake only.
        /// </summary>
        private static string WatchText = string.Empty;

        void Awake() {
            Button.OnClick += OnClick;
            if (string.IsNullOrEmpty(WatchText)) {
                WatchText = MonoSingleton<Localization>.Instance.GetValueByKey("watchandget");
            }
        }
        void OnDisabled() {
            Button.OnClick -= OnClick;
        }

        public void SetModel(int _count, string price, bool bestOffer = false, bool discount = false, bool watchAndGet = false) {

            WatchAndGet = watchAndGet;
            count = _count;
            Counter.text = FormatCount(count);
            // A watch-and-get row shows the watch text instead of the price and the TV icon
            // instead of the pack icon.
            Button.Text = WatchAndGet ? WatchText : price;
            Icon.SetSprite(WatchAndGet ? WatchSprite : String.Format(SpriteName(), count));
            BestOffer.SetActive(bestOffer);
            Discount.SetActive(discount);

        }
        
        public void PulseButton() {
            CommonGUIUtils.PulseTransform(Button.transform, null, true, 1.4f);
        }
        
        private string FormatCount(int count) {
            string retStr = string.Empty;
            if (count < 1000)
            {
                retStr = count.ToString();
            }
            else
            {
                // Same grouping as the HUD counters, so 2500 gives "2 500".
                retStr = String.Format("{0:0 000}", count);
            }

            return retStr;
        }

        void OnClick() {
            if (OnItemClick != null) {
                // The purchase sound plays only when a listener is attached.
                OnItemClick(count, WatchAndGet);
				MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnBuyResources();
            }
        }


    }
}

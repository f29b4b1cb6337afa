/*
 * Fills the buy-all pop-up with a localized title naming the doll, the loaded doll model, a
 * pulsing price button and a row of sample garment icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Utils;
namespace Zendanor.Showroom
{
    public class ShowRoomBuyAllPopupView : ShowRoomAbstractPopupView
    {
        const string TITLE_KEY = "buy_all_to";

        [SerializeField]
        private tk2dSprite[] items;

        [SerializeField]
        private Transform button;

        private UICommon.GUIButtonViewHolder btnBuy;

        public override void OnStart(int dollId)
        {
            SetTitle(dollId);
            SetDollModel(dollId);
        }

        /// <summary>
        /// The doll's name field is itself used as a localization key, and its localized text fills
        /// the title template.
        /// </summary>
        public void SetTitle(int dollId)
        {
            var loc = Localization.Instance;
            string dollText = DollManager.Instance.GetDoll(dollId).name;
            title.text = string.Format(loc.GetValueByKey(TITLE_KEY), loc.GetValueByKey(dollText));
        }

        public void SetPrice(int price)
        {
            if (btnBuy == null) btnBuy = GetComponentInChildren<UICommon.GUIButtonViewHolder>();
            btnBuy.Text = price.ToString();
            CommonGUIUtils.PulseTransform(button);
        }


        /// <summary>
        /// Picks garments in list order. Each one is picked with a chance equal to the remaining
        /// free icons divided by the garment count minus one, and picking stops once every icon has
        /// a garment. For example, four icons and nine garments give the first garment a 4/8
        /// chance.
        /// </summary>
        public void FillItems(List<Garment> garments)
        {
            int count = items.Length;
            List<Garment> itemsList = new List<Garment>();
            for (int i = 0, tempCount = garments.Count; i < tempCount; i++)
            {
                if (UnityEngine.Random.value < (count - itemsList.Count) / (float)(tempCount - 1))
                {
                    itemsList.Add(garments[i]);
                }
                if (count == itemsList.Count) { break; }
            }

            // Icons before the last picked position show the picks, and the rest show a randomly
            // drawn garment. So with three picks, icons 0 and 1 show picks and icons 2 and 3 are
            // random.
            for (int i = 0; i < count; i++)
            {
                Garment garment = null;
                if (i < itemsList.Count - 1)
                {
                    garment = itemsList[i];
                }
                else
                {
                    garment = garments[UnityEngine.Random.Range(0, garments.Count - 1)];
                }

                GarmentCollectionUtils.SetIconById(items[i], garment.id, garment.idDoll);
            }
        }
    }
}

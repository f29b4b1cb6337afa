/*
 * Shows each garment of a list at the icon position given by its slot, dresses the doll in it, and
 * gives each garment its own buy button. Slots with no garment in the list have their icon's
 * parent hidden. A successful buy marks that slot done, hides its button, tells the doll dresser
 * and refreshes the shop.
 */
using Zendanor.UICommon;
using Zendanor.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zendanor.Showroom
{
    public class ShowRoomCancelGarmentPopupView : ShowRoomAbstractPopupView
    {
        [SerializeField]
        private GUIButtonViewHolder btnBuy;
        [SerializeField]
        private tk2dSprite[] items;
        [SerializeField]
        private GameObject[] doneIcons;
        [SerializeField]
        private GUIPricedButton[] buttonsBuy;

        /// <summary>
        /// Maps each slot to its garment, so a clicked button can find the garment for its slot.
        /// </summary>
        private Dictionary<int, Garment> garmentsDic;

        public override void OnStart(int dollId)
        {
            SetDollModel(dollId);
            AnimateButton(btnBuy.transform);
        }

        public void SetPrice(int price)
        {
            btnBuy.Text = price + string.Empty;
        }

        public void FillItems(List<Garment> garmentsToBuy, DollController dollController)
        {
            int count = garmentsToBuy.Count;
            garmentsDic = new Dictionary<int, Garment>(count);

            List<int> used = new List<int>();

            foreach (var item in garmentsToBuy)
            {
                // Every slot must be a valid index into the icon, done and button arrays. Two
                // garments with the same slot make Add throw.
                int slot = item.slot;
                used.Add(slot);
                garmentsDic.Add(slot, item);

                // Each garment is put on both the doll model and the player data model.
                dollController.EquipGarment(item);
                PlayerDataController.Instance.playerDataModel.EquipGarment(item.id);

                GarmentCollectionUtils.SetIconById(items[slot], item.id, item.idDoll);
                var button = buttonsBuy[slot];
                button.Text = item.price.ToString();
                GameObject doneO = doneIcons[slot];
                doneO.SetActive(false);
                CommonGUIUtils.PulseTransform(items[slot].transform, null, true, 1.3f, .7f, false);

                // The lambda captures the slot of this iteration, so each button buys the garment
                // in its own slot.
                button.OnClick += () =>
                {
                    Debug.LogWarning("OnBuyClick: item slot = " + (GarmentSlot)slot);
                    OnBuyGarmentClick(slot);
                };
            }

            for (int i = 0; i < items.Length; i++)
            {
                if (used.Contains(i)) { continue; }
                items[i].transform.parent.gameObject.SetActive(false);
            }
        }

        public void OnBuyGarmentClick(int slot)
        {
            Garment newGarment = null;
            garmentsDic.TryGetValue(slot, out newGarment);

            var done = doneIcons[slot];
            var buyButton = buttonsBuy[slot];
            Action<bool> result = purchased =>
            {
                done.SetActive(purchased);
                buyButton.gameObject.SetActive(!purchased);
                if (purchased)
                {
                    FindObjectOfType<GarmentShopDollDresser>().OnPurchase(newGarment);
                    FindObjectOfType<GUIGarmentShopScript>().RefreshShop();
                }
            };
            // A true return means the purchase finished at once, so the result action runs here.
            // Otherwise the seller is handed the action to report the outcome.
            if (GarmentSeller.Instance.BuyGarment(newGarment, newGarment.idDoll, result, true))
            {
                result(true);
            }
        }

        private void Swap(int ind1, int ind2)
        {
            var t = items[ind1];
            items[ind1] = items[ind2];
            items[ind2] = t;
        }

    }
}

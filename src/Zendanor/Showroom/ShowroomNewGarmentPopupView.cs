/*
 * Sets up the new-garment pop-up with the doll model, the garment icon, and either a buy button
 * showing the doll's price or a pulsing try-on button.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.UICommon;
using Zendanor.Utils;

namespace Zendanor.Showroom
{
    public class ShowRoomNewGarmentPopupView : ShowRoomAbstractPopupView
    {
        const string TITLE_KEY = "new_item_available";

        [SerializeField]
        private GUIButtonViewHolder btnTryOn;
        [SerializeField]
        private GUIButtonViewHolder btnBuy;
        [SerializeField]
        private tk2dSprite garmentIcon;

        public override void OnStart(int dollId)
        {
            SetDollModel(dollId);
            bool purchased = PlayerDataController.Instance.playerDataModel.CheckDollIsPurchased(dollId);
            // The value -1 marks an owned doll, which always sends SwitchButton to the try-on
            // branch.
            int price = -1;
            if (!purchased)
            {
                price = DollManager.Instance.GetDoll(dollId).price;
            }
            SwitchButton(price);
        }

        public void SetTitle(int dollId)
        {
            var loc = Localization.Instance;
            // The key has no placeholder, so formatting returns it unchanged and the title does
            // not vary with the doll id.
            title.text = loc.GetValueByKey(string.Format(TITLE_KEY, dollId));
        }

        public void SetGarment(int id, int dollId)
        {
            GarmentCollectionUtils.SetIconById(garmentIcon, id, dollId);
        }

        private void SwitchButton(int price)
        {
            // Only a positive price shows the buy button. An unowned doll priced at 0 also takes
            // the try-on path. That path never changes the try-on button's own visibility.
            if (price > 0)
            {
                btnTryOn.gameObject.SetActive(false);
                btnBuy.gameObject.SetActive(true);
                btnBuy.Text = price + string.Empty;
                CommonGUIUtils.PulseTransform(btnBuy.transform);
            }
            else
            {
                btnBuy.gameObject.SetActive(false);
                CommonGUIUtils.PulseTransform(btnTryOn.transform);
            }
        }

    }
}

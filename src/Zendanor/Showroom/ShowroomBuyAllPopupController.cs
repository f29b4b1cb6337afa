/*
 * Opens the buy-all pop-up for one doll and fills the view with that doll's available garments and
 * their total price. A purchase can succeed at once, when BuyAllGarmentsForDoll returns true, or
 * later through the OnResult callback. Either path tells the garment shop that everything was
 * bought and closes the pop-up.
 */
using System.Collections.Generic;

namespace Zendanor.Showroom
{
    public class ShowRoomBuyAllPopupController : ShowRoomAbstractPopupController
    {
        protected override void OnStart(object args)
        {
            base.OnStart(args);
            List<Garment> garments = GarmentSeller.Instance.GetAvailableGarmentsFromDollId(DollId);
            (_view as ShowRoomBuyAllPopupView).FillItems(garments);
            int price = GarmentSeller.Instance.TotalPriceAllGarmentsForDoll(DollId);
            (_view as ShowRoomBuyAllPopupView).SetPrice(price);
        }

        public void OnPurchase()
        {
            if (GarmentSeller.Instance.BuyAllGarmentsForDoll(DollId, OnResult))
            {
                FindObjectOfType<GUIGarmentShopScript>().OnAllGarmentsPurchased(true);
                OnClose();
            }
        }

        private void OnResult(bool result)
        {
            if (result)
            {
                FindObjectOfType<GUIGarmentShopScript>().OnAllGarmentsPurchased(true);
                OnClose();
            }
        }
    }
}

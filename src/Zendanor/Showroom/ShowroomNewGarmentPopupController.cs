/*
 * Opens a pop-up that announces a new garment. It equips the garment on the doll model inside the
 * pop-up and shows its icon. Trying it on and buying the doll both pass the garment id to the
 * caller's callback and close the pop-up. Buying does so only when the doll sale succeeds.
 */
using System;
using UnityEngine;

namespace Zendanor.Showroom
{
    public class ShowRoomNewGarmentPopupController : ShowRoomAbstractPopupController
    {
        delegate void OnDressCallBack();
        private OnDressCallBack OnDress;

        protected override void OnStart(object args)
        {
            // The arguments are the Garment and an Action<int> that receives its id.
            object[] parms = (object[])args;
            Garment gID = (Garment)parms[0];

            base.OnStart(gID.idDoll);
            int gId = gID.id;

            DollController dollController = GetComponentInChildren<DollController>();
            dollController.EquipGarment(gId);
            (_view as ShowRoomNewGarmentPopupView).SetGarment(gId, DollId);
            OnDress = () =>
            {
                Action<int> onPurchase = (Action<int>)parms[1];
                onPurchase(gId);
            };
        }

        public void OnTry()
        {
            OnDress();
            OnClose();
        }

        public void OnPurchase()
        {

            int dollId = DollId;
            if (DollSeller.Instance.SellDoll(dollId, null, false))
            {
                OnDress();
                OnClose();
            }
        }
    }
}

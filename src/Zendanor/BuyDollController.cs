/*
 * Popup offering one doll for purchase. OnStart expects an object array holding the doll id and a
 * success action, loads the doll model, pulses the buy button, and fills in the price and the
 * localized title. OnPurchase locks all input and asks DollSeller to sell the doll.
 * OnDollSellCallback unlocks input, runs the success action only when the result is true, and
 * closes the popup. The back button loads the DollShop scene before the base back handling.
 */
using System;
using Zendanor;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.InAppPurchases;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.UICommon;
using Zendanor.Data;
using Holoville.HOTween;


namespace Zendanor {
    public class BuyDollController : PopUpController
    {
        [SerializeField] 
        private GUIButtonViewHolder  button;
        [SerializeField] 
        private tk2dTextMesh         header;

        /// <summary>
        /// Stays 0 when OnStart receives null args, and the popup then shows doll 0.
        /// </summary>
        private int DollId = 0;

        private System.Action OnSuccessPurchase;

        protected override void OnStart(object args)
        {
            base.OnStart(args);

            if (args != null)
            {
                // `args` must be an object array whose element 0 is a boxed int and element 1 a
                // System.Action; other types throw InvalidCastException.
                object[] values = (object[])args;
                DollId = (int)values[0];
                OnSuccessPurchase = (System.Action)values[1];
            }

            SetDollModel(DollId);
            AnimateButton(button.transform);

            var doll = MonoSingleton<DollManager>.Instance.GetDoll(DollId);
            SetPrice(doll);
            SetTitle(doll.name);
        }

        public override void OnBtnBack()
        {
            OnGoToDollShop();
            base.OnBtnBack();
        }

        public void SetDollModel(int dollId)
        {
            var loader = GetComponentInChildren<CharacterPrefabLoader>();
            var doll = MonoSingleton<DollManager>.Instance.GetDoll(dollId);

            if (doll != null)
            {
                loader.LoadDoll(dollId);
            }
        }

        // HEADER
        private void SetTitle(string name)
        {
            Localization loc = MonoSingleton<Localization>.Instance;
            string fullText = loc.GetValueByKey("task_buy");
            // The "task_buy" template gets the localized doll name in its {0} slot; the name is
            // itself used as a localization key.
            fullText = string.Format(fullText, loc.GetValueByKey(name));
            header.text = fullText;
        }

        // PRICE
        private void SetPrice(int price)
        {
            button.Text = price.ToString();
        }

        public void SetPrice(Doll doll)
        {
            // During the tutorial, doll 1 shows the "#free" text instead of its localized store
            // price.
            if(MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial && doll.id == 1)
            {
                button.Text = "#free";
            }
            else
            {
                button.Text = PurchaseContext.Instance.GetLocalizedInApp(Inapps.DOLL_ID(doll.id));
            }
        }

        // ANIMATIONS
        protected void AnimateButton(Transform t)
        {
            CommonGUIUtils.PulseTransform(t, null, true);
        }


        // PURCHASE
        public void OnPurchase()
        {
            // Input is locked before the sale and unlocked in OnDollSellCallback.
            InsideDataController.Instance.InputLogic.LockAll(true);
            // A true return is treated as a finished sale: the callback is run directly with true,
            // which unlocks input, runs the success action and closes.
            if (MonoSingleton<DollSeller>.Instance.SellDoll(DollId, OnDollSellCallback, false))
            {
                OnDollSellCallback(true);
                OnClose();
            }
        }

        private void OnDollSell(bool result)
        {
            Debug.Log("BuyDollController :: OnDollSell broadcasting message");
        }

        private void OnDollSellCallback(bool result)
        {
            Debug.Log("BuyDollController :: OnDollSellCallback");
            InsideDataController.Instance.InputLogic.LockAll(false);

            if (result && OnSuccessPurchase != null)
                OnSuccessPurchase();

            OnClose();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        public void OnGoToDollShop()
        {
            Loader.LoadScene("DollShop");
        }
    }
}

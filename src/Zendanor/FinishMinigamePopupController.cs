/*
 * Popup shown after a mini-game. It is started with an int array of last game, next game and last
 * score. It finds the doll tied to the next mini-game, shows that doll with its pet and the two
 * houses, and sets up the buttons. CheckPurchaseStatusAndUpdate chooses between the play button, a
 * cookie purchase and an in-app purchase prompt, and runs again after a successful doll sale.
 * Playing needs at least one life; otherwise the life shop opens. Tutorial steps advance on open
 * and on purchase.
 */
namespace Zendanor
{
    using CytaVan.Core;

    using Zendanor.Constants;
    using Zendanor.Core;
    using Zendanor.Data;

    using UnityEngine;
    
    public class FinishMinigamePopupController : PopUpController
    {
        [SerializeField]
        private FinishMinigamePopupView _view;
        private int gameNext;
        private int gameLast;
        private int scoreLast;
        /// <summary>
        /// Doll tied to gameNext. It stays 0 when args is null, and the view and the purchase check
        /// still use it.
        /// </summary>
        private int DollId;
        
        protected override void OnStart(object args)
        {
            base.OnStart(args);
            this._view.OnStart();
            if (args != null)
            {
                // The order is fixed: [0] last game, [1] next game, [2] last score. A shorter
                // array throws.
                int[] param = (int[])args;
                this.gameLast = param[0];
                this.gameNext = param[1];
                this.scoreLast = param[2];
               
                this.DollId = MonoSingleton<DollSeller>.Instance.GetDollIdFromMiniGameId(this.gameNext);
                
            }
            
             if (MonoSingleton<InsideDataController>.Instance.TutorialController &&
                 MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
            {
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitOpenPopupMG);
            }
            
            this._view.SetDollAndPetModel(this.DollId);
            this._view.SetHouses(this.gameLast, this.gameNext);
            this.CheckPurchaseStatusAndUpdate();

            // Each UI item is enabled unless the input logic reports that item as locked, rather
            // than using the global lock state the shop popups read.
            tk2dUIItem[] UIItems = this.gameObject.GetComponentsInChildren<tk2dUIItem>();
            foreach (var UIItem in UIItems)
            {
                UIItem.enabled = !MonoSingleton<InsideDataController>.Instance.InputLogic.IsElementLocked(UIItem);
            }
        }

        public override void OnShow()
        {
            MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapMG();
            base.OnShow();
        }

        private void CheckPurchaseStatusAndUpdate()
        {
            // In the tutorial's custom finish state, all three buttons are hidden and nothing else
            // is set up.
            if (MonoSingleton<InsideDataController>.Instance.TutorialController && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial && MonoSingleton<InsideDataController>.Instance.TutorialController.isCastomFinishMGPopup_Button)
            {
                this._view.btnBuyCookie.gameObject.SetActive(false);
                this._view.btnBuyInapp.gameObject.SetActive(false);
                this._view.btnPlay.gameObject.SetActive(false);

                return;
            }

            Doll doll = MonoSingleton<DollManager>.Instance.GetDoll(this.DollId);

            bool isPurchased = MainGameFacade.Instance.MiniGamesController.CheckMiniGameIsPurchased(this.gameNext);
            // Ownership is checked by mini-game id, while the price comes from the doll tied to
            // that game.
            if (isPurchased)
            {
                this._view.PulsePlayButton();
                this._view.OnNextGamePurchased(doll.price);
            }
            else
            {
                this._view.SetPriceSign(doll.price, this.scoreLast);

                // With a price of 300, a balance of 350 cookies shows the cookie buy button with
                // its price. A balance of 200 pulses the in-app buy button instead.
                if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies() >= doll.price)
                {
                    this._view.SetButtonPrice(doll.price);
                    this._view.PulseBuyButton();
                }
                else
                {
                    this._view.PulseBuyInappButton();
                }
            }
        }

        public void OnPlay()
        {
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() < 1)
            {
                // This popup is hidden, not closed, before the life shop opens.
                this.OnHide();
                Manager.ShowPopUp<LifesShopPopup>();
            }
            else
            {
                MainGameFacade.Instance.MiniGamesController.ExecuteMiniGame(this.gameNext);
            }
        }

        public void OnPlayHold()
        {
            this._view.PulsePlayButton(false);
        }

        public void OnPurchase()
        {
            MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();

            Doll doll = MonoSingleton<DollManager>.Instance.GetDoll(this.DollId);
            // The sale is attempted before the tutorial check, so in the tutorial the popup closes
            // whether or not the sale succeeded.
            bool isSelled = MonoSingleton<DollSeller>.Instance.SellDoll(doll.id);

            if (MonoSingleton<InsideDataController>.Instance.TutorialController &&
                MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
            {
               MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitBuyDoll);
               this.OnClose();

               return;
            }
            if (isSelled)
            {
                // Rebuilds the buttons from the new purchase state.
                this.CheckPurchaseStatusAndUpdate();
            }
        }

        public void OnPurchaseHold()
        {
            // The hold handlers stop the matching pulse by passing false.
            this._view.PulseBuyButton(false);
        }

        public void OnPurchaseInappHold()
        {
            this._view.PulseBuyInappButton(false);
        }

        public void ActivateArrow()
        {
            _view.ActivateArrow(true);
        }

        public void DeactivateArrow()
        {
            _view.ActivateArrow(false);
        }
    }
}

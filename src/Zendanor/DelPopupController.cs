/*
 * Map item removal popup. Removing the camera's active map object costs 10 crystals. With enough
 * crystals, ClickDel removes the object at once. Otherwise it opens a native confirmation offering
 * crystals, and the same accept handler runs with that result. OnAutoBuy repeats the removal
 * without sound once the balance covers the cost.
 */
namespace Zendanor
{
    using System;
    
    using CytaVan.Core;

    using Zendanor.Constants;
    using Zendanor.Core;
    using Zendanor.UICommon;
    
    public class DelPopupController : PopUpController
    {
        private GUIButtonViewHolder button;
        
        protected override void OnStart(object args)
        {
            base.OnStart(args);
            
            // Takes the first button found among the children. The popup needs one, or OnStart
            // throws.
            this.button = this.GetComponentInChildren<GUIButtonViewHolder>();
            
            // Shows the cost as the button text. The same 10 is repeated in the checks and the
            // crystal removal below, so all of them must change together.
            this.button.Text = 10 + string.Empty;
            this.button.OnClick += this.ClickDel;
        }

        public void ClickDel()
        {
            // Shared by the direct path and the confirmation popup. With false, nothing happens
            // and the popup stays open.
            Action<bool> onAccept = (result) =>
                                      {
                                          if (result)
                                          {
                                              // Reads the camera's activeObject when the handler
                                              // runs, not when the button was clicked.
                                              MainGameFacade.Instance.MapController.DelStateObject(MainGameFacade.Instance.MapCameraController.activeObject);
                                              MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal(10);
                                              MainGameFacade.Instance.MainGameController.MusicManager.PlayOnDeletMapItem();
                                              this.OnClose();
                                          }
                                      };

            // With 12 crystals the removal runs at once and leaves 2. With 9, the confirmation
            // opens instead.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals() >= 10)
            {
                onAccept(true);
            }
            else
            {
                Localization loc = MonoSingleton<Localization>.Instance;
                
                string text = loc.GetValueByKey("inapp_buy");
                // The localized inapp_buy text is a format string filled with the some_crystals
                // text.
                text = string.Format(text, loc.GetValueByKey("some_crystals"));

                GameTaskAwards type = GameTaskAwards.CRYSTALS;
                
                NativeConfirmInappPopup.Show(onAccept, text, type, loc, 10);
            }
        }
        
        public void OnAutoBuy()
        {
            // The same removal as ClickDel but without the sound. With too few crystals it does
            // nothing and the popup stays open.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals() >= 10)
            {
                MainGameFacade.Instance.MapController.DelStateObject(MainGameFacade.Instance.MapCameraController.activeObject);
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal(10);
                this.OnClose();
            }
        }

        private void OnBtnClose()
        {
            MainGameFacade.Instance.MainGameController.MusicManager.PlayOnCloseWindow();
            
            this.OnClose();
        }
    }
}

/*
 * Stand-in for the platform's native confirm dialog, asked when the player lacks the currency for
 * a price: the player answers it (NativeDialog). No closes it with false; yes goes on to the shop
 * of that currency, which hands the callback its answer when it closes; the callers take the price
 * only on a true answer.
 */
using System;
using CytaVan.Core;
using Zendanor.Constants;

namespace Zendanor
{
    public static class NativeConfirmInappPopup
    {
        public static void Show(Action<bool> callback, string message, GameTaskAwards currency, Localization localization, int price)
        {
            NativeDialog.Ask("NativeConfirmInappPopup: " + message + " (" + price + " " + currency + ")", yes =>
            {
                if (!yes)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }
                var gui = MonoSingleton<InsideDataController>.Instance.GUICommon;
                if (currency == GameTaskAwards.CRYSTALS)
                {
                    gui.OpenPopupBuyCrystals(callback);
                }
                else
                {
                    gui.OpenPopupBuyCookies(callback);
                }
            });
        }
    }
}

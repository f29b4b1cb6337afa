/*
 * Stand-in for the platform's native confirm dialog, asked when the player lacks the currency for
 * a price: the player answers it (NativeDialog); the callers take the price only on a yes.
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
            NativeDialog.Ask("NativeConfirmInappPopup: " + message + " (" + price + " " + currency + ")", callback);
        }
    }
}

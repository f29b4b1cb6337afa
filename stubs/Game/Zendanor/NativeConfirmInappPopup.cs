/*
 * Stand-in for the platform's native confirm dialog, asked when the player lacks the currency for
 * a price. No player is there to answer, so it logs the question and answers no; the callers take
 * the price only on a yes.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;

namespace Zendanor
{
    public static class NativeConfirmInappPopup
    {
        public static void Show(Action<bool> callback, string message, GameTaskAwards currency, Localization localization, int price)
        {
            Debug.Log("NativeConfirmInappPopup: " + message + " (" + price + " " + currency + ") -> no");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

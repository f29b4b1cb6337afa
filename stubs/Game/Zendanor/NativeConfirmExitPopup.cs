/*
 * Stand-in for the platform's native exit dialog, asked when the back button reaches the map with
 * nothing left to close. No player is there to answer, so it logs the question and answers no.
 */
using System;
using UnityEngine;

namespace Zendanor
{
    public static class NativeConfirmExitPopup
    {
        public static void Show(Action<bool> callback)
        {
            Debug.Log("NativeConfirmExitPopup: exit the game? -> no");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

/*
 * Stand-in for the platform's native exit dialog, asked when the back button reaches the map with
 * nothing left to close: the player answers it (NativeDialog).
 */
using System;

namespace Zendanor
{
    public static class NativeConfirmExitPopup
    {
        public static void Show(Action<bool> callback)
        {
            NativeDialog.Ask("NativeConfirmExitPopup: exit the game?", callback);
        }
    }
}

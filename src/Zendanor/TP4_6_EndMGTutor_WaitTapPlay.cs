/*
 * Gets the open-mini-game popup ready for the tutorial tap. The popup view's play button goes to
 * SetGUIForTap, the popup controller's arrow is turned on and the input shadow is set. Only after
 * that does the state move to isWaitEnterToMG3 and the GUI get unlocked.
 */
using System;

using CytaVan.Core;
using Holoville.HOTween;
using HOTween = Holoville.HOTween.HOTween;
using Zendanor;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP4_6_EndMGTutor_WaitTapPlay : TutorialStep
    {
        public TP4_6_EndMGTutor_WaitTapPlay() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP4_6_EndMGTutor_WaitTapPlay.");
            // The state is cleared to NONE first, so no earlier waiting state is in effect while
            // the targets are being set up.
            tutorialController.SetTutorialState(TutorialState.NONE);

            WaitTapToPlayMG();
        }

        private void WaitTapToPlayMG()
        {
            var popup = UnityEngine.Object.FindObjectOfType<OpenMinigamePopupView>();
            if (popup != null)
            {
                SetGUIForTap(popup.btnPlay);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP4_6_EndMGTutor_WaitTapPlay : not found GUILevelUpPopupView.");
            }

            // The view and the controller are looked up separately. If one is missing, it is
            // logged and the other still gets its part done.
            OpenMinigamePopupController popupC = UnityEngine.Object.FindObjectOfType<OpenMinigamePopupController>();
            if (popupC != null)
            {
                popupC.ActivateArrow();
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP4_6_EndMGTutor_WaitTapPlay : not found PopupLevelUpController.");
            }

            MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();

            tutorialController.SetTutorialState(TutorialState.isWaitEnterToMG3);
            LockGUI(false);
        }
    }
}

/*
 * Runs after mini-game 1's own tutorial ends and guides the player to press Play in the
 * open-mini-game popup. WaitTapToPlayMG finds the popup view and controller, makes the Play button
 * the tap target, and turns on its arrow and the input logic's shadow. It then sets
 * isWaitEnterToMG1 and lifts the GUI lock. The popup must already be in the scene; if either
 * object is missing, the error is logged and the rest still runs.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;
using System;

namespace Zendanor {
    public class TP1_3_EndMGTutor_WaitTapPlay : TutorialStep {

        public TP1_3_EndMGTutor_WaitTapPlay()
            : base() {
        }
        
        public override void Execute ()
        {	
            Debug.Log("-------------------------------------------TP1_3_EndNGTutor_WaitTapPlay.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            WaitTapToPlayMG();
        }
        
        private void WaitTapToPlayMG()
        {
			OpenMinigamePopupView openMinigameView = UnityEngine.Object.FindObjectOfType<OpenMinigamePopupView>();
			if (openMinigameView != null) {
				SetGUIForTap(openMinigameView.btnPlay);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP1_3_EndNGTutor_WaitTapPlay : not found GUILevelUpPopupView.");
			}

			OpenMinigamePopupController openMiniController = GameObject.FindObjectOfType<OpenMinigamePopupController>();
			if (openMiniController != null) {
				openMiniController.ActivateArrow();
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP1_3_EndNGTutor_WaitTapPlay : not found PopupLevelUpController.");
			}

			InsideDataController.Instance.InputLogic.SetShadow();
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMG1);			
			LockGUI(false);
        }

    }
}

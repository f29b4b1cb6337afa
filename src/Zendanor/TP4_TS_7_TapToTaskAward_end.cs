/*
 * Finishes the fourth part: sets isWaitClosePopupAward, releases both the input and GUI locks
 * taken by earlier steps, and passes control straight to the next step.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor
{
    public class TP4_TS_7_TapToTaskAward_end : TutorialStep {
		
        public TP4_TS_7_TapToTaskAward_end()
            : base() {
        }

        public override void Execute ()
        {	
            Debug.Log("-------------------------------------------TP4_TS_7_TapToTaskAward_end.");
            tutorialController.SetTutorialState(Constants.TutorialState.isWaitClosePopupAward);

            LockInput(false);
            LockGUI(false);

            tutorialController.ExecuteNextStep();
        }
    }
}

/*
 * Ends the third part: clears the tutorial state and at once asks the controller to run the next
 * step, with no waiting, locking or highlighting.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Collection;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor {
    public class TP3_TS_5_EnterToMG3_End : TutorialStep {
		
        public TP3_TS_5_EnterToMG3_End()
            : base() {
        }

        public override void Execute ()
        {	
            Debug.Log("-------------------------------------------TP3_TS_5_EnterToMG3_End.");
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            tutorialController.ExecuteNextStep();
        }
    }
}

/*
 * Step that runs while the mini-game popup is open. It clears the awaited states and finds the
 * popup's view and controller in the scene. It then leaves only the Play button tappable, with an
 * arrow on it, registers isWaitEnterToMG1 and unlocks the GUI. It does not change the touch lock
 * left by earlier steps.
 */
using UnityEngine;

using Zendanor.Core;

#region Debug
using Zendanor.Debugging;
#endregion//Debug

namespace Zendanor
{
    public class TP_TMP_2_EndMGTutor_WaitTapPlay : TutorialStep
    {
        public TP_TMP_2_EndMGTutor_WaitTapPlay()
            : base()
        {
        }//end TP_TMP_2_EndMGTutor_WaitTapPlay()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_3_EndNGTutor_WaitTapPlay.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            WaitTapToPlayMG();
        }//end Execute()

        private void WaitTapToPlayMG()
        {
            //--start place popup
            OpenMinigamePopupView openTaskView = GameObject.FindObjectOfType(typeof(OpenMinigamePopupView)) as OpenMinigamePopupView;
            // A missing view or controller is only logged. The step still registers its state and
            // unlocks the GUI, just without this step's target or arrow.
            if (openTaskView != null)
            {
                SetGUIForTap(openTaskView.btnPlay);
            }//end if(openTaskView != null)
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_3_EndNGTutor_WaitTapPlay : not found GUILevelUpPopupView.");
            }//end if(openTaskView != null)

            //-- get component;
            OpenMinigamePopupController openTaskController = GameObject.FindObjectOfType(typeof(OpenMinigamePopupController)) as OpenMinigamePopupController;
            if (openTaskController != null)
            {
                openTaskController.ActivateArrow();
            }//end if(openTaskController != null)
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_3_EndNGTutor_WaitTapPlay : not found PopupLevelUpController.");
            }//end if(openTaskController != null)

            tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMG1);

            LockGUI(false);
        }//end WaitTapToPlayMG()
    }
}

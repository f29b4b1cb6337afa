/*
 * Step that grants level-up experience and then guides the player to the level-up popup's exit
 * button. Execute clears the states, locks the GUI and touches, and calls
 * TutorialAddExpForNextLevel. At 1.5 s the GUI lock is applied again. At 2 s WaitClosePopupAward
 * finds the popup view and controller, restricts the GUI to btnExit, shows the OK arrow, registers
 * isWaitTapToLevelUpPopup and unlocks the GUI.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using CytaVan.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP_TMP_4_TapToTasks_End : TutorialStep
    {
        public TP_TMP_4_TapToTasks_End() :   base()
        {  }//end TP_TMP_4_TapToTasks_End()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_2_TapOk_WaitTapToTasks.");

            //block all
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            LockGUI(true);
            LockInput(true);

            //add experience and check update

            MonoSingleton<PlayerLevelManager>.Instance.TutorialAddExpForNextLevel();


            tutorialController.StartCoroutine(GameUtils.Waiting(1.5f, () => 
            {
                LockGUI(true);
            }));
            // Both coroutines count from the same moment, so the extra lock lands 0.5 s before the
            // lookup, which expects the popup to be in the scene by then.
            tutorialController.StartCoroutine(GameUtils.Waiting(2f, () => { WaitClosePopupAward(); }));
        }//end Execute()

        private void WaitClosePopupAward()
        {
            //--start place popup
            PopupLevelupView popupLevelUp = GameObject.FindObjectOfType(typeof(PopupLevelupView)) as PopupLevelupView;
            // If the view or controller is absent the error is logged, and the step still
            // registers its state and unlocks the GUI.
            if (popupLevelUp != null)
            {
                SetGUIForTap(popupLevelUp.btnExit);
            }//end if(popupLevelUp != null)
            else
            {
                Debugging.MonoLog.LogError(Debugging.MonoLog.Channel.All, "TP3_TS_2_CompliteTask_WaitClosePopup : not found PopupTaskAwardView");
            }//end if(popupLevelUp != null)

            //-- get component;
            PopupLevelUpController popupLevelUpController = GameObject.FindObjectOfType(typeof(PopupLevelUpController)) as PopupLevelUpController;
            if (popupLevelUpController != null)
            {
                popupLevelUpController.ActivateOkArrow();
            }//end if(popupLevelUpController != null)
            else
            {
                Debugging.MonoLog.LogError(Debugging.MonoLog.Channel.All, "TP3_TS_2_CompliteTask_WaitClosePopup : not found PopupTaskAwardController");
            }//end if(popupLevelUpController != null)

            tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);

            //active gui
            LockGUI(false);
        }//end WaitClosePopupAward()

    }//end Class TP_TMP_4_TapToTasks_End
}//end namepace

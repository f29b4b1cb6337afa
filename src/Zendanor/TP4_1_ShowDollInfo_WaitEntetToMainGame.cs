/*
 * Skips ahead when the MainGame scene is already loaded; otherwise it leaves the tutorial waiting
 * for the player to enter that scene. In the MainGame case the GUI and input stay locked and
 * ExecuteNextStep runs at once. In the other case the state is set to isWaitEnterToMainGame and
 * both locks are released so the player can get there. This step never advances by itself in that
 * branch.
 */
using UnityEngine;

using Zendanor.Constants;
using Zendanor.Core;

namespace Zendanor
{
    public class TP4_1_ShowDollInfo_WaitEntetToMainGame : TutorialStep
    {

        //-------------------------------------------
        public TP4_1_ShowDollInfo_WaitEntetToMainGame()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP4_1_ShowDollInfo_WaitEntetToMainGame.");

            this.tutorialController.SetTutorialState(TutorialState.NONE);
            this.LockGUI(true);
            this.LockInput(true);
  
            // The comparison is against the active scene's name, so the string must match the
            // scene name exactly.
            if (Application.loadedLevelName == "MainGame")
            {
                this.tutorialController.ExecuteNextStep();
            }
            else
            {
                this.WaitEntetToMainGame();
                this.LockGUI(false);
                this.LockInput(false);
            }
        }
        //-------------------------------------------
        private void WaitEntetToMainGame()
        {
            this.tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
        }
        //-------------------------------------------
    }
}

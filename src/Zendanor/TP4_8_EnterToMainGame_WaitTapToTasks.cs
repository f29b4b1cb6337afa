/*
 * Points the player at the task button once back in the main game. Execute locks the GUI and
 * input, calls DropGUIExept and waits 1.0 through a coroutine started on the tutorial controller.
 * WaitTapTask then gives the task button to SetGUIForTap, turns on its arrow, sets the shadow and
 * switches the state to isWaitShowTasksList.
 */
using CytaVan.Core;
using Holoville.HOTween;
using HOTween = Holoville.HOTween.HOTween;
using Zendanor;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP4_8_EnterToMainGame_WaitTapToTasks : TutorialStep
    {
        public TP4_8_EnterToMainGame_WaitTapToTasks() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP4_8_EnterToMainGame_WaitTapToTasks.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            LockGUI(true);
            LockInput(true);

            tutorialController.DropGUIExept();

            // Input stays locked after the delay, because WaitTapTask unlocks only the GUI.
            tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate {
                WaitTapTask();
            }));
        }

        private void WaitTapTask()
        {
            SetGUIForTap(MainGameFacade.Instance.MainGUIView.GetTaskButton());
            MainGameFacade.Instance.GuiMainController.ActivateArrowTask(true);
            LockGUI(false);
            MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();

            tutorialController.SetTutorialState(TutorialState.isWaitShowTasksList);
            LockGUI(false);
        }
    }

}

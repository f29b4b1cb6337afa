/*
 * Follows the tap on the task button. DropShadow undoes the shadow set for that button, the GUI
 * and input are locked, DropGUIExept is called and the task arrow is turned off. After a 1.0 wait
 * on the tutorial controller's coroutine, ShowBubble unlocks the GUI and ends the step via EndTutorial.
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
    public class TP4_9_TapToTasks_ShowBubbleEnd : TutorialStep
    {
        public TP4_9_TapToTasks_ShowBubbleEnd() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP4_9_TapToTasks_ShowBubbleEnd.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();

            LockGUI(true);
            LockInput(true);

            tutorialController.DropGUIExept();
            // This reverses the ActivateArrowTask(true) made when the task button was offered to
            // the player.
            MainGameFacade.Instance.GuiMainController.ActivateArrowTask(false);

            tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate {
                ShowBubble();
            }));
        }

        private void ShowBubble()
        {
            LockGUI(false);
            EndTutorial();
        }

        private void EndTutorial()
        {
            tutorialController.DropGUIExept();
            LockGUI(false);
            LockInput(false);

            tutorialController.DropRestrictions();
            tutorialController.ExecuteNextStep();
        }
    }
}

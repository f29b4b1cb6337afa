/*
 * Sets the tutorial controller's flags for the first tutorial run and puts it in the
 * isWaitEnterToMainGame state, without logging a timing event.
 */
namespace Zendanor
{
    using Zendanor.Constants;
    using UnityEngine;

    public class TP1_Prepare : TutorialStep
    {
        public TP1_Prepare()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_Prepare : BEGIN.");
            tutorialController.isEnableShowMainGameGUI = false;
            tutorialController.isTutorial = true;
            tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
            tutorialController.isEnableSaveData = false;
            tutorialController.isEnableMotivationSystem = false;
            // TP2_1_WaitShowBtnTasks later turns random showroom play, the motivation system and
            // data saving back on; none of the TP1 steps changes the flags set here.
            tutorialController.isCustomLock = true;
            tutorialController.isEnableHardwareQiutBtn = false;
            tutorialController.isHideMainGameGUI = true;
            tutorialController.isSpawnAllMapDoll = false;
            tutorialController.isRandomPlayInShowRoom = false;
            tutorialController.isEnableGetChallenge = false;
        }
    }
}

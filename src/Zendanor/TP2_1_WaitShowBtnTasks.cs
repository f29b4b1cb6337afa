/*
 * Starts the second tutorial: it logs "18_tap_to_play" and turns random showroom play, the
 * motivation system, data saving and the permanent showroom tutorial back on. It then sets
 * isWaitShowBtnTasks.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using System;
    using UnityEngine;

    public class TP2_1_WaitShowBtnTasks : TutorialStep
    {
        public TP2_1_WaitShowBtnTasks()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP2_1_WaitShowBtnTasks : BEGIN.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("18_tap_to_play", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.tutorialController.isRandomPlayInShowRoom = true;
            this.LockGUI(true);
            this.LockInput(true);
            this.tutorialController.isEnableMotivationSystem = true;
            this.tutorialController.isEnableSaveData = true;
            this.tutorialController.isEnablePermanentTutorialShowRoom = true;
            this.WaitShowBtnTasks();
        }

        /// <summary>
        /// Input and GUI were locked in Execute and are unlocked here in the same call, right after
        /// the state is set, so nothing is held locked once Execute returns.
        /// </summary>
        private void WaitShowBtnTasks()
        {
            this.tutorialController.SetTutorialState(TutorialState.isWaitShowBtnTasks);
            this.LockInput(false);
            this.LockGUI(false);
        }
    }
}

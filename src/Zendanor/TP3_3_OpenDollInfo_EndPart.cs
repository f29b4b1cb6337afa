/*
 * Ends the doll-info part of the tutorial. Execute cancels any coroutines still pending on the
 * tutorial controller, removes the item-1 arrow and except-lock that TP3_2 set, and unlocks the
 * GUI and input. If doll details are not already the top popup, it opens the details for doll item
 * 2, advances the bubble one page and, after a 3 delay, closes the bubble and runs the next step.
 * Otherwise it closes the bubble and moves on at once.
 */
using UnityEngine;

using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Debugging;

using CytaVan.Core;

namespace Zendanor
{
    public class TP3_3_OpenDollInfo_EndPart : TutorialStep
    {

        //-------------------------------------------
        public TP3_3_OpenDollInfo_EndPart()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_3_OpenDollInfo_EndPart.");

            // The locks applied here are released a few lines below, after the cleanup, and before
            // either branch runs.
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            this.LockGUI(true);
            this.LockInput(true);

            // Cancels any coroutine still pending on the tutorial controller, such as TP3_2's
            // delayed bubble, so it cannot fire after this step has taken over.
            this.tutorialController.StopAllCoroutines();

            this.DropWaitTapDollInfo();

            this.LockGUI(false);
            this.LockInput(false);


            // True when no popup is open or when the top popup is not a DollDetailPopupController,
            // meaning doll details are not already showing on top.
            if (MonoSingleton<PopUpManager>.Instance.TopPopUpController == null ||
               (MonoSingleton<PopUpManager>.Instance.TopPopUpController != null && !(MonoSingleton<PopUpManager>.Instance.TopPopUpController is DollDetailPopupController)))
            {
                this.ShowDollInfo();
                this.ShowNextBubblePage();

                // Gives the player a 3 delay to see the opened details and the next bubble page
                // before the step advances.
                this.tutorialController.StartCoroutine(GameUtils.Waiting(3f, delegate()
                {
                    CloseBubble(delegate()
                    {
                        this.tutorialController.ExecuteNextStep();
                    });
                }));
            }
            else
            {
                this.CloseBubble(delegate 
                {
                    this.tutorialController.ExecuteNextStep();
                });
            }
        }
        //-------------------------------------------
        private void ShowDollInfo()
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                factor.OpenDoll(factor.GetDollItem(2));
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_3_OpenDollInfo_EndPart : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void DropWaitTapDollInfo()
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                // Passes -1 to reverse TP3_2's LockDollDetailsExcept(1), and turns off the same
                // item-1 info arrow that step turned on.
                factor.LockDollDetailsExcept(-1);
                factor.GetDollItem(1).ActivateArrowInfo(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_3_OpenDollInfo_EndPart : not found GUIFactory.");
            }
        }
        //-------------------------------------------
    }
}

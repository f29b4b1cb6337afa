/*
 * Points the player at the mini-game linked to doll id 2 once the main game has been entered.
 * After a 1 delay the camera moves to that mini-game's map object, and after another 1 delay a
 * one-page bubble appears while the object blinks. Tapping the bubble stops the blink, closes the
 * bubble and runs the next step. It then releases the GUI and input locks and calls DropGUIExept.
 * Input stays locked from Execute until that final callback, and the GUI lock is lifted only so
 * the bubble can be tapped.
 */
using UnityEngine;

using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Debugging;

using CytaVan.Core;

namespace Zendanor
{
    public class TP4_2_EnterToMainGame_WaitInviteFrends : TutorialStep
    {
        
        //-------------------------------------------
        public TP4_2_EnterToMainGame_WaitInviteFrends()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP4_2_EnterToMainGame_WaitInviteFrends.");

            // The state is NONE throughout, and this step sets no waiting state. Advancing happens
            // only through the bubble tap.
            this.tutorialController.SetTutorialState(TutorialState.NONE);

            this.LockGUI(true);
            this.LockInput(true);

            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, delegate()
            {
                this.MoveCameraToMG1();
            }));
        }
        //-------------------------------------------
        private void ShowBubble1()
        {
            BubbleTextContent bContent = new BubbleTextContent(new string[] { 
                MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_play_with_berry")
            }, 1);

            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(bContent, BubbleDollPos.LEFT, delegate()
            {
                BubbleController bubbleController = GameObject.FindObjectOfType<BubbleController>();
                if (bubbleController.GetComponent<tk2dUIItem>() != null)
                {
                    this.SetGUIForTap(bubbleController.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP4_1_EntetToMainGame_WaitInviteFrends : not found GUIBubbleController.");
                }

                // Lifted so that the bubble registered as the tap target just above can be tapped.
                // Input stays locked.
                this.LockGUI(false);

                this.BlinkMG1();


                this.SetBubbleWaitTap(delegate()
                {
                    // The blink is stopped before the bubble closes, so it ends as soon as the
                    // player taps.
                    this.HideBlinkMG1();
                    this.CloseBubble(delegate()
                    {
                        // ExecuteNextStep is called first, so the unlocks and DropGUIExept below
                        // run after the next step's Execute has started, not before it.
                        this.tutorialController.ExecuteNextStep();
                        this.LockGUI(false);
                        this.LockInput(false);
                        this.tutorialController.DropGUIExept();
                    });
                });
            });
        }
        //-------------------------------------------
        private void MoveCameraToMG1()
        {
            // The bubble appears only after the camera move completes, followed by a further 1
            // delay.
            this.MoveCameraTo(MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].transform.position, 4f, delegate() 
            {
                this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, delegate()
                {
                    this.ShowBubble1();
                }));
            });
        }
        //-------------------------------------------
        private void BlinkMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].SetBlink();
        }
        //-------------------------------------------
        private void HideBlinkMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].HideBlink();
        }
        //-------------------------------------------

    }
}

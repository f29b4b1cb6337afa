/*
 * Clears the tutorial state to NONE, releases both the GUI and input locks, and immediately runs
 * the next step, so control passes straight on from this point.
 */
using UnityEngine;

using CytaVan.Core;

using Zendanor.Constants;
using Zendanor.Showroom;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP1_11_TapPlay_WaitGoToMG : TutorialStep
    {

        //-------------------------------------------
        public TP1_11_TapPlay_WaitGoToMG()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_11_TapPlay_WaitGoTOMG.");

            // Unlocking before ExecuteNextStep means the next step starts with the GUI and input
            // free unless it locks them itself.
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            this.LockGUI(false);
            this.LockInput(false);

            this.tutorialController.ExecuteNextStep();
        }
        //-------------------------------------------
        private void ShowBubble7()
        {
            BubbleTextContent bContent = new BubbleTextContent(new string[] { 
                MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_show_room_need_play")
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
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_11_TapPlay_WaitGoTOMG : not found GUIBubbleController.");
                }

                this.LockGUI(false);

                this.SetBubbleWaitTap(delegate()
                {
                    this.CloseBubble(delegate()
                    {
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        this.LockGUI(true);
                        this.WaitTapPlay();
                    });
                });
            });
        }
        //-------------------------------------------
        private void HideArrowPlay()
        {
            GUIGarmentShopScript gs = GameObject.FindObjectOfType<GUIGarmentShopScript>();
            if (gs != null)
            {
                CommonGUIUtils.ActivateArrow(gs.ButtonPlayBuyArrow.transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_11_TapPlay_WaitGoTOMG : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void ShowArrowPlay()
        {
            GUIGarmentShopScript gs = GameObject.FindObjectOfType<GUIGarmentShopScript>();
            if (gs != null)
            {
                CommonGUIUtils.ActivateArrow(gs.ButtonPlayBuyArrow.transform, true, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_11_TapPlay_WaitGoTOMG : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void WaitTapPlay()
        {
            // Finds the garment shop GUI, sets the state to isWaitEnterToMG, makes the play button
            // the tap target and unlocks the GUI. It does not pulse the button or show the arrow.
            // When the shop is absent, only an error is logged.
            GUIGarmentShopScript gs = GameObject.FindObjectOfType<GUIGarmentShopScript>();
            if (gs != null)
            {
                this.tutorialController.SetTutorialState(TutorialState.isWaitEnterToMG);
                this.SetGUIForTap(gs.ButtonPlay.GetComponent<tk2dUIItem>());

                this.LockGUI(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_11_TapPlay_WaitGoTOMG : not found GUIFactory.");
            }
        }
        //-------------------------------------------
    }
}

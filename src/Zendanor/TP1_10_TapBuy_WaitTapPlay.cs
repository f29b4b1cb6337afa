/*
 * Follows the purchase in the garment shop and steers the player to the play button. Execute logs
 * a timing event, hides the buy arrow and enables the main-game GUI. After a 1 delay it turns on
 * the input shadow and shows a one-page bubble. Tapping the bubble logs a second timing event,
 * closes the bubble, removes the shadow and calls WaitTapPlay. WaitTapPlay sets the state to
 * isWaitTapPlay, pulses and targets the play button, shows the arrow again, clears the custom
 * lock, enables the hardware quit button and unlocks the GUI. Input stays locked from Execute
 * throughout.
 */
using UnityEngine;

using CytaVan.Core;

using Zendanor.Constants;
using Zendanor.Showroom;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP1_10_TapBuy_WaitTapPlay : TutorialStep
    {

        //-------------------------------------------
        public TP1_10_TapBuy_WaitTapPlay()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_10_TapBuy_WaitTapPlay.");

            this.tutorialController.SetTutorialState(TutorialState.NONE);

            // The event value is the whole number of seconds since the last tutorial event,
            // truncated by the int cast; for example, 7.9 s elapsed gives "7". The timestamp is
            // reset on the next line, so each event measures only its own interval.
            MonoSingleton<StatisticsManager>.Instance.OnEvent("16_tap_to_buy_all_dress", "TUTORIAL", ((int)(System.DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = System.DateTime.UtcNow;

            this.LockGUI(true);
            this.LockInput(true);

            // HideArrowBuy and ShowArrowPlay drive the same ButtonPlayBuyArrow with identical
            // direction and numbers, and differ only in the bool. One arrow object is hidden here
            // and shown again in WaitTapPlay.
            this.HideArrowBuy();


            this.tutorialController.isEnableShowMainGameGUI = true;
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, delegate()
            {
                // The shadow goes on just before the bubble, and DropShadow in the close callback
                // removes it, so the shadow lasts exactly as long as the bubble.
                MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
                this.ShowBubble7();
            }));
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
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_10_TapBuy_WaitTapPlay : not found GUIBubbleController.");
                }

                // Lifted so the bubble tap target can receive the tap. Input is not unlocked here.
                this.LockGUI(false);

                this.SetBubbleWaitTap(delegate()
                {
                    // The second timing event measures the seconds from Execute's timestamp reset
                    // to the bubble tap.
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("17_tap_to_popup7", "TUTORIAL", ((int)(System.DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
                    this.tutorialController.DateLastTutorialActivity = System.DateTime.UtcNow;

                    this.CloseBubble(delegate()
                    {
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        // The GUI is relocked between closing the bubble and calling WaitTapPlay,
                        // which unlocks it again as its last action once the play button is
                        // targeted.
                        this.LockGUI(true);
                        this.WaitTapPlay();
                    });
                });
            });
        }
        //-------------------------------------------
        private void HideArrowBuy()
        {
            // Looks up the garment shop GUI on each call. When it is absent, only an error is
            // logged and no arrow changes.
            GUIGarmentShopScript gs = GameObject.FindObjectOfType<GUIGarmentShopScript>();
            if (gs != null)
            {
                CommonGUIUtils.ActivateArrow(gs.ButtonPlayBuyArrow.transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_10_TapBuy_WaitTapPlay : not found GUIFactory.");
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
                MonoLog.LogError(MonoLog.Channel.All, "TP1_10_TapBuy_WaitTapPlay : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void WaitTapPlay()
        {
            GUIGarmentShopScript gs = GameObject.FindObjectOfType<GUIGarmentShopScript>();
            if (gs != null)
            {
                // The state, the button pulse, the tap target and the arrow are all set before the
                // GUI is unlocked, so the player cannot tap before the prompt is complete.
                this.tutorialController.SetTutorialState(TutorialState.isWaitTapPlay);
                gs.PulsePlayButton(true);
                this.SetGUIForTap(gs.ButtonPlay.GetComponent<tk2dUIItem>());
                this.ShowArrowPlay();

                // Both flags change only once the play button is targeted, which is after the
                // bubble has been dismissed.
                this.tutorialController.isCustomLock = false;
                this.tutorialController.isEnableHardwareQiutBtn = true;

                this.LockGUI(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_10_TapBuy_WaitTapPlay : not found GUIFactory.");
            }
        }
        //-------------------------------------------
    }
}

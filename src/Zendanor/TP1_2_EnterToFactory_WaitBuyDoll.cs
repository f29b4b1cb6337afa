/*
 * Runs after the player enters the doll shop and guides them to buy doll item 1. Execute logs the
 * time since TP1_1's start event and sets isSpawnAllMapDoll. It locks the GUI, input and every
 * doll-details control, and after a 1 delay turns on the input shadow and shows a one-page bubble.
 * Tapping the bubble logs a second timing event, closes the bubble, removes the shadow and calls
 * WaitTapBuyDoll. WaitTapBuyDoll sets the state to isWaitBuyDoll, targets item 1's button, pulses
 * the doll at list position 0, shows item 1's buy arrow and unlocks the GUI. Input and the
 * doll-details lock stay as Execute left them.
 */
using UnityEngine;

using CytaVan.Core;

using Zendanor.Constants;
using Zendanor.Showroom;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP1_2_EnterToFactory_WaitBuyDoll : TutorialStep
    {
        //-------------------------------------------
        public TP1_2_EnterToFactory_WaitBuyDoll()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_2_EnterToFactory_WaitBuyDoll.");

            this.tutorialController.SetTutorialState(TutorialState.NONE);

            // Reports the whole seconds elapsed since TP1_1 reset the clock; for example, 14.6 s
            // gives "14". The clock is reset on the next line, so the following event times only
            // the bubble.
            MonoSingleton<StatisticsManager>.Instance.OnEvent("2_tap_to_factory", "TUTORIAL", ((int)(System.DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = System.DateTime.UtcNow;

            this.tutorialController.isSpawnAllMapDoll = true;

            this.LockGUI(true);
            this.LockInput(true);
            // Blocks the doll-details controls for the whole step, leaving the buy button as the
            // action the step leads to. This class never releases that lock.
            this.LockTapAllDollInfo(true);
            // Hides the factory GUI again on entering the shop, just as TP1_1 did on the map.
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);

            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, delegate()
            {
                // The shadow goes on before the bubble, and DropShadow in the close callback turns
                // it off before the buy prompt appears.
                MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
                this.ShowBubble1();
            }));
        }
        //-------------------------------------------
        private void ShowBubble1()
        {
            BubbleTextContent bContent = new BubbleTextContent(new string[] { 
                MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_doll_shop_need_buy")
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
                    MonoLog.LogError(MonoLog.Channel.All, "TP3_1_EntetToMainGame_WairBuyMG2 : not found GUIBubbleController.");
                }
                
                // Only the GUI lock is lifted, so the bubble's tap target can be tapped.
                this.LockGUI(false);

                this.SetBubbleWaitTap(delegate()
                {
                    // The second timing event measures the seconds from Execute's reset to the
                    // bubble tap.
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("3_tap_to_popup1", "TUTORIAL", ((int)(System.DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
                    this.tutorialController.DateLastTutorialActivity = System.DateTime.UtcNow;

                    this.CloseBubble(delegate()
                    {
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        // The GUI is relocked while the buy prompt is set up, and it is unlocked
                        // again at the end of WaitTapBuyDoll.
                        this.LockGUI(true);
                        this.WaitTapBuyDoll();
                    });
                });
            });
        }
        //-------------------------------------------
        private void ScrollListToDoll()
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                factor.ScrollTo(0, 1f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_2_EnterToDollShop_WaitTapDollInfo : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void LockTapAllDollInfo(bool state)
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                factor.LockDollDetails(state);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_2_EnterToDollShop_WaitTapDollInfo : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void ShowArrowBuyDoll()
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                factor.GetDollItem(1).ActivateArrowBuy(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_2_EnterToDollShop_WaitTapDollInfo : not found GUIFactory.");
            }
        }
        //-------------------------------------------
        private void WaitTapBuyDoll()
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                this.tutorialController.SetTutorialState(TutorialState.isWaitBuyDoll);
                // The tap target is the button component of doll item 1, while the pulse below
                // addresses the doll by list position 0.
                tk2dUIItem btU = factor.GetDollItem(1).BtnObj.GetComponent<tk2dUIItem>();
                // Uses Unity's object-to-bool conversion, so the target is set only when the
                // component exists and has not been destroyed. The rest of the prompt runs either
                // way.
                if (btU)
                {
                    this.SetGUIForTap(btU);
                }

                factor.PulseDollByPosition(0, true);
                // The buy arrow appears after the state and tap target are in place, and unlocking
                // the GUI comes last.
                this.ShowArrowBuyDoll();

                this.LockGUI(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_2_EnterToDollShop_WaitTapDollInfo : not found GUIFactory.");
            }
        }
        //-------------------------------------------
    }
}

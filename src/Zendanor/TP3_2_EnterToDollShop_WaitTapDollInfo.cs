/*
 * Introduces the doll list in the doll shop, then waits for the player to tap one doll's info
 * control. Execute clears the tutorial state and locks the GUI, input and every doll-details
 * control. It then scrolls the list and, after a 1.5 delay, shows a two-page speech bubble.
 * Tapping the bubble closes it, relocks the GUI and hands off to WaitTapDollInfo. That method
 * leaves doll item 1 as the exception to the details lock, shows its info arrow and sets the state
 * to isWaitTapToDollInfo. Each GUIFactory lookup is repeated on every call, and when no factory is
 * in the scene the call only logs an error.
 */
using UnityEngine;

using CytaVan.Core;

using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Showroom;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP3_2_EnterToDollShop_WaitTapDollInfo : TutorialStep
    {

        //-------------------------------------------
        public TP3_2_EnterToDollShop_WaitTapDollInfo()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_2_EnterToDollShop_WaitTapDollInfo.");

            // The state stays NONE for the whole intro. A waiting state is set again only at the
            // end of the chain, in WaitTapDollInfo.
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            this.LockGUI(true);
            this.LockInput(true);
            // The details lock applied here is lifted only in WaitTapDollInfo, after the item-1
            // exception has been set up.
            this.LockTapAllDollInfo(true);

            this.ScrollListToDoll();

            // The bubble is started from a coroutine on the tutorial controller. TP3_3 calls
            // StopAllCoroutines on that controller, which cancels the bubble if it is still
            // pending.
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1.5f, delegate()
            {
                this.ShowBubble1();
            }));
        }
        //-------------------------------------------
        private void ShowBubble1()
        {
            BubbleTextContent bContent = new BubbleTextContent(new string[] { 
                MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_doll_shop_welcome"),
                MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_doll_shop_comon")                                         
            }, 1);

            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(bContent, BubbleDollPos.LEFT, delegate()
            {
                BubbleController bubbleController = GameObject.FindObjectOfType<BubbleController>();
                if (bubbleController.GetComponent<tk2dUIItem>() != null)
                {

                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP3_1_EntetToMainGame_WairBuyMG2 : not found GUIBubbleController.");
                }
                    
                // Only the GUI lock is lifted, so the bubble can be tapped. Input stays locked
                // from Execute.
                this.LockGUI(false);

                this.SetBubbleWaitTap(delegate() 
                {
                    this.CloseBubble(delegate() 
                    {
                        // The GUI is relocked here, and WaitTapDollInfo does not unlock it. Only
                        // the doll-details locks change after this point.
                        this.LockGUI(true);
                        this.WaitTapDollInfo();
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
                factor.ScrollTo(2, 1f);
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
        private void WaitTapDollInfo()
        {
            GUIFactory factor = GameObject.FindObjectOfType<GUIFactory>();
            if (factor != null)
            {
                // The except-lock, the arrow and the waiting state for item 1 are all set before
                // LockTapAllDollInfo(false) releases the lock applied in Execute. TP3_3 undoes
                // both the except-lock and the arrow.
                factor.LockDollDetailsExcept(1);
                factor.GetDollItem(1).ActivateArrowInfo(true);

                this.tutorialController.SetTutorialState(TutorialState.isWaitTapToDollInfo);
                this.LockTapAllDollInfo(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_2_EnterToDollShop_WaitTapDollInfo : not found GUIFactory.");
            }
        }
        //-------------------------------------------
    }
}

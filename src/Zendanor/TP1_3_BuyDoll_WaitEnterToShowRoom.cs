/*
 * Runs the step after the doll purchase: it logs how long the player took, hides the factory view
 * and, after one second, shows a hint bubble over a shadow. Tapping the bubble closes it, removes
 * the shadow and calls WaitTapCustomizeDoll, which shows the arrow on doll item 1 and makes that
 * item's button the tap target. Control moves only through nested callbacks, so each stage starts
 * when the previous wait or bubble reports back. The tutorial state stays NONE from the start of
 * Execute until that last stage sets isWaitEnterToShowRoom.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using System;
    using UnityEngine;

    public class TP1_3_BuyDoll_WaitEnterToShowRoom : TutorialStep
    {
        public TP1_3_BuyDoll_WaitEnterToShowRoom()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_3_BuyDoll_WaitEnterToShowRoom.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            // Elapsed time since the previous tutorial event is cut to whole seconds, e.g. 12.7 s
            // is logged as "12"; the timestamp is reset right after, so the next event measures
            // only the gap from this one.
            MonoSingleton<StatisticsManager>.Instance.OnEvent("4_tap_to_buy_doll", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.LockGUI(true);
            this.LockInput(true);
            // Turns off the buy arrow on doll item 1, the same arrow ShowArrowCustomizeDoll turns
            // back on at the end of this step; with no GUIFactory in the scene this is skipped
            // without logging.
            if (FindObjectOfType<GUIFactory>() != null)
            {
                FindObjectOfType<GUIFactory>().GetDollItem(1).ActivateArrowBuy(false);
            }
            this.tutorialController.DropGUIExept();
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);
            // The wait runs as a coroutine on the tutorial controller; the shadow set here stays
            // until DropShadow in the bubble's close callback.
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => { 
                MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
                this.ShowBubble2();
            }));
        }

        private void ShowBubble2()
        {
            BubbleTextContent content = new BubbleTextContent(new[] { MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_doll_shop_need_customize") }, 1);
            // The GUI lock is lifted only after the bubble has been set as the tap target.
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(content, BubbleDollPos.RIGHT, () => 
            {
                BubbleController component = FindObjectOfType<BubbleController>();
                if (component.GetComponent<tk2dUIItem>() != null)
                {
                    this.SetGUIForTap(component.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_3_BuyDoll_WaitEnterToShowRoom : not found GUIBubbleController.");
                }
                this.LockGUI(false);
                this.SetBubbleWaitTap(delegate
                {
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("5_tap_to_popup2", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
                    this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
                    // The GUI is locked again before WaitTapCustomizeDoll, which unlocks it only
                    // once the doll button and its arrow are in place.
                    this.CloseBubble(delegate
                    {  
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        this.LockGUI(true);
                        this.WaitTapCustomizeDoll();
                    });
                });
            });
        }

        /// <summary>
        /// Finds the GUIFactory on each call and only logs an error when none exists; the next two
        /// helpers follow the same pattern.
        /// </summary>
        private void ScrollListToDoll()
        {
            GUIFactory gUIFactory = FindObjectOfType<GUIFactory>();
            if (gUIFactory != null)
            {
                gUIFactory.ScrollTo(0, 1f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_3_BuyDoll_WaitEnterToShowRoom : not found GUIFactory.");
            }
        }

        private void LockTapAllDollInfo(bool state)
        {
            GUIFactory gUIFactory = FindObjectOfType<GUIFactory>();
            if (gUIFactory != null)
            {
                gUIFactory.LockDollDetails(state);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_3_BuyDoll_WaitEnterToShowRoom : not found GUIFactory.");
            }
        }

        private void ShowArrowCustomizeDoll()
        {
            GUIFactory gUIFactory = FindObjectOfType<GUIFactory>();
            if (gUIFactory != null)
            {
                gUIFactory.GetDollItem(1).ActivateArrowBuy(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_3_BuyDoll_WaitEnterToShowRoom : not found GUIFactory.");
            }
        }

        /// <summary>
        /// If doll item 1's button has no tk2dUIItem, the arrow still shows and the GUI is still
        /// unlocked, but no tap target is set; with no GUIFactory nothing happens and the GUI stays
        /// locked from the close callback.
        /// </summary>
        private void WaitTapCustomizeDoll()
        {
            GUIFactory gUIFactory = FindObjectOfType<GUIFactory>();
            if (gUIFactory != null)
            {
                this.tutorialController.SetTutorialState(TutorialState.isWaitEnterToShowRoom);
                tk2dUIItem component = gUIFactory.GetDollItem(1).BtnObj.GetComponent<tk2dUIItem>();
                if (component)
                {
                    this.SetGUIForTap(component);
                }
                this.ShowArrowCustomizeDoll();
                this.LockGUI(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_3_BuyDoll_WaitEnterToShowRoom : not found GUIFactory.");
            }
        }
    }
}

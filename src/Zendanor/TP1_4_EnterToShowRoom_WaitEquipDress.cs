/*
 * Starts the showroom part of the tutorial: after logging the time since the previous event, it
 * locks input, turns off the permanent showroom tutorial flag, and locks every garment tap while
 * highlighting garment (1, 0). After one second a shadow and a hint bubble appear; tapping the
 * bubble closes it, and WaitTapDress then leaves garment (1, 0) as the only one to tap, shows its
 * arrow and sets the state to isWaitEquipDress. Every garment shop call finds GUIGarmentShopScript
 * again and only logs an error when it is missing.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using Zendanor.Showroom;
    using System;
    using UnityEngine;

    public class TP1_4_EnterToShowRoom_WaitEquipDress : TutorialStep
    {
        public TP1_4_EnterToShowRoom_WaitEquipDress()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_4_EnterToShowRoom_WaitEquipDress.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("6_tap_to_updress", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.LockGUI(true);
            this.LockInput(true);
            this.tutorialController.DropGUIExept();
            this.tutorialController.isEnablePermanentTutorialShowRoom = false;
            this.LockInputShowRoom();
            // LockInputShowRoom has already run by now, so the garment list stays locked and
            // highlighted for the whole second before the bubble appears.
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => { 
                MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
                this.ShowBubble3();
            }));
        }

        private void ShowBubble3()
        {
            BubbleTextContent content = new BubbleTextContent(new[] { MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_show_room_need_dress") }, 1);
            // Same bubble flow as the other steps: the bubble becomes the tap target before the
            // GUI is unlocked, and its close callback removes the shadow and locks the GUI again
            // before WaitTapDress.
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(content, BubbleDollPos.LEFT, delegate {
                BubbleController component = FindObjectOfType<BubbleController>();
                if (component.GetComponent<tk2dUIItem>() != null)
                {
                    this.SetGUIForTap(component.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_4_EnterToShowRoom_WaitEquipDress : not found GUIBubbleController.");
                }
                this.LockGUI(false);
                this.SetBubbleWaitTap(delegate {
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("7_tap_to_popup3", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
                    this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
                    this.CloseBubble(delegate {
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        this.LockGUI(true);
                        this.WaitTapDress();
                        return;
                    });
                });
            });
        }

        private void LockInputShowRoom()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
                gUIGarmentShopScript.LockRotate(true);
                // The last two arguments differ from the call in WaitTapDress, which passes true
                // for both.
                gUIGarmentShopScript.HighlightGarmentItem(1, 0, true, false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_4_EnterToShowRoom_WaitEquipDress : not found GUIFactory.");
            }
        }

        private void ShowArrowDress()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetGarmentByPosition(1, 0).Arrow.transform, true, CommonGUIUtils.TutorialArrowDirection.RIGHT, 20f, 0.4f);
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
                // This also locks all garment taps, so a caller that wants the garment tappable
                // must unlock them after calling it.
                gUIGarmentShopScript.ScrollToGarment(1);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_4_EnterToShowRoom_WaitEquipDress : not found GUIFactory.");
            }
        }

        /// <summary>
        /// Order matters here: ShowArrowDress locks all garment taps, so the final
        /// SetLockAllTapsTutorial(false) must come after it or garment (1, 0) could not be tapped.
        /// </summary>
        private void WaitTapDress()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                gUIGarmentShopScript.TapExeptGarmentByPosition(1, 0);
                gUIGarmentShopScript.HighlightGarmentItem(1, 0, true, true);
                this.tutorialController.SetTutorialState(TutorialState.isWaitEquipDress);
                this.ShowArrowDress();
                gUIGarmentShopScript.SetLockAllTapsTutorial(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_4_EnterToShowRoom_WaitEquipDress : not found GUIFactory.");
            }
        }
    }
}

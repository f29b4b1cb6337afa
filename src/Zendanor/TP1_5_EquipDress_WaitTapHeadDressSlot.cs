/*
 * Runs after the dress is equipped: it logs the time taken, locks input, hides the dress arrow at
 * garment (1, 0) and locks garment taps again. After one second a shadow and a hint bubble appear;
 * once the player taps the bubble and it closes, WaitTapHeadDressSlot makes tab 1 the tap target,
 * shows the hand pointer over it, sets isWaitTapHeadDress and unlocks the GUI. Unlike the garment
 * steps, this step never calls SetLockAllTapsTutorial(false).
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using Zendanor.Showroom;
    using System;
    using UnityEngine;

    public class TP1_5_EquipDress_WaitTapHeadDressSlot : TutorialStep
    {
        public TP1_5_EquipDress_WaitTapHeadDressSlot()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_5_EquipDress_WaitTapHeadDressSlot.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("8_tap_to_dress", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.LockGUI(true);
            this.LockInput(true);
            // Hides the arrow that TP1_4 showed on garment (1, 0) and locks the garment taps that
            // its WaitTapDress had opened.
            this.HideArrowDress();
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => {
                MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
                this.ShowBubble4();
            }));
        }

        private void ShowBubble4()
        {
            BubbleTextContent content = new BubbleTextContent(new[] { MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_show_room_need_tap_head_dress") }, 1);
            // The bubble tap is logged as "9_tap_to_popup4" with the seconds since Execute reset
            // the timestamp, so it counts the one-second wait plus reading time.
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(content, BubbleDollPos.LEFT, () =>
            {
                BubbleController component = FindObjectOfType<BubbleController>();
                if (component.GetComponent<tk2dUIItem>() != null)
                {
                    this.SetGUIForTap(component.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_5_EquipDress_WaitTapHeadDressSlot : not found GUIBubbleController.");
                }
                this.LockGUI(false);
                this.SetBubbleWaitTap(delegate {
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("9_tap_to_popup4", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
                    this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
                    this.CloseBubble(delegate
                    {  
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        // The GUI stays locked from here until WaitTapHeadDressSlot finishes, and
                        // it stays locked if the garment shop cannot be found.
                        this.LockGUI(true);
                        this.WaitTapHeadDressSlot();
                    });
                });
            });
        }

        private void HideArrowDress()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetGarmentByPosition(1, 0).Arrow.transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_4_EnterToShowRoom_WaitEquipDress : not found GUIFactory.");
            }
        }

        private void ShowArrowHeadDressSlot()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                // Points at the hand object for tab 1 rather than at a garment's Arrow; TP1_6
                // hides it with the same call and false.
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetTutorialHandForTab(1).transform, true, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_5_EquipDress_WaitTapHeadDressSlot : not found GUIFactory.");
            }
        }

        /// <summary>
        /// Tab 1's tk2dUIItem becomes the tap target before the hand pointer appears, and lifting
        /// the GUI lock comes last.
        /// </summary>
        private void WaitTapHeadDressSlot()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                this.tutorialController.SetTutorialState(TutorialState.isWaitTapHeadDress);
                this.SetGUIForTap(gUIGarmentShopScript.GetTabUIItem(1));
                this.ShowArrowHeadDressSlot();
                this.LockGUI(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_5_EquipDress_WaitTapHeadDressSlot : not found GUIFactory.");
            }
        }
    }
}

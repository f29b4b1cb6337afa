/*
 * Runs once the head dress is equipped: it logs the time taken, locks input, hides the arrow on
 * garment (1, 1) and locks garment taps again. After one second a shadow and a hint bubble appear;
 * tapping the bubble closes it, removes the shadow and leads to WaitTapShoesSlot, which makes tab
 * 2 the tap target, shows its hand pointer, sets isWaitTapShoes and unlocks the GUI. The flow
 * mirrors TP1_5, with tab 2 in place of tab 1.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using Zendanor.Showroom;
    using System;
    using UnityEngine;

    public class TP1_7_EquipHeadDress_WaitTapShoesSlot : TutorialStep
    {
        public TP1_7_EquipHeadDress_WaitTapShoesSlot()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_7_EquipHeadDress_WaitTapShoesSlot.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("11_tap_to_tiara", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.LockGUI(true);
            this.LockInput(true);
            // Undoes TP1_6's arrow on (1, 1) and locks the garment taps that WaitTapHeadDress had
            // left open.
            this.HideArrowHeadDress();
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => { 
                MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
                this.ShowBubble5();
            }));
        }

        private void ShowBubble5()
        {
            BubbleTextContent content = new BubbleTextContent(new[] { MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_show_room_need_tap_shoes") }, 1);
            // The bubble tap is logged as "12_tap_to_popup5" with the seconds since Execute reset
            // the timestamp; e.g. the 1 s delay plus 3.9 s of reading is logged as "4".
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(content, BubbleDollPos.LEFT, delegate 
            {
                BubbleController component = FindObjectOfType<BubbleController>();
                if (component.GetComponent<tk2dUIItem>() != null)
                {
                    this.SetGUIForTap(component.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_7_EquipHeadDress_WaitTapShoesSlot : not found GUIBubbleController.");
                }
                this.LockGUI(false);
                this.SetBubbleWaitTap(delegate
                {
                    MonoSingleton<StatisticsManager>.Instance.OnEvent("12_tap_to_popup5", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
                    this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
                    this.CloseBubble(delegate
                    {  
                        MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
                        this.LockGUI(true);
                        // WaitTapShoesSlot leaves the GUI locked if the garment shop cannot be
                        // found.
                        this.WaitTapShoesSlot();
                    });
                });
            });
        }

        private void HideArrowHeadDress()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetGarmentByPosition(1, 1).Arrow.transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_7_EquipHeadDress_WaitTapShoesSlot : not found GUIFactory.");
            }
        }

        private void ShowArrowShoesSlot()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                // GetTutorialHandForTab returns a Transform, so passing it directly targets the
                // same object as the .transform used in other steps; TP1_8 hides this hand with
                // the same arguments and false.
                Transform tutorialHand = gUIGarmentShopScript.GetTutorialHandForTab(2);
                CommonGUIUtils.ActivateArrow(tutorialHand, true, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_7_EquipHeadDress_WaitTapShoesSlot : not found GUIFactory.");
            }
        }

        /// <summary>
        /// The state is set first, then tab 2 becomes the tap target and gets its pointer; lifting
        /// the GUI lock comes last.
        /// </summary>
        private void WaitTapShoesSlot()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                this.tutorialController.SetTutorialState(TutorialState.isWaitTapShoes);
                this.SetGUIForTap(gUIGarmentShopScript.GetTabUIItem(2));
                this.ShowArrowShoesSlot();
                this.LockGUI(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_7_EquipHeadDress_WaitTapShoesSlot : not found GUIFactory.");
            }
        }
    }
}

/*
 * Opens the tutorial. It hides the common GUI, the map badges and the factory icon, then runs a
 * chain of callbacks: a two-page bubble, a camera pan to the mini-game for doll id 2, a second
 * two-page bubble, and a wait for the player to tap that mini-game on the map. Each stage starts
 * from the callback of the one before it (bubble shown, bubble tapped, camera arrived, bubble
 * closed), so the nesting fixes the order. The GUI is unlocked for each bubble tap, while input is
 * unlocked only at the last stage.
 */
using System;

using CytaVan.Core;
using Holoville.HOTween;
using HOTween = Holoville.HOTween.HOTween;
using Zendanor;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP1_1_ShowBubble_WaitTapBubble : TutorialStep
    {
        public TP1_1_ShowBubble_WaitTapBubble() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP1_1_ShowBubble_WaitTapBubble.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            // Both locks are taken before the 1.0 wait, so nothing can be tapped while the GUI is
            // hidden and the first bubble is pending.
            LockGUI(true);
            LockInput(true);

            MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);
            MainGameFacade.Instance.MapController.ShowBadges(false);
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);

            tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate {
                ShowBubble1();
            }));
        }

        private void ShowBubble1()
        {
            BubbleTextContent bubbleContent = new BubbleTextContent(
                    new string[]
                    {
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_welcome"),
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_hous_game")
                    },
                    1);

            // The callback runs once the bubble is shown. It finds the BubbleController in the
            // scene and, if that carries a tk2dUIItem, gives the item to SetGUIForTap before
            // unlocking the GUI.
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(bubbleContent, BubbleDollPos.LEFT, delegate
            {
                BubbleController newBubble = UnityEngine.Object.FindObjectOfType<BubbleController>();
                if (newBubble.GetComponent<tk2dUIItem>() != null)
                {
                    SetGUIForTap(newBubble.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_1_FocusMG1_Bybble_WaitEnterToMG1 : not found GUIBubbleController.");
                }
                LockGUI(false);

                // The first tap does not close the bubble. The camera moves with the bubble still
                // up, and the bubble's second page is shown on arrival.
                SetBubbleWaitTap(() => {
                    MoveCameraToMG1();
                });
            });
        }

        private void ShowBubble2()
        {
            BubbleTextContent bubbleContent = new BubbleTextContent(
                    new string[]
                    {
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_need_slide_pancakes"),
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_tap_to_mg1")
                    },
                    2);

            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(bubbleContent, BubbleDollPos.LEFT, delegate
            {
                BubbleController newBubble = UnityEngine.Object.FindObjectOfType<BubbleController>();
                if (newBubble.GetComponent<tk2dUIItem>() != null)
                {
                    SetGUIForTap(newBubble.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP1_1_FocusMG1_Bybble_WaitEnterToMG1 : not found GUIBubbleController.");
                }
                LockGUI(false);

                // The mini-game starts blinking while the second bubble is still on screen, before
                // any tap.
                BlinkMG1();

                // After the tap, the bubble is closed first. The arrow and the tap wait on the
                // mini-game are set up only in the close callback.
                SetBubbleWaitTap(() => { CloseBubble(() => {
                        ShowArrowMG1();
                        WaitEnterToMG1();
                    });
                });
            });
        }

        private void MoveCameraToMG1()
        {
            // The target is looked up in two steps: DollSeller maps doll id 2 to a mini-game id,
            // which is then the key into miniGamesDict. The value 5.0 is passed to MoveCameraTo
            // along with that world position.
            MoveCameraTo(MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].transform.position, 5.0f,
                delegate
                {
                    ShowNextBubblePage();
                    SetBubbleWaitTap(() =>
                    {
                        CloseBubble(() =>
                        {
                            // A 1.0 wait separates closing the first bubble from showing the
                            // second.
                            tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate {
                                ShowBubble2();
                            }));
                        });
                    });
                });
        }

        private void MoveCamToDown()
        {
            tutorialController.StartCoroutine("MoveCamToDown");
        }

        private void ShowArrowMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].ShowArrow();
        }
        private void BlinkMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].SetBlink();
        }

        private void WaitEnterToMG1()
        {
            // SetPosCamNext is given the camera position that the map camera controller computes
            // from the mini-game's world position.
            MonoSingleton<InsideDataController>.Instance.SetPosCamNext(
                MainGameFacade.Instance.MapCameraController.CamPositionFromObjectPosition(
                    MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].gameObject.transform.position));

            // isDisablePopupOpenMG is set before the waiting state and the tap target. Input is
            // unlocked last, so the map takes taps only once all three are in place.
            tutorialController.isDisablePopupOpenMG = true;
            MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(TutorialState.isWaitEnterToMG1);
            SetObjectForTap(MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(2)].gameObject);
            LockInput(false);
        }
    }
}

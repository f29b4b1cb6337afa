/*
 * Pans the map camera to the mini-game for doll id 7 and waits for the player to enter it. Execute
 * locks the GUI and input, hides the GUI and badges, clears isCastomFinishMGPopup_PlayerCookies
 * and, after 0.5, calls MoveCameraTo. On arrival and a further 1.0 wait, a one-page bubble appears
 * and the mini-game starts to blink. A tap closes the bubble, and the close callback shows the
 * arrow and sets up the map tap in WaitEnterToMG2.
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
    public class TP2_2_MoveToMG2_WaitEnterToMG2 : TutorialStep
    {
        public TP2_2_MoveToMG2_WaitEnterToMG2() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP2_2_MoveToMG2_WaitEnterToMG2.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            LockGUI(true);
            LockInput(true);

            MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);
            MainGameFacade.Instance.MapController.ShowBadges(false);

            // This turns off the flag that TP1_2_EnterToMG1_WaitEnterToMainGame and TP2_Prepare__
            // set to true.
            tutorialController.isCastomFinishMGPopup_PlayerCookies = false;

            tutorialController.StartCoroutine(GameUtils.Waiting(0.5f, delegate {
                MoveCameraToMG2();
            }));
        }

        private void MoveCameraToMG2()
        {

            // The dictionary key comes from DollSeller for doll id 7. The value 4.0 is passed with
            // its position, where the first-part camera move passes 5.0.
            MoveCameraTo(
                MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(7)].transform.position, 4.0f,
                delegate {
                        tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate {
                            ShowBubble1();
                        }));
                });

        }

        private void ShowBubble1()
        {
            BubbleTextContent bubbleContent = new BubbleTextContent(
                    new string[]
                    {
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_tap_to_mg2")
                    },
                    7);

            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(bubbleContent, BubbleDollPos.LEFT, delegate
            {
                BubbleController newBubble = UnityEngine.Object.FindObjectOfType<BubbleController>();
                if (newBubble.GetComponent<tk2dUIItem>() != null)
                {
                    SetGUIForTap(newBubble.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP2_2_MoveToMG2_WaitEnterToMG2 : not found GUIBubbleController.");
                }
                // Only the GUI is unlocked for the bubble; input stays locked until
                // WaitEnterToMG2.
                LockGUI(false);

                BlinkMG2();

                // The tap handler is registered through a 0.0 Waiting coroutine, after the blink
                // has started.
                tutorialController.StartCoroutine(GameUtils.Waiting(0.0f, delegate {
                    SetBubbleWaitTap(() => { CloseBubble(() => {
                        ShowArrowMG2();
                        WaitEnterToMG2();
                    });
                });
                }));
            });
        }

        private void ShowArrowMG2()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(7)].ShowArrow();
        }
        private void BlinkMG2()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(7)].SetBlink();
        }

        private void WaitEnterToMG2()
        {
            // SetPosCamNext is given the camera position that MapCameraController computes for
            // this mini-game's world position.
            MonoSingleton<InsideDataController>.Instance.SetPosCamNext(
                MainGameFacade.Instance.MapCameraController.CamPositionFromObjectPosition(
                    MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(7)].gameObject.transform.position));

            // The order matches the first mini-game: isDisablePopupOpenMG, then the
            // isWaitEnterToMG2 state, then the tap target. Input is unlocked only after all three.
            tutorialController.isDisablePopupOpenMG = true;
            MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(TutorialState.isWaitEnterToMG2);
            SetObjectForTap(MainGameFacade.Instance.MapController.miniGamesDict[MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(7)].gameObject);
            LockInput(false);

        }
    }
}

/*
 * Shows the finish-mini-game popup and leads the player to the button for buying with cookies.
 * Execute locks the GUI and input, hides the GUI and badges, opens the popup unless one is already
 * on top, and after 3.5 shows a two-page bubble. The first tap turns the page and the second
 * closes the bubble. The close callback runs WaitBuyMG2, which offers the popup's btnBuyCookie
 * with an arrow, sets isWaitBuyDoll and unlocks the GUI.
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
    public class TP2_1_EnterToMainGame_WaitBuyMG2 : TutorialStep
    {
        public TP2_1_EnterToMainGame_WaitBuyMG2() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP2_1_EntetToMainGame_WairBuyMG2.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            LockGUI(true);
            LockInput(true);

            MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);
            MainGameFacade.Instance.MapController.ShowBadges(false);

            // The popup is opened only when no popup is on top or the top one is of another type.
            // If a FinishMinigamePopupController is already on top, it is left as it is and not
            // opened a second time.
            if (MonoSingleton<PopUpManager>.Instance.TopPopUpController == null || (MonoSingleton<PopUpManager>.Instance.TopPopUpController != null && !(MonoSingleton<PopUpManager>.Instance.TopPopUpController is FinishMinigamePopupController)))
            {
                // The int array carries 1, the mini-game id that DollSeller returns for doll id 7,
                // and the player's cookie count as read at this moment.
                MonoSingleton<Zendanor.Core.PopUpManager>.Instance.ShowPopUp<FinishMinigamePopupController>(new int[] { 1, MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(7), MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies() });
            }

            // The bubble comes 3.5 after the popup is requested, while the GUI and input are still
            // locked.
            tutorialController.StartCoroutine(GameUtils.Waiting(3.5f, delegate {
                ShowBubble1();
            }));
        }

        private void ShowBubble1()
        {
            BubbleTextContent bubbleContent = new BubbleTextContent(
                    new string[]
                    {
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_spot"),
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_spot_go_play")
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
                    MonoLog.LogError(MonoLog.Channel.All, "TP2_1_EntetToMainGame_WairBuyMG2 : not found GUIBubbleController.");
                }
                LockGUI(false);

                SetBubbleWaitTap(() => {
                    ShowNextBubblePage();
                    // The second tap handler is registered through a 0.0 Waiting coroutine after
                    // the page turn. A tap on that second page closes the bubble.
                    tutorialController.StartCoroutine(GameUtils.Waiting(0.0f, delegate {
                        SetBubbleWaitTap(() => { CloseBubble(() => {
                            WaitBuyMG2();
                        });
                    });
                    }));
                });
            });
        }

        private void WaitBuyMG2()
        {
            FinishMinigamePopupView popup = UnityEngine.Object.FindObjectOfType<FinishMinigamePopupView>();
            if (popup.btnBuyCookie != null)
            {
                SetGUIForTap(popup.btnBuyCookie);
                popup.ActivateArrow(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_1_FocusMG1_Bybble_WaitEnterToMG1 : not found GUIBubbleController.");
            }

            // Only the GUI is unlocked here; input stays locked from Execute.
            tutorialController.SetTutorialState(TutorialState.isWaitBuyDoll);
            LockGUI(false);
        }

        private void ShowArrowMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[1].ShowArrow();
        }
        private void BlinkMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[1].SetBlink();
        }
    }
}

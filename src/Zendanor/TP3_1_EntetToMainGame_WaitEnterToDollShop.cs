/*
 * Leads the player from the finish-mini-game popup to the doll shop on the map. Execute locks the
 * GUI and input, opens the popup if one is not already on top and, after 3.5, shows a three-page
 * bubble. The first tap closes the top popup and pans the camera to the doll shop. On arrival and
 * a 1.0 wait, the next page shows and the shop blinks; a second tap closes the bubble, shows the
 * arrow and sets up the tap on the shop.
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
    public class TP3_1_EntetToMainGame_WaitEnterToDollShop : TutorialStep
    {
        public TP3_1_EntetToMainGame_WaitEnterToDollShop() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP3_1_EntetToMainGame_WairBuyMG2.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            LockGUI(true);
            LockInput(true);

            // isCastomFinishMGPopup_Button is set only when this step opens the popup itself. When
            // a finish popup is already on top, the flag keeps whatever value it had, such as the
            // true set by TP2_4_EnterToMainGame_EndPart.
            if (MonoSingleton<PopUpManager>.Instance.TopPopUpController == null || (MonoSingleton<PopUpManager>.Instance.TopPopUpController != null && !(MonoSingleton<PopUpManager>.Instance.TopPopUpController is FinishMinigamePopupController)))
            {
                tutorialController.isCastomFinishMGPopup_Button = true;
                // The int array holds 1, the mini-game id for doll id 1 and the current cookie
                // count.
                MonoSingleton<Zendanor.Core.PopUpManager>.Instance.ShowPopUp<FinishMinigamePopupController>(new int[] { 1, MonoSingleton<DollSeller>.Instance.GetMiniGameIdFromDollId(1), MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies() });
            }

            tutorialController.StartCoroutine(GameUtils.Waiting(3.5f, delegate {
                // The flag is cleared after the 3.5 wait whether or not this step set it.
                tutorialController.isCastomFinishMGPopup_Button = false;
                ShowBubble1();
            }));
        }

        private void ShowBubble1()
        {
            BubbleTextContent bubbleContent = new BubbleTextContent(
                    new string[]
                    {
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_play_for_cookies"),
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_shop"),
                         MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_comon_tap")
                    },
                    1);

            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowBubble(bubbleContent, BubbleDollPos.LEFT, delegate
            {
                BubbleController newBubble = UnityEngine.Object.FindObjectOfType<BubbleController>();
                if (newBubble.GetComponent<tk2dUIItem>() != null)
                {
                    SetGUIForTap(newBubble.GetComponent<tk2dUIItem>());
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "TP3_1_EntetToMainGame_WairBuyMG2 : not found GUIBubbleController.");
                }
                LockGUI(false);

                SetBubbleWaitTap(() => { 
                        // OnClose is called on whatever popup is on top when the bubble is tapped,
                        // before the camera starts to move.
                        MonoSingleton<Zendanor.Core.PopUpManager>.Instance.TopPopUpController.OnClose();
                        MoveCameraToDollShop();
                    });
            });
        }

        private void HideButtonBuy()
        {
            FinishMinigamePopupView popup = UnityEngine.Object.FindObjectOfType<FinishMinigamePopupView>();
            if (popup != null)
            {
                popup.btnBuyInapp.gameObject.SetActive(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP3_1_EntetToMainGame_WairBuyMG2 : not found GUIBubbleController.");
            }
        }

        private void MoveCameraToDollShop()
        {
            // The doll shop's own transform gives the target, and 5.0 is passed as in the
            // first-part camera move.
            MoveCameraTo(
    MainGameFacade.Instance.MapController.DollShop.transform.position, 5.0f,
    delegate
    {
        tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate {
            ShowNextBubblePage();
            BlinkDOllShop();
            SetBubbleWaitTap(() => {
                CloseBubble(() => {
                    ShowArrowDollShop();
                    WaitEnterToDollShop();
                });
            });
        }));
    });
        }

        private void WaitEnterToDollShop()
        {
            // Unlike the mini-game steps, isDisablePopupOpenMG is not set here. The camera
            // position, the isWaitEnterToDollShop state and the tap target are all set before
            // input is unlocked.
            MonoSingleton<InsideDataController>.Instance.SetPosCamNext(
                MainGameFacade.Instance.MapCameraController.CamPositionFromObjectPosition(MainGameFacade.Instance.MapController.DollShop.gameObject.transform.position));

            MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(TutorialState.isWaitEnterToDollShop);
            SetObjectForTap(MainGameFacade.Instance.MapController.DollShop.gameObject);
            LockInput(false);
        }

        private void ShowArrowDollShop()
        {
            MainGameFacade.Instance.MapController.DollShop.ShowArrow();
        }
        private void BlinkDOllShop()
        {
            MainGameFacade.Instance.MapController.DollShop.SetBlink();
        }
    }
}

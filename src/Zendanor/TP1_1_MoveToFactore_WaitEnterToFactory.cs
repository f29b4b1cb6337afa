/*
 * Opens part 1 of the tutorial by leading the player from the map into the doll shop. Execute logs
 * the start event, starts the activity clock and locks the GUI and input. It hides the common GUI,
 * map badges and factory GUI, then after a 1 delay moves the camera to the doll shop. When the
 * move finishes it waits 1, shows the shop's arrow, waits 0.75, makes the shop blink and enters
 * WaitEnterToDollShop. That method stores the camera position for the shop, sets the state to
 * isWaitEnterToDollShop, makes the shop the tap target and unlocks input.
 */
using UnityEngine;

using CytaVan.Core;

using Zendanor.Constants;
using Zendanor.Showroom;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor
{
    public class TP1_1_MoveToFactore_WaitEnterToFactory : TutorialStep
    {

        //-------------------------------------------
        public TP1_1_MoveToFactore_WaitEnterToFactory()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_1_MoveToFactore_WaitEnterToFactory.");

            this.tutorialController.SetTutorialState(TutorialState.NONE);

            // The start event carries an empty value because there is nothing earlier to time
            // against. The timestamp set on the next line is the baseline for TP1_2's
            // elapsed-seconds event.
            MonoSingleton<StatisticsManager>.Instance.OnEvent("1_start_tuttorial1", "TUTORIAL", string.Empty, 0);
            this.tutorialController.DateLastTutorialActivity = System.DateTime.UtcNow;


            this.LockGUI(true);
            this.LockInput(true);

            // The common GUI, the badges and the factory GUI are all hidden before the camera
            // moves, so only the map is visible during the intro.
            MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);
            MainGameFacade.Instance.MapController.ShowBadges(false);
            this.tutorialController.isHideMainGameGUI = false;

            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);

            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, delegate()
            {
                this.MoveCameraToDollShop();
            }));
        }
        //-------------------------------------------
        private void MoveCameraToDollShop()
        {
            // The chain runs in order: camera move, a 1 delay, the arrow, a 0.75 delay, then the
            // blink and the wait. Each stage starts from the previous stage's callback.
            this.MoveCameraTo(MainGameFacade.Instance.MapController.DollShop.transform.position, 3f, delegate() 
            {
                this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, delegate()
                {
                    this.ShowArrowDollShop();
                    this.tutorialController.StartCoroutine(GameUtils.Waiting(0.75f, delegate()
                    {
                        this.BlinkDOllShop();
                        this.WaitEnterToDollShop();
                    }));
                }));
            });
        }
        //-------------------------------------------
        private void WaitEnterToDollShop()
        {
            // SetPosCamNext receives the camera position that the map camera controller computes
            // from the shop's world position. It is stored before the state change and the tap
            // target are set.
            MonoSingleton<InsideDataController>.Instance.SetPosCamNext(MainGameFacade.Instance.MapCameraController.CamPositionFromObjectPosition(MainGameFacade.Instance.MapController.DollShop.gameObject.transform.position));
            MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(TutorialState.isWaitEnterToDollShop);
            // The shop's map object becomes the only tap target for this step.
            this.SetObjectForTap(MainGameFacade.Instance.MapController.DollShop.gameObject);
            // Only input is released, so the player can tap the shop object on the map. The GUI
            // lock from Execute remains in place.
            this.LockInput(false);
        }
        //-------------------------------------------
        private void ShowArrowDollShop()
        {
            MainGameFacade.Instance.MapController.DollShop.ShowArrow();
        }
        //-------------------------------------------
        private void BlinkDOllShop()
        {
            MainGameFacade.Instance.MapController.DollShop.SetBlink();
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
                    
                this.LockGUI(false);

                this.SetBubbleWaitTap(delegate() 
                {
                    this.CloseBubble(delegate() 
                    {
                        this.LockGUI(true);
                    });
                });
            });
        }
    }
}

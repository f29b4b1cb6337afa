/*
 * Step that pans the camera to mini-game 1 and waits for the player to tap it. Execute clears the
 * awaited states and locks the GUI and touches, then a chain of delayed callbacks runs. After 1 s
 * the camera moves for 2 s. After another 1 s the mini-game blinks, isWaitOpenPopupMG is
 * registered, and only that map object accepts touches. With these numbers the tap becomes
 * possible about 4 s after Execute.
 */
using UnityEngine;

using Zendanor.Core;

using CytaVan.Core;

namespace Zendanor
{
    public class TP_TMP_1_FocusMG1_Bybble_WaitTapOnMG : TutorialStep
    {

        public TP_TMP_1_FocusMG1_Bybble_WaitTapOnMG()
            : base()
        {
        }//end TP_TMP_1_FocusMG1_Bybble_WaitTapOnMG()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_1_FocusMG1_Bybble_WaitEnterToMG1.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            //block all
            LockGUI(true);
            LockInput(true);

            // The coroutine is started on tutorialController, so it runs as long as that component
            // stays active, whatever happens to this step object.
            tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => { MoveCameraToMG1(); }));
  
        }

        private void MoveDollToMG1()
        {
            MainGameFacade.Instance.DollController.SetDollEnable(false);
            Vector3 pos = new Vector3(MainGameFacade.Instance.MapController.MiniGame1.transform.position.x + (-20),
                                      MainGameFacade.Instance.MapController.MiniGame1.transform.position.y,
                                     MainGameFacade.Instance.MapController.MiniGame1.transform.position.z - 45);
            MainGameFacade.Instance.DollController.SetDollPosition(pos);
            MainGameFacade.Instance.DollController.SetDollEnable(true);

        }//end MoveDollToMG1()

        private void MoveCameraToMG1()
        {
            MoveCameraTo(MainGameFacade.Instance.MapController.miniGamesDict[1].transform.position,
                                           2f,
                                           () =>
                                           {
                                               tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => { WaitEnterToMG1(); }));
                                           });
        }//end MoveCameraToMG1()

        private void WaitEnterToMG1()
        {
            MainGameFacade.Instance.MapController.miniGamesDict[1].SetBlink();

            MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitOpenPopupMG);

            SetObjectForTap(MainGameFacade.Instance.MapController.miniGamesDict[1].gameObject);

            // The GUI stays locked; only map input, narrowed to the mini-game object, is reopened.
            LockInput(false);

        }//end WaitEnterToMG1()

    }
}

/*
 * Ends the second tutorial part on return to the main game. It clears the state, hides the factory
 * icon, all common GUI and the badges, sets isCastomFinishMGPopup_Button and calls ExecuteNextStep
 * at once. The flag is set before the next step runs, so that step starts with it already true.
 * TP3_1_EntetToMainGame_WaitEnterToDollShop clears it after its 3.5 wait.
 */
using CytaVan.Core;
using Holoville.HOTween;
using HOTween = Holoville.HOTween.HOTween;
using Zendanor;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Debugging;


namespace Zendanor
{
    public class TP2_4_EnterToMainGame_EndPart : TutorialStep
    {
        public TP2_4_EnterToMainGame_EndPart() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP2_4_EnterToMainGame_EndPart.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            HideIconFactoryAndCollection();

            MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);
            MainGameFacade.Instance.MapController.ShowBadges(false);

            tutorialController.isCastomFinishMGPopup_Button = true;

            tutorialController.ExecuteNextStep();
        }

        private void HideIconFactoryAndCollection()
        {
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);
        }
    }
}

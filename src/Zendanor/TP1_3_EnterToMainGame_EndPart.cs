/*
 * Closes the first tutorial part on return to the main game. The state is cleared, the factory
 * icon and all common GUI are hidden, and ExecuteNextStep is called straight away. No waiting
 * state is set, so the next step starts within this same call.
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
    public class TP1_3_EnterToMainGame_EndPart : TutorialStep
    {
        public TP1_3_EnterToMainGame_EndPart() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP1_3_EnterToMainGame_EndPart.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            HideIconFactoryAndCollection();

            MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);

            tutorialController.ExecuteNextStep();
        }

        private void HideIconFactoryAndCollection()
        {
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);
        }
    }
}

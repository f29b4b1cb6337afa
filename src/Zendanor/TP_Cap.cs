/*
 * Closing step that enables saving, the motivation system, the permanent show room and challenges,
 * then replaces all awaited states with CAP alone.
 */
using UnityEngine;

using Zendanor.Core;

namespace Zendanor
{
    public class TP_Cap : TutorialStep
    {
        public TP_Cap()
            : base()
        {
        }

        public override void Execute()
        {
            tutorialController.isEnableSaveData = true;
            tutorialController.isEnableMotivationSystem = true;
            tutorialController.isEnablePermanentTutorialShowRoom = true;
            tutorialController.isEnableGetChallenge = true;
            // NONE empties the list first, so CAP is the only state left awaited.
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            tutorialController.SetTutorialState(Constants.TutorialState.CAP);
        }//end Execute()




    }//end  Class TP_Cap
}

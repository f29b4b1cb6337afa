// The tutorial: its four parts (TP1..TP4) under the TutorialController of the Preloader's persistent root, each a
// TutorialPart with its prepare step and its steps, one component a step. Of the sets of steps that the source holds
// for a part, each part takes the one whose every step waits for the state that the one before it leads to, among
// the states the game raises: TP1 the mini-game of doll 2 (Pancakes), TP2 the tasks' button and list, TP3 the doll
// shop and a doll's info, TP4 the map's mini-game of doll 2 again. The README's "Playing" plays them.
using System;
using UnityEngine;
using Zendanor;

public static partial class SceneTable
{
    static void TutorialParts(GameObject controller)
    {
        var parts = new[]
        {
            TutorialSteps(controller, "TP1", typeof(TP1_Prepare_), typeof(TP1_1_ShowBubble_WaitTapBubble),
                typeof(TP1_2_EnterToMG1_WaitEnterToMainGame), typeof(TP1_3_EnterToMainGame_EndPart)),
            TutorialSteps(controller, "TP2", typeof(TP2_Prepare), typeof(TP2_1_WaitShowBtnTasks),
                typeof(TP2_2_ShowBtnTasks_WaitTapBtnTasks), typeof(TP2_3_ShowTasksList_WaitTapTask1)),
            TutorialSteps(controller, "TP3", typeof(TP3_Prepare), typeof(TP3_1_EntetToMainGame_WaitEnterToDollShop),
                typeof(TP3_2_EnterToDollShop_WaitTapDollInfo), typeof(TP3_3_OpenDollInfo_EndPart)),
            TutorialSteps(controller, "TP4", typeof(TP4_Prepare), typeof(TP4_1_ShowDollInfo_WaitEntetToMainGame),
                typeof(TP4_2_EnterToMainGame_WaitInviteFrends)),
        };
        // The first popups that close after part 2 begins lead to the tasks' button (MainGameController.ActivityAfterPopUps).
        Set(controller.GetComponent<TutorialController>(), ("_tutorialParts", parts), ("_currentTP", null),
            ("_isNeedTutorial", true), ("isNeedShowTasksTutorial", true));
    }

    static TutorialPart TutorialSteps(GameObject controller, string name, Type prepare, params Type[] steps)
    {
        var part = Child(controller, name, typeof(TutorialPart)).GetComponent<TutorialPart>();
        var objects = new TutorialStep[steps.Length];
        for (int i = 0; i < steps.Length; i++) objects[i] = (TutorialStep)Child(part.gameObject, steps[i].Name, steps[i]).GetComponent(steps[i]);
        Set(part, ("_prepareStep", Child(part.gameObject, prepare.Name, prepare).GetComponent(prepare)), ("_steps", objects));
        return part;
    }
}

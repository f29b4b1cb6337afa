/*
 * Base class for tutorial steps. Each subclass implements Execute. The protected helpers pass
 * lock, tap-target and camera requests to the TutorialController found through
 * InsideDataController, and bubble requests to the common GUI's Bubble, so steps hold no
 * references of their own.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Zendanor.Core;
using UnityEngine;

namespace Zendanor
{
    public abstract class TutorialStep : MonoBehaviour, ITutorialStep
    {
        public abstract void Execute();

        /// <summary>
        /// Looked up on every access, so a step always talks to whatever controller
        /// InsideDataController holds at that moment.
        /// </summary>
        public TutorialController tutorialController
        {
            get
            {
                return InsideDataController.Instance.TutorialController;
            }//end
        }//end tutorialController

        /// <summary>
        /// LockInput covers all touches and LockGUI covers GUI items; most steps lock both at the
        /// start and then reopen only what they need.
        /// </summary>
        protected void LockInput(bool state)
        {
            InsideDataController.Instance.TutorialController.LockInput(state);
        }//end LockInput()

        protected void LockGUI(bool state)
        {
            InsideDataController.Instance.TutorialController.LockGUI(state);
        }//end LockGUI()

        protected void SetObjectForTap(GameObject obj)
        {
            InsideDataController.Instance.TutorialController.SetObjectForTap(obj);
        }//end SetObjectForTap()

        protected void SetGUIForTap(tk2dUIItem item)
        {
            InsideDataController.Instance.TutorialController.SetGUIForTap(item);
        }//end SetGUIForTap()

        /// <summary>
        /// callback is handed to MapCameraController.MoveTo; TP_TMP_1 uses it to chain its next
        /// delayed action.
        /// </summary>
        protected void MoveCameraTo(Vector3 pos, float time, TweenDelegate.TweenCallback callback)
        {
            MainGameFacade.Instance.MapCameraController.MoveTo(pos, time, callback);
        }//end MoveCameraTo()

        /// <summary>
        /// All bubble helpers do nothing when there is no Bubble. In that case the callbacks given
        /// to SetBubbleWaitTap and CloseBubble are not called, and a step waiting on them does not
        /// advance.
        /// </summary>
        protected void ShowNextBubblePage()
        {
            if (MainGameFacade.Instance.GUICommonController._view.Bubble != null)
            {
                MainGameFacade.Instance.GUICommonController._view.Bubble.ShowNextPage();
            }//end if(MainGameFacade.Instance.GUICommonController._view.Bubble != null)
        }//end ShowNextBubblePage()

        protected void ShowNextBubblePage(float delay)
        {
            if (MainGameFacade.Instance.GUICommonController._view.Bubble != null)
            {
                MainGameFacade.Instance.GUICommonController._view.Bubble.ShowNextPage(delay);
            }//end if(MainGameFacade.Instance.GUICommonController._view.Bubble != null)
        }//end ShowNextBubblePage()

        protected void SetBubbleWaitTap(Action callBack)
        {
            if (MainGameFacade.Instance.GUICommonController._view.Bubble != null)
            {
                MainGameFacade.Instance.GUICommonController._view.Bubble.WaitTap(callBack);
            }//end if(MainGameFacade.Instance.GUICommonController._view.Bubble != null)
        }//end SetBubbleWaitTap()

        protected void CloseBubble(Action callback)
        {
            if (MainGameFacade.Instance.GUICommonController._view.Bubble != null)
            {
                MainGameFacade.Instance.GUICommonController._view.Bubble.Close(callback);
            }//end if(MainGameFacade.Instance.GUICommonController._view.Bubble != null)
        }//end CloseBubble()
    }//end TutorialStep
}//end namespace

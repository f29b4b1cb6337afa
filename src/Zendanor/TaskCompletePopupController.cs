/*
 * Shows one task item as a short notice. The item is placed at the tagged notification anchor and
 * marked checked. It slides in with an elastic ease from 500 units to the right, stays 1.5 s, then
 * slides 500 units left and calls OnClose. IsShown records whether tweens may still be running on
 * the item, so a repeat start or CloseImmediate kills them first. CloseImmediate skips the
 * animation and only deactivates.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using CytaVan.Utils;
using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Data.Proxy;

namespace Zendanor
{
	public class TaskCompletePopupController : PopUpController 
	{
		[SerializeField]
		private GUITaskItem item;

        private Transform animateTransform;
        private bool IsShown = false;

        protected override void OnStart(object args)
		{			
			base.OnStart(args);
			
            GameTask model = (GameTask)args;
			
            // The tagged anchor is optional. Without it, the item keeps its existing position.
            GameObject notifPanel = GameObject.FindGameObjectWithTag("CommonGUI_PosTaskNotif");

			if(notifPanel != null)
            	item.transform.position = notifPanel.transform.position;

			item.SetModel(model);
            // The cast to Action picks the SetChecked overload for a null callback.
            item.SetChecked((Action)null, true, true);
			
			animateTransform = item.transform;


            // On a re-show, tweens still running on the item are killed so the new slide-in does
            // not fight them.
            if (IsShown)
            {
                Holoville.HOTween.HOTween.Kill(animateTransform);
                StopCoroutine("CloseInSec");
            }


            gameObject.SetActive(true);
            AnimateIn();
		    IsShown = true;
        }


        #region Close
        public void CloseImmediate()
        {
            if(IsShown)
                Holoville.HOTween.HOTween.Kill(animateTransform);

            OnHidden();
        }

        protected virtual void OnHidden()
        {
            gameObject.SetActive(false);
            IsShown = false;
        }


        private void OnShown()
        {
            SetShowtime(1.5f);
        }

        private void Close()
        {
            AnimateOut();
        }
        
        private void SetShowtime(float sec)
        {
            // Started by name, so the string must match CloseInSec.
            StartCoroutine("CloseInSec", sec);
        }

        private IEnumerator CloseInSec(float sec)
        {
            yield return new WaitForSeconds(sec);
            Close();
        }

        #endregion end of close



        #region animations
        private void AnimateIn()
        {
            // From with relative true starts 500 units right of the current local position and
            // eases back to it. When it finishes, OnShown starts the 1.5 s timer.
            HOTween.From(animateTransform, 1.5f,
                                    "localPosition",
                                    Vector3.right * 5 * 100,
                                    true,
                                    EaseType.EaseOutElastic,
                                    0)

             .ApplyCallback(CallbackType.OnComplete, OnShown);
        }


        private void AnimateOut()
        {
            // Relative move: the item ends 500 units left of where it was, and OnClose runs on
            // completion.
            HOTween.To(animateTransform, 0.5f,
                                    "localPosition",
                                    Vector3.left * 5 * 100,
                                    true,
                                    EaseType.EaseInCubic,
                                    0)

            .ApplyCallback(CallbackType.OnComplete, OnClose);
        }

        #endregion end of animations
	}
}

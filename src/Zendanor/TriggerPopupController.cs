/*
 * Exists only to run the Action passed as args. It closes itself after 0.1 s. At 0.4 s it calls
 * the callback from a coroutine started on Manager, not on this component.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using CytaVan.Utils;
using Zendanor.Core;

namespace Zendanor
{
	public class TriggerPopupController : Zendanor.Core.PopUpController 
	{
		protected override void OnStart(object args)
		{
			base.OnStart(args);

			// Close trigger
			StartCoroutine(GameUtils.Waiting(0.1f, OnClose));


		    Manager.StartCoroutine(GameUtils.Waiting(0.4f, delegate
		    {
		        // Warning codes: 1 means args was null, 2 means args was not an Action, and 0
		        // means the callback ran.
		        int unhandled = 1;
		        if (args != null)
		        {
		            unhandled = 2;
		            var callback = args as Action;
                    if (callback != null)
                    {
                        callback ();
		                unhandled = 0;
		            }
		        }
                if(unhandled != 0)
                {
                    Debug.LogWarning("TriggerPopupController :: failed to launch callback: " + args +", error code = " + unhandled);
                }
		    })); 
		}
    }
}

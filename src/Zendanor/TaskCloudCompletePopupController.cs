/*
 * Takes the completed cloud's Transform as its start argument and hands it to the animation
 * script. Closing is refused until the animation reports completion, and then the exit button
 * pulses. A close that gets through plays a click and loads the main game.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using CytaVan.Utils;
using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Data.Proxy;

namespace Zendanor
{
    ///popup, shown when the task's completed, controls the animation of the cloud
	public class TaskCloudCompletePopupController : Zendanor.Core.PopUpController 
	{
		[SerializeField]
		private Transform buttonExit;
		
		[SerializeField]
		private TaskCloudCompleteAnimation animationScript;

		/// <summary>
		/// Separate from the animation's input lock. OnClose returns early while this is true.
		/// </summary>
		private bool isClickLocked;

		protected override void OnStart(object args)
		{
			base.OnStart(args);
		
			LayoutExitTaskPlate((Transform)args);
		}
		
		private void LayoutExitTaskPlate(Transform cloudTransform)
		{
			isClickLocked = true;
			animationScript.OnComplete += OnAnimationComplete;
			// The cloud's animation transform is shifted by -380 on local z before the sequence
			// starts.
			animationScript.LayoutExitTaskPlate(cloudTransform, Vector3.forward * -380);
		}

		private void OnAnimationComplete()
		{
			// Unsubscribing keeps handlers from stacking if the popup is started again.
			animationScript.OnComplete -= OnAnimationComplete;
			isClickLocked = false;
			// The scale is reset first so the pulse always starts from 1.
			buttonExit.localScale = Vector3.one;
			CommonGUIUtils.PulseTransform(buttonExit);
		}
		
		
		public void OnExit()
		{
			OnClose();
		}
		
		public override void OnClose()
		{
			if (isClickLocked) return;
			base.OnClose();
			MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
            MonoSingleton<ProxyData>.Instance.LoadMainGame();
        }
    }
}

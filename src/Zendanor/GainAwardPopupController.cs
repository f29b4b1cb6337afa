/*
 * Shows a cookie reward; on tap, it flies a copy of the cookie sprite to the main cookie counter,
 * then credits the cookies and closes. OnStart takes an object array holding the award amount and
 * a callback, which is invoked with true on close. Input is locked during the flight and unlocked
 * in OnClose. A one-second tween normally ends the flight, and a 1.6-second coroutine acts as a
 * backstop that closes the popup if the tween has already finished or been cleared.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Core;
using Holoville.HOTween;
using Zendanor;
using System;

namespace Zendanor
{
	public class GainAwardPopupController : PopUpController
	{

		private int award;

		/// <summary>
		/// Set by the first click that starts the flight, so further taps are ignored.
		/// </summary>
		private bool isProcessed;

		/// <summary>
		/// True once OnClose has run; a later click only closes the base popup, without crediting
		/// again.
		/// </summary>
		private bool didFinish;

		private Action<bool> callbackUnpause;

		[SerializeField] private tk2dTextMesh cookiesCounter;

		[SerializeField] private Transform cookiesSprite;

		[SerializeField] private GameObject addingEffect;

		[SerializeField] private GameObject[] objectsToHide;

		private GameObject animateSprite;

		private Tweener gainTweener;

		protected override void OnStart (object args)
		{

			base.OnStart (args);

			// With null args, the award and callback from the previous show are kept.
			if (args != null) {
				object[] arg = (object[])args;
				award = (int)arg [0];
				callbackUnpause = (Action<bool>)arg [1];
				isProcessed = false;
			}

			didFinish = false;

			cookiesCounter.text = award > 0 ? "+" + award.ToString () : "0";

			gainTweener = null;
		}

		public void OnClick()
		{
			if (didFinish) {
				base.OnClose();
				
				return;
			}
			
			// Awards of zero or less close right away, with no flight.
			if (award < 1) {
				OnClose();
			}
			else {
				if (isProcessed)
					return;
				
				isProcessed = true;
				GainAnimattion();
				
				foreach (var go in objectsToHide) {
					go.SetActive(false);
				}
			}
		}

		public override void OnClose ()
		{
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(false);

			// Crediting, cleanup and the callback are wrapped so that any exception is swallowed
			// and base.OnClose still runs.
			try {
				MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(award);

				if (animateSprite != null) {
					Destroy(animateSprite);
				}

				didFinish = true;

				if(callbackUnpause != null) {
					callbackUnpause(true);
				}
			} catch {}

			base.OnClose();
		}

		/// <summary>
		/// Back behaves exactly like a tap.
		/// </summary>
		public override void OnBtnBack()
		{
			OnClick();
		}

		private void GainAnimattion()
		{
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(true);

			var posFrom = MainGameFacade.Instance.GUICommonController._view.counterCookie.transform.position;
			animateSprite = Instantiate(cookiesSprite.gameObject, cookiesSprite.position, Quaternion.identity) as GameObject;
			
			gainTweener = HOTween.To (animateSprite.transform, 1.0f, "position", posFrom);
			gainTweener.ApplyCallback (CallbackType.OnComplete, () => OnAnimationComplete ());

			StartCoroutine (GameUtils.Waiting (1.6f, () => OnAnimationComplete (true)));
		}

		private void OnAnimationComplete(bool force = false) {

			// The backstop closes without the effect only when the tween is gone or finished; if
			// the tween is still running, it falls through to the normal effect and close.
			if (force) {
				if(gainTweener == null || gainTweener.isComplete) {
					OnClose();
					return;
				}
			}

			gainTweener = null;

			if (animateSprite != null && addingEffect != null)
				Instantiate (addingEffect, animateSprite.transform.position, Quaternion.identity);

			OnClose ();
		}

		private void art() {
			OnAnimationComplete (true);
		}
	}
}

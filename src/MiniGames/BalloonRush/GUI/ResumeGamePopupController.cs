/*
 * Popup offering to resume a failed round for GemsPrice gems within Lifetime seconds. If the timer
 * runs out, OnExit closes the popup and stops the game. OnResume pays and restarts play or, when
 * gems are short, opens the purchase popup and waits for its callback. OnApplicationPause covers
 * returning to the app after resume was pressed by closing the popup unless a purchase callback is
 * still pending.
 */
using System;
using System.Collections;
using CytaVan.Core;
using Holoville.HOTween;
using Zendanor;
using Zendanor.Data;
using Zendanor.Data.Proxy;
using Zendanor.Debugging;
using UnityEngine;

namespace MiniGames.BalloonRush.GUI
{
	public class ResumeGamePopupController : IPopupController
	{
		[SerializeField]
		private TimerController TimerController;

		[SerializeField]
		private CoockieProgressBar CoockieProgressBar;

		[SerializeField]
		private int GemsPrice = 1;

		[SerializeField]
		private tk2dTextMesh textPrice;

		[SerializeField]
		private Transform button;

		private Action<int> OnExitDialog;

		public int Lifetime = 6;

		private bool didResumePressed;

		private bool isWaitingForCallback;

		private Action<bool> OnInappCallback;

		public override void Init(MiniGamePopupManager manager)
		{
			base.Init(manager);
			string arg = MonoSingleton<Localization>.Instance.GetValueByKey("mg3_restart_for");
			textPrice.text = string.Format(arg, GemsPrice);
		}

		public override void OnShow(object args = null)
		{
			base.OnShow(null);
			// args must be an Action<int> or null; the cast throws on any other type.
			OnExitDialog = (Action<int>)args;
			CoockieProgressBar.OnStart();
			TimerController.Launch(Lifetime);
			TimerController.OnTimerFinished += OnTimerFinished;
			HOTween.Kill(button);
			button.localScale = Vector3.one;
			CommonGUIUtils.PulseTransform(button);
			didResumePressed = false;
			isWaitingForCallback = false;
			// Flags are reset on every show, because the same popup object is reused.
			OnInappCallback = null;
		}

		public override void OnHide()
		{
			base.OnHide();
			StopCoroutine("HideDelayed");
			TimerController.OnTimerFinished -= OnTimerFinished;
		}

		private void OnApplicationPause(bool paused)
		{
			if (didResumePressed && !paused && base.gameObject.activeSelf)
			{
				StartCoroutine("HideDelayed");
			}
		}

		private IEnumerator HideDelayed()
		{
			// While a purchase callback is pending, the callback decides the outcome instead of
			// this coroutine.
			if (isWaitingForCallback && OnInappCallback != null)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
			OnExit();
		}

		private void OnTimerFinished()
		{
			OnExit();
		}

		private void OnExit()
		{
			if (OnExitDialog != null)
			{
				// Notifies the opener with 0 before closing and stopping the game.
				OnExitDialog(0);
			}
			TimerController.Stop();
			Close();
			UnityEngine.Object.FindObjectOfType<AbstractGameController>().StopGame();
		}

		private void OnResume()
		{
			didResumePressed = true;
			TimerController.Stop();
			ProxyData data = MonoSingleton<ProxyData>.Instance;
			if (data.GetCrystals() < GemsPrice)
			{
				OnInappCallback = delegate(bool result)
				{
					isWaitingForCallback = false;
					MonoLog.LogWarning(MonoLog.Channel.All, "ResumeGamePopupController :: OnResume callBack result = " + result);
					StopCoroutine("HideDelayed");
					// Gems are re-checked after the purchase, because a successful result alone
					// does not guarantee the price is now covered.
					if (result && data.GetCrystals() >= GemsPrice)
					{
						UnityEngine.Object.FindObjectOfType<AbstractGameController>().StartGame();
						Close();
					}
					else
					{
						OnExit();
					}
				};
				// The countdown stays paused while the purchase popup is open, so it cannot expire
				// mid-purchase.
				TimerController.IsPaused = true;
				isWaitingForCallback = true;
				data.OpenCrystalPopup(OnInappCallback, GemsPrice);
			}
			else
			{
				data.RemoveCrystal(GemsPrice);
				// The popup stays open if StartGame refuses.
				if (UnityEngine.Object.FindObjectOfType<AbstractGameController>().StartGame())
				{
					Close();
				}
			}
		}
	}
}

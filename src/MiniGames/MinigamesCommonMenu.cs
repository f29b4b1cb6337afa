/*
 * Shared mini-game overlay menu. On enable it wires the exit, shop and game-center buttons and the
 * Android back button to the scene's AbstractGameController. It also exposes toggles for the score
 * plate, shop and pause button, plus a one-shot shop pulse.
 */
using UnityEngine;
using System;
using CytaVan.Utils;
using MiniGames;
using Zendanor;
using Holoville.HOTween;

using CytaVan.Core;

namespace MiniGames {
	public class MinigamesCommonMenu : MonoBehaviour {
		[SerializeField]
		private tk2dUIItem btnExit;
        [SerializeField]
		private tk2dUIItem btnShop;
        [SerializeField]
        private tk2dUIItem btnGameCenter;

        [SerializeField]
		private MinigameProgressCloudController progressTask;

        private GameObject scorePlate;

        private AbstractGameController hookedController;
        private GUIAndroidBackButtonHandler hookedBackButton;
        private Action onShopRelease;
        private Action onGameCenterRelease;

		private void OnEnable() {
            // An AbstractGameController must exist when the menu is enabled; without one, the exit
            // handler wiring below throws.
            AbstractGameController con = UnityEngine.Object.FindObjectOfType<AbstractGameController> ();
			btnExit.OnRelease += con.OnExitClick;
			hookedController = con;
			onShopRelease = delegate {
				con.OnShop ();
			};
			btnShop.OnRelease += onShopRelease;
            onGameCenterRelease = delegate
            {
                con.OnGameCenter();
            };
            btnGameCenter.OnRelease += onGameCenterRelease;

			// The back-button handler is optional; scenes without one skip that hookup.
			GUIAndroidBackButtonHandler button = UnityEngine.Object.FindObjectOfType<GUIAndroidBackButtonHandler>();
			if (button!=null) {
				button.OnBackClick += con.OnBackButtonPressed;
			}
			hookedBackButton = button;

            // Just hide game center when user not loged
            btnGameCenter.gameObject.SetActive(MonoSingleton<PlayContext>.Instance.IsPlayerAuthenticated());
        }

        private void OnDisable() {
            if ((object)hookedController == null) {
                return;
            }
            btnExit.OnRelease -= hookedController.OnExitClick;
            btnShop.OnRelease -= onShopRelease;
            btnGameCenter.OnRelease -= onGameCenterRelease;
            if ((object)hookedBackButton != null) {
                hookedBackButton.OnBackClick -= hookedController.OnBackButtonPressed;
            }
            hookedController = null;
            hookedBackButton = null;
        }

        public void DisableScorePlate() {
            // Looks the plate up by object name across the scene on every call, and does nothing
            // if no active object has that name.
            scorePlate = GameObject.Find("ScorePlate");
            if (scorePlate != null) {
                scorePlate.SetActive(false);
            }
        }

        public void EnableShop (bool enable) {
            enable = false; // disabled
            btnShop.gameObject.SetActive(enable);
		}

		public void EnablePause (bool enable) {
			// Hiding the renderer and disabling the collider makes the button invisible and
			// unclickable while its object and handlers stay alive.
			btnExit.renderer.enabled = enable;
			btnExit.collider.enabled = enable;
		}

        public void PulseShopButton ()
        {
            // Scale is reset before and after the pulse, so back-to-back pulses never leave the
            // button enlarged.
            btnShop.transform.localScale = Vector3.one;
			Tweener t = Zendanor.CommonGUIUtils.PulseTransformOnce (btnShop.transform);
            t.ApplyCallback (CallbackType.OnComplete, () => {
                btnShop.transform.localScale = Vector3.one; }
            );
        }
	}
}

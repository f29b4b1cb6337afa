/*
 * Tap-and-hold control that spins a physics button and raises WheelScript's spin speed: each tap
 * adds a strong force and 0.2 speed, and each hold step adds a weak force and 0.01. It fades
 * itself through the Alpha property, pulses a helper hand on the first four enabled rounds, and
 * shows a hint after the first tap unless a second tap follows within a second. Locked pauses the
 * body, hand and wheel together, while Disabled slows the button, fades it out and hides the hint.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Zendanor;

namespace MiniGames.WheelLauncher {
	/// <summary>
	/// Wheel launcher rotator button logic.
	/// </summary>
	public class WheelRotatorButton : MonoBehaviour {
		/// <summary>
		/// Application wheel script
		/// </summary>
		private WheelScript WheelScript;
		[SerializeField]
		private Transform Hand;
		/// <summary>
		/// Used by both tap and hold; taps apply it at world point (0, 2, 0) and holds at (0, 0.2,
		/// 0).
		/// </summary>
		public float Acceleration = 8f;
		private bool isDisabled = true;
		/// <summary>
		/// Incremented only when the hand is requested, so values 0 to 3 pass the check and the
		/// hand appears on four rounds.
		/// </summary>
		int launchCount;
		[SerializeField]
		private GameObject Hint;

		#region cache
		private Rigidbody mRigidbody;
		private Transform mTransform;
		private Vector3 originalPosition;
		private tk2dSprite sprite;
		/// <summary>
		/// Constraints from the scene, restored when Locked is cleared.
		/// </summary>
		private RigidbodyConstraints originalConstrains;
		private MG4MusicManager MusicManager;
		#endregion
		private int tapCounter;
		private Vector3 pausedSpeed;
		private bool isLocked;
		/// <summary>
		/// Sets a value indicating whether this <see cref="MiniGames.WheelLauncher.WheelRotatorButton"/> is locked.
		/// </summary>
		/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
		public bool Locked {
			// Also forwards the value to WheelScript.Locked, so the wheel animation pauses with
			// the button.
			set {
				isLocked = value;
				if (value) {
					//pause RigidBody
					pausedSpeed = mRigidbody.angularVelocity;
					mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
					if (handAnimation != null) {
						handAnimation.Pause();
					}
				} else {
					//restore RigidBody
					mRigidbody.constraints = originalConstrains;
					mRigidbody.angularVelocity = pausedSpeed;
					if (handAnimation != null) {
						handAnimation.Play();
					}
				}
				WheelScript.Locked = value;
			}
		}

		/// <summary>
		/// Sets if button disabled.
		/// Disabled set from GameController, after initialization completed.
		/// </summary>
		public bool Disabled {
			get { return isDisabled; }
			// Enabling does not fade the button back in; Reset does that with its own Alpha tween.
			set {
				isDisabled = value;
				if (value) {
					SlowDown();
					if (AlphaAnimation != null) {
						AlphaAnimation.Kill();
						AlphaAnimation = null;
					}
					// HOTween animates Alpha by its property name, so the property has to stay
					// public under that name.
					AlphaAnimation = HOTween.To(this, 2f, "Alpha", 0);
					ShowHint (false);
				} 
				AnimateHand (!value);
			}
		}
		private Tweener AlphaAnimation;

		/// <summary>
		/// Gets or sets the alpha.
		/// </summary>
		/// <value>The alpha.</value>
		public float Alpha {
			get { return sprite.color.a; }
			set {
				Color c = sprite.color;
				c.a = value;
				sprite.color = c;
			}
		}

		private bool didStart;
		/// <summary>
		/// Guarded by didStart so Reset can run it first; it needs a GameControllerWL in the scene.
		/// </summary>
		void Start() {
			if (didStart) {
				return;
			}
			didStart = true;
			if (WheelScript == null) {
				WheelScript = FindObjectOfType<WheelScript>();	
			}
			mRigidbody = rigidbody;
			mTransform = transform;
			originalPosition = mTransform.localPosition;
			originalConstrains = mRigidbody.constraints;
			sprite = GetComponent<tk2dSprite>();
			MusicManager = (MG4MusicManager)FindObjectOfType<GameControllerWL>().GetAbstractMusicManager();
		}

		/// <summary>
		/// Sets Disabled first (drag, fade out, hand hidden), then replaces that fade with a 1 s
		/// fade to full alpha, and resets the wheel before tweening the button home with a scale
		/// shake.
		/// </summary>
		public void Reset(float animationTime) {
			if (!didStart) {
				Start();
			}
			tapCounter = 0;
			StopCoroutine("ShowHintDelayed");
			Disabled = true;
			if (AlphaAnimation != null) {
				AlphaAnimation.Kill();
				AlphaAnimation = null;
			}
			AlphaAnimation = HOTween.To(this, 1f, "Alpha", 1);
			WheelScript.Reset(animationTime);
			mRigidbody.angularVelocity = Vector3.zero;
			pausedSpeed = Vector3.zero;
			mRigidbody.angularDrag = 0f;
			mTransform.localRotation = Quaternion.identity;
			HOTween.To(mTransform, animationTime / 2, "localPosition", originalPosition);
			HOTween.To(mTransform, animationTime, "localRotation", Quaternion.identity);
			Vector3 originalScale = mTransform.localScale;
			HOTween.Shake(mTransform, animationTime, "localScale", originalScale * 1.3f,
			              .1f, .2f);
		}

		private Tweener handAnimation;
		/// <summary>
		/// When asked to hide, it acts only while a hand tween exists.
		/// </summary>
		private void AnimateHand(bool animate = true) {
			if (animate && launchCount++ < 4) {
				Hand.gameObject.SetActive(true);
				handAnimation = CommonGUIUtils.PulseTransform(Hand);
			} else {
				if (handAnimation != null) {
					Hand.gameObject.SetActive(false);
					handAnimation.Kill();
					handAnimation = null;
				}
			}
		}

		/// <summary>
		/// Started by name so OnClick and Reset can cancel a pending hint by name.
		/// </summary>
		private IEnumerator ShowHintDelayed(bool show) {
			yield return new WaitForSeconds(1);
			ShowHint (show);
		}

		private void ShowHint(bool show) {
			Hint.SetActive(show);
			if (show) {
				CommonGUIUtils.PulseTransform(Hint.transform);
			}
		}
		
		public void SlowDown() {
			// Drag of 2 lets the spin die down; Reset puts it back to 0.
			mRigidbody.angularDrag = 2f;
		}

		private void OnHold() {
			if (isLocked || Disabled) {
				return;
			}
			mRigidbody.AddForceAtPosition (Vector3.right * Acceleration, Vector3.up * .2f);
			WheelScript.OnSpin (.01f);
		}

		/// <summary>
		/// The first tap schedules the hint; any later tap cancels it and hides it, so the hint
		/// stays only when the player taps once and stops. Reset clears tapCounter.
		/// </summary>
		private void OnClick() {
			if (isLocked || Disabled) {
				return;
			}
			mRigidbody.AddForceAtPosition (Vector3.right * Acceleration, Vector3.up * 2f);
			WheelScript.OnSpin (.2f);
			MusicManager.PlayRotate ();
			tapCounter++;
			if (tapCounter == 1) {
				StartCoroutine("ShowHintDelayed", true);
			} else {
				StopCoroutine("ShowHintDelayed");
				ShowHint(false);
			}
		}
	}
}

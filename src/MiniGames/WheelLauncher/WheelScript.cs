/*
 * Holds the wheel's spin speed, which OnSpin raises and which drives the wheel Animator's playback
 * speed; DollLauncher reads it to size the launch impulse. The wheel model comes through a
 * PrefabItemLoader, so the Animator exists only after OnWheelModelLoaded has run, and setting
 * SpinSpeed or calling Reset depends on that. The first OnSpin after each Reset tells DollLauncher
 * that spinning began.
 */
using UnityEngine;
using Zendanor;

namespace MiniGames.WheelLauncher {
	public class WheelScript : MonoBehaviour {
		private const string WHEEL_ROTATE = "rotate";
		private const string WHEEL_RESET = "reset";
		[SerializeField]
		private PrefabItemLoader WheelLoader;
		private DollLauncher DollLauncher;
		#region cache
		private Animator WheelAnimator;
		private Transform mTransform;
		private Vector3 originalPosition;
		#endregion
		private Vector3 pausedSpeed;
		private float pausedSpinSpeed;
		private bool SpinStarted;
		private float spinSpeed;
		/// <summary>
		/// Gets or sets the speed of the spin.
		/// </summary>
		/// <value>The speed of the spin.</value>
		public float SpinSpeed {
			get { return spinSpeed; }
			private set {
				// Playback speed is 2.7 times the spin speed: ten taps of 0.2 give 2 and a
				// playback of 5.4.
				spinSpeed = value;
				AnimateRotate(value);
			}
		}

		private bool isLocked;
		/// <summary>
		/// Sets if wheel is locked.
		/// </summary>
		/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
		public bool Locked {
			set {
				isLocked = value;
				// Locking stores the current speed and stops the animation; unlocking restores the
				// stored speed.
				if (value) {
					//pause animation
					pausedSpinSpeed = SpinSpeed;
					SpinSpeed = 0;
				} else {
					SpinSpeed = pausedSpinSpeed;
				}
			}
		}

		private bool didStart;
		/// <summary>
		/// Finds the doll among its children, registers itself there, and either uses an already
		/// loaded model or waits for the loader's OnLoaded.
		/// </summary>
		void Start() {
			if (didStart) {
				return;
			}
			didStart = true;
			if (DollLauncher == null) {
				DollLauncher = GetComponentInChildren<DollLauncher>();	
			}
			DollLauncher.SetWheelScript(this);
			if (WheelLoader.didLoad) {
				OnWheelModelLoaded(WheelLoader.LoadedItem);
			} else {
				WheelLoader.OnLoaded += OnWheelModelLoaded;
			}
			mTransform = transform;
			originalPosition = mTransform.localPosition;
		}

		/// <summary>
		/// Clearing SpinStarted makes the next OnSpin notify DollLauncher again.
		/// </summary>
		public void Reset (float animationTime) {
			if (!didStart) {
				Start();
			}
			pausedSpeed = Vector3.zero;
			SpinSpeed = 0f;
			pausedSpinSpeed = 0f;
			SpinStarted = false;
			WheelAnimator.Play("origin");
			PlaceDollInWheel();
		}

		public void OnSpin(float speed = 0.4f) {
			if (isLocked) {
				return;
			}
			if (!SpinStarted) {
				DollLauncher.OnSpinStarted();
				SpinStarted = true;
			}
			SpinSpeed += speed;
		}
		
		private void OnWheelModelLoaded(GameObject item) {
			WheelAnimator = item.GetComponentInChildren<Animator>();			
			PlaceDollInWheel();
			WheelAnimator.SetTrigger(WHEEL_ROTATE);
			SpinSpeed = 0f;
		}
		
		/// <summary>
		/// Reparents the doll under the object tagged Player and sets its first child's pose;
		/// nothing happens when no such object exists.
		/// </summary>
		private void PlaceDollInWheel() {
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player != null) {
				DollLauncher.transform.parent = player.transform;
				
				Transform dollHandler = DollLauncher.transform.GetChild(0);
				
				dollHandler.rotation = Quaternion.identity;
				dollHandler.localPosition = new Vector3(-1, 5, -0.1f);
			}
		}
		
		private void AnimateRotate(float intensity) {
			WheelAnimator.speed = intensity * 2.7f;			
		}
	}
}

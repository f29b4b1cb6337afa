/*
 * Drives the doll through one launch cycle. It waits in the wheel (READY), becomes SPINNING when
 * WheelScript reports the first spin, and on its next trigger contact is flung by an impulse sized
 * from the wheel's spin speed. During flight, Update moves the camera to follow the doll and
 * reports the distance through OnScore, while a coroutine predicts the touchdown x and tweens the
 * popcorn marker there. The marker's trigger calls AnimateFinalJump and the floor's trigger calls
 * OnLanded, which scores the final x and plays a win sequence ending in WIN. Reset or
 * ResetNoAnimation restores the start poses cached in Start.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System;
using Zendanor;

namespace MiniGames.WheelLauncher {
	/// <summary>
	/// Wheel Launcher doll logic.
	/// </summary>
	public class DollLauncher : MonoBehaviour {
		public delegate void OnDollStateChangedEvent(LaunchState state);
		/// <summary>
		/// Raises when doll state changed.
		/// </summary>
		public OnDollStateChangedEvent OnDollStateChanged;
		public delegate void OnScoreEvent(float distance);
		/// <summary>
		/// Raises when player got some result.
		/// </summary>
		public OnScoreEvent OnScore;

		[SerializeField]
		private tk2dCamera mCamera;
		[SerializeField]
		private Map.PopCornScript PopCorn;

		#region cache
		private Rigidbody mRigidbody;
		private Transform mTransform;
		private GameObject mGameObject;
		private Transform CameraTransform;
		private Transform PopCornTransform;
		private WheelScript wheel;
		private Transform originalParent;
		/// <summary>
		/// Local x of the starting parent, the zero point for distance; CalculateScorePosition
		/// subtracts it and PopCornScript receives it through Init.
		/// </summary>
		private float originalParentPosition;
		private Vector3 originalPosition;
		private Quaternion originalRotation;
		private Vector3 originalCameraPosition;
		private Vector3 originalPopCornPosition;
		private AnimationDollControllerExpansion animator;
		#endregion
		/// <summary>
		/// Velocities saved when IsLocked freezes the body in flight and written back on unlock.
		/// </summary>
		private Vector3 pausedSpeed;
		private Vector3 pausedAngSpeed;
		/// <summary>
		/// Seconds between the OnScore reports that Update sends during flight.
		/// </summary>
		private const float DISTANCE_UPDATE_PERIOD = 1f;
		/// <summary>
		/// Height the doll must pass, unless its x is already non-negative, before the camera
		/// follows; AttachToCamera also subtracts it so the camera trails below the doll.
		/// </summary>
		private const float FLIGHT_Y_THRESHOLD = 1f;
		
		public void SetWheelScript(WheelScript w) {
			this.wheel = w;
		}

		public LaunchState _currentState;
		/// <summary>
		/// Cached current state.
		/// </summary>
		public LaunchState CurrentState {
			get { 
				return _currentState; 
			}

			// Raises OnDollStateChanged on every assignment, even when the value is unchanged, so
			// listeners see repeated states too.
			set { 
				Debug.Log("CurrentState setter: " + value + ", prev. " + _currentState);
				_currentState = value; 
				if (OnDollStateChanged != null) {
					OnDollStateChanged(value);
				}
			}
		}

		private bool paused = false;
		/// <summary>
		/// Sets if doll locked.
		/// </summary>
		/// <value><c>true</c> if is locked; otherwise, <c>false</c>.</value>
		public bool IsLocked {
			set {
				paused = value;
				//when locked - freeze all RigidBody constraints
				if (CurrentState == LaunchState.FLIGHT || CurrentState == LaunchState.FLIGHT_WITH_CAMERA || CurrentState == LaunchState.LANDING) {
					if (value) {
						// Velocities are saved only if the body is not already frozen, so a second
						// lock keeps the values from the first.
						if (mRigidbody.constraints != RigidbodyConstraints.FreezeAll) {
							pausedSpeed = mRigidbody.velocity;
							pausedAngSpeed = mRigidbody.angularVelocity;
							mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
						}
						if (MovePopcornToDestinationPoint != null) {	
							MovePopcornToDestinationPoint.Pause ();
						}
					} else {
						// Unlocking restores the flight constraints (z position and y rotation
						// frozen) and the saved velocities, and resumes the marker tween only if
						// it had been paused.
						mRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
						mRigidbody.velocity = pausedSpeed;
						mRigidbody.angularVelocity = pausedAngSpeed;
						if (MovePopcornToDestinationPoint != null && MovePopcornToDestinationPoint.isPaused) {	
							MovePopcornToDestinationPoint.Play ();
						}
					}
				}
			}
		}

		/// <summary>
		/// Guarded by mGameObject so ResetNoAnimation can run it early without caching twice. It
		/// needs the doll to have a parent, because that parent's x becomes the distance origin
		/// handed to PopCorn.Init.
		/// </summary>
		void Start() {
			if (mGameObject != null) {
				return;
			}
			mGameObject = gameObject;
			mTransform = transform;
			mRigidbody = rigidbody;
			originalParent = mTransform.parent;
			originalPosition = mTransform.localPosition;
			originalRotation = mTransform.localRotation;

			CameraTransform = mCamera.transform;
			originalCameraPosition = CameraTransform.position;
			PopCornTransform = PopCorn.transform;
			originalPopCornPosition = PopCornTransform.localPosition;
			originalParentPosition = originalParent.transform.localPosition.x;

			PopCorn.Init(originalParentPosition);
			animator = GetComponentInChildren<AnimationDollControllerExpansion>();
		}

		/// <summary>
		/// Reset launcher model and all associated objects (popcorn, camera) to initial position with animation
		/// </summary>
		/// <param name="animationTime">Animation time.</param>
		public void Reset(float animationTime) {
			StopCoroutine("AnimateWin");
			pausedSpeed = Vector3.zero;
			// NONE makes Update stop following and IsLocked ignore the doll while it returns.
			CurrentState = LaunchState.NONE;
			mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			mTransform.parent = originalParent;
			mTransform.rotation = Quaternion.identity;
			mTransform.localPosition = originalPosition;
			HOTween.To(PopCornTransform, animationTime, "localPosition", originalPopCornPosition);
			cameraResetTransition = HOTween.To(CameraTransform, animationTime, "position", originalCameraPosition);
			animator.ResetAllTriggers();
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLFlightBegin);
			animator.PlayAnimation(Zendanor.Constants.AnimationDoll.IDLE);
			StartCoroutine("GetReadyDelayed", animationTime);
			// Cleared so later locks neither pause nor resume the finished marker tween.
			MovePopcornToDestinationPoint = null;
		}
		/// <summary>
		/// Reset launcher model and all associated objects (popcorn, camera) to initial position without transition
		/// </summary>
		public void ResetNoAnimation() {
			// Can run before Start because it calls Start itself.
			StopCoroutine("AnimateWin");
			if (mGameObject == null) {
				Start ();
			}
			CurrentState = LaunchState.NONE;
			mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			mTransform.parent = originalParent;
			mTransform.rotation = Quaternion.identity;
			mTransform.localPosition = originalPosition;
			CameraTransform.position = originalCameraPosition;
			PopCornTransform.localPosition = originalPopCornPosition;
			// The state goes from NONE to READY, so listeners receive both transitions.
			CurrentState = LaunchState.READY;
			animator.ResetAllTriggers();
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLFlightBegin);
			animator.PlayAnimation(Zendanor.Constants.AnimationDoll.IDLE);
		}
		
		private IEnumerator GetReadyDelayed(float sec) {
			yield return new WaitForSeconds(sec);
			// Promotes to READY only if nothing changed the state during the wait.
			if (CurrentState == LaunchState.NONE) {
				CurrentState = LaunchState.READY;
			}
			cameraResetTransition = null;
			PopCorn.Reset();
		}
		
		//invoked when player closes the game
		public void OnFinishGame() {
			// Jumps running marker and camera tweens to their end values rather than leaving them
			// part-way.
			HOTween.Complete(PopCornTransform);
			HOTween.Complete(CameraTransform);
			CurrentState = LaunchState.NONE;
		}
		
		public void OnSpinStarted() {
			// Only READY becomes SPINNING; a spin reported in any other state leaves the state
			// alone.
			if (CurrentState == LaunchState.READY) {
				CurrentState = LaunchState.SPINNING;
			}
		}
		
		public void OnLanded() {
			//if already landed somewhere - return
			if (CurrentState == LaunchState.LANDED) {
				return;
			}
			// Locking while still in a flight state freezes the body and pauses the marker tween
			// before the score is taken.
			IsLocked = true;
			CurrentState = LaunchState.LANDED;
			HOTween.Kill(PopCornTransform);
			HOTween.Shake(PopCornTransform, 1.5f, "localPosition", transform.localPosition, 0.2f, 0.4f);
			PopCorn.PrintResults();	
			float score = CalculateScorePosition(mTransform.localPosition.x);
			if (OnScore != null) {
				OnScore(score);
			}
			// Kinematic so AnimateWin can place the doll directly without physics pushing it.
			mRigidbody.isKinematic = true;
			StartCoroutine("AnimateWin");
		}


		#region cache update logic
		/// <summary>
		/// The first frame with x at or above 0, or y at or above the threshold, switches to
		/// FLIGHT_WITH_CAMERA; the camera then follows every frame. With 0.4 s frames, passedTime
		/// reaches 1.2 and reports, keeps 0.2, then reports again at 1.4, so scores arrive at about
		/// 1.2 s and 2.4 s.
		/// </summary>
		void Update() {
			if (CurrentState == LaunchState.FLIGHT || CurrentState == LaunchState.FLIGHT_WITH_CAMERA || CurrentState == LaunchState.LANDING) {
				float xPos = mTransform.position.x;
				float yPos = mTransform.position.y; 

				if (xPos >= 0 || yPos >= FLIGHT_Y_THRESHOLD) {
					AttachToCamera(xPos, yPos);
					if (CurrentState == LaunchState.FLIGHT) {
						CurrentState = LaunchState.FLIGHT_WITH_CAMERA;
					}
				}

				if (OnScore != null) {
					passedTime += Time.deltaTime;
					if (passedTime > DISTANCE_UPDATE_PERIOD) {
						passedTime -= DISTANCE_UPDATE_PERIOD;
						OnScore(CalculateScorePosition(xPos));
					}
				}
			} else {
				passedTime = 0;
			}
		}
		
		private float passedTime;

		/// <summary>
		/// Clamps both axes at zero: a doll at (5, 3) puts the camera at (5, 2), and one at (-2,
		/// 0.5) gives (0, 0). The Vector2 converts with z of 0, so the camera's z is replaced.
		/// </summary>
		private void AttachToCamera(float x, float y) {
			Vector3 pos = new Vector2(x > 0 ? x : 0, 
				y > FLIGHT_Y_THRESHOLD ? y - FLIGHT_Y_THRESHOLD : 0);
			CameraTransform.position = pos;
		}
		#endregion

		private Tweener cameraResetTransition;
		
		/// <summary>
		/// Reparents the doll from its wheel holder to the wheel's parent so it no longer moves
		/// with the wheel. The impulse direction is random, x about 1.36 to 2.14 and y about 1.53
		/// to 1.84, scaled by SpinSpeed * 1.6 with a floor of 2: speed 3 gives 4.8, and an unspun
		/// wheel still gives 2.
		/// </summary>
		private void Launch() {
			mRigidbody.isKinematic = false;
			float velocity = wheel.SpinSpeed * 1.6f;
			mTransform.parent = wheel.transform.parent;
			mRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
			float vRad = UnityEngine.Random.Range(1.9f, 3f) / 1.4f;
			float uRad = UnityEngine.Random.Range(2.9f, 3.5f) / 1.9f;
			mRigidbody.AddForce(new Vector3(vRad, uRad, 0) * Mathf.Max(velocity, 2), ForceMode.Impulse);
			
			StartCoroutine(CalculateLandingPoint());
			
			// Tilts the model (first child) into a flying pose over 1.9 s, apart from the body's
			// own spin.
			HOTween.To(mTransform.GetChild(0), 1.9f, "localRotation", Quaternion.Euler(30, 100, -5), 
			           false, EaseType.EaseOutBack, 0f);
			
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLFlightBegin);
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLFLightPlane);
		}

		/// <summary>
		/// Waits physics steps until the body moves right, then applies projectile formulas. With g
		/// 9.81, velY 4.905, velX 3, y0 1 and target 0.2: t1 = 0.5 to the apex, H1 = 1.226, H2 =
		/// 2.026, t2 = 0.643, so the marker tweens 3.43 along x over 1.143 s.
		/// </summary>
		IEnumerator CalculateLandingPoint() {
			float velX = mRigidbody.velocity.x;
			while (velX <= 0) {
				yield return new WaitForFixedUpdate();
				velX = mRigidbody.velocity.x;
			}
			float velY = mRigidbody.velocity.y;
			Vector3 popCornPosition = PopCornTransform.localPosition;
			const float targetHeightOffset = .2f;
			
			float targetY = popCornPosition.y + targetHeightOffset;
			// velY = g * t => t = velY / g;
			float g = -Physics.gravity.y;
			float y0 = mTransform.localPosition.y;
			float t1 = velY / g;
			float H1 = velY * t1 / 2;
			
			float H2 = H1 + (y0 - targetY);
			float t2 = Mathf.Sqrt(2f*H2/g);
			float l = (t1 + t2) * velX;
			// Angular speed chosen so the doll turns through -2.7 rad about z over the predicted
			// flight time.
			rigidbody.angularVelocity = new Vector3(0, 0, -2.7f / (t1 + t2));
			float x0 = mTransform.localPosition.x;
			popCornPosition.x = x0 + l;
			float tweenLength = t1 + t2;
			MovePopcornToDestinationPoint = HOTween.To(PopCornTransform, tweenLength, 
			                                          "localPosition", popCornPosition, false, 
			                                           EaseType.EaseOutCubic, 0f);
		}

		/// <summary>
		/// Held here so IsLocked and AnimateWin can pause or resume the marker, and so Reset can
		/// drop it.
		/// </summary>
		private Tweener MovePopcornToDestinationPoint;

		/// <summary>
		/// Called from the marker's trigger; LANDING and the faster spin last until the floor
		/// contact calls OnLanded.
		/// </summary>
		public void AnimateFinalJump() {
			CurrentState = LaunchState.LANDING;
			mRigidbody.angularVelocity = new Vector3(0, 0, -3f);
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLFlightBomb);
			animator.ResetAllTriggers();
		}

		/// <summary>
		/// Started and stopped by name, so both resets can cancel it. The doll stands 1.5 left of
		/// the marker facing 180 degrees, rises 0.8, plays its get-out, win and final animations,
		/// and sinks 1.2; WIN is set about 2.9 s after the start.
		/// </summary>
		private IEnumerator AnimateWin() {
			HOTween.Kill(mTransform);
			if (MovePopcornToDestinationPoint != null) {		
				MovePopcornToDestinationPoint.Pause ();
			}
			mTransform.GetChild(0).localRotation = Quaternion.identity;
			mTransform.localRotation = Quaternion.Euler(0, 180f, 0);
			mTransform.position = PopCornTransform.position + Vector3.left * 1.5f;
			Tweener t = HOTween.To(mTransform, .5f, "localPosition",
			                       .8f * Vector3.up, true);
			yield return StartCoroutine(t.WaitForCompletion());
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLGetOut);
			yield return new WaitForSeconds(1f);
			animator.PlayAnimation(Zendanor.Constants.AnimationDoll.IDLE);
			animator.PlayAnimation(Zendanor.Constants.AnimationDoll.WIN);
			yield return new WaitForSeconds(.7f);
			animator.PlayMGWLAnimation(AnimationDollMGWL.MGWLFlightBomb);
			yield return new WaitForSeconds(.1f);
			HOTween.To(mTransform, .5f, "localPosition", 
			           -Vector3.up * 1.2f, true);
			animator.ResetAllTriggers();
			yield return new WaitForSeconds(0.6f);
			CurrentState = LaunchState.WIN;
		}
		
		/// <summary>
		/// Launch runs before the state changes, so listeners of the FLIGHT event see the impulse
		/// already applied; contacts in other states only log.
		/// </summary>
		void OnTriggerEnter(Collider other) {
			if (CurrentState == LaunchState.SPINNING) {
				Launch();
				CurrentState = LaunchState.FLIGHT;
			} else {
				Debug.Log("DollLauncher OnTriggerEnter " + other.name + ", state " + CurrentState);
			}
		}

		/// <summary>
		/// Clamped at zero and scaled by 1.2: x 7.5 with origin 2.5 scores 6, and anything left of
		/// the origin scores 0.
		/// </summary>
		private float CalculateScorePosition(float position = -1) {
			return (Mathf.Max(position - originalParentPosition, 0) * 1.2f);
		}
	}
}

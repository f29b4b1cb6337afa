/*
 * Drives one doll on the map: it loads the doll's model from its id, walks it with a NavMeshAgent,
 * and shows a targeting effect while this doll's id equals the active doll id in the inside player
 * data. SetDoll must run first, since it fills the doll data, animation controller and state that
 * Update, SetState and OnTapEvent read. The controller registers as an observer of the inside
 * player data on enable, in SetDoll and when a pet is assigned, and Notify feeds CheckSelected.
 * SetDestination either starts a RUN toward a point or turns in place. Update drops back to STAND
 * on arrival, and STAND tweens to the saved rotation and then waves.
 */
using System;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;

namespace Zendanor
{
	public class DollMapController : MonoBehaviour, IObserverGeneric<InsidePlayerData>
	{
		[SerializeField]
		private DollMapBadge _badge;

		public NavMeshAgent _navMeshAgent;

		public NavMeshObstacle _navMeshObstacle;

		private AnimationDollController _animation;

		private GameObject plane;

		/// <summary>
		/// Scratch ray and hit reused by get_world_pos on every call.
		/// </summary>
		private RaycastHit hit = new RaycastHit();

		private Ray ray;

		public bool _isSelected;
		
		/// <summary>
		/// The running turn tween, kept so SetState can kill a turn in progress before switching
		/// state.
		/// </summary>
		private Tweener _tweenerTurn;

		// Current logic state
		private DollMapState _currentState = DollMapController.DollMapState.NONE;

		// Data Current Doll
		private Doll _dollData;

		// Base position Vector3
		private Vector3 posBase;

		// pet
		private PetMapController _pet;

		// Current Doll after load prefab
		private GameObject _model;

		/// <summary>
		/// While running, a pet farther than this many units that is not already following is told
		/// to follow; the default is 10 units.
		/// </summary>
		[SerializeField]
		private float _distanceFollowing = 10f;

		/// <summary>
		/// Divisor from agent speed to animation speed: an agent speed of 5 with the default 10
		/// plays the run at 0.5.
		/// </summary>
		[SerializeField]
		private float _speedDelta = 10f;

		/// <summary>
		/// Rotation to turn to on the next stop. It is reset to 180 degrees about Y after each
		/// stop, and a default Quaternion makes TurnToCamera skip the turn.
		/// </summary>
		private Quaternion _nextRotate = Quaternion.Euler(0f, 180f, 0f);

		[SerializeField]
		private Transform _pointEffectTargeting;

		[SerializeField]
		private Transform _pointEffectSetTarget;

		[SerializeField]
		private Transform _pointEffectChangeDoll;

		[SerializeField]
		private Transform _pointEffectSpawnDoll;

		/// <summary>
		/// Created on the first EnableEffectTargeting, then only shown or hidden.
		/// </summary>
		private GameObject _currentEffectTargeting;

		// Getter/Setter data for Animation
		public AnimationDollController AnimatorDoll
		{
			get { return _animation; }
		}

		// Data for current Doll
		public Doll Doll
		{
			get
			{
				return _dollData;
			}
		}

		// Pet data for Doll
		public PetMapController Pet
		{
			// Removes this controller as an observer and adds it back around the assignment, the
			// same pairing SetDoll uses.
			set
			{
				UnsubscribeToInsidePlayerData();

				_pet = value;

				SubscribeToInsidePlayerData();
			}
		}

		/// <summary>
		/// Paired with OnDisable, so an inactive doll gets no selection updates.
		/// </summary>
		private void OnEnable()
		{
			SubscribeToInsidePlayerData();
		}

		private void Awake()
		{
			// Stored and actual rotation both start at 180 degrees about Y, so a fresh doll
			// already faces the way it turns to on its first stop.
			_nextRotate = Quaternion.Euler(0f, 180f, 0f);
			this.gameObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}

		private void Start()
		{
			this.plane = MainGameFacade.Instance.Map;
			// Hooks SetDestination to the camera controller's tap event.
			MainGameFacade.Instance.MapCameraController.OnTapEventForHandler += this.SetDestination;
			this.posBase = base.transform.position;
		}

		// Check Selected Doll
		private void CheckSelected(int idDoll)
		{
			// Example: with active id 3, the doll with id 3 spawns a set-target burst and shows
			// its ring, and every other doll hides its ring. The burst is spawned again on each
			// notification that matches.
			if (idDoll == _dollData.id)
			{
				_isSelected = true;
				ShowEffectSetTarget();
				EnableEffectTargeting();
			}
			else
			{
				_isSelected = false;
				DisableEffectTargeting();
			}
		}

		private void OnDisable()
		{
			UnsubscribeToInsidePlayerData();
		}

		private void OnDestroy()
		{
			// The pet is a separate object, not a child of the doll, so it is destroyed here with
			// the doll.
			if (_pet != null)
				Destroy(_pet.gameObject, 0f);
		}

		// Enable Doll on Map as current Doll
		public void SetDoll(int idDoll)
		{
			// Observation is paused while the model and data are swapped. The state is set
			// straight to STAND without SetState, so no turn tween plays.
			UnsubscribeToInsidePlayerData();

			SetDollModel(idDoll);
			CheckSelected(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId());
			MainGameFacade.Instance.MapController.AddDollMapToDict(this);

			SubscribeToInsidePlayerData();

			this._currentState = DollMapController.DollMapState.STAND;
		}

		// Set Model
		private void SetDollModel(int idDoll)
		{
			// The previous model is destroyed before the new one is loaded by the doll's prefab
			// name.
			Destroy(_model, 0f);
			_dollData = MonoSingleton<DollManager>.Instance.GetDoll(idDoll);

			GameObject model = MonoSingleton<DollManager>.Instance.LoadDoll(_dollData.prefabName);

			if (model != null)
			{
				this._model = model;
				// Parented at the container's origin with identity rotation, so only the
				// container's transform places and turns the model.
				this._model.transform.parent = base.transform;
				this._model.transform.localPosition = Vector3.zero;
				this._model.transform.localRotation = Quaternion.identity;

				_animation = this._model.GetComponentInChildren<AnimationDollController>();

				if (_animation == null)
				{
					MonoLog.LogError(MonoLog.Channel.All, "DollMapController : Object no contains Animator");
				}
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "DollMapController : Prefab not found for dolls with ID " + idDoll);
			}
		}

		private void Update()
		{
			// Only RUN needs per-frame work: the pet-follow check and the arrival check.
			if (this._currentState == DollMapState.RUN)
			{
				if (this._pet != null && !this._pet.isFallow)
				{
					if (Mathf.Abs((base.transform.position - this._pet.transform.position).magnitude) > _distanceFollowing)
					{
						this._pet.SetFollow();
					}
				}

				// Arrival: with a stopping distance of 0.5 and a destination 0.3 away, the doll
				// switches to STAND.
				if (Mathf.Abs((_navMeshAgent.destination - base.transform.position).magnitude) < _navMeshAgent.stoppingDistance)
				{
					this.SetState(DollMapState.STAND, default(Vector3), default(Quaternion));
				}
			}
		}

		private void SetState(DollMapState state, Vector3 targetPosForRun = new Vector3(), Quaternion rotate = new Quaternion())
		{
			// if is turning, stop it
			StopAllCoroutines();
			if (this._tweenerTurn != null)
			{
				this._tweenerTurn.Kill();
			}

			// save last rotate
			if (state == DollMapController.DollMapState.RUN)
			{
				this._nextRotate = rotate;
			}


			switch (state)
			{
				case DollMapController.DollMapState.STAND:
					{
						// Setting the destination to the doll's own position halts the agent.
						_navMeshAgent.SetDestination(base.transform.position);
						this._animation.SetAnimationSpeed(1f);
						TurnToCamera(_nextRotate);
						_nextRotate = Quaternion.Euler(new Vector3(0f, 180f, 0f));
						this._currentState = state;
						break;
					}

				case DollMapController.DollMapState.RUN:
					{
						// The run animation speed tracks the agent speed scaled by _speedDelta.
						this._animation.SetAnimationSpeed(_navMeshAgent.speed / _speedDelta);
						_navMeshAgent.SetDestination(targetPosForRun);
						this._currentState = state;
						if (_animation == null)
						{
							MonoLog.LogError(MonoLog.Channel.All, "DollMapController : Object no contains Animator");
							return;
						}
						this._animation.PlayPatternRun();
						break;
					}
			}
		}

		public void ShowExclamation(bool isShow)
		{
			this._badge.ShowExclamation(isShow);
		}

		public void ShowBagde(GameTask task)
		{
			this._badge.Show(task);
		}

		public void ShowBagde(MotivationAction motivationAction, object param)
		{
			this._badge.Show(motivationAction, param);
		}

		/// <summary>
		/// A 0.5 second tween of localRotation with the run animation playing, then a wave when it
		/// completes; the tween removes itself when done.
		/// </summary>
		public void Rotate(Quaternion rotate)
		{
			float time = 0.5f;
			_animation.ResetAllTriggers();
			_animation.PlayAnimation(AnimationDoll.RUN);
			this._tweenerTurn = HOTween.To(this.transform, time, "localRotation", rotate);
			this._tweenerTurn.ApplyCallback(CallbackType.OnComplete, () =>
			{
				if (_animation == null)
				{
					MonoLog.LogError(MonoLog.Channel.All, "DollMapController : Object no contains Animator");
					return;
				}
				_animation.ResetAllTriggers();
				_animation.PlayAnimation(AnimationDoll.WAVEHAND);

			});
			_tweenerTurn.autoKillOnComplete = true;
		}

		/// <summary>
		/// Same turn as Rotate, but a default Quaternion returns at once and plays no animation.
		/// </summary>
		private void TurnToCamera(Quaternion rotate)
		{
			if (rotate == default(Quaternion)) return;
			float time = 0.5f;
			Quaternion r = rotate;
			_animation.ResetAllTriggers();
			_animation.PlayAnimation(AnimationDoll.RUN);
			_tweenerTurn = HOTween.To(this.transform, time, "localRotation", r);
			_tweenerTurn.ApplyCallback(CallbackType.OnComplete, () =>
			{
				if (_animation == null)
				{
					MonoLog.LogError(MonoLog.Channel.All, "DollMapController : Object no contains Animator");
					return;
				}
				_animation.ResetAllTriggers();
				_animation.PlayAnimation(AnimationDoll.WAVEHAND);
			});
			_tweenerTurn.autoKillOnComplete = true;

		}


		/// <summary>
		/// For a doll that is not purchased, the id only goes to the doll chooser. Otherwise the
		/// doll becomes active, and tasks, popups, badges and map movement are updated in this
		/// order.
		/// </summary>
		public void OnTapEvent(InputData e)
		{

			if (!MonoSingleton<PlayerDataController>.Instance.playerDataModel.CheckDollIsPurchased(this._dollData.id))
			{
				MainGameFacade.Instance.MapDollsController.OnClickNonPurchaseDoll(this._dollData.id);
				return;
			}
			
			MonoSingleton<InsideDataController>.Instance.insideDataModel.SetActiveDollId(this._dollData.id);
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapMapDoll();

			MonoSingleton<MotivationSystem>.Instance.ScheduleMotivatioFromTargetDoll(this._dollData.id);
			MonoSingleton<GameTaskController>.Instance.ExecutePopupDelayed();
			MonoSingleton<GameTaskController>.Instance.OnChangeDoll();
			MainGameFacade.Instance.MapDollsController.OnClickPurchaseDoll(this._dollData.id);
			
			// The motivation action runs only when no task series is active and the completed
			// series is absent or already COMPLITE_AND_PROCESSED.
			if (MonoSingleton<GameTaskController>.Instance.GetAnyActiveTasksSeries() == null)
			{
				if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite() == null || (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite() != null && MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite().State == GameTasksSeriesState.COMPLITE_AND_PROCESSED))
					MonoSingleton<MotivationSystem>.Instance.ExecuteMotivatioAction();
			}
		}

		/// <summary>
		/// Beyond the stopping distance the doll runs there and takes the rotation on arrival;
		/// closer than that, it only turns in place.
		/// </summary>
		public void SetDestination(Vector3 pos, Quaternion rotate)
		{
			if (Mathf.Abs((pos - base.transform.position).magnitude) > _navMeshAgent.stoppingDistance)
			{
				SetState(DollMapController.DollMapState.RUN, pos, rotate);
			}
			else
			{
				this._nextRotate = rotate;
				TurnToCamera(_nextRotate);
			}
		}

		public void SetDestination(InputData e)
		{
		}

		/// <summary>
		/// Casts from the main camera through the screen point onto the map's collider, up to 10000
		/// units. It returns Vector3.zero when there is no map or no hit, which cannot be told
		/// apart from a hit at the origin.
		/// </summary>
		public Vector3 get_world_pos(Vector2 screen_pos)
		{
			Vector3 v = new Vector3(0f, 0f, 0f);
			this.ray = Camera.main.ScreenPointToRay(screen_pos);
			if ((this.plane != null) && this.plane.collider.Raycast(this.ray, out this.hit, 10000f))
			{
				v = this.hit.point;
			}
			return v;
		}

		public void SetRotation(Quaternion rotation)
		{
			this.transform.localRotation = rotation;
		}

		public void SetDollEnable(bool state)
		{
			gameObject.SetActive(state);
		}

		public void SetDollPosition(Vector3 pos)
		{
			transform.position = pos;
		}

		public void RefreshPositionOnMap()
		{
			// Runs only while the obstacle is enabled. At 0.1 s steps it turns the obstacle off,
			// the agent on, the agent off and the obstacle on again, and a SetState within those
			// 0.4 s cancels the remaining steps.
			if (this._navMeshObstacle.enabled)
			{
				StartCoroutine(GameUtils.Waiting(0.1f, () => { _navMeshObstacle.enabled=false; }));
				StartCoroutine(GameUtils.Waiting(0.2f, () => { _navMeshAgent.enabled=true; }));
				StartCoroutine(GameUtils.Waiting(0.3f, () => { _navMeshAgent.enabled=false;}));
				StartCoroutine(GameUtils.Waiting(0.4f, () => { _navMeshObstacle.enabled=true;}));
			}
		}

		// Enable Effects Targeting

		public void EnableEffectTargeting()
		{
			if (this._currentEffectTargeting == null)
			{
				// Parented to the doll at the targeting point's local position, so it moves with
				// the doll.
				_currentEffectTargeting = Instantiate(ParticlesStorageMainGame.Instance.EffectDollInTarget, this._pointEffectTargeting.position, Quaternion.identity) as GameObject;
				_currentEffectTargeting.transform.parent = base.transform;
				_currentEffectTargeting.transform.localPosition = this._pointEffectTargeting.localPosition;

			}
			this._currentEffectTargeting.SetActive(true);
		}

		// Disable Effects Targeting

		public void DisableEffectTargeting()
		{
			if (_currentEffectTargeting != null)
			{
				_currentEffectTargeting.SetActive(false);

			}
		}

		// Show Effect Target
		private void ShowEffectDestination(Vector3 position)
		{
			SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectDollDestination, position);
		}

		// Show Effect Set Target
		private void ShowEffectSetTarget()
		{
			SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectDollSetTarget, this._pointEffectSetTarget.position);
		}

		// Show ChangeDoll Effect
		private void ShowEffectChangeDoll()
		{
			SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectChangeDoll, this._pointEffectChangeDoll.position);
		}

		public void ShowEffectSpawnDoll()
		{
			SpawnEffectInTransform(ParticlesStorageMainGame.Instance.EffectSpawnDoll, _pointEffectSpawnDoll);
		}

		// Show Spawn Effect
		private void SpawnEffectInPosition(UnityEngine.Object effect, Vector3 pos)
		{
			// Spawned effects are left unparented and destroyed after 5 seconds; a null effect is
			// ignored.
			if (effect != null)
			{
				GameObject go = Instantiate(effect, pos, Quaternion.identity) as GameObject;
				Destroy(go, 5f);
			}
		}

		/// <summary>
		/// The parameter shadows the component's transform, so the effect is attached to the given
		/// point and follows it until it is destroyed after 5 seconds.
		/// </summary>
		private void SpawnEffectInTransform(UnityEngine.Object effect, Transform transform)
		{
			if (effect != null)
			{
				GameObject go = Instantiate(effect, transform.position, Quaternion.identity) as GameObject;
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				Destroy(go, 5f);
			}
		}

		#region Subscribe

		private void SubscribeToInsidePlayerData()
		{
			MonoSingleton<InsideDataController>.Instance.insideDataModel.AddObserverToInsidePlayerData(this);
		}

		private void UnsubscribeToInsidePlayerData()
		{
			MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveObserverToInsidePlayerData(this);
		}

		public void Notify(InsidePlayerData insidePlayerData)
		{
			CheckSelected(insidePlayerData.activeDollId);
		}

		#endregion

		/// <summary>
		/// NONE until SetDoll sets STAND, and Update does nothing until the state is RUN.
		/// </summary>
		private enum DollMapState
		{
			NONE = 0,
			STAND,
			RUN
		}
	}
}

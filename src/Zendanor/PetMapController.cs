/*
 * Places a pet model on the map and makes it follow a doll using a NavMeshAgent. Update drives the
 * FOLLOW state by retargeting the agent at the doll every frame, and switches to STAND once the
 * pet is within stopping distance. STAND turns the pet back to a 180° yaw before playing idle. As
 * an observer of InsidePlayerData, Notify swaps the model for the active doll's pet and restarts
 * following, and disabling the object unsubscribes it.
 */
using UnityEngine;
using Zendanor.Core;
using CytaVan.Core;
using MiniGames;
using Holoville.HOTween;
using Zendanor.Data;
using Zendanor.Constants;
using Zendanor.Debugging;

namespace Zendanor
{
    public class PetMapController : MonoBehaviour, IObserverGeneric<InsidePlayerData>
    {
        private enum PetMapState
        {
            NONE, STAND, FOLLOW
        }
        /// <summary>
        /// Divisor that maps agent speed to run animation speed: an agent speed of 20 with the
        /// default of 10 plays the run at 2×.
        /// </summary>
        [SerializeField]
        private float _speedDelta = 10;
        public NavMeshAgent _navMeshAgent;
        public NavMeshObstacle _navMeshObstacle;

        private AnimationPetController _animation;
        public bool iselected;

        private GameObject _model;

        private PetMapState _currentState;
        private Pet _petData;
        private DollMapController _doll;

        private Tweener _tweenerTurn;

        public DollMapController Doll
        {
            set
            {
                _doll = value;

            }
        }

        /// <summary>
        /// True only while the state is FOLLOW.
        /// </summary>
        public bool isFallow
        {
            get
            {
                if (_currentState == PetMapState.FOLLOW)
                {
                    return true;
                }
                return false;
            }
        }

        void Start()
        {
            // A 180° yaw is also the rest rotation that STAND turns the pet back to.
            transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }

        void OnDisable()
        {
            UnsubscribeToInsidePlayerData();
        }

        public void SetPet(int idPet)
        {
            SetPetModel(idPet);
        }

        /// <summary>
        /// The id is passed to DollManager.GetDoll and that doll's pet is used. The old model is
        /// destroyed first. The loaded object is then parented under this transform with zero local
        /// position and rotation, and the animation controller is searched for only after
        /// parenting, so the controller on the new model can be found.
        /// </summary>
        private void SetPetModel(int idPet)
        {
            Destroy(_model, 0);
            _petData = MonoSingleton<DollManager>.Instance.GetDoll(idPet).pet;
            GameObject petModelPrefab = MonoSingleton<DollManager>.Instance.LoadPet(_petData.prefabName);
            if (petModelPrefab != null)
            {
                _model = petModelPrefab;
                _model.transform.parent = transform;
                _model.transform.localPosition = Vector3.zero;
                _model.transform.localRotation = Quaternion.identity;

                _animation = _model.GetComponentInChildren<AnimationPetController>();
                if (_animation == null)
                {
                    MonoLog.LogError(MonoLog.Channel.All, "PetMapController : Object no contains Animator");
                }
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "PetMapController : Prefab not found for dolls with ID " + idPet);
            }
        }


        void Update()
        {
            if (_currentState == PetMapState.FOLLOW)
            {
                // The destination is reset every frame so the pet tracks a moving doll; _doll must
                // be assigned before FOLLOW is entered.
                _navMeshAgent.SetDestination(_doll.transform.position);

                // Distance is measured from the pet to the agent's destination. With a stopping
                // distance of 2, a doll 1.5 units away switches the pet to STAND, and nothing in
                // Update restarts following after that.
                if (Mathf.Abs((_navMeshAgent.destination - transform.position).magnitude) < _navMeshAgent.stoppingDistance)
                {
                    SetState(PetMapState.STAND);
                }
            }
        }


        private void SetState(PetMapState state)
        {
            // Any running turn tween is killed first so it cannot keep rotating the pet after a
            // state change or play idle through its callback.
            if (_tweenerTurn != null)
            {
                _tweenerTurn.Kill();
            }

            switch (state)
            {
                case PetMapState.STAND:
                    {
                        _currentState = state;
                        if (_animation != null)
                        {
                            _animation.SetAnimationSpeed(1.0f);
                        }

                        // Only a pet that is off the rest rotation gets a turn tween, whose
                        // completion plays idle; otherwise idle plays at once.
                        if (transform.localRotation != Quaternion.Euler(new Vector3(0, 180, 0)))
                        {
                            TurnToCamera();
                        }
                        else
                        {
                            if (_animation == null)
                            {
                                MonoLog.LogError(MonoLog.Channel.All, "PetMapController : Object no contains Animator");
                                return;
                            }
                            _animation.PlayAnimation(AnimationPet.IDLE);
                        }

                        break;
                    }

                case PetMapState.FOLLOW:
                    {
                        // Without an animation controller the state change is abandoned, so the
                        // pet keeps its previous state.
                        if (_animation == null)
                        {
                            MonoLog.LogError(MonoLog.Channel.All, "PetMapController : Object no contains Animator");
                            return;
                        }
                        _animation.SetAnimationSpeed(_navMeshAgent.speed / _speedDelta);
                        _animation.PlayAnimation(AnimationPet.RUN);
                        _currentState = state;
                        break;
                    }
            }
        }

        private void TurnToCamera()
        {
            // A one-second tween back to a 180° yaw, removed automatically once it completes.
            float _duration = 1;
            Quaternion _goalRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            _tweenerTurn = HOTween.To(transform, _duration, "localRotation", _goalRotation);
            _tweenerTurn.ApplyCallback(CallbackType.OnComplete, () =>
               {
                   if (_animation == null)
                   {
                       MonoLog.LogError(MonoLog.Channel.All, "PetMapController : Object no contains Animator");
                       return;
                   }
                   _animation.PlayAnimation(AnimationPet.IDLE);
               });

            _tweenerTurn.autoKillOnComplete = true;
        }

        public void SetFollow()
        {
            SetState(PetMapState.FOLLOW);
        }

        public void SetPetEnable(bool state)
        {
            // Deactivating the object triggers OnDisable, which removes this pet from the player
            // data observers.
            gameObject.SetActive(state);
        }

        public void SetPetPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        private void SubscribeToInsidePlayerData()
        {
            InsideDataController.Instance.insideDataModel.AddObserverToInsidePlayerData(this);
        }

        private void UnsubscribeToInsidePlayerData()
        {
            InsideDataController.Instance.insideDataModel.RemoveObserverToInsidePlayerData(this);
        }

        /// <summary>
        /// Called through the player data observer list; the active doll's id selects the new model
        /// before following starts.
        /// </summary>
        public void Notify(InsidePlayerData insidePlayerData)
        {
            SetPetModel(insidePlayerData.activeDollId);
            SetState(PetMapState.FOLLOW);
        }

    }
}

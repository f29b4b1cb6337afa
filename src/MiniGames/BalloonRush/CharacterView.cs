/*
 * The doll-and-balloon body. A rigidbody is lifted by PushUp and pulled down by gravity, and
 * FixedUpdate caps its speed each physics step. Pausing turns off gravity and freezes the body.
 * The view also owns the vulnerability flag, which SetInvulnerableForSec clears for a time.
 * SetBlink flickers the balloon mesh while the doll blinks. Start may be called early from the
 * IsPaused setter, so it is written to run only once.
 */
using System.Collections;

namespace MiniGames.BalloonRush
{
    using Zendanor;
    using MiniGames.BalloonRush.Map;
    using UnityEngine;


    public class CharacterView : MonoBehaviour
    {
        

        public  GameObject PosEffectCollide { get { return _posEffectCollide; } }

        [SerializeField]
        private GameObject _posEffectCollide;

        public  GameObject Baloon { get { return _balloon; } }

        [SerializeField]
        private GameObject _balloon;

        public  GameObject BaloonModel { get { return _balloonModel; } }

        [SerializeField]
        private GameObject _balloonModel;

        private Rigidbody mRigidbody;
        private DollController _dollController;
        private MeshRenderer _mrBaloon;
        private Color originColor;
        /// <summary>
        /// Guards Start so that an early call from IsPaused and Unity's own call do not initialise
        /// twice.
        /// </summary>
        private bool didStart;
        private readonly float MAX_SPEED_UP = 4;
        private readonly float MAX_SPEED_DOWN = 3;
        private bool IsPushUp;
        private bool vulnarable = true;
        public bool IsPaused
        {
            set
            {
                // Pause may be set before Unity calls Start; initialising here ensures mRigidbody
                // exists.
                if (!didStart) Start();
                if (mRigidbody)
                {
                    mRigidbody.useGravity = !value;
                    if (value)
                    {
                        mRigidbody.constraints =
                        RigidbodyConstraints.FreezeAll;
                    }
                    else
                    {
                        // All position and rotation axes stay frozen except Y position, so the
                        // body can only move vertically.
                        mRigidbody.constraints = RigidbodyConstraints.FreezeAll &
                            ~(RigidbodyConstraints.FreezePositionY);
                    }
                }
            }

        }

        void Start()
        {
            if (didStart)
            {
                return;
            }
            mRigidbody = rigidbody;
            didStart = true;
            _mrBaloon = BaloonModel.GetComponent<MeshRenderer>();
            _dollController = Baloon.GetComponentInChildren<DollController>();
            _dollController.Animation.PlayMGBRAnimation(AnimationDollMGBR.MGBRStand);
        }

        void OnDisabled()
        {
            renderer.sharedMaterial.color = originColor;
        }

        /// <summary>
        /// The whole velocity is rescaled, not just y; e.g. (0,6,0) becomes (0,4,0). The downward
        /// cap is skipped in a step right after a push, and IsPushUp is cleared every physics step.
        /// </summary>
        void FixedUpdate()
        {
            if (rigidbody.velocity.y > MAX_SPEED_UP)
            {
                rigidbody.velocity = rigidbody.velocity.normalized * MAX_SPEED_UP;
            }
            else if (rigidbody.velocity.y < -MAX_SPEED_DOWN && !IsPushUp)
            {
                rigidbody.velocity = rigidbody.velocity.normalized * MAX_SPEED_DOWN;
            }
            IsPushUp = false;
        }


        /// <summary>
        /// The force is scaled by deltaTime as a velocity change; e.g. 48 at deltaTime 0.02 adds
        /// 0.96 units/s upward. The controller passes 48 times its factor, and a border bounce
        /// passes 110.
        /// </summary>
        public void PushUp(float value = 36)
        {
            if (mRigidbody)
            {
                mRigidbody.AddForce(Vector3.up * value * Time.deltaTime, ForceMode.VelocityChange);
                IsPushUp = true;
                _dollController.Animation.PlayMGBRAnimation(AnimationDollMGBR.MGBRUp);
            }
        }

        public bool Vulnarable { get { return vulnarable; } }
        /// <summary>
        /// Does nothing before Start has set mRigidbody; the flag is restored by the named
        /// coroutine after sec seconds.
        /// </summary>
        public void SetInvulnerableForSec(float sec)
        {
            if (mRigidbody != null)
            {
                vulnarable = false;
                StartCoroutine("SetVulnarableIn", sec);
            }
        }

        IEnumerator SetVulnarableIn(float sec)
        {
            yield return new WaitForSeconds(sec);
            vulnarable = true;
            yield break;
        }
        /// <summary>
        /// Always stops any running blink and leaves the mesh visible; with isEnable it restarts
        /// blinking for sec seconds.
        /// </summary>
        public void SetBlink(bool isEnable, float sec = 0)
        {
            StopCoroutine("Blinking");
            _dollController.SetBlink(false);
            if (_mrBaloon == null)
            {
                return;
            }
            _mrBaloon.enabled = true;
            if (isEnable)
            {
                StartCoroutine("Blinking", sec);
                _dollController.SetBlink(true, sec);
                
            }
        }

        /// <summary>
        /// Toggles every 0.15 s while the timer is below sec; e.g. sec 1 gives seven toggles (timer
        /// 0 to 0.9), and the mesh is then forced visible.
        /// </summary>
        IEnumerator Blinking(float sec)
        {
            if (_mrBaloon != null)
            {
                float timer = 0f;
                while (timer < sec)
                {
                    _mrBaloon.enabled = !_mrBaloon.enabled;
                    yield return new WaitForSeconds(0.15f);
                    timer += 0.15f;
                }
                _mrBaloon.enabled = true;
            }
           
            // After blinking, this waits sec more seconds, so vulnerability returns about 2 × sec
            // after the blink starts.
            yield return new WaitForSeconds(sec);
            vulnarable = true;
            yield break;
        }

        void OnCollisionEnter(Collision collision)
        {

            // Hitting a Border gives a strong upward kick of 110 instead of the usual push.
            if (collision.gameObject.GetComponent<Border>() != null)
            {
                PushUp(110f);
            }
        }

        /// <summary>
        /// The parameter hides the component's own transform; the effect is parented to the given
        /// one at its origin and destroyed after 5 s.
        /// </summary>
        void SpawnEffectInTransform(Object effect, Transform transform)
        {
            if (effect != null)
            {
                GameObject go = Instantiate(effect, transform.position, Quaternion.identity) as GameObject;
                go.transform.parent = transform; //назначаем родителя
                go.transform.localPosition = Vector3.zero;
                Destroy(go, 5f);//время существования
            }
        }
    }
}

/*
 * Passes each ball collision on to BallController.OnBallReflect, which sends the ball back and
 * scores the return. It also forwards pause to the doll's animator.
 */
using UnityEngine;
using Zendanor;
using Zendanor.Constants;
using CytaVan.Core;



namespace MiniGames.Ball
{
    public class DollReflectScript : MonoBehaviour
    {
        private AnimationDollControllerExpansion doll;

        public bool IsPaused
        {
            set
            {
                doll.IsPaused = value;
            }
        }

        /// <summary>
        /// The animator is found among the children here, so IsPaused must not be set before Start
        /// has run.
        /// </summary>
        void Start ()
        {
            doll = GetComponentInChildren<AnimationDollControllerExpansion>();
        }
    
        void OnCollisionEnter(Collision collision)
        {
            GameObject child = collision.gameObject;
            if (child != null)
            {
                BallController ball = child.GetComponent<BallController>();
                if (ball != null)
                {
                    Vector3 contact = collision.contacts[0].point;

                    ball.OnBallReflect(contact);
                }
            }
        }
    }
}

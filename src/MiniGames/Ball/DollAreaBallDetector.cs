/*
 * Plays the doll's kick animation when the ball enters this trigger and briefly widens the doll's
 * collider so the ball meets it.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor;

namespace MiniGames.Ball
{
    public class DollAreaBallDetector : MonoBehaviour
    {
        AnimationDollControllerExpansion doll;
        [SerializeField]
        CapsuleCollider DollCollider;

        float OriginColliderRadius = 0;
        void Start()
        {
            doll = DollCollider.GetComponentInChildren<AnimationDollControllerExpansion>();
            OriginColliderRadius = DollCollider.radius;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<BallController>() == null)
            {
                return;
            }
            float y = other.transform.position.y;

            // The ball's world y chooses the swing: above 0.6 kicks up, above -0.1 kicks middle,
            // otherwise kicks down. A ball at 0.3 plays the middle kick.
            if (y > 0.6f  ) doll.PlayMGBAnimation(AnimationDollMGB.MGBKickUp    );
            else
            if (y > -0.1f ) doll.PlayMGBAnimation(AnimationDollMGB.MGBKickMiddle);
            else            doll.PlayMGBAnimation(AnimationDollMGB.MGBKickDown  );

            // The two delayed calls widen the doll collider to 1.4 times its start radius, then
            // restore it. The start radius is read once in Start, so overlapping entries always
            // restore the same value.
            StartCoroutine(GameUtils.Waiting(0.3f, () => DollCollider.radius = OriginColliderRadius*1.4f));
            StartCoroutine(GameUtils.Waiting(0.5f, () => DollCollider.radius = OriginColliderRadius     ));

            Debug.Log("DollAreaBallDetector :: OnTriggerEnter position = " + y);
        }
    }
}

/*
 * Reports each ball collision with the floor to BallController.OnDrop, which ends the streak only
 * when the ball's state allows a drop.
 */
using UnityEngine;
using CytaVan.Core;



namespace MiniGames.Ball.Map
{
    public class FloorBorderScript : MonoBehaviour
    {
        void OnCollisionEnter(Collision collision)
        {
            GameObject child = collision.gameObject;
            if (child != null)
            {
                BallController ball = child.GetComponent<BallController>();
                if (ball != null)
                    ball.OnDrop();
            }
        }
    }
}

/*
 * Sends a ball that collides with this border through BallController.OnLeaveField, which resets it
 * and ends its streak; every collision is logged.
 */
using UnityEngine;
using CytaVan.Core;

namespace MiniGames.Ball.Map
{
public class BorderGameTerminator : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("BorderGameTerminator :: OnCollisionEnter " + collision.gameObject.name);
        GameObject child = collision.gameObject;
        if (child != null) {
            MiniGames.Ball.BallController ball = child.GetComponent<MiniGames.Ball.BallController>();
            if (ball != null) {
                ball.OnLeaveField();
            }
        }   
    }
}
}

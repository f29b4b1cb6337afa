/*
 * Plays a clip from the ball sound set for hits; the drop variant passes an extra 0.3 to PlayFx.
 */
using UnityEngine;
using Zendanor;
using Zendanor.Constants;

namespace MiniGames.Ball
{
[System.Serializable]
public class MG5MusicManager : MGMusicManager
{
    [SerializeField]
    AudioClip[] ball;

    public void PlayBallHit()
    {
        PlayFx(ball);
    }

    public void PlayBallDrop()
    {
        PlayFx(ball, 0.3f);
    }
}
}

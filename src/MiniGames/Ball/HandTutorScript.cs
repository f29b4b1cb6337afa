/*
 * Moves a hint hand from its own start position to the position of its first child, either once or
 * in an endless loop. AnimateOnce shows the hand, eases it across in 1.3 s and hides it again.
 * AnimateLoop repeats a 1.2 s move until it is turned off. IsPaused pauses or resumes whichever
 * tween exists.
 */
using UnityEngine;

namespace MiniGames.Ball
{
public class HandTutorScript : MonoBehaviour
{
    private Vector3 OriginPosition;
    private Vector3 ToPosition;
    private Transform mTransform;
    private bool isPaused = false;
    public bool IsPaused
    {
        set
        {
            isPaused = value;
            if (translateAnimation != null)
            {
                if (value) translateAnimation.Pause();
                else translateAnimation.Play();
            }
            if (sequence != null)
            {
                if (value) sequence.Pause();
                else sequence.Play();
            }
        }
    }

    void Start ()
    {
        mTransform = transform;
        OriginPosition = mTransform.position;
        ToPosition = mTransform.GetChild(0).position;
    }

    Holoville.HOTween.Tweener translateAnimation;
    /// <summary>
    /// A running tween makes this call do nothing. A paused one is discarded, and the move starts
    /// again from the origin.
    /// </summary>
    public void AnimateOnce()
    {
        if (translateAnimation != null)
        {
            if (translateAnimation.isPaused)
            {
                translateAnimation.Kill(); translateAnimation = null;
            }
            else
                return;
        }
        mTransform.position = OriginPosition;
        gameObject.SetActive(true);
        translateAnimation = Holoville.HOTween.HOTween.To(mTransform, 1.3f, "position", ToPosition, false, Holoville.HOTween.EaseType.EaseOutExpo, 0);
        translateAnimation.ApplyCallback(Holoville.HOTween.CallbackType.OnComplete, () =>
        {
            gameObject.SetActive(false);
            translateAnimation = null;
        });
    }

    Holoville.HOTween.Tweener sequence;

    /// <summary>
    /// Passing false kills the loop and hides the hand; starting the loop neither activates the
    /// object nor moves it back to the origin.
    /// </summary>
    public void AnimateLoop(bool animate = true)
    {
        if (!animate)
        {
            StopFirstAnimation();
            return;
        }

        Holoville.HOTween.TweenParms p = new Holoville.HOTween.TweenParms().Loops(-1, Holoville.HOTween.LoopType.Restart).Prop("position", ToPosition);
        sequence = Holoville.HOTween.HOTween.To(mTransform, 1.2f, p);
    }

    void StopFirstAnimation()
    {
        if (sequence != null)
        {
            sequence.Kill(); sequence = null;
            gameObject.SetActive(false);
        }
    }
}
}

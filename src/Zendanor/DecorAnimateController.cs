/*
 * Reacts to a tap on a decor piece in one of two modes chosen in the inspector: it either fires
 * the Animator's isActive trigger or runs the animation faster for two seconds, with a flag
 * blocking overlapping speed-ups.
 */
using UnityEngine;
using System.Collections;

namespace Zendanor
{

    public class DecorAnimateController : MonoBehaviour
    {
        private const string TRIGGER_ACTION = "isActive";

        [SerializeField]
        private bool              _isChangeSpeed;
        [SerializeField]
        private Animator          _animator;
        [SerializeField]
        private float             _deltaSpeedChange = 2.0f;

        private bool              _isPlayed;

        /**
         * Call on tap decor
         */ 
        public void OnTapEvent()
        {
            if(_animator != null)
            {
                if(_isChangeSpeed)
                {
                    // Taps during a running boost are ignored rather than restarting the timer.
                    if (!_isPlayed)
                        StartCoroutine("ChangeSpeedAnimations");
                }
                else
                {
                    _animator.SetTrigger(TRIGGER_ACTION);
                }
            }
        }

        /**
         * Change speed animations
         */ 
        private IEnumerator ChangeSpeedAnimations()
        {
            // With the default 2.0 the animation plays twice as fast; afterwards speed returns to
            // 1, not to any earlier value.
            _animator.speed = _deltaSpeedChange;
            _isPlayed = true;
            yield return new WaitForSeconds(2.0f);
            _animator.speed = 1;
            _isPlayed = false;
        }
    }
}

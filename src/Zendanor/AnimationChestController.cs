/*
 * Animator-driven control of a chest. On Awake the base class finds an Animator among its
 * children, records its speed so IsPaused can freeze it at 0 and later restore it, then calls
 * OnAwake for subclasses. The chest controller fires each trigger only when the current state on
 * layer 0 carries one of the allowed tags. It clears every trigger first, so only the new request
 * stays queued.
 */
using UnityEngine;

namespace Zendanor
{
    public class AnimationCharControllerBase : MonoBehaviour
    {
        #region Private
        protected Animator _animator;
        #endregion

        #region Cool Stuff
        public bool IsPaused {
            // Write-only: true sets the speed to 0, and false puts back the speed read in Awake.
            set { SetAnimationSpeed(value ? 0 : OriginAnimationSpeed); }
        }

        void Awake()
        {
            _animator = GetComponentInChildren<Animator>();
            if (_animator == null) {
                Zendanor.Debugging.MonoLog.LogError (
                    Zendanor.Debugging.MonoLog.Channel.All, 
                    "AnimationPetController : Object no contains Animator");
            }
            OriginAnimationSpeed = _animator.speed;
            OnAwake ();
        }

        protected virtual void OnAwake()
        {
        }
            
        public void SetAnimationSpeed(float speed)
        {
            _animator.speed = speed;
        }
        private float OriginAnimationSpeed;
        #endregion
    }

	public class AnimationChestController : AnimationCharControllerBase {
        
        #region Play Animations
		public void PlayIdleClose()
		{
			// Closing is accepted only from IdleSwing or Rotate states; calls from any other
			// state, including IdleClose itself, are ignored.
			if(_animator.GetCurrentAnimatorStateInfo(0).IsTag("IdleSwing") ||
				_animator.GetCurrentAnimatorStateInfo(0).IsTag("Rotate"))
			{				
				ResetAllTriggers();
				_animator.SetTrigger("isIdleClose");
			}
		}

		public void PlayRotate()
		{
			if(_animator.GetCurrentAnimatorStateInfo(0).IsTag("IdleClose") || 
				_animator.GetCurrentAnimatorStateInfo(0).IsTag("IdleSwing"))
			{				
				ResetAllTriggers();
				_animator.SetTrigger("isRotate");
			}
		}

		public void PlaySwing()
		{
			if(_animator.GetCurrentAnimatorStateInfo(0).IsTag("IdleClose") || 
				_animator.GetCurrentAnimatorStateInfo(0).IsTag("Rotate"))
			{				
				ResetAllTriggers();
				_animator.SetTrigger("isSwing");
			}
		}

		/// <summary>
		/// Play opening animation
		/// </summary>
		public void PlayOpening()
		{
			// Opening is accepted from any of the three tagged states.
			if(_animator.GetCurrentAnimatorStateInfo(0).IsTag("IdleSwing") || 
				_animator.GetCurrentAnimatorStateInfo(0).IsTag("Rotate") || 
				_animator.GetCurrentAnimatorStateInfo(0).IsTag("IdleClose"))
			{				
				ResetAllTriggers();
				_animator.SetTrigger("isOpening");
			}
		}
        #endregion

        #region Cool Stuff Private
		/// <summary>
		/// Without this, a trigger set earlier and not yet used could fire a transition after the
		/// new one.
		/// </summary>
		private void ResetAllTriggers()
		{
			_animator.ResetTrigger("isIdleClose");
			_animator.ResetTrigger("isIdleOpen");
			_animator.ResetTrigger("isRotate");
			_animator.ResetTrigger("isSwing");
			_animator.ResetTrigger("isOpening");
		}
        #endregion
    }
}

/*
 * Bobs an obstacle endlessly between a shared start point and the position of the 'to' child,
 * while spinning it about Y and driving a child pet animator. OnShow restarts both tweens from the
 * start pose. IsPaused freezes and resumes the tweens and the animator together.
 */
using UnityEngine;
using MiniGames.BalloonRush.Map;
using Holoville.HOTween.Core;
using CytaVan.Core;
using Holoville.HOTween;

namespace MiniGames.BalloonRush.Map
{
	public class AnimateJumpingObstacle : MonoBehaviour 
	{
		[SerializeField]
		private Transform to;
		[SerializeField]
		private GameObject _model;
		
		public float AnimationTime = 1f;
		
		/// <summary>
		/// Every instance shares this value. The first Start that finds it at zero records its own
		/// local position, and later instances snap to it.
		/// </summary>
		private static Vector3 origin;
		
		private Vector3 target;
		
		private Transform mTransform;
		
		private Zendanor.AnimationPetController animator;
		
		private Tweener animationTween;
		private Tweener animationTweenRotation;
		
		public OnAnimationStepEvent OnAnimationStep;
		
		public delegate void OnAnimationStepEvent();
		
		private bool _isPaised;
		
		public bool IsPaused
		{
			
			set {
				if(value) {
					if(animationTween != null) {
						animationTween.Pause();
					}
					if(animationTweenRotation != null) {
						animationTweenRotation.Pause();
					}
					animator.IsPaused = true;
					
				}
				else {
					if(animationTween != null) {
						animationTween.Play();
					}
					if(animationTweenRotation != null) {
						animationTweenRotation.Play();
					}
					animator.IsPaused = false;
				}
				
				_isPaised = value;
			}
		}
		
		public void OnShow() {
			
			// OnShow can run before Unity calls Start, so setup is forced here; otherwise
			// mTransform and target would be unset.
			if(mTransform == null) Start();
			mTransform.localPosition = origin;
			
			
			if(animationTween != null) {
				animationTween.Kill();
				animationTween = null;
			}
			StopCoroutine ("RandomJumping");
			
			TweenParms parms = new TweenParms();
			parms.Prop("localPosition", target);
			parms.Loops(-1, LoopType.Yoyo);
			
			parms.Ease(EaseType.EaseOutSine);
			
			animationTween = HOTween.To(mTransform, AnimationTime, parms);
			
			int counter = 1;
			
			// OnStepComplete fires on each half of the yoyo. counter is 1 on the outward step and
			// 2 on the return, so listeners run each time the obstacle comes back to the start
			// point.
			animationTween.ApplyCallback(CallbackType.OnStepComplete, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(() => {
				if(counter++ % 2 == 0 && OnAnimationStep != null) OnAnimationStep();
			}));
			
			if(animationTweenRotation != null) {
				animationTweenRotation.Kill();
				animationTweenRotation = null;
			}
			mTransform.localRotation = Quaternion.identity;
			TweenParms parmsRotation = new TweenParms();
			// The end rotation stops just short of 360 degrees because a full turn is the same
			// quaternion as identity and would show no rotation.
			parmsRotation.Prop ("localRotation", Quaternion.Euler (new Vector3(0, 359.9f, 0)), useSpeedAsDuration: true);
			parmsRotation.Loops(-1, LoopType.Restart);
			
			parmsRotation.Ease(EaseType.Linear);
			
			animationTweenRotation = HOTween.To(mTransform, 3f, parmsRotation);
			
			animator.PlayAnimation(Zendanor.Constants.AnimationPet.IDLE1);
			
		}
		
		void Start()
		{
			transform.localRotation = Quaternion.identity;
			
			mTransform = transform;
			
			if (origin == Vector3.zero) origin = mTransform.localPosition;
			else mTransform.localPosition = origin;
			target = to.localPosition;
			
			animator = GetComponentInChildren<Zendanor.AnimationPetController>();
		}
	}
}

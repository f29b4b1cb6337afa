/*
 * Obstacle that replays its jumping animation whenever it is shown. When randomJumpingPosition is
 * set, it also jumps to a new x after each animation cycle.
 */
using MiniGames.BalloonRush.Map;
using UnityEngine;

namespace MiniGames.BalloonRush.Map
{
	public class MapAnimatedObstacle : MapObstacle
	{
		[SerializeField]
		private AnimateJumpingObstacle animatable;
		
		[SerializeField]
		private bool randomJumpingPosition;
		
		private Transform mTransform;
		
		public bool IsPaused
		{
			set {
				animatable.IsPaused = value;
			}
		}
		
		// Use this for initialization
		void Start () {
			mTransform = transform;
			
			OnShow();
			
			if(randomJumpingPosition) {
				animatable.OnAnimationStep += OnAnimationStep;
			}
		}
		
		public override void OnShow ()
		{
			base.OnShow ();
			animatable.OnShow();
		}
		
		private void OnAnimationStep() {
			
			float random = Random.Range (-5f, 5f);
			// Only local x changes, to a value in [-5, 5]: x 2 and random -3 give 2 + (-5) = -3,
			// while y and z stay the same.
			mTransform.localPosition = mTransform.localPosition + Vector3.right * (random - mTransform.localPosition.x);
		}
	}
}

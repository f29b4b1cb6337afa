/*
 * Conveyor belt animation that runs only while it is both active and unpaused; Animate(bool) and
 * Pause(bool) each record one flag and then apply the combined state.
 */
using UnityEngine;
using Zendanor;


namespace MiniGames.Pancakes.Pancake
{
	public class ConveyerScript : AnimatorItemController {

		private const float DEFAULT_SPEED = -0.5f;
		
		private UVScroller conveerScroller;
		
		private bool IsActive;
		
		private bool IsPaused;
		
		public override void Init (GameObject item)
		{
			base.Init(item);
			conveerScroller = GetComponentInChildren<UVScroller>();
		}
		
		public override void Animate(bool active)
		{
			
			IsActive = active;
			
			Animate();
		}
		
		public override void Pause(bool Pause)
		{
			IsPaused = Pause;
			
			Animate();
		}
		
		private void Animate()
		{
			conveerScroller.speedX = IsActive && !IsPaused ? DEFAULT_SPEED : 0;
			
			base.Pause(!IsActive || IsPaused);
		}
		
		/// <summary>
		/// Calls base.Animate(true) before clearing IsActive, so the belt ends stopped with the
		/// base animation paused.
		/// </summary>
		public override void Reset ()
		{
			base.Reset();
			base.Animate(true);
			
			IsActive = false;
			
			Animate();
		}
	}
}

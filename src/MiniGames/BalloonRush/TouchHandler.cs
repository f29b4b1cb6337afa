/*
 * Turns mouse button 0 into hero control every frame. Press and release go to the lift button;
 * while held, the initial-touch handler fires and the hero is pushed up, and when not held
 * OnPushDown is called each frame. The hero is assigned by GameControllerBR.StartGame.
 */
using UnityEngine;

namespace MiniGames.BalloonRush
{
	public class TouchHandler : MonoBehaviour
	{
		public delegate bool OnInitialTouchEvent();

		public CharecterController charecter;

		[SerializeField]
		private LiftButtonScript liftButton;

		private bool IsMouseHold;

		public OnInitialTouchEvent OnInitialTouch;

		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				IsMouseHold = true;
				liftButton.OnPressDown();
			}
			if (Input.GetMouseButtonUp(0))
			{
				IsMouseHold = false;
				liftButton.OnClick();
			}
			if (IsMouseHold)
			{
				if (OnInitialTouch != null)
				{
					OnInitialTouch();
				}
				if (charecter != null)
				{
					charecter.PushUp();
				}
			}
			else if (charecter != null)
			{
				charecter.OnPushDown();
			}
		}
	}
}

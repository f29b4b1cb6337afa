/*
 * Maps a swipe in the Pancakes game to a single-axis unit direction and hands it to the box area
 * controller.
 */
using UnityEngine;
using MiniGames;

namespace Zendanor
{
	public class InputLogicPan : InputLogicMG
	{
		private MiniGames.Pancakes.Box.BoxAreaController gameGridController;

		protected override void OnStart()
		{
			// The base controller must be a GameControllerPancakes for this cast.
			gameGridController = ((MiniGames.Pancakes.GameControllerPancakes)_controller).getBoxAreaController();
		}

		public override void OnSwipeRedirect(InputData event_data)
		{
			Vector3 start = event_data.StartPos;
			Vector3 end = event_data.Pos;

			float x = end.x - start.x;
			float y = end.y - start.y;
		
			float norm_x = Mathf.Abs(x);
			float norm_y = Mathf.Abs(y);
			// The larger axis wins and ties go to vertical; for example, a move of (30, -10) gives
			// (1, 0) and (10, -10) gives (0, -1).
			Vector2 swap_dir = (norm_x > norm_y) ? new Vector2(x / norm_x, 0) : new Vector2(0, y / norm_y);
		
			gameGridController.ProcessSwipe(swap_dir);
		}
	}
}

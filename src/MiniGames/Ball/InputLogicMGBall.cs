/*
 * Turns a drag on the ball into a kick. The drag's start and current screen points are converted
 * to world space, and their normalized difference goes to OnUserKick, where only a leftward drag
 * sends the ball toward the doll.
 */
using Zendanor;
using UnityEngine;

namespace MiniGames.Ball
{
	public class InputLogicMGBall : InputLogicMG {
		public override void OnDragRedirect(Zendanor.InputData event_data)
        {
			if (event_data.Obj != null)
            {
                BallController BallController = event_data.Obj.GetComponent<BallController>();
                if (BallController != null)
                {
                    Vector3 clickedPos2 = Camera.main.ScreenToWorldPoint(event_data.Pos);
                    Vector3 clickedPos1 = Camera.main.ScreenToWorldPoint(event_data.StartPos);

                    BallController.OnUserKick((clickedPos2 - clickedPos1).normalized);
                }
			}
		}
    }
}

/*
 * What a lane of a spawned map column holds; EMPTY (0) is an unfilled lane.
 */
namespace MiniGames.BalloonRush.Map
{
	public enum MapItemEnum
	{
		EMPTY,
		OBSTACLE,
		OBSTACLE_DOUBLE,
		BONUS,
		ASSISTANT
	}
}

/*
 * Balloon Rush difficulty zones.
 */
namespace MiniGames.BalloonRush
{
	public enum BRDifficulty
	{
		EASY,
		HARD
	}
}

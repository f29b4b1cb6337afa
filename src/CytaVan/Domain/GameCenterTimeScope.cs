/*
 * The time span of the scores a leaderboard screen shows.
 */
namespace CytaVan.Domain
{
	public enum GameCenterTimeScope
	{
		AllTime
	}
}

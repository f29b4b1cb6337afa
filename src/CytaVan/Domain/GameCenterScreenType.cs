/*
 * Which games-service screen to open.
 */
namespace CytaVan.Domain
{
	public enum GameCenterScreenType
	{
		Leaderboards,
		Achievements
	}
}

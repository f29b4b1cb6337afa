/*
 * Bonus and currency kinds; the numbers match AwardEnum's first four.
 */
namespace MiniGames
{
	public enum BonusType
	{
		COOKIE,
		GEM,
		TIME,
		LIFE
	}
}

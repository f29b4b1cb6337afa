/*
 * Kinds of award. COOKIE, GEM, TIME and LIFE share their numbers with BonusType (AwardEnumUtils casts).
 */
namespace MiniGames
{
	public enum AwardEnum
	{
		COOKIE,
		GEM,
		TIME,
		LIFE,
		EXP,
		POWERUP,
		TEXT,
		PRODUCT
	}
}

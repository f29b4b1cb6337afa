/*
 * Box colours. A level with n colours uses the first n, so the four balloon colours come first;
 * MULTI stands for all colours (no balloon locked).
 */
namespace MiniGames.PetRescue
{
	public enum ColorEnum
	{
		BLUE,
		RED,
		GREEN,
		YELLOW,
		ORANGE,
		PURPLE,
		MULTI
	}
}

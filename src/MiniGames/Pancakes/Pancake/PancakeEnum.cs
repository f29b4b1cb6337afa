/*
 * Pancake kinds; a random cake is one of the first four (0 to 3), NONE is none.
 */
namespace MiniGames.Pancakes.Pancake
{
	public enum PancakeEnum
	{
		COMMON,
		BERRY,
		SYRUP,
		BERRYSYRUP,
		NONE
	}
}

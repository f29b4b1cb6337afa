/*
 * Pancake ingredients. The first five (0 to 4) are the board's; MIXER is the bought power-up.
 */
namespace MiniGames.Pancakes
{
	public enum IngredientEnum
	{
		EGG,
		FLOUR,
		WATER,
		SYRUP,
		BERRY,
		MIXER
	}
}

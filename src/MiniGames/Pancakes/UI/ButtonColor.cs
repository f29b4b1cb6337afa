/*
 * Shop button colours.
 */
namespace MiniGames.Pancakes.UI
{
	public enum ButtonColor
	{
		PINK,
		RED
	}
}

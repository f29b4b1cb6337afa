/*
 * The five mini-games; the numbers are the game ids in task parameters and icon names.
 */
namespace MiniGames
{
	public enum MiniGameEnum
	{
		NONE = 0,
		Pancakes = 1,
		PetRescue = 2,
		BalloonRush = 3,
		WheelLaunch = 4,
		Ball = 5
	}
}

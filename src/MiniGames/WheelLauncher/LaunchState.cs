/*
 * Stages of one doll launch, in order.
 */
namespace MiniGames.WheelLauncher
{
	public enum LaunchState
	{
		NONE,
		READY,
		SPINNING,
		FLIGHT,
		FLIGHT_WITH_CAMERA,
		LANDING,
		LANDED,
		WIN
	}
}

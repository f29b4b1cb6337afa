/*
 * What the last score award does once passed: nothing, repeat as it is, double, or grow by one.
 */
namespace MiniGames
{
	public enum RepeatAwardAfterMax
	{
		NOACTION,
		KEEP_SAME,
		X_2,
		INCREASE_BY_1
	}
}

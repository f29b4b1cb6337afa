/*
 * State of a GCChallenge. The Google Play service raises no challenges, so no state is ever set.
 */
namespace CytaVan.Domain
{
	public enum GCChallengeState
	{
	}
}

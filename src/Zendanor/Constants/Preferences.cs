/*
 * Preference key strings; MINIGAME_BEST_SCORE holds a {0} slot, so string.Format gives one key per
 * value.
 */
namespace Zendanor.Constants
{ 
	public class Preferences
	{
		public const string FIRST_START = "FIRST_START";
		public const string MINIGAME_BEST_SCORE = "MINIGAME_BEST_SCORE_{0}";
        public const string INAPPS_INITIALIZED = "INAPPS_INITIALIZED2";
		public const string GC_UNPROCESSED_ACHIEVMENTS = "GC_UNPROCESSED_ACHIEVMENTS";
	}
}

/*
 * Names shared by the Pet Rescue scripts: spawn pool names, prefab names spawned from those pools,
 * a default balloon count and preference keys for balloon counts.
 */
namespace MiniGames.PetRescue
{
    /// <summary>
    /// Set of constants for the mini-game "Pet Rescue"
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Pools are fetched by these exact strings with TryGetValue, so a mismatch leaves the
        /// caller's pool reference null.
        /// </summary>
        public const string POOL_NAME_CUBES = "mgRPpoolCubes";
        public const string POOL_NAME_PROGRESS = "mgRPpoolProgress";
        public const string POOL_NAME_PETS = "mgPRpoolPets";

        public const string POOL_CUBE = "Cube";
        public const string POOL_BONUS = "bonusCell";
        public const string POOL_PET = "pet_loader";
        public const string POOL_PROGRESS_CUBE = "ProgressCell";
        public const string POOL_PROGRESS_PET = "pet_progresscell";
        public const string POOL_PROGRESS_BONUS = "bonus_progressCell";

        public const int DEFAULT_BALLOONS_NUMBER = 5;

        public class Prefs
        {
            public const string BALLOONS_BLUE = "BALLOONS_BLUE_COUNT";
            public const string BALLOONS_RED = "BALLOONS_RED_COUNT";
            public const string BALLOONS_GREEN = "BALLOONS_GREEN_COUNT";
            public const string BALLOONS_YELLOW = "BALLOONS_YELLOW_COUNT";
          
         
        }

    }
}

/*
 * Static lookups from each mini-game to its Unity scene name, its Google leaderboard id and a
 * fixed full-name key, plus a reverse search from leaderboard id back to the game. Each mapping is
 * a switch over the five playable games. Any other value, such as NONE, falls through to an empty
 * string.
 */
namespace MiniGames {
    public class MiniGameEnumUtils {
        public static string SceneName (MiniGameEnum game)
        {
            string scene = string.Empty;
            // A new game needs a case here, in LeaderboardGoogle and in FullName; a missing case
            // yields an empty string without any error.
            switch (game) {
            case MiniGameEnum.Pancakes:
                scene = "MiniGame_Pancakes";
                break;
            case MiniGameEnum.BalloonRush:
                scene = "MiniGame_BalloonRunner";
                break;
            case MiniGameEnum.PetRescue:
                scene = "MiniGame_RescuePet";
                break;
            case MiniGameEnum.WheelLaunch:
                scene = "MiniGame_WheelLauncher";
                break;
            case MiniGameEnum.Ball:
                scene = "MiniGame_Ball";
                break;
            }
            return scene;
        }

        public static string LeaderboardGoogle (MiniGameEnum game)
        {
            string lb = string.Empty;
            switch (game) {
            case MiniGameEnum.Pancakes:
                {
                    lb = "YOUR_LEADERBOARD_ID_PANCAKES";
                    break;
                }

            case MiniGameEnum.BalloonRush:
                {
                    lb = "YOUR_LEADERBOARD_ID_BALLOON_RUSH";
                    break;
                }

            case MiniGameEnum.PetRescue:
                {
                    lb = "YOUR_LEADERBOARD_ID_PET_RESCUE";
                    break;
                }

            case MiniGameEnum.WheelLaunch:
                {
                    lb = "YOUR_LEADERBOARD_ID_WHEEL_LAUNCH";
                    break;
                }

            case MiniGameEnum.Ball:
                {
                    lb = "YOUR_LEADERBOARD_ID_BALL";
                    break;
                }
            }
            return lb;
        }

        public static MiniGameEnum LeaderboardGoogleToGame (string lb)
        {
            // This is a brute-force reverse lookup: each enum value is mapped forward through
            // LeaderboardGoogle and compared, so it always agrees with the forward switch. The
            // BalloonRush id gives BalloonRush, and an unknown string reaches the NONE return.
            foreach (MiniGameEnum g in System.Enum.GetValues(typeof(MiniGameEnum)) as MiniGameEnum[]) {
                if (lb == LeaderboardGoogle (g))
                    return g;
            }
            // If two games shared an id, the first match in enum declaration order would win.
            return MiniGameEnum.NONE;
        }
        
        /// <summary>
        /// The keys don't always echo the enum name: WheelLaunch maps to a FLIGHT key and PetRescue
        /// to a SAVEPET key.
        /// </summary>
        public static string FullName (MiniGameEnum game)
        {
            string full = string.Empty;
            switch (game) {
            case MiniGameEnum.Pancakes:
                full = "GAME_PANCAKES";
                break;
            case MiniGameEnum.BalloonRush:
                full = "GAME_BALLOON";
                break;
            case MiniGameEnum.PetRescue:
                full = "GAME_SAVEPET";
                break;
            case MiniGameEnum.WheelLaunch:
                full = "GAME_FLIGHT";
                break;
            case MiniGameEnum.Ball:
                full = "GAME_BALL";
                break;
            }
            return full;
        }
    }
}

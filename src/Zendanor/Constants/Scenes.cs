/*
 * Names of the core scenes, and a lookup that turns the currently loaded scene into a fixed label.
 */
using MiniGames;
using UnityEngine;

namespace Zendanor.Constants
{ 
    public class Scenes
    {
        public const string MainGame = "MainGame";
        public const string LoadingScreen = "LoadingScreen";
        /// <summary>
        /// The DollFactory constant holds the DollShop scene name, so both names refer to the same
        /// scene.
        /// </summary>
        public const string DollFactory = "DollShop";
        public const string ShowRoom = "Showroom";

        public static string GetPrettySceneName()
        {
            var sceneName = Application.loadedLevelName;

            // An empty or missing name gives the string "null", while any scene not matched below
            // gives "none".
            if (string.IsNullOrEmpty(sceneName))
                return "null";

            if (sceneName == MainGame)
                return "Scene_Map";
            if (sceneName == LoadingScreen)
                return "Loader";
            if (sceneName == DollFactory)
                return "Scene_Factory";
            if (sceneName == ShowRoom)
                return "Scene_Showroom";

            // Mini-game scenes are matched by asking MiniGameEnumUtils for each one's scene name,
            // so these labels follow whatever names it returns.
            if (sceneName == MiniGameEnumUtils.SceneName(MiniGameEnum.Ball))
                return "Game_Ball";
            if (sceneName == MiniGameEnumUtils.SceneName(MiniGameEnum.BalloonRush))
                return "Game_Balloon";
            if (sceneName == MiniGameEnumUtils.SceneName(MiniGameEnum.Pancakes))
                return "Game_Pancakes";
            if (sceneName == MiniGameEnumUtils.SceneName(MiniGameEnum.PetRescue))
                return "Game_Savepet";
            if (sceneName == MiniGameEnumUtils.SceneName(MiniGameEnum.WheelLaunch))
                return "Game_Flight";

            return "none";
        }
    }
}

/*
 * Assigns minigame sprites to a tk2dSprite in three styles. The plain icon and the cloud icon are
 * named from the enum's integer value. The badge is named through a switch that maps each game to
 * a sprite word. Each method activates the sprite, falls back to no_image when SetSprite returns
 * false, and logs if SetSprite throws.
 */
using Zendanor;

namespace Zendanor.Utils
{
    public class MinigameBadgeCollectionUtils
    {
        // Sample string: icon_ball_badge, icon_baloon_badge, icon_pancakes_badge, icon_cubes_badge, icon_circle_badge.
        private const string SPRITE_NAME_MASK = "icon_{0}_badge";
        private const string SPRITE_NAME_MASK2 = "icon_mg{0}";

        public static void SetIconById(tk2dSprite icon, MiniGames.MiniGameEnum game)
        {
            icon.gameObject.SetActive(true);
            try
            {
                // The enum is cast to its underlying integer, so a game whose value is 2 requests
                // icon_mg2.
                if (!icon.SetSprite("icon_mg" + (int)game))
                {
                    icon.SetSprite("no_image");
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + "icon_mg" + (int)game);
            }
        }

        public static void SetCloudIconById(tk2dSprite icon, MiniGames.MiniGameEnum game)
        {
            icon.gameObject.SetActive(true);
            try
            {
                // Same numbering with a _cloud suffix, so the game with value 2 requests
                // icon_mg2_cloud.
                if (!icon.SetSprite("icon_mg" + (int)game + "_cloud"))
                {
                    icon.SetSprite("no_image");
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + "icon_mg" + (int)game);
            }

        }

        public static void SetBadgeById(tk2dSprite icon, MiniGames.MiniGameEnum game)
        {
            icon.gameObject.SetActive(true);
            try
            {
                // For PetRescue the switch yields cubes, giving icon_cubes_badge.
                if (!icon.SetSprite(string.Format(SPRITE_NAME_MASK, GetSpriteName(game))))
                {
                    icon.SetSprite("no_image");
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + string.Format(SPRITE_NAME_MASK, GetSpriteName(game)));
            }
        }

        /// <summary>
        /// Maps the five known games to the word used in their badge sprite names. Any other value
        /// returns an empty string, which makes the requested name icon__badge and falls to
        /// no_image unless a sprite of that name exists.
        /// </summary>
        private static string GetSpriteName(MiniGames.MiniGameEnum game)
        {
            string spriteName = string.Empty;
            switch (game)
            {
                case MiniGames.MiniGameEnum.Ball:
                    spriteName = "ball";
                    break;
                case MiniGames.MiniGameEnum.BalloonRush:
                    spriteName = "baloon";
                    break;
                case MiniGames.MiniGameEnum.Pancakes:
                    spriteName = "pancakes";
                    break;
                case MiniGames.MiniGameEnum.PetRescue:
                    spriteName = "cubes";
                    break;
                case MiniGames.MiniGameEnum.WheelLaunch:
                    spriteName = "circle";
                    break;
            }
            return spriteName;
        }
    }
}

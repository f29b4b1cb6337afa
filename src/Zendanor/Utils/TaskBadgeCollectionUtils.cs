/*
 * Chooses a badge sprite for a game task key; only garment-related tasks are mapped, all to
 * icon_dress, with no_image as the fallback.
 */
using Zendanor;
using Constants = Zendanor.Constants;

namespace Zendanor.Utils
{
    public class TaskBadgeCollectionUtils
    {
        private const string SPRITE_NAME_MASK = "icon_{0}";

        /// <summary>
        /// Returns false for any other task key, after the sprite has already been activated. It
        /// returns true for the mapped keys even when the fallback or the error log path is taken.
        /// </summary>
        public static bool SetBadgeForTask(tk2dSprite icon, Constants.GameTaskKeys task)
        {
            icon.gameObject.SetActive(true);
            string prefix = string.Empty;
            switch (task)
            {
                case Constants.GameTaskKeys.BUY_GARMENT:
                case Constants.GameTaskKeys.EQUIP_GARMENT:
                case Constants.GameTaskKeys.BUY_ALL_GARMENTS:
                    prefix = "dress";
                    break;
                default:
                    return false;
            }
            try
            {
                if (!icon.SetSprite(string.Format(SPRITE_NAME_MASK, prefix)))
                {
                    icon.SetSprite("no_image");
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + string.Format(SPRITE_NAME_MASK, prefix));
            }
            return true;
        }

    }
}

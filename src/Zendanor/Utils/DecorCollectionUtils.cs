/*
 * Sets a tk2dSprite to a decor icon named icon_decor_ plus an id. It activates the sprite first
 * and logs an error if SetSprite throws.
 */
using Zendanor;

namespace Zendanor.Utils
{
    public class DecorCollectionUtils
    {
        private const string SPRITE_NAME_MASK = "icon_decor_{0}";

        public static void SetIconById(tk2dSprite icon, int id)
        {
            icon.gameObject.SetActive(true);
            try
            {
                // The int id is zero-padded to three digits, so 7 becomes icon_decor_007 while
                // 1234 stays icon_decor_1234.
                icon.SetSprite(string.Format(SPRITE_NAME_MASK, id.ToString("000")));
            } catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + string.Format(SPRITE_NAME_MASK, id.ToString("000")));
            }
        }

        public static void SetIconById(tk2dSprite icon, string id)
        {
            icon.gameObject.SetActive(true);
            try
            {
                icon.SetSprite(string.Format(SPRITE_NAME_MASK, id));
            }
            catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + string.Format(SPRITE_NAME_MASK, id));
            }
        }

        public static void SetIconByObjectName(tk2dSprite icon, string name)
        {
            // The last three characters are taken as the id, so "shelf_012" gives icon_decor_012;
            // a name shorter than three characters makes Substring throw before any try block.
            string id = name.Substring(name.Length - 3);
            SetIconById(icon, id);
        }
    }
}

/*
 * Sets a tk2dSprite to a doll's face sprite named by the doll id padded to three digits, so doll 3
 * gives 003_face, and uses no_image when SetSprite returns false.
 */
using Zendanor;

namespace Zendanor.Utils
{
    public class DollFaceCollectionUtils
    {

        // sample: 001_face

        private const string SPRITE_NAME_MASK = "{0}_face";

        public static void SetIconById(tk2dSprite icon, int dollId)
        {
            icon.gameObject.SetActive(true);
            try
            {
                if (!icon.SetSprite(string.Format(SPRITE_NAME_MASK, dollId.ToString("000"))))
                {
                    icon.SetSprite("no_image");
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + string.Format(SPRITE_NAME_MASK, dollId.ToString("000")));
            }
        }

    }
}

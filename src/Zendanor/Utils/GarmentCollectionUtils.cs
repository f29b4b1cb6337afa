/*
 * Sets a tk2dSprite to a garment icon built from a doll id and a garment id. It falls back to
 * no_image when SetSprite reports failure and logs if SetSprite throws.
 */
using Zendanor;

namespace Zendanor.Utils
{
    public class GarmentCollectionUtils
    {

        // sample: icon_garment_001_002

        private const string SPRITE_NAME_MASK = "icon_garment_{0}_{1}";

        public static void SetIconById(tk2dSprite icon, int id, int dollId)
        {
            icon.gameObject.SetActive(true);
            try
            {
                // Both ids are padded to three digits, so doll 1 with garment 2 gives
                // icon_garment_001_002; a false return switches to no_image.
                if (!icon.SetSprite(string.Format(SPRITE_NAME_MASK, dollId.ToString("000"), id.ToString("000"))))
                {
                    icon.SetSprite("no_image");
                }
            } catch
            {
                UnityEngine.Debug.LogError("No such decor image: " + string.Format(SPRITE_NAME_MASK, dollId.ToString("000"), id.ToString("000")));
            }
        }

    }
}

/*
 * Drives one tile of the wardrobe shop: a tk2d icon, a price label on a plate, active and locked
 * backgrounds, and an arrow that callers can show or move. Callers fill the tile with SetPrice and
 * SetIconById, then change its look with HighlightItem, PulseItem and OnPurchased. The only state
 * kept between calls is the running pulse tween, which both HighlightItem(false) and
 * PulseItem(false) stop.
 */
using UnityEngine;
using Zendanor.Utils;

namespace Zendanor.Showroom
{
    public class GarmentsShopItemView : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite icon;

        [SerializeField]
        private tk2dTextMesh price;

        [SerializeField]
        private tk2dSprite pricePlate;

        [SerializeField]
        private GameObject bgActive;

        [SerializeField]
        private GameObject bgLocked;

        [SerializeField]
        private GameObject _arrow;

        public GameObject Arrow { get { return _arrow; } }

        private Holoville.HOTween.Tweener pulseAnimation;

        /// <summary>
        /// With isGems true the plate keeps whatever sprite it already has; only the other case
        /// swaps the sprite.
        /// </summary>
        public void SetPrice(string p, bool isGems = false)
        {
            price.text = p;
            if (!isGems)
            {
                pricePlate.SetSprite("cookies_price_wardrobe");
            }
        }

        public void SetIconById(int id, int dollId)
        {
            GarmentCollectionUtils.SetIconById(icon, id, dollId);
        }

        public void HighlightItem(bool highlight = true)
        {
            bgActive.SetActive(highlight);
            bgLocked.SetActive(!highlight);
            if (!highlight) { PulseItem(false); }
        }

        public void PulseItem(bool start = true)
        {
            if (start)
            {
                pulseAnimation = CommonGUIUtils.PulseTransform(icon.transform, pulseAnimation, true, 1.5f, 0.3f, true);
            }
            else if (pulseAnimation != null)
            {
                CommonGUIUtils.PulseTransform(icon.transform, pulseAnimation, false);
                // After the tween is stopped the icon scale is set back to one, so the icon
                // returns to its resting size wherever the pulse had reached.
                icon.transform.localScale = Vector3.one;
            }
        }

        public void OnPurchased(bool purchased = true)
        {
            pricePlate.gameObject.SetActive(!purchased);
        }
    }
}

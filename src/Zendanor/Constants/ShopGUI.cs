/*
 * Shop layout values: panel placement, item sizes, shift and camera distance. It also holds the
 * object tag, child object names and resource paths of the shop prefabs.
 */
using UnityEngine;

namespace Zendanor.Constants
{
    public class ShopGUI
    {
        public const float shopPanelX = 0.7f; // % of right screen side
        public const float shopItemHeight = 82f;
        public const float shopItemWidth = 40f;

        public const float shopShiftX = 500f;
        /// <summary>
        /// The only non-constant member, so each ShopGUI instance carries its own position.
        /// </summary>
        public Vector3 shopModelLocalPosition;

        public const string BUILD_TAG = "Build";
        public const string PRICE_STR = "Price";
        public const string NAME_STR = "Text";
        public const string ITEM_STR = "ShopItem";
        public const string ITEMBACK_STR = "ShopItemBack";
        public const string CONTENT_STR = "Content";
        public const string SHOP_ITEM_PREFAB = "Prefabs/GUI/prf_ShopItem";
        public const string SHOP_CATEGORY_PREFAB = "Prefabs/GUI/prf_ShopPuzzleCategory";
        public const string GARMENTS_SHOP_PREFAB = "Prefabs/GUI/prf_GarmentsShopItem";


        public const float distToCamera = 45f;
        public const float shopStartHeight = 0.48f;
        public const float shopStartX = 1f;
        public const float shopEndX = 0.5f;
    }
}

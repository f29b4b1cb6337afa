/*
 * Displays one build-shop entry. It sets the price and caption on two 2D Toolkit text meshes and
 * the icon on a sprite, which DecorCollectionUtils looks up by id. The lock and background objects
 * are public for other code to toggle.
 */
using Zendanor.Utils;
using UnityEngine;

namespace Zendanor.BuildShop
{
    public class GUIBuildShopItem : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite     icon;
        
        [SerializeField]
        private tk2dTextMesh   price;
        
        [SerializeField]
        private tk2dTextMesh   text;
		
		public GameObject lockIcon;
		public GameObject backIcon;
		public GameObject backLock;

        public void SetPrice(string p)
        {
            price.text = p;
        }

        public void SetText(string t)
        {
            text.text = t;
        }

        public void SetIconById(int id)
        {
            DecorCollectionUtils.SetIconById(icon, id);
        }
    }
}

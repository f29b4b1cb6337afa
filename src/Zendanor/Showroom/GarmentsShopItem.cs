/*
 * Wraps a Garment with its shop-list state: whether it is bought, whether it is highlighted, the
 * plate instance and its 1-based position in the tab. id, slot and price read through to the
 * garment. A highlight change is pushed to the plate view only when one exists; LoadGameObject
 * applies the stored flag when the plate is created later.
 */
using UnityEngine;
using Zendanor.Data;

namespace Zendanor.Showroom
{
    public class GarmentsShopItem
    {
        private const string ICON_NAME_MASK = "icon_garment_{0}_{1}";

        public Garment garment;
        public string iconName;
        public bool IsPurchased;
        
        private bool isHighlighted;
        
        public GarmentsShopItemView ShopPlateView;
        public GameObject ShopPlateGO;
        
        /// <summary>
        /// -1 until LoadGameObject places the plate.
        /// </summary>
        public int position = -1;

        public GarmentsShopItem()
        {
            iconName = "none";
        }

        public GarmentsShopItem(Garment g)
        {
            this.garment = g;
            // For example, garment 7 for doll 12 gives "icon_garment_007_012".
            this.iconName = string.Format(ICON_NAME_MASK, g.id.ToString("000"), g.idDoll.ToString("000"));
        }

        public int id {
            get {
                return garment.id;
            }
        }

        public int slot {
            get {
                return garment.slot;
            }
        }

        public int price {
            get {
                return garment.price;
            }
        }

        // High Level API, because we want to move into details
        public bool IsHighlighted {
            get {
                return isHighlighted;
            }
            set {
                isHighlighted = value;
                if (ShopPlateView != null) ShopPlateView.HighlightItem(isHighlighted);
            }
			}
			
			public override string ToString ()
			{
				return string.Format("[GarmentsShopItem] iconName={0} ", iconName) + base.ToString ();
			}
	

            /// <summary>
            /// Purchased prices are negated, so bought items sort first, most expensive first, then
            /// unpurchased ones by rising price. For example, bought 50, bought 20 and unbought 10
            /// become -50, -20 and 10.
            /// </summary>
            public int CompareTo(GarmentsShopItem y)
            {
                var x = this;
                int xp = x.price * (x.IsPurchased ? -1 : 1);
                return xp.CompareTo(y.price * (y.IsPurchased ? -1 : 1));
            }
        }
}

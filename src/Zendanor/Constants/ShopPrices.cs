/*
 * Two eight-entry tables indexed alike by shop level, so level 2 holds 15 gems and 150 cookies.
 */
using UnityEngine;

namespace Zendanor.Constants
{ 
    public class ShopPrices{
	
	    public static int[] gemsValue = {1, 5, 15, 50, 100, 250, 500, 1000}; // SHOP_LEVEL
	    public static int[] cookiesValue = {10, 50, 150, 500, 1000, 2500, 5000, 10000}; // SHOP_LEVEL


        public const float restoreLifes = 1f;

        public ShopPrices()
        {
        }
	
    }
}

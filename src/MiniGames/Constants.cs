/*
 * Names for the Pancakes mini-game: saved storage keys for each ingredient, plus the pool name and
 * the pooled entry names it uses.
 */
using UnityEngine;

namespace MiniGames { 
namespace Pancakes {
    public class Constants 
    {
        public class Prefs
        {
            /// <summary>
            /// String keys for saved ingredient storage values.
            /// </summary>
            public const string EGGS_STORAGE = "EGGS_STORAGE";
            public const string WATER_STORAGE = "WATER_STORAGE";
            public const string FLOUR_STORAGE = "FLOUR_STORAGE";
            public const string SYRUP_STORAGE = "SYRUP_STORAGE";
            public const string BERRIES_STORAGE = "BERRIES_STORAGE";
        }

        public const string POOL_NAME					= "pool_ingredients";
        public const string POOL_ingredient				= "Ingredient";
        public const string POOL_ingredient_back		= "IngredientBack";
		public const string POOL_pancakes				= "pancakeResult";
    }
}
}

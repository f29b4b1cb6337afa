/*
 * Holds a level settings struct and static helpers that map ingredients to string keys and draw
 * random ingredient values.
 */
using UnityEngine;
using System;

namespace MiniGames.Pancakes
{
	[Serializable]
	public struct LevelSettings
	{
		public int id;

		/// Количество коробок по вертикали
		public int height;

        public int colors;

        public LevelSettings(int _id, int _height, int _colors)
		{
			this.id 						            = _id;
            this.height                             = _height;
            this.colors                             = _colors;
		}
	}

    public class IngredientEnumUtils
    {
        /// <summary>
        /// Draws stay in 0 to COUNT - 1, since Random.Range with ints excludes its upper bound.
        /// </summary>
        public static int COUNT = 5;

        /// <summary>
        /// Any value without a case returns an empty string.
        /// </summary>
        public static string IngredientToString(IngredientEnum ing)
        {
            switch (ing)
            {
                case IngredientEnum.EGG:
                    return "egg";
                case IngredientEnum.FLOUR:
                    return "powder";
                case IngredientEnum.WATER:
                    return "water_drop";
                case IngredientEnum.SYRUP:
                    return "syrope";
                case IngredientEnum.BERRY:
                    return "berry";
                case IngredientEnum.MIXER:
                    return "supermixer";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Casts the drawn int straight to IngredientEnum, so results are the enum values numbered
        /// 0 to COUNT - 1.
        /// </summary>
        public static IngredientEnum RandomIngredient()
        {
            return (IngredientEnum)RandomIngredientInt();
        }
        public static int RandomIngredientInt()
        {
   
            return UnityEngine.Random.Range(0, COUNT);
        }

    /// <summary>
    /// Caps the range at COUNT: max 3 gives 0 to 2, while max 8 still gives 0 to 4.
    /// </summary>
    public static int RandomIngredientInt(int max)
    {
        return UnityEngine.Random.Range(0, UnityEngine.Mathf.Min(COUNT, max));
    }
    }


}

/*
 * Maps box colours to the name fragments used in sprite names and picks random colour indices.
 */
using UnityEngine;

namespace MiniGames.PetRescue
{
    public class ColorUtils
    {
        public static int COLORS_COUNT = 6;
        public static string ColorToString(ColorEnum color)
        {
            // PURPLE maps to violet and MULTI to all; values with no case give an empty string.
            switch (color)
            {
                case ColorEnum.BLUE:
                    return "blue";
                case ColorEnum.GREEN:
                    return "green";
                case ColorEnum.ORANGE:
                    return "orange";
                case ColorEnum.PURPLE:
                    return "violet";
                case ColorEnum.RED:
                    return "red";
                case ColorEnum.YELLOW:
                    return "yellow";
                case ColorEnum.MULTI:
                    return "all";
            }

            return string.Empty;
        }

        public static ColorEnum RandomColor()
        {
            return (ColorEnum)RandomColorInt();
        }

        public static int RandomColorInt()
        {
            // UnityEngine's int Range excludes the upper bound, so this yields 0 to COLORS_COUNT -
            // 1, which is 0 to 5 by default.
            return Random.Range(0, COLORS_COUNT);
        }

        public static int RandomColorInt(int max)
        {
            // max is capped at COLORS_COUNT, e.g. 3 gives 0 to 2 while 99 gives 0 to 5.
            return Random.Range(0, Mathf.Min(COLORS_COUNT, max));
        }

    }
}

/*
 * Map tuning values: world bounds on X (0 to 220) and Z (-137 to 37), camera size limits, drag and
 * inertia values, a tile count and a map center point.
 */
namespace Zendanor.Constants
{
	public class Map
	{
        public const float wordlMinZ = -137;
        public const float wordlMaxZ = 37;
        public const float wordlMinX = 0;
        public const float wordlMaxX = 220;
        public const float maxCamSize = 50;
        public const float minCamSize = 20;
        public const int mapSizeInTiles = 1000;
        public const float maxDistToPlain = 10000;
        public const float delta_screen = 400;
        public const float dragEndMagnitude = 10;
        public const float inertionTime = 2;

        public const float MAP_CENTER_X = 0;
        public const float MAP_CENTER_Y = 270;
        public const float MAP_CENTER_Z = 530;
	}
}

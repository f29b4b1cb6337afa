/*
 * Names shared by the mini-game's object pooling: the pool itself and a key for each obstacle and
 * bonus prefab. Lookups use these strings as they are, so they must match the names registered in
 * the pool exactly.
 */
namespace MiniGames.BalloonRush
{
    public class Constants
    {
        public const string POOL_NAME = "mgPool";
        public const string POOL_OBSTACLE_CLOUD1 = "obstacle-cloud1"; //набор переменных для редаксирования при помощи PoolManager.Pools[POOL_NAME].Manage(go, POOL_EXTRA);
        public const string POOL_OBSTACLE_CLOUD2 = "obstacle-cloud2";
        public const string POOL_OBSTACLE_3CLOUDS = "obstacle-3clouds";
        public const string POOL_OBSTACLE_TREE1 = "obstacle-tree1";
        public const string POOL_OBSTACLE_TREE2 = "obstacle-tree2";
        public const string POOL_OBSTACLE_TREE3 = "obstacle-tree3";
        public const string POOL_OBSTACLE_TREE4 = "obstacle-tree4";
        public const string POOL_OBSTACLE_RAINBOW = "obstacle-rainbow";
        public const string POOL_OBSTACLE_BUSH1 = "obstacle-bush1";
        public const string POOL_OBSTACLE_BUSH2 = "obstacle-bush2";
        public const string POOL_OBSTACLE_SHEEP = "obstacle-jumping-sheep";
        /// <summary>
        /// This key follows a different naming pattern from the other obstacles; it must still
        /// match its registered name.
        /// </summary>
        public const string POOL_OBSTACLE_BRIDGE = "prf_obstacle_bridge";


        /// <summary>
        /// Keys for the two pickup kinds: the random bonus and the item that summons the helper.
        /// </summary>
        public const string POOL_BONUS = "bonus-random";
        public const string POOL_ASSISTANT = "bonus-assistant";
    }
}

// Stand-in for PathologicalGames PoolManager: the registry of the scene's spawn pools by name.
namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}

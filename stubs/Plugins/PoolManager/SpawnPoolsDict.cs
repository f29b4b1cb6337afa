// Stand-in for PathologicalGames PoolManager's pool dictionary: pools by their poolName.
using System.Collections.Generic;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// Only lookup is public here, unlike the real full dictionary.
        /// </summary>
        public bool TryGetValue(string poolName, out SpawnPool pool) { return pools.TryGetValue(poolName, out pool); }

        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }
        internal void Remove(SpawnPool pool)
        {
            SpawnPool kept;
            if (pools.TryGetValue(pool.poolName, out kept) && ReferenceEquals(kept, pool)) pools.Remove(pool.poolName);
        }
    }
}

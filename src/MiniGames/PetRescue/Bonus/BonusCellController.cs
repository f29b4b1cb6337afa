/*
 * Connects a bonus cell to the grid and the pool. The first cell to start caches the shared cube
 * pool and BoxAreaController in static fields that every other cell reuses. OnCollapse reports a
 * finished collapse to the grid's counter, and despawned cells are reparented under the pool.
 */
using PathologicalGames;
using MiniGames.PetRescue.Box;
using UnityEngine;
namespace MiniGames.PetRescue.Bonus
{
	public class BonusCellController : CellController<BonusCellView, BonusCellModel>
	{
		static SpawnPool Pool;
        static BoxAreaController GridController;

        public static bool ClicksEnabled = true;

		protected override void OnStart()
		{
			base.OnStart();
			if (Pool == null)
                PoolManager.Pools.TryGetValue("mgRPpoolCubes",out Pool);
			if (GridController == null)
                GridController = FindObjectOfType<BoxAreaController>();
		}


        void OnCollapse()
		{
            GridController.OnCellCollapsed(_model);
        }


        public void Despawn()
		{
			Pool.Despawn(transform);
		}


        void OnDespawned()
		{
			if (transform)
			    transform.parent = Pool.transform;
		}
    }
}

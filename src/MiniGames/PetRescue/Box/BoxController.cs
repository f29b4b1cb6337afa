/*
 * Forwards taps and collapse events from a spawned box to the scene's BoxAreaController; the pool
 * and grid controller are static, found by the first box to start and shared by all boxes.
 */
using CytaVan.Core.MVC;
using PathologicalGames;
using UnityEngine;

namespace MiniGames.PetRescue.Box
{
	public class BoxController : CellController<BoxView, BoxModel>
	{
        public static bool ClicksEnabled=true;
        private static PathologicalGames.SpawnPool Pool;

        protected override void OnStart()
        {
            base.OnStart();
            if (Pool == null)
            {
                PoolManager.Pools.TryGetValue(Constants.POOL_NAME_CUBES, out Pool); 
            }
            if (GridController == null)
            {
                GridController = FindObjectOfType<BoxAreaController>();
            }
        }


        private void OnMouseDown()
        {
            // ClicksEnabled is a static switch set by GameControllerPR.LockClicksGame, so it gates
            // every box at once.
            if (ClicksEnabled) 
            {
                GridController.OnBoxClick(_model.Column, _model.Row);
            }
        }

        private void OnCollapse()
        {

            // The grid is told about the collapse before the box returns to the pool.
            GridController.OnCellCollapsed(_model);
            Pool.Despawn(transform);


        }

        private void OnHighlight()
        {
            _view.AnimateHighlight(true);
        }

        private void OnStopHighlight()
        {
            _view.AnimateHighlight(false);
        }

        private void OnDespawned()
        {
            // Unity's bool check on transform skips the reparent when the object is already
            // destroyed.
            if (transform)
            {
              transform.parent = Pool.transform;
            }
        }

        private static BoxAreaController GridController;
    }
}

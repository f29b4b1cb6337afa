/*
 * Input and pool glue for one ingredient box. Clicks are passed to the board controller with the
 * box's grid position, and despawned boxes are reparented under the pool.
 */
using CytaVan.Core.MVC;
using UnityEngine;
using PathologicalGames;

namespace MiniGames.Pancakes.Box
{
    public class BoxController : CellController<BoxView, BoxModel>
    {
        /// <summary>
        /// Shared by all boxes; while false, every click is ignored.
        /// </summary>
        public static bool ClicksEnabled = true;

        /// <summary>
        /// Looked up by the first box to start and then shared by every later box.
        /// </summary>
        private static SpawnPool Pool = null;
        private static BoxAreaController GridController = null;

        protected override void OnStart()
        {
            base.OnStart();
            if (Pool == null)
                PoolManager.Pools.TryGetValue("pool_ingredients", out Pool);
            if (GridController == null)
                GridController = FindObjectOfType<BoxAreaController>();
        }

        void OnMouseDown()
        {
            if (ClicksEnabled)
                GridController.OnBoxClick(_model.Column, _model.Row);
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
            if (transform != null)
            {
                // Moves the box out from under the board, so the board's child count no longer
                // includes it.
                transform.parent = Pool.transform;
            }
        }
    }
}

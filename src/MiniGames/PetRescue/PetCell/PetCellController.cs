/*
 * Gives a pooled pet cell its pooling and animation hooks. All instances share one static
 * SpawnPool, looked up once from PoolManager by the name "mgRPpoolCubes" on the first OnStart.
 * PoolManager calls OnSpawned and OnDespawned when the instance leaves or returns to the pool.
 * Despawn hands the transform back, and OnDespawned then re-parents it under the pool.
 */
using UnityEngine;
using Zendanor;

namespace MiniGames.PetRescue.PetCell
{
    public class PetCellController : CellController<PetCellView, PetCellModel>
    {
        /// <summary>
        /// Static, so every pet cell shares the first lookup; it stays null if no pool by that name
        /// exists.
        /// </summary>
        private static PathologicalGames.SpawnPool Pool = null;

        private AnimationPetController animator = null;

        protected override void OnStart()
        {
            base.OnStart();

            if( Pool == null )
            {
                PathologicalGames.PoolManager.Pools.TryGetValue("mgRPpoolCubes", out Pool);
            }

            animator = GetComponentInChildren<AnimationPetController>();
        }

        public void OnSpawned()
        {
            // An instance may be spawned before OnStart has run, so the animator is looked up here
            // as well.
            if( animator == null ) animator = GetComponentInChildren<AnimationPetController>();

            if( animator != null ) animator.PlayPatternIdle();
        }

        public void Despawn()
        {
            Pool.Despawn( transform );
        }

        private void OnDespawned()
        {
            // The check skips re-parenting when the transform has already been destroyed.
            if (transform) transform.parent = Pool.transform;
        }
    }
}

/*
 * Base class for pooled map items. A pool spawn resets the item and calls OnShow.
 * DestroyOnLeaveTheScreen waits until the item scrolls past DespawnXPosition, and DespawnItem then
 * returns it to the "mgPool" pool, or destroys it if that pool does not track it. The controller
 * and pool references are static and shared by all items.
 */
using System;
using UnityEngine;
using System.Collections;
using PathologicalGames;

namespace MiniGames.BalloonRush.Map
{
	public abstract class MapItemBR : MonoBehaviour
	{
		public static float Lifetime = 1f;
		public static float DespawnXPosition = -1;
		
		protected string PrefabName;
		
		protected static GameControllerBR GameController;
		
		protected static SpawnPool Pool;
		
		protected bool isDespawned = true;
		
		public virtual void OnTrigger() {
			
		}
		
		public virtual void OnShow() {
			
		}
		
		private void Awake() {
			if(GameController == null) GameController = FindObjectOfType(typeof(GameControllerBR)) as GameControllerBR;
			if(Pool == null) PoolManager.Pools.TryGetValue("mgPool", out Pool);
		}

		public void DestroyOnLeaveTheScreen(string prefabName) {
			StartCoroutine ("DestroyInSec", prefabName);
		}

		private IEnumerator DestroyInSec(string prefabName) 
		{
			// PrefabName is set only here, so DespawnItem needs this timer to have started first.
			// After Lifetime seconds, x is checked every half second.
			PrefabName = prefabName;

			yield return new WaitForSeconds(Lifetime);
			while(transform != null && transform.position.x > DespawnXPosition) {
				yield return new WaitForSeconds(0.5f);
			}
			
			DespawnItem();
			
		}
		
		public void DespawnItem() {
			if(transform != null) 
			{
				if(Pool == null) PoolManager.Pools.TryGetValue("mgPool", out Pool); 
				var prefab = Pool.prefabPools[PrefabName];
				
				// An item the prefab pool is not currently tracking is destroyed instead.
				if(prefab.spawned.Contains(transform)) 
				{
					Pool.Despawn(transform);
				} 
				else 
				{
					Destroy(gameObject);
				}
			}
		}

		private void OnSpawned() {
			isDespawned = false;
			StopCoroutine("DestroyInSec");
			OnShow();
		}

		private void OnDespawned() {
			StopCoroutine("DestroyInSec");
			
			if(transform != null) 
			{
				if(Pool == null) PoolManager.Pools.TryGetValue("mgPool", out Pool);
				transform.parent = Pool.transform;
			}
		}
	}
}

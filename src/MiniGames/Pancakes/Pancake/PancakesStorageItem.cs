/*
 * Pooled pancake piece: on despawn it returns under the pool's transform, and on spawn its first
 * child gets a random spin.
 */
using UnityEngine;
using PathologicalGames;

namespace MiniGames.Pancakes.Pancake
{
	public class PancakesStorageItem : MonoBehaviour {
		
		
		private static SpawnPool Pool;
		// Use this for initialization
		void Start () {
			if( Pool == null )
			{
				PoolManager.Pools.TryGetValue("pool_ingredients", out Pool);
			}
		}
		
		void OnDespawned(){
			if(transform != null && Pool != null)
			{
				transform.parent = Pool.transform;
			}
		}
		
		void OnSpawned(){
			if(transform)
			{
				// A fixed 84° tilt on x with a random z angle.
				transform.GetChild(0).localRotation = Quaternion.Euler(84, 0, UnityEngine.Random.Range(0, 360));
			}
		}
	}
}

/*
 * Base class for pooled map items: pool spawn and despawn messages track whether the item is live
 * and call OnShow, and static fields share one game controller and one pool among all items.
 */
using UnityEngine;

namespace MiniGames.WheelLauncher.Map {
	/// <summary>
	/// Wheel Launcher map object base.
	/// </summary>
	public class MapItemWL : MonoBehaviour {
		/// <summary>
		/// Static and shared by every item, so setting it affects all of them.
		/// </summary>
		public static bool touchDisabled = false;
		[SerializeField]
		private tk2dSprite sprite;
		#region cache
		protected static GameControllerWL GameController;
		/// <summary>
		/// Set by MapSpawner through SetPool; OnDespawned needs it.
		/// </summary>
		protected static PathologicalGames.SpawnPool Pool;
		
		#endregion
		protected bool isDespawned = true;

		public virtual void OnTrigger() {
			
		}
		
		public virtual void OnShow() {
			
		}
		
		protected void SetSprite(string name) {
			sprite.SetSprite(name);
		}
		
		void Awake () {
			if (GameController == null) {
				GameController = FindObjectOfType<GameControllerWL>();
			}
		}

		public static void SetPool(PathologicalGames.SpawnPool pool) {
			Pool = pool;
		}
		
		void OnSpawned() {
			isDespawned = false;
			OnShow();
		}
		
		void OnDespawned() {
			isDespawned = true;
			// Returns the item under the pool's transform, since spawners reparent items while
			// they are live.
			if (transform != null) {
				transform.parent = Pool.transform;
			}
		}
	}
}

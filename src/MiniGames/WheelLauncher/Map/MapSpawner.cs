/*
 * Places bonus items from the "mgPool" pool in two ways. FillTheMap runs three coroutines that lay
 * items along stepped trajectories with fixed starting velocities, while StartSpawnBonusesForDoll
 * keeps dropping items ahead of the flying doll, alternating above and below its path. The doll's
 * local coordinates are used directly as this spawner's local coordinates. Reset stops both and
 * despawns everything in the pool; StopSpawnBonus stops only the doll-following spawns.
 */
using UnityEngine;
using System.Collections;

namespace MiniGames.WheelLauncher.Map {
	public class MapSpawner : MonoBehaviour {
		/// <summary>
		/// some spawn params
		/// </summary>
		private const int SPAWN_POSITION = 0;
		private const int SPAWN_POSITION_GRAVITY_OFFSET = -3;
		private float SpawnInterval = 1f;
		private float timeFillingStep = 2f;
		private const float SPAWN_TIME_TO_REACH = 2f;

		private const float StartVX1 = 4.8f;
		private const float StartVY1 = 4f;
		private const float StartVX2 = 5.3f;
		private const float StartVY2 = 4.8f;
		private const float StartVX3 = 6.1f;
		private const float StartVY3 = 5.8f;

		private PathologicalGames.SpawnPool Pool;
		private Transform mTransform;
		private Transform cachedDollTransform;
		void Start () {
			// Pool stays null when no pool has that name.
			PathologicalGames.PoolManager.Pools.TryGetValue("mgPool", out Pool);
			Map.MapItemWL.SetPool(Pool);
			mTransform = transform;
		}

		/// <summary>
		/// Starts spawn bonuses for doll.
		/// </summary>
		/// <param name="t">Doll transform.</param>
		public void StartSpawnBonusesForDoll(Transform t) {
			cachedDollTransform = t;
			StartCoroutine("FillTrejectoryForTransform");
		}

		private bool isPaused;
		/// <summary>
		/// Sets a value indicating whether this <see cref="MiniGames.WheelLauncher.Map.MapSpawner"/> is paused.
		/// </summary>
		/// <value><c>true</c> if is paused; otherwise, <c>false</c>.</value>
		public bool IsPaused {
			set { isPaused = value; }
		}

		/// <summary>
		/// Aims two seconds ahead by extending the velocity, then offsets y: factor 1 gives -1 to
		/// 0, and factor -1 gives -6 to -5. A paused tick skips the spawn without flipping the
		/// side.
		/// </summary>
		private IEnumerator FillTrejectoryForTransform() {
			int factor = 1;
			while (true) {
				yield return new WaitForSeconds(Random.Range(1.9f, 2.5f));
				//waith until unpaused
				if (isPaused) {
					continue;
				}
				Vector3 dollPosition = cachedDollTransform.localPosition + cachedDollTransform.rigidbody.velocity * 2;
				SpawnBonus(dollPosition +  new Vector3(0, factor * Random.Range(2f, 3f) + SPAWN_POSITION_GRAVITY_OFFSET, 0));
				
				factor *= -1;
			}
		}

		private void SpawnBonus(Vector3 pos) {
			Transform bonus = Pool.Spawn("bonus-random");
			bonus.parent = mTransform;
			bonus.localPosition = pos;
		}

		/// <summary>
		/// Creates trejectories from 45 left default angle, 45 downwards, 60 downwards
		/// </summary>
		public void FillTheMap() {
			StartCoroutine("FillTrejectoryForStartVelocity", 0);
			StartCoroutine("FillTrejectoryForStartVelocity", 1);
			StartCoroutine("FillTrejectoryForStartVelocity", 2);
			// Disables collection on every map item until the flag is cleared.
			Map.MapItemWL.touchDisabled = true;
		}

		/// <summary>
		/// Ids 1 and 2 select the faster velocity pairs, and any other id uses the first. Each step
		/// places one item per frame, advancing x by step * vx, lowering vy by g and moving y by vy
		/// * step, until y falls to 1 or below.
		/// </summary>
		private IEnumerator FillTrejectoryForStartVelocity(int id) {
			float vx = StartVX1;
			float vy = StartVY1;

			switch (id) {
			case 1:
				vx = StartVX2;
				vy = StartVY2;
				break;
			case 2:
				vx = StartVX3;
				vy = StartVY3;
				break;
			}

			float g = Physics.gravity.y;
			float t = 0;
			float x = -1.5f;
			float y = 2.5f;
			while (y > 1) {
				t += timeFillingStep;
				x += timeFillingStep * vx;
				vy += g;
				y += vy * timeFillingStep;
				Transform bonus = Pool.Spawn("bonus-random");
				bonus.parent = mTransform;
				bonus.localPosition = new Vector3(x, y, 0);
				yield return 0;
			}
			yield return 0;
		}
		
		public void Reset() {
			// Stopping by name ends every running instance, including all three fill coroutines.
			StopCoroutine("FillTrejectoryForStartVelocity");
			StopCoroutine("FillTrejectoryForTransform");
			Pool.DespawnAll();
		}

		public void StopSpawnBonus() {
			StopCoroutine("FillTrejectoryForTransform");
		}
	}
}

/*
 * Drives the run's scene from the distance travelled. Each cell reported by the floating scene
 * updates listeners, the localized distance label and the spawner, and passes any difficulty row
 * for that exact distance to the sky parallax. Zone changes come back through the sky parallax's
 * OnDifficultyZoneChange, which sets the floating scene's speed and zone and the spawner's zone.
 * Pause state and game start and finish are forwarded to the owned components.
 */
using CytaVan.Core;
using System;
using UnityEngine;
using MiniGames.BalloonRush.Map;

namespace MiniGames.BalloonRush.Map
{
	/// <summary>
	/// One row of the difficulty table: the distance it applies at, the scroll speed and the zone.
	/// </summary>
	[Serializable]
	public struct LevelDifficulty {
		public int distance;
		public int speed;
		public BRDifficulty zone;
		
		public LevelDifficulty(int _distance, int _speed, BRDifficulty _zone) {
			distance = _distance;
			speed = _speed;
			zone = _zone;
		}
		
		public override string ToString ()
		{
			return string.Format ("[LevelDifficulty d = {0}, speed = {1}, zone = {2}]", distance, speed, zone);
		}
	}

	/// <summary>
	/// Holds an obstacle prefab set for each of the EASY and HARD zones.
	/// </summary>
	[Serializable]
	public class ItemSpawnerContainerZones 
	{
		public ItemSpawnerContainer Easy;

		public ItemSpawnerContainer Hard;
	}
	
	[Serializable]
	public class ItemSpawnerContainer
	{
		//OBSTACLES
		public GameObject[] SKY_OBSTACLES;
		public GameObject[] SKY_OBSTACLES_WIDE;
		
		public GameObject[] LAND_OBSTACLES_LARGE;
		public GameObject[] LAND_OBSTACLES_SMALL;
		public GameObject[] LAND_OBSTACLES;
		public GameObject[] LAND_OBSTACLES_WIDE;
	}
	
	public class LevelSceneManager : MonoBehaviour 
	{
		#region delegates
		
		public delegate void OnCellPassedEvent(int distance);

		#endregion
		 
		private string TEXT_LENGTH = "m";

		private const int DIFFICULTY_STEP = 16;
		
		private const int TASK_EVENT_STEP = 5;
		
		#region events
		
		public OnCellPassedEvent OnCellPassed;
		
		#endregion
		
		#region	PRIVATE_FIELDS
		
		[SerializeField]
		private BackgroundManager BackgroundManager;

		[SerializeField]
		private MapAbstractItemSpawner MapObjectsSpawner;
		
		[SerializeField]
		private MapFloatingScene FloatingScene;

		[SerializeField]
		private ProgressBarManager ProgressBar;

		[SerializeField]
		private tk2dTextMesh scoreText;
		
		[SerializeField]
		private LiftButtonScript liftButton;

		[SerializeField]
		private LevelDifficulty[] difficulty;
		
		#endregion
		
		#region PUBLIC_FIELDS
		
		public bool IsPaused
		{
			set {

				BackgroundManager.IsPaused = value;

				FloatingScene.IsPaused = value;

				MapObjectsSpawner.SetPaused (value);
				
				liftButton.IsPaused = value;
			}
		}

		#endregion
		
		#region BEHAVIOR_EVENTS
		
		private void Start()
		{
			FloatingScene.OnCellPassed += CellPassed;

			BackgroundManager.getSkyParallax().OnDifficultyZoneChange += OnDifficultyZoneChange;

			// This is loaded before the first CellPassed so the opening label is already
			// localized. The value is used as a format string and needs a {0} to show the
			// distance.
			TEXT_LENGTH = MonoSingleton<Localization>.Instance.GetValueByKey("length_m");
			CellPassed(0);
		}
		
		private void OnDisabled()
		{
			FloatingScene.OnCellPassed -= CellPassed;
			BackgroundManager.getSkyParallax().OnDifficultyZoneChange -= OnDifficultyZoneChange;
		}

		public void OnGameFinished(bool exit = false) 
		{
			MapObjectsSpawner.OnGameFinished(exit);
			ProgressBar.Reset();
		}
		
		public void OnGameStart() {
			FloatingScene.OnReset();

			BackgroundManager.OnReset();

			// Every run starts in EASY. The sky parallax is reset just before this, and
			// CellPassed(0) then reapplies any row at distance 0.
			MapObjectsSpawner.DifficultyZone = BRDifficulty.EASY;
			
			CellPassed(0);
			
			liftButton.Reset();
		}
		
		#endregion
		
		private void OnDifficultyZoneChange(LevelDifficulty nextDifficulty) 
		{
			FloatingScene.Speed = nextDifficulty.speed;
			FloatingScene.DifficultyZone = nextDifficulty.zone;
			
			MapObjectsSpawner.DifficultyZone = nextDifficulty.zone;
		}

		private void CellPassed(int distance) 
		{
			if (OnCellPassed != null) OnCellPassed(distance);

			scoreText.text = string.Format(TEXT_LENGTH, distance.ToString());
			
			MapObjectsSpawner.OnSceneMoved (distance);
			
			// Only an exact distance match counts, and the first matching row wins; a row whose
			// distance is never reported is never applied.
			foreach (LevelDifficulty ld in difficulty)
			{
				if(ld.distance == distance)
				{
					BackgroundManager.PrepareZoneToChange(ld);
					break;
				}
			}
		}
	}
} 

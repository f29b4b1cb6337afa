/*
 * Spawns and moves every purchased doll and its pet on the map. Init builds a doll container and
 * pet for each purchased doll and refreshes badges. After 2 seconds it sends the dolls out: the
 * active doll goes to the building of its active task, the others to random waypoints.
 * ChangeDestination then picks one random doll every 20 seconds and sends it to a random waypoint
 * unless it is the active doll. _dollsOnMap is the list checked against duplicate ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Core;
using static Zendanor.CutScenesManager;
using Random = UnityEngine.Random;

namespace Zendanor
{
	public class MapDollsController : MonoBehaviour
	{
		// Contains base positions transform for the Dolls
		[SerializeField]
		private Transform _basePositionsTransform;

		//  prefab for Doll container
		[SerializeField]
		private DollMapController _dollMapContainerPrf;

		// prefab for Pet Container
		[SerializeField]
		private PetMapController _petMapContainerPrf;

		private List<DollMapController> _dollsOnMap = new List<DollMapController>();

		private List<Transform> _wayPoints;

		public List<Transform> WayPoints
		{
			get { return _wayPoints; }
		}

		private void Awake()
		{
			// Waypoints are gathered once, by the "WayPoint" tag, from objects present at Awake.
			_wayPoints = FindWayPoints();
			if (MonoSingleton<InsideDataController>.Instance.TutorialController != null
			    && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial
			    && !MonoSingleton<InsideDataController>.Instance.TutorialController.isSpawnAllMapDoll)
			{
				return;
			}
		}

		private void Start()
		{
		}

		// Init Dolls for Map
		public void Init()
		{
			InitMapDolls();
			UpdateDollBadges();
			StartCoroutine(GameUtils.Waiting(2f, () => { SendDolls(_wayPoints); }));
		}

		// init doll and pet on map
		public void InitMapDolls()
		{
			List<int> mapDolls = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId();			
			if (mapDolls.Count > 0)
			{
				for (int i = 0; i < mapDolls.Count; i++)
				{
					if (!MainGameFacade.Instance.MapController.dollsMapDict.ContainsKey(mapDolls[i]))
					{
						// The i-th purchased doll takes the i-th child of the base positions, so
						// that transform needs at least as many children as there are purchased
						// dolls.
						Vector3 pos = _basePositionsTransform.GetChild(i).position;
						if (mapDolls[i] == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId())
						{
							// The active doll starts at the respawn point of the last loaded
							// building when one is found, and at its base slot otherwise.
							pos = GetPosForActiveDoll() != Vector3.zero ? GetPosForActiveDoll() : pos;
						}
						ComposeAndSetPet(ComposeAndSetDoll(mapDolls[i], pos));
					}
				}
			}
		}

		public void InitMapDoll(int dolId)
		{
			if (!_dollsOnMap.Exists(d => d.Doll.id == dolId))
			{
				// A doll added later appears at the doll shop's respawn point.
				ComposeAndSetPet(ComposeAndSetDoll(dolId, MainGameFacade.Instance.MapController.DollShop.PointRespawnDoll.position));
			}
		}

		// Compose and set Doll for Map
		public DollMapController ComposeAndSetDoll(int dollId, Vector3 pos)
		{
			DollMapController mapDoll = null;
			// Returns null without spawning when a doll with this id is already on the map.
			if (!_dollsOnMap.Exists(d => d.Doll.id == dollId))
			{
				mapDoll = CreateMapDoll(dollId, pos);
				mapDoll.SetDoll(dollId);
				_dollsOnMap.Add(mapDoll);
				mapDoll.ShowEffectSpawnDoll();
			}
			return mapDoll;
		}

		// Create Prefab Container for Doll
		public DollMapController CreateMapDoll(int dollId, Vector3 pos)
		{
			DollMapController dollGO = (DollMapController)Instantiate(this._dollMapContainerPrf, pos, Quaternion.identity);
			return dollGO;
		}

		// Compose and set Pet for Doll
		public PetMapController ComposeAndSetPet(DollMapController dollMapController)
		{
			// The pet spawns offset by (1, -1, 0) from the doll and is linked both ways; the
			// doll's Pet setter also refreshes its observer registration.
			PetMapController petGO = (PetMapController)Instantiate(this._petMapContainerPrf, dollMapController.transform.position + new Vector3(1f, -1f, 0f), Quaternion.identity);
			petGO.SetPet(dollMapController.Doll.pet.id);
			dollMapController.Pet = petGO;
			petGO.Doll = dollMapController;
			return petGO;
		}

		// Clear Dolls List
		public void ClearMapDollsList()
		{
			foreach (DollMapController dollGO in _dollsOnMap)
			{
				// Destroying a doll also destroys its pet through the doll's OnDestroy.
				Destroy(dollGO.gameObject, 0f);
			}
			_dollsOnMap.Clear();
		}

		private Vector3 CalculateTaskPosForDoll(int dollId)
		{
			// Defaults to the base slot at index dollId - 1, so doll id 2 uses child 1. A state-1
			// series for this doll replaces that with the doll point of its active task's
			// building.
			Vector3 result = this._basePositionsTransform.GetChild(dollId - 1).position;
			GameTasksSeriesInfo seriesInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(inf => inf.dollId == dollId && inf.state == 1);
			if (seriesInfo != null)
			{
				GameTask task = MonoSingleton<GameTaskController>.Instance.CreateTaskSeries(seriesInfo).ActiveTask;
				if (task != null)
				{
					MapBuildingsForCutScene building = MainGameFacade.Instance.CutScenesManager.GetCutSceneBuilding(task.Condition.keyNameEnum, task.Condition.parameters);
					foreach (CutSceneBuildingInfo info in MainGameFacade.Instance.CutScenesManager.BuildingInfo)
					{
						if (info.Building == building)
						{
							result = info.PosDollTransform2.position;
							break;
						}
					}
				}
			}
			return result;
		}

		private List<Transform> FindWayPoints()
		{
			List<Transform> result = new List<Transform>();
			foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("WayPoint"))
			{
				result.Add(gameObject.transform);
			}
			return result;
		}

		private int GetRandomPoint(List<Transform> wayPoints)
		{
			// Returns -1 for an empty list, so callers check the count before indexing.
			return wayPoints.Count > 0 ? Random.Range(0, wayPoints.Count) : -1;
		}

		public void MoveDollsOnMap()
		{
			if (!MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed)
			{
				SendDolls(this._wayPoints);
			}
		}

		public void StopMoveDollsOnMap()
		{
			// Stopping by name works because the coroutine is always started by its string name.
			StopCoroutine("ChangeDestination");
		}

		private void SendDolls(List<Transform> wayPoints)
		{
			// Restarted on each call, so only one ChangeDestination loop runs.
			StopCoroutine("ChangeDestination");
			if (wayPoints.Count > 0)
			{
				foreach (DollMapController doll in _dollsOnMap)
				{
					if (doll.Doll.id == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId())
					{
						// The active doll moves only while the active series state is below 2;
						// otherwise it stays where it is.
						if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() != null
							&& (int)MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().State < 2)
						{
							GameTask task = MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask;
							doll.SetDestination(MainGameFacade.Instance.CutScenesManager.GetBuildingInfo(task.Condition.keyNameEnum, task.Condition.parameters).PosDollTransform2.position, Quaternion.Euler(new Vector3(0f, 180f, 0f)));
						}
					}
					else
					{
						doll.SetDestination(wayPoints[GetRandomPoint(wayPoints)].position, Quaternion.Euler(new Vector3(0f, 180f, 0f)));
					}
				}
				StartCoroutine("ChangeDestination");
			}
		}

		private void SendRandomDolls(List<Transform> wayPoints)
		{
			if (wayPoints.Count > 0 && _dollsOnMap.Count > 0)
			{
				// One random pick per tick; a tick that picks the active doll moves nobody.
				int rndIndex = Random.Range(0, _dollsOnMap.Count);
				if (_dollsOnMap[rndIndex].Doll.id != MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId())
				{
					_dollsOnMap[rndIndex].SetDestination(wayPoints[GetRandomPoint(wayPoints)].position, Quaternion.Euler(new Vector3(0f, 180f, 0f)));
				}
			}
		}

		private Vector3 GetPosForActiveDoll()
		{
			ActiveItemController building = MainGameFacade.Instance.MapController.GetBuildingFromLevelName(MonoSingleton<InsideDataController>.Instance.LastLoadedSceneName);
			return building != null ? building.PointRespawnDoll.position : Vector3.zero;
		}

		public IEnumerator ChangeDestination()
		{
			float delay = 20f;
			// The first random move happens at once, then one every 20 seconds until stopped.
			while (true)
			{
				SendRandomDolls(_wayPoints);
				yield return new WaitForSeconds(delay);
			}
		}

		public void OnClickNonPurchaseDoll(int id)
		{
			// The doll chooser is looked up in the scene on each click.
			MainGUIDollChooserController dc = FindObjectOfType<MainGUIDollChooserController>();
			dc.OnDollChangeByClick(id);
		}

		public void OnClickPurchaseDoll(int id)
		{
			MoveDollsOnMap();
			MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
			MonoSingleton<InsideDataController>.Instance.PuzzleManager.CheckAndSetStateBadgeTask();
			GameObject.Find("prf_Stage").GetComponent<BuildingActiveItemController>().Invoke("CheckAndSetBadgeTask", 0f);
		}

		// Check active motivator action and set badges for dolls
		public void UpdateDollBadges()
		{
			// The active doll never shows the exclamation, and its badge shows the active task or
			// is cleared. Any other doll with a series of state below 3 gets the exclamation
			// turned on, and its badge is always cleared.
			foreach (DollMapController doll in _dollsOnMap)
			{
				if (doll.Doll.id == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId())
				{
					if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() != null && MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask != null)
					{
						doll.ShowExclamation(false);
						doll.ShowBagde(MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask);
					}
					else
					if (MonoSingleton<MotivationSystem>.Instance.MotivationParamsLast != null && MonoSingleton<GameTaskController>.Instance.GetAnyActiveTasksSeries() == null)
					{
						doll.ShowExclamation(false);
						doll.ShowBagde((GameTask)null);
					}
					else
					{
						doll.ShowExclamation(false);
						doll.ShowBagde((GameTask)null);
					}
				}
				else
				{
					GameTasksSeriesInfo seriesInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(inf => inf.dollId == doll.Doll.id);
					if (seriesInfo != null && seriesInfo.state < 3)
					{
						doll.ShowExclamation(true);
					}
					doll.ShowBagde((GameTask)null);
				}
			}
		}
	}
}

/*
 * Keeps the map's registries and runs its periodic bonus work. Mini-game and doll controllers
 * register into dictionaries keyed by mini-game id and doll id, and objectStateDict holds an
 * integer state per map object. Once the saved respawn date passes, every built puzzle element is
 * added to the not-collected list and cookies are spawned for those still listed. The date then
 * moves to 01:00 of the next day, a coroutine waits for it, and collecting a bonus removes it from
 * the list. ExecuteActionFromTask turns a task key and its parameters into a camera move, a shop
 * or a scene switch.
 */
using System.Collections;
 
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween.Core;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;
using UnityEngine;
using System.Linq;
using Zendanor.Constants;

namespace Zendanor
{
	public class MapController : MonoBehaviour
	{
        /// <summary>
        /// Keyed by the id from MiniGamesController's info, which a MINI_GAME task's first
        /// parameter must match.
        /// </summary>
        public Dictionary<int, MiniGameActiveItemController> miniGamesDict = new Dictionary<int, MiniGameActiveItemController>();
        public Dictionary<int, DollMapController> dollsMapDict = new Dictionary<int, DollMapController>();

        public ActiveItemController DollShop;
        public MapItemController Collection;
        public MiniGameActiveItemController MiniGame1;
        public MiniGameActiveItemController MiniGame2;
        public MiniGameActiveItemController MiniGame3;
        public MiniGameActiveItemController MiniGame4;
        public MiniGameActiveItemController MiniGame5;

		public Dictionary<GameObject, ItemOnMapDescription> objectStateDict;

		[SerializeField] private GameObject _prf_BonusCookie;
        public GameObject Prf_BonusCookie { get { return _prf_BonusCookie; } }

        public List<ActiveItemController> _activeBuildings = new List<ActiveItemController>();

        private bool BadgesShown = true;
		private void Awake()
		{
			objectStateDict = new Dictionary<GameObject, ItemOnMapDescription>();
			// Cached once, and GetBuildingFromLevelName searches only this list, so a building
			// must be active in the scene at Awake to be found by scene name. ShowBadges and
			// HideMarkers search the scene afresh instead.
			_activeBuildings = FindObjectsOfType<ActiveItemController>().ToList<ActiveItemController>();
		}

		public void AddMiniGameToDict(MiniGameActiveItemController mgItemController)
		{
			if (mgItemController != null)
			{
				var mgInfo = MainGameFacade.Instance.MiniGamesController.GetMiniGameInfo((int)mgItemController.MiniGame);
				if (mgInfo != null)
				{
					// Dictionary.Add throws if the same mini-game id is registered twice; after
					// each add MiniGamesController gets the new count.
					miniGamesDict.Add(mgInfo.id, mgItemController);
                    MainGameFacade.Instance.MiniGamesController.CheckCountMiniGame(miniGamesDict.Count);
				}
				else
					MonoLog.LogError(MonoLog.Channel.All, "MapController : mgInfo = NULL");
			}
			else
				MonoLog.LogError(MonoLog.Channel.All, "MapController : mgItemController = NULL");
		}

		public void AddDollMapToDict(DollMapController dollMapController)
		{
            if (dollMapController != null)
            {
                Doll doll = dollMapController.Doll;
                // A null doll or a repeated doll id is only logged, so the first controller
                // registered for an id is kept.
                if (doll != null && !dollsMapDict.ContainsKey(doll.id))
                {
                    dollsMapDict.Add(doll.id, dollMapController);
                }
                else
                {
                    MonoLog.LogError(MonoLog.Channel.All, "MapController : dollInfo = NULL or Doll with id already exists");
                }
            }
            else
                MonoLog.LogError(MonoLog.Channel.All, "MapController : dollMapController = NULL");
        }

        public void RefreshDollsPosition()
        {
            foreach(KeyValuePair<int, DollMapController> kvp in dollsMapDict)
            {
                kvp.Value.RefreshPositionOnMap();
            }
        }

		public List<Zendanor.Data.DecorationData> SelectDecorations()
		{
			// Only active objects tagged Decoration are found; position and all four quaternion
			// components are copied field by field.
			GameObject[] decorations = GameObject.FindGameObjectsWithTag("Decoration");
			var refDecorations = new List<Zendanor.Data.DecorationData>();

			foreach (var dec in decorations)
			{
				Zendanor.Data.DecorationData tmpDec = new Zendanor.Data.DecorationData();

				tmpDec.position.x = dec.transform.position.x;
				tmpDec.position.y = dec.transform.position.y;
				tmpDec.position.z = dec.transform.position.z;

				tmpDec.rotation.x = dec.transform.rotation.x;
				tmpDec.rotation.y = dec.transform.rotation.y;
				tmpDec.rotation.z = dec.transform.rotation.z;
				tmpDec.rotation.w = dec.transform.rotation.w;

				refDecorations.Add(tmpDec);
			}

			return refDecorations;
		}

		public void SetStateObject(UnityEngine.GameObject ob, int state)
		{
			if (ob != null)
			{
				// The indexer throws for an object not added through NewStateObject, and the
				// changed item is written back afterwards.
				ItemOnMapDescription myOb = objectStateDict[ob];
				myOb.state = state;
				objectStateDict[ob] = myOb;
			
			}
		}

		public int GetStateObject(UnityEngine.GameObject ob)
		{
			// -1 stands for no dictionary, an unknown object or a null entry.
			int result = -1;

			ItemOnMapDescription myOb = new ItemOnMapDescription();

			if (objectStateDict != null)
			{
				if (objectStateDict.ContainsKey(ob))
				{
					myOb = objectStateDict[ob];
					if (myOb != null)
						result = myOb.state;
				}
			}
			return result;
		}

		public void NewStateObject(UnityEngine.GameObject ob)
		{
			ItemOnMapDescription state = new ItemOnMapDescription();
			// Add throws if the object already has an entry, while DelStateObject ignores unknown
			// objects.
			objectStateDict.Add(ob, state);
		}

		public void DelStateObject(UnityEngine.GameObject ob)
		{
			objectStateDict.Remove(ob);
		}

        public void ShowBadges(bool show = true)
        {
			BadgesShown = show;
			var buildings = FindObjectsOfType<ActiveItemController>();
			foreach (var build in buildings)
			{
				build.ShowBadge(show);
			}
        }
		public void HideMarkers()
		{
			var buildings = FindObjectsOfType<ActiveItemController>();
			foreach (var build in buildings)
			{
				build.ShowMarker(false);
			}

			var decorCovers = FindObjectsOfType<DecorCoverController>();
			if (decorCovers.Length > 0)
			{
				foreach (var decorCover in decorCovers)
				{
					decorCover.ShowMarker(false);
				}
			}
		}

		public ActiveItemController GetBuildingFromLevelName(string levelName)
		{
			foreach (var item in _activeBuildings)
			{
				if (item.GetNameScene() == levelName)
					return item;
			}

			return null;
		}

		public void CheckSpawnBonus()
		{
            // Example: the saved date is 01:00 today and it is now 15:30, so the list is rebuilt,
            // bonuses spawn and the next date becomes 01:00 tomorrow. A check at 00:30 also moves
            // it to 01:00 of the following day. Before the date, only the current list is
            // respawned.
            if (InsideDataController.Instance.insideDataModel.GetDateRespawnBonus() <= System.DateTime.Now)
			{
				// Создаем список неполученных бонусов
                CompileListNotCollectedBonuses();

				// Спавним неполученные бонусы
                SpawnNotCollectedBonuses();

				// Переносим время респавна бонусов
                InsideDataController.Instance.insideDataModel.SetDateRespawnBonus(new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 1, 0, 0).AddDays(1));
                // Saved right after the date moves, so the new date outlasts a restart.
                InsideDataController.Instance.SaveData();
                SaveGameInCloudController.Instance.SaveGame();
			}
			else
			{
				SpawnNotCollectedBonuses();
			}

            // Cancelling comes first so that the pushes created next are not removed with the old
            // ones.
            InsideDataController.Instance.LocalPushController.CancelAllSchedulePushes();
            InsideDataController.Instance.LocalPushController.CreateSchedulePushes();

            // Started by name so OnApplicationPause can stop it with the string form of
            // StopCoroutine.
            StartCoroutine("WaitRespawnBonus");
		}

        IEnumerator WaitRespawnBonus()
        {
            // The date is read once, so a later change to the saved date does not move this wait.
            System.DateTime dateTmp = InsideDataController.Instance.insideDataModel.GetDateRespawnBonus();

            while(true)
            {
                if (dateTmp <= System.DateTime.Now)
                    break;
                else
                    yield return new WaitForSeconds(1);
            }

            // Bonuses are compiled and spawned here, and CheckSpawnBonus then finds the date
            // passed, does the same again, moves the date and starts a new wait.
            CompileListNotCollectedBonuses();
            SpawnNotCollectedBonuses();
            CheckSpawnBonus();
        }

		private void CompileListNotCollectedBonuses()
		{
			// Every element for which CheckBuildPuzzleElement is true is handed to
			// AddBonusToNotCollected.
			foreach (PuzzleController item in InsideDataController.Instance.PuzzleManager.AllPuzzles)
			{
				foreach (PuzzleElement element in item.Elements)
				{
					// Запоминаем бонусы которые не получили
                    if (PlayerDataController.Instance.playerDataModel.CheckBuildPuzzleElement(item.Id, element.id))
                        InsideDataController.Instance.insideDataModel.AddBonusToNotCollected(item.Id, element.id);
				}
			}
			MonoLog.Log(MonoLog.Channel.All, "MapController : Create list no collected bonuse. Count : " + InsideDataController.Instance.insideDataModel.GetBonusNotCollected().Count.ToString());
		}

		private void SpawnNotCollectedBonuses()
		{
			foreach (PuzzleController puzzleController in InsideDataController.Instance.PuzzleManager.AllPuzzles)
			{
				foreach (PuzzleElement puzzleElement in puzzleController.Elements)
				{
                    // A cookie appears only on elements that are both built and still listed, so
                    // one removed by OnGetMapBonus stays gone until the list is next compiled.
                    if (PlayerDataController.Instance.playerDataModel.CheckBuildPuzzleElement(puzzleController.Id, puzzleElement.id) && InsideDataController.Instance.insideDataModel.GetBonusNotCollected().Exists(b=>b.puzzleID==puzzleController.Id && b.puzzleElementID==puzzleElement.id))
                        puzzleElement.decorOnMap.SpawnBonus(MiniGames.AwardEnum.COOKIE, puzzleController.Id, puzzleElement.id);
				}
			}
		}

        public void RemoveAllMapDolls()
        {
            dollsMapDict.Clear();
            MainGameFacade.Instance.MapDollsController.ClearMapDollsList();
        }

        public void ExecuteActionFromTask(GameTaskKeys key, object parms)
        {
            switch (key)
            {
                case GameTaskKeys.BUILD_PUZZLE_ELEMENT:
                    {
                        // BUILD_PUZZLE_ELEMENT expects an int array of puzzle id then element id.
                        var tmp = (int[])parms;
                        var puzzleId = tmp[0];
                        var elementId = tmp[1];

                        InsideDataController.Instance.PuzzleManager.NeedBuildElement(puzzleId, elementId);

                        break;
                    }
                case GameTaskKeys.BUILD_FULL_PUZZLE:
					{
						var dollId = (int)parms;
						MainGameFacade.Instance.ShopController.OpenShopToItem(dollId);

						break;
					}
                case GameTaskKeys.BUY_GARMENT:
                case GameTaskKeys.EQUIP_GARMENT:
				{
					var sceneName = "Showroom";
					// A cached building whose GetNameScene returns Showroom must exist, or
					// reference is null.
					var reference = GetBuildingFromLevelName(sceneName);

					// The callback clears IsNeedPulseTaskCloud for the camera move to the
					// building.
					MainGameFacade.Instance.MapCameraController.MoveTo(reference.gameObject.transform.position, 1f, () =>
					{
						MotivationSystem.Instance.IsNeedPulseTaskCloud = false;
					});

					break;
				}
                case GameTaskKeys.BUY_ALL_GARMENTS:
                {
                    // Garment sets and doll purchases go to Interscener with the target scene name
                    // and the task parameters instead of a camera move.
                    InsideDataController.Instance.insideDataModel.Interscener.DiveInWormhole("Showroom", parms);
                    break;
                }
                case GameTaskKeys.BUY_DOLL:
                {
                    var sceneName = "DollShop";
                    InsideDataController.Instance.insideDataModel.Interscener.DiveInWormhole(sceneName, parms);
                    break;
                }
                case GameTaskKeys.MINI_GAME:
                {
                    // The first parameter must be a key registered through AddMiniGameToDict,
                    // otherwise the lookup throws.
                    MainGameFacade.Instance.MapCameraController.MoveTo(miniGamesDict[((int[])parms)[0]].gameObject.transform.position, 1f, () =>
                    {
                        MotivationSystem.Instance.IsNeedPulseTaskCloud = false;
                    });

                    break;
                }
                default: break;
            }
        }

        public void OnGetMapBonus(int puzzleId, int puzzleElementId)
        {
            InsideDataController.Instance.insideDataModel.RemoveBonusFromNotCollected(puzzleId, puzzleElementId);
        }

        public void SpawnEffectInPosition(Object effect, Vector3 pos)
        {
            if (effect != null)
            {
                // The clone is destroyed five seconds later, and a null effect creates nothing.
                GameObject eff = Instantiate(effect, pos, Quaternion.identity) as GameObject;
                Destroy(eff, 5);
            }
        }

        void OnApplicationPause(bool paused)
        {
            // Pausing stops the wait coroutine. Resuming runs CheckSpawnBonus, which catches up on
            // a missed respawn date and starts a fresh wait.
            if(paused)
            {
                StopCoroutine("WaitRespawnBonus");
            }

            if (!paused)
            {
                CheckSpawnBonus();
            }
        }
	}
}

/*
 * Holds the whole persisted in-game state in one InsideData object and exposes getters, setters
 * and list helpers over its parts: player and doll data, task lists and series, life refill dates,
 * experience, puzzle pieces and bonuses, garments, ad chances, motivation counters and map
 * objects. The expected order is to construct the model, then call Load, which either adopts
 * stored data or keeps the fresh object and runs first-start setup. Changes are written only when
 * Save is called. Several getters return the stored lists themselves, so callers that add to or
 * remove from them change the state directly. Cloud saving exchanges the state through a buffer on
 * SaveGameInCloudController, and the nested InterSceneParams carries one payload into the next
 * scene.
 */
using System;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using JsonFx.Json;
using Zendanor.Core;
using UnityEngine;

namespace Zendanor.Data
{
  /// <summary>
  ///  Модель внутриигровых данных.
  /// </summary>
  public class InsideDataModel
  {

    #region Fields

    /// <summary>
    /// Lives as long as this model does, so a payload put here in one scene can still be read after
    /// the next scene loads.
    /// </summary>
    public InterSceneParams Interscener = new InterSceneParams();

    #endregion

    #region Initalization and saving data

    /// <summary>
    /// All persisted state sits in this one object; Load and PickDataToBufferForRemoteSave replace
    /// it wholesale, and every accessor below reads through it.
    /// </summary>
    private InsideData _insideData;
    
    public InsideDataModel()
    {
      _insideData = new InsideData();
    }

    #endregion

    #region Set and get data methods

    public int GetActiveDollId()
    {
      return _insideData.insidePlayerData.activeDollId;
    }

    public void SetActiveDollId(int id)
    {
      // Negative ids are ignored silently, and no observer is notified in that case.
      if(id >= 0)
      {
        _insideData.insidePlayerData.activeDollId = id;
        // Observers receive the player data object itself, so they see the new id at once.
        _insideData.insidePlayerData.NotifyObserver(_insideData.insidePlayerData);
      }
    }

    public void SetDateFirstStart(DateTime date)
    {
      _insideData.dateFirstStart = date;
    }

    public DateTime GetDateFirstStart()
    {
      return _insideData.dateFirstStart;
    }
    
    public bool IsGamecenterAutoSignIn {
      // Stored as an int; Convert.ToBoolean treats any nonzero value as true, and the setter
      // writes only 1 or 0.
      get { return ((Convert.ToBoolean(_insideData.isGamecenterAutoSignIn) == true) ? true : false); }
      set { _insideData.isGamecenterAutoSignIn = ((value == true) ? 1 : 0); }
    }

    public List<GameTaskInfo> GetTasksInfo()
    {
      return _insideData.gameTaskManagerData.activeTasksInfo;
    }

    public void AddTaskInfo(GameTaskInfo taskInfo)
    {
      _insideData.gameTaskManagerData.activeTasksInfo.Add(taskInfo);
    }
    
    public void RemoveTaskInfo(GameTaskInfo taskInfo)
    {
      _insideData.gameTaskManagerData.activeTasksInfo.Remove(taskInfo);
    }

    public void AddTaskCompleteInfo(GameTaskInfo taskInfo)
    {
      _insideData.gameTaskManagerData.compliteTaskInfo.Add(taskInfo);
    }

    public void RemoveTaskCompleteInfo(GameTaskInfo taskInfo)
    {
      _insideData.gameTaskManagerData.compliteTaskInfo.Remove(taskInfo);
    }
    
    public List<GameTaskInfo> GetListTaskInfoWaitComplete()
    {
      return _insideData.gameTaskManagerData.compliteTaskInfo;
    }

    public int GetLastProcessedLevel()
    {
      return _insideData.gameTaskManagerData.lastProcessedLevel;
    }

    public void SetLastProcessedLevel(int level)
    {
      _insideData.gameTaskManagerData.lastProcessedLevel = level;
    }

    public void ClearAllActiveTaskInfo()
    {
      _insideData.gameTaskManagerData.activeTasksInfo = new List<GameTaskInfo>();
    }
    
    public void ClearAllCompleteTaskInfo()
    {
      _insideData.gameTaskManagerData.compliteTaskInfo = new List<GameTaskInfo>();
    }

    public List<GameTasksSeriesInfo> GetActiveTaskSeriesInfos()
    {
      return _insideData.gameTaskManagerData.activeTasksSeries;
    }
    
    public void AddActiveTaskSeriesInfo(GameTasksSeriesInfo info)
    {
      // Keeps at most one active series per doll: a second info with the same dollId is dropped,
      // even if it is a different object.
      if(! _insideData.gameTaskManagerData.activeTasksSeries.Exists(ts => ts.dollId == info.dollId)){
        _insideData.gameTaskManagerData.activeTasksSeries.Add(info);
      }
    }
    
    public void RemoveActiveTaskSeriesInfo(GameTasksSeriesInfo info)
    {
      // The check matches by dollId, but List.Remove then removes by equality with the passed
      // object, so a different object with the same dollId may leave the list unchanged.
      if(_insideData.gameTaskManagerData.activeTasksSeries.Exists(ts => ts.dollId == info.dollId))
      {
        _insideData.gameTaskManagerData.activeTasksSeries.Remove(info);
      }
    }
    

    public List<GameTasksSeriesInfo> GetCompliteTaskSeriesInfos()
    {
      return _insideData.gameTaskManagerData.compliteTasksSeries;
    }
    
    public void AddCompliteTaskSeriesInfo(GameTasksSeriesInfo info)
    {
      // As with active series, only one completed series is kept per dollId.
      if(! _insideData.gameTaskManagerData.compliteTasksSeries.Exists(ts => ts.dollId == info.dollId))
      {
        _insideData.gameTaskManagerData.compliteTasksSeries.Add(info);
      }
    }
    
    public void RemoveCompliteTaskSeriesInfo(GameTasksSeriesInfo info)
    {
      _insideData.gameTaskManagerData.compliteTasksSeries.Remove(info);
    }

    public DateTime GetDataCreateTasksSeries()
    {
      return _insideData.gameTaskManagerData.dataCreateTasksSeries;
    }
    
    public void SetDataCreateTasksSeries(DateTime date)
    {
      _insideData.gameTaskManagerData.dataCreateTasksSeries = date;
    }

    public DollSellerData GetDollSellerData()
    {
      return _insideData.dollSellerData;
    }

    public List<DateTime> GetListDateAddLife()
    {
      return _insideData.datesAddLife;
    }

    public void AddDateAddLife(DateTime date)
    {
      _insideData.datesAddLife.Add(date);
    }

    public void RemoveDateAddLife(DateTime date)
    {
      // Removes only the first equal date; if the same refill time was added twice, one copy
      // stays.
      var index = _insideData.datesAddLife.FindIndex(d => d.Equals(date));
      if(index >= 0){
        _insideData.datesAddLife.RemoveAt(index);
      }
    }
    
    /// <summary>
    /// Clears all the non-respawned wait time.
    /// </summary>
    public void RemoveDateAddLifeAll()
    {
      // Clears the existing list in place, so a list obtained earlier from GetListDateAddLife also
      // becomes empty.
      _insideData.datesAddLife.Clear();
    }

    public DateTime GetDataEndDailyMissions()
    {
      return _insideData.dataEndDailyMissions;
    }
    
    public void SetDataEndDailyMissions(DateTime date)
    {
      _insideData.dataEndDailyMissions = date;
    }

    public int GetAmountPlayerExperience()
    {
      return _insideData.playerLevelManagerData.amountExperience;
    }

    public int AddPlayerExperience(int amountExperience)
    {
      // Returns the new total, e.g. 120 stored plus 30 gives and returns 150; the amount is not
      // checked, so a negative value lowers the total.
      return _insideData.playerLevelManagerData.amountExperience += amountExperience;
    }

    public int GetCountLevelWaidAdd()
    {
      return _insideData.playerLevelManagerData.countLevelWaidAdd;
    }

    public void IncrementCountLevelWaitAdd()
    {
      _insideData.playerLevelManagerData.countLevelWaidAdd++;
    }

    public void DecrementCountLevelWaitAdd()
    {
      // Never goes below zero, so extra decrements at 0 do nothing.
      if(_insideData.playerLevelManagerData.countLevelWaidAdd > 0){
        _insideData.playerLevelManagerData.countLevelWaidAdd--;
      }
    }

    public void ResetCountLevelWaitAdd()
    {
      _insideData.playerLevelManagerData.countLevelWaidAdd = 0;
    }

    /// <summary>
    /// Gets the presented puzzle elements.
    /// </summary>
    /// <returns>The presented puzzle elements.</returns>
    public List<PresentedPuzzleElementInfo> GetPresentedPuzzleElements()
    {
      return _insideData.puzzleManagerData.presentedPuzzleElements;
    }

    public void AddPresentedPuzzleElements(int puzzleID, int puzzleElementID)
    {
      // An element is identified by its (puzzleID, puzzleElementID) pair, and duplicates of a pair
      // are never added.
      if(! _insideData.puzzleManagerData.presentedPuzzleElements.Exists( p => p.puzzleID == puzzleID && p.puzzleElementID == puzzleElementID )){
        var newPresentedPuzzleElement = new PresentedPuzzleElementInfo();
        newPresentedPuzzleElement.puzzleID = puzzleID;
        newPresentedPuzzleElement.puzzleElementID = puzzleElementID;

        _insideData.puzzleManagerData.presentedPuzzleElements.Add(newPresentedPuzzleElement);
      }
    }

    public void RemovePresentedPuzzleElements(int puzzleID, int puzzleElementID)
    {
      // Find only confirms that a match exists; the removal itself uses FindIndex with the same
      // predicate and removes the first match.
      var removePuzzleElement = _insideData.puzzleManagerData.presentedPuzzleElements.Find(p => p.puzzleID == puzzleID && p.puzzleElementID == puzzleElementID);
      if(removePuzzleElement != null){
        _insideData.puzzleManagerData.presentedPuzzleElements.RemoveAt( _insideData.puzzleManagerData.presentedPuzzleElements.FindIndex(
          p => p.puzzleID == puzzleID && p.puzzleElementID == puzzleElementID
        ));        
      }
    }

    public void SetDateRespawnBonus(DateTime date)
    {
      _insideData.puzzleManagerData.dateRespawnBonus = date;
    }

    public DateTime GetDateRespawnBonus()
    {
      return _insideData.puzzleManagerData.dateRespawnBonus;
    }

    public void AddBonusToNotCollected(int puzzleId, int elementId)
    {
      // Uses the same pair-based uniqueness as the presented elements, but keeps its own list.
      if( !  _insideData.puzzleManagerData.notCollectedBonuses.Exists( b => b.puzzleID == puzzleId && b.puzzleElementID == elementId ) ){
        var bonusNotCollected = new PresentedPuzzleElementInfo();
        bonusNotCollected.puzzleID = puzzleId;
        bonusNotCollected.puzzleElementID = elementId;
       
        _insideData.puzzleManagerData.notCollectedBonuses.Add(bonusNotCollected);
      }
    }

    public void RemoveBonusFromNotCollected(int puzzleId, int elementId)
    {
      var bonusNotCollected = _insideData.puzzleManagerData.notCollectedBonuses.Find( b => b.puzzleID == puzzleId && b.puzzleElementID == elementId );
      if(bonusNotCollected != null){
        _insideData.puzzleManagerData.notCollectedBonuses.Remove(bonusNotCollected);
      }
    }

    public List<PresentedPuzzleElementInfo> GetBonusNotCollected()
    {
      return _insideData.puzzleManagerData.notCollectedBonuses;
    }

    public void RemoveAllBonusNotCollected()
    {
      // Assigns a new list rather than clearing, so a list returned earlier by
      // GetBonusNotCollected keeps its old entries.
      _insideData.puzzleManagerData.notCollectedBonuses = new List<PresentedPuzzleElementInfo>();
    }

    public void AddGainedGarment(int id)
    {
      // The list is created lazily because ClearGainedGarments sets it to null.
      if (_insideData.gainedGarmentsIds == null)
        _insideData.gainedGarmentsIds = new List<int>();

      _insideData.gainedGarmentsIds.Add(id);
    }

    public List<int> GetGainedGarments()
    {
      // May return null after ClearGainedGarments or before the first garment is added, so callers
      // must handle null.
      return _insideData.gainedGarmentsIds;
    }

    public void ClearGainedGarments()
    {
      _insideData.gainedGarmentsIds = null;
    }

    public Dictionary<string, float> GetChancesToShowAds()
    {
      // An empty dictionary triggers a reload of the defaults from resources before it is
      // returned, so callers normally get filled chances.
      if(_insideData.cachesData.chancesToShowAds.Count == 0)
      {
        InitDefaultAdsChances();
        return _insideData.cachesData.chancesToShowAds;
      } else {
        return _insideData.cachesData.chancesToShowAds;
      }
    }

    public void SetChancesToShowAds(Dictionary<string, float> chances)
    {
      // Null or empty input is ignored, so this method never swaps in an empty chance table.
      if(chances != null && chances.Count > 0) _insideData.cachesData.chancesToShowAds = chances;
    }

    public void AddObserverToDollSellerData(IObserverGeneric<DollSellerData> observer)
    {
      _insideData.dollSellerData.AddObserver (observer);
    }
    
    public void RemoveObserverToDollSellerData(IObserverGeneric<DollSellerData> observer)
    {
      _insideData.dollSellerData.RemoveObserver (observer);
    }
    
    public void AddObserverToInsidePlayerData(IObserverGeneric<InsidePlayerData> observer)
    {
      _insideData.insidePlayerData.AddObserver (observer);
    }

    public void RemoveObserverToInsidePlayerData(IObserverGeneric<InsidePlayerData> observer)
    {
      _insideData.insidePlayerData.RemoveObserver (observer);
    }

    public MiniGameMotivationInfo GetMiniGamesMotivationInfo()
    {
      return _insideData.motivationSystemData.miniGameMotivationInfo;
    }
    
    public MotivationInfoCommon GetCommonMotivationInfo()
    {
      return _insideData.motivationSystemData.motivationInfoCommon;
    }

    public DollMotivationInfo GetDollMotivationInfo(int dollId)
    {
      // Creates and stores an entry on demand, so even read-only callers such as
      // GetCountOpenChests add a zeroed record for an unknown doll.
      if(_insideData.motivationSystemData.dollsMotivationInfo.Exists(info => info.dollId == dollId))
      {
        return _insideData.motivationSystemData.dollsMotivationInfo.Find(info => info.dollId == dollId);
      } else {
        var newMotionInfo = new DollMotivationInfo();
        newMotionInfo.dollId = dollId;
        _insideData.motivationSystemData.dollsMotivationInfo.Add(newMotionInfo);
        return newMotionInfo;
      }
    }

    public int GetCountComplitedTasksSeries(int dollId)
    {
      var motivationInfo = GetDollMotivationInfo(dollId);
      return motivationInfo.countComplitedTasksSeries;
    }

    public int GetCountTotalComplitedTasksSeries()
    {
      int result = 0;

      // Sums only dolls that already have a record, e.g. records with 2 and 3 completed series
      // give 5.
      foreach (var info in _insideData.motivationSystemData.dollsMotivationInfo)
      {
        result += info.countComplitedTasksSeries;
      }

      return result;
    }

    public int GetCountOpenChests(int dollId)
    {
      var motivationInfo = GetDollMotivationInfo(dollId);
      return motivationInfo.countOpenChests;
    }

    public int GetCountTotalOpenChests()
    {
      int result = 0;
      
      foreach (var info in _insideData.motivationSystemData.dollsMotivationInfo)
      {
        result += info.countOpenChests;
      }
      
      return result;
    }

    public bool IsCrystalsRecalculated()
    {
      return _insideData.isCrystalsRecalculated;
    }

    public void SetCrystalsRecalculated(bool isRecalculated)
    {
      _insideData.isCrystalsRecalculated = isRecalculated;
    }

    public List<MapObjectData> GetMapStaticObjects()
    {
      return _insideData.mapStaticObjects;
    }

    public void SendDataToBufferForRemoteSave()
    {
      // Save runs first, so local storage is written before the state goes to the cloud buffer,
      // unless the tutorial has saving turned off.
      Save();
      SaveGameInCloudController.Instance.InsideDataBuffer = _insideData;
    }

    public void PickDataToBufferForRemoteSave()
    {
      // Adopts whatever the cloud controller's buffer holds as the current state, with no null
      // check and no save.
      _insideData = SaveGameInCloudController.Instance.InsideDataBuffer;
    }

    #endregion

    #region Save data methods

    /// <summary>
    /// Methods for initial start inside game data.
    /// </summary>
    private void FirstInit()
    {
      // A fresh install starts with the crystals flag set, so a check on IsCrystalsRecalculated
      // sees it as already done.
      _insideData.isCrystalsRecalculated = true;
      InitDefaultAdsChances();
      // Called last, after the defaults above are in place, so the controller sees initialised
      // data.
      InsideDataController.Instance.OnFirstDataInit();
    }

    private void InitDefaultAdsChances()
    {
      var defaultsAdsChances = LoadDefaultAdsChances();
      if(defaultsAdsChances != null && defaultsAdsChances.Count > 0)
      {
        SetChancesToShowAds(defaultsAdsChances);
      }
    }

    private Dictionary<string, float> LoadDefaultAdsChances()
    {
      Dictionary<string, float> result = null;

      // Reads a JSON TextAsset from Resources and deserialises it with JsonFx into ad-key to
      // chance pairs.
      var defaultChancesTextAsset = Resources.Load("MainGameConfiguration/AdsChance", typeof(TextAsset)) as TextAsset;
      var chancesJSON = defaultChancesTextAsset.text;

      result = JsonReader.Deserialize<Dictionary<string, float>>(chancesJSON);
      
      return result;
    }

    /// <summary>
    /// Methods for save inside data.
    /// </summary>
    public void Save()
    {
      // While the tutorial controller's isEnableSaveData is false, Save writes nothing and pending
      // changes exist only in memory.
      if (!InsideDataController.Instance.TutorialController.isEnableSaveData)
      {
        return;
      }
 
      DataManager.Instance.SaveData<InsideData>(_insideData);
    }


    public void SetMapObjects(List<MapObjectData> objects)
    {
      // Stores the given list object itself, so later changes the caller makes to that list show
      // up here.
      _insideData.mapStaticObjects = objects;
    }

    /// <summary>
    /// Load inside data.
    /// </summary>
    public void Load()
    {
      var insideData = DataManager.Instance.LoadData<InsideData>();

      // Stored data replaces the fresh object from the constructor; with nothing stored, that
      // fresh object is kept and first-start setup runs on it.
      if (insideData != null)
      {
        _insideData = ((insideData));
      }
      else
      {
        FirstInit();
      }
    }

    #endregion
    /// <summary>
    /// Lightweight wormhole mechanics for going between scenes (both direction).
    /// </summary>
    public class InterSceneParams {
      /// <summary>
      /// Holds one transfer at a time: a second DiveInWormhole before the first payload is taken
      /// overwrites both the scene name and the payload.
      /// </summary>
      private string Wormhole ; // wormhole: Scene name
      private object Endurance; // endurance: Parameters/payload for other side of the wormhole

      public InterSceneParams() {
      }

      /// <summary>
      /// Dive in wormhole, which will open on the far side of the galaxy ;)
      /// </summary>
      /// <param name="_wormhole">__Wormhole__ is name of scene, no more no less :)</param>
      /// <param name="_payload">Any parameters you need send to other side of the wormhole.</param>
      public void DiveInWormhole(string _wormhole, object _payload) {
        // The payload must be stored before the scene load starts, so it is already there when the
        // target scene asks for it.
        Put(_wormhole, _payload);
        Loader.LoadScene(_wormhole, false);
      }

      /// <summary>
      /// Is this your the exit Wormhole in the galaxy ?
      /// </summary>
      /// <param name="yourWormhole">__Wormhole__ is name of scene.</param>
      /// <param name="payload">The data was sent to you from the other side of the wormhole.</param>
      /// <returns> Returns <c>true</c>, if this your exit wormhole <c>false</c> otherwise. It like answer on your question.</returns>
      public bool TryWormhole(string yourWormhole, out object payload) {
        payload = null;
        // The payload is taken once: DiveInWormhole("Map", 5) followed by TryWormhole("Map") gives
        // 5 and clears the slot, so a second TryWormhole("Map") returns false with a null payload.
        if (yourWormhole == Wormhole) {
          payload = Endurance;
          AbortMission(); // erase
          return true;
        }
        return false;
      }

      private void Put(string _wormhole, object _payload) {
        Wormhole = _wormhole;
        Endurance = _payload;
      }

      /// <summary>
      /// Clears both values so that a payload cannot be taken twice.
      /// </summary>
      private void AbortMission() {
        Wormhole  = null;
        Endurance = null;
      }
    }
  }
}

/*
 * Syncs the game's progress with a cloud save through a SaveGameInCloudManager added to the same
 * object, using one shared DataContainer buffer as the meeting point. On save, the player, inside
 * and tutorial models write into that buffer. The buffer is then serialized to JSON and ASCII
 * bytes and handed to the manager once an internet check passes. On load, the manager calls back
 * with a JSON string, and OnGameLoaded decides whether the remote copy, the local buffer or a
 * merge of the two becomes the buffer. Only after that does it signal the caller.
 */
using System;
using System.Diagnostics;
using System.Text;
using CytaVan.Core;
using CytaVan.Utils;
using Zendanor;
using Zendanor.Data;
using Zendanor.Debugging;
using UnityEngine;
using JsonFx.Json;

using Debug = UnityEngine.Debug;

namespace CytaVan
{
    public class SaveGameInCloudController : MonoSingleton<SaveGameInCloudController>
    {
        /// <summary>
        /// Added to this object in OnCreate, so the save and load calls below need OnCreate to have
        /// run first.
        /// </summary>
        private SaveGameInCloudManager _saveManager;
        private PlayerDataModel _playerDataModel;
        private InsideDataModel _insideDataModel;
        private TutorialController _tutorialController;
        /// <summary>
        /// Serialized as a whole on save, and replaced or kept on load. The three buffer properties
        /// below read and write its parts directly.
        /// </summary>
        private DataContainer _dataBuffer = new DataContainer();
        /// <summary>
        /// Stored by LoadGame and invoked at the end of OnGameLoaded. A later LoadGame overwrites
        /// it.
        /// </summary>
        private Action<bool> _callBackGameLoaded;

        #region SaveGameInCloudController Staff

        public PlayerData PlayerDataBuffer
        {
            get
            {
                return _dataBuffer.playerData;
            }
            set
            {
                _dataBuffer.playerData = value;
            }
        }


        public InsideData InsideDataBuffer
        {
            get
            {
                return _dataBuffer.insideData;
            }
            set
            {
                _dataBuffer.insideData = value;
            }
        }

        public TutorialData TutorialDataBuffer
        {
            get
            {
                return _dataBuffer.tutorialData;
            }
            set
            {
                _dataBuffer.tutorialData = value;
            }
        }

        #endregion

        /// <summary>
        /// Caches the models from PlayerDataController and InsideDataController, so both singletons
        /// must already be usable when this one is created. The tutorial controller may be null,
        /// and SaveGame checks for that.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();
            _saveManager = gameObject.AddComponent<SaveGameInCloudManager>();
            _playerDataModel = PlayerDataController.Instance.playerDataModel;
            _insideDataModel = InsideDataController.Instance.insideDataModel;
            _tutorialController = InsideDataController.Instance.TutorialController;
        }


        /// <summary>
        /// All the work runs inside the delegate only after NetworkService.CheckInternet2 reports a
        /// connection; otherwise the error is just logged and nothing is sent.
        /// </summary>
        public void SaveGame()
        {
            Action check = delegate {
                // The models write into the buffer before it is serialized. Serializing first
                // would upload the buffer's previous contents.
                _playerDataModel.SendDataToBufferForRemoteSave();
                _insideDataModel.SendDataToBufferForRemoteSave();
                if (_tutorialController != null)
                {
                    _tutorialController.SendDataToBufferForRemoteSave();
                }
                string s = JsonWriter.Serialize(_dataBuffer);
                byte[] bytes = Encoding.ASCII.GetBytes(s);
                // The second argument is the time in milliseconds elapsed since the first start
                // recorded by the inside data model, limited to the int range and cast to int.
                _saveManager.SaveGame(bytes,
                                      (int)Math.Max(0.0, Math.Min((double)int.MaxValue,
                                      (DateTime.UtcNow - InsideDataController.Instance.insideDataModel.GetDateFirstStart()).TotalMilliseconds)));
            };
            StartCoroutine(NetworkService.CheckInternet2(check, error => { Debug.Log("SaveGame failed: " + error); }));
        }

        public void LoadGame(Action<bool> _callBack)
        {
            MonoLog.LogError(MonoLog.Channel.All, "SaveGameInCloudController : Start Load!"); 
            _callBackGameLoaded = _callBack;
            _saveManager.LoadGame(OnGameLoaded);
        }

        /// <summary>
        /// Returns 0 to keep the first save and 1 to keep the second, judged by player experience,
        /// and a tie keeps the first. Example: 1200 against 900 gives 0, and 900 against 1200 gives
        /// 1.
        /// </summary>
        public int ResolveConflict(string strData1, string strData2)
        {
            DataContainer dataContainer1 = JsonReader.Deserialize<DataContainer>(strData1);
            DataContainer dataContainer2 = JsonReader.Deserialize<DataContainer>(strData2);

            if (dataContainer1.insideData.playerLevelManagerData.amountExperience >=
                dataContainer2.insideData.playerLevelManagerData.amountExperience)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        public void Remove()
        {
            GetComponent<GooglePlaySavedGames_Strategy>().RemoveAllSaveGames();
        }

        public void ShowGUI()
        {
            GetComponent<GooglePlaySavedGames_Strategy>().ShowSaveGamesUI();
        }

        /// <summary>
        /// Picks the winner by the total of countComplitedTasksSeries over all dolls. For example,
        /// a remote 3 + 2 = 5 against a local 4 replaces the buffer with the remote data. A larger
        /// local total keeps the buffer untouched.
        /// </summary>
        private void OnGameLoaded(string stringData)
        {
            MonoLog.LogError(MonoLog.Channel.All, "SaveGameInCloudController : OnGameLoaded Success!"); 
            try
            {

                DataContainer dataContainerRemote = JsonReader.Deserialize<DataContainer>(stringData);
                int countRemote = 0;
                int countLocal = 0;
                foreach (var motInf in dataContainerRemote.insideData.motivationSystemData.dollsMotivationInfo)
                {
                    countRemote += motInf.countComplitedTasksSeries;
                }

                foreach (var motInf in _dataBuffer.insideData.motivationSystemData.dollsMotivationInfo)
                {
                    countLocal += motInf.countComplitedTasksSeries;
                }

                if (countRemote > countLocal)
                {
                    MonoLog.Log(MonoLog.Channel.All, "SaveGameInCloudController : Get Remote Save");
                    _dataBuffer = dataContainerRemote;
                }
                else if (countRemote < countLocal)
                {
                    MonoLog.Log(MonoLog.Channel.All, "SaveGameInCloudController : Get Local Save"); 
                }
                else if (countRemote == countLocal)
                {
                    MonoLog.Log(MonoLog.Channel.All, "SaveGameInCloudController : Merge Save");
                    // Both counts are read before the buffer is replaced, because after that line
                    // the local values are gone.
                    var cookies = (dataContainerRemote.playerData.gameStatisticData.cookiesCount > _dataBuffer.playerData.gameStatisticData.cookiesCount) ? dataContainerRemote.playerData.gameStatisticData.cookiesCount : _dataBuffer.playerData.gameStatisticData.cookiesCount;
                    var gems = (dataContainerRemote.playerData.gameStatisticData.crystalsCount > _dataBuffer.playerData.gameStatisticData.crystalsCount) ? dataContainerRemote.playerData.gameStatisticData.crystalsCount : _dataBuffer.playerData.gameStatisticData.crystalsCount;
                    _dataBuffer = dataContainerRemote;
                    _dataBuffer.playerData.gameStatisticData.cookiesCount = cookies;
                    _dataBuffer.playerData.gameStatisticData.crystalsCount = gems;
                }
            }
            catch
            {
                MonoLog.LogError(MonoLog.Channel.All, "SaveGameInCloudController : OnGameLoaded Fail"); 
                // Any parse or access failure is logged and rethrown as a plain Exception, so the
                // load callback does not run in that case.
                throw new Exception();
            }

            // The callback always receives true when reached.
            if (_callBackGameLoaded != null)
            {
                _callBackGameLoaded(true);
            }
        }
    }
}

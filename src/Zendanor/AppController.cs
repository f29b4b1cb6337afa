/*
 * Boots the game. After a one-second delay it creates and flags the long-lived singletons, updates
 * the launch counters, checks connectivity and tries to load the cloud save. The first of three
 * things to happen continues startup: the cloud-load callback, a 35-second timeout, or the offline
 * path. Each calls OnLoadedGameData, which acts only once. It merges any loaded data, saves
 * locally and starts OnEndInit. OnEndInit then initializes player data, lives, ads, shops, dolls
 * and settings in a fixed order. It waits for the ads coroutine to finish before going on, then
 * asks the preloader to load the next level.
 */
using UnityEngine;
using System.Collections;
using System;
using CytaVan.Core;
using CytaVan;
using Holoville.HOTween;
using Zendanor.Core;
using Zendanor.Debugging;
using Zendanor.BuildShop;
using Zendanor.Utils;
using Zendanor.Data.Proxy;
using CytaVan.Core.Ads;
using Zendanor.Constants;
using CytaVan.Utils;

namespace Zendanor
{
    public class AppController : MonoBehaviour
    {
        [SerializeField]private GameObject _loadScreen;
        /// <summary>
        /// Splash object that is hidden once the progress screen starts.
        /// </summary>
        [SerializeField]private GameObject _splashMGA; 

        void Awake() 
        {
            // Caps rendering at 60 fps and keeps the screen from sleeping during the long startup.
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;	
			// All startup work is deferred one second through GameUtils.Waiting instead of running
			// inside Awake.
			StartCoroutine(GameUtils.Waiting(1f, delegate
            {
                ExecuteApp();
            }));
        }

        /// <summary>
        /// Reaches each MonoSingleton through Instance and calls SetIndestructible(true) on it.
        /// InsideDataController is reached before its tutorial data load and ad-chance check.
        /// SaveGameInCloudController is flagged last, after the launch bookkeeping.
        /// </summary>
        private void Init()
        {
            HOTween.Init();
    
            MonoSingleton<DataManager>.Instance.SetIndestructible(true);
            MonoSingleton<PlayerDataController>.Instance.SetIndestructible(true);
            MonoSingleton<ProxyData>.Instance.SetIndestructible(true);
            MonoSingleton<InsideDataController>.Instance.SetIndestructible(true);
            MonoSingleton<ShopDataController>.Instance.SetIndestructible(true);

            MonoSingleton<InsideDataController>.Instance.TutorialController.LoadData();
            MonoSingleton<InsideDataController>.Instance.CheckAdsChancesFromServer();

            MonoSingleton<LifeController>.Instance.SetIndestructible(true);
            MonoSingleton<DollManager>.Instance.SetIndestructible(true);
            MonoSingleton<DollSeller>.Instance.SetIndestructible(true);
            MonoSingleton<PlayerLevelManager>.Instance.SetIndestructible(true);

            MonoSingleton<MiniGamesController>.Instance.SetIndestructible(true);
            MonoSingleton<MusicSettings>.Instance.SetIndestructible(true);

            MonoSingleton<GarmentSeller>.Instance.SetIndestructible(true);

            MonoSingleton<MotivationSystem>.Instance.SetIndestructible(true);

            CheckFactoryForNewSellDoll();
			
            MonoLog.Log(MonoLog.Channel.All, "AppController : initialized.");

            // LaunchCount grows by one on every start, e.g. a stored 4 becomes 5. A missing key
            // starts it at 1.
            if (PlayerPrefs.HasKey("LaunchCount"))
            {
                int val = PlayerPrefs.GetInt("LaunchCount");
                PlayerPrefs.SetInt("LaunchCount", ++val);
            }
            else
            {
                PlayerPrefs.SetInt("LaunchCount", 1);
            }

            const string FIRST_START = "FIRST_START";
            // FIRST_START reads as 0 when absent, so only the first run logs first_launch and
            // stamps the UTC first-start date. The flag is then set and flushed to disk at once
            // with PlayerPrefs.Save.
            if (PlayerPrefs.GetInt(FIRST_START, 0) == 0)
            {
                MonoSingleton<StatisticsManager>.Instance.OnEvent("first_launch", "SOCIAL", string.Empty, 0);
                MonoSingleton<InsideDataController>.Instance.insideDataModel.SetDateFirstStart(DateTime.UtcNow);

                PlayerPrefs.SetInt(FIRST_START, 1);
                PlayerPrefs.Save();
            } 

            MonoSingleton<SaveGameInCloudController>.Instance.SetIndestructible(true);
		}

        private void CheckFactoryForNewSellDoll()
        {
        }
        
        private void ExecuteApp()
        {
            // Init must run first so the singletons used below exist. The current local player,
            // inside and tutorial data are then pushed into their remote-save buffers before any
            // cloud data arrives.
            Init();

            MonoSingleton<PlayerDataController>.Instance.playerDataModel.SendDataToBufferForRemoteSave();
            MonoSingleton<InsideDataController>.Instance.insideDataModel.SendDataToBufferForRemoteSave();
            MonoSingleton<InsideDataController>.Instance.TutorialController.SendDataToBufferForRemoteSave();

            StartCoroutine(NetworkService.CheckInternet(() =>
            {
                MonoLog.LogError(MonoLog.Channel.All, "AppController : After Ping!");
                // Online branch: authenticate if needed, then arm a 35-second fallback that
                // proceeds without cloud data. After one second it shows progress and requests the
                // cloud save.
                if (!MonoSingleton<PlayContext>.Instance.IsPlayerAuthenticated())
                    MonoSingleton<PlayContext>.Instance.AuthenticateLocalPlayer();
                
                StartCoroutine(GameUtils.Waiting(35f, () => { OnLoadedGameData(false); }));
                StartCoroutine(GameUtils.Waiting(1f, () =>
                {
                    ShowProgressScreen();
                    LoadGameDataFromCloud();
                }));
            }, (errorMsg) =>
            {
                MonoLog.LogWarning(MonoLog.Channel.All, "WARN INTERNET. AppController :: no Internet connection");
            
                // Offline branch: after one second it shows progress and continues startup with
                // isLoaded false.
                StartCoroutine(GameUtils.Waiting(1f, () =>
                {
                    ShowProgressScreen();
                    OnLoadedGameData(false);
                }));
            }));
        }

        /// <summary>
        /// Starts the animation on the first LoadingScreenProgressAnimator found in the scene, then
        /// hides the splash.
        /// </summary>
        private void ShowProgressScreen()
        {
            FindObjectOfType<LoadingScreenProgressAnimator>().LaunchAnimation();
            _splashMGA.SetActive(false);
        }

        private void LoadGameDataFromCloud()
        {
            // The cloud controller reports back through OnLoadedGameData, passing whether a save
            // was loaded.
            MonoSingleton<SaveGameInCloudController>.Instance.LoadGame(OnLoadedGameData);
        }
        
        /// <summary>
        /// One-shot guard set by the first OnLoadedGameData call. It stops the cloud callback and
        /// the 35-second timeout from both continuing startup.
        /// </summary>
        bool _isDownloadTimeEnded = false;

        private void OnLoadedGameData(bool isLoaded)
        {
            MonoLog.Log(MonoLog.Channel.All, "AppController :: OnLoadedGameData : " + isLoaded);
            if (_isDownloadTimeEnded)
                return;
            _isDownloadTimeEnded = true;

            // Stops every coroutine started on this component, including a still-pending 35-second
            // timeout, so nothing re-enters startup.
            StopAllCoroutines();

            // Buffered remote values are picked into the player, inside and tutorial models only
            // when a cloud save arrived. Otherwise the local data stays as it is.
            if (isLoaded)
            {
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.PickDataToBufferForRemoteSave();
                MonoSingleton<InsideDataController>.Instance.insideDataModel.PickDataToBufferForRemoteSave();
                MonoSingleton<InsideDataController>.Instance.TutorialController.PickDataToBufferForRemoteSave();
            }

            // Whatever the data source, it is checked for in-app purchases and written back
            // locally before OnEndInit starts.
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.CheckDataForInapps();

            MonoSingleton<PlayerDataController>.Instance.playerDataModel.Save();
            MonoSingleton<InsideDataController>.Instance.insideDataModel.Save();
            MonoSingleton<InsideDataController>.Instance.TutorialController.SaveTutorialData();

            StartCoroutine(OnEndInit());
        }

        /// <summary>
        /// Performs the same pick-then-save sequence as the loaded branch above, but yields one
        /// frame between picking the buffered data and saving.
        /// </summary>
        IEnumerator OnLoadedGameDataAsync()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.PickDataToBufferForRemoteSave();
            MonoSingleton<InsideDataController>.Instance.insideDataModel.PickDataToBufferForRemoteSave();
            MonoSingleton<InsideDataController>.Instance.TutorialController.PickDataToBufferForRemoteSave();

            yield return 0;

            MonoSingleton<PlayerDataController>.Instance.playerDataModel.Save();
            MonoSingleton<InsideDataController>.Instance.insideDataModel.Save();
            MonoSingleton<InsideDataController>.Instance.TutorialController.SaveTutorialData();
        }

        IEnumerator OnEndInit()
        {
            // One-second pause, then ad chances are checked again and player data and lives
            // initialize ahead of ads.
            yield return new WaitForSeconds(1f);
            MonoSingleton<InsideDataController>.Instance.CheckAdsChancesFromServer();

            MonoSingleton<PlayerDataController>.Instance.Init();
            MonoSingleton<LifeController>.Instance.Init();

            yield return 0;

            MonoSingleton<AdsManager>.Instance.SetIndestructible(true);
            // Waits until the AdsManager init coroutine completes before shops, proxy data, dolls,
            // levels and music initialize.
            yield return StartCoroutine(MonoSingleton<AdsManager>.Instance.Init());

            yield return 0;
            MonoSingleton<ShopDataController>.Instance.Init(); 
            MonoSingleton<ProxyData>.Instance.Init();
            MonoSingleton<DollManager>.Instance.Init();
            MonoSingleton<DollSeller>.Instance.Init();
            MonoSingleton<PlayerLevelManager>.Instance.Init();
            MonoSingleton<MusicSettings>.Instance.Init(); 
            MonoSingleton<VersionController>.Instance.CheckNewVersion();
            MonoSingleton<InsideDataController>.Instance.TutorialController.Init();

            yield return 0;
            // Final step: the first PreloaderController in the scene loads the next level.
            FindObjectOfType<PreloaderController>().LoadNextLevel();
        } 
    }
}

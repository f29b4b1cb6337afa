/*
 * Keeps session-level game state in one singleton: an InsideDataModel loaded at creation and saved
 * on pause, quit or request, the GameConstants read from a JSON resource, and a lazily built
 * AwardGenerator. It also caches shared scene controllers, finding each with FindObjectOfType on
 * first use. It works out where the map camera should go next from the building tied to the last
 * loaded scene. OnCreate runs Init, so the model and constants are ready for controllers such as
 * LifeController once this singleton exists.
 */
using UnityEngine;

using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Award;
using Zendanor.Data;
using Zendanor.UICommon;
using Zendanor.Debugging;

namespace Zendanor
{
    public class InsideDataController : MonoSingleton<InsideDataController>
    {
        
        public MiniGames.MiniGameEnum LastOpenMinigame;
        public int ScoreBeforeMinigame;

        /// <summary>
        /// Data info
        /// </summary>
        public InsideDataModel insideDataModel;
        private AwardGenerator _awardGenerator;
        private GameConstants _gameConstants;

        private GUICommonController _GUICommon = null;
        private TutorialController _tutorialController = null;
        private InputLogicBase _inputLogic = null;
        private PuzzleManager _puzzleManager = null;
        private GameTaskController _gameTaskController = null;
        private LocalPushController _localPushController = null;

        public int _dollForPresentationId;
        private string _lastLoadedSceneName = string.Empty;

        /// <summary>
        /// Fallback camera position, returned by PosCamNext until a building for the last scene is
        /// found.
        /// </summary>
        private Vector3 _posCamNext = new Vector3(0f, 270f, 530f);
        private GameTask _taskToShowInCutScene;
        private bool _isBuyNewGarment;

        /// <summary>
        /// Creating the model in the constructor keeps insideDataModel non-null even before Init
        /// loads saved data into it.
        /// </summary>
        public InsideDataController()
        {
            insideDataModel = new InsideDataModel();
        }

        /// <summary>
        /// Built on first access and reused afterwards.
        /// </summary>
        public AwardGenerator AwardGenerator
        {
            get
            {
                if (_awardGenerator == null)
                {
                    _awardGenerator = new AwardGenerator();
                }
                return _awardGenerator;
            }
        }

        /// <summary>
        /// Stays null until Init has run LoadGameConstants.
        /// </summary>
        public GameConstants gameConstants
        {
            get { return _gameConstants; }
        }

        /// <summary>
        /// Each controller getter searches the scene only while its cache is null. If no such
        /// object exists it returns null and searches again on the next access. Because Unity's
        /// equality treats a destroyed object as null, a controller removed along with its scene is
        /// looked up afresh.
        /// </summary>
        public GUICommonController GUICommon
        {
            get
            {
                if (_GUICommon == null)
                {
                    _GUICommon = FindObjectOfType<GUICommonController>();
                    return _GUICommon;
                }
                return _GUICommon;
            }
        }

        public TutorialController TutorialController
        {
            get
            {
                if (_tutorialController == null)
                {
                    _tutorialController = FindObjectOfType<TutorialController>();
                    return _tutorialController;
                }
                return _tutorialController;
            }
        }

        public InputLogicBase InputLogic
        {
            get
            {
                if (_inputLogic == null)
                {
                    _inputLogic = FindObjectOfType<InputLogicBase>();
                    return _inputLogic;
                }
                return _inputLogic;
            }
        }

        public PuzzleManager PuzzleManager
        {
            get
            {
                if (_puzzleManager == null)
                {
                    _puzzleManager = FindObjectOfType<PuzzleManager>();
                    return _puzzleManager;
                }
                return _puzzleManager;
            }
        }

        public GameTaskController GameTaskController
        {
            get
            {
                if (_gameTaskController == null)
                {
                    _gameTaskController = FindObjectOfType<GameTaskController>();
                    return _gameTaskController;
                }
                return _gameTaskController;
            }
        }

        public LocalPushController LocalPushController
        {
            get
            {
                if (_localPushController == null)
                {
                    _localPushController = FindObjectOfType<LocalPushController>();
                    return _localPushController;
                }
                return _localPushController;
            }
        }

        /// <summary>
        /// Reading this has a side effect: when the map has a building for LastLoadedSceneName, the
        /// stored position is recomputed from that building; otherwise the last stored value comes
        /// back unchanged.
        /// </summary>
        public Vector3 PosCamNext
        {
            get
            {
                var building = Zendanor.Core.MainGameFacade.Instance.MapController.GetBuildingFromLevelName(_lastLoadedSceneName);
                if (building != null)
                {
                    SetPosCamNext(building.transform.position);
                }
                return _posCamNext;
            }
        }

        public int DollForPresentationId
        {
            get { return _dollForPresentationId; }
            set { _dollForPresentationId = value; }
        }

        public string LastLoadedSceneName
        {
            get { return _lastLoadedSceneName; }
            set { _lastLoadedSceneName = value; }
        }

        public GameTask TaskToShowInCutScene
        {
            get { return _taskToShowInCutScene; }
            set { _taskToShowInCutScene = value; }
        }

        public bool IsBuyNewGarment
        {
            get { return _isBuyNewGarment; }
            set { _isBuyNewGarment = value; }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            Init();
        }

        /// <summary>
        /// Loads saved data before the config. A config that fails to parse throws out of
        /// LoadGameConstants, which stops Init and leaves the constants null.
        /// </summary>
        public void Init()
        {
            // load player data
            LoadData();
            // load game config
            _gameConstants = LoadGameConstants();

            // Reading the property forces the AwardGenerator to be built during Init rather than
            // on first use.
            AwardGenerator awardGenerator = AwardGenerator;
            MonoLog.Log(MonoLog.Channel.Common,
                "InsideDataController : Initialized. ");
        }

        public void OnFirstDataInit()
        {
            CheckAdsChancesFromServer();
            // Requires a GameTaskManager in the scene; otherwise FindObjectOfType returns null and
            // the assignment throws.
            FindObjectOfType<GameTaskManager>().IsFirstInit = true;
        }

        /// <summary>
        /// The height correction with 1000 runs first, and its result is passed through the map
        /// camera's edge correction before being stored.
        /// </summary>
        public void SetPosCamNext(Vector3 pos)
        {
            _posCamNext = Zendanor.Core.MainGameFacade.Instance.MapCameraController.CorrectionPosFromMapEdge(
                Zendanor.Core.MainGameFacade.Instance.MapCameraController.CorrectionPosFromHeight(1000f, pos, true));
        }

        public void CheckAdsChancesFromServer()
        {
        }

        private void SetAdsChancesFromServer(ADSDistribution distribution)
        {
            // Only a non-empty fullscreen list replaces the stored ad chances; a null or empty
            // distribution keeps the previous ones.
            if (distribution != null && distribution.fullscreen != null && distribution.fullscreen.Count > 0)
            {
                insideDataModel.SetChancesToShowAds(distribution.fullscreen);
            }
        }

        private void OnApplicationQuit()
        {
            insideDataModel.Save();
        }

        /// <summary>
        /// Saves only when going to the background; resuming does not reload, so the in-memory data
        /// stays current.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                insideDataModel.Save();
            }
        }

        public void SaveData()
        {
            insideDataModel.Save();
        }

        public void LoadData()
        {
            insideDataModel.Load();
        }

        /// <summary>
        /// Load and deserialize Game's Config
        /// </summary>
        /// <returns>deserialized values</returns>
        private GameConstants LoadGameConstants()
        {
            // The TextAsset must exist at this Resources path, since its text is read directly.
            GameConstants gameConstants = null;

            //load text
            TextAsset textAsset = Resources.Load("MainGameConfiguration/GameConstants", typeof(TextAsset)) as TextAsset;

            //получаем данные
            string constants = textAsset.text;
            try
            {
                gameConstants = JsonFx.Json.JsonReader.Deserialize<GameConstants>(constants);
            }
            catch
            {
                // A parse failure is logged and a new Exception is thrown, so startup does not
                // carry on with missing settings.
                MonoLog.LogError(MonoLog.Channel.Common, "InsideDataController : Deserialize Data ERROR!");
                throw new System.Exception();
            }
            MonoLog.Log(MonoLog.Channel.Data, "InsideDataController : Loaded GameConstants.");
            return gameConstants;
        }
    }
}

/*
 * Keeps one scene-wide instance that hands out the game's controllers. Each property returns its
 * serialized reference, or, if that is unset or destroyed, looks it up on first read and caches
 * it. Most lookups search the scene with FindObjectOfType. The shop and build menu controllers are
 * instead read from the main GUI view. The UI camera and main GUI view are not cached and are
 * re-read through the GUI controllers each time. Instance is set only in Awake.
 */
using Zendanor.BuildShop;
using UnityEngine;

namespace Zendanor.Core
{
    public class MainGameFacade : MonoBehaviour
    {
        /// <summary>
        /// Each MainGameFacade overwrites this in its Awake, so if a scene holds two, the one that
        /// woke last is returned.
        /// </summary>
        private static MainGameFacade _instance;

        /// <summary>
        /// No property here fills these in, so they stay null unless assigned in the Inspector.
        /// </summary>
        public GameObject Map, MapObjects;
        
        /// <summary>
        /// These references double as the caches for the properties below, so a null here makes the
        /// first read search for the controller.
        /// </summary>
        [SerializeField] private MainGameController _mainGameController;
        [SerializeField] private AppController _appController;
        [SerializeField] private MapController _mapController;
        [SerializeField] private MiniGamesMapController _miniGamesController;
        [SerializeField] private InputLogic _logic;
        [SerializeField] private BuildModeController _setupController;
        [SerializeField] private MapScrollController _mapScrollController;
        [SerializeField] private DollMapController _dollController;
        [SerializeField] private Zendanor.UICommon.GUICommonController _guiCommonController;
        [SerializeField] private MainGUIController _guiMainController;
        [SerializeField] private Zendanor.BuildShop.ShopController _shopController;
        [SerializeField] private MapDollsController _mapDollsController;
        [SerializeField] private BuildMenuController _buildMenuController;
        [SerializeField] private CutScenesManager _cutScenesManager;

        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Returns null until some facade's Awake has run, for example when read from another
        /// object's Awake that happens to run first.
        /// </summary>
        public static MainGameFacade Instance { get { return _instance; } }

        public MainGameController MainGameController
        {
            get
            {
                // Unity's overloaded equality also treats a destroyed component as null, so a
                // destroyed controller is replaced by a fresh search. If the search finds nothing,
                // it repeats on every read.
                if (this._mainGameController == null)
                {
                    this._mainGameController = FindObjectOfType<MainGameController>();
                }
                
                return this._mainGameController;
            }
        }
        
        public AppController AppController
        {
            get
            {
                if (this._appController == null)
                {
                    this._appController = FindObjectOfType<AppController>();
                }

                return this._appController;
            }
        }
        
        public MapController MapController
        {
            get
            {
                if (this._mapController == null)
                {
                    this._mapController = FindObjectOfType<MapController>();
                }

                return this._mapController;
            }
        }
        
        public MiniGamesMapController MiniGamesController
        {
            get
            {
                if (this._miniGamesController == null)
                {
                    this._miniGamesController = FindObjectOfType<MiniGamesMapController>();
                }

                return this._miniGamesController;
            }
        }

        public InputLogic InputLogic
        {
            get
            {
                if (this._logic == null)
                {
                    this._logic = FindObjectOfType<InputLogic>();
                }

                return this._logic;
            }
        }

        public BuildModeController BuildModeController
        {
            get
            {
                if (this._setupController == null)
                {
                    this._setupController = FindObjectOfType<BuildModeController>();
                }

                return this._setupController;
            }
        }

        public MapScrollController MapCameraController
        {
            get
            {
                if (this._mapScrollController == null)
                {
                    // This backs MapCameraController, and the search is by the MapScrollController
                    // type.
                    this._mapScrollController = FindObjectOfType<MapScrollController>();
                }

                return this._mapScrollController;
            }
        }
        
        public DollMapController DollController
        {
            get
            {
                if (this._dollController == null)
                {
                    this._dollController = FindObjectOfType<DollMapController>();
                }

                return this._dollController;
            }
        }

        public Zendanor.UICommon.GUICommonController GUICommonController
        {
            get
            {
                if (this._guiCommonController == null)
                {
                    this._guiCommonController = FindObjectOfType<Zendanor.UICommon.GUICommonController>();
                }

                return this._guiCommonController;
            }
        }
        
        public Camera UICamera
        {
            get
            {
                // Not cached: each read goes through GUICommonController, which may itself search,
                // and then its view's UICamera. A null anywhere along that chain throws.
                return GUICommonController._view.UICamera.camera;
            }
        } 

        public MainGUIController GuiMainController
        {
            get
            {
                if (this._guiMainController == null)
                {
                    this._guiMainController = FindObjectOfType<MainGUIController>();
                }

                return this._guiMainController;
            }
        }

        public MainGUIView MainGUIView
        {
            get
            {
                // Read fresh each time from the main GUI controller, which is only searched for if
                // its reference is unset.
                return GuiMainController._view;
            }
        }
        
        public Zendanor.BuildShop.ShopController ShopController
        {
            get
            {
                if (this._shopController == null)
                {
                   // Filled from the main GUI view rather than by a scene search, so it depends on
                   // GuiMainController being found and its view being set.
                   this._shopController = MainGUIView.shopController;
                }

                return this._shopController;
            }
        }
        
        public MapDollsController MapDollsController
        {
            get
            {
                if (this._mapDollsController == null)
                {
                    this._mapDollsController = FindObjectOfType<MapDollsController>();
                }

                return this._mapDollsController;
            }
        }

        public BuildMenuController BuildMenuController
        {
            get
            {
                if (this._buildMenuController == null)
                {
                    // Uses the same route as the shop controller. If the view's field is also
                    // null, every later read repeats this lookup.
                    this._buildMenuController = MainGUIView.buildMenuController;
                }

                return this._buildMenuController;
            }
        }

        public CutScenesManager CutScenesManager
        {
            get {
                if (this._cutScenesManager == null)
                {
                    // As with the other controllers, a missing manager gives null, and the search
                    // runs again on the next read.
                    this._cutScenesManager = FindObjectOfType<CutScenesManager>();
                }

                return this._cutScenesManager;
            }
        }
        
    }
}

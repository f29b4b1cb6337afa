/*
 * Represents one decor spot of a puzzle on the map, hidden under a spawned cover until built and
 * then showing its model. The parent PuzzleController supplies the puzzle id and takes build
 * requests: a tap on the cover calls ExecuteBuild, which passes this element's id to the parent.
 * While a piece is being placed, SetWait adds a capsule collider sized from the puzzle manager so
 * a drag object can detect this spot, and DropWaiting disables it again. It can also spawn one
 * bonus pickup at a set point.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Core;

namespace Zendanor
{
    /**
     * Component that using to handle decor elements on map.
     * Handle all logic with customer interaction.
     */

    public class MapDecor : MapItemController
    {
        [SerializeField]
        private GameObject _model;
        public int _idInPuzzzle;
        /// <summary>
        /// Added on the first SetWait and from then on only enabled or disabled.
        /// </summary>
        private CapsuleCollider _magnetCollider;

        [SerializeField]
        private string _nameBaseMaterial;

        [SerializeField]
        private GameObject _coverPrf;
        [SerializeField]
        private Transform _coverPoint;
        /// <summary>
        /// Spawned by Hide when a cover prefab is set and destroyed by Show.
        /// </summary>
        private DecorCoverController _coverOnMap;

        /**
         * Marks state element as complete
         */ 
        private bool _isBuilded;
        
        /// <summary>
        /// Selects which size variant of the select and build effects PuzzleElement spawns.
        /// </summary>
        [SerializeField]
        private MapDecotSize _size = MapDecotSize.S1;

        [SerializeField]
        private Transform _pointRespawnBonus;

        /// <summary>
        /// While set, SpawnBonus does nothing, so at most one bonus exists per decor.
        /// </summary>
        private MapBonusController _mapBonus;

        private System.Collections.Generic.List<MapDecor> _nearDecor = new System.Collections.Generic.List<MapDecor>();

        /**
         * Get item of puzzle
         */
        public GameObject Model
        {
            get
            {
                return _model;
            }
        }

        public int IdInPuzzle
        {
            get
            {
                return _idInPuzzzle;
            }
            set
            {
                _idInPuzzzle = value;
            }
        }

        public int IdPuzzle
        {
            get
            {
                // The direct parent must hold a PuzzleController; the id is looked up on each
                // access.
                return transform.parent.GetComponent<PuzzleController>().Id;
            }
        }

        public MapDecotSize Size
        {
            get
            {
                return _size;
            }
        }
        void Awake()
        {

        }

        /**
         * Set element of puzzle to waiting state
         */ 
        public void SetWait()
        {
            if (_magnetCollider == null)
            {
                // Centre, radius and height copy the puzzle manager's magnet collider, so all
                // waiting spots share one detection size.
                _magnetCollider = gameObject.AddComponent<CapsuleCollider>();
                _magnetCollider.center = Vector3.zero;
                _magnetCollider.radius = MonoSingleton<InsideDataController>.Instance.PuzzleManager.MagnetCollider.radius;
                _magnetCollider.height = MonoSingleton<InsideDataController>.Instance.PuzzleManager.MagnetCollider.height;
            }
            else
            {
                _magnetCollider.enabled = true;
            }
        }

        /**
         * Dropoff the element of puzzle from the waiting state
         */ 
        public void DropWaiting()
        {
            if (_magnetCollider != null)
            {
                _magnetCollider.enabled = false;
            }
        }

        /**
         * Dropping the element of puzzle after magnetic attraction
         */ 
        public void OnBuild()
        {
        }

        /**
         * show the element of puzzle
         */ 
        public void Show()
        {
            if (_coverOnMap != null)
            {
                // Removing the cover stops further taps on this piece.
                Destroy(_coverOnMap.gameObject);   
            }
            // The flag makes ExecuteBuild ignore later requests.
            _isBuilded = true;
            _model.SetActive(true);
        }

        public void Hide()
        {
            _model.SetActive(false);

            if (_coverPrf != null)
            {
                // The cover is placed at the decor's position with identity rotation and is not
                // parented to the decor.
                _coverOnMap = (Instantiate(_coverPrf, transform.position, Quaternion.identity) as GameObject).GetComponent<DecorCoverController>();
                _coverOnMap.SetMapDecor(this);
            }
        }

        /**
         * Show or hide badge complementary mission
         */ 
        public override void ShowBadgeTask(bool show = true)
        {
            base.ShowBadgeTask(show);

            // The cover's marker and effect follow the same flag as the base badge.
            if(_coverOnMap != null)
            {
                _coverOnMap.ShowMarker(show);
                _coverOnMap.ShowEffect(show);
            }
        }

        /**
         * Show or hide badge complementary mission
         */ 
        public override void ShowMarker(bool show = true)
        {
            base.ShowMarker(show);

            if(marker != null)
            {
                // The marker object inherited from the base class is toggled in addition to the
                // base behaviour.
                marker.gameObject.SetActive(show);
            }
        }

        /**
         * Call on tap on this element
         */ 
        protected override void OnTapEvent()
        {
        }

        public void ExecuteBuild()
        {
            if (_isBuilded)
                return;

            // The parent finds the element by this id and hands it to the puzzle manager.
            transform.parent.GetComponent<PuzzleController>().NeedBuildElement(IdInPuzzle);
        }

        public void SpawnBonus(MiniGames.AwardEnum bonus, int puzzleID, int puzzleElementId)
        {
            // Needs a respawn point, a bonus prefab on the map controller and no existing bonus.
            if (_pointRespawnBonus != null && MainGameFacade.Instance.MapController.Prf_BonusCookie != null && _mapBonus == null)
            {
                _mapBonus = (Instantiate(MainGameFacade.Instance.MapController.Prf_BonusCookie, _pointRespawnBonus.position, Quaternion.identity) as GameObject).GetComponent<MapBonusController>();
                // The bonus learns which puzzle element it belongs to before OnSpawn runs.
                _mapBonus.PuzzleId = puzzleID;
                _mapBonus.PuzzleElementId = puzzleElementId;
                _mapBonus.OnSpawn();
                Debug.Log("NEED RESPAWN BONUS");
            }
        }
    }
}

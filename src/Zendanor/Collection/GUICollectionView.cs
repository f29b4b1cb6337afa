/*
 * Holds the collection screen's scene references (scrolling list, page buttons, exit arrow, popups
 * and big doll window) and exposes the last awakened instance through a static property.
 * CollectionGUIController reads these fields to place items, toggle the arrows and block page
 * turns.
 */
using UnityEngine;

namespace Zendanor.Collection
{
    public class GUICollectionView : MonoBehaviour
    {
        private static GUICollectionView _instance;

        [SerializeField]
        private CollectionBigDoll _collectionBigDoll;

        [SerializeField]
        private GameObject _BigDollWindow;

        public GameObject premCollection;
        /// <summary>
        /// Parent of all collection items; page turns move its x position.
        /// </summary>
        public GameObject listCollection;
        /// <summary>
        /// Hidden by the controller's Awake and set again after every page snap.
        /// </summary>
        public GameObject LEFT_BUTTON;
        public GameObject RIGHT_BUTTON;
        public GameObject Doll3DWindow;

        public GameObject ArrowExit;

        public float startTimeMove = 0;
        public float moveSpeed = 0;
        public float moveDist = 0;
        public float backZ = 100.0f;
        public float deltaZ = 0.1f;

        public float leftCornerX = 0;
        public float leftCornerY = 0;
        public int premItemCount = 6;
        public int mainItemCount = 8;
        public int pageCount = 2;
        public float timeMove = 0.5f;
        public float scaleInWindow = 0;

        /// <summary>
        /// Same 1024-unit page width the controller uses for scrolling.
        /// </summary>
        private float scrollSize = 1024.0f;

        public float centerX = 0;
        public float centerY = 0;

        private float sW = 1024.0f;
        private float sH = 768.0f;
		
		public string DOLL_PREFAB = "Collection/prf_JewelSparkles";
		
        public tk2dUIItem btnExit;

        [SerializeField]
        private GameObject _gemPopup;

        public GameObject cookiePopup;
        public GameObject lifePopup;
        public float screenW = 0;
        public float screenH = 0;

        public float deltaX = 0;
        public float deltaY = 0;

        void Awake()
        {
            // Each Awake overwrites the static, so with two views the later one wins. Before any
            // Awake, Instance is null.
            _instance = this;
        }

        public static GUICollectionView Instance
        {
            get { return _instance; }
        }

        public CollectionBigDoll CollectionBigDoll
        {
            get { return _collectionBigDoll; }
        }

        public GameObject BigDollWindow
        {
            get { return _BigDollWindow; } 
        }

        /// <summary>
        /// Checked with cookiePopup and lifePopup, and page turns are blocked while any of them is
        /// active.
        /// </summary>
        public GameObject gemPopup
        {
            get {return _gemPopup;}
        }
    }

}

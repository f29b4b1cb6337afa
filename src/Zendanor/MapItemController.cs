/*
 * Represents a placeable map item. It tracks its grid tile, footprint and price, and turns its
 * NavMesh obstacle off while the item is dragged and back on once it is built or placed. World
 * positions become tiles by rotating the x/z plane 45° into diamond-shaped cells, and SetMapCross
 * then shifts that tile by the footprint. SetBlink swaps every material to an unlit shader with a
 * looping white-to-gray tween, and HideBlink restores the saved shaders, so HideBlink relies on
 * SetBlink having run first. Subclasses override OnStart, OnTapEvent and the badge and marker
 * hooks.
 */
using UnityEngine;
using MiniGames;
using Holoville.HOTween;
using System.Linq;
using Zendanor.Core;

namespace Zendanor
{
    public class MapItemController : MonoBehaviour
    {

        private int _objectPrice;
        /// <summary>
        /// Defaults to true, so OnStart only sets the tile and enables the obstacle on instances
        /// where this is set to false.
        /// </summary>
        [SerializeField]
        public bool isDeleted = true;
        //Cords Map
        private int tileX;
        private int tileY;
        /// <summary>
        /// Footprint in tiles along the two grid axes; SetMapCross uses them to shift the anchor
        /// tile.
        /// </summary>
        public int sizeX = 1;
        public int sizeZ = 1;
        public bool customShopRotate;
        public bool customShopScale;
        public float angleX;
        public float angleY;
        public float angleZ;
        public float shopScale;
        public bool upObject; 
        private Shader shader_alpha;
        private Shader shader_unlit;
        private float alphaState = 0;
        private float startBlinkTime = 0;
        [SerializeField]
        private GameObject _navMeshObstacle;
        [SerializeField]
        private Renderer _renderer;
        private Renderer _rendererTmp;
        private Material[] _materialsTmp;
        /// <summary>
        /// Original shader of each material, saved by SetBlink so that HideBlink can put it back.
        /// </summary>
        private Shader[] _sahdersTmp;
           
        /// <summary>
        /// One endless tween per material, created by SetBlink and paused and rewound by HideBlink.
        /// </summary>
        private Sequence[] _sequencesBlink;
        public GameObject arrow;

        private Sequence mySequence2;

        public tk2dSprite Badge;
		public GameObject BadgeTask;
		public GameObject marker;

        void Awake()
        {
        }

        //OnStart
        public void Start()
        {
            OnStart();
        }
        public virtual void OnStart()
        {
            if (!isDeleted)
            {
                SetMapCross();
                OnSetOnMap();
            }
        }
		public virtual void OnDeleted()
		{
            ShowEffectDeleted();
		}
		/// <summary>
		/// The obstacle stays off from here until OnBuild or OnSetOnMap enables it again.
		/// </summary>
		public void OnDragged()
		{
			if (_navMeshObstacle != null) 
			{
				_navMeshObstacle.SetActive(false);
			}
		}

		public void OnBuild()
		{
            
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapOKBuild();
            if (InsideDataController.Instance.TutorialController.isTutorial)
            {
                InsideDataController.Instance.TutorialController.CheckTutorialState(Constants.TutorialState.isWaitBuild);
            }
            PlayerLevelManager.Instance.AddExperience(0);

			if (_navMeshObstacle != null) 
			{
				_navMeshObstacle.SetActive(true);
			}
            Debug.Log("On Build");
		}
        public void OnSetOnMap()
        {
            if (_navMeshObstacle != null)
            {
                _navMeshObstacle.SetActive(true);
            }
        }
        public int f2i(float f)
        {
            return Mathf.FloorToInt(f);
        }

        /// <summary>
        /// Each tile is 5√2/2 ≈ 3.536 world units wide. The sums x+z and x−z rotate the plane by
        /// 45°, and flooring picks the cell. For example, (10, 0, 0) gives 0.5·10/3.536 ≈ 1.41 on
        /// both axes, which is tile (1, 1), while (0, 0, 10) gives 1.41 and −1.41, which is tile
        /// (1, −2).
        /// </summary>
        public Vector2 WorldToTile(Vector3 pos)
        {
            float tileW = (5 * Mathf.Sqrt(2)) / 2;
            return new Vector2(f2i((0.5f * (pos.x + pos.z) / tileW)),
             f2i(0.5f * (pos.x - pos.z) / tileW));
        }

        #region Cross map system

        public void SetMapCross()
        {
            Vector2 crossCell = WorldToTile(transform.position);

            // Integer division makes the shift (size/2) − 1. Size 2 or 3 shifts by 0, size 4 or 5
            // by 1 and size 6 by 2, while size 1 skips the shift entirely.
            if (sizeX > 1)
                crossCell.x -= (sizeX / 2) - 1;
            if (sizeZ > 1)
                crossCell.y -= (sizeZ / 2) - 1;

            // WorldToTile already returns whole numbers, so flooring here only converts the float
            // components to ints.
            int x = Mathf.FloorToInt(crossCell.x);
            int y = Mathf.FloorToInt(crossCell.y);
            SetPos(x, y);

        }

        public void SetState(bool state)
        {
        }

        #endregion

        public void SetPrice(int price)
        {
            _objectPrice = price;
        }


        public int GetPrice()
        {
            return _objectPrice;
        }

	void BlinkObject(){
		// Brightness oscillates once per second between 0.5 and 1 (a sine scaled by 0.25 around
		// 0.75). Alpha stays at 1, so only the tint darkens.
		alphaState = Mathf.Sin((Time.timeSinceLevelLoad - startBlinkTime) * 2 * Mathf.PI) * 0.25f + 0.75f;	
		gameObject.renderer.material.color = new Color (alphaState, alphaState, alphaState, 1f);
	}

        

    public void SetBlink()
    {
        // The renderer on this object is preferred and the serialized _renderer is the fallback.
        // The result is cached for later calls and for HideBlink.
        if (_rendererTmp == null)
            _rendererTmp = GetComponent<Renderer>();

        if (_rendererTmp == null)
            _rendererTmp = _renderer;
        // Both arrays are sized from the material count on the first call only.
        if (_sahdersTmp == null)
            _sahdersTmp = new Shader[_rendererTmp.materials.Length];
        if (_sequencesBlink == null)
            _sequencesBlink = new Sequence[_rendererTmp.materials.Length];

        for (int i = 0; i < _rendererTmp.materials.Length; i++)
        {

            // The original shader is saved before the swap because HideBlink restores from this
            // array.
            _sahdersTmp[i] = _rendererTmp.materials[i].shader;
            _rendererTmp.materials[i].shader = Shader.Find("Unlit/Texture_color");
            _rendererTmp.materials[i].color = Color.white;
            float time = 0.75f;
            // Loops of −1 repeat forever, and Yoyo plays the 0.75 s white-to-gray tween forward
            // and then back, so each material pulses over 1.5 seconds.
            _sequencesBlink[i] = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
            _sequencesBlink[i].Append(HOTween.To(_rendererTmp.materials[i], time, "color", Color.gray));
            _sequencesBlink[i].Play();
        }
    }

    public void HideBlink()
    {
        // Uses the renderer, shaders and sequences cached by SetBlink. Rewinding returns the tween
        // to its start before the color is forced back to white and the shader is restored.
        for (int i = 0; i < _rendererTmp.materials.Length; i++)
        {
            _sequencesBlink[i].Pause();
            _sequencesBlink[i].Rewind();
            _rendererTmp.materials[i].color = Color.white;
            _rendererTmp.materials[i].shader = _sahdersTmp[i];
        }
    }

        public void ShowArrow()
        {
            if (arrow != null)
            {
                arrow.SetActive(true);
                // The arrow is turned to face the main camera before the bob starts.
                arrow.transform.LookAt(Camera.main.transform.position, Vector3.up);
                if (mySequence2 != null)
                {
                    mySequence2.Rewind();
                    mySequence2.Kill();
                }
                Vector3 toPos = arrow.transform.position;
                // The arrow bobs between its current position and a point 10 units below it,
                // taking 0.75 s each way and looping indefinitely.
                Vector3 fromPos = toPos + new Vector3(0, -10, 0);
                mySequence2 = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
                mySequence2.Append(HOTween.To(arrow.transform, 0.75f, "position", fromPos,false, EaseType.EaseInOutSine, 0));

                mySequence2.Append(HOTween.To(arrow.transform, 0.75f, "position", toPos, false, EaseType.EaseInOutSine, 0));
                mySequence2.Play();
            }
        }
        public void HideArrow()
        {
            if (arrow != null)
            {
                arrow.SetActive(false);
            }
        }

        public virtual void ShowBadge(bool show = true)
        {
        }
		public virtual void ShowBadgeTask(bool show = true)
		{
		}
		public virtual void ShowMarker(bool show = true)
		{
		}

        public void SetPos(int x, int y)
        {
            tileX = x;
            tileY = y;
        }
        public Vector2 GetPos()
        {
            return new Vector2(tileX, tileY);
        }

        protected virtual void OnTapEvent()
        { }

        public void OpenDelMenu()
        {

            MainGameFacade.Instance.MapCameraController.activeObject = gameObject;
            Core.PopUpManager.Instance.ShowPopUp<DelPopupController>(null);
        }

        #region Effects
        private void ShowEffectDeleted()
        {
            // The deletion effect is spawned at the item's position with no rotation.
            GameObject effectObj = Instantiate(ParticlesStorageMainGame.Instance.EffectDeletedMapItem, transform.position, Quaternion.identity) as GameObject;
            return;
        }
        #endregion
    }
}

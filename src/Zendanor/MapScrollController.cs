/*
 * Drives the map camera through a separate target object: drag, zoom and tween calls move
 * _camObject, and Update lerps the main camera toward it each frame, so motion is always smoothed.
 * Drag input becomes world movement by raycasting the previous and current finger points onto this
 * object's collider. Every drag or zoom step then goes through CorrectionPosFromMapEdge, whose
 * margins grow or shrink with height. ChangeHeight moves the target along the view ray through the
 * screen centre and stores that height in cam_pos, and the edge curves are later sampled at that
 * height. SetLock freezes the follow, the tweens and the zoom, and when showTiles is set a debug
 * grid of tiles is spawned row by row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using CytaVan.Core;
using Zendanor.Core;

namespace Zendanor
{
    public class MapScrollController : MonoBehaviour
    {
        private const float MAP_CENTER_X = 0;
        private const float MAP_CENTER_Y = 530;
        public delegate void OnTapEventHandler(InputData inputData);
        public event OnTapEventHandler OnTapEventForHandler;
        /// <summary>
        /// xShift, zShift and size define the debug tile grid: on each axis, tile indices run from
        /// shift - size to shift + size - 1.
        /// </summary>
        [SerializeField]
        public int xShift = -120;
        [SerializeField]
        public int zShift = 120;
        [SerializeField]
        public int size = 50;
        private float camMinH = 50;
        private float camMaxH = 220;

        /// <summary>
        /// When true, Update stops following and MoveTo, MoveToDelta and ChangeHeight return at
        /// once; MoveCam, MoveCamToDelta and MoveCamFromWorld still write the target.
        /// </summary>
        private bool _isLockCam = false;

        private Ray ray0;

        string str = string.Empty;
        string str2 = string.Empty;

        private GameObject[,] tiles;

        float dx;

        bool onEdge = false;

        [SerializeField]
        private float worldMinX;
        /// <summary>
        /// Curves keyed by camera height give the left, right and far map edges.
        /// CorrectionPosFromMapEdge overwrites worldMinX, worldMaxX and worldMaxZ from them on each
        /// call, so the getters return the last evaluated values, while worldMinZ keeps its
        /// serialized value.
        /// </summary>
        public AnimationCurve worldMinXDown;
        [SerializeField]
        private float worldMaxX;
        public AnimationCurve worldMaxXDown;

        bool moveTutorial = false;

        [SerializeField]
        private float worldMinZ;
        [SerializeField]
        private float worldMaxZ;

        public AnimationCurve worldMaxZDown;
        [SerializeField]
        private float worldY;

        /// <summary>
        /// Target that the main camera chases; Update and the tween and zoom methods read it
        /// without a null check.
        /// </summary>
        [SerializeField]
        private GameObject _camObject;

        Vector3 rayLen;
        /// <summary>
        /// Follow speed: each frame the camera covers Time.deltaTime * koefSlow of the remaining
        /// gap, capped at 0.6.
        /// </summary>
        [SerializeField]
        private float koefSlow;
        Vector3 rayLenOld;
        private Vector3 _tempCamPosition;

        /// <summary>Размер при наименьшем уровне камеры</summary>
        [SerializeField]
        private float buildMinX;
        /// <summary>Размер при наибольшем уровне камеры</summary>
        [SerializeField]
        private float buildMaxX;
        [SerializeField]
        private float buildMinZ;

        [SerializeField]
        private float buildMaxZ;

        /// <summary>
        /// Divisor for zoom steps in ChangeHeight and CorrectionPosFromHeight; Start sets it to 3
        /// again.
        /// </summary>
        private float delta_screen = 3;

        [SerializeField]
        public bool showTiles = false;

        public GameObject CamObject
        {
            get
            {
                return _camObject;
            }
        }
        // Use this for initialization
        void Start()
        {
            // Inner 90% band of the screen; for example, a screen 1000 px wide gives screenMinX
            // 100 and screenMaxX 900.
            screenMaxX = Mathf.FloorToInt(Screen.width * 0.9f);
            screenMinX = Mathf.FloorToInt(Screen.width * 0.1f);
            screenMaxY = Mathf.FloorToInt(Screen.height * 0.9f);
            screenMinY = Mathf.FloorToInt(Screen.height * 0.1f);

            screenW = Screen.width;
            screenH = Screen.height;

            zoomSpeed = 3f;

            delta_screen = 3f;

            // Coefficients and shifts for the height-dependent edge margins; worked values are at
            // CorrectionPosFromMapEdge.
            zoomKoef = 0.5f;
            zoomKoefZ = -1;
            zoomShift = 90;
            zoomShiftZ = 290;

            zoomKoefZ2 = 3;
            zoomShiftZ2 = 260;

            // A non-zero start value means a MOVE drag event that arrives before any START only
            // re-anchors the drag instead of jumping the camera.
            endDragTime = 1;

            // The main camera is placed first and the target copied from it, so the follow in
            // Update starts with no gap.
            SetPosCam();
            cam_pos = Camera.main.transform.position;

            if (_camObject != null)
            {
                _camObject.transform.position = Camera.main.transform.position;
                _tempCamPosition = Camera.main.transform.position;
            }

            if (showTiles)
            {
                if (saveMap != null)
                {
                    saveMap.SetActive(true);
                }
                StartCoroutine("WaitForShowAllTiles");
            }
        }

        void SetPosCam()
        {
            Camera.main.transform.position = MonoSingleton<InsideDataController>.Instance.PosCamNext;
        }

        IEnumerator WaitForShowAllTiles()
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine("ShowAllTiles");
        }

        public Vector3 TileToWorld(Vector2 pos)
        {
            // The tile grid is turned 45 degrees, so a 5-unit diagonal step is 5·√2/2 ≈ 3.54 on
            // each world axis. Tile (1,0) maps to x ≈ 3.54, z ≈ 3.54, and tile (0,1) to x ≈ 3.54,
            // z ≈ -3.54; the height comes from MapCameraController.GetWorldY.
            float tileSize = 5 * Mathf.Sqrt(2) / 2;

            return new Vector3((pos.x + pos.y) * tileSize, MainGameFacade.Instance.MapCameraController.GetWorldY(), (pos.x - pos.y) * tileSize);
        }

        public int f2i(float f)
        {
            return Mathf.FloorToInt(f);
        }

        IEnumerator ShowAllTiles()
        {
            Debug.Log("SHOW TILES");
            Object GreenTilePrefab = Resources.Load("Prefabs/MainGame/prf_GreenTile_3");
            tiles = new GameObject[size * 2, size * 2];
            int k = 0;
            GameObject parentTiles = GameObject.Find("Tiles");

            Debug.Log("tiles " + parentTiles + " " + GreenTilePrefab);

            // Indices are shifted so the array starts at 0: with size 50 and xShift -120, i runs
            // from -170 to -71 and fills columns 0 to 99. One row is spawned per frame, so the
            // whole grid takes 2 * size frames.
            for (int j = -size + zShift; j < size + zShift; j++)
            {
                for (int i = -size + xShift; i < size + xShift; i++)
                {
                    GameObject tempTile = Instantiate(GreenTilePrefab) as GameObject;
                    tempTile.transform.position = TileToWorld(new Vector2(i, j));
                    tempTile.transform.parent = parentTiles.transform;
                    tiles[i - (-size + xShift), j - (-size + zShift)] = tempTile;
                    k++;
                }
                yield return new WaitForEndOfFrame();

            }
        }

        public GameObject saveMap;

        private float zoomSpeed;

        RaycastHit hit;

        float delta_h;

        Vector3 cam_pos;

        Vector3 dirMoveVector;
        private float endDragTime;


        private int mapScrollState = 0;
        public GameObject activeObject;

        public float maxCamSize;
        public float minCamSize;

        private float speedKoef;

        public float GetScreenMaxX()
        {
            return screenMaxX;
        }

        public float GetScreenMaxY()
        {
            return screenMaxY;
        }

        public float GetScreenMinX()
        {
            return screenMinX;
        }

        public float GetScreenMinY()
        {
            return screenMinY;
        }

        public float GetWorldMaxX()
        {
            return worldMaxX;
        }

        public float GetWorldMaxZ()
        {
            return worldMaxZ;
        }

        public float GetWorldMinX()
        {
            return worldMinX;
        }

        public float GetWorldMinZ()
        {
            return worldMinZ;
        }

        public float GetBuildMaxX()
        {
            return buildMaxX;
        }

        public float GetBuildMaxZ()
        {
            return buildMaxZ;
        }

        public float GetBuildMinX()
        {
            return buildMinX;
        }

        public float GetBuildMinZ()
        {
            return buildMinZ;
        }

        public float GetWorldY()
        {
            return worldY;
        }

        public Vector3 CamPositionFromObjectPosition(Vector3 pos)
        {
            // Finds where the camera must stand, at its current height, to see pos along its
            // pitch: z is pulled back by the height difference over tan(pitch). Example: camera y
            // 100, pos.y 0 and pitch 45° give z = pos.z - 100.
            Vector3 posCam = new Vector3(pos.x, Camera.main.transform.position.y, pos.z - (Camera.main.transform.position.y - pos.y) / Mathf.Tan(Camera.main.transform.eulerAngles.x * Mathf.PI / 180));

            return posCam;
        }

        public void MoveTo(Vector3 pos2, float time, TweenDelegate.TweenCallback callback)
        {
            if (_isLockCam) {
                return;
            }
            TweenParms parms;
            Vector3 pp = pos2;
            // The aim point is pushed 50 units along z before the camera position is derived, and
            // the result is clamped to the map edges.
            pp.z = pp.z + 50;
            Vector3 posCam = new Vector3(pp.x, Camera.main.transform.position.y, pp.z - (Camera.main.transform.position.y - pp.y) / Mathf.Tan(Camera.main.transform.eulerAngles.x * Mathf.PI / 180));
            posCam = CorrectionPosFromMapEdge(posCam);

            parms = new TweenParms().Prop("position", posCam).Ease(EaseType.EaseInOutCubic);
            TweenParms parms2 = new TweenParms().Prop("position", posCam).Ease(EaseType.EaseInOutCubic);

            // Only the target tween carries the callback.
            if (callback != null)
            {
                parms.OnComplete(callback);
            }

            float distance = Vector3.Distance(_camObject.transform.position, posCam);

            // Short trips are sped up: under 10 units the tween takes a tenth of time, and under
            // 100 units it takes half. For example, time 1 and distance 40 give 0.5 s.
            if (distance < 10)
            {
                time = time / 10;
            }
            else if (distance < 100)
            {
                time = time / 2;
            }

            HOTween.To(_camObject.transform, time, parms);
            _tempCamPosition = _camObject.transform.position;

            // With zero duration the main camera is also tweened directly, so it jumps with the
            // target instead of easing in through the follow.
            if (time == 0)
            {
                HOTween.To(Camera.main.transform, time, parms2);
            }

        }

        /// <summary>
        /// Works like MoveTo but with a caller-chosen z offset, linear easing, no edge clamp and no
        /// duration scaling. The main camera is always tweened alongside the target, so both arrive
        /// together.
        /// </summary>
        public void MoveToDelta(Vector3 pos2, float time, TweenDelegate.TweenCallback callback, float delta)
        {
            if (_isLockCam) {
                return;
            }
            TweenParms parms;
            Vector3 pp = pos2;
            pp.z = pp.z + delta;
            Vector3 posCam = new Vector3(pp.x, Camera.main.transform.position.y, pp.z - (Camera.main.transform.position.y - pp.y) / Mathf.Tan(Camera.main.transform.eulerAngles.x * Mathf.PI / 180));

            parms = new TweenParms().Prop("position", posCam).Ease(EaseType.Linear);
            TweenParms parms2 = new TweenParms().Prop("position", posCam).Ease(EaseType.Linear);

            if (callback != null)
            {
                parms.OnComplete(callback);
            }

            HOTween.To(_camObject.transform, time, parms);
            _tempCamPosition = _camObject.transform.position;

            HOTween.To(Camera.main.transform, time, parms2);
        }

        public Vector3 GetMapPos(Vector2 screen_pos)
        {
            // Returned when the ray misses this object's collider; rayLen then keeps its previous
            // value.
            Vector3 ret = new Vector3(0, 10, 0);

            ray0 = UnityEngine.Camera.main.ScreenPointToRay((Vector3)screen_pos);

            if (this.gameObject.collider.Raycast(ray0, out hit, 100000.0F))
            {
                ret = hit.point;

                rayLen = ray0.origin - ret;

            }

            return ret;
        }

        void Update()
        {

            if(_isLockCam){
                return;
            }

            CamFollow(Camera.main.transform.position, _camObject.transform.position);
        }

        private void CamFollow(Vector3 _camPos, Vector3 _targetPos)
        {
            // For example, with koefSlow 10 at 60 fps, timeD is about 0.167 per frame; the cap
            // keeps a long frame from moving more than 60% of the gap.
            float timeD = Time.deltaTime * koefSlow;
            if (timeD > 0.6f)
                timeD = 0.6f;

            Vector3 target = Vector3.Lerp(_camPos, _targetPos, timeD);

            Camera.main.transform.position = target;
        }

        public Vector3 GetRayDir()
        {
            // View ray through the screen centre; zoom moves along it, so the point at the centre
            // stays in view.
            Vector3 ret = UnityEngine.Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)).direction;

            return ret;
        }
        /// <summary>
        /// Change height of camera
        /// </summary>
        /// <param name="delta"> if delta > 0, then camera height up</param>
        public void ChangeHeight(float delta, bool isUseConstraint = true)
        {
            if (_isLockCam) {
                return;
            }
            // A positive delta backs the target along the centre ray, raising it, by delta /
            // delta_screen * 2048 / Screen.width; for example, delta 6 on a 1024 px screen gives 4
            // units. A negative delta moves it forward by delta / delta_screen only. cam_pos keeps
            // the result, and the edge curves are sampled at its height.
            lastZoomDelta = delta;
            cam_pos = _camObject.transform.position;
            Vector3 old_pos = cam_pos;

            if (delta > 0)
            {
                if (isUseConstraint)
                {
                    if (_camObject.transform.position.y >= maxCamSize)
                    {
                        return;
                    }
                }
                cam_pos = _camObject.transform.position;
                old_pos = cam_pos;
                cam_pos -= GetRayDir() * (delta / (delta_screen)) * 2048 / Screen.width;

                // If the step passes maxCamSize, the point is pulled back along the step to
                // exactly that height: old y 200, new y 230 and max 220 give t = 20/30 and y 220.
                // Vector3.Lerp clamps t, so a target already above the cap stays at old_pos.
                if (cam_pos.y > maxCamSize && cam_pos.y > old_pos.y)
                {
                    cam_pos = Vector3.Lerp(old_pos, cam_pos, (maxCamSize - old_pos.y) / (cam_pos.y - old_pos.y));
                }
                _tempCamPosition = cam_pos;




                // The edge clamp runs after the height is final, because the margins depend on
                // height.
                CheckEdgeZoom();
                SetCamPosition(_tempCamPosition);


            }

            if (delta < 0)
            {
                // Zoom-in only happens while the target is above minCamSize; the clamp below
                // mirrors the upper one.
                if (_camObject.transform.position.y > minCamSize)
                {
                    cam_pos = _camObject.transform.position;
                    old_pos = cam_pos;
                    cam_pos -= GetRayDir() * (delta / (delta_screen));
                    if (cam_pos.y < minCamSize && cam_pos.y < old_pos.y)
                    {
                        cam_pos = Vector3.Lerp(old_pos, cam_pos, (minCamSize - old_pos.y) / (cam_pos.y - old_pos.y));
                    }
                    _tempCamPosition = cam_pos;
                    CheckEdgeZoom();
                    SetCamPosition(_tempCamPosition);
                }
            }
        }

        /// <summary>
        /// Correction position from height
        /// </summary>
        /// <param name="delta"> If delta > 0 then camera height up </param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public Vector3 CorrectionPosFromHeight(float delta, Vector3 pos, bool isUseConstraint = true)
        {
            // Computes the same height step as ChangeHeight without moving anything or touching
            // cam_pos or the map edges; here the upward step is delta itself, with no screen
            // scaling. pos comes back unchanged for zero delta, for a target at or above the cap
            // with the constraint on, and for a negative delta at or below minCamSize.
            Vector3 res = pos;
            Vector3 old_pos = pos;
            if (delta > 0)
            {
                if (isUseConstraint)
                {
                    if (pos.y >= maxCamSize)
                    {
                        return pos;
                    }
                }
                pos -= GetRayDir() * delta;

                if (pos.y > maxCamSize && pos.y > old_pos.y)
                {
                    pos = Vector3.Lerp(old_pos, pos, (maxCamSize - old_pos.y) / (pos.y - old_pos.y));
                }

                return pos;

            }
            else
            {
                if (delta < 0)
                {
                    if (pos.y > minCamSize)
                    {
                        pos -= GetRayDir() * (delta / (delta_screen));
                        if (pos.y < minCamSize && pos.y < old_pos.y)
                        {
                            pos = Vector3.Lerp(old_pos, pos, (minCamSize - old_pos.y) / (pos.y - old_pos.y));
                        }

                        return pos;
                    }
                }
            }

            return pos;
        }

        private int screenMaxX;
        private int screenMinX;

        private int screenMaxY;
        private int screenMinY;

        /// <summary>
        /// Only the target moves; the main camera catches up in Update.
        /// </summary>
        public void SetCamPosition(Vector3 pos)
        {
            if (_camObject != null)
            {
                _camObject.transform.position = pos;
            }
        }

        public Vector3 GetCamPosition()
        {
            if (_camObject != null)
            {
                return _camObject.transform.position;
            }
            else
            {
                return new Vector3(0, 0, 0);
            }
        }

        private void CheckEdgeZoom()
        {

            // Works on the shared _tempCamPosition, so callers fill it before this call and read
            // it afterwards.
            _tempCamPosition = CorrectionPosFromMapEdge(_tempCamPosition);
        }

        private float zoomKoef;
        private float zoomKoefZ;
        private float zoomShift;
        private float zoomShiftZ;

        private float zoomKoefZ2;
        private float zoomShiftZ2;

        private List<Vector3> minXray;
        private List<Vector3> maxXray;
        private List<Vector3> minZray;
        private List<Vector3> maxZray;

        int screenW;
        int screenH;

        void OnTapEvent(InputData e)
        {
            // Subscribers receive the raw input data, not the map point.
            str = e.Pos.ToString() + " " + Screen.width + " " + Screen.height;
            Vector3 pos_tap2 = GetMapPos(e.Pos);

            if (OnTapEventForHandler != null)
            {
                OnTapEventForHandler(e);
            }
        }

        public void MoveCam(Vector3 e)
        {
			// Every drag step sets the pulse flag on MotivationSystem.
			MonoSingleton<MotivationSystem>.Instance.IsNeedPulseTaskCloud = true;
            _tempCamPosition = GetCamPosition();
            
            Vector3 _tempPos = _tempCamPosition;
            // World offset between the map points under the previous and current finger positions.
            // Adding it moves the camera opposite to the finger, so the ground stays under the
            // finger; it reads _oldDragPosition before OnDragEvent updates it.
            Vector3 deltaVectorForCam = GetMapPos(_oldDragPosition) - GetMapPos(e);

           
            // Re-aims from the main camera's height; once the follow has caught up, both heights
            // match and the z correction is zero.
            _tempCamPosition = CamPositionFromObjectPosition(_tempCamPosition + deltaVectorForCam);

            CheckEdgeZoom();
            SetCamPosition(_tempCamPosition);
        }

        public void MoveCamToDelta(Vector3 delta)
        {
            _tempCamPosition = GetCamPosition();
           
            Vector3 _tempPos = _tempCamPosition;
            _tempCamPosition += delta;

            CheckEdgeZoom();
            SetCamPosition(_tempCamPosition);
        }

        public void MoveCamFromWorld(Vector3 e)
        {
            // Starts from the main camera rather than the target and skips the edge clamp, so the
            // result can lie outside the map bounds.
            _tempCamPosition = Camera.main.transform.position;
            _tempCamPosition += e;

            SetCamPosition(_tempCamPosition);
        }

        public Vector3 CorrectionPosFromMapEdge(Vector3 pos)
        {
            // Вычисление отступа в зависимости от масштабирования (временное крайнее правило)
            float deltaX = zoomKoef * pos.y + zoomShift;

            // The curves are sampled at cam_pos.y, the height stored by the last ChangeHeight,
            // while the margins use pos.y.
            worldMinX = worldMinXDown.Evaluate(cam_pos.y);
            worldMaxX = worldMaxXDown.Evaluate(cam_pos.y);
            
            worldMaxZ = worldMaxZDown.Evaluate(cam_pos.y);

            if (pos.x - deltaX < worldMinX)
                pos.x = worldMinX + deltaX;
            if (pos.x + deltaX > worldMaxX)
                pos.x = worldMaxX - deltaX;

            // Вычисление отступа в зависимости от масштабирования (временное крайнее правило)
            float deltaZ = zoomKoefZ * pos.y + zoomShiftZ;

            if (pos.z - deltaZ < worldMinZ)
                pos.z = worldMinZ + deltaZ;

            /*
             * Смещение влево-вправо, где 140 - то значение высоты, на котором смещение равно zoomShiftZ2,
             * а zoomKoefZ2 - коэффициент смещения
             */
            float deltaZ2 = (zoomKoefZ2) * (pos.y - 140) + zoomShiftZ2;

            if (pos.z + deltaZ2 > worldMaxZ)
                pos.z = worldMaxZ - deltaZ2;

            return pos;
        }

        private Vector2 _oldDragPosition;

        void OnDragEvent(InputData e)
        {
            // Drags only pan while the GUI state is NONE (the plain map).
            if (MainGameFacade.Instance.InputLogic.GetGUIState() == InputLogic.GUIStateEnum.NONE)
            {
                if (e.State == InputData.State_description.START)
                {
                    _oldDragPosition = e.Pos; ;
                    endDragTime = 0;

                }

                if (e.State == InputData.State_description.MOVE)
                {
                    // A non-zero endDragTime means the last drag ended, or none started, without a
                    // START here, so this move only resets the anchor to avoid a jump from a stale
                    // point.
                    if (endDragTime != 0)
                    {
                        endDragTime = 0;
                        _oldDragPosition = e.Pos;
                    }
                    else
                    {
                        MoveCam(e.Pos);
                    }

                    // Records the last step in screen pixels; the anchor changes only after
                    // MoveCam has used it.
                    dirMoveVector = e.Pos - _oldDragPosition;
                    _oldDragPosition = e.Pos;
                }

                if (e.State == InputData.State_description.END)
                {
                    endDragTime = Time.realtimeSinceStartup;
                    // Caps the last step at 10 pixels while keeping its direction: (30, 40)
                    // becomes (6, 8).
                    if (dirMoveVector.magnitude > 10)
                    {
                        dirMoveVector = 10 * dirMoveVector / dirMoveVector.magnitude;
                    }
                }
            }
        }

        private float lastZoomDelta;

        public void SetLock(bool isLock)
        {
            _isLockCam = isLock;
        }

        private void OnApplicationQuit()
        {

            // Writes 0 to the camSize preference on quit.
            PlayerPrefs.SetFloat("camSize", 0f);
        }

        void OnApplicationPause(bool paused)
        {
        }
    }
}

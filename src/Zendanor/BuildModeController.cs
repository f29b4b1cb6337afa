/*
 * Runs drag-to-build mode on a camera object that copies the main camera's transform every frame.
 * StartDragFromShop loads a decor prefab by name and gives it to the DragObject. It places the
 * build menu above the item in screen space and marks the puzzle element as waiting.
 * ShowDialogDelayed locks input, waits 0.1 s and shows the menu: the OK button is opaque and
 * pulsing when the item is magneted, dimmed when not. OnBtnBuildMenuOk charges the shop price in
 * crystals, directly or through the in-app popup, then builds. The dragged set and element ids
 * link the start step to the OK step.
 */
using UnityEngine;
using System.Collections;
using System;
using CytaVan;
using CytaVan.Core;
using Zendanor.BuildShop;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data.Proxy;
using CytaVan.Utils;

namespace Zendanor
{
    public class BuildModeController : MonoBehaviour
    {
        private const float SPEED_SCROLL_IN_BUILD = 3.0f;
	
        [SerializeField]private tk2dSprite BuildSprite;
        [SerializeField]
        private DragObject _draggingAssistant;
        public DragObject DraggingAssistant
        {
            get { return _draggingAssistant; }
        }
	
	    /// <summary>
	    /// Build menu set through BuildMenu. It must be assigned before the dialog is shown, hidden
	    /// or queried.
	    /// </summary>
	    private GameObject buildMenu;
        public GameObject BuildMenu { set { buildMenu = value; } }
        /// <summary>
        /// Ids recorded by StartDragFromShop and read by the OK handler.
        /// </summary>
        private int DraggedPuzzleSetId;
        private int DraggedPuzzleElementId;
	
        private Ray ray0;
        private RaycastHit hit;
	
	    private GameObject Arrow;
	    private GameObject plane;
	    private bool isTutorial = false;
	
        void Start()
        {
            // Falls back to the first DragObject in the scene when none was assigned in the
            // inspector.
            if(_draggingAssistant == null)
            {
                _draggingAssistant = FindObjectOfType<DragObject>();
            }

            // Maximum raycast length used by GetMapPos. The map object from MainGameFacade
            // supplies the collider that is hit.
            distToFloor = 10000f;
            plane = MainGameFacade.Instance.Map;

            isTutorial = false;
            
            // Transforms are cached once so Update avoids lookups every frame.
            cachedTransform = transform;
            cachedCameraTransform = Camera.main.transform;
        }

        private Vector2 dragDelta;
	
	    /// <summary>
	    /// World point above the dragged item where the build menu sits. It is converted to screen
	    /// space again whenever the camera changes.
	    /// </summary>
	    private Vector3 buildMenuPos;
	    private float distToFloor = 0f;
        private Transform cachedTransform;
        private Transform cachedCameraTransform;

	    private Holoville.HOTween.Tweener pulseAnimation;
        
        void Update()
        {
            // Mirrors the main camera each frame, so this object's camera projects points the same
            // way as the visible view.
            cachedTransform.position = cachedCameraTransform.position;
            cachedTransform.rotation = cachedCameraTransform.rotation;
        }
	
        public void TapEvent(GameObject obj, Vector3 pos)
        {

        }
	
        public void MoveDragObject(GameObject _obj, Vector3 pos)
        {

        }
	
        public void StartDrag(GameObject obj, Vector3 pos)
        {

        }
	
        public void StopDrag()
        {
        }

        /// <summary>
        /// Locks all GUI and touches, then starts ShowDialog by name. ShowDialog unlocks them after
        /// the menu is shown.
        /// </summary>
        private void ShowDialogDelayed()
        {
            MainGameFacade.Instance.InputLogic.LockAllGUI(true);
            MainGameFacade.Instance.InputLogic.LockAllTouches(true);

            StartCoroutine("ShowDialog");

            Debug.Log("BuildController :: ShowDialog. _dragObject = " + DraggingAssistant.name + ", managed = " + DraggingAssistant.IsMagneted);
        }

        public void StartDragFromShop(Vector3 pos, string _name, bool tutorial,int _DraggedPuzzleId, int _DraggedPuzzleElementId, Quaternion rotation, bool isShowDialog = false)
        {
            isTutorial = tutorial;

            if (isShowDialog)
            {
                ShowDialogDelayed();
            }
            // In tutorial mode the GUI is locked to everything except the build sprite's UI item,
            // and the shop arrow is hidden.
            if(isTutorial)
            {
                MainGameFacade.Instance.InputLogic.LockGUIExceptTarget(BuildSprite.gameObject.GetComponent<tk2dUIItem>());
                MainGameFacade.Instance.ShopController.HideArrow();
            }

            // The prefab is loaded from Resources under Prefabs/MainGame/MapItems using the given
            // name.
            GameObject _mapItem = InstantiateMapItem(_name);
            
            DraggingAssistant.SetDecorItem(_mapItem.GetComponent<MapDecor>());
            DraggingAssistant.SetPos(pos);
            DraggingAssistant.SetRotation(rotation);

            // Menu anchor is the item position raised by the drag helper collider's height plus
            // 0.5, e.g. a height of 2 gives 2.5 units up. It is then converted to screen
            // coordinates for the shop controller.
            buildMenuPos = DraggingAssistant.Item.transform.position + new Vector3(0f, this.DraggingAssistant.gameObject.collider.bounds.size.y * 1f + 0.5f, 0f);
            MainGameFacade.Instance.ShopController.MoveBuildMenu(camera.WorldToScreenPoint(buildMenuPos));

            // Marks the element as waiting in the puzzle manager and stores the ids for the OK
            // handler.
            MonoSingleton<InsideDataController>.Instance.PuzzleManager.SetWait(_DraggedPuzzleId, _DraggedPuzzleElementId);
            DraggedPuzzleSetId = _DraggedPuzzleId;
            DraggedPuzzleElementId = _DraggedPuzzleElementId;
        }

        public void ActivateArrow (bool activate = true)
        {
            CommonGUIUtils.ActivateArrow(Arrow.transform, activate, CommonGUIUtils.TutorialArrowDirection.UP, 0.2f, 0.4f);
        }

        public void ChangeCameraSize(float camSize)
        {
            // Converts the stored menu anchor to screen space again so the build menu stays over
            // the item after a camera size change.
            MainGameFacade.Instance.ShopController.MoveBuildMenu(camera.WorldToScreenPoint(buildMenuPos));
        }

        /// <summary>
        /// Converts a screen point to a map point by casting a ray into the map's collider, up to
        /// distToFloor. With no map or no hit it returns (0, 10, 0).
        /// </summary>
        public Vector3 GetMapPos(Vector2 screen_pos)
        {
            Vector3 _result = new Vector3(0f, 10f, 0f);

            ray0 = camera.ScreenPointToRay(screen_pos);
            if (plane != null && plane.collider.Raycast(ray0, out hit, distToFloor))
            {
                _result = hit.point;
            }

            return _result;
        }

        IEnumerator ShowDialog()
        {
            // The magnet state is read 0.1 s after the dialog request, not at call time.
            yield return new WaitForSeconds(0.1f);

            if (DraggingAssistant.IsMagneted)
            {
                ShowBuildDialog(true);
            }
            else
            {
                ShowBuildDialog(false);
            }

            MainGameFacade.Instance.InputLogic.LockAllGUI(false);
            MainGameFacade.Instance.InputLogic.LockAllTouches(false);
        }

        public GameObject InstantiateMapItem(string _name)
        {
            // Returns null when no prefab exists at that path.
            UnityEngine.Object pres = Resources.Load("Prefabs/MainGame/MapItems/" + _name, typeof(UnityEngine.Object));
            if (pres != null)
            {
                GameObject inst = (UnityEngine.Object.Instantiate(pres) as GameObject);
                return inst;
            }
            return null;
        }

        private void ShowBuildDialog(bool isCanBuilt)
        {
            // The OK button's appearance follows isCanBuilt. The menu's UI items are enabled only
            // while the GUI isn't locked.
            ShowBtnOK(isCanBuilt);

            buildMenu.SetActive(active);

            if (!MainGameFacade.Instance.InputLogic.GetLockGUIState())
            {
                tk2dUIItem[] items = buildMenu.GetComponentsInChildren<tk2dUIItem>();
                foreach (tk2dUIItem item in items)
                    item.enabled = true;
            }
        }

        public void HideBuildDialog()
        {
            buildMenu.SetActive(false);

            MainGameFacade.Instance.InputLogic.LockAllGUI(false);
            MainGameFacade.Instance.InputLogic.LockAllTouches(false);
        }

        public bool IsBuildDialogActive()
        {
            return buildMenu.activeSelf;
        }

        /// <summary>
        /// Does nothing without BuildSprite. Buildable means full alpha plus a pulse; not buildable
        /// means alpha 0.4 and no new pulse.
        /// </summary>
        private void ShowBtnOK(bool isShow)
        {
            if (BuildSprite != null)
            {
                if (isShow)
                {
                    Color col = BuildSprite.color;
                    col.a = 1.0f;
                    BuildSprite.color = col;

                    PulseBtnBuildOK();
                }
                else
                {
                    Color col = BuildSprite.color;
                    col.a = 0.4f;
                    BuildSprite.color = col;
                }
            }
        }

        #region ON_BTN_CLICK
        public void OnBtnBuildMenuOk()
        {
            ShopController shopController = MainGameFacade.Instance.ShopController;

            // Same build sequence as the cookie menu, but paid in crystals at
            // ShopController.ObjectPrice, and the dragged item is dropped after the element is
            // built.
            Action<bool> afterActionCallback = delegate(bool result)
            {
                if (result)
                {
                    HideBuildDialog();
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddBuildDecor(DraggedPuzzleSetId, DraggedPuzzleElementId);
                    MapDecor _decor = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(DraggedPuzzleSetId).GetElementFromId(DraggedPuzzleElementId).decorOnMap;
                    MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClap();
                    _decor.OnBuild();
                    
                    _decor.SpawnBonus(MiniGames.AwardEnum.COOKIE, DraggedPuzzleSetId, DraggedPuzzleElementId);
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.AddBonusToNotCollected(DraggedPuzzleSetId, DraggedPuzzleElementId);
                    MonoSingleton<ProxyData>.Instance.OnGameTaskEvent(GameTaskKeys.BUILD_PUZZLE_ELEMENT, new int[] { DraggedPuzzleSetId, DraggedPuzzleElementId });

                    MonoSingleton<InsideDataController>.Instance.LocalPushController.CancelAllSchedulePushes();
                    MonoSingleton<InsideDataController>.Instance.LocalPushController.CreateSchedulePushes();

                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal(shopController.ObjectPrice);
                    MainGameFacade.Instance.InputLogic.ReturnGUIState();

                    PuzzleController _puzzle = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(DraggedPuzzleSetId);
                    if (_puzzle != null)
                    {
                        _puzzle.BuildElement(DraggedPuzzleElementId);
                        DraggingAssistant.DropItem();
                        if (_puzzle.Elements.Count == MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(DraggedPuzzleSetId).Count)
                        {
                            MonoSingleton<ProxyData>.Instance.OnGameTaskEvent(GameTaskKeys.BUILD_FULL_PUZZLE, DraggedPuzzleSetId);
                        }

                        MonoSingleton<StatisticsManager>.Instance.OnEvent("buy_puzzle", "BUY_ITEM", DraggedPuzzleElementId.ToString(), shopController.ObjectPrice);
                    }
                }
            };

            // The crystal balance decides between building at once and showing the crystal
            // purchase popup, which calls back with its result.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals() >= shopController.ObjectPrice)
            {
                afterActionCallback(true);
            }
            else
            {
                Localization _localization = MonoSingleton<Localization>.Instance;
                string _desc = _localization.GetValueByKey("inapp_buy");
                _desc = string.Format(_desc, _localization.GetValueByKey("some_crystals"));

                GameTaskAwards awardForPurchase = GameTaskAwards.CRYSTALS;
                NativeConfirmInappPopup.Show(afterActionCallback, _desc, awardForPurchase,
                    _localization, shopController.ObjectPrice);
            }
        }

        public void OnBtnBuildMenuCancel()
        {
            // The input ignore mask is reset even in tutorial mode, where the dialog and the
            // dragged item stay as they are.
            InputController.GetInstance().ResetIgnoreLayerMask();

            if (!isTutorial)
            {
                HideBuildDialog();
                DraggingAssistant.DropItem();
                MainGameFacade.Instance.InputLogic.ReturnGUIState();
            }
        }
	
        public void OnAutoBuy()
        {
            // Acts only when the cookie balance covers the shop price. It then shows the dialog
            // with OK dimmed, deducts the cookies and restores GUI state.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies() >= MainGameFacade.Instance.ShopController.ObjectPrice)
            {
                ShowBuildDialog(false);
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCookie(MainGameFacade.Instance.ShopController.ObjectPrice, false);
                MainGameFacade.Instance.InputLogic.ReturnGUIState();
            }
        }

        /// <summary>
        /// Starting a pulse stores the returned tweener so a later stop can pass it back. Stopping
        /// is skipped when no pulse exists, and otherwise also resets the button scale to 1.
        /// </summary>
        public void PulseBtnBuildOK(bool start = true)
        {
            if (start)
            {
                 pulseAnimation = CommonGUIUtils.PulseTransform(BuildSprite.transform, pulseAnimation, true);
            }
            else
            {
                if (pulseAnimation != null)
                {
                    CommonGUIUtils.PulseTransform(BuildSprite.transform, pulseAnimation, false);
                    BuildSprite.transform.localScale = Vector3.one;
                }
            }
        }
        #endregion
    }
}

/*
 * Runs the garment shop screen. It reads any scene-transfer payload and the active equip-garment
 * task, sets up the 3D doll dresser and the garment list panel, then routes taps, drags and button
 * clicks to dressing, rotating and buying. Equipping a garment from the panel goes through
 * OnGarmentEquip to the dresser, which returns the outfit whose price drives the buy buttons. A
 * shared State value gates nearly every handler: it is LOCKED from Start until the doll's entry
 * tween finishes, POPUP while the buy-all popup is open, and ROTATING during a drag that turns the
 * doll.
 */
using CytaVan.Core;
using Holoville.HOTween.Plugins;
using CytaVan.Utils;
using JsonFx.Json;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Data.Proxy;
using Zendanor.Debugging;
using Zendanor.Showroom;
using Zendanor.UICommon;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zendanor.Showroom
{
    /// <summary>
    /// Controller for the shop screen. It is registered as a game-statistics observer from Start
    /// until OnDisable, and Notify only logs.
    /// </summary>
    public class GUIGarmentShopScript : MonoBehaviour, IObserverGeneric<GameStatisticData>
    {
        /// <summary>
        /// Fraction of the screen width, measured each side of the doll's screen position, within
        /// which a drag may start rotation. It is also reused as the 0.3-second duration of button
        /// rotations.
        /// </summary>
        private const float ROTATE_AREA_FACTOR_X = 0.3f;

        // In shop there are separate control classes for Dress-up of 3D doll
        // and Garment list controller.
        private GarmentShopDollDresser DollDresser;
        private GarmentsShopController ShopPanelController;

        /// <summary>
        /// Slot of the garment the active equip task asks for, or -1 when there is no such task or
        /// its garment is not found. It is passed to the dresser on every equip.
        /// </summary>
        private int currentTaskSlot = -1;

        private GameObject DollStandGO;
        private int CurrentDollId;

        /// <summary>
        /// 0 while the current drag turns the doll and -1 otherwise; reset to -1 when the drag
        /// ends.
        /// </summary>
        private int rotateType = -1;

        /// <summary>
        /// Starts LOCKED, so input is rejected until OnShown sets NONE.
        /// </summary>
        private GarmentShopState _state = GarmentShopState.LOCKED;
        private GarmentShopState State
        {
            get { return _state; }
            set
            {
                _state = value;
            }
        }

        private bool IsTutorial;

        /// <summary>
        /// Active task of the active series, kept only when its condition is EQUIP_GARMENT. While
        /// it is set, leaving the shop skips the unpurchased-garment popup.
        /// </summary>
        private GameTask currentTask = null;

        [SerializeField]
        private Transform _posFXEquipHeadDress;
        [SerializeField]
        private Transform _posFXEquipDress;
        [SerializeField]
        private Transform _posFXEquipShoes;
        [SerializeField]
        private Transform _posFXBuyGarment;

        #region Common View properties
        /// <summary>
        /// Set from outside through LockInputGestures. It blocks taps and drags but not button
        /// clicks.
        /// </summary>
        private bool lockInput;

        private bool lockRotate;

        /// <summary>
        /// Screen x of the previous drag event, so each event rotates by the distance moved since
        /// the last event rather than since the drag began.
        /// </summary>
        private float DragStartX = 0;

        /// <summary>
        /// Counts equips; every fourth one highlights the buy-all button and restarts the count.
        /// </summary>
        private int EqiupCounter = 0;
        /// <summary>
        /// Price of the unowned items in the current outfit, as reported by GarmentSeller. It is 0
        /// after a doll change, and any value above 0 makes leaving offer the cancel popup.
        /// </summary>
        private int EquipmentTotalPrice = -1;
        #endregion

        #region Doll-chose view
        private MainGUIDollChooserController DollChooser;

        /// <summary>
        /// When true, the choose-doll list counts as shown and the IsChooseDollShown setter ignores
        /// every change.
        /// </summary>
        private bool dontHideList = false;
        #endregion

        #region Prefab GUI game objects references

        [SerializeField]
        public GUIButtonViewHolder ButtonPlay;

        [SerializeField]
        public GUIButtonViewHolder ButtonBuy;
        [SerializeField]
        private GUIButtonViewHolder ButtonBuyAll;
        [SerializeField]
        public GUIPricedButton ButtonBuyDress;
        [SerializeField]
        public GUIPricedButton ButtonBuyHat;
        [SerializeField]
        private GUIPricedButton ButtonBuyShoes;

        [SerializeField]
        public Transform ButtonBuyAllArrow;
        [SerializeField]
        public Transform ButtonPlayBuyArrow;

        [SerializeField]
        private Transform curtainsLeft;
        [SerializeField]
        private Transform curtainsRight;
        [SerializeField]
        private GameObject curtainsAll;
        [SerializeField]
        private tk2dTextMesh levelNum;

        /// <summary>
        /// Curtain x positions recorded the first time the curtains are shown. A value of 0 means
        /// not recorded yet, which is how AinimateCurtainsReShow detects its first call.
        /// </summary>
        private float curtainsOriginLeft;
        private float curtainsOriginRight;

        /// <summary>
        /// Seconds for one curtain tween leg. It is also the delay before the doll swap and the
        /// base of the doll entry delay.
        /// </summary>
        private float curtainsAnimationTime = 1.0f;
        private Tweener curtainsTweenerLeft;
        private Tweener curtainsTweenerRight;
        private Tweener playBtnPulse;
        private Tweener buyBtnPulse;
        #endregion

        private bool isChooseDollShown = false;
        private bool IsChooseDollShown
        {
            get { return isChooseDollShown || dontHideList; }
            set
            {
                // Requests to show the list are dropped while a popup is open or the screen is
                // locked; hiding still goes through unless dontHideList is set.
                if (dontHideList || (value && 
                    (State == GarmentShopState.POPUP ||
                    State == GarmentShopState.LOCKED)))
                    return;
                Debug.Log("MainGUIController :: set IsChooseDollShown: " + value);

                isChooseDollShown = value;
                ShowDollChoose(isChooseDollShown);
            }
        }

        [SerializeField]
        private Transform ParticlesHome;
        /// <summary>
        /// Stays false until the end of Start, so effects requested during setup, such as the first
        /// doll-change burst, are not spawned.
        /// </summary>
        private bool ParticlesEnabled = false;
        /// <summary>
        /// Origin for the buy-all and doll-change effects and the base of the fallback equip
        /// position.
        /// </summary>
        private Vector3 ParticlesPos = new Vector3(0f, 0f, 0f);

        [SerializeField]
        private MusicManagerShowroom MusicManager;
        #region MonoBehaviour lifecycle
        /// <summary>
        /// Order matters here. The panel controller must exist before InitTask and
        /// LockPulseGarmentsOnEnter use it, and the scene payload is read before the dresser starts
        /// so CurrentDollId already holds the requested doll.
        /// </summary>
        void Start()
		{
            MusicManager.Init(this);

            MusicManager.PlayBackgroundMusic(0);
            // Music stays disabled during setup and is enabled again near the end of Start.
            MusicManager.Enabled = false;
			
            ShopPanelController = GetComponentInChildren<GarmentsShopController>();

            // Tutorial mode needs a tutorial controller that reports a tutorial in progress and
            // has not enabled the permanent showroom tutorial.
            IsTutorial = InsideDataController.Instance.TutorialController != null &&
                InsideDataController.Instance.TutorialController.isTutorial &&
                !InsideDataController.Instance.TutorialController.isEnablePermanentTutorialShowRoom;

            InitTask();

            if (IsTutorial || currentTask != null)
            {
                LockPulseGarmentsOnEnter();
            }

            CurrentDollId = InsideDataController.Instance.insideDataModel.GetActiveDollId();

            // In tutorial mode the scene payload is not read, so the stored active doll is used.
            if (!IsTutorial)
            {
                CheckInterscenerPayload(CurrentDollId);
            }

            DollDresser = GetComponentInChildren<GarmentShopDollDresser>();
            DollDresser.OnStart();
            DollStandGO = DollDresser.Doll3D;

            ShopPanelController.OnStart();

            ShopPanelController.OnGarmentEquip += OnGarmentEquip;

            ButtonBuy.OnClick += OnBuyClick;
            ButtonBuyAll.OnClick += OnBuyAllClick;
            ButtonPlay.OnClick += OnPlayClick;

            ButtonBuyDress.OnClick += OnBuyDressClick;
            ButtonBuyHat.OnClick += OnBuyHatClick;
            ButtonBuyShoes.OnClick += OnBuyShoesClick;

            // The per-slot buy buttons start hidden; RefreshBuyGarmentButtons shows them once the
            // outfit holds unowned items.
            ButtonBuyDress.gameObject.SetActive(false);
            ButtonBuyHat.gameObject.SetActive(false);
            ButtonBuyShoes.gameObject.SetActive(false);

            UpdateBuyAllButtonState();

            InitDollChooser();

            SubscribeToData();
            // OnDollChange calls ResetState, which sets NONE, and then starts the curtain
            // sequence, which sets LOCKED again.
            OnDollChange();

            ParticlesEnabled = true;
            MusicManager.Enabled = true;
   
            // Locked explicitly here; the screen unlocks only in OnShown, when the doll's entry
            // tween completes.
            State = GarmentShopState.LOCKED;

            // Also locks the shared GUI input, which OnShown releases.
            InsideDataController.Instance.InputLogic.LockAllGUI(true);
            InsideDataController.Instance.GUICommon._view.ShowFactory(false);

            GUIAndroidBackButtonHandler back = FindObjectOfType<GUIAndroidBackButtonHandler>();
            if (back != null)
            {
                back.OnBackClick += OnExit;

            }
            PulsePlayButton(false);
		}

        /// <summary>
        /// Detaches the handlers, then reports an EQUIP_GARMENT task event carrying the doll id and
        /// garment id for each equipped garment this doll already owns. Equipped garments the doll
        /// does not own are not reported.
        /// </summary>
        void OnDisable()
        {
            UnsubscribeFromData();
            ShopPanelController.OnGarmentEquip -= OnGarmentEquip;
            DollChooser.OnChooseDollShown -= OnChooseDollShown;
            DollChooser.OnDollSelected -= OnDollSelected;

            ButtonBuy.OnClick -= OnBuyClick;
            ButtonBuyAll.OnClick -= OnBuyAllClick;
            ButtonPlay.OnClick -= OnPlayClick;

            var purchased = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(CurrentDollId);
            List<Garment> equipment = DollDresser.Equipment;
            equipment.ForEach((g) =>
            {
                if (purchased.Contains(g.id))
                {
                    MonoSingleton<ProxyData>.Instance.OnGameTaskEvent(GameTaskKeys.EQUIP_GARMENT, new int[] {CurrentDollId, g.id});
                }                
            });
        }

        void OnDestroy()
        {
            MusicManager.OnDestroy();
        }

        /// <summary>
        /// Completion callback of AnimateOnShown. It releases the screen and the shared GUI input,
        /// tells the tutorial the showroom was entered, starts the endless idle spin and shows a
        /// garment gifted since the last visit.
        /// </summary>
        private void OnShown()
        {
            State = GarmentShopState.NONE;
            InsideDataController.Instance.InputLogic.LockAllGUI(false);

            if (InsideDataController.Instance.TutorialController != null)
            {
                InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEnterToShowRoom);
            }

            StartCoroutine("RotateDollAuto");
            ProcessPresentedGarments();
        }
        #endregion

        /// <summary>
        /// Called after popups close. It rebuilds the buttons from the current EquipmentTotalPrice
        /// without recomputing that price.
        /// </summary>
        public void ResetState()
        {
            State = GarmentShopState.NONE;
            UpdateBuyAllButtonState();
            UpdateButtonTotalPrice();
        }

        /// <summary>
        /// Puts the screen in POPUP, so clicks, taps and drags are ignored until ResetState runs.
        /// </summary>
        public void OnPopup()
        {
            State = GarmentShopState.POPUP;
        }

        #region doll rotation animations
        /// <summary>
        /// Snaps the doll to face away (180 degrees around y) and turns it to zero over 0.7
        /// seconds. Completion calls OnShown, the only place that unlocks the screen.
        /// </summary>
        private void AnimateOnShown()
        {
            HOTween.Kill(DollStandGO.transform);
            DollStandGO.transform.localRotation = Quaternion.Euler(0, 180, 0);

            HOTween.To(DollStandGO.transform, 0.7f,
                new TweenParms()
                .Prop("localRotation", Vector3.zero)
            ).ApplyCallback(CallbackType.OnComplete, OnShown);
        }

        /// <summary>
        /// Turns the doll back to zero rotation after an equip, replacing the idle spin or any
        /// other tween on the transform.
        /// </summary>
        private void ResetRotation()
        {
            HOTween.Kill(DollStandGO.transform);
            HOTween.To(DollStandGO.transform, 0.7f,
                new TweenParms()
                .Prop("localRotation", Vector3.zero)
            );
        }
        #endregion

        #region From interscener data
        /// <summary>
        /// Receive interscener data and set Showroom according to it
        /// </summary>
        /// <returns>false if no interscener</returns>
        private bool CheckInterscenerPayload(int defaultDollId)
        {
            object payload = null;

            // TryWormhole hands over data left for this scene. The payload is either a boxed doll
            // id or an int array holding the doll id and then the garment id.
            bool isUsed = InsideDataController.Instance.insideDataModel.Interscener.TryWormhole(
                Application.loadedLevelName, out payload);

            if (isUsed)
            {
                LockPulseGarmentsOnEnter();

                int dollId = defaultDollId;

                int[] payloadArr = payload as int[];

                if (payloadArr == null || payloadArr.Length < 1)
                {
                    dollId = (int)payload;
                }
                else
                {
                    dollId = payloadArr[0];
                    int garmentId = payloadArr[1];

                    // Scrolling waits until the end of the frame, after the panel's OnStart, which
                    // runs later in Start.
                    StartCoroutine(GameUtils.WaitingEndOfFrame(() =>
                    {
                        ScrollToGarment(garmentId);
                        LockPulseGarmentsOnEnter();
                    }));
                }

                CurrentDollId = dollId;
                // Written back to the data model as the active doll.
                InsideDataController.Instance.insideDataModel.SetActiveDollId(CurrentDollId);
            }
            return isUsed;
        }
        #endregion

        #region Exit and exit hanlers
        /// <summary>
        /// Shows a popup listing the equipped garments this doll does not own, with the callback
        /// that continues leaving. It runs only when the outfit price is positive, no popup is open
        /// and there is no equip task. It returns true only when the popup is shown; with nothing
        /// left to buy it returns false so the caller leaves at once.
        /// </summary>
        private bool OnLeaveDollWithoutPurchase(Action callback)
        {
            if (EquipmentTotalPrice > 0 && PopUpManager.Instance.TopPopUpController == null && currentTask == null)
            {
                List<Garment> garments = GarmentSeller.Instance.GetAvailableGarmentsFromList(DollDresser.Equipment,
                    CurrentDollId);
                int size = garments.Count;
                Debug.Log("Showroom :: OnLeaveDollWithoutPurchase, available to buy size = " + size);
                if (size < 1)
                {
                    return false;
                }

                PopUpManager.Instance.ShowPopUp<ShowRoomCancelGarmentPopupController>(new object[] { garments, callback });
                return true;
            }
            return false;
        }
        #endregion
        #region Touches handling

        /// <summary>
        /// Forwards the tap only to the choose-doll list, whereas OnTapDirect also forwards to the
        /// garment panel.
        /// </summary>
        public void OnTap(InputData eventData)
        {
            if (lockInput)
                return;

            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;

            if (PopUpManager.Instance.TopPopUpController != null)
            {
                return;
            }

            // While the tutorial has unlocked a single garment, the doll list receives no taps.
            if (ShopPanelController.UnlockedGarmentId == -1 &&
                TapEventOnDollChoose(eventData.Obj, eventData.Pos))
                return;
        }

        public void OnTapDirect(InputData eventData)
        {
            if (lockInput)
                return;

            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;

            if (PopUpManager.Instance.TopPopUpController != null)
            {
                return;
            }

            if (ShopPanelController.UnlockedGarmentId == -1 && 
                TapEventOnDollChoose(eventData.Obj, eventData.Pos))
                return;

            // Reached when the doll list is hidden or did not consume the tap.
            ShopPanelController.TapEvent(eventData.Pos);
        }

        /// <summary>
        /// Rotation drag: each event turns the doll by half the x distance moved since the previous
        /// event.
        /// </summary>
        public void OnDrag(InputData eventData)
        {
            if (lockInput || lockRotate)
            {
                return;
            }
                
            
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;

            if (PopUpManager.Instance.TopPopUpController != null)
            {
                return;
            }

            if (OnDrugOnDollChoose(eventData))
                return;

            // Once rotating, later drag events skip the panel. Otherwise the panel gets the drag
            // first, and rotation runs only when the panel declines it.
            if (State == GarmentShopState.ROTATING || 
                !ShopPanelController.OnDrag(eventData))
            {
                if (eventData.State == InputData.State_description.START)
                {
                    State = GarmentShopState.ROTATING;
                    DragStartX = eventData.StartPos.x;

                    Camera cam = InsideDataController.Instance.GUICommon._view.UICamera.GetComponent<Camera>();
                    Vector2 avatarScreenPos = (Vector2)cam.WorldToScreenPoint(DollStandGO.transform.position);

                    // Rotation starts only when the drag begins within 0.3 of the screen width
                    // left or right of the doll. Vertically it must lie between 300 below and 500
                    // above the doll's screen point, both scaled by Screen.height / 768 with
                    // integer division; at a height of 1536 that is 600 below and 1000 above. A
                    // drag starting outside leaves rotateType at -1 and is ignored until it ends.
                    if (Mathf.Abs(avatarScreenPos.x - eventData.Pos.x) < ROTATE_AREA_FACTOR_X * Screen.width &&
                        avatarScreenPos.y - 300 * Screen.height / 768 < eventData.Pos.y &&
                        avatarScreenPos.y + 500 * Screen.height / 768 > eventData.Pos.y)
                    {
                        rotateType = 0;
                    }
                }
                if (rotateType >= 0)
                {
                    RotateDollOrPet(rotateType, eventData.Pos.x - DragStartX);
                } 
                DragStartX = eventData.Pos.x;

                // END restores NONE even when no rotation happened, because State was set to
                // ROTATING at BEGIN.
                if (eventData.State == InputData.State_description.END)
                {
                    rotateType = -1;
                    State = GarmentShopState.NONE;
                }
            }  
        }

        /// <summary>
        /// Only type 0, the doll, is handled. The value is halved, so a 40-pixel move turns the
        /// doll 20 degrees about the down axis. With animate set, a relative HOTween of 0.3 seconds
        /// with circular easing replaces the instant Rotate.
        /// </summary>
        public void RotateDollOrPet(int type, float value, bool animate = false)
        {
            value = value / 2; //add resistance to normalize dragging
            if (type == 0)
            {
                // Kills the existing tweens, including the idle spin, so they do not fight the
                // manual turn.
                HOTween.Kill(DollStandGO.transform);
                if (animate)
                {
                    HOTween.To(DollStandGO.transform, ROTATE_AREA_FACTOR_X,
                        "localRotation", Vector3.down * value, true, EaseType.EaseInOutCirc, 0.0f);
                }
                else
                {
                    DollStandGO.transform.Rotate(Vector3.down * value);
                }
            }
        }
        #endregion

        #region Gui events
        public void OnRotateClickLeft()
        {
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;
            
            // -72 is halved into an animated 36-degree turn.
            RotateDollOrPet(0, -72, true);
        }
        public void OnRotateClickRight()
        {
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;
            
            RotateDollOrPet(0, 72, true);
        }

        /// <summary>
        /// Waits two frames, then replaces any tween on the doll with an endless relative spin of
        /// 359.9 degrees every 15 seconds at constant speed.
        /// </summary>
        IEnumerator RotateDollAuto()
        {
            yield return 0;
            yield return 0;

            HOTween.Kill(DollStandGO.transform);

            HOTween.To(DollStandGO.transform, 15f, "localRotation", Vector3.up*359.9f, true, EaseType.Linear, 0f)
                .loops = -1;
        }

        /// <summary>
        /// Exit handler, also wired to the back button, and an open popup is closed instead of
        /// leaving. When a tutorial controller exists, leaving needs its hardware-quit flag and may
        /// first pass through the unpurchased-garment popup, whose callback loads MainGame.
        /// </summary>
        public void OnExit()
        {
            PopUpController topQueue = PopUpManager.Instance.TopPopUpController;
            if (topQueue!=null)
            {
                topQueue.OnClose();
            } 
            else if (InsideDataController.Instance.TutorialController != null)
            {
                if (InsideDataController.Instance.TutorialController.isEnableHardwareQiutBtn)
                {
                    Action cb = () => {Loader.LoadScene("MainGame");};
                    if (!OnLeaveDollWithoutPurchase(cb))
                    {
                        MonoLog.Log(MonoLog.Channel.UI, "ShowRoom : Tap to exit");

                        Loader.LoadScene("MainGame");
                    }
                }
            }
            else
            {
                Loader.LoadScene("MainGame");
            }
        }

        /// <summary>
        /// Buys the first item in the dresser's equipment list.
        /// </summary>
        private void OnBuyClick()
        {
            List<Garment> equipment = DollDresser.Equipment;
            ProcessBuyClickLogic(equipment[0]);
        }
        /// <summary>
        /// Find returns null when no equipped garment fills the slot; ProcessBuyClickLogic then
        /// logs and returns.
        /// </summary>
        private void OnBuyGarmentClick(GarmentSlot slot)
        {
            List<Garment> equipment = DollDresser.Equipment;
            Garment g = equipment.Find(item => item.slot == (int)slot);

            ProcessBuyClickLogic(g);
        }

        private void OnBuyDressClick()
        {
            OnBuyGarmentClick(GarmentSlot.DRESS);
        }

        private void OnBuyHatClick()
        {
            OnBuyGarmentClick(GarmentSlot.HEADDRESS);
        }

        private void OnBuyShoesClick()
        {
            OnBuyGarmentClick(GarmentSlot.SHOES);
        }

        /// <summary>
        /// Shared buy path. The callback plays the effect and sounds, refreshes prices and buttons,
        /// advances the tutorial past the buy step, and tells the dresser the garment is owned. It
        /// is handed to BuyGarment, and it is also run here with true when BuyGarment returns true.
        /// </summary>
        private void ProcessBuyClickLogic(Garment equipment)
        {
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;
            if (equipment == null)
            {
                Debug.LogWarning("Showroom :: ProcessBuyClickLogic failed: garment is empty");
                return;
            }

            Debug.Log("Showroom :: ProcessBuyClickLogic, garment to buy " + equipment);
            Action<bool> cb = (result) => {
                if (result)
                {
                    ShowEffectBuyGarment();
                    RefreshShopOnPurchase();
                    if (InsideDataController.Instance.TutorialController != null)
                        InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapBuyGarments);
                    DollDresser.OnPurchase(equipment);
                }
            };
            if (GarmentSeller.Instance.BuyGarment(equipment, CurrentDollId, cb))
            {
                cb(true);
            }
        }

        /// <summary>
        /// Opens the buy-all popup for this doll and sets POPUP, which blocks clicks until
        /// ResetState runs.
        /// </summary>
        private void OnBuyAllClick()
        {
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;

            Debug.Log("OnBuyAllClick, state = " + State);
            PopUpManager.Instance.ShowPopUp<ShowRoomBuyAllPopupController>(CurrentDollId);
			State = GarmentShopState.POPUP;

            MusicManager.PlayOnBuy();
            InsideDataController.Instance.GUICommon.MusicManager.PlayOnClap();
        }

        /// <summary>
        /// With fewer than one life the lives shop opens; otherwise the mini-game controller is
        /// asked to start a game.
        /// </summary>
        private void OnPlayClick()
        {
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return;
            
            if (InsideDataController.Instance.TutorialController != null)
                InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapPlay);
			if (PlayerDataController.Instance.playerDataModel.GetLifes() < 1)
				PopUpManager.Instance.ShowPopUp<LifesShopPopup>();
			else
			{
				MiniGamesController contr = MonoSingleton<MiniGamesController>.Instance;

                if (InsideDataController.Instance.TutorialController != null &&
                    InsideDataController.Instance.TutorialController.isTutorial &&
                    !InsideDataController.Instance.TutorialController.isRandomPlayInShowRoom)
                {
                    contr.ExecuteMiniGame(3);
                }
                else
                    contr.ExecuteMiniGame(-1);
			}
        }

        #endregion

		
		#region logic called from views (code might be not in call-chain order)
        /// <summary>
        /// Called when buy-all finishes; a failed purchase changes nothing.
        /// </summary>
        public void OnAllGarmentsPurchased(bool success = true)
        {
            if (success)
            {
                ShowEffectBuyAll();
                RefreshShopOnPurchase();
            }
        }
        /// <summary>
        /// Shared after-purchase refresh: sounds, a reload of the panel data, a recomputed price
        /// and a button update.
        /// </summary>
        private void RefreshShopOnPurchase()
        {
            MusicManager.PlayOnBuy();
            InsideDataController.Instance.GUICommon.MusicManager.PlayOnClap();
            
            RefreshShop();
            ShowPlayButton();
        }

        /// <summary>
        /// Equip handler for the panel, also passed to the new-garment popup. Ownership is looked
        /// up before dressing so the dresser knows whether the garment is paid, and the returned
        /// outfit is priced at once.
        /// </summary>
        private void OnGarmentEquip(int garmentId)
        {
            // During a tutorial step that unlocked one garment, only that garment may be equipped.
            // Equipping it clears the lock, and any other id is ignored without being counted.
            if (ShopPanelController.UnlockedGarmentId != -1)
            {
                if (ShopPanelController.UnlockedGarmentId == garmentId)
                {
                    ShopPanelController.UnlockedGarmentId = -1;
                }
                else
                {
                    return;
                }
            }

            EqiupCounter++;
            if (EqiupCounter > 3)
            {
                EqiupCounter = 0;
                HighlightBuyAllButton();
            }
            
			bool paid = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(CurrentDollId).Contains(garmentId);
			Garment g = MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId);
            // The third argument marks whether this garment fills the slot the active task asks
            // for.
            List<Garment> equipment = DollDresser.DressUp(g, paid, currentTaskSlot == g.slot);
            RefreshEquipmentPrice(equipment);

            ShowEffectEquip(g);
            MusicManager.PlayOnEquipped();
            ResetRotation();

            Debug.Log("OnGarmentEquip :: " + garmentId + ", suit price = " + EquipmentTotalPrice + ", equipment size = " + equipment.Count);
        }

        /// <summary>
        /// Computes correct price and updates buttons
        /// </summary>
        private void RefreshEquipmentPrice(List<Garment> equipment = null)
        {
            if (equipment == null)
                equipment = DollDresser.Equipment;
             
            // The total covers only what this doll does not own, as priced by GarmentSeller. The
            // per-slot buttons are then built from the same unowned items.
            EquipmentTotalPrice = GarmentSeller.Instance.GetPriceForGarments(equipment, CurrentDollId);

            var unpurchasedEquipmet = GarmentSeller.Instance.GetAvailableGarmentsFromList(equipment, CurrentDollId);
            
            RefreshBuyGarmentButtons(unpurchasedEquipmet);
        }

        /// <summary>
        /// For each of dress, headdress and shoes, the button is shown with the garment's price
        /// when an unowned equipped garment fills that slot, and hidden otherwise.
        /// </summary>
        private void RefreshBuyGarmentButtons(List<Garment> unpurchasedEquipmet)
        {
            Garment g = null;

            g = unpurchasedEquipmet.Find(item => item.slot == (int)GarmentSlot.DRESS);
            ButtonBuyDress.gameObject.SetActive(g != null);
            if (g != null)
            {
                ButtonBuyDress.Text = g.price.ToString();
            }

            g = unpurchasedEquipmet.Find(item => item.slot == (int)GarmentSlot.HEADDRESS);
            ButtonBuyHat.gameObject.SetActive(g != null);
            if (g != null)
            {
                ButtonBuyHat.Text = g.price.ToString();
            }

            g = unpurchasedEquipmet.Find(item => item.slot == (int)GarmentSlot.SHOES);
            ButtonBuyShoes.gameObject.SetActive(g != null);
            if (g != null)
            {
                ButtonBuyShoes.Text = g.price.ToString();
            }
        }

        /// <summary>
        /// Starts or stops pulsing the buy button for one of the three slots. Stopping kills its
        /// tweens and restores a scale of 1.
        /// </summary>
        public void PulseBuyButton(GarmentSlot slot, bool start)
        {
            Transform t = null;
            switch (slot)
            {
                case GarmentSlot.DRESS:
                    t = ButtonBuyDress.transform;
                    break;

                case GarmentSlot.HEADDRESS:
                    t = ButtonBuyHat.transform;
                    break;

                case GarmentSlot.SHOES:
                    t = ButtonBuyShoes.transform;
                    break;
            }

            if (start)
                CommonGUIUtils.PulseTransform(t);
            else
            {
                HOTween.Kill(t);
                t.localScale = Vector3.one;
            }
        }

        #region Doll choose UI

        private void InitDollChooser()
        {
            DollChooser = GetComponentInChildren<MainGUIDollChooserController>();
            // The chooser's parent object starts hidden.
            DollChooser.transform.parent.gameObject.SetActive(false);
        }

        private void OnChooseDollShown(bool shown)
        {
            IsChooseDollShown = shown;
        }

        /// <summary>
        /// Returns true when the shown doll list consumed the tap, which ends tap handling.
        /// </summary>
        private bool TapEventOnDollChoose(GameObject obj, Vector3 pos)
        {
            if (!IsChooseDollShown)
                return false;
            
            return DollChooser.TapEvent(obj, pos);
        }

        private bool OnDrugOnDollChoose(InputData eventData)
        {
            return false;
        }

        private void ShowDollChoose(bool show = true)
        {
            DollChooser.OnShown(show);
            if (show)
                MusicManager.PlayOnCloseDollChooser();
            else
                MusicManager.PlayOnOpenDollChooser();
        }

        /// <summary>
        /// Selection is refused while a popup is open or the screen is locked; otherwise the new id
        /// drives a full doll change. The return value tells the chooser whether the selection was
        /// taken.
        /// </summary>
        private bool OnDollSelected(int id)
        {
            Debug.Log(" --=== Showroom :: OnDollSelected " + id);
            if (State == GarmentShopState.POPUP ||
                State == GarmentShopState.LOCKED)
                return false;

            CurrentDollId = id;
            
            OnDollChange();
            
            return true;
        }

        public void OnAvatarClick()
        {
            if (!IsChooseDollShown)
            {
                int dollId = InsideDataController.Instance.insideDataModel.GetActiveDollId();
            }
        }

        /// <summary>
        /// A total of zero or less means the outfit is fully owned and the play path is used. A
        /// positive total is written onto the buy button.
        /// </summary>
        private void UpdateButtonTotalPrice()
        {
            if (EquipmentTotalPrice <= 0)
            {
                ShowBuyButton(false);
                ShowPlayButton();
            }

            else
            {
                ShowPlayButton(false);
                ButtonBuy.Text = EquipmentTotalPrice + "";
                ShowBuyButton();
            }
        }

        #endregion

       
        /// <summary>
        /// First curtain entrance: records the curtain origins once, restarts the delayed doll
        /// entry, and tweens both curtains to local x 0 over curtainsAnimationTime.
        /// </summary>
        private void AinimateCurtainsShow()
        {
            curtainsAll.SetActive(true);
			if (curtainsOriginLeft.Equals(0))
			{
				curtainsOriginLeft = curtainsLeft.localPosition.x;
				curtainsOriginRight = curtainsRight.localPosition.x;
			}

            // Stopping first keeps only one delayed entry running when this is called again.
            StopCoroutine("WaitAndAnimateDoll");
            StartCoroutine("WaitAndAnimateDoll");

            TweenParms side = new TweenParms().Prop("localPosition",
                new PlugVector3X(0)).Ease(EaseType.EaseInCubic);
            curtainsTweenerLeft = HOTween.To(curtainsLeft, curtainsAnimationTime, side);
            curtainsTweenerRight = HOTween.To(curtainsRight, curtainsAnimationTime, side);
        }
        /// <summary>
        /// Locks the screen and swaps the doll behind the curtains. On the first call no origins
        /// are recorded yet, so the doll changes at once and the entrance runs. Later calls snap
        /// the curtains to zero and tween them to their origins and back in two yoyo loops. After
        /// one curtainsAnimationTime, when the curtains reach their origins, the doll is swapped
        /// and its entry starts.
        /// </summary>
        private void AinimateCurtainsReShow()
        {
            State = GarmentShopState.LOCKED;
            if (curtainsOriginLeft.Equals(0))
            {
                AinimateCurtainsShow();
                DollDresser.ChangeDoll(CurrentDollId);
                ShowEffectChangeDoll();
            }
            else
            {
                ResetCurtains();
                StartCoroutine(GameUtils.Waiting(curtainsAnimationTime, () =>
                {
                    DollDresser.ChangeDoll(CurrentDollId);
                    ShowEffectChangeDoll();    
                    AnimateOnShown();
                }));

                TweenParms side = new TweenParms().Prop("localPosition",
                    new PlugVector3X(curtainsOriginLeft)).Ease(EaseType.EaseOutCubic).Loops(2, LoopType.Yoyo);
                TweenParms side2 = new TweenParms().Prop("localPosition",
                    new PlugVector3X(curtainsOriginRight)).Ease(EaseType.EaseOutCubic).Loops(2, LoopType.Yoyo);

                curtainsTweenerLeft = HOTween.To(curtainsLeft, curtainsAnimationTime, side);
                curtainsTweenerRight = HOTween.To(curtainsRight, curtainsAnimationTime, side2);
            }
        }

        /// <summary>
        /// Kills the curtain tweens and snaps both curtains to local position zero, the same x on
        /// which the entrance tween ends.
        /// </summary>
        private void ResetCurtains()
        {
            if (curtainsTweenerLeft != null)
            {
                curtainsTweenerLeft.Kill();
                curtainsTweenerLeft = null;
            }
            if (curtainsTweenerRight != null)
            {
                curtainsTweenerRight.Kill();
                curtainsTweenerRight = null;
            }

            curtainsLeft.localPosition = Vector3.zero;
            curtainsRight.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The doll entry begins a third of the curtain time, about 0.33 seconds, after the
        /// curtains start moving.
        /// </summary>
        IEnumerator WaitAndAnimateDoll()
        {
            yield return new WaitForSeconds(curtainsAnimationTime / 3);
            AnimateOnShown();
        }

        private void UpdateBuyAllButtonState()
        {
            ButtonBuyAll.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the popup for a garment that GarmentSeller reports as presented. OnGarmentEquip is
        /// passed as the callback, so the garment is equipped through the normal equip path.
        /// </summary>
        private void ProcessPresentedGarments()
        {
            Garment g = MonoSingleton<GarmentSeller>.Instance.GetPresentedGarment();

            if (g != null)
            {
                Action<int> callback = OnGarmentEquip;
                PopUpManager.Instance.ShowPopUp<ShowRoomNewGarmentPopupController>(new object[] { g, callback });
            }
        }

        private void ShowPlayButton(bool show = true)
        {
            ButtonPlay.gameObject.SetActive(false);
        }

        public void PulsePlayButton(bool start = true)
        {
            Transform t = ButtonPlay.transform;
            // The tweener is kept so a later call can stop the same pulse.
            playBtnPulse = CommonGUIUtils.PulseTransform(t, playBtnPulse, start);
        }

        private void ShowBuyButton(bool show = true)
        {
            ButtonBuy.gameObject.SetActive(false);
        }

        public void PulseBuyButton(bool start = true)
        {
            Transform t = ButtonBuy.transform;
            buyBtnPulse = CommonGUIUtils.PulseTransform(t, buyBtnPulse, start);
        }

        private void HighlightBuyAllButton(bool pulse = true)
        {
            // The buy-all button's scale is set to 100 before it pulses.
            ButtonBuyAll.transform.localScale = Vector3.one * 100;
            CommonGUIUtils.PulseTransform(ButtonBuyAll.transform, null, pulse, 1.3f, 0.5f, false);
        }

        /// <summary>
        /// Forwarded to the panel; called on entry in tutorial or task mode and when a scene
        /// payload is used.
        /// </summary>
        public void LockPulseGarmentsOnEnter()
        {
            ShopPanelController.LockPulseInTabs();
        }

        public void ScrollToGarment(int garmentId)
        {
            // Outside tutorial mode the panel's used-tab state is cleared before scrolling.
            if (!IsTutorial)
            {
                ShopPanelController.CleanUsedTabs();
            }
            ShopPanelController.ScrollToGarment(garmentId);
        }

        public void HighlightGarmentItem(int position, int slot, bool highlight = true, bool pulse = false)
        {
            ShopPanelController.HighlightGarmentItem(position, slot, highlight, pulse);   
        }

        public GarmentsShopItemView GetGarmentByPosition(int position, int slot)
        {
            GarmentsShopItem garmentsShopItem = ShopPanelController.GetGarmentByPosition(position, slot);
            return garmentsShopItem == null ? null : garmentsShopItem.ShopPlateView;
        }

        /// <summary>
        /// Unlocks a single garment for the tutorial. After this, OnGarmentEquip ignores every
        /// other id and the doll list gets no taps until that garment is equipped. When nothing
        /// sits at that position, nothing changes.
        /// </summary>
        public void TapExeptGarmentByPosition(int position, int slot)
        {
            GarmentsShopItem garmentsShopItem = ShopPanelController.GetGarmentByPosition(position, slot);
            if (garmentsShopItem == null)
                return;
            
            ShopPanelController.UnlockedGarmentId = garmentsShopItem.garment.id;
        }

        public tk2dUIItem GetTabUIItem(int pos)
        {
            return ShopPanelController.GetTabUIItem(pos);
        }

        public Transform GetTutorialHandForTab(int position)
        {
            return ShopPanelController.GetTutorialHandForTab(position);
        }

        public void SetLockAllTapsTutorial(bool locked = true)
        {
            // Sets TUTORIAL or NONE. The shown guards reject only POPUP and LOCKED, so neither
            // value blocks clicks, taps or drags here.
            State = locked ? GarmentShopState.TUTORIAL : GarmentShopState.NONE;
        }

        public void LockInputGestures(bool toLock)
        {
            lockInput = toLock;
        }

        public void LockRotate(bool toLock)
        {
            // Blocks drag handling entirely, while the rotate buttons still work.
            lockRotate = toLock;
        }
        #endregion

        #region Visual effects
        private void ShowEffectBuyAll()
        {
            SpawnEffectInPosition(ParticlesStorageShowroom.Instance.EffectBuy, ParticlesPos);
        }

        private void ShowEffectBuyGarment()
        {
            SpawnEffectInPosition(ParticlesStorageShowroom.Instance.EffectBuy, _posFXBuyGarment.localPosition);
        }

        private void ShowEffectChangeDoll()
        {
            SpawnEffectInPosition(ParticlesStorageShowroom.Instance.EffectChangeDoll, ParticlesPos);
        }

        /// <summary>
        /// The equip effect's position follows the marker for the garment's slot. Any other slot
        /// uses ParticlesPos moved 450 units back along z.
        /// </summary>
        private void ShowEffectEquip(Garment g)
        {
            Vector3 pos = ParticlesPos + Vector3.back * 450;

            switch ((GarmentSlot)g.slot)
            {
                case GarmentSlot.DRESS:
                    pos = _posFXEquipDress.localPosition;
                    break;

                case GarmentSlot.HEADDRESS:
                    pos = _posFXEquipHeadDress.localPosition;
                    break;
                case GarmentSlot.SHOES:
                    pos = _posFXEquipShoes.localPosition;
                    break;
            }

            SpawnEffectInPosition(ParticlesStorageShowroom.Instance.EffectEquip, pos);
        }

        /// <summary>
        /// The effect is parented under ParticlesHome, given local position pos, and destroyed
        /// after 5 seconds. Nothing spawns before Start finishes or when the effect is null.
        /// </summary>
        private void SpawnEffectInPosition(UnityEngine.Object effect, Vector3 pos)
        {
            if (ParticlesEnabled && effect != null)
            {
                GameObject particles = Instantiate(effect, pos, Quaternion.identity) as GameObject;
                particles.transform.parent = ParticlesHome;
                particles.transform.localPosition = pos;
                Destroy(particles, 5.0f);
            }
        }
        #endregion

        #region Game tasks (preplanted garments)
        public void OnTaskComplete(GameTask task)
        {
        }

        /// <summary>
        /// Takes the active task of the active series, keeps it only for EQUIP_GARMENT, and exposes
        /// it to the cut scene even when it is null. Its parameters are an int array whose index 1
        /// holds the garment id, the same layout OnDisable reports.
        /// </summary>
        private void InitTask()
        {
			GameTasksSeries series = null;
			
			series = MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive();
            
            if (series != null)
            {
                currentTask = series.ActiveTask;
            }   

            if (currentTask != null)
            {
                if (currentTask.Condition.keyNameEnum != GameTaskKeys.EQUIP_GARMENT)
                    currentTask = null;	
            }

            InsideDataController.Instance.TaskToShowInCutScene = currentTask;

            if (currentTask != null)
            {
                int[] ids = (int[])currentTask.Condition.parameters;
                int garmentId = ids[1];
                Garment g = MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId);
                // The slot of that garment is shared with the panel and reused on every equip.
                currentTaskSlot = g != null ? g.slot : -1;
                ShopPanelController.SetTaskGarmentSlot(currentTaskSlot);
            }
        }
        #endregion

        /// <summary>
        /// Full doll switch. The panel loads the doll's list, and the price is zeroed so the
        /// buttons show the owned state. The curtain sequence then swaps the model and keeps input
        /// locked until the doll is shown.
        /// </summary>
        private void OnDollChange()
        {
            ShopPanelController.ChangeDoll(CurrentDollId);
            EquipmentTotalPrice = 0;
            ResetState();
            AinimateCurtainsReShow();
            PulsePlayButton(false);
        }

        /// <summary>
        /// Reloads the panel data and recomputes the price from the dresser's current equipment.
        /// </summary>
        public void RefreshShop()
        {
            ShopPanelController.OnDataSetChanged();
            RefreshEquipmentPrice(null);
        }

        #region Observer-observed pattern
        public void Notify(GameStatisticData gameStatisticData)
        {
            MonoLog.Log(MonoLog.Channel.UI, "MainGUIController : Notify.");
        }

        private void SubscribeToData()
        {
            // Paired with UnsubscribeFromData in OnDisable.
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddObserverToGameStatistic(this);
        }

        private void UnsubscribeFromData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveObserverFromGameStatistic(this);
        }
        #endregion
    }
}

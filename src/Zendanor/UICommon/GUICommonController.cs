/*
 * Connects the player's life, cookie and crystal totals to the HUD view and runs the shop popup
 * logic. Awake subscribes as an observer of the player data model and seeds baseline totals. Each
 * Notify rereads the totals and pushes them to GUICommonView, playing a particle effect when a
 * total rises past the highest value seen. Update keeps the life countdown label in step with the
 * LifeController timer. Shop buttons go through ProcessBuyResPopup, which opens, switches or
 * closes popups and pauses a running minigame, with its resume bundled into the popup callback.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.UICommon;
using MiniGames;

namespace Zendanor.UICommon {
    public class GUICommonController : MonoBehaviour, Zendanor.Core.IObserverGeneric<GameStatisticData> {

        public bool bublAuto;
        public float bublTime;

        /// <summary>
        /// Text shown when lives are full; Start replaces this default with the localized
        /// lifes_full value.
        /// </summary>
        private string LifesFullText = "full";

        [SerializeField]
        private EffectsGUIController _effectGUIController;         
		
        [SerializeField]
        private MusicManagerCommonGUI _musicManager;
        public EffectsGUIController EffectGUIController {
            get
            {
                return _effectGUIController;
            }
        }

        public MusicManagerCommonGUI MusicManager {
            get
            {
                return _musicManager;
            }
        }

        public GUICommonView _view;

        private int screenW, screenH;

        private bool lifePopupOpen = false;

        /// <summary>
        /// Stays null when no object is tagged CameraGUI, and is passed as it is to every
        /// ShowEffect call.
        /// </summary>
        private Camera _cameraGUI;
        
        /// <summary>
        /// Highest totals seen so far; a counter plays its pickup effect only when a new value
        /// exceeds the matching field.
        /// </summary>
        private int _lifeCountLast = 0;
        private int _cookieCountLast = 0;
        private int _crystalCountLast = 0;

        void Awake()
        {
            _view = GetComponent<GUICommonView>();
            GameObject cameraGO = GameObject.FindGameObjectWithTag("CameraGUI");
            if (cameraGO != null) {
                _cameraGUI = cameraGO.GetComponent<Camera>();
            }

            // Subscribing first means changes after Awake reach Notify; Init then reads the
            // current totals directly from the model.
            SubscribeToData();
			Init();
		}

        void Start()
        {
            MusicManager.Init(this);
            LifesFullText = MonoSingleton<Localization>.Instance.GetValueByKey("lifes_full");
            // Until this is assigned in Start, Update skips the countdown branch because of its
            // null check.
            lifeRestoreTimer = MonoSingleton<LifeController>.Instance.timerAddLife;
        }
        void OnDestroy()
        {
            UnsubscribeFromData();
            MusicManager.OnDestroy();
        }        

        Zendanor.Core.GameTimer lifeRestoreTimer;
        void Update()
        {
			// For example, 125 seconds remaining shows as 2:05 and keeps the add-life button
			// visible.
			if(lifeRestoreTimer!=null && !lifeRestoreTimer.IsStopped && lifeRestoreTimer.GetRemainingTime().TotalSeconds > 0)
			{
				string lifeRestore = String.Format("{0:0}:{1:00}", lifeRestoreTimer.GetRemainingTime().Minutes, lifeRestoreTimer.GetRemainingTime().Seconds);
				SetTimeAddLife(lifeRestore);
				_view.buttonAddLife.SetActive(true);
			}
			else if(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() == 10)
			{
				_view.buttonAddLife.SetActive(false);
				SetTimeAddLife(LifesFullText);
			}
		}

        private void Init()
        {
            // Seeding the last-seen totals before the first SetCounter calls stops the initial
            // display from playing pickup effects, since a value equal to the baseline is not an
            // increase.
            _lifeCountLast = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes();
            _cookieCountLast = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies();
            _crystalCountLast = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals();

            SetCounterLife(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes());
            SetCounterCookies(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies());
            SetCounterCrystals(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals());

            //recalculate yellow score to gems
            if (!MonoSingleton<InsideDataController>.Instance.insideDataModel.IsCrystalsRecalculated())
            {
                // Shows the crystal counter's grandparent object and shrinks the keys counter's
                // grandparent to zero scale, which hides it while leaving it active.
                _view.counterCrystal.transform.parent.parent.gameObject.SetActive(true);
                _view.counterKeys.transform.parent.parent.localScale = Vector3.zero;
            }

            screenW = Screen.width;
            screenH = Screen.height;
            // Orthographic size is half the view height in world units, so 768 px gives 3.84 and
            // 1536 px gives 7.68: one world unit per 100 screen pixels at any resolution.
            _view.UICamera.camera.orthographicSize = (3.84f * screenH / 768f);
            
        }

        /// <summary>
        /// Paired with UnsubscribeFromData, which OnDestroy calls, so the data model stops
        /// notifying this controller once it is destroyed.
        /// </summary>
        public void SubscribeToData() {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddObserverToGameStatistic(this);
        }

        public void UnsubscribeFromData() {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveObserverFromGameStatistic(this);
        }

        /// <summary>
        /// The argument is not read; all three totals are fetched fresh from the player data model.
        /// </summary>
        public void Notify(GameStatisticData gameStatisticData) {
            SetCounterLife( MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() );
            SetCounterCookies( MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies() );
            SetCounterCrystals( MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals() );

            // Reaching 10 lives closes the life shop if it is the top popup, matching
            // OpenPopupBuyLife, which refuses to open at 10.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() == 10)
            {
                PopUpController topPopup = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
                if (null != topPopup && topPopup is LifesShopPopup)
                {
                    topPopup.OnClose();
                }
            }
        }

        /// <summary>
        /// The callback receives false whenever no new shop popup is opened; otherwise it is handed
        /// to PopUpManager together with T.
        /// </summary>
        private void ProcessBuyResPopup<T>(Action<bool> callBack = null) where T : AbstractShopPopupController {
            PopUpController topPopup = MonoSingleton<PopUpManager>.Instance.TopPopUpController;

            // no top popup
            if (null == topPopup)
            {
                MonoSingleton<PopUpManager>.Instance.ShowPopUp<T>(callBack);
            }
            // other popup is on top                
            else
            {
                // top popup is other shop popup
                if (topPopup is AbstractShopPopupController)
                {
                    // another shop popup is on top
                    if (!(topPopup is T))
                    {
                        // The new shop is requested before the current one is closed below, so one
                        // shop replaces the other.
                        MonoSingleton<PopUpManager>.Instance.ShowNextPopUp<T>(callBack, false);
                    }
                    else if (null != callBack)
                    {
                        // The same shop type is already on top, so the press acts as a toggle: it
                        // reports false and the shop is closed below.
                        callBack.Invoke(false);
                    }

                    //close other shop popup
                    topPopup.OnClose();
                }
                else
                {
                    // close popup without action and show new shop popup
                    topPopup.OnHide();
                    MonoSingleton<PopUpManager>.Instance.ShowPopUp<T>(callBack); 
                }
            }
        }

        public void OpenPopupBuyCookies(Action<bool> callBack) {
            this.ProcessBuyResPopup<CookiesShopPopup>(callBack);
        }

		public void OpenPopupBuyCrystals(Action<bool> callBack) {
            this.ProcessBuyResPopup<GemsShopPopup>(callBack);
		}

		public void OpenPopupBuyLife(Action<bool> callBack) {
            // At 10 or more lives no shop opens and the callback gets false at once.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes() >= 10)
            {
                if (null != callBack)
                {
                    callBack.Invoke(false);
                }
                return;
            }

            this.ProcessBuyResPopup<LifesShopPopup>(callBack);
		}

		/// <summary>
		/// The button handlers play the shared click sound and then open the shop with a callback
		/// that resumes any minigame paused for it, or with null.
		/// </summary>
		void BtnBuyCookie() {
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
			OpenPopupBuyCookies(PauseCallbackMinigames());
		}

		void BtnBuyCrystal() {
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
			OpenPopupBuyCrystals(PauseCallbackMinigames());
		}

		void BtnBuyLife() {
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
			OpenPopupBuyLife(PauseCallbackMinigames());
		}

        public void ShowGainResourcePopup(int cachedCount) {
            // All popups close before the award popup opens; its parameters are the count and a
            // resume callback, which may be null.
            MonoSingleton<PopUpManager>.Instance.CloseAll();
            MonoSingleton<PopUpManager>.Instance.ShowPopUp<GainAwardPopupController>(new object[] { cachedCount, PauseCallbackMinigames() });
        }

        /// <summary>
        /// Finds any AbstractGameController in the scene and asks it to pause. A callback is
        /// returned only when OnPauseExternal(true) returns true, and it unpauses that same
        /// minigame whatever bool it receives. With no minigame, or one that refuses, the method
        /// returns null.
        /// </summary>
        private Action<bool> PauseCallbackMinigames() {
            var minigame = FindObjectOfType<AbstractGameController>();
            if (null != minigame && minigame.OnPauseExternal(true))
            {
                Action<bool> action = ((a) =>
                    {
                        minigame.OnPauseExternal(false);
                    });
                return action;
            }
            return null;
        }

        public void BtnOpenDollFactory() {
            AbstractGameController minigame = GameObject.FindObjectOfType<AbstractGameController>();
            if ((minigame != null))
            {
                // A minigame whose OnExit(true) returns true has handled the exit, and the scene
                // change is skipped.
                bool res = minigame.OnExit(true);
                if (res)
                {
                    return;
                }
            }
            InputLogicBase inputLogic = CytaVan.Core.MonoSingleton<InsideDataController>.Instance.InputLogic;
            // Navigation is also blocked while InputLogic reports a GUI state other than NONE.
            if (inputLogic is InputLogic && (inputLogic as InputLogic).GetGUIState() != InputLogic.GUIStateEnum.NONE) {
                return;
            }
            Loader.LoadScene("DollShop");
        }
        
        public void ActivateDollArrow() {
            _view.ActivateDollArrow(true);
        }
        
        public void DeactivateDollArrow() {
            _view.ActivateDollArrow(false);
        }

        public void ShowBubble(BubbleTextContent BubbleTextContent, BubbleDollPos dollPos, Action _callback) {
            _view.ShowBubble(BubbleTextContent, dollPos, _callback);
        }
        
        public void ShowImageBubble(BubbleImageContent imageContent, object param, BubbleDollPos dollPos, int dollId) {
            _view.ShowImageBubble(imageContent, param, dollPos, dollId);
        }
        
        public void ShowDollFromBubble(BubbleDollPos dollPos, int dollId) {
            _view.ShowDollFromBubble(dollPos, dollId);
        }
        
        public void CloseDollFromBubble() {
            _view.CloseDollFromBubble();
        }        
        
        //--------------------------------
        //          Common
        //--------------------------------
        
        public void ShowFactory( bool state ) {
            _view.ShowFactory( state );
        }
        
        public void HideAllGUI(bool hide = true) {
            _view.HideAllGUI(hide);
            // Hides this HUD and the main game GUI together, so callers need only one call.
            MainGameFacade.Instance.GuiMainController.HideAllGUI(hide);
        }
        
        public void ShowEffect( UnityEngine.Object effect, Vector3 pos ) {
            _effectGUIController.ShowEffect( effect, pos, _cameraGUI );
        }

        public void SetTimeAddLife( string text ) {
            _view.SetTimeAddLife( text );
        }
        
        public void SetCounterLife( int val ) {
            _view.SetCounterLife( val );
            // The effect plays only on a rise above the highest seen value. With last 5, a drop to
            // 3 leaves last at 5, a return to 4 plays nothing, and reaching 6 plays the effect and
            // stores 6.
            if ((val > _lifeCountLast)) {
                _lifeCountLast = val;
                if (((ParticlesStorageGUICommon)ParticlesStorageGUICommon.Instance) != null) {
                    // The effect spawns at the counter's world position, using the GUI camera
                    // found in Awake.
                    ShowEffect( ParticlesStorageGUICommon.Instance.EffectAddLife, _view.counterLife.transform.position );
                }
            }
        }
        
        public void SetCounterCookies( int val ) {
            _view.SetCounterCookies( val );
            // Same rise-only rule as the life counter.
            if ((val > _cookieCountLast)) {
                _cookieCountLast = val;
                if (((ParticlesStorageGUICommon)ParticlesStorageGUICommon.Instance) != null) {
                    ShowEffect( ParticlesStorageGUICommon.Instance.EffectAddCookie, _view.counterCookie.transform.position );
                }
            }
        }
        
        public void SetCounterCrystals( int val ) {
            _view.SetCounterCrystals( val );
            // Same rise-only rule as the life counter.
            if ((val > _crystalCountLast)) {
                _crystalCountLast = val;
                if (((ParticlesStorageGUICommon)ParticlesStorageGUICommon.Instance) != null) {
                    ShowEffect( ParticlesStorageGUICommon.Instance.EffectAddCrystal, _view.counterCrystal.transform.position );
                }
            }
        }
        
        public void SetCounterKeys( int val ) {
        }

        public void AnimateLifesEffect()
        {
            // Plays the life effect without touching the counts or _lifeCountLast, and is skipped
            // when the particle storage instance is missing.
            if (ParticlesStorageGUICommon.Instance)
            {
                this.ShowEffect(ParticlesStorageGUICommon.Instance.EffectAddLife, this._view.counterLife.transform.position);
            }
        }
	}
}

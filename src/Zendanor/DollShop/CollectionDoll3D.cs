/*
 * Shows one shop card: it places a doll model and its pet side by side under the card, writes the
 * doll's localized name into both headers, and switches the card between coming-soon, available
 * and purchased looks by turning child objects on and off. The caller calls SetFactory and SetDoll
 * first, since SetDoll needs the localizer cached in Awake, and then calls one of SetCommingSoon,
 * SetPrice, SetPromoCodeMode or SetBuyed. ClickBtn acts on the recorded state. An available doll
 * is sold through DollSeller or redeemed with a promo code, and a purchased doll is made active
 * and opened in the Showroom scene. ActivateArrowBuy marks the card as tutorial, and that flag is
 * passed to the next sale.
 */
using UnityEngine;
using System.Collections.Generic;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;
using Holoville.HOTween;
using CytaVan.Core;
using CytaVan.Core.InAppPurchases;

namespace Zendanor.DollShop
{
    public class CollectionDoll3D : MonoBehaviour, IObserverGeneric<GameStatisticData> {

        /// <summary>
        /// Resources folder prefix; CreateDoll adds "Dolls/" and CreatePet adds "Pets/", followed
        /// by the prefab name.
        /// </summary>
        const string path = "Prefabs/Factory/";
        /// <summary>
        /// The doll and the pet share this local Y so they stand on one line; only X differs (-30
        /// for the doll, 70 for the pet, 100 units apart).
        /// </summary>
        const float dollPositionY = -180;

        public int thisNum;

        /// <summary>
        /// Set in SetDoll from CenterBtnBuy's color, only when that sprite is assigned.
        /// </summary>
        Color btnColor;

        [HideInInspector]
        public Doll doll;

        [SerializeField] GameObject iconGem;

        [SerializeField] GameObject DefaultFrame;

        [SerializeField] GameObject SelectedFrame;

        [SerializeField] GameObject SelectedOk;

        [SerializeField] GameObject btnObj;

        [SerializeField] GameObject BtnBuy;

        [SerializeField] GameObject btnSelect;

        [SerializeField] GameObject btnDress;

        [SerializeField] GameObject HeadBuyed;
        [SerializeField] GameObject HeadSelected;

        [SerializeField] GameObject ZoomBuyed;

        [SerializeField] GameObject ComingSoonPlate;

        [SerializeField] tk2dTextMesh btnText;

        [SerializeField] tk2dTextMesh BuyedHeaderText;
        [SerializeField] tk2dTextMesh SelectedHeaderText;

        [SerializeField] tk2dSprite LeftBtnBuy;
        [SerializeField] tk2dSprite RightBtnBuy;
        [SerializeField] tk2dTiledSprite CenterBtnBuy;

        [SerializeField] Transform _arrowInfo;
        [SerializeField] Transform _arrowBuy;

        /// <summary>
        /// True only after SetBuyed has run, because SetBuyed is the only place that sets the
        /// PURCHASED state.
        /// </summary>
        public bool IsPurchased{
            get{ return state == DollFactoryStateEnum.PURCHASED;}
        }

        GUIFactory _factory;

        Localization localizer;

        /// <summary>
        /// Set by SetCommingSoon, SetPrice, SetPromoCodeMode and SetBuyed. ClickBtn reacts only to
        /// AVAILABLE and PURCHASED, so a coming-soon card ignores clicks.
        /// </summary>
        DollFactoryStateEnum state;

        public GameObject BtnObj
        {
            get { return btnObj;}
        }

        /// <summary>
        /// SetDoll and SetPromoCodeMode read localizer, so they must not run before this Awake.
        /// </summary>
        void Awake()
        {
            localizer = MonoSingleton<Localization>.Instance;
        }

        /// <summary>
        /// Set only by ActivateArrowBuy(true); nothing in this class clears it, so every later sale
        /// from this card passes true.
        /// </summary>
        bool isTutorial;

        public void ClickBtn()
        {
            // A null callback matters for doll 9: with no callback, the promo-code popup opens
            // instead of a direct sale.
            ClickBtn(null);
        }

        public void ClickBtn(System.Action<bool> callback)
        {
            if (state == DollFactoryStateEnum.AVAILABLE) {
               // One wrapper serves every purchase path. It releases the input lock taken below,
               // forwards the result, and on success plays the buy sound, makes this doll active,
               // scrolls the factory to this card over 0.5 seconds and marks the card purchased
               // with a pulse.
               System.Action<bool> callbackWithLog = (result) => { 
                   MonoLog.LogWarning(MonoLog.Channel.Purchase, "CollectionDoll3D : Purchase callback, res = " + result);
                    MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(false);
                    if (callback != null) {
                        callback(result);
                    }
                    if (result) {
                        _factory.MusicManager.PlayOnBuyDoll ();
                        MonoSingleton<InsideDataController>.Instance.insideDataModel.SetActiveDollId(doll.id);
                        _factory.ScrollTo(thisNum, 0.5f);

                        SetBuyed(true);
                        MonoSingleton<GameTaskController>.Instance.OnChangeDoll();
                    }};
                // Doll 9 is redeemed, not bought. This branch never locks input, although the
                // wrapper still calls LockAll(false) when it runs.
                if (doll.id == 9)
                {
                    if (callback == null)
                    {
                        MonoSingleton<PopUpManager>.Instance.ShowPopUp<PromoCodePopupController>(callbackWithLog);
                    }
                    else if (MonoSingleton<DollSeller>.Instance.SellDoll(doll.id, callbackWithLog, true))
                    {
                        callbackWithLog(true);
                    }
                    return;
                }
                // Input stays locked until callbackWithLog runs, either here on a true return or
                // later through the reference handed to SellDoll.
                MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll (true);
                // A true return means the sale finished right away, so the wrapper is called here
                // with true.
                if (MonoSingleton<DollSeller>.Instance.SellDoll(doll.id, callbackWithLog, isTutorial))
                {
                    callbackWithLog (true);
                }
            } else if (state == DollFactoryStateEnum.PURCHASED) {
                // For an owned doll, the click selects it and passes its id into the Showroom
                // scene through DiveInWormhole.
                MonoSingleton<InsideDataController>.Instance.insideDataModel.SetActiveDollId (doll.id);
                MonoSingleton<InsideDataController>.Instance.insideDataModel.Interscener.DiveInWormhole ("Showroom", doll.id);
                MonoSingleton<GameTaskController>.Instance.OnChangeDoll();
            }
        }

        /// <summary>
        /// Requires doll.pet to be non-null, because the pet model is built from
        /// doll.pet.prefabName.
        /// </summary>
        public void SetDoll(Doll _doll)
        {
            doll = _doll;
            if (CenterBtnBuy != null)
            {
                btnColor = CenterBtnBuy.color;
            }

            CreateDoll(doll.prefabName);
            CreatePet(doll.pet.prefabName);

            string dollname = localizer.GetValueByKey(doll.name);
            BuyedHeaderText.text = dollname;
            SelectedHeaderText.text = dollname;
        }

        public void SetFactory(GUIFactory _f, int i)
        {
            _factory = _f;
            thisNum = i;
        }

        /// <summary>
        /// If the resource is missing, nothing is created and nothing is logged.
        /// </summary>
        void CreateDoll(string name)
        {
            GameObject obj;
            Object res = Resources.Load(path + "Dolls/" + name);     
            if(res != null) {
                obj = Instantiate(res) as GameObject;

                if(obj != null) {
                    obj.transform.parent = this.transform; 
                    // The model is scaled by 20, placed left of the pet, turned 180 degrees about
                    // Y and moved to the GUI layer so it renders with the card.
                    obj.transform.localScale = new Vector3(20, 20, 20);
                    obj.transform.localPosition = new Vector3(-30, dollPositionY, -50);
                    obj.transform.eulerAngles = new Vector3(0,180,0);
                    CommonGUIUtils.MoveModelToLayer(obj, "GUI");

                    AnimationDollController dollController = obj.GetComponentInChildren<AnimationDollController>();
                    if(dollController != null)
                    {
                        // A coming-soon doll is frozen at animation speed 0 instead of playing its
                        // idle pattern.
                        if(!doll.isComingSoon)
                            dollController.PlayPatternIdle();
                        else
                            dollController.SetAnimationSpeed(0f);
                    }
                    else
                    {
                        MonoLog.LogWarning(MonoLog.Channel.All, "CollectionDoll3D : Doll not contain AnimationPetController");
                    }           
                }
            }
        }

        /// <summary>
        /// Works like CreateDoll for the pet at X 70. Before idle starts, IsFlying is cleared so
        /// the pet plays its idle pattern grounded.
        /// </summary>
        void CreatePet(string name)
        {
            GameObject obj;
            Object res = Resources.Load(path + "Pets/" + name);     
            if(res != null) {
                obj = Instantiate(res) as GameObject;

                if(obj != null) {
                    obj.transform.parent = this.transform; 
                    obj.transform.localPosition = new Vector3(70, dollPositionY, -50);
                    obj.transform.eulerAngles = new Vector3(0,180,0);
                    obj.transform.localScale = new Vector3(20, 20, 20);
                    CommonGUIUtils.MoveModelToLayer(obj, "GUI");

                    AnimationPetController petController = obj.GetComponentInChildren<AnimationPetController>();
                    if(petController != null)
                    {
                        if(!doll.isComingSoon)
                        {
                            petController.IsFlying = false;
                            petController.PlayPatternIdle();
                        }
                        else
                            petController.SetAnimationSpeed(0f);
                    }
                    else
                    {
                        MonoLog.LogWarning(MonoLog.Channel.All, "CollectionDoll3D : Pet not contain AnimationPetController");
                    }
                }
            }
        }

        /// <summary>
        /// Hides all three buttons, shows the plate and halves the alpha of the frame and header
        /// sprites.
        /// </summary>
        public void SetCommingSoon()
        {
            state = DollFactoryStateEnum.COMING;
            ComingSoonPlate.SetActive(true);
            btnSelect.SetActive(false);
            btnDress.SetActive(false);
            BtnBuy.SetActive(false);
            SetPlateAlpha();
        }

        public void SetPrice()
        {

            // Doll 9 never shows a price; it always gets the promo-code button.
            if (doll.id == 9)
            {
                SetPromoCodeMode();
                return;
            }

            // During the tutorial, doll 1 shows the fixed "#free" text instead of a store price.
            if (MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial && doll.id == 1)
            {
                btnText.text = "#free";
            }
            else
            {
                // The price string comes from PurchaseContext for the in-app id built from the
                // doll id.
                btnText.text = MonoSingleton<PurchaseContext>.Instance.GetLocalizedInApp(Inapps.DOLL_ID(doll.id));
            }
            // Subtracting the X component sets local X to zero and leaves Y and Z as they are; for
            // example, (12, 3, 0) becomes (0, 3, 0), which centers the label on the button.
            btnText.transform.localPosition -= Vector3.right * btnText.transform.localPosition.x;

             if (iconGem != null)
            {
                iconGem.SetActive(false);
            }
            state = DollFactoryStateEnum.AVAILABLE;
            btnSelect.SetActive(false);
            btnDress.SetActive(false);
            BtnBuy.SetActive(true);
            ComingSoonPlate.SetActive(false);

        }

        /// <summary>
        /// Uses the same available layout as SetPrice, with the promo-code label text.
        /// </summary>
        public void SetPromoCodeMode()
        {
            state = DollFactoryStateEnum.AVAILABLE;
            btnSelect.SetActive(false);
            btnDress.SetActive(false);
            BtnBuy.SetActive(true);
            ComingSoonPlate.SetActive(false);

            if (btnText != null)
            {
                btnText.text = localizer.GetValueByKey("promo_code_button"); 
            }
            btnText.transform.localPosition -= Vector3.right * btnText.transform.localPosition.x;

            if (iconGem != null)
            {
                iconGem.SetActive(false);
            }
        }

        /// <summary>
        /// Switches to the selected frame and header and swaps the buy button for the dress button.
        /// </summary>
        public void SetBuyed(bool animate = false)
        {
            DefaultFrame.SetActive(false);
            SelectedFrame.SetActive(true);
            BtnObj.SetActive(true);
            SelectedOk.SetActive(false);
            HeadSelected.SetActive(true);
            HeadBuyed.SetActive(false);
            btnDress.SetActive(true);
            BtnBuy.SetActive(false);
            state = DollFactoryStateEnum.PURCHASED;
            // BtnBuy is already inactive by this point, so PulseDoll falls through to the dress
            // button.
            if (animate)
            {
                PulseDoll();
            }
        }

        public void SetSelected()
        {
        }

        public void ResetSelectedState()
        {
        }

        /// <summary>
        /// Collects every tk2d sprite under the default frame and under the header text's parent,
        /// then sets each one to alpha 0.5.
        /// </summary>
        void SetPlateAlpha()
        {
            List<tk2dBaseSprite> alphaList = new List<tk2dBaseSprite>();
            alphaList.AddRange(DefaultFrame.GetComponentsInChildren<tk2dBaseSprite>());
            alphaList.AddRange(BuyedHeaderText.transform.parent.GetComponentsInChildren<tk2dBaseSprite>());

            foreach(var obj in alphaList)
            {
                SetSpriteAlpha(obj, 0.5f);
            }
        }

        void SetSpriteAlpha(tk2dBaseSprite sprite, float alpha)
        {
            if(sprite == null)
                return;

            // Color is a struct, so it is read, edited and written back; changing sprite.color.a
            // directly would not compile.
            Color color = sprite.color;
            color.a = alpha;
            sprite.color = color;
        }

        /// <summary>
        /// Passed back into PulseTransform on every start call and cleared when pulsing stops.
        /// </summary>
        Tweener pulseAnimation;

        public void Notify(GameStatisticData gameStatisticData) 
        {

        }

        /// <summary>
        /// Pair each call with UnsubscribeFromData; Notify is empty, so a subscription only
        /// registers the card.
        /// </summary>
        public void SubscribeToData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddObserverToGameStatistic(this);
        }

        public void UnsubscribeFromData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveObserverFromGameStatistic(this);
        }

        public void PulseDoll(bool start = true)
        {
            // When starting, the buy button pulses if it is active, otherwise the dress button
            // pulses if it is active, otherwise nothing happens.
            if(start)
            {
                if(BtnBuy.gameObject.activeSelf)
                    pulseAnimation = CommonGUIUtils.PulseTransform(BtnBuy.transform, pulseAnimation, start);
                else if(btnDress.gameObject.activeSelf)
                    pulseAnimation = CommonGUIUtils.PulseTransform(btnDress.transform, pulseAnimation, start);
            }
            else
            {
                // Stopping kills tweens on both buttons, whichever one was pulsing.
                HOTween.Kill(BtnBuy.transform);
                HOTween.Kill(btnDress.transform);

                pulseAnimation = null;
            }
        }

        public void ActivateArrowInfo(bool activate = true)
        {
            // Shows or hides the info arrow pointing up; 20 and 0.4 are passed straight to
            // ActivateArrow.
            CommonGUIUtils.ActivateArrow(_arrowInfo, activate, CommonGUIUtils.TutorialArrowDirection.UP, 20, 0.4f);
        }

        public void ActivateArrowBuy(bool activate = true)
        {
            CommonGUIUtils.ActivateArrow(_arrowBuy, activate, CommonGUIUtils.TutorialArrowDirection.DOWN, 20, 0.4f);
            // Hiding the arrow does not clear isTutorial.
            if(activate)
                isTutorial = true;
        }
    }
}

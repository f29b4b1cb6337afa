/*
 * Doll detail popup, started with a Doll. It checks the player's purchased doll ids to show either
 * a dress button or a buy button with the price, sets the localized name and description, and
 * spawns 3D models of the doll and its pet as children on the GUI layer. ClickBtn either buys
 * through the scene factory's doll item, switching to the dress button on success, or makes an
 * owned doll active and moves to the showroom. PulseDoll keeps one pulse tween on whichever button
 * is visible. CloseBigDoll destroys the spawned models before closing.
 */
namespace Zendanor
{
    using System;
    using System.Collections.Generic;

    using CytaVan.Core;

    using Zendanor.Constants;
    using Zendanor.Core;
    using Zendanor.Data;
    using Zendanor.Debugging;
    using Zendanor.UICommon;

    using UnityEngine;

    public class DollDetailPopupController : PopUpController
    {
        /// <summary>
        /// Set by CreateDoll and CreatePet, and read by CloseBigDoll to destroy the models.
        /// </summary>
        [HideInInspector]
        public GameObject dollImg3D;
        [HideInInspector]
        public GameObject petImg3D;
        [SerializeField]
        private GameObject btnBuy;
        [SerializeField]
        private GameObject btnDress;
        [SerializeField]
        private tk2dTextMesh txtPrice;
        public tk2dTextMesh BigHeader;
		public tk2dTextMesh AboutText1;
        public tk2dTextMesh AboutText2;

        private Doll doll;
        /// <summary>
        /// Set only in OnStart, from the purchased doll ids.
        /// </summary>
        private bool purchased;
        private int price;

        /// <summary>
        /// The single pulse tween. PulseDoll kills it before starting another, so at most one
        /// button pulses.
        /// </summary>
        private Holoville.HOTween.Tweener pulseAnimation = null;
        
        /// <summary>
        /// Filled with the doll's name to build the description key; a name "rose" gives
        /// "rose_desc".
        /// </summary>
        private const string DOLL_DESCRIPTION_KEY = "{0}_desc";
        
        protected override void OnStart(object args)
        {
            base.OnStart(args);
            
            // With null args no doll is set up, and only the tutorial check below runs.
            if (args != null)
            {
                this.doll = (Doll)args;
                List<int> purDolls = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId();
                if (purDolls.Exists(id => id == this.doll.id))
                {
                    this.purchased = true;
                }

                if (this.purchased)
                {
                    this.btnDress.SetActive(true);
                    this.btnBuy.SetActive(false);
                }
                else
                {
                    this.btnDress.SetActive(false);
                    this.btnBuy.SetActive(true);
                    this.SetPrice(doll.price);
                }

                // Called after the button visibility is set, because PulseDoll picks whichever
                // button is active.
                this.PulseDoll();
                Localization loc = MonoSingleton<Localization>.Instance;

                if (this.BigHeader != null)
                {
                    this.BigHeader.text = loc.GetValueByKey(this.doll.name);
                }

                this.CreateDoll(this.doll.prefabName);
                // Reads doll.pet without a null check, so every doll shown here must have a pet.
                this.CreatePet(this.doll.pet.prefabName);
               
	            if (this.AboutText1 != null)
	            {
	                string text1 = loc.GetValueByKey(string.Format(DOLL_DESCRIPTION_KEY, this.doll.name));
	                this.AboutText1.text = text1;
	            }
            }
            
            // Advances the tutorial when it is in its tutorial phase, passing the
            // isWaitTapToDollInfo state.
            if (MonoSingleton<InsideDataController>.Instance.TutorialController != null
                && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
            {
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapToDollInfo);
            }
        }

        private void CreateDoll(string name)
        {
            // Cleared first, so a missing prefab leaves no reference to an earlier model.
            this.dollImg3D = null;
            string path = "Prefabs/Factory/";
            UnityEngine.Object resource = Resources.Load(path + "Dolls/" + name);
            if (resource != null)
            {
                this.dollImg3D = Instantiate(resource) as GameObject;
                if (this.dollImg3D != null)
                {
                   // Parented before scale and position are set, so these values are relative to
                   // the popup. The pet uses the same height and depth but a different x and
                   // scale.
                   this.dollImg3D.transform.parent = this.transform;
                   this.dollImg3D.transform.localScale = new Vector3(25f, 25f, 25f);
                   this.dollImg3D.transform.localPosition = new Vector3(-180f, -230f, -300f);
                   this.dollImg3D.transform.eulerAngles = new Vector3(0f,180f,0f);
                   CommonGUIUtils.MoveModelToLayer(this.dollImg3D, "GUI");
                   AnimationDollController animController = this.dollImg3D.GetComponentInChildren<AnimationDollController>();
                   if (animController != null)
                   {
                       animController.PlayPatternIdle();
                   }
                   else
                   {
                       MonoLog.LogError(MonoLog.Channel.All, "CollectionDoll3D : Doll not contain AnimationPetController");
                   }
               }
            }
        }

		private void CreatePet(string name)
        {
            string path = "Prefabs/Factory/";
            UnityEngine.Object resource = Resources.Load(path + "Pets/" + name);
            if (resource != null)
            {
               this.petImg3D = Instantiate(resource) as GameObject;
               if (this.petImg3D != null)
               {
                   this.petImg3D.transform.parent = this.transform;
                   this.petImg3D.transform.localScale = new Vector3(45f, 45f, 45f);
                   this.petImg3D.transform.localPosition = new Vector3(90f, -230f, -300f);
                   this.petImg3D.transform.eulerAngles = new Vector3(0f,180f,0f);
                   CommonGUIUtils.MoveModelToLayer(this.petImg3D, "GUI");
                   AnimationPetController animController = this.petImg3D.GetComponentInChildren<AnimationPetController>();
                   if (animController != null)
                   {
                       animController.IsFlying = false;
                       animController.PlayPatternIdle();
                   }
                   else
                   {
                       MonoLog.LogError(MonoLog.Channel.All, "DollDetailPopupController : Pet not contain AnimationPetController");
                   }
               }
           }
        }

        public void CloseBigDoll()
        {
            if (this.dollImg3D != null)
            {
                DestroyObject(this.dollImg3D);
            }
            if (this.petImg3D != null)
            {
                DestroyObject(this.petImg3D);
            }
            this.OnBtnClose();
        }
        
        public void SetPrice(int _price)
        {
            this.price = _price;
            if (this.txtPrice != null)
            {
                // Below 1000 the number is shown as is. From 1000 up, the custom format puts a
                // space before the last three digits, so 2500 shows as "2 500".
                if (this.price < 1000)
                {
                    this.txtPrice.text = this.price.ToString();
                }
                else
                {
                     this.txtPrice.text = string.Format("{0:0 000}",this.price);
                }
            }
        }

        public void ClickBtn()
        {
            if (!this.purchased)
            {
                // Runs when the factory's doll item reports the outcome. On success, only the
                // buttons and the pulse change here.
                Action<bool> onAccept = (result) =>
                    {
                        if(result)
                        {
                            this.btnDress.SetActive(true);
                            this.btnBuy.SetActive(false);

                            this.PulseDoll();
                        }
                    };

                // The GUIFactory is looked up in the scene at click time, and its item for this
                // doll id performs the purchase.
                FindObjectOfType<GUIFactory>().GetDollItem(this.doll.id).ClickBtn(onAccept);
            }
            else
            {
				// The active doll id is set before the scene change, which also carries the doll
				// id.
				MonoSingleton<InsideDataController>.Instance.insideDataModel.SetActiveDollId(this.doll.id);
                MonoSingleton<InsideDataController>.Instance.insideDataModel.Interscener.DiveInWormhole("Showroom", this.doll.id);
                MonoSingleton<GameTaskController>.Instance.OnChangeDoll();
            }
        }
        
        public void PulseDoll(bool start = true)
        {
            // Any running pulse is killed first on every call, including one with start false.
            if (this.pulseAnimation != null)
            {
                this.pulseAnimation.Kill();
                this.pulseAnimation = null;
            }
            
            // The buy button takes precedence. If neither button is active, no tween is started.
            if (this.btnBuy.gameObject.activeSelf)
            {
                this.pulseAnimation = CommonGUIUtils.PulseTransform(this.btnBuy.transform, this.pulseAnimation, start);
            }
            else if (this.btnDress.gameObject.activeSelf)
            {
                this.pulseAnimation = CommonGUIUtils.PulseTransform(this.btnDress.transform, this.pulseAnimation, start);
            }
        }
    }
}

/*
 * Drives one slot of the collection grid: a weekly doll with its pet, their sprites, prices, week
 * number and sale state. SetDollState and SetPetState match a DollPetStateInCollection value and
 * call a helper. The helper toggles objects on the GUICollectItemView and dims the doll, pet or
 * frame to half alpha, and then the value is stored. The full purchased look (opaque frame, zoom
 * icon, header, number colour, number lock hidden) is applied only when doll or pet is set to
 * PURCHASE while the other is already stored as PURCHASE.
 */
using Holoville.HOTween;
using Zendanor.Collection;
using Zendanor.Data;
using Zendanor.Debugging;
using UnityEngine;
using Holoville.HOTween.Core;
using Zendanor.Core;

namespace Zendanor
{
    public class GUICollectItem : MonoBehaviour
    {
        private CollectionGUIController _control;

        [SerializeField]
        private GUICollectItemView _view;

		/// <summary>
		/// Zero-based position set by the controller; it stays -1 until SetIndex is called.
		/// </summary>
		public int collectIndex = -1;

        public DollPetStateInCollection currentPetState;
        public DollPetStateInCollection currentDollState;

        private Doll _dollWeek;
        
        public Doll DollWeek {
            get { return _dollWeek; }
            // Assigning also sets both sprites from the doll's and its pet's prefab names, so the
            // doll needs a pet.
            set { _dollWeek = value;SetDollImage(_dollWeek.prefabName);SetPetImage(_dollWeek.pet.prefabName); }
        }
        
        private tk2dSprite dollSprite;
        private tk2dSprite petSprite;

        private bool _stateMissed;

        void Awake()
        {
        }

        public void SetIndex(int i)
        {
            collectIndex = i;
            // Shown 1-based, so index 0 displays "1".
            _view.lblNumText.text = (i + 1).ToString();
        }

        // Update is called once per frame
        void Update()
        {
            if (currentDollState == DollPetStateInCollection.SEWING)
            {
            }
        }


        // устанавливаем картинки
        public void SetDollImage(string _name)
        {
            if(_view.DollSprite != null)
                _view.DollSprite.SetSprite(_name);

            if(_view.DollLockSprite != null)
                _view.DollLockSprite.SetSprite(_name + "_lock");
        }

        public void SetPetImage(string _name)
        {
            if (_view.PetSprite != null)
                _view.PetSprite.SetSprite(_name);

            if(_view.PetLockSprite != null)
                _view.PetLockSprite.SetSprite(_name + "_lock");
        }

        public void SetDollBuyed()
        {
            // Only the doll sprite returns to full alpha here; the frame and header wait for the
            // pet.
            Color c = _view.DollSprite.color;
            c.a = 1.0f;
            _view.DollSprite.color = c;
            // Reads the stored pet state, so the pet's PURCHASE must already be recorded for the
            // frame to turn opaque.
            if (currentPetState == DollPetStateInCollection.PURCHASE)
            {
                SetFrameAlpha(1.0f);
                _view.ZoomIcon.SetActive(true);
                _view.Header.SetActive(true);
                _view.lblNumText.color = new Color(76f / 255f, 157f / 255f, 42f / 255f);
                _view.NumLock.SetActive(false);
            }
            Debug.Log("doll buyed");
        }

        public void SetPetBuyed()
        {
            Color c = _view.PetSprite.color;
            c.a = 1.0f;
            _view.PetSprite.color = c;
            Debug.Log("pet buyed");
            // Mirror of SetDollBuyed: it applies the full look only if the doll is already stored
            // as PURCHASE.
            if (currentDollState == DollPetStateInCollection.PURCHASE)
            {
                SetFrameAlpha(1.0f);
                _view.ZoomIcon.SetActive(true);
                _view.Header.SetActive(true);
                _view.lblNumText.color = new Color(76f / 255f, 157f / 255f, 42f / 255f);
                _view.NumLock.SetActive(false);
            }
        }

        private void SetFrameAlpha(float a)
        {
            // Only the frame's tk2dSprite alpha changes: 0.5 in the sale, missed and sewing
            // states, and 1 once both are bought.
            if (_view.Back.GetComponent<tk2dSprite>() != null)
            {
                Color c = _view.Back.GetComponent<tk2dSprite>().color;
                c.a = a;
                _view.Back.GetComponent<tk2dSprite>().color = c;
            }
        }

        public void SetDollPrice(int price)
        {
            _view.lblPriceDollText.text = price.ToString();
            // The same price feeds both the sale label and the sewing label.
            _view.lblSewingDollPrice.text = price.ToString();
        }

        public void SetPetPrice(int price)
        {
            _view.lblPricePetText.text = price.ToString();
            _view.lblSewingPetPrice.text = price.ToString();
        }

        public void SetMissedPrice(int price)
        {
            if (_view.lblPriceBuy != null)
            {
                // Adds a trailing dollar sign, so 250 shows "250$".
                _view.lblPriceBuy.text = price.ToString() + "$";
            }
        }

        public void SetDollWeekNumber(int number)
        {
            if (_view.lblNumText != null)
            {
                // Overwrites the 1-based index text set by SetIndex.
                _view.lblNumText.text = number.ToString();
            }
        }

        #region DollWeek

        void OnBtnBuySaleDoll()
        {
            // Handled by the shared collection, which is given no reference to this slot.
            DollCollectionView.Instance.DollCollection.BuySaleDoll();
            Debug.Log("CLICK TO BUY DOLL");
        }

        private void OnBtnDollWeekInfo()
        {
            // Passes this slot to the collection's info display.
            DollCollectionView.Instance.DollCollection.ShowDollWeekInfo(this);
        }

        public void ShowMissedButton(bool state)
        {
            if (state)
			{
                _view.BtnBuyMissed.SetActive(true);
                int missedDollPrice = 0;

                SetMissedPrice(missedDollPrice);
            	Debug.Log("doll missed ");

			}
            else
            {
                _view.BtnBuyMissed.SetActive(false);
                Debug.Log("doll not missed ");
            }
        }

        private void SetDollWeekFuture()
        {
            // Future week: frame hidden, locker and locked doll shown, and the real doll, clock
            // and sale button hidden.
            _view.Back.SetActive(false);
            _view.Locker.SetActive(true);
            _view.DollLock.SetActive(true);
            _view.Doll.SetActive(false);
            _view.Clock.SetActive(false);

            _view.BtnBuySaleDoll.SetActive(false);
            _view.LabelDollBack.SetActive(false);
        }

        private void SetDollWeekSale()
        {
            _view.BtnBuySaleDoll.SetActive(true);
            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);
            // Sale look: doll and frame at half alpha. The lock objects are cleared here because
            // the future state shows them.
            Color c = _view.DollSprite.color;
            c.a = 0.5f;
            _view.DollSprite.color = c;
            SetFrameAlpha(0.5f);           
            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            _view.Clock.SetActive(false);
            _view.LabelDollBack.SetActive(false);
        }

        private void SetDollWeekMissed()
        {
            Color c = _view.DollSprite.color;
            c.a = 0.5f;
            _view.DollSprite.color = c;
            SetFrameAlpha(0.5f);
            // Missed look adds the missed number colour and the number lock on top of the
            // half-alpha sale look.
            _view.lblNumText.color = new Color(195f / 255f, 14f / 255f, 46f / 255f);
            _view.NumLock.SetActive(true);

            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);

            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            _view.Clock.SetActive(false);
            _view.LabelDollBack.SetActive(false);
        }


        
        private void SetDollWeekSewing()
        {
            Color c = _view.DollSprite.color;
            c.a = 0.5f;
            _view.DollSprite.color = c;
            SetFrameAlpha(0.5f);

            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);

            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            // Sewing differs from sale by showing the clock, and it leaves LabelDollBack as it
            // was.
            _view.Clock.SetActive(true);
        }

        private void SetDollWeekPurchase()
        {
            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);

            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            _view.Clock.SetActive(false);

            // At this point currentDollState still holds the previous state, because SetDollState
            // stores the new one afterwards.
            SetDollBuyed();
        }
        #endregion
        #region Pet
        private void SetPetFuture()
        {
            // A future pet shows only its locked image.
            _view.PetLock.SetActive(true);
            _view.Pet.SetActive(false);
        }

        private void SetPetSale()
        {
            // Sale pet is drawn at half alpha, and the shared frame is dimmed with it.
            Color c = _view.PetSprite.color; 
            c.a = 0.5f;
            _view.PetSprite.color = c;
            _view.PetLock.SetActive(false);
            SetFrameAlpha(0.5f);
            _view.Pet.SetActive(true);
        }

        private void SetPetMissed()
        {
            Color c = _view.PetSprite.color;
            c.a = 0.5f;
            _view.PetSprite.color = c;
            SetFrameAlpha(0.5f);
            // Uses the same number colour and lock as the missed doll, so either missed state
            // marks the shared week number.
            _view.lblNumText.color = new Color(195f / 255f, 14f / 255f, 46f / 255f);
            _view.NumLock.SetActive(true);
            _view.Pet.SetActive(true);
            _view.PetLock.SetActive(false);
        }

        private void SetPetSewing()
        {
            Color c = _view.PetSprite.color;
            c.a = 0.5f;
            _view.PetSprite.color = c;
            SetFrameAlpha(0.5f);

            _view.PetLock.SetActive(false);
            _view.Pet.SetActive(true); 
        }

        private void SetPetPurchase()
        {
            _view.PetLock.SetActive(false);
            _view.Pet.SetActive(true);

            // SetPetBuyed checks currentDollState, which SetDollState stored earlier.
            SetPetBuyed();
        }

        private void SetPetNone()
        {
            // Hides both the pet and its locked image.
            _view.Pet.SetActive(false);
            _view.PetLock.SetActive(false);
        }

        #endregion

        public DollPetStateInCollection GetDollState()
        {
            return currentDollState;
        }

        public void SetDollState(DollPetStateInCollection state)
        {
            
            // These are separate ifs. A value matching none of the five still gets stored but
            // changes nothing on screen.
            if (state ==  DollPetStateInCollection.SALE)
            {
                SetDollWeekSale();
            }
            if (state == DollPetStateInCollection.FUTURE)
            {
                SetDollWeekFuture();
            }
            if (state == DollPetStateInCollection.MISSED)
            {
                SetDollWeekMissed();
            }
            if (state ==  DollPetStateInCollection.SEWING)
            {
                SetDollWeekSewing();
            }
            if (state == DollPetStateInCollection.PURCHASE)
            {
                SetDollWeekPurchase();
            }
            // Stored after the helper runs, so helpers see the previous state.
            currentDollState = state;
            Debug.Log("set doll state " + _view.DollSprite + " " + currentDollState.ToString());
        }

        public void SetPetState(DollPetStateInCollection state)
        {
            if (state == DollPetStateInCollection.SALE)
            {
                SetPetSale();
            }
            if (state == DollPetStateInCollection.FUTURE)
            {
                SetPetFuture();
            }
            if (state == DollPetStateInCollection.MISSED)
            {
                SetPetMissed();
            }
            if (state ==  DollPetStateInCollection.SEWING)
            {
                SetPetSewing();
            }
            if (state == DollPetStateInCollection.PURCHASE)
            {
                SetPetPurchase();
            }
            Debug.Log("set pet state " + _view.PetSprite + " " + currentPetState.ToString());
            // Stored last, so SetPetBuyed above compared against the doll's stored state and not
            // this new pet state.
            currentPetState = state;
        }

        private void EnabledBtnBuyMissed(bool _state)
        {
            _view.BtnBuyMissed.active = _state;
        }

        public DollPetStateInCollection GetPetState()
        {
            return currentPetState;
        }

        public void ShowItem()
        {
            gameObject.SetActive(true);
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }
    }
}

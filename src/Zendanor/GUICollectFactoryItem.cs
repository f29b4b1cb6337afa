/*
 * Drives one cell of the weekly collection grid, which shows a doll and its pet side by side.
 * Assigning DollWeek loads both sprites and their lock variants. SetDollState and SetPetState
 * switch the cell's child objects and alphas for the FUTURE, SALE, MISSED, SEWING and PURCHASE
 * states and then remember the state. Doll and pet share one background frame: every dimmed state
 * sets it to half alpha, and it turns opaque only once both doll and pet are purchased. Prices,
 * the week number and the missed-purchase button are set through separate calls.
 */
using Zendanor.Data;
using UnityEngine;

namespace Zendanor
{
    /// <summary>
    /// Behaviour script for GUI Item, which builds a Grid
    /// </summary>
    public class GUICollectFactoryItem : MonoBehaviour
    {

        #region Fields

        /// <summary>
        /// Stays -1 until SetIndex assigns the zero-based grid position.
        /// </summary>
        public int collectIndex = -1;
        private GUIFactoryController _control;
        [SerializeField] public GUICollectItemView _view;
        /// <summary>
        /// Written only after the matching visuals are applied; SetDollBuyed and SetPetBuyed read
        /// these states to decide the shared frame alpha.
        /// </summary>
        public DollPetStateInCollection currentPetState;
        public DollPetStateInCollection currentDollState;
        private Doll _dollWeek;
        private tk2dSprite dollSprite;
        private tk2dSprite petSprite;
        private bool _stateMissed;
        #endregion

        #region Properties
        public Doll DollWeek
        {
            get { return _dollWeek; }
            // The value and its pet must be non-null, since both prefab names are read here; the
            // prefab names double as sprite names.
            set
            {
                _dollWeek = value;
                SetDollImage(_dollWeek.prefabName);
                SetPetImage(_dollWeek.pet.prefabName);
            }
        }

        #endregion

        void Update()
        {
            if (currentDollState == DollPetStateInCollection.SEWING)
            {
            }
        }

        #region Behaviour

        #region Set methods for Item
        /// <summary>
        /// Also sets the lock sprite named with a "_lock" suffix, so "rose" gives "rose_lock"; each
        /// sprite is skipped when its view slot is empty.
        /// </summary>
        public void SetDollImage(string _name)
        {
            if (_view.DollSprite != null)
            {
                _view.DollSprite.SetSprite(_name);
            }

            if (_view.DollLockSprite != null)
            {
                _view.DollLockSprite.SetSprite(_name + "_lock");
            }
        }


        /// <summary>
        /// Makes the doll opaque; the frame turns opaque only if the pet is already purchased, so
        /// the frame ends up opaque whichever of the two is purchased first.
        /// </summary>
        public void SetDollBuyed()
        {
            Color c = _view.DollSprite.color;
            c.a = 1;
            _view.DollSprite.color = c;
            if (currentPetState == DollPetStateInCollection.PURCHASE)
            {
                SetFrameAlpha(1);
            }
        }

        public void SetPetBuyed()
        {
            Color c = _view.PetSprite.color;
            c.a = 1;
            _view.PetSprite.color = c;
            if (currentDollState == DollPetStateInCollection.PURCHASE)
            {
                SetFrameAlpha(1);
            }
        }

        /// <summary>
        /// Does nothing when Back has no tk2dSprite.
        /// </summary>
        private void SetFrameAlpha(float a)
        {
            if (_view.Back.GetComponent<tk2dSprite>() != null)
            {
                Color c = _view.Back.GetComponent<tk2dSprite>().color;
                c.a = a;
                _view.Back.GetComponent<tk2dSprite>().color = c;
            }
        }

        public void SetPetImage(string _name)
        {
            if (_view.PetSprite != null)
            {
                _view.PetSprite.SetSprite(_name);
            }

            if (_view.PetLockSprite != null)
            {
                _view.PetLockSprite.SetSprite(_name + "_lock");
            }
        }

        /// <summary>
        /// The same price is written to both the sale label and the sewing label.
        /// </summary>
        public void SetDollPrice(int price)
        {
            _view.lblPriceDollText.text = price.ToString();
            _view.lblSewingDollPrice.text = price.ToString();
        }

        public void SetPetPrice(int price)
        {
            _view.lblPricePetText.text = price.ToString();
            _view.lblSewingPetPrice.text = price.ToString();
        }

        /// <summary>
        /// Appends a dollar sign, so 25 shows as "25$".
        /// </summary>
        public void SetMissedPrice(int price)
        {
            if (_view.lblPriceBuy != null)
            {
                _view.lblPriceBuy.text = price.ToString() + "$";
            }
        }

        public void SetDollWeekNumber(int number)
        {
            if (_view.lblNumText != null)
            {
                _view.lblNumText.text = number.ToString();
            }
        }

        /// <summary>
        /// Shows the one-based number, so index 0 is labelled "1"; SetDollWeekNumber writes to the
        /// same label, and whichever call runs last is what shows.
        /// </summary>
        public void SetIndex(int i)
        {
            collectIndex = i;
            _view.lblNumText.text = (i + 1).ToString();
        }

        /// <summary>
        /// Showing the button always sets its price label to 0, which reads "0$".
        /// </summary>
        public void ShowMissedButton(bool state)
        {
            if (state == true)
            {
                _view.BtnBuyMissed.SetActive(true);
                int _price = 0;
                SetMissedPrice(_price);
            }
            else
            {
                _view.BtnBuyMissed.SetActive(false);
            }
        }

        /// <summary>
        /// A future doll hides the frame and shows only the locker and lock sprite; this is the
        /// only state that hides the sale buy button.
        /// </summary>
        private void SetDollWeekFuture()
        {
            _view.Back.SetActive(false);
            _view.Locker.SetActive(true);
            _view.DollLock.SetActive(true);
            _view.Doll.SetActive(false);
            _view.Clock.SetActive(false);
            _view.BtnBuySaleDoll.SetActive(false);
            _view.LabelDollBack.SetActive(false);
        }

        /// <summary>
        /// Sale and missed give the same visuals: a half-transparent doll and frame with no locker
        /// or clock; sale also shows the sale buy button.
        /// </summary>
        private void SetDollWeekSale()
        {
            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);
            Color c = _view.DollSprite.color;
            c.a = 0.5f;
            _view.DollSprite.color = c;
            SetFrameAlpha(0.5f);

            _view.BtnBuySaleDoll.SetActive(true);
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

            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);
            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            _view.Clock.SetActive(false);
            _view.LabelDollBack.SetActive(false);
        }

        /// <summary>
        /// Sewing is the only doll state that shows the clock.
        /// </summary>
        private void SetDollWeekSewing()
        {
            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);
            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            _view.Clock.SetActive(true);
            Color c = _view.DollSprite.color;
            c.a = 0.5f;
            _view.DollSprite.color = c;
            SetFrameAlpha(0.5f);
        }

        /// <summary>
        /// Unlike sale and missed, this leaves LabelDollBack as it was.
        /// </summary>
        private void SetDollWeekPurchase()
        {
            _view.Locker.SetActive(false);
            _view.DollLock.SetActive(false);
            _view.Back.SetActive(true);
            _view.Doll.SetActive(true);
            _view.Clock.SetActive(false);
            SetDollBuyed();
        }

        /// <summary>
        /// A future pet only swaps to the lock sprite and leaves the shared frame alpha alone.
        /// </summary>
        private void SetPetFuture()
        {
            _view.PetLock.SetActive(true);
            _view.Pet.SetActive(false);
        }

        /// <summary>
        /// Each dimmed pet state also dims the shared frame, even when the doll is purchased, so a
        /// later pet state can turn an opaque frame back to half alpha.
        /// </summary>
        private void SetPetSale()
        {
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
            SetPetBuyed();
        }
        #endregion

        private void SetPetNone()
        {
            _view.Pet.SetActive(false);
            _view.PetLock.SetActive(false);
        }

        public DollPetStateInCollection GetDollState()
        {
            return currentDollState;
        }

        /// <summary>
        /// These are independent ifs, and at most one matches; a state outside these five changes
        /// no visuals but is still stored.
        /// </summary>
        public void SetDollState(DollPetStateInCollection state)
        {
            if (state == DollPetStateInCollection.SALE)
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
            if (state == DollPetStateInCollection.SEWING)
            {
                SetDollWeekSewing();
            }
            if (state == DollPetStateInCollection.PURCHASE)
            {
                SetDollWeekPurchase();
            }
            currentDollState = state;
        }

        /// <summary>
        /// Mirrors SetDollState for the pet; the state is stored only after the visuals, and a
        /// purchase here makes the frame opaque only when the doll is already purchased.
        /// </summary>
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
            if (state == DollPetStateInCollection.SEWING)
            {
                SetPetSewing();
            }
            if (state == DollPetStateInCollection.PURCHASE)
            {
                SetPetPurchase();
            }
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

        /// <summary>
        /// Toggles the whole cell object and leaves its stored states untouched.
        /// </summary>
        public void ShowItem()
        {
            gameObject.SetActive(true);
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }

        #endregion
    }
}

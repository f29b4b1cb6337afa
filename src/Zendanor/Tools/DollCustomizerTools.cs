/*
 * Debug screen that lets a user step through every doll and try garments on it with IMGUI arrow
 * buttons. Slider<T> is a bounded cursor over a copied array. The component builds one slider for
 * dolls and, each time a doll loads, one slider per garment slot. Pressing an arrow moves a slider
 * and then either loads the doll onto the stand or asks its DollController to equip the garment
 * id. Start runs Init before any singleton is queried, and OnGUI waits until Start has finished.
 */
using System.Collections.Generic;

using UnityEngine;
using Zendanor.Data;
using Zendanor.Core;
using CytaVan.Core;
namespace Zendanor.Tools
{
    /// <summary>
    /// Cursor over a fixed array that stops at both ends instead of wrapping; it starts before the
    /// first item, so GetCurrent returns default(T) until GetNext has been called once.
    /// </summary>
    public class Slider<T>
    {
        private T[] _slides;
        private int _currentNumObj;
        public Slider(List<T> list)
        {
            // ToArray copies the list, so later changes to the source list do not affect the
            // slides.
            _slides = list.ToArray();
            _currentNumObj = -1;
        }

        public T GetNext()
        {
            if (_slides.Length > 0)
            {
                if ((_currentNumObj + 1) < _slides.Length)
                {
                    _currentNumObj++;
                    return _slides[_currentNumObj];
                }

                // At the last item the cursor stays where it is and the last item is returned
                // again.
                return GetCurrent();
            }
            return default(T);
        }

        public T GetPrevious()
        {
            if (_slides.Length > 0)
            {
                if ((_currentNumObj - 1) >= 0)
                {
                    _currentNumObj--;
                    return _slides[_currentNumObj];
                }
                // At index 0 the first item is returned again; before any GetNext the cursor is
                // -1, so this yields default(T).
                return GetCurrent();
            }
            return default(T);
        }

        public T GetCurrent()
        {
            if (_slides.Length > 0)
            {
                if ((_currentNumObj >= 0) && (_currentNumObj < _slides.Length))
                {
                    return _slides[_currentNumObj];
                }

                return default(T);
            }
            return default(T);
        }
    }
    public class DollCustomizerTools : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned in the Inspector, since SetDollToStand parents every loaded doll model
        /// under it.
        /// </summary>
        [SerializeField]
        private Transform _standDoll;
        [SerializeField]
        private Transform _standPet;

        private bool _isInit;

        /// <summary>
        /// Each browsed category has a slider and the info it currently points at; the garment
        /// sliders are rebuilt whenever a doll loads.
        /// </summary>
        private Slider<Doll> _dollSlider;
        private Doll _currentDollInfo;
        /// <summary>
        /// Model of the doll currently on the stand; SetDollToStand destroys the old one and
        /// replaces it.
        /// </summary>
        private DollController _currentDollModel;

        private PetController _currentPetModel;

        private Slider<Garment> _dressSlider;
        private Garment _currentDressInfo;
        private Texture _currentDress;

        private Slider<Garment> _headDressSlider;
        private Garment _currentHeadDressInfo;
        private GameObject _currentHeadDress;

        private Slider<Garment> _shoesSlider;
        private Garment _currentShoesInfo;
        private Texture _currentShoes;

        private Slider<Garment> _headDressPetSlider;
        private Garment _currentHeadDressPetInfo;
        private GameObject _currentHeadDressPet;

        void Start()
        {
            // Runs first so every listed singleton is marked before DollManager is queried below.
            Init();

            _dollSlider = new Slider<Doll>(MonoSingleton<DollManager>.Instance.GetAllDolls());

            // The fresh slider points before its first doll, so this is the default value and
            // LoadDoll loads nothing until the doll '>>' button is pressed.
            _currentDollInfo = _dollSlider.GetCurrent();

            LoadDoll(_currentDollInfo);

            // Enables OnGUI, whose handlers dereference the doll slider created above.
            _isInit = true;
        }

        private void LoadDoll(Doll doll)
        {
            // A null doll, as at start or when stepping back from the unstarted cursor, keeps the
            // current model and sliders.
            if (doll != null)
            {
                // At the end of the list GetNext returns the same doll, so pressing '>>' again
                // destroys the model and loads it afresh.
                SetDollToStand(MonoSingleton<DollManager>.Instance.LoadDoll(doll.prefabName));
                // The new garment sliders start before their first item, so every garment label
                // shows Null and nothing is equipped until its '>>' is pressed.
                _dressSlider = new Slider<Garment>(MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollIdAndSlot(doll.id, GarmentSlot.DRESS));
                _currentDressInfo = _dressSlider.GetCurrent();

                _shoesSlider = new Slider<Garment>(MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollIdAndSlot(doll.id, GarmentSlot.SHOES));
                _currentShoesInfo = _shoesSlider.GetCurrent();

                _headDressSlider = new Slider<Garment>(MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollIdAndSlot(doll.id, GarmentSlot.HEADDRESS));
                _currentHeadDressInfo = _headDressSlider.GetCurrent();

                _headDressPetSlider = new Slider<Garment>(MonoSingleton<GarmentSeller>.Instance.GetGarmentsFromDollIdAndSlot(doll.id, GarmentSlot.PETHEADDRESS));
                _currentHeadDressPetInfo = _headDressPetSlider.GetCurrent();
            }
        }

        private void SetDollToStand(GameObject doll)
        {
            if (_currentDollModel != null)
            {
                // The old model is removed before the new one takes its place, so this screen
                // keeps at most one doll model on the stand.
                Destroy(_currentDollModel.gameObject, 0f);
            }
            _currentDollModel = doll.GetComponent<DollController>();

            // Parents the new model under the stand and resets its local position and scale so
            // every doll appears in the same spot.
            doll.transform.parent = _standDoll;
            _currentDollModel.transform.localPosition = Vector3.zero;
            _currentDollModel.transform.localScale = Vector3.one;
        }

        private void SetPetToStand(GameObject pet)
        {
        }

        private void Init()
        {
            // Calls SetIndestructible(true) on each listed singleton; this is the first thing
            // Start does.
            MonoSingleton<DataManager>.Instance.SetIndestructible(true);
            MonoSingleton<PlayerDataController>.Instance.SetIndestructible(true);
            MonoSingleton<InsideDataController>.Instance.SetIndestructible(true);
            MonoSingleton<LifeController>.Instance.SetIndestructible(true);
            MonoSingleton<DollManager>.Instance.SetIndestructible(true);
            MonoSingleton<DollSeller>.Instance.SetIndestructible(true);
            MonoSingleton<PlayerLevelManager>.Instance.SetIndestructible(true);
            MonoSingleton<MiniGamesController>.Instance.SetIndestructible(true);
            MonoSingleton<MusicSettings>.Instance.SetIndestructible(true);
            MonoSingleton<GarmentSeller>.Instance.SetIndestructible(true);
        }

        private void EquipDress(Garment dressInfo)
        {
            if (dressInfo != null && _currentDollModel != null)
            {
                // Garments are equipped through the doll model by id, and the same call serves
                // dress, headdress and shoes.
                _currentDollModel.EquipGarment(dressInfo.id);
            }
        }

        private void EquipHeadDress(Garment headDressInfo)
        {
            if (headDressInfo != null && _currentDollModel != null)
            {
                _currentDollModel.EquipGarment(headDressInfo.id);
            }
        }

        private void EquipShoes(Garment shoesInfo)
        {
            if (shoesInfo != null && _currentDollModel != null)
            {
                _currentDollModel.EquipGarment(shoesInfo.id);
            }
        }

        private void EquipHeadDressPet(Garment headDressPetInfo)
        {
            if (headDressPetInfo != null && _currentPetModel != null)
            {
                _currentPetModel.EquipGarment(headDressPetInfo.id);
            }
        }

        void OnGUI()
        {
            // Skips drawing until Start has created the doll slider.
            if (!_isInit)
            {
                return;
            }
            // Doll Slider
            if (GUI.Button(new Rect(50, 200, 50, 25), "<<"))
            {
                _currentDollInfo = _dollSlider.GetPrevious();
                LoadDoll(_currentDollInfo);
            }
            // The label shows the doll's name and prefab name, or Null before a doll has been
            // chosen.
            if (_currentDollInfo != null)
            {
                GUI.TextField(new Rect(100, 200, 200, 25), _currentDollInfo.name.ToString() + " " + _currentDollInfo.prefabName.ToString());

            }
            else
            {
                GUI.TextField(new Rect(100, 200, 200, 25), "Null");
            }
              
            if (GUI.Button(new Rect(300, 200, 50, 25), ">>"))
            {
                _currentDollInfo = _dollSlider.GetNext();
                LoadDoll(_currentDollInfo);
            }


            // Headdress Slider
            if (GUI.Button(new Rect(50, 225, 50, 25), "<<") && _currentDollModel != null)
            {
                // GUI.Button is evaluated before the model check, so the button is still drawn
                // when no doll is loaded; the check only blocks the action.
                _currentHeadDressInfo = _headDressSlider.GetPrevious();
                EquipHeadDress(_currentHeadDressInfo);
               
            }
            // Garment labels show the id and nameObject of the current slide, or Null before the
            // slider has been advanced.
            if (_currentHeadDressInfo != null)
            {
                GUI.TextField(new Rect(100, 225, 200, 25), _currentHeadDressInfo.id.ToString() + " " + _currentHeadDressInfo.nameObject.ToString());
            }
            else
            {
                GUI.TextField(new Rect(100, 225, 200, 25), "Null");
            }           

            if (GUI.Button(new Rect(300, 225, 50, 25), ">>") && _currentDollModel != null)
            {
                _currentHeadDressInfo = _headDressSlider.GetNext();
                EquipHeadDress(_currentHeadDressInfo);
            }


            // Dress Slider
            if (GUI.Button(new Rect(50, 250, 50, 25), "<<") && _currentDollModel != null)
            {
                // Each row sits 25 pixels below the previous one, with '<<' at x 50, the label at
                // 100 and '>>' at 300.
                _currentDressInfo = _dressSlider.GetPrevious();
                EquipDress(_currentDressInfo);
                
            }
            if (_currentDressInfo != null)
            {
                GUI.TextField(new Rect(100, 250, 200, 25), _currentDressInfo.id.ToString() + " " + _currentDressInfo.nameObject.ToString());
            }
            else
            {
                GUI.TextField(new Rect(100, 250, 200, 25), "Null");
            }
                
            if (GUI.Button(new Rect(300, 250, 50, 25), ">>") && _currentDollModel != null)
            {
                _currentDressInfo = _dressSlider.GetNext();
                EquipDress(_currentDressInfo);
            }


            // Shoes Slider
            if (GUI.Button(new Rect(50, 275, 50, 25), "<<") && _currentDollModel != null)
            {
                _currentShoesInfo = _shoesSlider.GetPrevious();
                EquipShoes(_currentShoesInfo);
                
            }
            if (_currentShoesInfo != null)
            {
                GUI.TextField(new Rect(100, 275, 200, 25), _currentShoesInfo.id.ToString() + " " + _currentShoesInfo.nameObject.ToString());
            }
            else
            {
                GUI.TextField(new Rect(100, 275, 200, 25), "Null");
            }                 

            if (GUI.Button(new Rect(300, 275, 50, 25), ">>") && _currentDollModel != null)
            {
                _currentShoesInfo = _shoesSlider.GetNext();
                EquipShoes(_currentShoesInfo);
            }


            // Headdress Pet Slider
            if (GUI.Button(new Rect(50, 300, 50, 25), "<<") && _currentPetModel != null)
            {
                _currentHeadDressPetInfo = _headDressPetSlider.GetPrevious();
                EquipHeadDressPet(_currentHeadDressPetInfo);
            }
            if (_currentHeadDressPetInfo != null)
            {
                GUI.TextField(new Rect(100, 300, 200, 25), _currentHeadDressPetInfo.id.ToString() + " " + _currentHeadDressPetInfo.nameObject.ToString());
            }
            else
            {
                GUI.TextField(new Rect(100, 300, 200, 25), "Null");
            } 

            if (GUI.Button(new Rect(300, 300, 50, 25), ">>") && _currentPetModel != null)
            {
                _currentHeadDressPetInfo = _headDressPetSlider.GetNext();
                EquipHeadDressPet(_currentHeadDressPetInfo);
            }
        }
    }

}

/*
 * Keeps the doll's four garment slots and applies garment changes to its visuals. EquipGarment
 * takes a garment, either directly or looked up by id through GarmentSeller. It hands the
 * garment's texture or headdress object to the DollCustomizer, records it in the matching slot and
 * reports the step to the tutorial controller when one exists. Equipment reads back the filled
 * slots. SetBlink flashes the body renderer cached in Start together with every child
 * MeshRenderer, and SetLayer moves the whole hierarchy to one layer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Zendanor.Core;
using CytaVan.Core;
using Zendanor.Data;
using Zendanor.Constants;

namespace Zendanor
{
    public class DollController : MonoBehaviour
    {
        #region Fields
        [SerializeField] private AnimationDollControllerExpansion _animation;

        /// <summary>
        /// Shared buffer that Equipment refills on every read, so a list a caller holds changes the
        /// next time Equipment is read.
        /// </summary>
        private List<Garment> equipment = new List<Garment>();
        /// <summary>
        /// One garment per slot, written only by EquipGarment; null means the slot is empty.
        /// </summary>
        private Garment Dress;    
        private Garment Headdress;
        private Garment Shoes;
        private Garment Pet;
        
        /// <summary>
        /// First SkinnedMeshRenderer under the doll, cached in Start; it stays null if SetBlink
        /// runs first, which the null checks below allow.
        /// </summary>
        private SkinnedMeshRenderer _srDoll;
        private MeshRenderer[] _mrHeadDress;
        
        [SerializeField] private DollCustomizer _customizer;
        #endregion

        #region Properties
        public List<Garment> Equipment
        {
            // Rebuilds the list in slot order Dress, Headdress, Shoes, Pet and drops empty slots;
            // with only a dress and a pet equipped it returns two items, the dress first.
            get 
            {
                equipment.Clear();
                equipment.Add(Dress);
                equipment.Add(Headdress);
                equipment.Add(Shoes);
                equipment.Add(Pet);
                equipment.RemoveAll(
                    delegate(Garment g) {
                         return g == null;
                    }
                );
                Debug.Log(string.Format("DollController :: Equipment, Dress={0}, Headdress={1}, Shoes={2}, Pet={3}, size={4}", Dress, Headdress, Shoes, Pet, equipment.Count));
                return equipment; 
            }            
        }
        
        public AnimationDollControllerExpansion Animation
        {
            get 
            { 
                // Unity's bool conversion is false for both an unassigned and a destroyed
                // component, so either case triggers a lookup, and that lookup searches this
                // GameObject only, not its children.
                if (!_animation)
                {
                    _animation = GetComponent<AnimationDollControllerExpansion>();
                }

                return _animation;
            }
        }
        
        public DollCustomizer Customizer
        {
            get
            {
                if (!_customizer)
                {
                    _customizer = GetComponent<DollCustomizer>();
                }

                return _customizer;
            }
        }
        #endregion

        #region MonoBehaviour
        private void Start () 
        {
            _srDoll = GetComponentInChildren<SkinnedMeshRenderer>();
        }
		#endregion
        
        #region Blink
        /// <summary>
        /// Every call first cancels a running blink and turns all renderers back on, so stopping
        /// never leaves the doll hidden; with isEnable true it then blinks for sec seconds.
        /// </summary>
        public void SetBlink(bool isEnable, float sec = 0 )
        {
            // Looked up again on each call because the headdress object can be replaced between
            // blinks.
            _mrHeadDress = GetComponentsInChildren<MeshRenderer>();
            // The string form is needed to stop a coroutine that was started by name, as below.
            StopCoroutine("Blinking");
            
            if(_srDoll!=null)
                _srDoll.enabled = true;
            if (_mrHeadDress.Length>0)
            {
                foreach(MeshRenderer mr in _mrHeadDress)
                    if(mr!=null)
                        mr.enabled = true;
            }
                
            if (isEnable)
                StartCoroutine("Blinking", sec );
        }

        /// <summary>
        /// Toggles visibility every 0.15 s until the summed steps reach sec; for sec = 1 it toggles
        /// seven times (at 0, 0.15 … 0.90), and with sec of 0 or less it does not toggle at all.
        /// </summary>
        IEnumerator Blinking(float sec)
        {
            float timer = 0;
            while (timer < sec)
            {
                if(_srDoll!=null)
                    _srDoll.enabled = !_srDoll.enabled;
                if (_mrHeadDress.Length>0)
                {
                    foreach(MeshRenderer mr in _mrHeadDress)
                        if(mr!=null)
                            mr.enabled = !mr.enabled;
                }                
                yield return new WaitForSeconds(0.15f);
                timer += 0.15f;
            }
            
            // An odd number of toggles ends with the renderers off, so they are forced back on
            // here.
            if(_srDoll!=null)
                _srDoll.enabled = true;
            if (_mrHeadDress.Length>0)
            {
                foreach(MeshRenderer mr in _mrHeadDress)
                    if(mr!=null)
                        mr.enabled = true;
            }
        }
        #endregion

        
        #region Equip Garment
        /// <summary>
        /// If the id lookup yields null, the other overload only logs a warning and returns null.
        /// </summary>
        public Garment EquipGarment(int idGarment)
        {
            return EquipGarment(MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(idGarment));
        }
        
        /// <summary>
        /// Returns the same garment it was given, even when it was null or its slot was unknown and
        /// nothing changed.
        /// </summary>
        public Garment EquipGarment(Garment garment)
        {
            if (garment != null)
            {
                var id = garment.id;

                // Dress and shoes are applied as textures and the headdress as a scene object; a
                // pet is only recorded and changes no visuals here.
                switch((GarmentSlot)garment.slot)
                {
                    case GarmentSlot.DRESS:
                        _customizer.EquipDress(MonoSingleton<GarmentSeller>.Instance.GetDressTexture(id));
                        Dress = garment;
                        // Each visual slot reports its own waiting tutorial state, and the check
                        // is skipped when no tutorial controller exists.
                        if (MonoSingleton<InsideDataController>.Instance.TutorialController != null)
                        {
                            MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEquipDress);
                        }
                        break;
	                case GarmentSlot.HEADDRESS:
                        _customizer.EquipHeadDress(MonoSingleton<GarmentSeller>.Instance.GetHeadDressObject(id));
                        Headdress = garment;
                        if (MonoSingleton<InsideDataController>.Instance.TutorialController != null)
                        {
                            MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEquipHeadDress);
                        }
                        break;
                    case GarmentSlot.SHOES:
                        _customizer.EquipShoes(MonoSingleton<GarmentSeller>.Instance.GetShoesTexture(id));
                        Shoes = garment;
                        if (MonoSingleton<InsideDataController>.Instance.TutorialController != null)
                        {
                            MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEquipShoes);
                        }
                        break;
                    case GarmentSlot.PETHEADDRESS:
                        Pet = garment; 
                        break;
                    default:
                        Debug.LogWarning("EquipGarment :: wrong slot id");
                        break;
                }
            }
            else
            {
                Debug.LogWarning("EquipGarment :: garment is null");
            }
            return garment;
        }
		#endregion
		
		#region Layer
        public void SetLayer(string layer)
        {
            int layerInt = LayerMask.NameToLayer(layer);
            SetLayer(layerInt);
        }

        public void SetLayer(int layerInt)
        {
            this.gameObject.layer = layerInt;
            // The result includes this transform itself; inactive children are not returned by
            // this call and keep their old layer.
            Transform[] allChildren = GetComponentsInChildren<Transform>();
            foreach (Transform child in allChildren)
            {
                child.gameObject.layer = layerInt;
            }
        }
        #endregion        
    }
}

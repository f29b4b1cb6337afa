/*
 * Gives access to a pet's animation and customizer components and equips garments on it; only
 * head-dress garments change anything, and ids without a garment are ignored.
 */
using UnityEngine;
using CytaVan.Core;

namespace Zendanor{
    public class PetController : MonoBehaviour {

        [SerializeField]
        private AnimationPetController _animation;
        [SerializeField]
        private PetCustomizer _customizer;

        public AnimationPetController Animation {

            get { 
                // Falls back to the component on the same object when no reference was assigned in
                // the inspector, and caches the result.
                if(!_animation) {
                    _animation = GetComponent<AnimationPetController>();
                }
                return _animation;
            }
        }

        public PetCustomizer Customizer {
            get { 
                if(!_customizer) {
                    _customizer = GetComponent<PetCustomizer>();
                }
                return _customizer;
            }
        }

        public void EquipGarment(int idGarment)
        {
            Garment garment = MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(idGarment);
            if(garment != null)
            {
                GarmentSlot slot = (GarmentSlot)garment.slot;
                // Only the PETHEADDRESS slot is handled; garments for other slots are ignored.
                switch (slot)
                {
                    case GarmentSlot.PETHEADDRESS:
                        _customizer.EquipHeadDress(MonoSingleton<GarmentSeller>.Instance.GetPetHeadDressObject(idGarment));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}

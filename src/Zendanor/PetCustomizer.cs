/*
 * Attaches one accessory object to a pet's head anchor, destroying whichever accessory was
 * equipped before.
 */
using UnityEngine;

namespace Zendanor
{
    /**
     * Component that handles pet accessoring
     */ 
    public class PetCustomizer : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformHeadDress;

        /**
         * Current accesory handles 
         */ 
        private GameObject _headDress;

        /**
         * Call to equip accesory
         */ 
        public void EquipHeadDress(GameObject goHeadDress)
        {
            // A null or destroyed object is ignored, leaving the current accessory in place.
            if(goHeadDress)
            {
                if(_headDress != null)
                {
                    Destroy(_headDress);
                }

                _headDress = goHeadDress;
                // After parenting, a zeroed local position puts it on the anchor, and it takes the
                // anchor's own local rotation.
                goHeadDress.transform.parent = _transformHeadDress;
                goHeadDress.transform.localPosition = Vector3.zero;
                goHeadDress.transform.localRotation = _transformHeadDress.localRotation;
            }
        }

    }
}

/*
 * Applies garment visuals to one doll. Dress and shoes swap the main texture on two materials of
 * the doll's skinned mesh, and the headdress parents a supplied object under an anchor transform.
 * Start finds the two materials by name and only then asks GarmentSeller to equip the doll from
 * data, so the materials are in place before any texture call arrives. Only one headdress object
 * is kept, and equipping a new one destroys the previous one.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Debugging;

namespace Zendanor {
    
    public class DollCustomizer : MonoBehaviour {
        
        private enum CustomizeMapping {
                SHOES = 0,
                MAINSKIN = 1,
                DRESS = 2
            };
        
        #region Fields
        [SerializeField] private Material _dressMaterial;
        [SerializeField] private Material _shoesMaterial;
        
        private GameObject _headDress;
        
        [SerializeField] private SkinnedMeshRenderer _skinnedMeshRenderer;
        [SerializeField] private Transform _transformHeadDress;
        #endregion
        
        #region Initialisation
		private void Start () {
            
            // Renderer.materials gives this renderer its own material instances, so texture swaps
            // affect only this doll.
            var materials = _skinnedMeshRenderer.materials;
            foreach (Material material in materials) {
                // Names are compared without their last underscore part, so "mat_dress_red"
                // becomes "mat_dress"; a name with no underscore is logged and skipped, and the
                // loop goes on to the next material.
                int lastUnderline = material.name.LastIndexOf("_");
                if (lastUnderline > -1){
                    string materialName = material.name.Remove(lastUnderline);
                    if(materialName.Equals("mat_shoes")){
                        _shoesMaterial = material;
                    }

                    if(materialName.Equals("mat_dress")){
                        _dressMaterial = material;
                    }
                }else{
                    MonoLog.LogError(MonoLog.Channel.All,"DollCustomizer : Doll with name "+this.name+" does not contain the necessary materials.");   
                }
            }

            // Runs after the search so that EquipDress and EquipShoes find their materials; a
            // material not found stays as serialized or null, and EquipAsTexture then skips it.
            MonoSingleton<GarmentSeller>.Instance.EquippedDollGarmentsFromData(this);
		}
        #endregion

        #region EquipGarment
        /// <summary>
        /// A null texture leaves the current dress unchanged; EquipShoes and EquipHeadDress follow
        /// the same rule for their own slots.
        /// </summary>
        public void EquipDress(Texture textureDress)
        {
            if (textureDress != null) 
            {
                EquipAsTexture(_dressMaterial, textureDress);
            }
        }
  
        public void EquipShoes(Texture textureShoes)
        {
            if (textureShoes != null) 
            {
                EquipAsTexture(_shoesMaterial, textureShoes);
            }
        }
        
        public void EquipHeadDress(GameObject goHeadDress) 
        {
            if (goHeadDress != null) 
            {
                EquipAsPrefab(_transformHeadDress, goHeadDress);
            }
        }
		#endregion
        
		#region Private Help Functions
		private void EquipAsTexture(Material material, Texture equippedTexture) 
        {  
            if (material != null) {
                material.SetTexture("_MainTex", equippedTexture);
            }
        }

        /// <summary>
        /// Takes ownership of the given object itself rather than a copy: it is moved under parent
        /// and destroyed when the next headdress replaces it.
        /// </summary>
        private void EquipAsPrefab(Transform parent, GameObject newGarmentGO) 
        {
            if (newGarmentGO != null) 
            {
                if (_headDress != null) 
                {
                    // A zero delay destroys the old headdress at the end of the current frame.
                    Destroy(_headDress, 0);
                }
                
                _headDress = newGarmentGO;
                newGarmentGO.transform.parent = parent;
                // An identity local transform places the headdress exactly on the anchor, whatever
                // its pose was before.
                newGarmentGO.transform.localPosition = Vector3.zero;
                newGarmentGO.transform.localRotation = Quaternion.identity;
                newGarmentGO.transform.localScale = Vector3.one;

                // A doll shown on the GUI layer needs its headdress on the same layer; only the
                // root and objects carrying mesh renderers are moved, and other children keep
                // their layer.
                if (this.gameObject.layer == LayerMask.NameToLayer("GUI"))
                {
                    int guiMask = LayerMask.NameToLayer("GUI");

                    newGarmentGO.layer = guiMask;
                
                    MeshRenderer[] items = newGarmentGO.GetComponentsInChildren<MeshRenderer>();
                    foreach(MeshRenderer mr in items)
                    {
                        if (mr != null)
                        {
                            mr.gameObject.layer = guiMask;
                        }
                    }

                    SkinnedMeshRenderer[] listSkinnedMeshRender = newGarmentGO.GetComponentsInChildren<SkinnedMeshRenderer>();
                    foreach (SkinnedMeshRenderer skinned in listSkinnedMeshRender)
                    {
                        if (skinned != null)
                        {
                            skinned.gameObject.layer = guiMask;
                        }
                    }
                }
            }
        }
        #endregion    
    }
}

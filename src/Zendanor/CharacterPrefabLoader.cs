/*
 * Loads a doll model or its pet from Resources into this object as a child and keeps at most one
 * loaded instance at a time. LoadDoll and LoadPet both go through LoadPrefab. LoadPrefab resolves
 * the active doll when given -1 and skips reloading when the same id is already shown. Otherwise
 * it destroys the old instance, instantiates the new prefab on a chosen layer and hands the new
 * instance to OnLoaded subscribers.
 */
using UnityEngine;
using CytaVan.Core;

namespace Zendanor
{
    // Load Doll and Pet Object based on doll id
    public class CharacterPrefabLoader : MonoBehaviour
    {
        /// <summary>
        /// Resources-relative root; Dolls/ or Pets/ and the prefab name are appended to it in
        /// LoadPrefab.
        /// </summary>
        const string path = "Prefabs/Factory/";

        private GameObject loadedItem;
        /// <summary>
        /// -2 marks nothing loaded; it differs from -1, which callers pass to mean the active doll,
        /// and it fails the loadedId &gt; -1 test in LoadPrefab.
        /// </summary>
        private int loadedId = -2;

        public GameObject LoadedItem {
            get {
                return loadedItem;
            }
        }

        public delegate void OnLoadedEvent(GameObject item);
        public OnLoadedEvent OnLoaded;

        public bool LoadDoll(int dollId = -1) {
            return LoadPrefab(dollId, true);
        }

        public bool LoadPet(int dollId = -1) {
            return LoadPrefab(dollId, false);
        }

        private GameObject prefab;
        private bool LoadPrefab(int dollId, bool isDoll) {
            if (dollId == -1) {
                // -1 is resolved before the reuse check, so a default call still matches an
                // already loaded active doll.
                dollId = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();
            }
            
            // Changed not to destroy pet between site switching
            int layer = LayerMask.NameToLayer("GUI");
            // Reuse path: a live instance with the same id is kept as is, so the model survives
            // site switches without being rebuilt.
            if(loadedId > -1 && loadedId == dollId
                && loadedItem != null)
            {
                return true;
            }
            
            // The replacement inherits the layer of the model being replaced, and falls back to
            // GUI when nothing was loaded.
            if (loadedItem != null) {
                layer = CommonGUIUtils.GetModelLayer(loadedItem);
            }
            
            UnloadPrefab(); // destroy item if was loaded before
            
            // if gui hidden, set its layer to default (used on problem with taking doll screenshot)
            if ( (Application.loadedLevelName == "MainGame") &&
            Zendanor.Core.MainGameFacade.Instance.MainGUIView.IsGUIHidden )
                layer = 0;
            
            var doll = MonoSingleton<DollManager>.Instance.GetDoll(dollId);
            if (doll == null) {
                Debug.LogError("LoadPrefab failed to load doll " + dollId);
                return false;
            }
            // A pet is found through its owner doll's entry, so a pet prefab is chosen by the doll
            // id.
            var prefabName = isDoll ? doll.prefabName : doll.pet.prefabName;
            
            prefab = Resources.Load(path + (isDoll ? "Dolls/" : "Pets/") + prefabName) as GameObject;
            if (prefab == null){
                Debug.LogWarning("Failed to load prefab " + name);
                return false;
            }
            
            // The id is recorded only after both lookups succeed, so a failed load leaves it at -2
            // from UnloadPrefab.
            loadedId = dollId;
            
            var obj         = Instantiate(prefab) as GameObject;
            CommonGUIUtils.MoveModelToLayer(obj, layer);
            
            loadedItem      = obj;
            Transform t     = obj.transform;
            // Parenting and then resetting local position, rotation and scale places the model
            // exactly at this loader's origin.
            t.parent        = transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale    = Vector3.one;
            
            if (OnLoaded != null) {
                OnLoaded(obj);
            }
            
            return true;
        }

        public void UnloadPrefab() {
            if (LoadedItem != null) {
                Destroy(LoadedItem);
            }
            // Resetting the id forces the next LoadPrefab to instantiate again, even for the same
            // doll.
            loadedId = -2;
        }
    }
}

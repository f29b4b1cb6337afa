/*
 * Instantiates an assigned prefab as a child of this object during Awake and exposes it through
 * LoadedItem and OnLoaded. Subclasses can pick the prefab in PreAwake and react in OnAwake.
 */
using UnityEngine;

namespace Zendanor
{
    public class PrefabItemLoader : MonoBehaviour
    {
        public GameObject prefab;
        public delegate void OnLoadedEvent(GameObject item);
        public OnLoadedEvent OnLoaded;
        public bool LoadOnAwake = true;

        public GameObject LoadedItem
        {
            get
            {
                return loadedItem;
            }
        }
		public bool didLoad = false;
        private GameObject loadedItem;

        public virtual void OnAwake()
        {
        }

        public virtual void PreAwake()
        {
        }

        private void Awake()
        {
            // didLoad stays false when LoadOnAwake is off or loading fails; subclasses can call
            // ProcessLoading later themselves.
            didLoad = false;
            PreAwake();
            if (!LoadOnAwake)
            {
                return;
            }
            didLoad = ProcessLoading();
        }

        protected bool ProcessLoading()
        {
            if (prefab == null)
            {
                Debug.LogWarning("Failed to load prefab " + name);
                return false;
            }

            var obj = Instantiate(prefab) as GameObject;
            // Only the root takes this object's layer; children keep the layers from the prefab.
            obj.layer = gameObject.layer;

            Transform t = obj.transform;
            t.parent = transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            // OnAwake runs before loadedItem is assigned, so inside it LoadedItem still returns
            // the previous value, which is null on the first load.
            OnAwake();
            loadedItem = obj;

            if (OnLoaded != null)
            {
                OnLoaded(obj);
            }

            return true;
        }
    }
}

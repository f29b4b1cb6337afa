/*
 * Base of the game's singletons. Instance returns the live object of type T: the one already
 * registered, else one found in the scene, else a new GameObject named after the type carrying the
 * component. OnCreate runs once per object, the first time it is awoken or handed out, whichever
 * comes first. A second copy awoken while one is live removes itself. A singleton that is not made
 * indestructible goes with its scene, and the next Instance call makes or finds a new one.
 */
using UnityEngine;

namespace CytaVan.Core
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;
        private bool _isCreated;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    _instance.Create();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
                _instance = (T)this;

            if (_instance == this)
                Create();
            else
                Destroy(this);
        }

        private void Create()
        {
            if (_isCreated)
                return;
            _isCreated = true;
            OnCreate();
        }

        protected virtual void OnCreate()
        {
        }

        /// <summary>
        /// true keeps the object (and its root) over scene loads.
        /// </summary>
        public void SetIndestructible(bool isIndestructible)
        {
            if (isIndestructible)
                DontDestroyOnLoad(gameObject);
        }
    }
}

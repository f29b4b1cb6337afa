/*
 * Base view that a controller feeds models through ApplyModel; OnStart is guaranteed to run
 * exactly once, before the first model is applied.
 */
using UnityEngine;

namespace CytaVan.Core.MVC {
    public class BaseView<T> : MonoBehaviour where T : BaseModel
    {
        private bool didStart = false;

        protected virtual void OnStart()
        {
        }

        private void Start () {
            if(!didStart) {
                OnStart();
                didStart = true;
            }
        }

        protected virtual void OnRealseResource() {
        }

        private void OnDestroy() {
            // The release hook runs before the view's coroutines are stopped.
            OnRealseResource();
            StopAllCoroutines();
        }

        protected virtual void OnApplyModel(T model) {
        }

        public void ApplyModel (T model)
        {
            // ApplyModel can arrive before Unity's Start, for example from SetModel with
            // forceApply right after creation. The flag runs OnStart here and makes the later
            // Start skip it.
            if (!didStart) {
                OnStart ();
                didStart = true;
            }
            OnApplyModel(model);
        }
    }
}

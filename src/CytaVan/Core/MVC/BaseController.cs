/*
 * Generic MVC controller that observes a model and pushes each of its change notifications into
 * the serialized view. SetModel binds the model, and Unity's Start, Update and OnDestroy are
 * forwarded to virtual hooks.
 */
using UnityEngine;
using CytaVan.Domain.Observer;

namespace CytaVan.Core.MVC {
    public class BaseController <TView, TModel> : MonoBehaviour, IObserver
        where TView : BaseView<TModel>
        where TModel : BaseModel
    {

        [SerializeField]
        protected TView _view;
        protected TModel _model;

        protected virtual void OnStart ()
        {}
        
        private void Start ()
        {
            OnStart ();
        }

        protected virtual void OnUpdate ()
        {}
        
        private void Update ()
        {
            OnUpdate ();
        }

        protected virtual void OnRealseResource ()
        {}

        private void OnDestroy ()
        {
            // Unsubscribing before the release hook keeps the destroyed controller out of the
            // model's notification list.
            if (_model != null) {
                _model.RemoveObserver (this);
            }
            OnRealseResource ();
        }

        /// <summary>
        /// Detaches from the previous model first so that model stops driving this view. The model
        /// must be non-null, and without forceApply the view waits for the model's next Notify.
        /// </summary>
        public void SetModel (TModel model, bool forceApply = false)
        {
            if (_model != null) {
                _model.RemoveObserver (this);
            }
            _model = model;
            _model.AddObserver (this);
            if (forceApply) {
                _view.ApplyModel (_model);
            }
        }
        
        public void OnObjectChanged (object observable)
        {
            // Notifications from observables of any other type are ignored.
            if (observable is TModel) {
                _view.ApplyModel (observable as TModel);
            }
        }
    }
}

/*
 * Input logic for mini-game scenes: it ties the shared touch lock to the scene's game controller
 * and drops every gesture redirect by default.
 */
using UnityEngine;
using Zendanor;
using CytaVan.Utils;
using CytaVan.Core;

namespace MiniGames {
    public class InputLogicMG : InputLogicBase {
        protected AbstractGameController _controller;
        
        protected virtual void OnStart ()
        {
        }
        
        private void Start ()
        {
            // The controller is looked up once, before the OnStart hook, so subclasses can already
            // use _controller there.
            _controller = UnityEngine.Object.FindObjectOfType<AbstractGameController> ();
            OnStart ();
        }

        public override void LockAllTouches(bool state)
        {
            base.LockAllTouches(state);
            
            // With no controller in the scene, only the base lock applies.
            if (_controller != null) {
                _controller.LockClicks(state);
            }
        }

        /// <summary>
        /// These empty overrides swallow each redirected gesture; subclasses override the ones they
        /// handle.
        /// </summary>
        public override void OnDirectTapRedirect(InputData eventData)
        {
        }

        public override void OnTapRedirect (InputData event_data)
        {
        }

        public override void OnSwipeRedirect (InputData event_data)
        {
        }

        public override void OnDragRedirect (InputData event_data)
        {
        }

        public override void OnDoubleTapRedirect (InputData event_data)
        {
        }

        public override void OnLongTapRedirect (InputData event_data)
        {
        }

        public override void OnPinchRedirect (ZoomData event_zoom)
        {
        }
    }
}

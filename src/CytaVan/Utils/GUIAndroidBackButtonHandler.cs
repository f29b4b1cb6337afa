/*
 * Calls the assigned OnBackClick handler when the Escape key is released, which Unity also raises
 * for the Android back button, unless isExitLocked is set.
 */
using UnityEngine;

namespace CytaVan.Utils
{
    public class GUIAndroidBackButtonHandler : MonoBehaviour
    {
        public delegate void OnBackEvent();
        /// <summary>
        /// A single delegate field; assigning with = replaces any earlier handler.
        /// </summary>
        public OnBackEvent OnBackClick;
		public bool isExitLocked=false;

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && OnBackClick != null)
			{
				if(isExitLocked)
					return;
                OnBackClick();
			}
        }
    }
}

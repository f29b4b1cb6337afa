/*
 * Header view holding a tk2d timer text and a badge object. SetTimer writes a value to the timer
 * text and does nothing when no text mesh is assigned.
 */
namespace Zendanor
{
    using CytaVan.Core;

    using Zendanor.Core;
    using Zendanor.Data;

    using UnityEngine;

    public class FactoryHeader : MonoBehaviour
    {
        public tk2dTextMesh timer;
        public GameObject badge;
        private bool startSewing;
        private void Start()
        {
            this.startSewing = false;
        }

        private void Update()
        {
        }

        private void SetTimer(string val)
        {
            if (timer != null)
            {
                timer.text = val;
            }
        }
    }
}

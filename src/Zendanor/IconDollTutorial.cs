/*
 * Holds a tk2d text mesh and can write a string into it, skipping the write when no mesh is
 * assigned.
 */
using UnityEngine;


namespace Zendanor
{
    public class IconDollTutorial : MonoBehaviour
    {
        public tk2dTextMesh timer;

        void Start()
        {
        }

        void Update()
        {
        }


        private void SetTimer(string val)
        {
            if (timer != null) { timer.text = val; }
        }

    }
}

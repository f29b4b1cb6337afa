/*
 * Writes the build number, screen width and height, and the scene name into a tk2dTextMesh at
 * start and again every updateInterval seconds.
 */
using UnityEngine;

namespace Zendanor
{
    public class HUDBuildInformation : MonoBehaviour
    {
        public string _numberBuild = "300";
        private float timeleft;   // Left time for current interval
        public float updateInterval = 0.5f;
        private tk2dTextMesh _buildInformationLabel;

        // Use this for initialization
        void Start()
        {
            timeleft = updateInterval;
            string str = " Build : " + _numberBuild + ". Width: " + Screen.width + " Height: " + Screen.height + " " + Application.loadedLevelName;
            _buildInformationLabel.text = str; 
        }

        void OnEnable()
        {
            // Unity calls OnEnable before Start, so the label is found before Start writes to it.
            _buildInformationLabel = GetComponent<tk2dTextMesh>();
        }

        // Update is called once per frame
        void Update()
        {
            timeleft -= Time.deltaTime;
            // With the default 0.5 s interval, the text refreshes about twice a second and picks
            // up changes in screen size.
            if (timeleft <= 0.0)
            {
                timeleft = updateInterval;
                string str = " Build : " + _numberBuild + ". Width: " + Screen.width + " Height: " + Screen.height + " " + Application.loadedLevelName;
                _buildInformationLabel.text = str; 
            }
        }
    }
}

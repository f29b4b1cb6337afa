/*
 * Shows an averaged frame rate on the tk2dTextMesh of the same object, refreshed every
 * updateInterval seconds, and colours it by threshold. OnEnable fetches the label before Start
 * sets the countdown. Update then sums per-frame rates until the interval runs out.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
    public class HUDFps : MonoBehaviour
    {

        public float updateInterval = 0.5f;
        private float accum = 0; // FPS accumulated over the interval
        private int frames = 0; // Frames drawn over the interval
        private float timeleft; // Left time for current interval
        public bool isEnabled = true;

        private tk2dTextMesh _fpsLabel;
        private float testFlightPassTime = 0f;

        void Start()
        {
            timeleft = updateInterval;
        }

        void OnEnable()
        {
            _fpsLabel = GetComponent<tk2dTextMesh>();
        }

        void Update()
        {
            timeleft -= Time.deltaTime;
            // At timeScale 1 each frame adds 1/deltaTime; for example 30 frames of 1/60 s add
            // 1800, and dividing by the 30 frames below gives 60 FPS.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            // Accumulates the same per-frame value as accum but is not reset per interval; it is
            // cleared only after a warning is logged, and gates that warning once it exceeds 5.
            testFlightPassTime += Time.timeScale / Time.deltaTime;
            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                float fps = accum / frames;
                string format = System.String.Format("{0:F0} FPS", fps);
                _fpsLabel.text = format;

                // Below 25 the label is red under 10 and yellow from 10 up; 25 and above is green.
                if( fps < 25f) 
                {
                    _fpsLabel.color = fps < 10f ? Color.red : Color.yellow;
                    if( testFlightPassTime > 5f )
                    {
                        MonoLog.LogWarning( MonoLog.Channel.Core, "HUDFPS::Update Fps less than 25"); 
                        testFlightPassTime = 0f;
                    }
                }
                else
                {
                    _fpsLabel.color =  Color.green;
                }

                // All three are reset so each interval's average is independent of the last.
                timeleft = updateInterval;
                accum = 0.0f;
                frames = 0;
            }
        }
    }
}

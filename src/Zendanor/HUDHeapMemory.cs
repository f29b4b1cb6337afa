/*
 * Shows the Unity profiler's used heap size on a tk2dTextMesh of the same object, refreshed
 * whenever the updateInterval countdown expires.
 */
using UnityEngine;

namespace Zendanor
{
    public class HUDHeapMemory : MonoBehaviour
    {

        public float updateInterval = 0.5f;
        private float timeleft; // Left time for current interval

        private tk2dTextMesh _heapMemoryLabel;

        void OnEnable()
        {
            _heapMemoryLabel = GetComponent<tk2dTextMesh>();
        }
        void Start()
        {
            timeleft = updateInterval;
        }

        void Update()
        {
            timeleft -= Time.deltaTime;
            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                const float divider = 1024*1024;
                // Bytes are divided by 1024*1024 and truncated, so 52,428,800 bytes shows as
                // "Heap: 50 mb".
                _heapMemoryLabel.text = "Heap: " + ((int)((float) UnityEngine.Profiler.usedHeapSize / divider)).ToString() +" mb";
                timeleft = updateInterval;
            }
        }
    }
}

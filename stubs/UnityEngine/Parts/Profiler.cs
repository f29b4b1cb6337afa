// Stand-in for Unity's Profiler: the heap size is the .NET managed heap.
namespace UnityEngine
{
    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)System.Math.Min(System.GC.GetTotalMemory(false), uint.MaxValue); } }
    }
}

// Stand-in for Unity's AudioClip: a named sound without samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; }
    }
}

// Stand-in for Unity's Mesh: holds no vertices, so its bounds are empty.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Bounds bounds { get; private set; }
    }
}

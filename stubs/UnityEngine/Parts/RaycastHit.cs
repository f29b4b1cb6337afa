// Stand-in for Unity's RaycastHit: what a ray hit; rays hit nothing here, so it stays empty.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; }
        public Vector3 point { get; }
    }
}

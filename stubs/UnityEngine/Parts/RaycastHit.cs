// Stand-in for Unity's RaycastHit: the collider that a ray hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider) { this.collider = collider; point = collider.transform.position; }

        public Collider collider { get; }
        public Vector3 point { get; }
    }
}

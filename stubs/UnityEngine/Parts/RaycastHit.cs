// Stand-in for Unity's RaycastHit: the collider that a ray hit, where and how far along the ray.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider) { this.collider = collider; point = collider.transform.position; distance = 0f; }
        internal RaycastHit(Collider collider, Vector3 point, float distance) { this.collider = collider; this.point = point; this.distance = distance; }

        public Collider collider { get; }
        public Vector3 point { get; }
        public float distance { get; }
    }
}
